using Newtonsoft.Json.Linq;
using IdentityModel.Client;
using SydaVan.IWebSuppressClient;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Polly;
using SydaVan.Engine.Cleanse.Api.Properties;

namespace SydaVan.WebSuppressClient
{
    /// <summary>
    /// service check for the end points
    /// - returns available or not
    /// - returns reason for missing availability
    /// - used to test the availability to execute suppression site for web-suppress
    /// </summary>
    public class CredentialTester
    {
        /// <summary>
        /// Diagnostic Log file path configured in app.config.
        /// equivalent to System.Diagnositcs.Debug.WriteLine().
        /// </summary>
        private readonly string DLogFile;

        /// <summary>
        /// Code result indicating authentication fails from the token end point extracted from Discovery document
        /// that is verified the authentication server is valid.
        /// 
        /// CredentialTesterResult.Messages will be exception message if error occured in the token end point call from Discovery document.
        /// 
        /// </summary>
        public static string AuthenticationFailed = "AuthenticationFailed";
        
        /// <summary>
        /// Code result indicating the authentication service is not available.
        /// </summary>
        public static string ServiceNotAvailable = "ServiceNotAvailable";

        private HttpClient client;
        private ServiceMonitor serviceMonitor;

        private static readonly List<TimeSpan> RetryDelays = new List<TimeSpan>
        {
            TimeSpan.FromSeconds(1),
            TimeSpan.FromSeconds(2),
            TimeSpan.FromSeconds(5),
            TimeSpan.FromSeconds(5)
        };

        private void WriteDiagnosticLog(string processId, string message)
        {
            if (DLogFile == null) return;

            // Each line is "thread, processId, message, time". For example: "7, GetToken(),
            // Getting..., 03:15:42.120". The "hh" format is a 12-hour clock with no AM/PM, so
            // morning and evening times look the same.
            Extensions.SafeAppendAllText(DLogFile, $"{Extensions.ThreadId()}, {processId}, {message}, {DateTime.Now.ToString("hh:mm:ss.fff")}");
        }

        void DefineClient()
        {
            this.client = new HttpClient();
            // The HttpClient default is also 100 seconds. Retries multiply this time, because each
            // attempt can use the whole timeout.
            this.client.Timeout = TimeSpan.FromSeconds(100);
            this.serviceMonitor = new ServiceMonitor(DLogFile);
        }
        
        void DefineClientProxy(WebProxy WebProxy)
        {
            if (WebProxy == null)
                DefineClient();

            var handler = new HttpClientHandler
            {
                Proxy = WebProxy,
                UseDefaultCredentials = true
            };
            // UseDefaultCredentials sends the current Windows identity to the proxy.
            this.client = new HttpClient(handler);
            this.client.Timeout = TimeSpan.FromSeconds(100);
            // The monitor gets the same proxy, so the liveness check and the token calls take the
            // same network route.
            this.serviceMonitor = new ServiceMonitor(DLogFile, WebProxy);
            
        }

        /// <summary>
        /// CredentialTester which verifies client Id and client secret.
        /// </summary>
        /// <param name="logfile">diagnostic log file path</param>
        public CredentialTester(string logfile)
        {
            DLogFile = logfile;
            DefineClient();
        }
        /// <summary>
        /// CredentialTester which verifies client Id and client secret via proxy.
        /// </summary>
        /// <param name="logfile">diagnostic log file path</param>
        public CredentialTester(string logfile, WebProxy proxy)
        {
            DLogFile = logfile;
            // A null proxy falls back to a direct client, the same as the single-argument
            // constructor.
            if (proxy == null)
            {
                DefineClient();
            }
            else
            {
                DefineClientProxy(proxy);
            }

        }

