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
			_log.Info("{0}: job {1}, {2}, export {3}", title, projectRef, Describe(options), exportEnabled);
		}

		/// <summary>
		/// The request's type, reference, client and datasets with their match levels.
		/// </summary>
		internal static string Describe(JobRequest request)
		{
			return string.Format("type {0}, ref {1}, client {2}, datasets {3}", request?.JobType, request?.JobRef, request?.ClientName,
				request?.DataSets == null ? "" : string.Join(", ", request.DataSets.Select(dataset => dataset.DataSetId + " " + dataset.MatchLevel)));
		}
	}
}
