using System;

namespace SydaVan.IWebSuppressClient.Models
{
    /// <summary>
    /// Indicates the result of a ChunkRequest
    /// </summary>
    public class PostChunkResult
    {
        /// <summary>
        /// Chunk Id
        /// </summary>
        public Guid ChunkId { get; set; }

        /// <summary>
        /// Uri to poll for results
        /// </summary>
        public Uri ReportUri { get; set; }

        /// <summary>
        /// Proposed duration to wait before attempting to access the result
        /// </summary>
        public int WaitDuration { get; set; }

        /// <summary>
        /// Tokens left on the account after this chunk; -1 when the service does not say
        /// </summary>
        public int TokensRemaining { get; set; }
    }
}
