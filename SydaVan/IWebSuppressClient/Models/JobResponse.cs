using System;
using System.Collections.Generic;

namespace SydaVan.IWebSuppressClient.Models
{
    /// <summary>
    /// Returned for a created job; JobId is the value later chunk requests must carry.
    /// </summary>
    public class JobResponse
    {
        /// <summary>
        /// JobId
        /// </summary>
        public Guid JobId { get; set; }

        /// <summary>
        /// Job Type (Flag or Suppress)
        /// </summary>
        public string JobType { get; set; }
        
        /// <summary>
        /// Job Ref (Unique Identifier)
        /// </summary>
        public string JobRef { get; set; }

        /// <summary>
        /// Client Name
        /// </summary>
        public string ClientName { get; set; }

        /// <summary>
        /// Datasets
        /// </summary>
        public List<DataSetRequestResponse> DataSets { get; set; }
	}
}
