using System;
using System.Windows.Forms;

namespace SydaVan.SwiftCleanse
{
    internal static class Program
    {
        /// <summary>
        /// The main window does all its start-up work (settings, licence, service) in its Load and
        /// Shown handlers.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
