/*
 * Pairs a dataset attribute key with its format string.
 */
namespace SydaVan.IWebSuppressClient.Models
{
    public class DataSetAttribute
    {
        public string Key { get; set; }
        public string Format { get; set; }
    }
}
