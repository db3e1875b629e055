using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Odbc;
using System.IO;
using System.Windows.Forms;
using SydaVan.SwiftBase.Enums;
using SydaVan.SwiftBase.DataDefinitions.Enums;
using SydaVan.SwiftBase.DataDefinitions.FileAnalyser.Enums;
using SydaVan.SwiftBase.DataDefinitions.FileFormatWizard;
using SydaVan.SwiftBase.DataDefinitions.Inputs;
using SydaVan.SwiftBase.DataDefinitions.ODBC;
using SydaVan.SwiftBase.Helpers;
using SydaVan.SwiftBase.Helpers.Logging;
using SydaVan.SwiftBase.InputFileAnalysis.Exceptions;
using SydaVan.SwiftBase.Readers;
using SydaVan.SwiftBase.Readers.Exceptions;
using SydaVan.SwiftBase.Winforms.FileFormatWizard;
using SydaVan.SwiftBase.Winforms.DefineInputs;
using SydaVan.Engine.Cleanse.Params;
using Format = SydaVan.SwiftBase.DataDefinitions.Enums.FileEnums.Format;

namespace SydaVan.SwiftCleanse
{
    /// <summary>
    /// Grid panel holding the cleanse inputs. Each grid row's Tag is the same object stored at the
    /// same index in inputs, so grid rows and list entries must stay in step.
    /// </summary>
    public class UserControlDefineInputs : ucDefineInputs
    {
        public delegate void InputsChangedHandler();
        public event InputsChangedHandler InputsChanged;
        private IContainer components;
        private InputsSystemSettings systemSettings = new InputsSystemSettings();
        private List<InputDataFileCleanse> inputs = new List<InputDataFileCleanse>();
        #region "Constructor"
        public UserControlDefineInputs()
        {
            InitializeComponent();
        }
        #endregion
        #region "Public Methods"
        /// <summary>
        /// Checks inputs in order and stops at the first problem, showing one message that names
        /// the file. An empty list fails with a message, but a null entry throws instead.
        /// </summary>
        public bool ObjectIsValid(List<InputDataFileCleanse> inputs)
        {
            if (inputs.Count == 0)
            {
                oMessageBoxDisplay.ShowExclamation(oResourceHandler.DefineInputs_UserControlDefineInputs_NoInputs,
                    oResourceHandler.DefineInputs_UserControlDefineInputs_MessageBox, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            foreach (InputDataFileCleanse input in inputs)
            {
                if (input == null)
                {
                    throw new NullReferenceException("InputsCleanse.ObjVal: input is null");
                }
                if (input.InpFile == null)
                {
                    oMessageBoxDisplay.ShowExclamation(oResourceHandler.DefineInputs_UserControlDefineInputs_NoInputFile,
                        oResourceHandler.DefineInputs_UserControlDefineInputs_MessageBox, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                if (input.InpFileDef == null)
                {
                    oMessageBoxDisplay.ShowExclamation(oResourceHandler.DefineInputs_UserControlDefineInputs_NoFileDefinition + " " + input.InpFile.filename,
                        oResourceHandler.DefineInputs_UserControlDefineInputs_MessageBox, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                if (input.InpFileDef.RdrOptions == null)
                {
                    oMessageBoxDisplay.ShowExclamation(oResourceHandler.DefineInputs_UserControlDefineInputs_NoRdrOptions + " " + input.InpFile.filename,
                        oResourceHandler.DefineInputs_UserControlDefineInputs_MessageBox, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }

                // Status is stored as a string, so Enum.Parse throws if it is not a name of
                // inputFileStatus.
                if ((inputFileStatus)Enum.Parse(typeof(inputFileStatus), input.InpFileDef.Status.ToString()) != inputFileStatus.FullyDefined)
                {
                    oMessageBoxDisplay.ShowExclamation(oResourceHandler.DefineInputs_UserControlDefineInputs_NotFullDefine + " " + input.InpFile.filename,
                        oResourceHandler.DefineInputs_UserControlDefineInputs_MessageBox, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
            }
            return true;
        }
        public bool IsValid()
        {
            return ObjectIsValid(inputs);
        }
        /// <summary>
        /// Returns clones, so edits made by the caller never reach the inputs held here.
        /// </summary>
        public List<InputDataFileCleanse> GetInputs()
        {
            var retInputs = new List<InputDataFileCleanse>();
            foreach (var input in inputs)
            {
                // Clone the inputs, otherwise any change to values in the CleanseOptionsForm will result in these changes taking place first time when Continue is clicked..
                retInputs.Add(input.Clone());
            }
            return retInputs;
        }
        #endregion
        #region "Private Methods"
        /// <summary>
        /// Rebuilds the whole grid from inputs in list order, so a row index equals its list index.
        /// </summary>
        private void AddInputsToListview()
        {
            this.ClearGrid();
            foreach (var input in this.inputs)
            {
                // Stays -1 when the column count cannot be worked out, for example because
                // RdrOptions is missing; the error is swallowed so one bad input does not stop the
                // grid load.
                int fieldCount = -1;
                try
                {
                    fieldCount = oFileFormatDataDefinition.GetNumberOfColumns(input.InpFileDef.RdrOptions);
                }
                catch { }
                // The Tag refers to the same object as the list entry, so edits made through the
                // Tag change inputs too.
                this.AddFile(input.InpFile.filename, input.InpFile.filesize, input.InpFile.location,
                input.InpFileDef.Extension, (inputFileStatus)Enum.Parse(typeof(inputFileStatus), input.InpFileDef.Status.ToString()), 
                    input.InpFileDef.RowCount, fieldCount).Tag = input;
            }
        }
        /// <summary>
        /// A rowIndex of -1 means no row is selected. The wizard opens only for statuses other than
        /// NotAnalysed, AnalysisInProgress and AnalysedFailed.
        /// </summary>
        protected override void RunFileWizard(int rowIndex)
        {
            if (rowIndex == -1)
            {
                return;
            }
            var lv = this.listInputs;
            DataGridViewRow lvItm;
            lvItm = lv.Rows[rowIndex];
            // Column 8 holds the status name; Enum.Parse throws if the cell text is not a valid
            // inputFileStatus.
            inputFileStatus listItemStatus = (inputFileStatus)Enum.Parse(typeof(inputFileStatus), lvItm.Cells[8].Value.ToString());
            switch (listItemStatus)
            {
                case inputFileStatus.NotAnalysed:
                    MessageBox.Show(this.oResourceHandler.DefineInputs_UserControlDefineInputs_FileNotAnalysed);
                    break;
                case inputFileStatus.AnalysisInProgress:
                    MessageBox.Show(this.oResourceHandler.DefineInputs_UserControlDefineInputs_AnalysisInProgress);
                    break;
                case inputFileStatus.AnalysedFailed:
                    MessageBox.Show(this.oResourceHandler.DefineInputs_UserControlDefineInputs_AnalysisFailed);
                    break;
                default:
                    var frm = new FrmFileFormatWizard(this.CharEncodeKey);
                    try
                    {
                        // Clone system files, otherwise any change to values in the CleanseOptionsForm will result in these changes taking place first time when Continue is clicked..
                        frm.systemSettings = this.systemSettings.Clone();
                        frm.dataDirectory = "//aaa";
                        frm.inputFileMask = this.systemSettings.InputFileMask;
                        frm.displayInputsSourceFileSelectionPanel = false;
                        if (_displayWizardButtonPicker)
                        {
                            frm.EnableCloudButtonPicker();
                        }
                        if (_addNameMappings)
                        {
                            frm.AddNameMappings();
                        }
                        if (_addAddressMappings)
                        {
                            frm.AddAddressMappings();
                        }
                        // This replaces the dataDirectory value set above before the wizard is
                        // shown.
                        frm.dataDirectory = systemSettings.InputDirectory; 
                        // Joins location (column 3) and file name (column 0) with a backslash, for
                        // example "C:\data" and "in.csv" give "C:\data\in.csv".
                        frm.startDataFilename = lv.Rows[rowIndex].Cells[3].Value + "\\" + lv.Rows[rowIndex].Cells[0].Value;
                        frm.StartPosition = FormStartPosition.CenterParent;
                        var fileFormats = Enum.GetValues(typeof(Format));
                        // Each setting is mapped to its position in Enum.GetValues order and used
                        // as the combo index, so the combo items must follow the enum order.
                        // Enum.Parse throws on a name the enum lacks; an index of -1 leaves the
                        // combo as it is.
                        var formatIndex = Array.IndexOf(fileFormats, Enum.Parse(typeof(Format), (systemSettings.SourceDataFormat.ToString())));
                        if (formatIndex != -1)
                            frm.cboFileFormat.SelectedIndex = formatIndex;
                        var fixedWidthFormats = Enum.GetValues(typeof(FileFixedWidthFormatting));
                        var fwfIndex = Array.IndexOf(fixedWidthFormats, Enum.Parse(typeof(FileFixedWidthFormatting), (systemSettings.SourceDataFlatLineType)));
                        if (fwfIndex != -1)
                            frm.cboFileFormatFixedWidthFormat.SelectedIndex = fwfIndex;
                        var flatLayouts = Enum.GetValues(typeof(FileFlatFormat));
                        var flatLayoutIndex = Array.IndexOf(flatLayouts, Enum.Parse(typeof(FileFlatFormat), systemSettings.SourceDataLayout.ToString()));
                        if (flatLayoutIndex != -1)
                            frm.cboFileFormatFlatLayouts.SelectedIndex = flatLayoutIndex;
                        var sqlServerAuthMethods = Enum.GetValues(typeof(SQLServerAuthenticationMethod));
                        var sqlServerAuthenticationMethodIndex = Array.IndexOf(sqlServerAuthMethods, Enum.Parse(typeof(SQLServerAuthenticationMethod), systemSettings.SourceDataSQLServerLoginType));
                        if (sqlServerAuthenticationMethodIndex != -1)
                            frm.cboSQuserAuthMethod.SelectedIndex = sqlServerAuthenticationMethodIndex;
                        frm.txtSQuserName.Text = systemSettings.SourceDataSQLServerLoginName;
                        frm.txtSQpassword.Text = systemSettings.SourceDataSQLServerLoginPwd;
                        var dataEncryptMethods = Enum.GetValues(typeof(SQLEncryptionMethod));
                        var databaseEncryptMethodsIndex = Array.IndexOf(dataEncryptMethods, Enum.Parse(typeof(SQLEncryptionMethod), systemSettings.SourceODBCEncryption));
                        if (databaseEncryptMethodsIndex != -1)
                            frm.cboSQencryption.SelectedIndex = databaseEncryptMethodsIndex;
                        frm.oParent = this;
                        // The names include the selected input's own format name.
                        foreach (var inp in this.inputs)
                        {
                            frm.UsedInputFormatNames.Add(inp.InpFileDef.FormatName);
                        }
                        var selectedInput = (InputDataFileCleanse)lvItm.Tag;
                        try
                        {
                            frm.ShowInTaskbar = false;
                            // If setup throws either exception below, the method returns without
                            // showing the wizard. The finally block still disposes the form.
                            frm.SetupFileAndDefintion(selectedInput.InpFileDef.FormatName, selectedInput.InpFile, selectedInput.InpFileDef.RdrOptions);
                        }
                        catch (FieldCountConflictException ex)
                        {
                            MessageBoxDisplay.ShowExclamation(ex.ToString() + "\r\n" + "It's likely that the input file and metadata definition do not align. Please check your input file and try running Analyse file once more.", oResourceHandler.DefineInputs_UserControlDefineInputs_MessageBox);
                            return;
                        }
                        catch (FlatFixedRecordSizeInvalidException)
                        {
                            MessageBoxDisplay.ShowExclamation("It's likely the with the chosen input file wizard options, the input does not appear to comply to the set record size. Please check and try running Analyse file once more.", oResourceHandler.DefineInputs_UserControlDefineInputs_MessageBox);
                            return;
                        }
                        frm.wizardInitialised = true;
                        frm.Text = oResourceHandler.DefineInputs_UserControlDefineInputs_MessageBox;
                        // On any result other than OK the input is left unchanged.
                        if (DialogResult.OK != frm.ShowDialog())
                            return;
                        selectedInput.InpFileDef.RdrOptions = frm.BuildReadOptions();
                        selectedInput.InpFileDef.RecordLayout = frm.BuildFileLayout();
                        selectedInput.InpFileDef.FieldIndexDelimiter = frm.BuildIndexDelimiters();
                        // Writes back by grid index, which relies on the grid and the list being
                        // aligned.
                        inputs[lvItm.Index] = selectedInput;
                        UpdateInputFileStatus(lv.Rows[rowIndex], inputFileStatus.FullyDefined);
                        // Column 9 is set alongside the status update so both cells show
                        // FullyDefined.
                        lv.Rows[rowIndex].Cells[9].Value = inputFileStatus.FullyDefined.ToString();
                        selectedInput.InpFileDef.Status = inputFileStatus.FullyDefined.ToString();
                        if (InputsChanged != null)
                            InputsChanged();
                        UpdateStatusLabel();
                        string includeFirstRow = "";
                        // The header flag is the string "T", not a bool.
                        if (selectedInput.InpFileDef.RdrOptions.firstRowIsHeader == "T")
                            includeFirstRow = " and contains header row";
                        this.lblInputFileIcon.Image = oMiscHandler.GetDisplayIcon(selectedInput.InpFileDef.RdrOptions.inputSourceType.ToString() + includeFirstRow, Resources.ResourceHandler.LoadIcon.Folder);
                    }
                    finally
                    {
                        frm.Dispose();
                        // Dispose has already run, so finalization is skipped.
                        GC.SuppressFinalize(frm);
                    }
                    break;
            }
        }
        /// <summary>
        /// SQL sources use the connection string as their location and a size of 0. Every other
        /// source type treats ODBCFileMask as a file path and reads its size and folder from disk.
        /// </summary>
        protected override DataGridViewRow AddOdbcInput(ODBCDefinition odbcDef, Guid guid)
        {
            var input = new InputDataFileCleanse();

            // Build file definition
            var fileDefinition = new AnalyserInputDefinition();
            fileDefinition.FormatName = input.InpFile.filename;
            fileDefinition.Status = inputFileStatus.AnalysisInProgress.ToString();
            fileDefinition.AnalysisRowGuid = guid;
            fileDefinition.ODBCDataSource = odbcDef.ODBCConnectionString;
            fileDefinition.ODBCRestrictColumns =  odbcDef.ODBCRestrictColumns;
            fileDefinition.ODBCSelectColumns = odbcDef.ODBCSelectColumns;
            fileDefinition.ODBCStatement = odbcDef.ODBCStatement;
            fileDefinition.ODBCMapProperty = (int)odbcDef.ODBCExtractionType;
            fileDefinition.ODBCURL = odbcDef.ODBCURL;
            fileDefinition.ODBCRestartColumn = odbcDef.ODBCRestartColumn;
            fileDefinition.ODBCRestartFromValue = odbcDef.ODBCRestartFromValue;
            input.InpFileDef = fileDefinition;

            DataGridViewRow lvItm;
            if (odbcDef.DataSourceType == ODBCDataType.SQL)
            {
                // The label shows either the statement or the DSN, for example FormatTypeName
                // "Main" gives "Main SQL: select * from t".
                input.InpFile.filename = ((odbcDef.ODBCExtractionType == ODBCExtractionType.SqlStatment)
                   ? odbcDef.FormatTypeName + " SQL: " + odbcDef.ODBCStatement
                   : odbcDef.FormatTypeName + " DSN: " + odbcDef.ODBCDataSource);
                input.InpFileDef.odbcDataSourceConnection = odbcDef.ODBCConnectionString;
                input.InpFile.filesize = 0;
                input.InpFile.location = odbcDef.ODBCConnectionString;

                lvItm = this.AddFile(input.InpFile.filename, 0, odbcDef.ODBCConnectionString, "SQL/ODBC", inputFileStatus.AnalysisInProgress, guid);
            }
            else
            {
                input.InpFileDef.odbcDataSourceConnection = odbcDef.ODBCFileMask;
                FileInfo fileInfo = new FileInfo(odbcDef.ODBCFileMask);
                // The grid shows size in KB by integer division, for example 5000 bytes shows 4,
                // while filesize keeps the byte count.
                lvItm = this.AddFile(fileInfo.Name, fileInfo.Length / 1024, fileInfo.DirectoryName, fileInfo.Extension, inputFileStatus.AnalysisInProgress, guid);
                input.InpFile.filename = fileInfo.Name;
                input.InpFile.filesize = fileInfo.Length;
                input.InpFile.location = fileInfo.DirectoryName;
            }
            input.InpFileDef.AnalysisStartDate = DateTime.Now;
            this.inputs.Add(input);
            lvItm.Selected = true;
            lvItm.Tag = input;
            return lvItm;
        }
        /// <summary>
        /// One guid ties the new grid row to its analysis run.
        /// </summary>
        protected override void AddToListViewAndAnalyse(string filename)
        {
            var guid = General.CreateGUID();
            AddFileAndReturnListviewRow(filename, guid);
            AnalyseGridFile(filename, guid);
        }
        private DataGridViewRow AddFileAndReturnListviewRow(string location, Guid guid)
        {
            if (!File.Exists(location))
            {
                oMessageBoxDisplay.ShowExclamation(oResourceHandler.DefineInputs_UserControlDefineInputs_FileNotFound + " " + location, oResourceHandler.DefineInputs_UserControlDefineInputs_MessageBox, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            FileInfo fileInfo = new FileInfo(location);
            // The grid shows size in KB by integer division, while filesize keeps bytes.
            // FileInfo.Length throws if the file does not exist.
            DataGridViewRow lvItm = this.AddFile(fileInfo.Name, fileInfo.Length / 1024, fileInfo.DirectoryName, fileInfo.Extension, inputFileStatus.AnalysisInProgress, guid);
            InputDataFileCleanse input = new InputDataFileCleanse();
            input.InpFile.filename = fileInfo.Name;
            input.InpFile.filesize = fileInfo.Length;
            input.InpFile.location = fileInfo.DirectoryName;
            input.InpFileDef = new AnalyserInputDefinition();
            // The full file path is kept in odbcDataSourceConnection, the same field ODBC inputs
            // use for their source.
            input.InpFileDef.odbcDataSourceConnection = Path.Combine(input.InpFile.location, input.InpFile.filename);
            input.InpFileDef.FormatName = input.InpFile.filename;
            input.InpFileDef.Status = inputFileStatus.AnalysisInProgress.ToString();
            input.InpFileDef.AnalysisRowGuid = guid;
            input.InpFileDef.Extension = fileInfo.Extension;
            input.InpFileDef.AnalysisStartDate = DateTime.Now;
            this.inputs.Add(input);
            lvItm.Selected = true;
            lvItm.Tag = input;
            return lvItm;
        }
        /// <summary>
        /// Only rows with status FullyDefined can be saved. The definition is read from inputs by
        /// the same index as the grid row.
        /// </summary>
        protected override void SaveFileDefinition(int rowIndex)
        {
            if (rowIndex == -1)
            {
                return;
            }
            var lv = this.listInputs;
            DataGridViewRow lvItm;
            lvItm = lv.Rows[rowIndex];
            inputFileStatus listItemStatus = (inputFileStatus)Enum.Parse(typeof(inputFileStatus), lvItm.Cells[8].Value.ToString());
            if (listItemStatus != inputFileStatus.FullyDefined)
            {
                MessageBox.Show(this.oResourceHandler.DefineInputs_UserControlDefineInputs_NotDefined);
                return;
            }
            // Get the details from the given row.
            var lvDetails = (InputDataFileCleanse)inputs[rowIndex];
            if (lvDetails.InpFileDef == null)
            {
                return;
            }
            // Save the file definition
            if (this.InputUserDefinedFileLocation != "")
            {
                this.saveExampleFileFileDialog.InitialDirectory = this.InputUserDefinedFileLocation;
            }
            if (DialogResult.OK != saveExampleFileFileDialog.ShowDialog())
            {
                return;
            }
            if (this.saveExampleFileFileDialog.FileName != "")
            {
                lvDetails.SaveToFile(this.saveExampleFileFileDialog.FileName);
            }
        }
        protected override void GetFileDefinition(int rowIndex)
        {
            if (rowIndex == -1)
            {
                return;
            }
            // Add the file definition
            this.openExampleFileFileDialog.InitialDirectory = this.InputUserDefinedFileLocation;
            this.openExampleFileFileDialog.FileName = "";
            this.openExampleFileFileDialog.CheckFileExists = true;
            this.openExampleFileFileDialog.Multiselect = false;
            // Char 34 is a double quote, so the description shows in quotes; only *.exampleCASX
            // files are listed.
            this.openExampleFileFileDialog.Filter = "Precleanse " + (Char)34 + "CASX Settings (*.exampleCASX)" + (Char)34 + " |*.exampleCASX";
            if ((DialogResult.OK == this.openExampleFileFileDialog.ShowDialog()) && (this.openExampleFileFileDialog.FileName != ""))
            {
                // Rejects a row index past the end of inputs before anything is loaded.
                if (this.inputs.Count - 1 < rowIndex)
                {
                    throw new ArgumentException("Attempted to update label in ADD/Edit for item:" + this.inputs.Count + " of list. Currently selected:" + rowIndex);
                }
                // Load the selected file definition and update the ListView.
                var nfd = InputDataFileCleanse.LoadFromFile(this.openExampleFileFileDialog.FileName);
                // A definition is applied only when the loaded file passes the format checks;
                // otherwise a message is shown and nothing changes.
                if (this.MatchInputFileDefinitions(nfd.InpFileDef, inputs[rowIndex].InpFileDef))
                {
                    inputs[rowIndex].InpFileDef.FormatName = nfd.InpFile.filename;
                    var fileFormat = (Format)Enum.Parse(typeof(Format), inputs[rowIndex].InpFileDef.FileFormat);
                    // SQLite, XML and SQL inputs keep their current definition and are only marked
                    // FullyDefined. Other formats replace it with a clone of the loaded
                    // definition. Enum.Parse throws if FileFormat is not a Format name.
                    switch (fileFormat)
                    {
                        case Format.SQLite:
                        case Format.XML:
                        case Format.SQL:
                            inputs[rowIndex].InpFileDef.Status = inputFileStatus.FullyDefined.ToString();
                            break;
                        default:
                            inputs[rowIndex].InpFileDef = nfd.InpFileDef.Clone();
                            break;
                    }
                    // The delimiter from the loaded file is applied for every format, after any
                    // replacement above.
                    inputs[rowIndex].InpFileDef.FieldIndexDelimiter = SetRowDelimiter(nfd.InpFileDef.FieldIndexDelimiter);
                    if (InputsChanged != null)
                        InputsChanged();
                    UpdateInputFileStatus(this.listInputs.Rows[rowIndex], inputFileStatus.FullyDefined);
                    int statusColumn = 9;
                    UpdateInputStatus(rowIndex, statusColumn, inputFileStatus.AnalysedOk.ToString());
                }
            }
        }
        /// <summary>
        /// The formats must match exactly as strings. XML inputs must then have equal column
        /// counts. Other formats pass when the loaded definition's order value is at least the
        /// selected one's.
        /// </summary>
        private bool MatchInputFileDefinitions(AnalyserInputDefinition loadedInputDef, AnalyserInputDefinition selectedInputDef)
        {
            if (loadedInputDef.FileFormat != selectedInputDef.FileFormat)
            {
                oMessageBoxDisplay.ShowExclamation(oResourceHandler.DefineInputs_UserControlDefineInputs_SameInput, oResourceHandler.DefineInputs_UserControlDefineInputs_MessageBox, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            if (Miscellaneous.CompareNoCase(loadedInputDef.FileFormat, "XML"))
            {
                int loadedInputNoFields = oFileFormatDataDefinition.GetNumberOfColumns(loadedInputDef.RdrOptions);
                int selectedInputNoFields = oFileFormatDataDefinition.GetNumberOfColumns(selectedInputDef.RdrOptions);
                if (selectedInputNoFields == loadedInputNoFields)
                {
                    return true;
                }
                oMessageBoxDisplay.ShowExclamation(string.Format(this.oResourceHandler.DefineInputs_UserControlDefineInputs_NumberOfDifferntFields, loadedInputNoFields, selectedInputNoFields),
                    this.oResourceHandler.DefineInputs_UserControlDefineInputs_MessageBox, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            if (General.ListViewRowRdrOrder(loadedInputDef.RdrOptions) >= General.ListViewRowRdrOrder(selectedInputDef.RdrOptions))
            {
                return true;
            }
            oMessageBoxDisplay.ShowExclamation(oResourceHandler.DefineInputs_UserControlDefineInputs_InvalidFileFormat,
                    oResourceHandler.DefineInputs_UserControlDefineInputs_MessageBox, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return false;

        }
        /// <summary>
        /// Removes the list entry and the grid row at the same index, so the two stay aligned.
        /// </summary>
        protected override void RemoveGridAndRowData(int rowIndex)
        {
            var lvDetails = this.listInputs.Rows[rowIndex];
            this.inputs.RemoveAt(lvDetails.Index);
            this.listInputs.Rows.Remove(lvDetails);
            if (InputsChanged == null)
                return;
            InputsChanged();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
        private void InitializeComponent()
        {
            components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
        #region "Public Set Method"
        /// <summary>
        /// A null list leaves the panel empty. The inputs are cloned, so later edits here do not
        /// touch the caller's list.
        /// </summary>
        public void SetInputs(List<InputDataFileCleanse> inputs)
        {
            this.inputs.Clear();
            if (inputs == null) { return; }
            foreach (var input in inputs)
            {
                // Clone the inputs, otherwise any change to values in the CleanseOptionsForm will result in these changes taking place first time when Continue is clicked..
                this.inputs.Add(input.Clone());                
            }
            this.AddInputsToListview(); 
        }
        #endregion
        private enum GridColumn
        {
            Column0,
            Column1,
            Column2,
            Column3,
            Column4,
            Column5,
            Column6,
            Column7,
            Column8,
            Column9,
            Column10
        }
    }
}
