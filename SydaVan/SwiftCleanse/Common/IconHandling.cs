using System.Drawing;

namespace SydaVan.SwiftCleanse.Common
{
    /// <summary>
    /// Fonts and icons shared by the forms.
    /// </summary>
    public static class IconHandling
    {
        /// <summary>
        /// The Poppins face at the labels' size. Where Poppins is not installed the system's
        /// default face is used.
        /// </summary>
        public static Font CreatePoppinsFont()
        {
            return new Font("Poppins", 8.25F, FontStyle.Regular);
        }
    }
}
