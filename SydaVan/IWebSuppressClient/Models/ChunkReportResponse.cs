/*
 * Holds a chunk report: the chunk fields it inherits from ChunkResponse, plus per-dataset match
 * counts, each with a checked match level.
 */
using System;
using System.Collections.Generic;

namespace SydaVan.IWebSuppressClient.Models
{
    public class ChunkReportDatasetResponse
    {
        public String DatasetId { get; set; }
 
        /// <summary>
        /// Only the six listed level names pass, in any letter case.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"(?i)IndividualLoose|IndividualPragmatic|IndividualModerate|IndividualStrict|IndividualUltraStrict|Surname")]
        public String MatchLevel { get; set; }
 
        public Int32 Quantity { get; set; }
    }

    public class ChunkReportResponse : ChunkResponse
    {
        public List<ChunkReportDatasetResponse> DatasetMatches { get; set; }

    }
}
