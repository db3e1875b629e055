/*
 * Obtains a client-credentials access token from an identity server in two steps. It first fetches
 * the discovery document from the address originally set on the injected token request, then sends
 * the token request to the token endpoint that document advertises. Each failure stage maps to its
 * own AuthenticationResult value instead of throwing, so callers inspect the returned
 * AuthenticateResponse. The injected ClientCredentialsTokenRequest is shared state: Authenticate
 * overwrites its Address, while the discovery address is captured once in the constructor.
 * FormatClientApiError enriches token error text with the HTTP status and server message.
 */
using IdentityModel.Client;
using SydaVan.IWebSuppressClient.Models;
using System;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using SydaVan.WebSuppressClient.Client;
using Microsoft.Extensions.Logging;

namespace SydaVan.WebSuppressClient.Authentication
{
    public class IdentityServerClient : IIdentityServerClient
    {
        private readonly HttpClient httpClient;
        private readonly ClientCredentialsTokenRequest tokenRequest;
        private readonly string discoveryDocumentEndpoint;
        private readonly ILogger<IdentityServerClient> _logger;

        public IdentityServerClient(
             HttpClient httpClient 
            ,ClientCredentialsTokenRequest tokenRequest
            ,ILogger<IdentityServerClient> logger            
            )
        {
            this.httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            this.tokenRequest = tokenRequest ?? throw new ArgumentNullException(nameof(tokenRequest));
            this._logger = logger ?? throw new ArgumentNullException(nameof(logger));
            // Captured before Authenticate rewrites tokenRequest.Address; without this copy a
            // second call would ask the token endpoint for the discovery document.
            this.discoveryDocumentEndpoint = this.tokenRequest.Address;
        }



        public virtual async Task<AuthenticateResponse> Authenticate()
        {
            this._logger.LogDebug("Call api for authentication");

            DiscoveryDocumentResponse discoveryDocument;

            try
            {
                // Network failures surface as exceptions and become ExceptionAtDiscoveryDocument;
                // protocol errors come back with IsError set and are handled just below.
                discoveryDocument = await this.httpClient.GetDiscoveryDocumentAsync(this.discoveryDocumentEndpoint);
            }
            catch (Exception ex)
            {
                this._logger.LogError(ex, "An exception occurred during discovery document authentication");
                return new AuthenticateResponse() { Result = AuthenticationResult.ExceptionAtDiscoveryDocument, Error = ex.Message };
            }

            if (discoveryDocument.IsError)
            {
                this._logger.LogWarning($"Response error at discovery document authentication - Error:{discoveryDocument.Error}");
                return new AuthenticateResponse() { Result = AuthenticationResult.ErrorAtDiscoveryDocument, Error = discoveryDocument.Error };
            }

            // Mutates the shared request object so the token call below targets the endpoint the
            // server advertised.
            this.tokenRequest.Address = discoveryDocument.TokenEndpoint;

            TokenResponse? tokenResponse;
            string? error;

            try
            {
                this._logger.LogDebug("Get access_token");
                tokenResponse = await this.httpClient.RequestClientCredentialsTokenAsync(this.tokenRequest);
                if (tokenResponse.IsError)
                {
                    // On failure the error text combines the library error, the HTTP status and,
                    // when the body parses, the server's message.
                    error = await this.FormatClientApiError(tokenResponse.HttpResponse, tokenResponse.Error);
                }
                else
                {
                    error = tokenResponse.ErrorDescription;
                }
            }
            catch (Exception ex)
            {
                this._logger.LogError(ex, "An exception occurred during getting access token");
                return new AuthenticateResponse() { Result = AuthenticationResult.ExceptionAtGetToken, Error = ex.Message };
            }

            if (tokenResponse.IsError)
            {
                this._logger.LogWarning($"The error message - Error: {tokenResponse.Error}");
            }

            // AccessToken and ExpiresIn are copied whatever the outcome, so on ErrorAtGetToken
            // they hold whatever the failed response carried.
            return new AuthenticateResponse
            {
                Result    = tokenResponse.IsError ? AuthenticationResult.ErrorAtGetToken : AuthenticationResult.Authenticated,
                Error     = error,
                AccessToken = tokenResponse.AccessToken,
                ExpiresIn = tokenResponse.ExpiresIn
            };
        }

        /// <summary>
        /// Appends the status code straight after errorTxt, e.g. "invalid_client" with 400 gives
        /// "invalid_clientHTTP result code - 400", then adds " - " and the body's message if it
        /// deserializes as ClientApiError using camelCase names.
        /// </summary>
        private async Task<string> FormatClientApiError(HttpResponseMessage response, string errorTxt)
        {
            var httpErrorMessage = errorTxt + $"HTTP result code - {(int)response.StatusCode}";

            // Any read or parse failure is swallowed so the status-code message is still returned.
            try
            {
                var stream = await response.Content.ReadAsStreamAsync();

                var jsonOptions = new JsonSerializerOptions
                {
                    PropertyNamingPolicy = JsonNamingPolicy.CamelCase
                };

                var error = await JsonSerializer.DeserializeAsync<ClientApiError>(stream, jsonOptions);

                if (error is not null && error.Message is not null)
                {
                    httpErrorMessage = $"{httpErrorMessage} - {error.Message}";
                }
            }
            catch
            {
            }
            return httpErrorMessage;
        }
    }
}
