using System;
using NLog;

namespace SydaVan.SwiftCleanse
{
    /// <summary>
    /// Logs an error and gives the text to show for it.
    /// </summary>
    public static class ErrorHandler
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        public static string ProcessError(Exception exception)
        {
            Log.Error(exception, exception.Message);
            return exception.Message;
        }
    }
}
