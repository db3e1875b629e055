/*
 * Holds the logger and API client supplied through its constructor, and throws
 * ArgumentNullException if either is null.
 */
using Microsoft.Extensions.Logging;
using System;
using SydaVan.IWebSuppressClient;

namespace SydaVan.WebSuppressClient
{
    public class ApiApplication
    {
        private readonly ILogger _logger;
        private readonly IApiClient _client;
        public ApiApplication(ILogger<ApiApplication> logger, IApiClient client)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _client = client ?? throw new ArgumentNullException(nameof(client));
        }
    }
}
