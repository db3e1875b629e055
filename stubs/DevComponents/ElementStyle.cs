// Stand-in for the DevComponents DotNetBar library (not the real library), written from the callers.
using System.Drawing;

namespace DevComponents.DotNetBar
{
    /// <summary>
    /// The look of a part of a control (background, border, text). A plain property bag: the
    /// stand-in controls keep what the designer code writes here and draw in the WinForms way.
    /// </summary>
    public class ElementStyle
    {
        public string Name { get; set; }
        public string Class { get; set; }

        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public int BackColorGradientAngle { get; set; }
        public eColorSchemePart BackColorSchemePart { get; set; }
        public eColorSchemePart BackColor2SchemePart { get; set; }

        public Color BorderColor { get; set; }
        public Color BorderTopColor { get; set; }
        public eColorSchemePart BorderColorSchemePart { get; set; }
        public eStyleBorderType BorderBottom { get; set; }
        public eStyleBorderType BorderLeft { get; set; }
        public eStyleBorderType BorderRight { get; set; }
        public eStyleBorderType BorderTop { get; set; }
        public int BorderBottomWidth { get; set; }
        public int BorderLeftWidth { get; set; }
        public int BorderRightWidth { get; set; }
        public int BorderTopWidth { get; set; }

        public eCornerType CornerType { get; set; }
        public int CornerDiameter { get; set; }

        public int PaddingBottom { get; set; }
        public int PaddingLeft { get; set; }
        public int PaddingRight { get; set; }
        public int PaddingTop { get; set; }

        public Color TextColor { get; set; }
        public eColorSchemePart TextColorSchemePart { get; set; }
        public eStyleTextAlignment TextAlignment { get; set; }
        public eStyleTextAlignment TextLineAlignment { get; set; }
        public eStyleTextTrimming TextTrimming { get; set; }
    }
}
