/*
 * Wrapper for an API call outcome: an ApiResult code, any serialization exception, an HTTP error
 * message and an untyped Data payload.
 */
using System;

namespace SydaVan.IWebSuppressClient
{
    public interface IApiResponse
    {
        ApiResult Result { get; set; }
        Exception SerializationException { get; set; }
        string HttpErrorMessage { get; set; }
        object Data { get; set; }
    }
}
