using System;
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
			_log.Info("{0}: project {1}, {2}, options {3}", title, projectRef, Logging.Describe(request), processOptions);
		}
	}
}
