// Stand-in for the DevComponents DotNetBar library (not the real library), written from the callers.
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>A list box; the forms fill it with ListBoxItem objects, shown by their Text.</summary>
    public class ListBoxAdv : ListBox
    {
        private readonly ElementStyle _backgroundStyle = new ElementStyle();

        /// <summary>A ListBox scrolls by itself; kept.</summary>
        public bool AutoScroll { get; set; }

        public ElementStyle BackgroundStyle
        {
            get { return _backgroundStyle; }
        }

        public string CheckStateMember { get; set; }

        public bool ContainerControlProcessDialogKey { get; set; }

        /// <summary>Reordering by dragging. Kept; the forms move items with their own buttons.</summary>
        public bool DragDropSupport { get; set; }

        public string LicenseKey { get; set; }
    }

    /// <summary>An entry of a ListBoxAdv.</summary>
    public class ListBoxItem : BaseItem
    {
        public object Tag { get; set; }

        public Color TextColor { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
