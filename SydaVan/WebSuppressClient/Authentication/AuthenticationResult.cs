/*
 * Authentication outcomes that separate errors from exceptions at the discovery document and token
 * steps.
 */
namespace SydaVan.WebSuppressClient.Authentication
{
    public enum AuthenticationResult
    {
        Authenticated,
        ErrorAtDiscoveryDocument,
        ExceptionAtDiscoveryDocument,
        ErrorAtGetToken,
        ExceptionAtGetToken
    }
}
