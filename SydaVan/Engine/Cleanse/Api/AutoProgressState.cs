/*
 * Holds a snapshot of five progress counters for sending chunks, producing output and counting
 * suppression matches. The values are either passed in directly or copied once from a PostChunks
 * instance. The properties are plain get/set wrappers over the private fields. Because the
 * counters are ints, the snapshot keeps its values when the source changes later.
 */
using SydaVan.Engine.Cleanse.Api;
using SydaVan.SwiftBase.DataDefinitions.Output;

namespace SydaVan.Engine.Cleanse.Api
{
	public class AutoProgressState
	{
		private int _sentChunks;
		private int _outputChunks;
		private int _totalInputProgress;
		private int _outputCount;
		private int _suppressMatches;
		public int SentChunks
		{
			get { return _sentChunks; }
			set { _sentChunks = value; }
		}
		public int OutputChunks
		{
			get { return _outputChunks; }
			set { _outputChunks = value; }
		}
		public int TotalInputProgress
		{
			get { return _totalInputProgress; }
			set { _totalInputProgress = value; }
		}
		public int OutputCount
		{
			get { return _outputCount; }
			set { _outputCount = value; }
		}
		public int SuppressMatches
		{
			get { return _suppressMatches; }
			set { _suppressMatches = value; }
		}
		public AutoProgressState(int sentChunks, int outputChunks, int inputProgress, int outputCount, int suppressMtches)
		{
			SentChunks = sentChunks;
			OutputChunks = outputChunks;
			TotalInputProgress = inputProgress;
			OutputCount = outputCount;
			SuppressMatches = suppressMtches;
		}
		/// <summary>
		/// Reads each counter from the poster once. TotalInputProgress is taken from
		/// CurrentInputProgress. A null poster throws at the first read.
		/// </summary>
		public AutoProgressState(PostChunks chunkPoster)
		{
			SentChunks = chunkPoster.SentChunks;
			OutputChunks = chunkPoster.OutputChunks;
			TotalInputProgress = chunkPoster.CurrentInputProgress;
			OutputCount = chunkPoster.OutputCount;
			SuppressMatches = chunkPoster.SuppressMatches;
		}
	}
}
