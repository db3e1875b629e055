// Stand-in for the DevComponents DotNetBar library (not the real library), written from the callers.
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>A form with the Office 2007 look; here a plain WinForms form.</summary>
    public class Office2007Form : Form
    {
        /// <summary>Glass frame on Vista-era Windows. Kept, not drawn.</summary>
        public bool EnableGlass { get; set; }
    }
}
