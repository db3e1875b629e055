// Stand-in for the DevComponents DotNetBar library (not the real library), written from the callers.
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>A list view.</summary>
    public class ListViewEx : ListView
    {
        private readonly ElementStyle _border = new ElementStyle();

        public ElementStyle Border
        {
            get { return _border; }
        }

        public Color DisabledBackColor { get; set; }
    }
}
