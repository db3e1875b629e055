// Stand-in for the DevComponents DotNetBar library (not the real library), written from the callers.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>
    /// A push button that can also stay pressed: with AutoCheckOnClick a click toggles Checked and
    /// raises CheckedChanged. A checked button is drawn with a highlight frame.
    /// </summary>
    public class ButtonX : Button
    {
        private bool _checked;
        private string _tooltip;
        private ToolTip _toolTip;

        public event EventHandler CheckedChanged;

        public eButtonColor ColorTable { get; set; }
        public eDotNetBarStyle Style { get; set; }
        public Size ImageFixedSize { get; set; }
        public ePopupSide PopupSide { get; set; }
        public bool ShowSubItems { get; set; }
        public bool RenderColorTableGradient { get; set; }
        public bool AutoCheckOnClick { get; set; }

        public bool Checked
        {
            get { return _checked; }
            set
            {
                if (_checked == value)
                {
                    return;
                }
                _checked = value;
                Invalidate();
                CheckedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>The text shown when the mouse rests on the button.</summary>
        public string Tooltip
        {
            get { return _tooltip; }
            set
            {
                _tooltip = value;
                if (_toolTip == null)
                {
                    _toolTip = new ToolTip();
                }
                _toolTip.SetToolTip(this, value);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            if (AutoCheckOnClick)
            {
                Checked = !Checked;
            }
            base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            if (_checked)
            {
                using (Pen pen = new Pen(SystemColors.Highlight, 2))
                {
                    pevent.Graphics.DrawRectangle(pen, 1, 1, Width - 3, Height - 3);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _toolTip != null)
            {
                _toolTip.Dispose();
                _toolTip = null;
            }
            base.Dispose(disposing);
        }
    }
}
