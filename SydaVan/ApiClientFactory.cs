/*
 * Builds an IApiClient for the Live or UAT service. CreateApiClient fills a client-credentials
 * token request from the caller's user name and password plus that endpoint's authentication
 * address and scope from settings. CreateHostBuilder registers the request and the sign-in
 * services in a generic host. An optional proxy is applied to every HttpClient. SetupHttpClient
 * then registers the typed API client with its base address, bearer token handler and Polly
 * policy. Last, the host is built and the client resolved. CreateHostBuilder must run first,
 * because the later steps add ConfigureServices callbacks to the builder it returns.
 */
#define DIAG3
using System;
using System.Collections.Concurrent;
using System.Data.SqlClient;
using System.Net;
using System.Threading.Tasks.Dataflow;
using System.Security.Cryptography;
using SydaVan.SwiftBase.DataDefinitions.FileFormatWizard;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Extensions.Http;
using System.Net.Http;
using IdentityModel.Client;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using NLog.Extensions.Logging;
using Polly;
using SydaVan.WebSuppressClient.Authentication;
using SydaVan.WebSuppressClient.Client;
using SydaVan.IWebSuppressClient;
using Properties = SydaVan.Engine.Cleanse.Api.Properties;

internal static class ApiClientFactory {

    private static IHostBuilder CreateHostBuilder(ClientCredentialsTokenRequest tokenCache) => Host.CreateDefaultBuilder()
        .ConfigureServices((_, services) => {
        services.AddLogging(builder => builder.AddNLog());
        // One sign-in attempt per request, and the token is renewed at 80 percent of its lifetime;
        // separate from the HTTP retry policy.
        services.AddSingleton<AuthenticateOptions>(new AuthenticateOptions { AuthenticationAttempts = 1, PercentageOfTokenDuration = 80 });
        // Registered as a single instance, so every resolution of ClientCredentialsTokenRequest
        // gets the object built in CreateApiClient with its client id, secret and scope.
        services.AddSingleton(tokenCache);
        services.AddHttpClient<IIdentityServerClient, IdentityServerClient>(client => {});
        services.AddSingleton<IAuthenticateTimer, LiveAuthenticateTimer>();
        // Transient, since IHttpClientFactory needs a new delegating handler instance each time it
        // builds a handler pipeline.
        services.AddTransient<ProtectedApiBearerTokenHandler>();
    });

    private static void SetupHttpClient(IHostBuilder _hostBuilder, Uri EndPoint) {
        // This callback only queues the registration; it runs when Build is called, after the
        // callbacks queued before it.
        _hostBuilder.ConfigureServices((_, services) => {
            // Handlers run in the order added, so the bearer token handler sits outside the Polly
            // policy handler, and every call is sent relative to EndPoint.
            services.AddHttpClient<IApiClient, ApiClient>(
                    client => {
                        client.BaseAddress = EndPoint;
                    })
                .AddHttpMessageHandler<ProtectedApiBearerTokenHandler>()
                .AddPolicyHandler(ApiClientPollyHelper.GetStandardHttpPollyPolicy());
        });


    }

    /// <summary>
    /// Scope is set to the same service setting that later becomes the base address. For Live, both
    /// the scope and the base URI come from LiveSwiftService. For UAT, both come from
    /// UatSwiftService.
    /// </summary>
    public static IApiClient CreateApiClient(ServiceEndPoint EndPoint, string userName, string password, WebProxy proxy = null) {

        ClientCredentialsTokenRequest tokenCache;
        switch (EndPoint) {
            case ServiceEndPoint.Live:
                tokenCache = new ClientCredentialsTokenRequest {
                    Address = Properties.Settings.Default.LiveAuthenticationService.ToString(),
                    ClientId = userName,
                    ClientSecret = password,
                    Scope = Properties.Settings.Default.LiveSwiftService,
                };
                break;

            case ServiceEndPoint.UAT:
                tokenCache = new ClientCredentialsTokenRequest {
                    Address = Properties.Settings.Default.UATAuthenticationService.ToString(),
                    ClientId = userName,
                    ClientSecret = password,
                    Scope = Properties.Settings.Default.UatSwiftService,
                };
                break;
            default:
                // Any value other than Live or UAT stops here, before a host is built.
                throw new Exception($"Unknown Endpoint {EndPoint}");
        }

        IHostBuilder builder = CreateHostBuilder(tokenCache);
        if (proxy != null) {
            // The sign-in and the API calls both go out through the proxy.
            builder.ConfigureServices((_, services) => services.ConfigureAll<HttpClientFactoryOptions>(options =>
                options.HttpMessageHandlerBuilderActions.Add(handlers => handlers.PrimaryHandler = new HttpClientHandler { Proxy = proxy })));
        }

        // The endpoint is switched on again because the base address is registered on the builder
        // that was created after the token request.
        switch (EndPoint) {
            case ServiceEndPoint.Live:
                SetupHttpClient(builder, new Uri(
                  $"{Properties.Settings.Default.LiveSwiftService}"));
                break;
            case ServiceEndPoint.UAT:
                SetupHttpClient(builder, new Uri(
                  $"{Properties.Settings.Default.UatSwiftService}"));
                break;
            default:
                throw new Exception($"Unknown Endpoint {EndPoint}");
        }

        // Build runs all queued ConfigureServices callbacks, including the proxy one when given,
        // before IApiClient is resolved.
        using (IServiceScope scope = builder.Build().Services.CreateScope()) {
            return scope.ServiceProvider.GetRequiredService<IApiClient>();
        }
    }

}
