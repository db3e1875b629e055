/*
 * Edits the file options of one Output on the Output tab. LoadOutput copies the options into the
 * controls and SaveOutput copies them back. ValidateOutput checks the options object and not the
 * controls, so SaveOutput must run first for it to judge what is on screen. Field selection and
 * report names are handed to the two child controls in that same load and save order. The Has and
 * Add helpers let callers check that a required system field is among the fields written, and add
 * it if it is not.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SydaVan.Engine.Cleanse.Params;
using SydaVan.SwiftBase.DataDefinitions.Output;
using SydaVan.SwiftBase.DataDefinitions.Output.Enums;
using SydaVan.SwiftBase.Winforms.Output;

namespace SydaVan.SwiftCleanse
{
    /// <summary>
    /// The Output tab: the output file's format, folder, name and delimiter, the fields written
    /// (UserControlSuppressFieldSelector) and the report names (UserControlReportInfo).
    /// </summary>
    public class UserControlSuppressOutput : UserControl
    {
        private Label lblFormat;
        private ComboBox cboFormat;
        private Label lblFolder;
        private TextBox txtFolder;
        private Button btnBrowse;
        private Label lblFileRoot;
        private TextBox txtFileRoot;
        private Label lblDelimiter;
        private TextBox txtDelimiter;
        private CheckBox chkHeaderRow;
        private UserControlSuppressFieldSelector fieldSelector;
        private UserControlReportInfo reportInfo;
        private FolderBrowserDialog folderDialog;

        public UserControlSuppressOutput()
        {
            // This creates the child controls, so ParametersFolder can be used only after
            // construction.
            InitializeComponent();
        }

        #region Properties

        public string ApplicationName { get; set; }

        /// <summary>The folder an output without one of its own is written to.</summary>
        public string DefaultOutputFolder { get; set; }

        /// <summary>Where job files are kept.</summary>
        public string ParametersFolder
        {
            // The folder is stored on the field selector itself and not in a field of this
            // control.
            get { return fieldSelector.ProjectDefinitionFolder; }
            set { fieldSelector.ProjectDefinitionFolder = value; }
        }

        public bool DedupeOutput { get; set; }

        public string FileNameSuffix { get; set; }

        /// <summary>When set, an empty folder is taken to be DefaultOutputFolder.</summary>
        public bool UseDefaultOutput { get; set; }

        #endregion

        #region Output

        public void LoadOutput(Output output)
        {
            DataFileOptions options = output.OutputOptions;
            // Every OutputFileFormat value is added to the list, so any stored format can be
            // selected.
            cboFormat.SelectedItem = options.Format;
            txtFolder.Text = options.Folder ?? "";
            txtFileRoot.Text = options.FileRoot ?? "";
            // A tab is shown as the two characters \t so it can be seen in the box, and a null
            // delimiter is shown as empty. This reads as FieldDelimiter == "\t" ? @"\t" :
            // (FieldDelimiter ?? "").
            txtDelimiter.Text = options.FieldDelimiter == "\t" ? @"\t" : options.FieldDelimiter ?? "";
            chkHeaderRow.Checked = options.IncludeFieldHeaderRow;
            fieldSelector.ObjectToDisplay(options.OutputFields);
            reportInfo.ObjectToDisplay(output.Project);
        }

        public void SaveOutput(Output output)
        {
            DataFileOptions options = output.OutputOptions;
            options.Format = (OutputFileFormat)cboFormat.SelectedItem;
            // A folder of spaces becomes DefaultOutputFolder when UseDefaultOutput is set.
            // Otherwise it is saved as an empty string, which ValidateOutput then rejects unless
            // the format is SqlServer.
            options.Folder = txtFolder.Text.Trim() == "" && UseDefaultOutput ? DefaultOutputFolder : txtFolder.Text.Trim();
            options.FileRoot = txtFileRoot.Text.Trim();
            // The setter turns a typed \t into a tab.
            options.FieldDelimiter = txtDelimiter.Text;
            options.IncludeFieldHeaderRow = chkHeaderRow.Checked;
            fieldSelector.DisplayToObject(options.OutputFields);
            reportInfo.DisplayToObject(output.Project);
        }

        /// <summary>
        /// An output needs a format, a folder, a file name and at least one field; the first one
        /// missing is named in a message.
        /// </summary>
        public bool ValidateOutput(Output output)
        {
            DataFileOptions options = output.OutputOptions;
            string problem = null;
            // The checks run in this order and stop at the first failure, so only one problem is
            // reported at a time.
            if (options.Format == OutputFileFormat.None)
            {
                problem = "Choose the format of the output file.";
            }
            else if (string.IsNullOrEmpty(options.Folder) && options.Format != OutputFileFormat.SqlServer)
            {
                problem = "Choose the folder of the output file.";
            }
            else if (string.IsNullOrEmpty(options.FileRoot))
            {
                problem = "Enter the name of the output file.";
            }
            else if (options.OutputFields.Count == 0)
            {
                problem = "Choose at least one field to write.";
            }

            if (problem == null)
            {
                return true;
            }
            // The message box is shown only when a check fails, and the caller gets false.
            MessageBox.Show(problem, ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return false;
        }

        /// <summary>
        /// Offers the fields of these inputs; clearSelected also empties the fields chosen.
        /// </summary>
        public void RefreshFields(bool clearSelected, List<InputDataFileCleanse> inputFiles)
        {
            // With clearSelected false, the fields already chosen are passed on to the selector
            // together with the new inputs.
            fieldSelector.InitialiseOutputAvailableFields(clearSelected, inputFiles);
        }

        #endregion

        #region Fields the datasets need

        public bool HasMatchFlag(Output output) => HasField(output, SystemFields.AOFlag);

        public void AddMatchFlag(Output output) => AddField(output, SystemFields.AOFlag);

        public bool HasUrn(Output output) => HasField(output, SystemFields.Sequence);

        public void AddUrn(Output output) => AddField(output, SystemFields.Sequence);

        /// <summary>
        /// The field name is AddressRoot with the number appended. For example, fieldNumber 3 looks
        /// for AddressRoot followed by "3".
        /// </summary>
        public bool HasAddressField(Output output, int fieldNumber) => HasField(output, SystemFields.AddressRoot + fieldNumber);

        public void AddAddressField(Output output, int fieldNumber) => AddField(output, SystemFields.AddressRoot + fieldNumber);

        public bool HasDatasetFlag(Output output) => fieldSelector.DatasetIdSelected(output.OutputOptions.OutputFields);

        /// <summary>
        /// The dataset id is handled by its own selector methods and not by name through HasField
        /// and AddField.
        /// </summary>
        public void AddDatasetFlag(Output output) => fieldSelector.AddDatasetIdField(output.OutputOptions.OutputFields);

        public bool HasField(Output output, string fieldName) => fieldSelector.SwiftFieldSelected(output.OutputOptions.OutputFields, fieldName);

        /// <summary>
        /// The name is turned into a system field definition by SystemFields.GetField before it is
        /// added.
        /// </summary>
        public void AddField(Output output, string fieldName) => fieldSelector.AddSystemField(output.OutputOptions.OutputFields, SystemFields.GetField(fieldName));

        #endregion

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // An empty box opens the dialog at DefaultOutputFolder, or at "" if that is null.
            folderDialog.SelectedPath = txtFolder.Text == "" ? DefaultOutputFolder ?? "" : txtFolder.Text;
            if (folderDialog.ShowDialog() == DialogResult.OK)
            {
                // The box changes only when the dialog is closed with OK.
                txtFolder.Text = folderDialog.SelectedPath;
            }
        }

        private void InitializeComponent()
        {
            lblFormat = new Label();
            cboFormat = new ComboBox();
            lblFolder = new Label();
            txtFolder = new TextBox();
            btnBrowse = new Button();
            lblFileRoot = new Label();
            txtFileRoot = new TextBox();
            lblDelimiter = new Label();
            txtDelimiter = new TextBox();
            chkHeaderRow = new CheckBox();
            fieldSelector = new UserControlSuppressFieldSelector();
            reportInfo = new UserControlReportInfo();
            folderDialog = new FolderBrowserDialog();
            SuspendLayout();

            lblFormat.Text = "Format";
            lblFormat.Location = new System.Drawing.Point(6, 9);
            lblFormat.AutoSize = true;
            cboFormat.Name = "cboFormat";
            cboFormat.DropDownStyle = ComboBoxStyle.DropDownList;
            cboFormat.Location = new System.Drawing.Point(80, 6);
            cboFormat.Size = new System.Drawing.Size(140, 21);
            foreach (OutputFileFormat format in Enum.GetValues(typeof(OutputFileFormat)))
            {
                cboFormat.Items.Add(format);
            }
            cboFormat.SelectedIndex = 0;

            lblDelimiter.Text = "Delimiter";
            lblDelimiter.Location = new System.Drawing.Point(236, 9);
            lblDelimiter.AutoSize = true;
            txtDelimiter.Name = "txtDelimiter";
            txtDelimiter.Location = new System.Drawing.Point(300, 6);
            txtDelimiter.Size = new System.Drawing.Size(30, 20);
            chkHeaderRow.Name = "chkHeaderRow";
            chkHeaderRow.Text = "Header row";
            chkHeaderRow.Location = new System.Drawing.Point(350, 6);
            chkHeaderRow.AutoSize = true;

            lblFolder.Text = "Folder";
            lblFolder.Location = new System.Drawing.Point(6, 37);
            lblFolder.AutoSize = true;
            txtFolder.Name = "txtFolder";
            txtFolder.Location = new System.Drawing.Point(80, 34);
            txtFolder.Size = new System.Drawing.Size(560, 20);
            btnBrowse.Name = "btnBrowse";
            btnBrowse.Text = "...";
            btnBrowse.Location = new System.Drawing.Point(646, 33);
            btnBrowse.Size = new System.Drawing.Size(30, 22);
            btnBrowse.Click += btnBrowse_Click;

            lblFileRoot.Text = "File name";
            lblFileRoot.Location = new System.Drawing.Point(6, 65);
            lblFileRoot.AutoSize = true;
            txtFileRoot.Name = "txtFileRoot";
            txtFileRoot.Location = new System.Drawing.Point(80, 62);
            txtFileRoot.Size = new System.Drawing.Size(250, 20);

            fieldSelector.Name = "fieldSelector";
            fieldSelector.Location = new System.Drawing.Point(0, 90);
            fieldSelector.Size = new System.Drawing.Size(749, 340);
            reportInfo.Name = "reportInfo";
            reportInfo.Location = new System.Drawing.Point(0, 432);
            reportInfo.Size = new System.Drawing.Size(749, 100);

            Controls.Add(lblFormat);
            Controls.Add(cboFormat);
            Controls.Add(lblDelimiter);
            Controls.Add(txtDelimiter);
            Controls.Add(chkHeaderRow);
            Controls.Add(lblFolder);
            Controls.Add(txtFolder);
            Controls.Add(btnBrowse);
            Controls.Add(lblFileRoot);
            Controls.Add(txtFileRoot);
            Controls.Add(fieldSelector);
            Controls.Add(reportInfo);
            Name = "UserControlSuppressOutput";
            Size = new System.Drawing.Size(749, 532);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
