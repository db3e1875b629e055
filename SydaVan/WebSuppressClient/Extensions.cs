using System;
using System.IO;
using System.Threading;

namespace SydaVan.WebSuppressClient
{
    /// <summary>
    /// Helpers of the diagnostic log that CredentialTester and ServiceMonitor write.
    /// </summary>
    internal static class Extensions
    {
        private static readonly object FileLock = new object();

        /// <summary>
        /// Appends the text as one line. A log that cannot be written is skipped, so the check
        /// that logs goes on.
        /// </summary>
        public static void SafeAppendAllText(string path, string text)
        {
            try
            {
                lock (FileLock)
                {
                    File.AppendAllText(path, text + Environment.NewLine);
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        public static int ThreadId()
        {
            return Thread.CurrentThread.ManagedThreadId;
        }
    }
}
