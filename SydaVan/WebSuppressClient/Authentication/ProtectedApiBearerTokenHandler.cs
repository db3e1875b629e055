/*
 * HTTP message handler that logs in to the identity server and attaches the bearer token to
 * outgoing requests. The first request makes up to AuthenticationAttempts login attempts, and once
 * one succeeds the response is cached for every later request. Each successful login starts the
 * injected timer for a fraction of the token lifetime. The timer's callback logs in again, so the
 * cached token is replaced before it expires. StopAuthenticating halts the timer and resets the
 * login flag, so the next request logs in afresh.
 */
using IdentityModel.Client;
using Microsoft.Extensions.Logging;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace SydaVan.WebSuppressClient.Authentication
{
    public class ProtectedApiBearerTokenHandler : DelegatingHandler
    {
        private readonly IIdentityServerClient _identityServerClient;
        private readonly ILogger<IdentityServerClient> _logger;
        private readonly AuthenticateOptions _options;
        /// <summary>
        /// Set to the current UTC time plus the token lifetime on each successful login, and read
        /// by the log message that follows.
        /// </summary>
        private DateTime _accessTokenExpirationTime = new DateTime();
        private AuthenticateResponse _authenticateResponse;
        private readonly IAuthenticateTimer _bearerTimer;
        /// <summary>
        /// Becomes true after the first successful login in Authenticated. While it is true,
        /// requests reuse _authenticateResponse without calling the identity server.
        /// </summary>
        private bool _authenticatedAfterInitialSetup = false;

        public ProtectedApiBearerTokenHandler(IIdentityServerClient identityServerClient, ILogger<IdentityServerClient> logger, AuthenticateOptions options, IAuthenticateTimer authenticateTimer)
        {
            _identityServerClient = identityServerClient ?? throw new ArgumentNullException(nameof(identityServerClient));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _options = options ?? throw new ArgumentNullException(nameof(options));
            _bearerTimer = authenticateTimer ?? throw new ArgumentNullException(nameof(authenticateTimer));

            // Wired before any login, so the Start call made by a successful Authenticate later
            // leads to ExecuteBearerTimer.
            _bearerTimer.Callback = ExecuteBearerTimer;
        }

        private static string _GetLogRefreshAttemptsCount(bool authenticatedAfterInitialSetup)
        {
            var authenticatedAfterInitialSetupString = authenticatedAfterInitialSetup ? "first" : "new";
            return authenticatedAfterInitialSetupString;
        }

        /// <summary>
        /// Timer callback that retries the login with no pause until one succeeds. It replaces the
        /// cached response only on success, so failed attempts leave the previous token in use. The
        /// successful attempt restarts the timer from inside Authenticate.
        /// </summary>
        public async void ExecuteBearerTimer(object stateInfo)
        {
            var success = false;
            var refreshAttemptsCount = 1;

            while (!success)
            {
                _logger.LogInformation($"Getting authentication result (attempt {refreshAttemptsCount})");
                var tempAuthenticateResponse = await Authenticate();
                success = tempAuthenticateResponse.Result == AuthenticationResult.Authenticated;

                if (success)
                    _authenticateResponse = tempAuthenticateResponse;

                _logger.LogInformation($"Authentication attempt {refreshAttemptsCount} result: {success}");
                refreshAttemptsCount++;
            }
        }

        private async Task<AuthenticateResponse> Authenticate()
        {
            var response = await _identityServerClient.Authenticate();

            if (response.Result == AuthenticationResult.Authenticated)
            {
                var now = DateTime.UtcNow;
                _accessTokenExpirationTime = now.AddSeconds(response.ExpiresIn);
                _logger.LogInformation($"Token has been acquired. Lifetime: {TimeSpan.FromSeconds(response.ExpiresIn).Seconds}");
                _logger.LogInformation($"Current time+lifetime = new expiration time: {_accessTokenExpirationTime}");

                // Example: ExpiresIn 3600 and PercentageOfTokenDuration 80 give 3,600,000 × 80 /
                // 100 = 2,880,000 ms, so the renewal runs 48 minutes after login.
                var refreshTimeout = (int)(TimeSpan.FromSeconds(response.ExpiresIn).TotalMilliseconds * _options.PercentageOfTokenDuration / 100d);

                _logger.LogInformation($"Authentication success. Renewal: {now.AddMilliseconds(refreshTimeout)}");

                // Only adds a log line for timers other than the live one; the timer is started
                // the same way in both cases.
                if (!(_bearerTimer is LiveAuthenticateTimer))
                {
                    _logger.LogInformation("Refreshing Timer in integration test mode");
                }

                _bearerTimer.Start(refreshTimeout);
            }
            return response;
        }

        public async Task<AuthenticateResponse> Authenticated()
        {
            // Cached path with no network call. Count is incremented each time a successful
            // response is reused.
            if (_authenticatedAfterInitialSetup)
            {
                if (_authenticateResponse.Result != AuthenticationResult.Authenticated)
                    return _authenticateResponse;

                _authenticateResponse.Count = _authenticateResponse.Count + 1;
                return _authenticateResponse;
            }

            // Up to AuthenticationAttempts attempts; if it is zero or less, no attempt runs and
            // _authenticateResponse keeps its previous value, which is null before any login.
            for (var refreshAttemptsCount = 0; refreshAttemptsCount < _options.AuthenticationAttempts; refreshAttemptsCount++)
            {
                _logger.LogInformation($"{DateTime.UtcNow}: authentication attempt {refreshAttemptsCount}");
                _authenticateResponse = await Authenticate();

                if (_authenticateResponse.Result == AuthenticationResult.Authenticated)
                    break;
            }

            if (_authenticateResponse.Result == AuthenticationResult.Authenticated)
                _authenticatedAfterInitialSetup = true;

            return _authenticateResponse;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var authenticated = await Authenticated();

            if (authenticated.Result == AuthenticationResult.Authenticated)
            {
                // SetBearerToken places the access token in the request's Authorization header as
                // a Bearer value.
                request.SetBearerToken(authenticated.AccessToken);
                _logger.LogInformation("Adding bearerToken to request");
            }
            // The request is forwarded even when the login failed, in which case no bearer token
            // is added.
            return await base.SendAsync(request, cancellationToken);
        }

        public void StopAuthenticating()
        {
            _bearerTimer.Stop();
            
            // Clearing the flag makes the next request run the initial login loop again, which
            // restarts the timer on success.
            _authenticatedAfterInitialSetup = false;
        }
    }
}
