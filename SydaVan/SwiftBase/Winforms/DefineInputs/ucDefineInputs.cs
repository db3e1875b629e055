/*
 * Builds, in code, a grid page where each row is one input, either a file or a SQL Server source,
 * and keeps each row's Status cell and the summary label in step. The add buttons call virtual
 * members that the derived page overrides to create the row and its InputFileDefinition Tag. The
 * page then analyses the source and writes the record count, fields and status back into that
 * definition and the row. Rows are found again by the Guid in the hidden Id column, so analysis
 * reaches a row only when it has that Guid and an InputFileDefinition Tag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SydaVan.SwiftBase.DataDefinitions.Inputs;
using SydaVan.SwiftBase.DataDefinitions.ODBC;
using SydaVan.SwiftBase.Helpers;
using SydaVan.SwiftBase.InputFileAnalysis.File;
using SydaVan.SwiftBase.InputFileAnalysis.ODBC;
using SydaVan.SwiftBase.Readers.KBCSV;
using SydaVan.SwiftBase.Winforms.ODBCWizard;

namespace SydaVan.SwiftBase.Winforms.DefineInputs
{
    /// <summary>
    /// The define-inputs page: a grid of the input files and databases with buttons to add, remove,
    /// define (file wizard) and save or load an input's definition. Each row's Tag is the input it
    /// shows; the derived page keeps the inputs and does the work behind the buttons.
    /// </summary>
    public class ucDefineInputs : UserControl
    {
        /// <summary>Columns of listInputs.</summary>
        protected const int ColumnName = 0, ColumnSize = 1, ColumnType = 2, ColumnFolder = 3, ColumnRecords = 4, ColumnFields = 5,
            ColumnId = 7, ColumnStatus = 8, ColumnDefinition = 9, ColumnMessage = 10;

        protected DataGridView listInputs;
        protected OpenFileDialog openInputFileDialog;
        protected OpenFileDialog openExampleFileFileDialog;
        protected SaveFileDialog saveExampleFileFileDialog;
        protected Label lblInputFileIcon;
        protected Label lblStatus;
        protected Button btnAddFile;
        protected Button btnAddDatabase;
        protected Button btnRemove;
        protected Button btnWizard;
        protected Button btnSaveDefinition;
        protected Button btnLoadDefinition;
        protected ResourceHandler oResourceHandler = new ResourceHandler();
        protected MessageBoxDisplay oMessageBoxDisplay = new MessageBoxDisplay();
        protected bool _displayWizardButtonPicker;
        protected bool _addNameMappings = true;
        protected bool _addAddressMappings = true;

        public ucDefineInputs()
        {
            InitializeComponent();
        }

        #region Properties

        /// <summary>The add-file dialog's filter, description|pattern pairs.</summary>
        public string FileFilter { get; set; }

        public bool AllowLookupFiles { get; set; }

        /// <summary>
        /// With one file allowed, a file added replaces the one there.
        /// </summary>
        public bool AllowMultipleFiles { get; set; } = true;

        public bool ShowFileSummary
        {
            get { return lblStatus.Visible; }
            set { lblStatus.Visible = value; }
        }

        /// <summary>Where the add-file dialog opens.</summary>
        public string DataFolder { get; set; }

        public string DefaultFolder { get; set; }

        /// <summary>Where lookup files are.</summary>
        public string InputFolder { get; set; }

        public bool ValidateOnLoad { get; set; }

        public bool CanRemoveInputs
        {
            get { return btnRemove.Visible; }
            set { btnRemove.Visible = value; }
        }

        /// <summary>Where input definitions are saved and loaded.</summary>
        public string InputUserDefinedFileLocation { get; set; } = "";

        /// <summary>The owner form handed to the file wizard (null, or an Office2007Form).</summary>
        public object CharEncodeKey { get; set; }

        /// <summary>
        /// Is -1 when the grid has no current row. The wizard, save and load buttons pass this
        /// value on unchecked, so their overrides must allow -1.
        /// </summary>
        protected int SelectedRowIndex => listInputs.CurrentRow?.Index ?? -1;

        #endregion

        #region Grid

        public void ClearGrid()
        {
            listInputs.Rows.Clear();
            UpdateStatusLabel();
        }

        /// <summary>
        /// Takes the size already in KB and puts the Guid in the hidden Id column so analysis can
        /// find the row. Status and Definition both start as the status name, and Records, Fields
        /// and the hidden Analysed column start empty.
        /// </summary>
        public DataGridViewRow AddFile(string name, long sizeKb, string location, string extension, inputFileStatus status, Guid guid)
        {
            int index = listInputs.Rows.Add(name, sizeKb, extension, location, "", "", "", guid, status.ToString(), status.ToString());
            UpdateStatusLabel();
            return listInputs.Rows[index];
        }

        /// <summary>
        /// Takes the size in bytes and divides it by 1024 in integer arithmetic, e.g. 5000 gives 4;
        /// a field count of -1 leaves Fields blank. The Id is Guid.Empty, so the rows added here
        /// can't be told apart by Id.
        /// </summary>
        public DataGridViewRow AddFile(string name, long size, string location, string extension, inputFileStatus status, string rowCount, int fieldCount)
        {
            int index = listInputs.Rows.Add(name, size / 1024, extension, location, rowCount, fieldCount == -1 ? "" : fieldCount.ToString(), "", Guid.Empty, status.ToString(), status.ToString());
            UpdateStatusLabel();
            return listInputs.Rows[index];
        }

        /// <summary>
        /// A null row is allowed, in which case only the summary label is refreshed.
        /// </summary>
        public void UpdateInputFileStatus(DataGridViewRow row, inputFileStatus status)
        {
            if (row != null)
            {
                row.Cells[ColumnStatus].Value = status.ToString();
            }
            UpdateStatusLabel();
        }

        /// <summary>
        /// Writes any cell by row and column index without a recount, so the summary label is not
        /// refreshed.
        /// </summary>
        public void UpdateInputStatus(int rowIndex, int column, string text)
        {
            listInputs.Rows[rowIndex].Cells[column].Value = text;
        }

        public void UpdateStatusLabel()
        {
            // Compares the Status cell's text with the enum name, so an empty cell never counts;
            // e.g. three rows with one FullyDefined give '3 input(s), 1 fully defined'.
            int defined = listInputs.Rows.Cast<DataGridViewRow>().Count(row => Convert.ToString(row.Cells[ColumnStatus].Value) == inputFileStatus.FullyDefined.ToString());
            lblStatus.Text = string.Format("{0} input(s), {1} fully defined", listInputs.Rows.Count, defined);
        }

        /// <summary>
        /// Finds the file's delimiter, fields and their widths, and stores them in the definition of
        /// the row's input; the row then shows AnalysedOk, or AnalysedFailed when the file can't be
        /// read.
        /// </summary>
        public void AnalyseGridFile(string filename, Guid guid)
        {
            // Matches the boxed Guid in the Id column. When no row has it, or the row's Tag isn't
            // an InputFileDefinition, the call returns without changing anything.
            DataGridViewRow row = listInputs.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => guid.Equals(r.Cells[ColumnId].Value));
            var input = row?.Tag as InputFileDefinition;
            if (input == null)
            {
                return;
            }

            try
            {
                var analyser = new SimpleFileAnalyser(filename);
                // The reader is closed even when Analyse throws, and the outer catch still turns
                // that exception into AnalysedFailed.
                try
                {
                    analyser.Analyse();
                }
                finally
                {
                    analyser.CloseReader();
                }

                AnalyserInputDefinition definition = input.Definition;
                // Fixed-width files become FlatFixed and every other format CSVDelimited; the
                // encoding is set to UTF-8 for every file analysed here.
                definition.format = analyser.FileFormat == KBFileFormat.Fxd ? "FlatFixed" : "CSVDelimited";
                definition.seperator = analyser.FieldSeperator.ToString();
                definition.Encoding = Encoding.UTF8;
                // Fields are named by position from one, e.g. widths 10, 4 and 25 give Field_1
                // (10), Field_2 (4) and Field_3 (25).
                ShowAnalysed(row, definition, analyser.TotalRecords.ToString(), analyser.MaximumFieldLenghts.Select((len, i) => new FileDefinitionField { name = "Field_" + (i + 1), len = len }));
            }
            catch (Exception)
            {
                // Any exception from reading the file or storing the result lands here; the
                // Message cell is left as it was.
                input.Definition.Status = inputFileStatus.AnalysedFailed.ToString();
                UpdateInputFileStatus(row, inputFileStatus.AnalysedFailed);
            }
        }

        /// <summary>
        /// The analysed records and fields go into the definition of the row's input; the row shows
        /// them and AnalysedOk.
        /// </summary>
        private void ShowAnalysed(DataGridViewRow row, AnalyserInputDefinition definition, string quantity, IEnumerable<FileDefinitionField> fields)
        {
            definition.quantity = quantity;
            // The old fields are cleared first, so analysing again replaces the field list instead
            // of adding to it.
            definition.fields.Clear();
            foreach (FileDefinitionField field in fields)
            {
                definition.fields.Add(field);
            }
            definition.Status = inputFileStatus.AnalysedOk.ToString();
            row.Cells[ColumnRecords].Value = definition.quantity;
            row.Cells[ColumnFields].Value = definition.fields.Count;
            UpdateInputFileStatus(row, inputFileStatus.AnalysedOk);
        }

        /// <summary>
        /// As AnalyseGridFile for a database source: its fields, their widths and its records go
        /// into the definition of the row's input; a failure shows AnalysedFailed and the
        /// analyser's message.
        /// </summary>
        private void AnalyseGridOdbc(ODBCDefinition odbcDef, Guid guid)
        {
            DataGridViewRow row = listInputs.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => guid.Equals(r.Cells[ColumnId].Value));
            var input = row?.Tag as InputFileDefinition;
            if (input == null)
            {
                return;
            }

            // Shared by a failed analyser result and by an exception from Go, so both mark the
            // definition and the row in the same way.
            void Failed(string message)
            {
                input.Definition.Status = inputFileStatus.AnalysedFailed.ToString();
                row.Cells[ColumnMessage].Value = message;
                UpdateInputFileStatus(row, inputFileStatus.AnalysedFailed);
            }

            var analyser = new OdbcAnalyserWrapper(guid, odbcDef);
            // The handler is subscribed before Go so the result can't be missed. Field names come
            // from result.Fields and widths from result.MaxLengths, paired by position.
            analyser.FinishedProc += result =>
            {
                if (result.AnalysisResult != FileAnalysisResult.AnalysedOK)
                {
                    Failed(result.ErrorMessage);
                    return;
                }
                // The format is the name of the source type, e.g. SQL for a SQL Server source.
                input.Definition.format = odbcDef.DataSourceType.ToString();
                ShowAnalysed(row, input.Definition, result.Records.ToString(), result.MaxLengths.Select((len, i) => new FileDefinitionField { name = result.Fields[i], len = len }));
            };
            try
            {
                analyser.Go();
            }
            catch (Exception ex)
            {
                // The wrapper lets the readers' other exceptions through (a connection error).
                Failed(ex.Message);
            }
        }

        #endregion

        #region Members of the derived page

        protected virtual void RunFileWizard(int rowIndex)
        {
        }

        protected virtual DataGridViewRow AddOdbcInput(ODBCDefinition odbcDef, Guid guid)
        {
            return null;
        }

        protected virtual void AddToListViewAndAnalyse(string filename)
        {
        }

        protected virtual void SaveFileDefinition(int rowIndex)
        {
        }

        protected virtual void GetFileDefinition(int rowIndex)
        {
        }

        /// <summary>
        /// An override must still take the row out of the grid, because the single-input clearing
        /// loops repeat until the grid is empty.
        /// </summary>
        protected virtual void RemoveGridAndRowData(int rowIndex)
        {
            listInputs.Rows.RemoveAt(rowIndex);
        }

        #endregion

        #region Buttons

        private void btnAddFile_Click(object sender, EventArgs e)
        {
            // Falls back to DefaultFolder when DataFolder is null or empty.
            openInputFileDialog.InitialDirectory = string.IsNullOrEmpty(DataFolder) ? DefaultFolder : DataFolder;
            openInputFileDialog.Multiselect = AllowMultipleFiles;
            openInputFileDialog.FileName = "";
            try
            {
                openInputFileDialog.Filter = FileFilter;
            }
            catch (ArgumentException)
            {
                // Not description|pattern pairs (a hidden string's placeholder): all files.
                openInputFileDialog.Filter = "";
            }
            if (openInputFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // Old inputs are removed only after the user confirms the dialog, so cancelling keeps
            // them. Removing row 0 through the virtual member also lets the derived page drop each
            // input's data.
            if (!AllowMultipleFiles)
            {
                while (listInputs.Rows.Count > 0)
                {
                    RemoveGridAndRowData(0);
                }
            }
            foreach (string file in openInputFileDialog.FileNames)
            {
                AddToListViewAndAnalyse(file);
            }
            UpdateStatusLabel();
        }

        private void btnAddDatabase_Click(object sender, EventArgs e)
        {
            using (var form = new frmSqlServerSource())
            {
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                if (!AllowMultipleFiles)
                {
                    while (listInputs.Rows.Count > 0)
                    {
                        RemoveGridAndRowData(0);
                    }
                }
                ODBCDefinition definition = form.Definition;
                var guid = Guid.NewGuid();
                // AddOdbcInput must add a row with this Guid in the Id column and an
                // InputFileDefinition Tag; otherwise the analysis that follows finds no row and
                // does nothing. The base version adds no row.
                AddOdbcInput(definition, guid);
                AnalyseGridOdbc(definition, guid);
            }
            UpdateStatusLabel();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // Nothing happens when there is no current row.
            if (SelectedRowIndex != -1)
            {
                RemoveGridAndRowData(SelectedRowIndex);
                UpdateStatusLabel();
            }
        }

        #endregion

        /// <summary>
        /// All buttons sit in one row 6 pixels from the top, each 110 pixels wide; their left edges
        /// step by 116, which leaves 6 pixels between buttons.
        /// </summary>
        private Button AddButton(string name, string text, int left, EventHandler click)
        {
            var button = new Button();
            button.Name = name;
            button.Text = text;
            button.Location = new System.Drawing.Point(left, 6);
            button.Size = new System.Drawing.Size(110, 24);
            button.Click += click;
            Controls.Add(button);
            return button;
        }

        /// <summary>
        /// Builds the page in code. The grid columns are added in the order of the header array,
        /// and that order is what the Column constants index. Each column's name is its header
        /// without spaces, e.g. 'Size (KB)' becomes 'Size(KB)'. The Id column and column 6,
        /// Analysed, are hidden. The last call sets the summary to '0 input(s), 0 fully defined'
        /// before any row is added.
        /// </summary>
        private void InitializeComponent()
        {
            listInputs = new DataGridView();
            openInputFileDialog = new OpenFileDialog();
            openExampleFileFileDialog = new OpenFileDialog();
            saveExampleFileFileDialog = new SaveFileDialog();
            lblInputFileIcon = new Label();
            lblStatus = new Label();
            ((System.ComponentModel.ISupportInitialize)listInputs).BeginInit();
            SuspendLayout();

            btnAddFile = AddButton("btnAddFile", "Add file...", 6, btnAddFile_Click);
            btnAddDatabase = AddButton("btnAddDatabase", "Add database...", 122, btnAddDatabase_Click);
            btnRemove = AddButton("btnRemove", "Remove", 238, btnRemove_Click);
            btnWizard = AddButton("btnWizard", "File wizard...", 354, (s, e) => RunFileWizard(SelectedRowIndex));
            btnSaveDefinition = AddButton("btnSaveDefinition", "Save definition...", 470, (s, e) => SaveFileDefinition(SelectedRowIndex));
            btnLoadDefinition = AddButton("btnLoadDefinition", "Load definition...", 586, (s, e) => GetFileDefinition(SelectedRowIndex));

            listInputs.Name = "listInputs";
            listInputs.AllowUserToAddRows = false;
            listInputs.AllowUserToDeleteRows = false;
            listInputs.ReadOnly = true;
            listInputs.RowHeadersVisible = false;
            listInputs.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            listInputs.MultiSelect = false;
            listInputs.Location = new System.Drawing.Point(6, 36);
            listInputs.Size = new System.Drawing.Size(730, 420);
            listInputs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            foreach (string column in new[] { "File", "Size (KB)", "Type", "Folder", "Records", "Fields", "Analysed", "Id", "Status", "Definition", "Message" })
            {
                listInputs.Columns.Add(column.Replace(" ", ""), column);
            }
            listInputs.Columns[ColumnId].Visible = false;
            listInputs.Columns[6].Visible = false;

            openInputFileDialog.Title = "Add an input file";
            saveExampleFileFileDialog.Filter = "Input definitions (*.exampleCASX)|*.exampleCASX";
            saveExampleFileFileDialog.DefaultExt = "exampleCASX";

            lblInputFileIcon.Name = "lblInputFileIcon";
            lblInputFileIcon.AutoSize = true;
            lblInputFileIcon.Location = new System.Drawing.Point(6, 466);
            lblInputFileIcon.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblStatus.Name = "lblStatus";
            lblStatus.AutoSize = true;
            lblStatus.Location = new System.Drawing.Point(6, 490);
            lblStatus.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;

            Controls.Add(listInputs);
            Controls.Add(lblInputFileIcon);
            Controls.Add(lblStatus);
            Name = "ucDefineInputs";
            Size = new System.Drawing.Size(744, 530);
            ((System.ComponentModel.ISupportInitialize)listInputs).EndInit();
            ResumeLayout(false);
            PerformLayout();
            UpdateStatusLabel();
        }
    }
}
