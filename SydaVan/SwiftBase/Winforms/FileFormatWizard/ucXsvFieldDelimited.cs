/*
 * Lets the user choose how a delimited text file splits into fields, and shows a sample of the
 * file split that way. Each delimiter or preamble change writes into the shared
 * AnalyserInputDefinition, then calls BuildFileDefinitionFieldsFromLimits to scan the file and
 * replace the definition's fields, then LoadXsvFieldDelimitedFileDefinition, which builds grid
 * columns from those fields; that order matters because the grid's columns come from the rebuilt
 * field list. SetInputFileDefinition must run before anything is shown, since loading returns
 * early while no path is set. Grid cells containing characters outside AllowedChars are painted
 * red, and two buttons jump to the next or previous row holding such a cell.
 */
using System.Collections.Generic;
using System.Linq;

namespace SydaVan.SwiftBase.Winforms.FileFormatWizard
{
    public partial class ucXsvFieldDelimited : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Stays null until SetInputFileDefinition stores it; both grid loaders return without
        /// touching the grid while it is null.
        /// </summary>
        private string _inputFilePath;
        /// <summary>
        /// Upper bound on records read into the grid, passed to ReadDataRecords and to the
        /// spreadsheet reader; the full field-length scan is not limited by it.
        /// </summary>
        private int _sampleSize = 20;
        /// <summary>
        /// Characters treated as ordinary field content: upper and lower case letters, digits, a
        /// few punctuation marks and space. Any other character in a cell, such as a leftover '|'
        /// or tab, makes the cell paint red and lets the scan buttons stop there.
        /// </summary>
        private List<char> _validDelimiters;
        /// <summary>
        /// Every handler edits this object in place; after SetInputFileDefinition it is the
        /// caller's own instance, so the caller sees the format, separator, preamble and field
        /// changes made here.
        /// </summary>
        private SydaVan.SwiftBase.DataDefinitions.Inputs.AnalyserInputDefinition _inputFileDefinition;

        /// <summary>
        /// The allowed list is filled before InitializeComponent wires up the handlers that read
        /// it.
        /// </summary>
        public ucXsvFieldDelimited()
        {
            _validDelimiters = new List<char>();
            _validDelimiters.Add('A');
            _validDelimiters.Add('B');
            _validDelimiters.Add('C');
            _validDelimiters.Add('D');
            _validDelimiters.Add('E');
            _validDelimiters.Add('F');
            _validDelimiters.Add('G');
            _validDelimiters.Add('H');
            _validDelimiters.Add('I');
            _validDelimiters.Add('J');
            _validDelimiters.Add('K');
            _validDelimiters.Add('L');
            _validDelimiters.Add('M');
            _validDelimiters.Add('N');
            _validDelimiters.Add('O');
            _validDelimiters.Add('P');
            _validDelimiters.Add('Q');
            _validDelimiters.Add('R');
            _validDelimiters.Add('S');
            _validDelimiters.Add('T');
            _validDelimiters.Add('U');
            _validDelimiters.Add('V');
            _validDelimiters.Add('W');
            _validDelimiters.Add('X');
            _validDelimiters.Add('Y');
            _validDelimiters.Add('Z');
            _validDelimiters.Add('a');
            _validDelimiters.Add('b');
            _validDelimiters.Add('c');
            _validDelimiters.Add('d');
            _validDelimiters.Add('e');
            _validDelimiters.Add('f');
            _validDelimiters.Add('g');
            _validDelimiters.Add('h');
            _validDelimiters.Add('i');
            _validDelimiters.Add('j');
            _validDelimiters.Add('k');
            _validDelimiters.Add('l');
            _validDelimiters.Add('m');
            _validDelimiters.Add('n');
            _validDelimiters.Add('o');
            _validDelimiters.Add('p');
            _validDelimiters.Add('q');
            _validDelimiters.Add('r');
            _validDelimiters.Add('s');
            _validDelimiters.Add('t');
            _validDelimiters.Add('u');
            _validDelimiters.Add('v');
            _validDelimiters.Add('w');
            _validDelimiters.Add('x');
            _validDelimiters.Add('y');
            _validDelimiters.Add('z');
            _validDelimiters.Add('0');
            _validDelimiters.Add('1');
            _validDelimiters.Add('2');
            _validDelimiters.Add('3');
            _validDelimiters.Add('4');
            _validDelimiters.Add('5');
            _validDelimiters.Add('6');
            _validDelimiters.Add('7');
            _validDelimiters.Add('8');
            _validDelimiters.Add('9');
            _validDelimiters.Add(',');
            _validDelimiters.Add('.');
            _validDelimiters.Add('-');
            _validDelimiters.Add('/');
            _validDelimiters.Add('\\');
            _validDelimiters.Add('\'');
            _validDelimiters.Add(' ');
            _inputFileDefinition = new SydaVan.SwiftBase.DataDefinitions.Inputs.AnalyserInputDefinition();

            this.InitializeComponent();
        }

