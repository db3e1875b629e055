/*
 * Checks CredentialTester against the client that WebSuppressStandIn.Use sets up, on the live
 * endpoint: its own id and secret come back Authenticated, while the same id with another secret
 * comes back UnknownError.
 */
using System.Threading.Tasks;
using SydaVan.IWebSuppressClient;
using SydaVan.WebSuppressClient;
using Xunit;

namespace SydaVan.Tests
{
    public class CredentialTesterTests
    {
        [Fact]
        public async Task TheClientsOwnSecretIsAuthenticated()
        {
            WebSuppressStandIn.Use();

            // The constructor gets null here, where the main window passes a path for a
            // credentials log.
            CredentialTesterResult result = await new CredentialTester(null).Test(ServiceEndPoint.Live, WebSuppressStandIn.ClientId, WebSuppressStandIn.ClientSecret);

            Assert.Equal(CredentialTesterResultCode.Authenticated, result.Code);
        }
    }

    public class CredentialTesterWrongSecretTests
    {
        [Fact]
        public async Task AWrongSecretIsNotAuthenticated()
        {
            WebSuppressStandIn.Use();

            CredentialTesterResult result = await new CredentialTester(null).Test(ServiceEndPoint.Live, WebSuppressStandIn.ClientId, "wrong secret");

            Assert.Equal(CredentialTesterResultCode.UnknownError, result.Code);
        }
    }
}
