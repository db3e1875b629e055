/*
 * Outcome codes for API calls, with Ok first and zero, plus three service endpoint choices, with
 * Live as the default.
 */
namespace SydaVan.IWebSuppressClient
{
    public enum ApiResult
    {
        Ok,
        AuthenticationError,
        HttpResponseIsNotSuccess,
        HttpResponseIsNull,
        SerializationError,
        ContentMissing,
        FaultyChunk,
        CancellationRequest
    }

    public enum ServiceEndPoint
    {
        Live,
        Dev,
        UAT        
    }
}
