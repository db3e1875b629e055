using System;
using NLog;

namespace SydaVan.Engine.Cleanse.Api
{
	/// <summary>
	/// The log of the health-check steps.
	/// </summary>
	public static class CleanseLog
	{
		private static readonly Logger _log = LogManager.GetCurrentClassLogger();

		public static void Info(string message)
		{
			_log.Info(message ?? "");
		}

		/// <summary>
		/// The exception may be null where there is only a message.
		/// </summary>
		public static void Error(string message, Exception exception)
		{
			_log.Error(exception, message ?? "");
		}
	}
}