        /// <summary>
        /// A new value takes effect only on the next grid load; the rows already shown are not
        /// re-read.
        /// </summary>
        public int SampleSize
        {
            get
            {
                return _sampleSize;
            }

            set
            {
                _sampleSize = value;
            }
        }

        /// <summary>
        /// The setter keeps the given list by reference, so later changes to that list affect
        /// painting and scanning directly.
        /// </summary>
        internal System.Collections.Generic.List<char> AllowedChars
        {
            get
            {
                return _validDelimiters;
            }

            set
            {
                _validDelimiters = value;
            }
        }

        /// <summary>
        /// Read-only; returns the live definition that the handlers keep changing, not a snapshot.
        /// </summary>
        public SydaVan.SwiftBase.DataDefinitions.Inputs.AnalyserInputDefinition InputFileDefinition
        {
            get
            {
                return _inputFileDefinition;
            }
        }

        /// <summary>
        /// Puts the definition's preamble marker into the text box, or clears the box when the flag
        /// is off. The box's TextChanged handler is detached meanwhile so this write does not
        /// rebuild fields and reload the grid; the finally block reattaches it even if the
        /// assignment throws.
        /// </summary>
        private void SetOptionsValues(bool withDoEvents, string FieldDelimiter)
        {
            // ************************
            // *** preamble rows   ****
           this.txtPreambleRows.TextChanged  -= this.txtPreambleRows_ValueChanged;
            try
            {
                if (this._inputFileDefinition.PreambleRowsPresentFlag)
                {
                    this.txtPreambleRows.Text = this._inputFileDefinition.PreambleRows;
                }
                else
                {
                    this.txtPreambleRows.Text = "";
                }
            }
            finally
            {
                this.txtPreambleRows.TextChanged  += this.txtPreambleRows_ValueChanged;
            }
        }

        /// <summary>
        /// Adopts a definition and file path, then checks the option matching the stored format
        /// with that option's handler detached, so the definition's existing fields are not
        /// replaced by generated Field_n ones. Handlers of the other options act only when their
        /// own box is checked, so unchecking them changes nothing. If the format matches none of
        /// the four names, no option changes and the grid loads with whatever delimiter is
        /// currently checked.
        /// </summary>
        public void SetInputFileDefinition(string filePath, SydaVan.SwiftBase.DataDefinitions.Inputs.AnalyserInputDefinition inputFileDefinition)
        {
            this._inputFileDefinition = inputFileDefinition;
            this._inputFilePath       = filePath;
            this.SetOptionsValues(this._inputFileDefinition.PreambleRowsPresentFlag, this._inputFileDefinition.PreambleRows);

            // The format is held as the enum member's name, so matching is a string comparison
            // against ToString() of each member.
            if (((SydaVan.SwiftBase.DataDefinitions.Enums.FileEnums.Format.TabDelimited).ToString()).Equals((this._inputFileDefinition.format)))
            {
                this.radTabDelimiter.CheckedChanged -= this.radTabDelimiter_CheckedChanged;
                this.radTabDelimiter.Checked         = true;
                this.radTabDelimiter.CheckedChanged += this.radTabDelimiter_CheckedChanged;
            }
            else if (((SydaVan.SwiftBase.DataDefinitions.Enums.FileEnums.Format.CSVDelimited).ToString()).Equals((this._inputFileDefinition.format)))
            {
                this.radCommaDelimited.CheckedChanged -= this.radCommaDelimited_CheckedChanged;
                this.radCommaDelimited.Checked         = true;
                this.radCommaDelimited.CheckedChanged += this.radCommaDelimited_CheckedChanged;
            }
            else if (((SydaVan.SwiftBase.DataDefinitions.Enums.FileEnums.Format.PipeDelimited).ToString()).Equals((this._inputFileDefinition.format)))
            {
                this.radPipeDelimiter.CheckedChanged -= this.radPipeDelimiter_CheckedChanged;
                this.radPipeDelimiter.Checked         = true;
                this.radPipeDelimiter.CheckedChanged += this.radPipeDelimiter_CheckedChanged;
            }
            else if (((SydaVan.SwiftBase.DataDefinitions.Enums.FileEnums.Format.Delimited).ToString()).Equals((this._inputFileDefinition.format)))
            {
                // Both Other handlers are detached because setting Checked and then Text would
                // each otherwise rebuild the fields.
                this.rbOtherDelimiter.CheckedChanged -= this.rbOtherDelimiter_CheckedChanged;
                this.txtOtherDeliimiter.TextChanged  -= this.txtOtherDeliimiter_TextChanged;
                this.rbOtherDelimiter.Checked         = true;
                this.txtOtherDeliimiter.Text          = this._inputFileDefinition.seperator;
                this.rbOtherDelimiter.CheckedChanged += this.rbOtherDelimiter_CheckedChanged;
                this.txtOtherDeliimiter.TextChanged  += this.txtOtherDeliimiter_TextChanged;
            }

            // The option controls are set with their handlers detached, so the grid is loaded
            // once here, with the definition's own fields.
            this.LoadXsvFieldDelimitedFileDefinition();
        }

