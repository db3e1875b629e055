using System;
using NLog;

namespace SydaVan.Engine.Cleanse.Api
{
	/// <summary>
	/// The log of the suppress steps. A message with an exception argument reports a failure, even
	/// where the exception is null.
	/// </summary>
	public class FileLog
	{
		private static readonly Logger _log = LogManager.GetCurrentClassLogger();

		public static FileLog Instance { get; } = new FileLog();

		private FileLog()
		{
		}

		public void Log(string message)
		{
			_log.Info(message ?? "");
		}

		public void Log(string message, Exception exception)
		{
			_log.Error(exception, message ?? "");
		}
	}
}
