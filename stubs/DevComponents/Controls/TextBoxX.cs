// Stand-in for the DevComponents DotNetBar library (not the real library), written from the callers.
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>A text box; with PreventEnterBeep, Enter in a one-line box makes no beep.</summary>
    public class TextBoxX : TextBox
    {
        private readonly ElementStyle _border = new ElementStyle();

        public ElementStyle Border
        {
            get { return _border; }
        }

        public bool PreventEnterBeep { get; set; }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (PreventEnterBeep && !Multiline && e.KeyChar == '\r')
            {
                e.Handled = true;
            }
        }
    }
}