        /// <summary>
        /// RETRY: downloading discovery document from discoveryUri and get token of client.
        /// Use authentication service available to check service up and running.
        /// The token server must be verified by the discovery document.  
        /// Invalid discovery document must be treated as a server has been tampered. 
        /// Very unlike to check. but in exceptional case, just in case the proxy server sneeked in.
        /// </summary>
        async Task<TokenResponse> GetToken(HttpClient client, string discoveryUri, string clientId, string clientSecret)
        {
            // Four delays give up to five attempts, waiting 1 + 2 + 5 + 5 = 13 seconds between
            // them, and each attempt can also run for the 100-second client timeout.
            // ExecuteAndCaptureAsync does not rethrow. When every attempt fails, the captured
            // Result is null.
            var policyResult = await Polly.Policy.Handle<WebException>().Or<ApplicationException>().WaitAndRetryAsync(RetryDelays).ExecuteAndCaptureAsync(async () =>
                {
                    WriteDiagnosticLog("GetToken()", $"Getting discovery document from remote end point... ({Process.GetCurrentProcess().Id})");

                    // downloads full discovery document
                    var discoveryDocumentResponse = await client.GetDiscoveryDocumentAsync(discoveryUri);

                    // A failed discovery fetch is turned into an ApplicationException so the
                    // policy retries it. Without the throw, the token endpoint below would be
                    // empty.
                    if (discoveryDocumentResponse.IsError)
                    {
                        throw new ApplicationException($"Exception from GetDiscoveryDocumentAsync() : {discoveryDocumentResponse.Error}");
                    }

                    // The token address always comes from the discovery document, never from
                    // configuration, so the token server is the one the discovery document names.
                    var tokenResponse = await client.RequestClientCredentialsTokenAsync(
                        new ClientCredentialsTokenRequest
                        {
                            Address = discoveryDocumentResponse.TokenEndpoint,
                            ClientId = clientId,
                            ClientSecret = clientSecret,
                            Scope = HelperUri.IdentityServerScope
                        });

                    if (!tokenResponse.IsError)
                    {
                        return tokenResponse;
                    }

                    WriteDiagnosticLog("GetToken()", $"tokenResponse.IsError ({Process.GetCurrentProcess().Id}): {tokenResponse.Error}");

                    // A token error is thrown rather than returned, so credential failures are
                    // retried too. Only a successful response leaves the delegate normally.
                    throw new ApplicationException($"Exception from RequestClientCredentialsTokenAsync() : {tokenResponse.Error}");
                });

            // This is null when all retries were used up, not a TokenResponse with IsError set.
            return policyResult.Result;
        }

        /// <summary>
        /// Check the service level for end points and returns certification result.
        /// - A report of service end points withstanding availability. 
        /// - Available
        ///     - return result without error, and without messages 
        ///     - return result with messages. arbitrary error including token services.
        /// - Unavailable
        ///     - return result with ServiceNotAvailable code.  remote web service unreachable.
        ///     - return result with AuthenticationFailed code.  client Id/Client secret is unidentifiable.
        /// </summary>
        /// <param name="endPoint">Web service end point. Live, Dev, or UAT</param>
        /// <param name="clientId">Client Id</param>
        /// <param name="clientSecret"></param>
        /// <returns>CredentialTesterResult</returns>
        public async Task<CredentialTesterResult> Test(ServiceEndPoint endPoint, string clientId, string clientSecret)
        {
            try
            {
                // The token check runs only after the monitor endpoint answers, so an unreachable
                // service is never reported as bad credentials.
                var isServiceUpAndRunning = await this.serviceMonitor.IsServiceAvailable(endPoint);
                
                if (!isServiceUpAndRunning)
                {
                    return new CredentialTesterResult(CredentialTesterResultCode.ServiceUnavailable);
                }
                
                var discoveryUri = HelperUri.IdentityServerUri(endPoint);
                // The secret is masked here so it never reaches the diagnostic log file.
                WriteDiagnosticLog("Test() -> GetToken()", $"discoveryUri={discoveryUri}, clientId={clientId}, clientSecret=***");
                var tokenResponse = await this.GetToken(this.client, discoveryUri, clientId, clientSecret);
                // A null tokenResponse throws here, and the catch below reports UnknownError with
                // the exception text. Authenticated means the service is available and the
                // credentials were accepted.
                var result = tokenResponse.IsError ? new CredentialTesterResult(CredentialTesterResultCode.UnknownError, tokenResponse.ErrorDescription) : new CredentialTesterResult(CredentialTesterResultCode.Authenticated);

                return result;


            }
            catch (Exception ex)
            {
                // Every exception ends here, including the one from an unmatched ServiceEndPoint
                // in the monitor, so Test itself never throws.
                return new CredentialTesterResult(CredentialTesterResultCode.UnknownError, $"{CredentialTesterResultCode.UnknownError}: exception to check service : {ex};");
            }
        }


    }



