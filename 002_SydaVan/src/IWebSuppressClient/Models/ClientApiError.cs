/*
 * Carries the message text of an error the API returns.
 */
namespace SydaVan.IWebSuppressClient.Models
{
    public class ClientApiError
    {
        public string Message { get; set; }
    }
}
