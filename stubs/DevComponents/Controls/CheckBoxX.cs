// Stand-in for the DevComponents DotNetBar library (not the real library), written from the callers.
using System;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>
    /// A check box. With CheckBoxStyle RadioButton a click only checks it, and checking it unchecks
    /// the other radio-style CheckBoxX controls of the same parent; it is still drawn as a check box.
    /// </summary>
    public class CheckBoxX : CheckBox
    {
        private readonly ElementStyle _backgroundStyle = new ElementStyle();
        private eCheckBoxStyle _checkBoxStyle = eCheckBoxStyle.CheckBox;

        public ElementStyle BackgroundStyle
        {
            get { return _backgroundStyle; }
        }

        public eCheckBoxStyle CheckBoxStyle
        {
            get { return _checkBoxStyle; }
            set
            {
                _checkBoxStyle = value;
                AutoCheck = value != eCheckBoxStyle.RadioButton;
            }
        }

        /// <summary>The value stored for the check state, as the designer writes it. Kept.</summary>
        public object CheckValue { get; set; }

        public eDotNetBarStyle Style { get; set; }

        protected override void OnClick(EventArgs e)
        {
            if (_checkBoxStyle == eCheckBoxStyle.RadioButton && !Checked)
            {
                Checked = true;
            }
            base.OnClick(e);
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            if (_checkBoxStyle == eCheckBoxStyle.RadioButton && Checked && Parent != null)
            {
                foreach (Control sibling in Parent.Controls)
                {
                    CheckBoxX other = sibling as CheckBoxX;
                    if (other != null && other != this && other._checkBoxStyle == eCheckBoxStyle.RadioButton)
                    {
                        other.Checked = false;
                    }
                }
            }
            base.OnCheckedChanged(e);
        }
    }
}
