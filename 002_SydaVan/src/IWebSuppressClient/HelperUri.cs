/*
 * Holds fixed API and identity-server addresses for live, development and UAT, plus the token
 * scope and the relative API path.
 */
namespace SydaVan.IWebSuppressClient
{
    public static class HelperUri
    {
        public static readonly string BaseUriLive = "https://api.provider.example/";

        public static readonly string IdentityServerUrlLive = "https://sc.crmhost.example:44359";

        public static readonly string BaseUriDev = "https://localhost:44320/";

        public static readonly string IdentityServerUrlDev = "https://localhost:44348";

        public static readonly string BaseUriUAT = "http://sc.crmhost.example:81/";

        public static readonly string IdentityServerUrlUAT = "http://sc.crmhost.example:81/identityserver";

        public static readonly string IdentityServerScope = "clientapi";

        /// <summary>
        /// No leading slash here, and every BaseUri value ends in one, so appending this gives a
        /// single separator.
        /// </summary>
        public static readonly string ApiPath = "api/";    
    }
}
