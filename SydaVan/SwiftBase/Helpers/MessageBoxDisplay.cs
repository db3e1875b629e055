/*
 * Shows message boxes and returns the button the user pressed. The instance method takes the
 * buttons and icon from the caller, while the static one always shows OK with an exclamation icon.
 */
using System.Windows.Forms;

namespace SydaVan.SwiftBase.Helpers
{
    /// <summary>
    /// Warnings to the user in a message box.
    /// </summary>
    public class MessageBoxDisplay
    {
        public DialogResult ShowExclamation(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(message, caption, buttons, icon);
        }

        public static DialogResult ShowExclamation(string message, string caption)
        {
            return MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
    }
}
