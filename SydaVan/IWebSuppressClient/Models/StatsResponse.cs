namespace SydaVan.IWebSuppressClient.Models
{
    /// <summary>
    /// Response containing Chunk Stats
    /// </summary>
    public class StatsResponse
    {
        /// <summary>
        /// How long was the Chunk Queued
        /// </summary>
        public double QueueWaitDuration { get; set; }

        /// <summary>
        /// How long did Chunk processing actually take
        /// </summary>
        public double ProcessingWaitDuration { get; set; }
    }
}
