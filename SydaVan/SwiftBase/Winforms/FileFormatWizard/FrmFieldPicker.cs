using System;
using System.Drawing;
using System.Windows.Forms;
using SydaVan.SwiftBase.DataDefinitions.Inputs;

namespace SydaVan.SwiftBase.Winforms.FileFormatWizard
{
    /// <summary>
    /// A small list of the field names the mappings know (the MapList role tokens). A double
    /// click on a name hands it to FieldPicked; the form stays open for the next pick.
    /// </summary>
    public class FrmFieldPicker : Form
    {
        public FrmFileFormatWizard.FieldPickedDelegate FieldPicked;

        private ListBox lstFields;

        public FrmFieldPicker()
        {
            InitializeComponent();
            lstFields.Items.AddRange(new object[] { MapList.NameToken, MapList.TitleToken, MapList.ForenameToken, MapList.SurnameToken, MapList.AffixToken, MapList.CompanyToken, MapList.DPSToken, MapList.WeightToken });
            for (int line = 1; line <= 10; line++)
            {
                lstFields.Items.Add(MapList.AddressPrefixToken + line);
            }
        }

        private void lstFields_DoubleClick(object sender, EventArgs e)
        {
            if (lstFields.SelectedItem != null && FieldPicked != null)
            {
                FieldPicked((string)lstFields.SelectedItem);
            }
        }

        private void InitializeComponent()
        {
            lstFields = new ListBox();
            SuspendLayout();
            lstFields.Dock = DockStyle.Fill;
            lstFields.Name = "lstFields";
            lstFields.TabIndex = 0;
            lstFields.DoubleClick += new EventHandler(lstFields_DoubleClick);
            ClientSize = new Size(160, 300);
            Controls.Add(lstFields);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Name = "FrmFieldPicker";
            ShowInTaskbar = false;
            Text = "Field names";
            ResumeLayout(false);
        }
    }
}
