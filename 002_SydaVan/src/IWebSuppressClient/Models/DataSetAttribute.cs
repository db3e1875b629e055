/*
 * Pairs an attribute key with the format string of its value.
 */
namespace SydaVan.IWebSuppressClient.Models
{
    public class DataSetAttribute
    {
        public string Key { get; set; }

        public string Format { get; set; }

    }
}
