// Stand-in for the DevComponents DotNetBar library (not the real library), written from the callers.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>
    /// A panel with a frame and, when Text is set, a caption strip along its top (placed left,
    /// centre or right by Style.TextAlignment); docked children are placed below the caption.
    /// </summary>
    public class GroupPanel : Panel
    {
        private readonly ElementStyle _style = new ElementStyle();
        private readonly ElementStyle _styleMouseDown = new ElementStyle();
        private readonly ElementStyle _styleMouseOver = new ElementStyle();

        public GroupPanel()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public Color CanvasColor { get; set; }

        public eDotNetBarStyle ColorSchemeStyle { get; set; }

        public Color DisabledBackColor { get; set; }

        public ElementStyle Style
        {
            get { return _style; }
        }

        public ElementStyle StyleMouseDown
        {
            get { return _styleMouseDown; }
        }

        public ElementStyle StyleMouseOver
        {
            get { return _styleMouseOver; }
        }

        private int CaptionHeight
        {
            get { return string.IsNullOrEmpty(Text) ? 0 : Font.Height + 6; }
        }

        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle r = base.DisplayRectangle;
                int caption = CaptionHeight;
                return new Rectangle(r.X, r.Y + caption, r.Width, Math.Max(0, r.Height - caption));
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            PerformLayout();
            Invalidate();
        }

        /// <summary>
        /// This stub draws a ControlLight caption strip and a one-pixel ControlDark frame, and
        /// reads only TextAlignment from Style. DotNetBar's GroupPanel paints its background,
        /// border and corners from the Style colours and CornerType.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = ClientRectangle;
            int caption = CaptionHeight;
            if (caption > 0)
            {
                Rectangle bar = new Rectangle(0, 0, r.Width, caption);
                e.Graphics.FillRectangle(SystemBrushes.ControlLight, bar);
                TextFormatFlags align = _style.TextAlignment == eStyleTextAlignment.Center ? TextFormatFlags.HorizontalCenter
                    : _style.TextAlignment == eStyleTextAlignment.Far ? TextFormatFlags.Right : TextFormatFlags.Left;
                TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(4, 0, Math.Max(0, r.Width - 8), caption),
                    Enabled ? ForeColor : SystemColors.GrayText,
                    align | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
            }
            e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, Math.Max(0, r.Width - 1), Math.Max(0, r.Height - 1));
        }
    }
}
