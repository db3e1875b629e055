/*
 * Holds the base addresses, identity server addresses, token scope and API path for the Live, Dev
 * and UAT environments, and picks the identity server for a given endpoint. Live and UAT can be
 * overridden through engine settings, but Dev cannot.
 */
using SydaVan.Engine.Cleanse.Api.Properties;

namespace SydaVan.IWebSuppressClient
{
    public static class HelperUri
    {
        public static readonly string BaseUriLive = @"https://ias.sydavan.net";
        public static readonly string IdentityServerUrlLive = @"https://login.ias.sydavan.net";
        public static readonly string BaseUriDev = @"https://dev-ias.sydavan.net";
        public static readonly string IdentityServerUrlDev = @"https://dev-login.ias.sydavan.net";
        public static readonly string BaseUriUAT = @"https://uat-ias.sydavan.net";
        public static readonly string IdentityServerUrlUAT = @"https://uat-login.ias.sydavan.net";
        /// <summary>
        /// Scope requested when asking the identity server for a token.
        /// </summary>
        public static readonly string IdentityServerScope = @"ias_api";
        /// <summary>
        /// Version path shared by every environment.
        /// </summary>
        public static readonly string ApiPath = @"/consumer-protect/v2";

        /// <summary>
        /// Identity server of the environment; Live and UAT come from the engine settings, whose
        /// defaults are the addresses above.
        /// </summary>
        public static string IdentityServerUri(ServiceEndPoint endPoint)
        {
            switch (endPoint)
            {
                case ServiceEndPoint.Live:
                    return Settings.Default.LiveAuthenticationService;
                case ServiceEndPoint.UAT:
                    return Settings.Default.UATAuthenticationService;
                // Dev and any other endpoint value fall through to the fixed Dev address.
                default:
                    return IdentityServerUrlDev;
            }
        }
    }
}
