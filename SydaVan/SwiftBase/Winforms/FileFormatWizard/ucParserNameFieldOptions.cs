using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using SydaVan.SwiftBase.DataDefinitions.FileFormatWizard;

namespace SydaVan.SwiftBase.Winforms.FileFormatWizard
{
    /// <summary>
    /// The name options page of the file format wizard: where the names are parsed from, one
    /// choice per ParseNameFrom value. A choice is offered only when the fields it reads are
    /// mapped (the Has* flags); the choice that is not parsing is not offered when ForceNameOption
    /// is set. The engine reads only the name field or the title, forename, surname and affix
    /// fields, so the other choices are refused.
    /// </summary>
    public class ucParserNameFieldOptions : UserControl
    {
        private CheckBoxX[] _choices;
        private NameOptions _defaultValues;

        public ucParserNameFieldOptions()
        {
            InitializeComponent();
        }

        public NameOptions DefaultValues
        {
            get { return _defaultValues; }
            set { _defaultValues = value; }
        }

        public bool HasTitle { get; set; }

        public bool HasForename { get; set; }

        public bool HasSurname { get; set; }

        public bool HasAffix { get; set; }

        public bool HasName { get; set; }

        public bool ForceNameOption { get; set; }

        public NameOptions GetOptions
        {
            get
            {
                NameOptions options = new NameOptions();
                options.SourceOfName = Chosen();
                return options;
            }
        }

        public void SetOptions(NameOptions options)
        {
            if (options != null)
            {
                _choices[(int)options.SourceOfName].Checked = true;
            }
        }

        /// <summary>
        /// Offers each choice whose fields are mapped.
        /// </summary>
        public void Initialise()
        {
            bool hasParts = HasTitle || HasForename || HasSurname || HasAffix;
            _choices[(int)ParseNameFrom.NullField].Enabled = !ForceNameOption;
            _choices[(int)ParseNameFrom.NameField].Enabled = HasName;
            _choices[(int)ParseNameFrom.TFSXFields].Enabled = hasParts;
            _choices[(int)ParseNameFrom.MostComplete].Enabled = HasName && hasParts;
        }

        /// <summary>
        /// Where the chosen source is not offered, the default source is chosen instead, if that
        /// one is offered. Where the choice is still refused, the name field is chosen if it is
        /// mapped, else the title, forename, surname and affix fields.
        /// </summary>
        public void ApplyDefaults()
        {
            if (!_choices[(int)Chosen()].Enabled && _defaultValues != null && _choices[(int)_defaultValues.SourceOfName].Enabled)
            {
                _choices[(int)_defaultValues.SourceOfName].Checked = true;
            }
            if (!IsValid(out _))
            {
                _choices[(int)(HasName ? ParseNameFrom.NameField : ParseNameFrom.TFSXFields)].Checked = true;
            }
        }

        public bool IsValid(out string issue)
        {
            if (Chosen() == ParseNameFrom.NullField || Chosen() == ParseNameFrom.MostComplete)
            {
                issue = "Choose where the names are parsed from: the name field or the title, forename, surname and affix fields.";
                return false;
            }
            if (!_choices[(int)Chosen()].Enabled)
            {
                issue = "The names cannot be parsed from " + _choices[(int)Chosen()].Text.ToLower() + ": its fields are not mapped.";
                return false;
            }
            issue = "";
            return true;
        }

        private ParseNameFrom Chosen()
        {
            for (int i = 0; i < _choices.Length; i++)
            {
                if (_choices[i].Checked)
                {
                    return (ParseNameFrom)i;
                }
            }
            return ParseNameFrom.NullField;
        }

        private void InitializeComponent()
        {
            LabelX lblHeading = new LabelX();
            string[] texts = { "No name parsing", "The name field", "The title, forename, surname and affix fields", "Whichever is most complete" };
            _choices = new CheckBoxX[texts.Length];
            SuspendLayout();
            lblHeading.BackColor = Color.FromArgb(255, 255, 192);
            lblHeading.Dock = DockStyle.Top;
            lblHeading.Size = new Size(500, 23);
            lblHeading.Text = "Parse the names from:";
            lblHeading.TextAlignment = StringAlignment.Center;
            for (int i = 0; i < texts.Length; i++)
            {
                _choices[i] = new CheckBoxX();
                _choices[i].BackColor = Color.Transparent;
                _choices[i].CheckBoxStyle = eCheckBoxStyle.RadioButton;
                _choices[i].Location = new Point(24, 40 + i * 30);
                _choices[i].Size = new Size(400, 23);
                _choices[i].TabIndex = i;
                _choices[i].Text = texts[i];
                Controls.Add(_choices[i]);
            }
            _choices[0].Checked = true;
            Controls.Add(lblHeading);
            Name = "ucParserNameFieldOptions";
            Size = new Size(500, 319);
            ResumeLayout(false);
        }
    }
}