        /// <summary>
        /// Any of the three fixed options passes. Other passes only when its box holds exactly one
        /// character: "|" passes, while "" or "||" fails with the message below.
        /// </summary>
        public bool DefinitionOK(out string reasonWhyNot)
        {
            // Check entries make sense
            if ((this.radTabDelimiter.Checked) | (this.radCommaDelimited.Checked) | (this.radPipeDelimiter.Checked))
            {
                reasonWhyNot = "";
                return true;
            }

            if ((this.rbOtherDelimiter.Checked))
            {
                // For a single character delimited file we should check that the 'other' delimiter has only 1 legit character
                if ((this.txtOtherDeliimiter.Text.ToString().Length == 1))
                {
                    reasonWhyNot = "";
                    return true;
                }
                else
                {
                    reasonWhyNot = "You must supply a non-empty Other delimiter string.";
                    return false;
                }
            }

            reasonWhyNot = "Unclear field file delimiter option";
            return false;
        }

        /// <summary>
        /// Maps the checked option to the separator the reader uses. Other yields its single
        /// character; an Other box without exactly one character, or no checked option, yields char
        /// 0, which is still handed to the reader.
        /// </summary>
        private char GetActualFieldDelimiter()
        {
            // Get the field delimiter to use
            if (this.radCommaDelimited.Checked)
            {
                return ',';
            }
            else if (this.radPipeDelimiter.Checked)
            {
                return '|';
            }
            else if (this.radTabDelimiter.Checked)
            {
                // Character code 9 is the tab.
                return ((char)(9));
            }
            else if (this.rbOtherDelimiter.Checked)
            {
                if ((this.txtOtherDeliimiter.Text.ToString().Length == 1))
                {
                    return this.txtOtherDeliimiter.Text.ToString()[0];
                }
                else
                {
                    return ((char)(0));
                }
            }
            else
            {
                return ((char)(0));
            }
        }

        /// <summary>
        /// Copies values into a new row by position: value 0 into column 0 and so on. More values
        /// than the table has columns makes the DataRow indexer throw; fewer leaves the remaining
        /// columns DBNull.
        /// </summary>
        private void AddFieldDefinitionDetailRowTolDataGridView(System.Data.DataTable dataTable, System.Collections.Generic.IList<string> fieldValuesIn)
        {
            // adds a row of 'field values'
            System.Data.DataRow newRow = dataTable.NewRow();
            for (int pos = 0; (pos < fieldValuesIn.Count); pos++)
            {
                newRow[pos] = fieldValuesIn[pos];
            }

            dataTable.Rows.Add(newRow);
        }

