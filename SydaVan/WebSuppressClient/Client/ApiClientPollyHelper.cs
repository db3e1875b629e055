/*
 * Builds a Polly retry policy for HTTP calls that retries transient failures and any non-success
 * response up to five times, waiting 1, 2, 5, 10 then 30 seconds. Before each wait it tries to
 * read the failed response body as ClientApiError and appends its message to that response's
 * ReasonPhrase.
 */
using Polly;
using Polly.Extensions.Http;
using SydaVan.IWebSuppressClient.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.Json;

namespace SydaVan.WebSuppressClient.Client
{
    public static class ApiClientPollyHelper
    {
        /// <summary>
        /// One entry per retry, so the number of entries sets the maximum retry count.
        /// </summary>
        private static readonly List<TimeSpan> WaitTimes = new List<TimeSpan>
        {
            TimeSpan.FromSeconds(1),
            TimeSpan.FromSeconds(2),
            TimeSpan.FromSeconds(5),
            TimeSpan.FromSeconds(10),
            TimeSpan.FromSeconds(30)
        };

        public static IAsyncPolicy<HttpResponseMessage> GetStandardHttpPollyPolicy()
        {
            return HttpPolicyExtensions
                .HandleTransientHttpError()
                .OrResult(r => !r.IsSuccessStatusCode)
                .WaitAndRetryAsync(WaitTimes, async (result, timeSpan, retryCount, context) =>
                {
                    // Result is null when the attempt threw instead of returning a response, so
                    // there is no body to read.
                    if (result?.Result is not null)
                    {
                        // Read or parse failures are ignored so enriching the reason phrase never
                        // stops the retry.
                        try
                        {
                            var stream = await result.Result.Content.ReadAsStreamAsync();
                            var jsonOptions = new JsonSerializerOptions
                            {
                                PropertyNameCaseInsensitive = true
                            };

                            var error = await JsonSerializer.DeserializeAsync<ClientApiError>(stream, jsonOptions);

                            if (error?.Message is not null)
                            {
                                result.Result.ReasonPhrase += " :: " + error.Message;
                            }
                        }
                        catch {}
                    }
                });
        }
    }
}
