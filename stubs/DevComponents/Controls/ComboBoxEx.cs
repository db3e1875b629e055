// Stand-in for the DevComponents DotNetBar library (not the real library), written from the callers.
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>
    /// A combo box. The forms set DrawMode to OwnerDrawFixed without drawing the items themselves,
    /// so this control draws each item's text (ComboItem gives its Text).
    /// </summary>
    public class ComboBoxEx : ComboBox
    {
        public string DropDownColumns { get; set; }

        public string DropDownColumnsHeaders { get; set; }

        public eDotNetBarStyle Style { get; set; }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0 && e.Index < Items.Count)
            {
                bool selected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
                Color color = !Enabled ? SystemColors.GrayText : selected ? SystemColors.HighlightText : ForeColor;
                TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), e.Font ?? Font, e.Bounds, color,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }
}
