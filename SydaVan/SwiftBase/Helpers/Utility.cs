using System.Windows.Forms;

namespace SydaVan.SwiftBase.Helpers
{
    /// <summary>
    /// Value helpers of the SwiftBase forms.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// The control's text without leading and trailing whitespace.
        /// </summary>
        public static string Trim(Control control)
        {
            return control.Text.Trim();
        }

        public static bool IsEqual(string first, string second)
        {
            return first == second;
        }

        public static bool IsNotEqual(string first, string second)
        {
            return !IsEqual(first, second);
        }
    }
}
