/*
 * Reports whether the caller may set a hierarchy among data sets.
 */
namespace SydaVan.IWebSuppressClient.Models
{
    public class DatasetOptionsResponse
    {
        public bool CanSetDataSetHierarchy { get; set; }

    }
}
