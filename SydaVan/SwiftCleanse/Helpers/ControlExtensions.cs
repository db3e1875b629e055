using System.Windows.Forms;

namespace SydaVan.SwiftCleanse.Helpers
{
    /// <summary>
    /// Helpers for the dialogs' controls.
    /// </summary>
    public static class ControlExtensions
    {
        public static void ClearAllText(this RichTextBox box)
        {
            box.Clear();
        }

        /// <summary>
        /// Shows the button above any control laid over it.
        /// </summary>
        public static void EnsureButtonVisible(this ButtonBase button)
        {
            button.Visible = true;
            button.BringToFront();
        }
    }
}
