namespace SydaVan.IWebSuppressClient
{
    using System;
    using System.Net.Http;

    /// <summary>
    /// Represents a response.
    /// </summary>
    public class ApiResponse : IApiResponse
    {
        /// <inheritdoc />
        public ApiResult Result { get; set; }

        /// <inheritdoc />
        public HttpResponseMessage ResponseMessage { get; set; }

        /// <inheritdoc />
        public Exception SerializationException { get; set; }

        /// <inheritdoc />
        public string HttpErrorMessage { get; set; }

        /// <inheritdoc />
        public object Data { get; set; }
    }
}
