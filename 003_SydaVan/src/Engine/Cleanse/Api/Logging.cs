using System;
using System.Linq;
using NLog;
using SydaVan.IWebSuppressClient.Models;

namespace SydaVan.Engine.Cleanse.Api
{
	/// <summary>
	/// Logs what a job was created with.
	/// </summary>
	public static class Logging
	{
		private static readonly Logger _log = LogManager.GetCurrentClassLogger();

		public static void LogMetadata(string title, Guid projectRef, JobRequest options, bool exportEnabled)
		{
			_log.Info("{0}: job {1}, type {2}, ref {3}, client {4}, datasets {5}, export {6}", title, projectRef, options?.JobType, options?.JobRef, options?.ClientName,
				options?.DataSets == null ? "" : string.Join(", ", options.DataSets.Select(dataset => dataset.DataSetId + " " + dataset.MatchLevel)), exportEnabled);
		}
	}
}
