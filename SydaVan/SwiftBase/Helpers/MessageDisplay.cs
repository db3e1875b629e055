using System.Windows.Forms;

namespace SydaVan.SwiftBase.Helpers
{
    /// <summary>
    /// Shows messages to the user in a message box.
    /// </summary>
    public static class MessageDisplay
    {
        public static void Show(string message)
        {
            MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static void AlertError(string message)
        {
            MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
