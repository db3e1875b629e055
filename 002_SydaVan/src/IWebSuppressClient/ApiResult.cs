/*
 * Outcome codes for client API calls: Ok is value zero, and the other members name failures or a
 * cancellation.
 */
namespace SydaVan.IWebSuppressClient {
    public enum ApiResult {
        Ok,
        AuthenticationError,
        HttpResponseIsNotSuccess,
        HttpResponseIsNull,
        SerializationError,
        ContentMissing,
        FaultyChunk,
        CancellationRequest
    }
}
