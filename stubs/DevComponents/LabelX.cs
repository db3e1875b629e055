// Stand-in for the DevComponents DotNetBar library (not the real library), written from the callers.
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>A label; its text sits in the middle of its height, placed left, centre or right by TextAlignment.</summary>
    public class LabelX : Label
    {
        private readonly ElementStyle _backgroundStyle = new ElementStyle();
        private StringAlignment _textAlignment = StringAlignment.Near;

        public LabelX()
        {
            TextAlign = ContentAlignment.MiddleLeft;
        }

        public ElementStyle BackgroundStyle
        {
            get { return _backgroundStyle; }
        }

        public eDotNetBarStyle Style { get; set; }

        /// <summary>Wrapping of long text. A WinForms label of fixed size already wraps; kept.</summary>
        public bool WordWrap { get; set; }

        public StringAlignment TextAlignment
        {
            get { return _textAlignment; }
            set
            {
                _textAlignment = value;
                switch (value)
                {
                    case StringAlignment.Center:
                        TextAlign = ContentAlignment.MiddleCenter;
                        break;
                    case StringAlignment.Far:
                        TextAlign = ContentAlignment.MiddleRight;
                        break;
                    default:
                        TextAlign = ContentAlignment.MiddleLeft;
                        break;
                }
            }
        }
    }
}
