/*
 * Holds a call's result, HTTP error text, serialization exception and untyped Data payload.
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
