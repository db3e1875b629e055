/*
 * Credential test outcomes; ServiceUnavailable is zero, so an unset code reads as service
 * unavailable.
 */
namespace SydaVan.WebSuppressClient
{
    public enum CredentialTesterResultCode
    {
        ServiceUnavailable,
        WebInitialisationError,
        MultipleErrors,
        SecurityConfigFileNotValid,
        Authenticated,
        UnknownError
    }
}