        /// <summary>
        /// Shows up to SampleSize records split with the current delimiter. Columns are named from
        /// the definition's fields, so the field list must already match the file; each record's
        /// values are then placed by position. The reader is closed in the finally block even if
        /// reading or binding fails.
        /// </summary>
        private void LoadXsvFieldDelimitedFileDefinition()
        {
            if (this._inputFilePath == null)
            {
                return;
            }

            SydaVan.SwiftBase.Readers.KBCSV.CsvReader delimitedFileParser = new SydaVan.SwiftBase.Readers.KBCSV.CsvReader(this._inputFilePath, this._inputFileDefinition.Encoding);
            try
            {
                delimitedFileParser.ValueSeparator = this.GetActualFieldDelimiter();
                // Preamble settings come from the definition: the flag sets HasHeader, and the
                // first character of PreambleRows is passed on. The preamble box has MaxLength 1,
                // so typed input is at most that one character.
                delimitedFileParser.HasHeader = this._inputFileDefinition.PreambleRowsPresentFlag;
                if (this._inputFileDefinition.PreambleRowsPresentFlag)
                {
                    delimitedFileParser.HeaderCharacterOfCommentLines = this._inputFileDefinition.PreambleRows[0];
                }

                System.Data.DataTable dataTable = new System.Data.DataTable();
                // add a column for each field
                for (int pos = 0; (pos < this._inputFileDefinition.fields.Count); pos++)
                {
                    // Column names must be unique in a DataTable; the generated Field_1, Field_2
                    // names always are.
                    dataTable.Columns.Add((this._inputFileDefinition.fields[pos]).name);
                }

                // now add rows as long as there are some and we are not passed the record sample size check limit
                foreach (SydaVan.SwiftBase.Readers.KBCSV.DataRecord dataRecord in delimitedFileParser.ReadDataRecords(this._sampleSize))
                {
                    // Null records are skipped rather than added as empty rows.
                    if (dataRecord != null)
                    {
                        this.AddFieldDefinitionDetailRowTolDataGridView(dataTable, dataRecord.Values);
                    }
                }

                // The designer makes the grid read-only; this clears that once data is bound.
                this.dgFileStructure.ReadOnly = false;
                this.dgFileStructure.DataSource = dataTable;
            }

            finally
            {
                delimitedFileParser.Close();
            }
        }

        /// <summary>
        /// Spreadsheet counterpart of the delimited loader: the reader builds the sample table
        /// itself from the definition, limited to SampleSize rows, and is closed in the finally
        /// block.
        /// </summary>
        private void LoadXlsxXlsFileDefinition()
        {
            if (this._inputFilePath == null)
            {
                return;
            }

            SydaVan.SwiftBase.Readers.CysalinDataReader reader = new SydaVan.SwiftBase.Readers.CysalinDataReader(this._inputFilePath, _inputFileDefinition);
            try
            {
                System.Data.DataTable dataTable = reader.GetAsDataTable(this._sampleSize);

                this.dgFileStructure.ReadOnly = false;
                this.dgFileStructure.DataSource = dataTable;
            }

            finally
            {
                reader.CloseReader();
            }
        }

