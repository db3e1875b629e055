using System;
using System.Linq;
using NLog;
using SydaVan.IWebSuppressClient.Models;

namespace SydaVan.Engine.Cleanse.Api
{
	/// <summary>
	/// Logs the project a health check creates on the service.
	/// </summary>
	public static class ProjectLog
	{
		private static readonly Logger _log = LogManager.GetCurrentClassLogger();

		public static void LogCreateProject(string title, Guid projectRef, JobRequest request, string processOptions)
		{
			_log.Info("{0}: project {1}, type {2}, ref {3}, client {4}, datasets {5}, options {6}", title, projectRef, request?.JobType, request?.JobRef, request?.ClientName,
				request?.DataSets == null ? "" : string.Join(", ", request.DataSets.Select(dataset => dataset.DataSetId + " " + dataset.MatchLevel)), processOptions);
		}
	}
}
