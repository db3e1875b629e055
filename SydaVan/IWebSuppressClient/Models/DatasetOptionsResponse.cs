/*
 * Response stating whether the dataset hierarchy may be set.
 */
namespace SydaVan.IWebSuppressClient.Models
{
    public class DatasetOptionsResponse
    {
        public bool CanSetDataSetHierarchy { get; set; }
    }
}