        /// <summary>
        /// Records the Delimited format and the box's text as separator. Fields and grid are
        /// rebuilt only when the box is non-empty, so choosing Other with an empty box changes the
        /// format but leaves the old fields and sample in place.
        /// </summary>
        private void rbOtherDelimiter_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.rbOtherDelimiter.Checked)
            {
                this._inputFileDefinition.format = SydaVan.SwiftBase.DataDefinitions.Enums.FileEnums.Format.Delimited.ToString();
                this._inputFileDefinition.seperator = this.txtOtherDeliimiter.Text;
                if ((this.txtOtherDeliimiter.Text != ""))
                {
                    this.BuildFileDefinitionFieldsFromLimits(this._inputFileDefinition);
                    this.LoadXsvFieldDelimitedFileDefinition();
                }
            }
        }

        /// <summary>
        /// Wired to both TextChanged and Leave, so leaving the box reruns the scan and reload even
        /// when the text did not change. The separator actually used comes from
        /// GetActualFieldDelimiter, which reads the checked option, not this box alone.
        /// </summary>
        private void txtOtherDeliimiter_TextChanged(object sender, System.EventArgs e)
        {
            this._inputFileDefinition.seperator = this.txtOtherDeliimiter.Text;
            if ((this.txtOtherDeliimiter.Text != ""))
            {
                this.BuildFileDefinitionFieldsFromLimits(this._inputFileDefinition);
                this.LoadXsvFieldDelimitedFileDefinition();
            }
        }

        /// <summary>
        /// Acts only on the box becoming checked; the matching uncheck event of the previous option
        /// is ignored, so each switch scans the file once.
        /// </summary>
        private void radTabDelimiter_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.radTabDelimiter.Checked)
            {
                this._inputFileDefinition.format = SydaVan.SwiftBase.DataDefinitions.Enums.FileEnums.Format.TabDelimited.ToString();
                this.BuildFileDefinitionFieldsFromLimits(this._inputFileDefinition);
                this.LoadXsvFieldDelimitedFileDefinition();
            }
        }

        /// <summary>
        /// Same sequence as the tab handler, with the pipe format name.
        /// </summary>
        private void radPipeDelimiter_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.radPipeDelimiter.Checked)
            {
                this._inputFileDefinition.format = SydaVan.SwiftBase.DataDefinitions.Enums.FileEnums.Format.PipeDelimited.ToString();
                this.BuildFileDefinitionFieldsFromLimits(this._inputFileDefinition);
                this.LoadXsvFieldDelimitedFileDefinition();
            }
        }

        /// <summary>
        /// Same sequence as the tab handler, with the comma format name.
        /// </summary>
        private void radCommaDelimited_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.radCommaDelimited.Checked)
            {
                this._inputFileDefinition.format = SydaVan.SwiftBase.DataDefinitions.Enums.FileEnums.Format.CSVDelimited.ToString();
                this.BuildFileDefinitionFieldsFromLimits(this._inputFileDefinition);
                this.LoadXsvFieldDelimitedFileDefinition();
            }
        }

        /// <summary>
        /// Sets up a reader exactly as the grid loader does and passes it, with a separate
        /// StreamReader on the same file, to GetMaxFieldLengths. The returned list is used as one
        /// maximum length per field, so its count decides how many fields the definition gets.
        /// </summary>
        private System.Collections.Generic.IList<int> GetActualFieldLimits(SydaVan.SwiftBase.DataDefinitions.Inputs.AnalyserInputDefinition inputFileDefinition)
        {
            SydaVan.SwiftBase.Readers.KBCSV.CsvReader delimitedFileParser = new SydaVan.SwiftBase.Readers.KBCSV.CsvReader(this._inputFilePath, inputFileDefinition.Encoding);
            long endPosition = default(long);
            try
            {
                delimitedFileParser.ValueSeparator = this.GetActualFieldDelimiter();
                delimitedFileParser.HasHeader = this._inputFileDefinition.PreambleRowsPresentFlag;
                if (this._inputFileDefinition.PreambleRowsPresentFlag)
                {
                    delimitedFileParser.HeaderCharacterOfCommentLines = this._inputFileDefinition.PreambleRows[0];
                }

                // The record count comes back in endPosition, but it is not used after the call.
                return new SydaVan.SwiftBase.InputFileAnalysis.File.SimpleFileAnalyser(new System.IO.StreamReader(this._inputFilePath, inputFileDefinition.Encoding)).GetMaxFieldLengths(delimitedFileParser, out endPosition);
            }
            finally
            {
                delimitedFileParser.Close();
            }
        }

        /// <summary>
        /// Replaces the definition's fields with generated ones sized from the file scan, showing a
        /// wait cursor that is restored in the finally block. The parameter only feeds the scan;
        /// the fields written are always those of _inputFileDefinition, which every caller passes
        /// anyway. Example: limits [5, 12, 3] give Field_1 len 5, Field_2 len 12, Field_3 len 3,
        /// each with originalName equal to its name.
        /// </summary>
        private void BuildFileDefinitionFieldsFromLimits(SydaVan.SwiftBase.DataDefinitions.Inputs.AnalyserInputDefinition inputFileDefinition)
        {
            System.Windows.Forms.Cursor currentCursor = this.Cursor;
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            try
            {
                System.Collections.Generic.IList<int> fieldLimits = this.GetActualFieldLimits(inputFileDefinition);

                // Clearing before adding discards all earlier names and lengths, so nothing from a
                // previous delimiter choice lingers; if the scan throws, this line is not reached
                // and the old fields stay.
                this._inputFileDefinition.fields.Clear();

                for (int loop = 0; (loop < fieldLimits.Count); loop++)
                {
                    SydaVan.SwiftBase.DataDefinitions.Inputs.FileDefinitionField fileDefinitionField = new SydaVan.SwiftBase.DataDefinitions.Inputs.FileDefinitionField();
                    fileDefinitionField.name = "Field_" + ((loop + 1)).ToString();
                    fileDefinitionField.len = fieldLimits[loop];
                    fileDefinitionField.originalName = fileDefinitionField.name;
                    this._inputFileDefinition.fields.Add(fileDefinitionField);
                }
            }

            finally
            {
                this.Cursor = currentCursor;
            }
        }

        /// <summary>
        /// Any non-empty text turns the preamble on: typing "#" stores "#" with the flag true, and
        /// clearing the box sets the flag false so the reader gets HasHeader false. Programmatic
        /// writes from SetOptionsValues do not reach here.
        /// </summary>
        private void txtPreambleRows_ValueChanged(object sender, System.EventArgs e)
        {
            this._inputFileDefinition.PreambleRows = this.txtPreambleRows.Text;
            this._inputFileDefinition.PreambleRowsPresentFlag = ((this.txtPreambleRows.Text == "") == false);
            this.BuildFileDefinitionFieldsFromLimits(this._inputFileDefinition);
            this.LoadXsvFieldDelimitedFileDefinition();
        }

        /// <summary>
        /// Only recolours the cell style and leaves e.Handled unset, so the grid's normal painting
        /// draws the cell in red with white text. The loop stops at the first offending character.
        /// The extra '-' test keeps hyphens unflagged even if AllowedChars is replaced by a list
        /// that lacks one.
        /// </summary>
        private void dgFileStructure_CellPainting(object sender, System.Windows.Forms.DataGridViewCellPaintingEventArgs e)
        {
            if ((e.Value != null))
            {
                string s = e.Value.ToString();
                for (int pos = 0; (pos < s.Length); pos++)
                {
                    char specificChar = s[pos];
                    if ((AllowedChars.IndexOf(specificChar) == -1))
                    {
                        // invalid character check
                        if ((specificChar != '-'))
                        {
                            e.CellStyle.BackColor = System.Drawing.Color.Red;
                            e.CellStyle.ForeColor = System.Drawing.Color.White;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when s contains at least one character missing from AllowedChars, and false
        /// for an empty string. Example: "ab|c" returns true at '|'; "abc 12" returns false.
        /// </summary>
        private bool IsValidDelimiter(string s)
        {
            for (int checkpos = 0; (checkpos < s.Length); checkpos++)
            {
                char specificChar = s[checkpos];
                if ((AllowedChars.IndexOf(specificChar) == -1))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Searches forward from the row below the current cell, or from row 1 when no cell is
        /// current, for the first cell IsValidDelimiter flags. The hit row is scrolled to the top
        /// and that cell becomes current; the search does not wrap, so with no hit the selection
        /// stays where it was.
        /// </summary>
        private void btnScanForDelims_Click(object sender, System.EventArgs e)
        {
            int rowPos = 1;
            if ((this.dgFileStructure.CurrentCell != null))
            {
                rowPos = (this.dgFileStructure.CurrentCell.RowIndex + 1);
            }

            // The IsNewRow test stops before a new-row placeholder; the designer disallows adding
            // rows, so the row count is normally the bound limit.
            while ((rowPos < this.dgFileStructure.RowCount) && !this.dgFileStructure.Rows[rowPos].IsNewRow)
            {
                bool found = false;
                for (int fPos = 0; (fPos < this.dgFileStructure.Rows[rowPos].Cells.Count); fPos++)
                {
                    string cellValue = this.dgFileStructure.Rows[rowPos].Cells[fPos].Value.ToString();
                    if (this.IsValidDelimiter(cellValue))
                    {
                        this.dgFileStructure.FirstDisplayedScrollingRowIndex = rowPos;
                        this.dgFileStructure.CurrentCell = this.dgFileStructure.Rows[rowPos].Cells[fPos];
                        found = true;
                        break;
                    }
                }

                if (found)
                {
                    break;
                }

                rowPos = (rowPos + 1);
            }
        }

        /// <summary>
        /// Mirrors the forward scan upwards: from the row above the current cell, or from RowCount
        /// - 2 when none is current, down to row 0 without wrapping. Example: with row 5 current,
        /// rows 4, 3, 2, 1 and 0 are checked in that order.
        /// </summary>
        private void btnScanBackwardsForDelims_Click(object sender, System.EventArgs e)
        {
            int rowPos = this.dgFileStructure.RowCount - 2;
            if ((this.dgFileStructure.CurrentCell != null))
            {
                rowPos = (this.dgFileStructure.CurrentCell.RowIndex - 1);
            }

            while ((rowPos >= 0))
            {
                bool found = false;
                for (int fPos = 0; (fPos < this.dgFileStructure.Rows[rowPos].Cells.Count); fPos++)
                {
                    string cellValue = this.dgFileStructure.Rows[rowPos].Cells[fPos].Value.ToString();
                    if (this.IsValidDelimiter(cellValue))
                    {
                        this.dgFileStructure.FirstDisplayedScrollingRowIndex = rowPos;
                        this.dgFileStructure.CurrentCell = this.dgFileStructure.Rows[rowPos].Cells[fPos];
                        found = true;
                        break;
                    }
                }

                if (found)
                {
                    break;
                }

                rowPos = (rowPos - 1);
            }
        }

        private void ucXsvFieldDelimited_Load(object sender, System.EventArgs e)
        {

        }
    }
}
