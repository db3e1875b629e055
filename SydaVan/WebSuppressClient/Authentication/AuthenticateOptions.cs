/*
 * Plain settings holder with an attempt count and a token-duration percentage, and no logic of its
 * own.
 */
namespace SydaVan.WebSuppressClient.Authentication
{
    public class AuthenticateOptions
    {
        public int       AuthenticationAttempts   { get; set; }
        public double    PercentageOfTokenDuration  { get; set; }
    }
}
