using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SydaVan.IWebSuppressClient.Models
{
    /// <summary>
    /// JobType accepts Flag or Suppress in any case; JobRef and ClientName hold at most 50
    /// characters each.
    /// </summary>
    public class JobRequest
    { /// <summary>
      /// Job Type (Flag or Suppress)
      /// </summary>
        [RegularExpression("(?i)Flag|Suppress")]
        public string JobType { get; set; }

        /// <summary>
        /// Job Ref (Unique Identifier)
        /// </summary>
        [StringLength(50)]
        public string JobRef { get; set; }

        /// <summary>
        /// Client Name
        /// </summary>
        [StringLength(50)]
        public string ClientName { get; set; }

        /// <summary>
        /// Datasets
        /// </summary>
        public List<DataSetRequestResponse> DataSets { get; set; }
    }
}
