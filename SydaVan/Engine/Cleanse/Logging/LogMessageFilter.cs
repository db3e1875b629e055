using SydaVan.Engine.Cleanse.Api;
using SydaVan.Engine.Cleanse.Api.ApiMessages;

namespace SydaVan.Engine.Cleanse.Logging
{
    /// <summary>
    /// The log line of each engine message the cleanse panel shows.
    /// </summary>
    public static class LogMessageFilter
    {
        public static string MillSecondsToString(AuditMessageEventArgs message)
        {
            return message.Message;
        }

        public static string MillSecondsToString(ProjectProgressEventArgs progress)
        {
            return progress.ToString();
        }

        public static string MillSecondsToString(OutputProgressEventArgs progress)
        {
            return progress.ToString();
        }
    }
}
