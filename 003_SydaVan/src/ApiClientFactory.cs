#define DIAG3
using SydaVan.Engine.Cleanse.Fuzzy;
using SydaVan.TripleDES;
using SydaVan.Versions;
using System;
using System.Collections.Concurrent;
using System.Data.SqlClient;
using System.Net;
using System.Threading.Tasks.Dataflow;
using System.Security.Cryptography;
using SydaVan.SwiftBase.DataDefinitions.FileFormatWizard;
using SydaVan.SwiftBase.Helpers;
using SydaVan.XmlHelpers;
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

    /// <summary>
    /// Token request settings, authentication retry options and the bearer handler are registered
    /// here; the API client itself is added later by SetupHttpClient.
    /// </summary>
    private static IHostBuilder CreateHostBuilder(ClientCredentialsTokenRequest tokenCache) => Host.CreateDefaultBuilder()
        .ConfigureServices((_, services) => {
        services.AddLogging(builder => builder.AddNLog());
        // One retry with an 80 sleep duration for authentication, separate from the HTTP retry
        // policy.
        services.AddSingleton<AuthenticateOptions>(new AuthenticateOptions { RetryCount = 1, SleepDuration = 80 });
        services.AddSingleton(tokenCache);
        services.AddHttpClient<IIdentityServerClient, IdentityServerClient>(client => {});
        services.AddSingleton<IAuthenticateTimer, LiveAuthenticateTimer>();
        services.AddTransient<ProtectedApiBearerTokenHandler>();
    });

    private static void SetupHttpClient(IHostBuilder _hostBuilder, Uri EndPoint) {
        _hostBuilder.ConfigureServices((_, services) => {
            // Handlers run in order added: the bearer token is attached first, and the retry
            // policy wraps the client's calls.
            services.AddHttpClient<IApiClient, ApiClient>(
                    client => {
                        client.BaseAddress = EndPoint;
                    })
                .AddHttpMessageHandler<ProtectedApiBearerTokenHandler>()
                .AddPolicyHandler(HttpRetry.CreateRetryPolicy());
        });


    }

    /// <summary>
    /// The token scope and the API base address both come from the same service setting for the
    /// chosen endpoint.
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
                throw new Exception($"Unknown Endpoint {EndPoint}");
        }

        IHostBuilder builder = CreateHostBuilder(tokenCache);

        // Must come after CreateHostBuilder, since it adds to that builder before Build.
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

        // The client is resolved from a scope that is disposed on return, and the built host is
        // not kept.
        using (IServiceScope scope = builder.Build().Services.CreateScope()) {
            return scope.ServiceProvider.GetRequiredService<IApiClient>();
        }
    }

}
