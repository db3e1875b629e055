/*
 * Describes one data set: its id, names, descriptions, supplier, reference, and the key and format
 * of each attribute.
 */
using System.Collections.Generic;

namespace SydaVan.IWebSuppressClient.Models
{
    /// <summary>
    /// DataSetAttributes starts as an empty list, not null, on construction.
    /// </summary>
    public class DatasetResponse
    {
        public string DataSetId { get; set; }

        public string DatasetName { get; set; }

        public string DatasetDescription { get; set; }

        public string DatasetServiceDescription { get; set; }

        public string DataSetDisplayName { get; set; }

        public string SupplierName { get; set; }

        public string DataSetRef { get; set; }

        ///List of Attributes
        public List<DataSetAttribute> DataSetAttributes { get; set; } = new List<DataSetAttribute>();


    }
}
