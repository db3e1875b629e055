using System;
using System.Windows.Forms;

namespace SydaVan.SwiftBase.Engine
{
    /// <summary>
    /// Helpers of the cleanse panel.
    /// </summary>
    public static class ModuleFunctions
    {
        /// <summary>
        /// The time stamp of a log line, for example "2024-05-01 14:03:07".
        /// </summary>
        public static string GetDateTimeOfDay()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// Lets the form repaint (the cleared log, the wait cursor) before a long job starts.
        /// </summary>
        public static void SleepAndKeepWorking(Form form)
        {
            form?.Refresh();
            Application.DoEvents();
        }
    }
}
