/*
 * Plain data holder for one chunk of a job, implementing IChunkResponse with its identifiers,
 * counts, iteration and timestamps.
 */
using System;

namespace SydaVan.IWebSuppressClient.Models
{
    public class ChunkResponse : IChunkResponse
    {


        public Guid ChunkId { get; set; }

 
        public Guid JobId { get; set; }
 
        public string JobRef { get; set; }

        public string JobType { get; set; }
 
        public Int32 ChunkInputQuantity { get; set; }
 
        public Int32 ChunkMatchQuantity { get; set; }
 
        public Int32 Iteration { get; set; }
 
        public DateTime DateSubmitted { get; set; }
 
        /// <summary>
        /// Stays at DateTime.MinValue if never set.
        /// </summary>
        public DateTime DateFinishedMatching { get; set; }

    }
}