    /// <summary>
    /// service test finding available end points
    /// </summary>
    public class CredentialTesterResult
    {
        /// <summary>
        /// certification result code
        /// </summary>
        public CredentialTesterResultCode Code
        {
            get;
            set;
        }
        public string[] Messages = null;
        public CredentialTesterResult() { }
        public CredentialTesterResult(CredentialTesterResultCode code)
        {
            this.Code = code;
        }
        public CredentialTesterResult(CredentialTesterResultCode code, string[] messages) : this(code)
        {
            this.Messages = messages;
        }
        public CredentialTesterResult(CredentialTesterResultCode code, string message) : this(code)
        {
            // A single message is wrapped in a one-element array, so Messages is either null or an
            // array.
            this.Messages = new string[] { message };
        }
        public override string ToString()
        {
            // With no messages, only the code is returned, for example "UnknownError".
            if (this.Messages == null)
                return $"{Code}";

            var result = $"{Code}";
            foreach (var message in this.Messages)
            {
                // Messages are joined with ", " after the code. For example, UnknownError with
                // ["a", "b"] gives "UnknownError, a, b".
                result = result + ", " + message;
            }
            return result;
        }

    }


    /// <summary>
    /// Webservice end point liveness
    /// Websuppressclient does not check specific end points.
    /// </summary>
    public class ServiceMonitor
    {
        HttpClient client;
        /// <summary>
        /// Diagnostic file path configured in app.config.
        /// equivalent to System.Diagnositcs.Debug.WriteLine().
        /// </summary>
        readonly string DLogFile;

        /// <summary>
        /// Two delays give up to three attempts, with 1 + 2 = 3 seconds of waiting between them.
        /// </summary>
        private static readonly List<TimeSpan> RetryDelays = new List<TimeSpan>
        {
            TimeSpan.FromSeconds(1),
            TimeSpan.FromSeconds(2)
        };

        void DefineClientProxy()
        {
            // This client uses no proxy, whatever the method name says.
            this.client = new HttpClient();
            this.client.Timeout = TimeSpan.FromSeconds(100);
        }
        private void WriteDiagnosticLog(string message)
        {
            if (DLogFile == null) return;

            Extensions.SafeAppendAllText(DLogFile, $"{Extensions.ThreadId()}, {message}, {DateTime.Now.ToString("hh:mm:ss.fff")}");
        }
        public ServiceMonitor(string logfile)
        {
            DLogFile = logfile;
            DefineClientProxy();
        }
        public ServiceMonitor(string logfile, System.Net.IWebProxy proxy)
        {
            DLogFile = logfile;
            if (proxy == null)
            {
                DefineClientProxy();
            }
            else
            {

                // UseDefaultCredentials sends the current Windows identity to the proxy.
                var handler = new HttpClientHandler
                {
                    Proxy = proxy,
                    UseDefaultCredentials = true
                };
                this.client = new HttpClient(handler);
                this.client.Timeout = TimeSpan.FromSeconds(100);

            }

        }

        /// <summary>
        /// check if one of services at the end point is up and running.
        /// </summary>
        /// <param name="endPoint"></param>
        /// <returns></returns>
        public async Task<bool> IsServiceAvailable(ServiceEndPoint endPoint)
        {
            try
            {
                // Each ServiceEndPoint value must have a case below. Any other value throws from
                // the default case.
                var url = string.Empty;
                switch (endPoint)
                {
                    case ServiceEndPoint.Live:
                        url = Settings.Default.LiveSwiftService;
                        break;

                    case ServiceEndPoint.Dev:
                        url = HelperUri.BaseUriDev;
                        break;

                    case ServiceEndPoint.UAT:
                        url = Settings.Default.UatSwiftService;
                        break;

                    default:
                        WriteDiagnosticLog($"ServiceMonitor: unmatched service endPoint = {endPoint}");
                        // This exception is not an HttpRequestException, so the catch below does
                        // not handle it and it reaches the caller.
                        throw new Exception($"ServiceMonitor: unmatched service endPoint = {endPoint}");
                }

                var policyResult = await Policy.Handle<WebException>().WaitAndRetryAsync(RetryDelays).ExecuteAndCaptureAsync(async () =>
                {                    
                    // The checked URL is the base URI, then ApiPath, then "Monitor", joined with
                    // no separator. So the base and ApiPath must already end in "/".
                    HttpResponseMessage response = await this.client.GetAsync(url + HelperUri.ApiPath + @"Monitor");
                    // Any status other than 200, including other 2xx codes, counts as unavailable.
                    // A status code returns normally, so it is not retried.
                    return response.StatusCode == HttpStatusCode.OK;
                }) ;
                // This is false both when the monitor answers with a non-200 status and when every
                // retry ends in a WebException.
                return policyResult.Result;
            }
            catch (System.Net.Http.HttpRequestException)
            {
                WriteDiagnosticLog("-- ServiceMonitor: Polly Exception to HTTP GET");
                // A request failure reports the service as unavailable instead of throwing, so
                // Test returns ServiceDownOrUnreachable.
                return false;
            }
        }
    }
}
