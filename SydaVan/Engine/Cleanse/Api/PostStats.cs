/*
 * Holds the totals from a post: total input, chunks sent and suppression matches. The constructor
 * sets them and they remain writable afterwards.
 */
namespace SydaVan.Engine.Cleanse.Api
{
	public class PostStats
	{
		public PostStats(int totalInput, int chunksSent, int suppressMatches)
		{
			TotalInput = totalInput;
			ChunksSent = chunksSent;
			SuppressMatches = suppressMatches;
		}

		public int TotalInput { get; set; }
		public int ChunksSent { get; set; }
		public int SuppressMatches { get; set; }
	}
}
