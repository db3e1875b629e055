// Stand-in for the DevComponents DotNetBar library (not the real library), written from the callers.
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>A rich text box.</summary>
    public class RichTextBoxEx : RichTextBox
    {
        private readonly ElementStyle _backgroundStyle = new ElementStyle();

        public ElementStyle BackgroundStyle
        {
            get { return _backgroundStyle; }
        }
    }
}
