/*
 * Carries the outcome of one API call: the result, the raw HTTP response, any serialization
 * exception or HTTP error text, and the payload.
 */
using System;
using System.Net.Http;

namespace SydaVan.IWebSuppressClient
{
    public class ApiResponse : IApiResponse
    {
        public ApiResult Result { get; set; }
        public HttpResponseMessage ResponseMessage { get; set; }
        public Exception SerializationException { get; set; }
        public string HttpErrorMessage { get; set; }
        public object Data { get; set; }
    }
}
