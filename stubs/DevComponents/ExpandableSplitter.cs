// Stand-in for the DevComponents DotNetBar library (not the real library), written from the callers.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>
    /// A splitter that can also fold away the control beside it: Expanded shows or hides
    /// ExpandableControl, and a double click toggles it while Expandable is on. The colours are kept
    /// but the splitter is drawn the WinForms way.
    /// </summary>
    public class ExpandableSplitter : Splitter
    {
        private bool _expanded = true;
        private Control _expandableControl;

        public bool Expandable { get; set; } = true;

        public Control ExpandableControl
        {
            get { return _expandableControl; }
            set
            {
                _expandableControl = value;
                if (!_expanded)
                {
                    ApplyExpanded();
                }
            }
        }

        public bool Expanded
        {
            get { return _expanded; }
            set
            {
                _expanded = value;
                ApplyExpanded();
            }
        }

        public eSplitterStyle Style { get; set; }

        public Color BackColor2 { get; set; }
        public eColorSchemePart BackColorSchemePart { get; set; }
        public eColorSchemePart BackColor2SchemePart { get; set; }
        public Color ExpandFillColor { get; set; }
        public eColorSchemePart ExpandFillColorSchemePart { get; set; }
        public Color ExpandLineColor { get; set; }
        public eColorSchemePart ExpandLineColorSchemePart { get; set; }
        public Color GripDarkColor { get; set; }
        public eColorSchemePart GripDarkColorSchemePart { get; set; }
        public Color GripLightColor { get; set; }
        public eColorSchemePart GripLightColorSchemePart { get; set; }
        public Color HotBackColor { get; set; }
        public eColorSchemePart HotBackColorSchemePart { get; set; }
        public Color HotBackColor2 { get; set; }
        public eColorSchemePart HotBackColor2SchemePart { get; set; }
        public Color HotExpandFillColor { get; set; }
        public eColorSchemePart HotExpandFillColorSchemePart { get; set; }
        public Color HotExpandLineColor { get; set; }
        public eColorSchemePart HotExpandLineColorSchemePart { get; set; }
        public Color HotGripDarkColor { get; set; }
        public eColorSchemePart HotGripDarkColorSchemePart { get; set; }
        public Color HotGripLightColor { get; set; }
        public eColorSchemePart HotGripLightColorSchemePart { get; set; }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            if (Expandable && _expandableControl != null)
            {
                Expanded = !Expanded;
            }
        }

        private void ApplyExpanded()
        {
            if (_expandableControl != null)
            {
                _expandableControl.Visible = _expanded;
            }
        }
    }
}
