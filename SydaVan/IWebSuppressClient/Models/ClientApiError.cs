/*
 * Error payload from the API, carrying only a message.
 */
namespace SydaVan.IWebSuppressClient.Models
{
    public class ClientApiError
    {
        public string Message { get; set; }
    }
}
