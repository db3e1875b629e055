namespace SydaVan.IWebSuppressClient.Models
{
    /// <summary>
    /// Marks the chunk responses (ChunkResponse and the report and download responses built on it).
    /// </summary>
    public interface IChunkResponse
    {
    }
}
