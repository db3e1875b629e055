/*
 * Carries the outcome of one authentication call: Ok is true only when Result is Authenticated,
 * and Count starts at 1 for each new instance.
 */
using System.Net.Http;

namespace SydaVan.WebSuppressClient.Authentication
{
    public class AuthenticateResponse
    {
        public AuthenticationResult Result { get; set; }
        public bool Ok => this.Result == AuthenticationResult.Authenticated;
        public string  Error { get; set; }
        public string  AccessToken { get; set; }
        public int     ExpiresIn { get; set; }
        public int     Count { get; set; } = 1;
    }
}
