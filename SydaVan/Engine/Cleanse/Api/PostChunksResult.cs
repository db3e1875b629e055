/*
 * Holds the outcome of posting chunks. RecordsReceived sums Count over ReportUri on every read, so
 * ReportUri must be assigned first.
 */
using System.Collections.Generic;
using SydaVan.Engine.Cleanse.Api.ApiMessages;

namespace SydaVan.Engine.Cleanse.Api
{
	public class PostChunksResult
	{
		public int RecordsReceived
		{
			get
			{
				int total = 0;
				foreach (var result in ReportUri)
					total = total + result.Count;
				return total;
			}
		}

		public int RecordsSent;

		public List<PostResult> ReportUri;

		public PostChunksEnum ExitCode;
	}
}
