/*
 * Keeps a private list of cleanse inputs that runs parallel to the rows of the grid it inherits
 * from ucDefineInputs. It overrides the base control's hooks to add rows for files or ODBC
 * sources, open the file format wizard on a row, save and load a row's definition as an XML file,
 * and remove rows. Each row's Tag holds the same input object as the list entry at the row's
 * index, and several methods index the list by grid row index, so rows and list entries must be
 * added and removed together. Inputs passed in through SetInputs and read back through GetInputs
 * are cloned, so edits made here reach the caller only when it fetches them again. ObjectIsValid
 * gates the list by requiring every input to be fully defined.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Odbc;
using System.IO;
using System.Windows.Forms;
using SydaVan.SwiftBase.DataDefinitions.Enums;
using SydaVan.SwiftBase.DataDefinitions.FileFormatWizard;
using SydaVan.SwiftBase.DataDefinitions.Inputs;
using SydaVan.SwiftBase.DataDefinitions.ODBC;
using SydaVan.SwiftBase.Helpers;
using SydaVan.SwiftBase.InputFileAnalysis.Exceptions;
using SydaVan.SwiftBase.Readers;
using SydaVan.SwiftBase.Readers.Exceptions;
using SydaVan.SwiftBase.Winforms.FileFormatWizard;
using SydaVan.SwiftBase.Winforms.DefineInputs;
using SydaVan.Engine.Cleanse.Params;
using Format = SydaVan.SwiftBase.DataDefinitions.Enums.FileEnums.Format;

namespace SydaVan.SwiftCleanse
{
    public class UserControlDefineInputs : ucDefineInputs
    {
        public delegate void InputsChangedHandler();
        /// <summary>
        /// Raised with no arguments after the wizard is accepted, after a definition is loaded, and
        /// after a row is removed, but not when a row is added; listeners read the new state
        /// through GetInputs.
        /// </summary>
        public event InputsChangedHandler InputsChanged;
        private IContainer components;
        /// <summary>
        /// Only ever handed to the wizard as a clone, so settings changed inside one wizard run are
        /// not kept for the next.
        /// </summary>
        private InputsSystemSettings systemSettings = new InputsSystemSettings();
        /// <summary>
        /// Entry i belongs to grid row i; RunFileWizard, SaveFileDefinition and GetFileDefinition
        /// all rely on that alignment.
        /// </summary>
        private List<InputDataFileCleanse> inputs = new List<InputDataFileCleanse>();
        #region "Constructor"
        public UserControlDefineInputs()
        {
            InitializeComponent();
        }
        #endregion
        #region "Public Methods"
        /// <summary>
        /// Checks run in order and stop at the first failure, which shows one message and returns
        /// false. An empty list fails with a message, but a null entry throws instead. A Status
        /// string that is not an inputFileStatus member name makes Enum.Parse throw.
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
                if (input.FileDetails == null)
                {
                    oMessageBoxDisplay.ShowExclamation(oResourceHandler.DefineInputs_UserControlDefineInputs_NoInputFile,
                        oResourceHandler.DefineInputs_UserControlDefineInputs_MessageBox, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                if (input.Definition == null)
                {
                    oMessageBoxDisplay.ShowExclamation(oResourceHandler.DefineInputs_UserControlDefineInputs_NoFileDefinition + " " + input.FileDetails.FileName,
                        oResourceHandler.DefineInputs_UserControlDefineInputs_MessageBox, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                if (input.Definition.fields.Count == 0)
                {
                    oMessageBoxDisplay.ShowExclamation(oResourceHandler.DefineInputs_UserControlDefineInputs_NoRdrOptions + " " + input.FileDetails.FileName,
                        oResourceHandler.DefineInputs_UserControlDefineInputs_MessageBox, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }

                // Status is stored as a string and parsed back to the enum: "FullyDefined" passes,
                // while "AnalysedOk" or "AnalysisInProgress" is rejected with the file name shown.
                if ((inputFileStatus)Enum.Parse(typeof(inputFileStatus), input.Definition.Status.ToString()) != inputFileStatus.FullyDefined)
                {
                    oMessageBoxDisplay.ShowExclamation(oResourceHandler.DefineInputs_UserControlDefineInputs_NotFullDefine + " " + input.FileDetails.FileName,
                        oResourceHandler.DefineInputs_UserControlDefineInputs_MessageBox, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Validates the internal list itself, not a clone of it.
        /// </summary>
        public bool IsValid()
        {
            return ObjectIsValid(inputs);
        }
        public List<InputDataFileCleanse> GetInputs()
        {
            // Each entry is cloned, so a caller that changes the returned objects does not change
            // this control's state.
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
        /// Rebuilds the grid from the list in list order, so row i again matches entry i.
        /// </summary>
        private void AddInputsToListview()
        {
            this.ClearGrid();
            foreach (var input in this.inputs)
            {
                // Stays -1 when the column count cannot be worked out, for example because
                // no definition is set; the error is swallowed so one bad input does not stop the
                // grid load.
                int fieldCount = -1;
                try
                {
                    fieldCount = input.Definition.fields.Count;
                }
                catch { }
                // The row returned by AddFile is tagged with its input object, which is how
                // RunFileWizard later finds the selected input and tells it apart from the others.
                this.AddFile(input.FileDetails.FileName, input.FileDetails.Size, input.FileDetails.Path,
                input.Definition.type, (inputFileStatus)Enum.Parse(typeof(inputFileStatus), input.Definition.Status.ToString()), 
                    input.Definition.quantity, fieldCount).Tag = input;
            }
        }
        protected override void RunFileWizard(int rowIndex)
        {
            // -1 means no row is selected.
            if (rowIndex == -1)
            {
                return;
            }
            var lv = this.listInputs;
            DataGridViewRow lvItm;
            lvItm = lv.Rows[rowIndex];
            // Status is read from grid column 8. Only statuses outside the three listed cases,
            // such as AnalysedOk or FullyDefined, reach the wizard.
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
                        frm.InputSettings = this.systemSettings.Clone();
                        // The two flags come from the base control and decide whether name and
                        // address mappings are offered in the wizard.
                        if (_addNameMappings)
                        {
                            frm.AddNameMaps();
                        }
                        if (_addAddressMappings)
                        {
                            frm.AddAddressMaps();
                        }
                        // Column 3 holds the directory and column 0 the file name, joined with a
                        // backslash: "dir" and "a.csv" give "dir\a.csv".
                        frm.FilePath = lv.Rows[rowIndex].Cells[3].Value + "\\" + lv.Rows[rowIndex].Cells[0].Value;
                        frm.StartPosition = FormStartPosition.CenterParent;
                        // The other inputs' mappings are shown beside this one's.
                        foreach (var inp in this.inputs)
                        {
                            // Reference comparison with the row's Tag, so only the selected input
                            // is skipped.
                            if (inp != lvItm.Tag)
                                frm.AddExistingMapping(inp.Mapping);
                        }
                        var selectedInput = (InputDataFileCleanse)lvItm.Tag;
                        // If the definition does not fit the file, one of these exceptions is
                        // shown and the method returns; the outer finally still disposes the form.
                        try
                        {
                            frm.ShowInTaskbar = false;
                            frm.SetFormatObjects(selectedInput.Mapping, selectedInput.Definition, selectedInput.ParserNameFieldOptions);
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
                        frm.Text = oResourceHandler.DefineInputs_UserControlDefineInputs_MessageBox;
                        // Cancelling the wizard leaves the selected input unchanged.
                        if (DialogResult.OK != frm.ShowDialog())
                            return;
                        // Copies the wizard's results back onto the input object that the row's
                        // Tag and the list both point to.
                        selectedInput.Definition = frm.InputDefiniton;
                        selectedInput.Mapping = frm.GetMaps();
                        selectedInput.ParserNameFieldOptions = frm.ParserNameOptions;
                        inputs[lvItm.Index] = selectedInput;
                        // The grid status and column 9 are updated, and the definition's own
                        // Status string is set too, since that is what ObjectIsValid checks.
                        UpdateInputFileStatus(lv.Rows[rowIndex], inputFileStatus.FullyDefined);
                        lv.Rows[rowIndex].Cells[9].Value = inputFileStatus.FullyDefined.ToString();
                        selectedInput.Definition.Status = inputFileStatus.FullyDefined.ToString();
                        if (InputsChanged != null)
                            InputsChanged();
                        UpdateStatusLabel();
                        // Builds the label text, e.g. format "CSV" with a header record gives "CSV
                        // and contains header row".
                        string includeFirstRow = "";
                        if (selectedInput.Definition.header_rec)
                            includeFirstRow = " and contains header row";
                        this.lblInputFileIcon.Text = selectedInput.Definition.format + includeFirstRow;
                    }
                    finally
                    {
                        // Runs on every exit from the try block, including the early returns after
                        // a definition error or a cancelled dialog.
                        frm.Dispose();
                        GC.SuppressFinalize(frm);
                    }
                    break;
            }
        }
        protected override DataGridViewRow AddOdbcInput(ODBCDefinition odbcDef, Guid guid)
        {
            // Builds an input for an ODBC source with status AnalysisInProgress; the guid is given
            // to both the definition and the grid row so they can be matched later.
            var input = new InputDataFileCleanse();

            // Build file definition
            var fileDefinition = new AnalyserInputDefinition();
            fileDefinition.Status = inputFileStatus.AnalysisInProgress.ToString();
            fileDefinition.Guid = guid;
            fileDefinition.odbcConnectionString = odbcDef.ConnectionString;
            fileDefinition.odbcExtractionType = (int)odbcDef.ExtractType;
            input.Definition = fileDefinition;

            DataGridViewRow lvItm;
            if (odbcDef.DataSourceType == ODBCDataType.SQL)
            {
                // A SQL statement extraction is named after the statement, any other after the
                // database, e.g. format + " SQL: " + criteria. Size is 0 and the path column shows
                // the connection string.
                input.FileDetails.FileName = ((odbcDef.ExtractType == ODBCExtractionType.SqlStatment)
                   ? odbcDef.FileFormat + " SQL: " + odbcDef.ExtractionCriteria
                   : odbcDef.FileFormat + " DSN: " + odbcDef.DatabaseName);
                input.Definition.odbcConnectionString = odbcDef.ConnectionString;
                input.FileDetails.Size = 0;
                input.FileDetails.Path = odbcDef.ConnectionString;

                lvItm = this.AddFile(input.FileDetails.FileName, 0, odbcDef.ConnectionString, "SQL/ODBC", inputFileStatus.AnalysisInProgress, guid);
            }
            else
            {
                // Non-SQL sources are file based: the definition keeps the file path, and
                // FileInfo.Length throws if that file does not exist.
                input.Definition.odbcConnectionString = odbcDef.Filepath;
                FileInfo fileInfo = new FileInfo(odbcDef.Filepath);
                // The grid shows size in KB by integer division, e.g. 5000 bytes show as 4, while
                // FileDetails keeps the byte count.
                lvItm = this.AddFile(fileInfo.Name, fileInfo.Length / 1024, fileInfo.DirectoryName, fileInfo.Extension, inputFileStatus.AnalysisInProgress, guid);
                input.FileDetails.FileName = fileInfo.Name;
                input.FileDetails.Size = fileInfo.Length;
                input.FileDetails.Path = fileInfo.DirectoryName;
            }
            input.Definition.Name = input.FileDetails.FileName;
            input.Definition.Timestamp = DateTime.Now;
            // Appended after its row was added, keeping list index equal to row index.
            this.inputs.Add(input);
            lvItm.Selected = true;
            lvItm.Tag = input;
            return lvItm;
        }
        protected override void AddToListViewAndAnalyse(string filename)
        {
            // The same new guid goes to the grid row and to the analysis of that file.
            var guid = Guid.NewGuid();
            AddFileAndReturnListviewRow(filename, guid);
            AnalyseGridFile(filename, guid);
        }
        private DataGridViewRow AddFileAndReturnListviewRow(string location, Guid guid)
        {
            // A missing file shows a message and yields null, with no row or list entry added.
            if (!File.Exists(location))
            {
                oMessageBoxDisplay.ShowExclamation(oResourceHandler.DefineInputs_UserControlDefineInputs_FileNotFound + " " + location, oResourceHandler.DefineInputs_UserControlDefineInputs_MessageBox, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return null;
            }

            FileInfo fileInfo = new FileInfo(location);
            // The grid shows size in KB by integer division, while filesize keeps bytes.
            DataGridViewRow lvItm = this.AddFile(fileInfo.Name, fileInfo.Length / 1024, fileInfo.DirectoryName, fileInfo.Extension, inputFileStatus.AnalysisInProgress, guid);
            InputDataFileCleanse input = new InputDataFileCleanse();
            input.FileDetails.FileName = fileInfo.Name;
            input.FileDetails.Size = fileInfo.Length;
            input.FileDetails.Path = fileInfo.DirectoryName;
            input.Definition = new AnalyserInputDefinition();
            // For plain files the connection string field holds the full file path.
            input.Definition.odbcConnectionString = Path.Combine(input.FileDetails.Path, input.FileDetails.FileName);
            input.Definition.Name = input.FileDetails.FileName;
            input.Definition.Status = inputFileStatus.AnalysisInProgress.ToString();
            input.Definition.Guid = guid;
            input.Definition.type = fileInfo.Extension;
            input.Definition.Timestamp = DateTime.Now;
            this.inputs.Add(input);
            lvItm.Selected = true;
            lvItm.Tag = input;
            return lvItm;
        }
        /// <summary>
        /// Only rows whose column 8 status is FullyDefined can be saved; the definition is taken
        /// from inputs[rowIndex], so it relies on row and list indexes matching.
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
            if (lvDetails.Definition == null)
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
                // Writes the whole input, including mapping and name options, not just its
                // definition.
                InputDataFileCleanse.ToXmlFile(lvDetails, this.saveExampleFileFileDialog.FileName);
            }
        }
        /// <summary>
        /// Loads a saved input from a .exampleCASX file and applies it to the row's input if
        /// MatchInputFileDefinitions accepts it.
        /// </summary>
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
            // (Char)34 is a double quote, so the filter's display text shows the settings name in
            // quotes, followed by the *.exampleCASX pattern.
            this.openExampleFileFileDialog.Filter = "Precleanse " + (Char)34 + "CASX Settings (*.exampleCASX)" + (Char)34 + " |*.exampleCASX";
            if ((DialogResult.OK == this.openExampleFileFileDialog.ShowDialog()) && (this.openExampleFileFileDialog.FileName != ""))
            {
                // A row index past the end of the list means the grid and list are out of step, so
                // it throws rather than index out of range.
                if (this.inputs.Count - 1 < rowIndex)
                {
                    throw new ArgumentException("Attempted to update label in ADD/Edit for item:" + this.inputs.Count + " of list. Currently selected:" + rowIndex);
                }
                // Load the selected file definition and update the ListView.
                var nfd = InputDataFileCleanse.FromXmlFile(this.openExampleFileFileDialog.FileName);
                // On a mismatch MatchInputFileDefinitions has already shown a message, and nothing
                // is changed.
                if (this.MatchInputFileDefinitions(nfd.Definition, inputs[rowIndex].Definition))
                {
                    inputs[rowIndex].Definition.Name = nfd.FileDetails.FileName;
                    // The selected input's format string must parse to a Format member or
                    // Enum.Parse throws.
                    var fileFormat = (Format)Enum.Parse(typeof(Format), inputs[rowIndex].Definition.format);
                    // For SQLite, XML and SQL the current definition is kept and only marked
                    // FullyDefined; for other formats it is replaced by a clone of the loaded
                    // definition, taking the loaded Status with it.
                    switch (fileFormat)
                    {
                        case Format.SQLite:
                        case Format.XML:
                        case Format.SQL:
                            inputs[rowIndex].Definition.Status = inputFileStatus.FullyDefined.ToString();
                            break;
                        default:
                            inputs[rowIndex].Definition = nfd.Definition.Clone();
                            break;
                    }
                    // The field delimiter, mapping and name options from the loaded file are applied
                    // for every format, after any replacement above.
                    inputs[rowIndex].Definition.seperator = nfd.Definition.seperator;
                    inputs[rowIndex].Mapping = nfd.Mapping;
                    inputs[rowIndex].ParserNameFieldOptions = nfd.ParserNameFieldOptions;
                    if (InputsChanged != null)
                        InputsChanged();
                    // Column 9 is then set to AnalysedOk through the base helper, not to
                    // FullyDefined as RunFileWizard does.
                    UpdateInputFileStatus(this.listInputs.Rows[rowIndex], inputFileStatus.FullyDefined);
                    int statusColumn = 9;
                    UpdateInputStatus(rowIndex, statusColumn, inputFileStatus.AnalysedOk.ToString());
                }
            }
        }
        /// <summary>
        /// Formats must match exactly. XML then needs equal field counts; any other format needs
        /// the loaded definition to have at least as many fields, e.g. 12 loaded against 10
        /// selected passes for CSV but fails for XML, and 8 against 10 fails for both.
        /// </summary>
        private bool MatchInputFileDefinitions(AnalyserInputDefinition loadedInputDef, AnalyserInputDefinition selectedInputDef)
        {
            if (loadedInputDef.format != selectedInputDef.format)
            {
                oMessageBoxDisplay.ShowExclamation(oResourceHandler.DefineInputs_UserControlDefineInputs_SameInput, oResourceHandler.DefineInputs_UserControlDefineInputs_MessageBox, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            // Case already matched at the check above, so this only decides whether the stricter
            // XML rule applies.
            if (string.Equals(loadedInputDef.format, "XML", StringComparison.OrdinalIgnoreCase))
            {
                int loadedInputNoFields = loadedInputDef.fields.Count;
                int selectedInputNoFields = selectedInputDef.fields.Count;
                if (selectedInputNoFields == loadedInputNoFields)
                {
                    return true;
                }
                // The message is formatted with the loaded count first, then the selected count.
                oMessageBoxDisplay.ShowExclamation(string.Format(this.oResourceHandler.DefineInputs_UserControlDefineInputs_NumberOfDifferntFields, loadedInputNoFields, selectedInputNoFields),
                    this.oResourceHandler.DefineInputs_UserControlDefineInputs_MessageBox, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            if (loadedInputDef.fields.Count >= selectedInputDef.fields.Count)
            {
                return true;
            }
            oMessageBoxDisplay.ShowExclamation(oResourceHandler.DefineInputs_UserControlDefineInputs_InvalidFileFormat,
                    oResourceHandler.DefineInputs_UserControlDefineInputs_MessageBox, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return false;

        }
        protected override void RemoveGridAndRowData(int rowIndex)
        {
            var lvDetails = this.listInputs.Rows[rowIndex];
            // The list entry is removed at the row's index before the row itself, so the remaining
            // rows and entries stay aligned.
            this.inputs.RemoveAt(lvDetails.Index);
            this.listInputs.Rows.Remove(lvDetails);
            if (InputsChanged == null)
                return;
            InputsChanged();
        }
        /// <summary>
        /// Disposes the designer container when disposing, then lets the base control release its
        /// own resources.
        /// </summary>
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
        /// <summary>
        /// Creates the container disposed in Dispose and sets font-based scaling.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
        #region "Public Set Method"
        /// <summary>
        /// Replaces the list with clones of the given inputs and rebuilds the grid. A null argument
        /// empties the list and returns before AddInputsToListview runs, so the grid is not rebuilt
        /// in that case.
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
        /// <summary>
        /// Members Column0 to Column10 take the values 0 to 10 in declaration order.
        /// </summary>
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
