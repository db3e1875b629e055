/*
 * Single-method contract that authenticates asynchronously and returns an AuthenticateResponse.
 */
using System.Threading.Tasks;

namespace SydaVan.WebSuppressClient.Authentication
{
    public interface IIdentityServerClient
    {
        Task<AuthenticateResponse> Authenticate();
    }
}
