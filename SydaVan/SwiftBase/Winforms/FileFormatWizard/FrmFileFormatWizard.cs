/*
 * A Windows Forms wizard that lets a user describe the layout of a data file, name its fields and
 * map them, starting from a definition and map list that the caller passes to SetBaseFormatObjects
 * or one of the SetFormatObjects overloads. That call copies both objects, stores the definition
 * in mctrAnalyser, checks the delimited or fixed radio button (which reshapes the page list) and
 * loads a sample of up to PROB_NUMROWS rows. The pages are reordered at run time:
 * UpdatePagesForFormat swaps the two layout pages, ArrangePagesForDatabase puts the summary page
 * first for database and XML sources, and the parser option combo adds or removes the mappings
 * page. Each page's BeforePageDisplayed handler reloads its control from the shared definition,
 * and WizardPageChanging validates names and maps before the user moves on, writing the field
 * names back into the definition. When the dialog closes with OK, the caller reads the edited
 * definition from InputDefiniton and the maps from GetMaps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors;
using SydaVan.SwiftBase.DataDefinitions.Enums;
using SydaVan.SwiftBase.DataDefinitions.FileFormatWizard;
using SydaVan.SwiftBase.DataDefinitions.Inputs;
using SydaVan.SwiftBase.Helpers;
using SydaVan.SwiftBase.Readers;

namespace SydaVan.SwiftBase.Winforms.FileFormatWizard
{
    public class FrmFileFormatWizard : Office2007Form
    {
        /// <summary>
        /// Number of rows read for each sample: the kept database sample, the sample grid and the
        /// delimited page's sample size all use this value.
        /// </summary>
        private const int PROB_NUMROWS = 1000;

        /// <summary>
        /// Characters a sample value may hold without being highlighted: ASCII letters, digits,
        /// comma, full stop, hyphen, slash, backslash, apostrophe and space. The same list is
        /// passed to the delimited page as its allowed characters.
        /// </summary>
        private List<char> mvarAllValidChars;
        private string mvarApplicationName;
        private string mvarFilePath;
        /// <summary>
        /// Holds the definition being edited, and every page reads and writes inputs[0]. It stays
        /// null until SetBaseFormatObjects runs, so the field name, radio button and encoding
        /// handlers that use it without a null check depend on that call having been made first.
        /// </summary>
        private FileDefinitionInputList mctrAnalyser;
        /// <summary>
        /// Parsed once from the definition's format string in SetBaseFormatObjects. It picks the
        /// sample path in DisplaySample and the branch in ApplyFieldNames. Switching the radio
        /// buttons afterwards does not change it.
        /// </summary>
        private FileEnums.Format mvarFormat;
        /// <summary>
        /// Names offered by the F1 to F9 shortcuts through GetMapName. The setter also builds the
        /// official address fields for the mapping control from this list.
        /// </summary>
        private List<string> mvarAddressFields;
        /// <summary>
        /// References to the designer's pages, taken in the constructor and used whenever a page is
        /// removed from or put back into the wizard's page list.
        /// </summary>
        private WizardPage mvarDelimitedPage;
        private WizardPage mvarFixedPage;
        private WizardPage mvarSummaryPage;
        private WizardPage mvarFileFormatPage;
        private WizardPage mvarFieldsPage;
        private WizardPage mvarMappingsPage;
        /// <summary>
        /// The sample read by SetBaseFormatObjects. The summary grid is bound to it, and
        /// FormatSummaryColumns builds its all-string copy from it.
        /// </summary>
        private DataTable mvarDataSample;
        private string mvarViewerApplication;
        /// <summary>
        /// Rebuilt from the address field names each time AddressFields is set.
        /// </summary>
        private OfficialAddressFields mvarOfficialAddressFields;
        /// <summary>
        /// Set through UserDefinedFieldNames. When true, UpdatePagesForFormat follows the map
        /// method in _InputSettings, and the mappings page is rebuilt from the maps read just
        /// before it.
        /// </summary>
        private bool mvarIsObjectMap;
        /// <summary>
        /// The form given to the constructor. SetHelpCategory and the F-key handler cast it to
        /// Office2007Form to look up the host application name, so it must be null or of that type.
        /// </summary>
        private object mvarSender;
        /// <summary>
        /// Assigned only through the InputSettings setter. UpdatePagesForFormat reads its map
        /// method, and cmbParserOption_SelectedIndexChanged writes it.
        /// </summary>
        private InputsSystemSettings _InputSettings;
        /// <summary>
        /// Names a field may not take. IsSystemField compares them with the uppercased field name,
        /// and a null array turns the check off.
        /// </summary>
        public string[] SystemFields;
        private string mvarWebHelpPage;
        /// <summary>
        /// One FieldNameRecord per definition field, in field order, and the data source of dgData
        /// on the fields page. The validation methods read the names from these records, and
        /// ApplyFieldNames copies them back into the definition by position.
        /// </summary>
        private List<FieldNameRecord> mvarFieldNames;
        /// <summary>
        /// Prefix for the fallback names built by GetMapName. For example, index 4 gives "C5".
        /// </summary>
        private string mvarDefaultFieldPrefix;
        /// <summary>
        /// Upper limit used by HasTooLongFieldName and shown in its message. A 30-character name
        /// passes and a 31-character name fails.
        /// </summary>
        private int mvarMaximumFieldNameLength;
        /// <summary>
        /// Grid column that holds the editable field name. Nothing assigns it, so it stays at its
        /// default of 0, the first column.
        /// </summary>
        private int mvarFieldNameColumn;
        /// <summary>
        /// Grid column that shows the current record's value. The constructor sets it to 1. It is
        /// locked after each navigation and is the source column for btnUseHeaders.
        /// </summary>
        private int mvarHeaderColumn;
        /// <summary>
        /// Background colour for sample cells that hold a character outside mvarAllValidChars.
        /// </summary>
        private System.Drawing.Color mvarOcuppationColor;

        public string ApplicationName
        {
            get
            {
                return mvarApplicationName;
            }
            set
            {
                mvarApplicationName = value;
            }
        }

        /// <summary>
        /// Sets the defaults, builds the controls, wires the encoding selector and then picks the
        /// help file from the host name. The page references and control settings below can only be
        /// taken after InitializeComponent, because the designer fields are null before it runs.
        /// SetHelpCategory needs mvarSender, which is stored just before the call.
        /// </summary>
        public FrmFileFormatWizard(object sender)
        {
            mvarAllValidChars = new List<char>() {'A','B','C','D','E','F','G','H','I','J','K','L','M','N','O','P','Q','R','S','T','U','V','W','X','Y','Z','a','b','c','d','e','f','g','h','i','j','k','l','m','n','o','p','q','r','s','t','u','v','w','x','y','z','0','1','2','3','4','5','6','7','8','9',',','.','-','/','\\','\'',' '} ;

            mvarApplicationName = "File Analysis Wizard";
            mvarAddressFields = new List<string>();
            mvarFieldNames = new List<FieldNameRecord>();

            // Fixed defaults for the fallback name prefix, the name length limit, the header
            // column and the highlight colour. Nothing later in the form reassigns them.
            mvarDefaultFieldPrefix = "C";
            mvarMaximumFieldNameLength = 30;
            mvarHeaderColumn = 1;
            mvarOcuppationColor = System.Drawing.Color.OrangeRed;
            InitializeComponent();

            // The combo items show the enum names in place of the designer text, so item 0 reads
            // Automatic and item 1 reads Manual. These positions match the indexes used by
            // AddressMethod and cmbParserOption_SelectedIndexChanged.
            ciAutomatic.Text = MapMethod.Automatic.ToString();
            ciManual.Text = MapMethod.Manual.ToString();

            mvarDelimitedPage = wpDelimited;
            mvarFixedPage = wpFixedFixed;
            mvarSummaryPage = wpSummary;
            mvarFileFormatPage = wpFileFormat;
            mvarFieldsPage = wpFields;
            mvarMappingsPage = wpMappings;

            // Hooks the selector's two delegates to this form's handlers. The designer sets both
            // to null, so the selector has no callbacks until here.
            ucSelectPage.Changing = new ucEncodingSelector.CodingChanging(CodingChanging);
            ucSelectPage.Changed = new ucEncodingSelector.CodingChanged(CodingChanged);

            // Overrides the designer's 20 sample rows so the delimited page reads the same 1000
            // rows as the sample grid.
            ucXsvField.SampleSize = PROB_NUMROWS;
            // The delimited page receives the same character list that drives highlighting in the
            // sample grid.
            ucXsvField.AllowedChars = mvarAllValidChars;
            mvarSender = sender;
            SetHelpCategory();
        }

        /// <summary>
        /// sets the input settings
        /// </summary>
        public InputsSystemSettings InputSettings
        {
            set
            {
                _InputSettings = value;
            }
        }

        /// <summary>
        /// sets the full path to app that can view the file
        /// </summary>
        public string ViewerApplication
        {
            // Program used by lblFilePath_Click to open the file. When it is empty or whitespace,
            // a program named by a resource string is used instead.
            get
            {
                return mvarViewerApplication;
            }
            set
            {
                mvarViewerApplication = value;
            }
        }

        /// <summary>
        /// adds an existing mapping
        /// </summary>
        /// <param name="mapping"></param>
        public void AddExistingMapping(MapList mapping)
        {
            // Null maps are skipped. wpMappings_BeforePageDisplayed clears this list each time the
            // mappings page is shown, so maps added here last only until that page is next
            // displayed.
            if (ucMapping != null)
            {
                if (mapping != null)
                {
                    ucMapping.AllExistingMappings.Add(mapping);
                }
            }
        }

        /// <summary>
        /// clears all existing mappings
        /// </summary>
        public void ClearExistingMappings()
        {
            if (ucMapping != null)
            {
                ucMapping.AllExistingMappings.Clear();
            }
        }

        /// <summary>
        /// the list of names to add to the user pick names list
        /// </summary>
        public List<string> AddressFields
        {
            get
            {
                return mvarAddressFields;
            }
            set
            {
                // Replaces the list and gives the mapping control a new official address field
                // object built from it. GetMapName checks for null, so a null list only makes F1
                // to F9 fall back to prefix names.
                mvarAddressFields = value;
                mvarOfficialAddressFields = new OfficialAddressFields(mvarAddressFields);
                ucMapping.OfficialAddressFieldList = mvarOfficialAddressFields;
            }
        }

        /// <summary>
        /// set when the file is not a datasource - wizard should not 
        /// allow format or column changes
        /// </summary>
        public bool UserDefinedFieldNames
        {
            set
            {
                // Only stores the flag. Its effects show in UpdatePagesForFormat and
                // wpMappings_BeforePageDisplayed.
                mvarIsObjectMap = value;
            }
        }

        /// <summary>
        /// the full path to the help page of the main application which if set 
        /// will respond to f1 keys
        /// </summary>
        public string WebHelpPage
        {
            get
            {
                return mvarWebHelpPage;
            }
            set
            {
                mvarWebHelpPage = value;
            }
        }

        /// <summary>
        /// Runs once, from the constructor. The host name is looked up again for each comparison
        /// and converted to a string, and string == is an exact, case-sensitive match. The first
        /// two branches return early after also hiding the combo box or removing the properties
        /// page.
        /// </summary>
        private void SetHelpCategory()
        {
            if (mvarSender != null)
            {
                // The host application's name, read from the sender form, picks the help file and
                // which parser options are hidden. Other names leave the designer default.
                if (SWIFT.WinApp.Base.ApplicationProperties.GetIApplication((Office2007Form)mvarSender) != null)
                {
                    if (Convert.ToString(SWIFT.WinApp.Base.ApplicationProperties.GetIApplication((Office2007Form)mvarSender)) == "swift sign maintenance")
                    {
                        hlpHelpProvider.HelpNamespace = ResourceStrings.Get(13788);
                        // This host keeps the properties page but hides the map method combo box
                        // and shifts the buttons left.
                        HideParserOption();
                        return;
                    }
                    if (Convert.ToString(SWIFT.WinApp.Base.ApplicationProperties.GetIApplication((Office2007Form)mvarSender)) == "unsupported france names maintenance")
                    {
                        hlpHelpProvider.HelpNamespace = ResourceStrings.Get(13818);
                        // This host keeps the combo box but takes the name options page out of the
                        // wizard, which also skips its check at Finish.
                        RemoveParserFieldOptions();
                        return;
                    }
                    if (Convert.ToString(SWIFT.WinApp.Base.ApplicationProperties.GetIApplication((Office2007Form)mvarSender)) == "global business maintenance")
                    {
                        hlpHelpProvider.HelpNamespace = ResourceStrings.Get(14815);
                        return;
                    }
                    if (Convert.ToString(SWIFT.WinApp.Base.ApplicationProperties.GetIApplication((Office2007Form)mvarSender)) == "upl dataset maintenance")
                    {
                        hlpHelpProvider.HelpNamespace = ResourceStrings.Get(16197);
                    }
                }
            }
        }

        /// <summary>
        /// the help namespace used by the help provider of the wizard
        /// </summary>
        public string HelpProviderNameSpace
        {
            // Reads and writes the help provider directly. A value set after construction replaces
            // whatever SetHelpCategory chose, and fwiFileFormat_HelpButtonClick opens this
            // namespace.
            get
            {
                return hlpHelpProvider.HelpNamespace;
            }
            set
            {
                hlpHelpProvider.HelpNamespace = value;
            }
        }

        /// <summary>
        /// Hides the address method selection from the wizard
        /// </summary>
        public void HideAddressMethod()
        {
            // Only hides the combo box and moves the buttons. The current selection, and so the
            // map method, stays as it was.
            HideParserOption();
        }

        /// <summary>
        /// allows user to define the mapping method - automatic or manual
        /// </summary>
        public MapMethod AddressMethod{
            // A changed index raises cmbParserOption_SelectedIndexChanged, which adds or removes
            // the mappings page.
            set {
                // Any value other than Manual selects Automatic, index 0.
                cmbParserOption.SelectedIndex = (value == MapMethod.Manual) ? 1 : 0;
            }
        }

        /// <summary>
        /// return true if the format is a variable field delimited format including 
        /// tab, csv and pipe
        /// </summary>
        /// <param name="format"></param>
        public static bool IsVariableFieldDelimitedFormat(FileEnums.Format format)
        {
            // Delimited is the generic delimiter format. The flat, database and XML formats all
            // reach the default branch and return false.
            switch (format)
            {
                case FileEnums.Format.TabDelimited:
                    return true;
                case FileEnums.Format.CSVDelimited:
                    return true;
                case FileEnums.Format.PipeDelimited:
                    return true;
                case FileEnums.Format.Delimited:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// returns true if the format is a variable field format including 
        /// tab, csv and pipe
        /// </summary>
        /// <param name="format"></param>
        public static bool IsVariableFieldDelimitedFormat(string format)
        {
            // Case-sensitive parse. An unknown name throws.
            return IsVariableFieldDelimitedFormat((FileEnums.Format)Enum.Parse(typeof(FileEnums.Format), format));
        }

        /// <summary>
        /// sets the fully qualified path to the file 
        /// </summary>
        public string FilePath
        {
            get
            {
                return mvarFilePath;
            }
            set
            {
                // The title is refreshed on every set. Every reader the wizard opens uses this
                // path, and the page handlers do nothing while it is empty, so it must be set
                // before SetBaseFormatObjects.
                mvarFilePath = value;
                // For an empty path the title uses a default object name built from that empty
                // path.
                if(string.IsNullOrEmpty(value))
                {
                    this.Text = ("Connect to File - ") + InputsFunctions.CreateDefaultObjectName(mvarFilePath);
                    return;
                }
                this.Text = ("Connect to File - ") + mvarFilePath;
            }
        }

        /// <summary>
        /// sets the base format objects
        /// </summary>
        /// <param name="maps"></param>
        /// <param name="definition"></param>
        public void SetBaseFormatObjects(MapList maps, AnalyserInputDefinition definition)
        {
            // The maps and definition are copied, so the wizard edits its own copies. Callers read
            // the results back through GetMaps and InputDefiniton.
            MapList Maps = SWIFT.TelAppTools.Utilities.Copy(maps);
            AnalyserInputDefinition Definition = SWIFT.TelAppTools.Utilities.Copy(definition);
            // The mapping control receives the same copied definition object that is stored below,
            // so the mapping control and InputDefiniton work on one shared object.
            ucMapping.SetupMappingObjects(mvarFilePath, Definition, Maps);

            // Only Items[0] is ever used. A later call replaces it instead of adding a second
            // definition.
            if (mctrAnalyser == null)
            {
                mctrAnalyser = new FileDefinitionInputList();
                mctrAnalyser.inputs.Add(Definition);
            }
            else
            {
                mctrAnalyser.inputs[0] = Definition;
            }
            // Parsing ignores case. A format string that is not a member name makes Enum.Parse
            // throw, and the definition has already been stored by then.
            mvarFormat = (FileEnums.Format)Enum.Parse(typeof(FileEnums.Format), mctrAnalyser.inputs[0].format, true);

            // Database and XML formats match neither case and leave both radio buttons unchanged.
            // DisplaySample then sets their page list through ArrangePagesForDatabase.
            switch (mvarFormat)
            {
                case FileEnums.Format.TabDelimited:
                case FileEnums.Format.CSVDelimited:
                case FileEnums.Format.PipeDelimited:
                case FileEnums.Format.Delimited:
                    // Checking a radio button raises its CheckedChanged handler, which rearranges
                    // the wizard pages. Setting this before reading the sample means the page list
                    // matches the format by the time DisplaySample runs.
                    rbVariableFieldDelimited.Checked = true;
                    break;
                case FileEnums.Format.FlatDelimited:
                case FileEnums.Format.FlatFixed:
                    // Both flat formats use the fixed-width layout page.
                    rbFixedFieldDelimited.Checked = true;
                    break;
            }

            // Puts the definition's encoding into the selector so it matches the sample about to
            // be read.
            ucSelectPage.SelectEncoding(Definition.Encoding);

            // This reader uses the copied definition, so the sample follows that definition's
            // encoding and format settings.
            CysalinDataReader Reader = new CysalinDataReader(mvarFilePath, Definition);
            try
            {
                // The sample is read once here and kept in mvarDataSample, because the database
                // summary page reuses it. LoadSample then reads the file a second time for the
                // grid.
                mvarDataSample = Reader.GetAsDataTable(PROB_NUMROWS);
                dgSample.DataSource = mvarDataSample;
                // DisplaySample relies on mvarFormat having been parsed above.
                DisplaySample(Definition);
            }
            finally
            {
                // The reader is closed even when reading or displaying the sample throws.
                Reader.CloseReader();
            }
        }

        /// <summary>
        /// shows the sample on the summary page for database sources, else reloads the file sample
        /// </summary>
        /// <param name="definition"></param>
        private void DisplaySample(AnalyserInputDefinition definition)
        {
            // MySQL, SQL, XML and SQLite sources skip the layout pages and show only the summary.
            // Every other format gets the editable sample grid.
            switch (mvarFormat)
            {
                case FileEnums.Format.MySQL:
                case FileEnums.Format.SQL:
                case FileEnums.Format.XML:
                case FileEnums.Format.SQLite:
                    ShowDatabaseSample(definition);
                    break;
                default:
                    LoadSample(definition);
                    break;
            }
        }

        /// <summary>
        /// sets all the format objects
        /// </summary>
        /// <param name="maps"></param>
        /// <param name="definition"></param>
        /// <param name="addressFields"></param>
        /// <param name="nameOptions"></param>
        public void SetFormatObjects(MapList maps, AnalyserInputDefinition definition, AddressFieldOptions addressFields, NameOptions nameOptions)
        {
            // The name options are passed to the options control only after the base objects are
            // loaded.
            SetBaseFormatObjects(maps, definition);
            ucOptionsTemplate.SetOptions(nameOptions);
        }

        /// <summary>
        /// sets all the format objects
        /// </summary>
        /// <param name="maps"></param>
        /// <param name="definition"></param>
        /// <param name="nameOptions"></param>
        public void SetFormatObjects(MapList maps, AnalyserInputDefinition definition, NameOptions nameOptions)
        {
            // Same order as the four-argument overload: base objects first, then the name options.
            SetBaseFormatObjects(maps, definition);
            ucOptionsTemplate.SetOptions(nameOptions);
        }

        /// <summary>
        /// sets all the format objects
        /// </summary>
        /// <param name="maps"></param>
        /// <param name="definition"></param>
        /// <param name="addressFields"></param>
        public void SetFormatObjects(MapList maps, AnalyserInputDefinition definition, AddressFieldOptions addressFields)
        {
            SetBaseFormatObjects(maps, definition);
        }

        /// <summary>
        /// sets all the format objects
        /// </summary>
        /// <param name="maps"></param>
        /// <param name="definition"></param>
        public void SetFormatObjects(MapList maps, AnalyserInputDefinition definition)
        {
            // A direct pass-through to SetBaseFormatObjects. The name options keep whatever the
            // options control already holds.
            SetBaseFormatObjects(maps, definition);
        }

        /// <summary>
        /// reads the sample rows of the file into the sample grid
        /// </summary>
        /// <param name="definition"></param>
        private void LoadSample(AnalyserInputDefinition definition)
        {
            // Opens its own reader on the given definition, so a changed encoding shows up in the
            // grid. The table it reads is not kept, unlike mvarDataSample, and the reader is
            // closed even if reading throws.
            CysalinDataReader Reader = new CysalinDataReader(mvarFilePath, definition);
            try
            {
                DataTable dt = Reader.GetAsDataTable(PROB_NUMROWS);
                dgSample.DataSource = dt;
                dgSample.RowHeadersVisible = false;
            }
            finally
            {
                Reader.CloseReader();
            }
        }

        /// <summary>
        /// shows the data sample on the summary page
        /// </summary>
        /// <param name="definition"></param>
        private void ShowDatabaseSample(AnalyserInputDefinition definition)
        {
            // Rearranges the pages first, then binds and formats the summary grid. Column
            // auto-size is turned off last, after FormatSummaryColumns may have rebound the grid,
            // so the columns no longer resize on their own.
            ArrangePagesForDatabase();
            dgSummary.DataSource = mvarDataSample;
            FormatSummaryColumns();
            dgSummary.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
        }

        /// <summary>
        /// gets the maps from the wizard
        /// </summary>
        public MapList GetMaps()
        {
            // Asks the mapping control for its maps each time it is called.
            return ucMapping.GetMappings();
        }

        /// <summary>
        /// Throws if read before SetBaseFormatObjects, because mctrAnalyser is still null. Names
        /// typed on the fields page reach it only after ApplyFieldNames has run on leaving that
        /// page forward.
        /// </summary>
        public AnalyserInputDefinition InputDefiniton
        {
            get
            {
                return mctrAnalyser.inputs[0];
            }
        }

        private void wpFields_BeforePageDisplayed(object sender, WizardCancelPageChangeEventArgs e)
        {
            // Runs on every visit. Names edited but not yet written back by ApplyFieldNames, for
            // example after leaving the page with Back, are replaced by the definition's names.
            LoadFieldNames();
        }

        /// <summary>
        /// fills the field name grid from the definition
        /// </summary>
        private void LoadFieldNames()
        {
            // The header checkbox is also refreshed from the definition on each visit, like the
            // names.
            chkHeaderRow.Checked = mctrAnalyser.inputs[0].header_rec;
            try
            {
                // The data source is cleared before the rows are cleared, because a bound
                // DataGridView does not allow Rows.Clear.
                dgData.DataSource = null;
                dgData.Rows.Clear();
                mvarFieldNames.Clear();
                // One record per definition field, in order. ApplyFieldNames writes the names back
                // by the same position.
                foreach (FileDefinitionField field in mctrAnalyser.inputs[0].fields)
                {
                    mvarFieldNames.Add(new FieldNameRecord("", field.name));
                }
                // Each visit to the page opens a new reader on the navigator. The navigator is
                // released only when the form closes.
                cysalinNavigator1.SetTheFileReader(new CysalinDataReader(mvarFilePath, mctrAnalyser.inputs[0]));
                // dgData is bound again only in cysalinNavigator1_Navigated. After the data source
                // was cleared above, the grid stays empty until that handler runs.
                cysalinNavigator1.GoFirst();
            }
            catch (Exception exc)
            {
                // Load errors are reported but not rethrown, so the page still opens, possibly
                // with an empty grid.
                MessageDisplay.Show(string.Format(ResourceStrings.Get(565), exc));
            }
        }

        /// <summary>
        /// shows the values of the current record next to the field names
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cysalinNavigator1_Navigated(object sender, CysalinNavigatedEventArgs e)
        {
            // A null record (past either end of the file) keeps the previous sample values but
            // still rebinds the grid.
            if (e.Row != null)
            {
                // Values are matched to names by position. For example, the record's third value
                // goes beside the third field name.
                for (int i = 0; i < mvarFieldNames.Count; i++)
                {
                    // Records shorter than the field list show blank samples for the missing
                    // trailing fields.
                    if (i < e.Row.Values.Count)
                    {
                        mvarFieldNames[i].Data = Convert.ToString(e.Row.Values[i]);
                    }
                    else
                    {
                        mvarFieldNames[i].Data = "";
                    }
                }
            }
            // Binding again after every move makes the grid show the updated Data values of the
            // same record objects.
            dgData.DataSource = mvarFieldNames;
            dgData.Refresh();
            dgData.AutoResizeColumns();
            // The header column shows file values and is locked against edits. The check avoids an
            // index error before the grid's columns exist.
            if (dgData.Columns.Count > mvarHeaderColumn)
            {
                dgData.Columns[mvarHeaderColumn].ReadOnly = true;
            }
        }

        /// <summary>
        /// moves to the field name of the next row
        /// </summary>
        /// <param name="cell"></param>
        private void MoveToNextFieldName(DataGridViewCell cell)
        {
            // Used after an F-key shortcut or a picked name so the next name can be typed at once.
            // Callers pass only cells of dgData, which is why the next cell is made current on
            // dgData.
            DataGridView thisGrid = cell.DataGridView;
            // On the last row the cursor stays put.
            if (cell.RowIndex + 1 < thisGrid.Rows.Count)
            {
                DataGridViewCell nextCell = thisGrid.Rows[cell.RowIndex + 1].Cells[mvarFieldNameColumn];
                dgData.CurrentCell = nextCell;
            }
        }

        /// <summary>
        /// get the mapname at the index position
        /// </summary>
        /// <param name="index"></param>
        private string GetMapName(int index)
        {
            // The index runs from 0 for F1 to 8 for F9. With three address names, F2 gives the
            // second name and F5 gives "C5", because index 4 is not below the count of 3.
            if (mvarAddressFields != null)
            {
                // The count check already guards the index, so the catch fallback produces the
                // same prefix name as the default path.
                if (mvarAddressFields.Count > index)
                {
                    try
                    {
                        return mvarAddressFields[index];
                    }
                    catch
                    {
                        return mvarDefaultFieldPrefix + (index + 1).ToString();
                    }
                }
            }
            return mvarDefaultFieldPrefix + (index + 1).ToString();
        }

        /// <summary>
        /// on key down
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgData_KeyDown(object sender, KeyEventArgs e)
        {
            // Function-key shortcuts act on a selected field-name cell that is not being edited,
            // as an edit's text would replace the value set here when it is committed.
            if (dgData.IsCurrentCellInEditMode)
            {
                return;
            }
            DataGridViewCell currentCell = dgData.CurrentCell;
            if (currentCell.ColumnIndex == mvarFieldNameColumn)
            {
                // The host name is looked up on every key press, and it only changes how F11 and
                // F12 behave.
                bool blnUniqueSQLTool = false;
                if (mvarSender != null && SWIFT.WinApp.Base.ApplicationProperties.GetIApplication((Office2007Form)mvarSender) != null)
                {
                    blnUniqueSQLTool = Convert.ToString(SWIFT.WinApp.Base.ApplicationProperties.GetIApplication((Office2007Form)mvarSender)) == "seltenex unique sql tool";
                }

                switch (e.KeyCode)
                {
                    case Keys.F1:
                        // F1 to F9 insert address field names 0 to 8. When fewer names are set,
                        // GetMapName falls back to the prefix plus a number, for example F3 gives
                        // "C3".
                        currentCell.Value = this.GetMapName(0);
                        break;
                    case Keys.F2:
                        currentCell.Value = this.GetMapName(1);
                        break;
                    case Keys.F3:
                        currentCell.Value = this.GetMapName(2);
                        break;
                    case Keys.F4:
                        currentCell.Value = this.GetMapName(3);
                        break;
                    case Keys.F5:
                        currentCell.Value = this.GetMapName(4);
                        break;
                    case Keys.F6:
                        currentCell.Value = this.GetMapName(5);
                        break;
                    case Keys.F7:
                        currentCell.Value = this.GetMapName(6);
                        break;
                    case Keys.F8:
                        currentCell.Value = this.GetMapName(7);
                        break;
                    case Keys.F9:
                        currentCell.Value = this.GetMapName(8);
                        break;
                    case Keys.F10:
                        // F10 inserts a fixed name taken from the resource strings.
                        currentCell.Value = ResourceStrings.Get(1465);
                        break;
                    case Keys.F11:
                        // In that tool F11 and F12 are left unhandled and the cursor does not
                        // advance.
                        if (blnUniqueSQLTool)
                        {
                            return;
                        }
                        // F11 and F12 insert fixed literal names unless the host check above
                        // returned first.
                        currentCell.Value = "Weight";
                        break;
                    case Keys.F12:
                        if (blnUniqueSQLTool)
                        {
                            return;
                        }
                        currentCell.Value = "SELTENEXKey";
                        break;
                    // Other keys return before e.Handled is set, so the grid keeps its normal
                    // handling of them and the cursor does not move.
                    default:
                        return;
                }

                // Marking the key handled stops the grid's own F-key behaviour, then the cursor
                // moves down to the next row's name cell.
                e.Handled = true;
                MoveToNextFieldName(currentCell);
            }
        }

        /// <summary>
        /// writes the field names from the grid into the definition
        /// </summary>
        private void ApplyFieldNames()
        {
            // The header flag is copied first. Both branches then copy names by position,
            // assigning only where a name differs, and restore the previous cursor in finally even
            // if a write throws.
            mctrAnalyser.inputs[0].header_rec = chkHeaderRow.Checked;
            // The branch follows mvarFormat as it was loaded, not the radio button the user may
            // have changed since.
            if (IsVariableFieldDelimitedFormat(mvarFormat))
            {
                Cursor previousCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    if (mctrAnalyser.inputs.Count > 0)
                    {
                        // The counter only advances while a record exists, so extra definition
                        // fields keep their old names instead of failing.
                        int i = 0;
                        foreach (FileDefinitionField field in mctrAnalyser.inputs[0].fields)
                        {
                            if (mvarFieldNames.Count > i)
                            {
                                if (field.name != mvarFieldNames[i].FieldName)
                                {
                                    field.name = mvarFieldNames[i].FieldName;
                                }
                                i++;
                            }
                        }
                    }
                }
                finally
                {
                    Cursor.Current = previousCursor;
                }
            }
            else
            {
                Cursor previousCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    // The fixed-width branch indexes mvarFieldNames without a length check. It
                    // relies on LoadFieldNames having built one record per definition field.
                    int i = 0;
                    foreach (FileDefinitionField field in mctrAnalyser.inputs[0].fields)
                    {
                        if (field.name != mvarFieldNames[i].FieldName)
                        {
                            field.name = mvarFieldNames[i].FieldName;
                        }
                        i++;
                    }
                }
                finally
                {
                    Cursor.Current = previousCursor;
                }
            }
        }

        /// <summary>
        /// uses the header names as field names
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUseHeaders_Click(object sender, EventArgs e)
        {
            // Loops over every grid row, one per definition field, so every name is replaced,
            // including names typed earlier.
            foreach (DataGridViewRow row in dgData.Rows)
            {
                // EditedFormattedValue picks up text still being typed in a cell. Header values
                // are trimmed before being used as names.
                row.Cells[mvarFieldNameColumn].Value = Convert.ToString(row.Cells[mvarHeaderColumn].EditedFormattedValue).Trim();
            }
            // Taking names from the first row implies that row is a header, so the header flag is
            // turned on.
            if (!chkHeaderRow.Checked)
            {
                chkHeaderRow.Checked = true;
            }
        }

        /// <summary>
        /// Returns true with the offending name in strName, otherwise an empty strName. An empty
        /// name passes here, since it has no characters to test. A single empty name passes the
        /// other name checks too, but two empty names fail the duplicate check.
        /// </summary>
        private bool HasInvalidFieldNameCharacters(out string strName)
        {
            for (int i = 0; i < mvarFieldNames.Count; i++)
            {
                string strField = mvarFieldNames[i].FieldName;
                // Letters, digits and underscore are accepted. Char.IsLetter also accepts
                // non-Latin letters. Only the first offending name is reported.
                for (int j = 0; j < strField.Length; j++)
                {
                    if (!char.IsLetter(strField[j]))
                    {
                        if (!char.IsDigit(strField[j]) && strField[j] != '_')
                        {
                            strName = mvarFieldNames[i].FieldName;
                            return true;
                        }
                    }
                }
            }
            strName = "";
            return false;
        }

        /// <summary>
        /// Catches names such as "1Line", whose characters are all accepted by
        /// HasInvalidFieldNameCharacters.
        /// </summary>
        private bool StartsWithNumber(out string strName)
        {
            for (int i = 0; i < mvarFieldNames.Count; i++)
            {
                // Empty names are skipped here. char.IsNumber also catches non-ASCII numerals.
                if (mvarFieldNames[i].FieldName.Length > 0 && char.IsNumber(mvarFieldNames[i].FieldName[0]))
                {
                    strName = mvarFieldNames[i].FieldName;
                    return true;
                }
            }
            strName = "";
            return false;
        }

        /// <summary>
        /// Compares each pair once, with i against every later j. For n names that is n(n-1)/2
        /// comparisons, for example 45 for ten names. strName receives the earlier name of the
        /// clashing pair.
        /// </summary>
        private bool HasDuplicateFieldNames(out string strName)
        {
            for (int i = 0; i < mvarFieldNames.Count; i++)
            {
                for (int j = i + 1; j < mvarFieldNames.Count; j++)
                {
                    // Names are compared without regard to case, for example "Name" and "NAME"
                    // clash. Empty names clash with each other.
                    if (mvarFieldNames[i].FieldName.ToUpper() == mvarFieldNames[j].FieldName.ToUpper())
                    {
                        strName = mvarFieldNames[i].FieldName;
                        return true;
                    }
                }
            }
            strName = "";
            return false;
        }

        /// <summary>
        /// Stops at the first name longer than the limit and returns it in strName.
        /// </summary>
        private bool HasTooLongFieldName(out string strName)
        {
            for (int i = 0; i < mvarFieldNames.Count; i++)
            {
                if (mvarFieldNames[i].FieldName.Length > mvarMaximumFieldNameLength)
                {
                    strName = mvarFieldNames[i].FieldName;
                    return true;
                }
            }
            strName = "";
            return false;
        }

        /// <summary>
        /// removes all characters other than letters, digits and underscores from the field names
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCleanFields_Click(object sender, EventArgs e)
        {
            // One builder is reused and cleared before each row. For example, "Post Code!" becomes
            // "PostCode". EditedFormattedValue includes text still being typed in the cell.
            StringBuilder sbName = new StringBuilder();
            foreach (DataGridViewRow row in dgData.Rows)
            {
                string strName = Convert.ToString(row.Cells[mvarFieldNameColumn].EditedFormattedValue);
                sbName.Clear();
                for (int i = 0; i < strName.Length; i++)
                {
                    // Uses the same character rule as HasInvalidFieldNameCharacters, so a cleaned
                    // name passes that check. A name made only of symbols becomes empty.
                    if (char.IsLetter(strName[i]) || char.IsDigit(strName[i]) || strName[i] == '_')
                    {
                        sbName.Append(strName[i]);
                    }
                }
                row.Cells[mvarFieldNameColumn].Value = sbName.ToString();
            }
        }

        /// <summary>
        /// Called by the picker form for each picked name. It writes only when a name cell is
        /// current, then moves down, so repeated picks fill consecutive rows.
        /// </summary>
        public void FieldPickedHandler(string fieldName)
        {
            DataGridViewCell cell = dgData.CurrentCell;
            if (cell != null)
            {
                if (cell.ColumnIndex == mvarFieldNameColumn)
                {
                    cell.Value = fieldName;
                    MoveToNextFieldName(cell);
                }
            }
        }

        private void btnPickNames_Click(object sender, EventArgs e)
        {
            // A new picker is created on each click. Show does not wait for it, so the wizard
            // stays usable while the picker floats on top.
            FrmFieldPicker pickerForm = new FrmFieldPicker();
            pickerForm.FieldPicked = new FieldPickedDelegate(FieldPickedHandler);

            pickerForm.StartPosition = FormStartPosition.Manual;
            pickerForm.TopMost = true;
            int formX;
            // The picker opens to the left of the wizard, or to the right if it would go off
            // screen. It is aligned with the top of the fields panel.
            formX = this.Location.X - pickerForm.Width;
            // Only the left screen edge is checked. For example, a 300-pixel picker beside a
            // wizard at X 200 would start at -100, so it goes to X 200 plus the wizard's width
            // instead.
            if (formX < 0)
            {
                formX = this.Location.X + this.Size.Width;
            }

            // The vertical position is the form's top plus gpThis.Top, the panel's offset inside
            // its page.
            pickerForm.Location = new System.Drawing.Point(formX, this.Location.Y + this.gpThis.Top);
            pickerForm.Show();
        }

        public NameOptions ParserNameOptions
        {
            // Returns the options control's current values each time it is read.
            get { return ucOptionsTemplate.GetOptions;}
        }

        public NameOptions ParserNameDefaults
        {
            get { return ucOptionsTemplate.DefaultValues; }
            set { ucOptionsTemplate.DefaultValues = value; }
        }

        /// <summary>
        /// Checks the maps first, then the name options, and closes with OK only if both pass.
        /// Field names are not checked here; that happens when the fields page is left.
        /// </summary>
        private void fwiFileFormat_FinishButtonClick(object sender, CancelEventArgs e)
        {
            string strFError;

            // validate the maps:
            if (!ucMapping.DefintionOK(out strFError))
            {
                MessageBox.Show(strFError, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            // Name options are validated only while the properties page is still in the wizard.
            // RemoveParserFieldOptions takes it out.
            if (fwiFileFormat.WizardPages.IndexOf(wpProperties) != -1 && !ucOptionsTemplate.IsValid(out strFError))
            {
                MessageBox.Show(strFError, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            // Setting DialogResult before Close makes ShowDialog return OK to the caller.
            DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Stops at the first name that matches a system field and shows that name in the message.
        /// </summary>
        private bool ValidateRequiredFields()
        {
            for (int i = 0; i < mvarFieldNames.Count; i++)
            {
                if (IsSystemField(mvarFieldNames[i].FieldName))
                {
                    MessageBox.Show(string.Format(ResourceStrings.Get(6234), mvarFieldNames[i].FieldName), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// true if the name is one of the system fields
        /// </summary>
        /// <param name="strName"></param>
        private bool IsSystemField(string strName)
        {
            if (SystemFields == null)
            {
                return false;
            }
            // Only strName is uppercased, so SystemFields entries must already be uppercase to
            // match.
            string strUpper = strName.ToUpper();
            foreach (string systemField in SystemFields)
            {
                if (systemField == strUpper)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Each visit passes the path and the current definition to the fixed-width control.
        /// Nothing happens before SetBaseFormatObjects or while the path is empty.
        /// </summary>
        private void wpFixedFixed_BeforePageDisplayed(object sender, WizardCancelPageChangeEventArgs e)
        {
            if (mctrAnalyser != null)
            {
                if (!string.IsNullOrEmpty(mvarFilePath))
                {
                    ucFixedField.SetInputFileDefinition(mvarFilePath, mctrAnalyser.inputs[0]);
                }
            }
        }

        /// <summary>
        /// Works like the fixed-width handler, but for the delimiter control.
        /// </summary>
        private void wpDelimited_BeforePageDisplayed(object sender, WizardCancelPageChangeEventArgs e)
        {
            if (mctrAnalyser != null)
            {
                if (!string.IsNullOrEmpty(mvarFilePath))
                {
                    ucXsvField.SetInputFileDefinition(mvarFilePath, mctrAnalyser.inputs[0]);
                }
            }
        }

        private void wpMappings_BeforePageDisplayed(object sender, WizardCancelPageChangeEventArgs e)
        {
            // The mapping list is rebuilt on every visit to this page. For UserDefinedFieldNames
            // the maps read after clearing are passed back to SetMenu.
            ClearExistingMappings();
            if (mctrAnalyser != null)
            {
                if (!string.IsNullOrEmpty(mvarFilePath))
                {
                    if (mvarIsObjectMap)
                    {
                        MapList Maps = GetMaps();
                        ucMapping.SetupMappingObjects(mvarFilePath, mctrAnalyser.inputs[0], Maps);
                        return;
                    }
                    // On this path the control is rebuilt from its own current maps against the
                    // definition, which may have changed since.
                    ucMapping.SetupMappingObjects(mvarFilePath, mctrAnalyser.inputs[0], ucMapping.GetMappings());
                }
            }
        }

        private void wpProperties_BeforePageDisplayed(object sender, WizardCancelPageChangeEventArgs e)
        {
            MapList Maps = GetMaps();
            // Each name option is enabled only when its token is mapped to a non-empty field name.
            ucOptionsTemplate.HasTitle = (Maps[MapList.TitleToken]?.SourceField ?? "") != "";
            ucOptionsTemplate.HasForename = (Maps[MapList.ForenameToken]?.SourceField ?? "") != "";
            ucOptionsTemplate.HasSurname = (Maps[MapList.SurnameToken]?.SourceField ?? "") != "";
            ucOptionsTemplate.HasAffix = (Maps[MapList.AffixToken]?.SourceField ?? "") != "";
            ucOptionsTemplate.HasName = (Maps[MapList.NameToken]?.SourceField ?? "") != "";
            // Initialise runs only after all five Has flags are set, and the defaults are applied
            // on top of it.
            ucOptionsTemplate.Initialise();
            ucOptionsTemplate.ApplyDefaults();
        }

        /// <summary>
        /// update the wizard page pathway for the chosen format
        /// </summary>
        private void UpdatePagesForFormat()
        {
            // Called only when one of the two radio buttons becomes checked. Starting from the
            // designer list, choosing variable fields leaves FileFormat, Delimited, Fields,
            // Mappings and Properties once the summary page is removed below.
            if (rbVariableFieldDelimited.Checked)
            {
                if (fwiFileFormat.WizardPages.IndexOf(mvarFixedPage) != -1)
                {
                    fwiFileFormat.WizardPages.Remove(mvarFixedPage);
                }
                if (fwiFileFormat.WizardPages.IndexOf(mvarDelimitedPage) == -1)
                {
                    // The layout page always goes back in at index 1, right after the file format
                    // page.
                    fwiFileFormat.WizardPages.Insert(1, mvarDelimitedPage);
                }
            }
            else if (rbFixedFieldDelimited.Checked)
            {
                if (fwiFileFormat.WizardPages.IndexOf(mvarDelimitedPage) != -1)
                {
                    fwiFileFormat.WizardPages.Remove(mvarDelimitedPage);
                }
                if (fwiFileFormat.WizardPages.IndexOf(mvarFixedPage) == -1)
                {
                    fwiFileFormat.WizardPages.Insert(1, mvarFixedPage);
                }
            }

            // The summary page is only part of the database path, so file layouts always drop it.
            if (fwiFileFormat.WizardPages.IndexOf(mvarSummaryPage) != -1)
            {
                fwiFileFormat.WizardPages.Remove(mvarSummaryPage);
            }

            if (mvarIsObjectMap)
            {
                // This runs only when UserDefinedFieldNames was set, and it dereferences
                // _InputSettings, so InputSettings must be assigned before the format radio
                // buttons change.
                MapMethod mappingMethod = _InputSettings.MapMethod;
                // Manual leaves the mappings page as it is, and Automatic removes it.
                if (mappingMethod != MapMethod.Manual)
                {
                    if (mappingMethod == MapMethod.Automatic)
                    {
                        if (fwiFileFormat.WizardPages.IndexOf(mvarMappingsPage) != -1)
                        {
                            fwiFileFormat.WizardPages.Remove(mvarMappingsPage);
                        }
                    }
                    else
                    {
                        // Any MapMethod value other than Manual or Automatic stops the page update
                        // with an exception.
                        throw new InvalidOperationException(ResourceStrings.Get(7916));
                    }
                }
            }
        }

        /// <summary>
        /// only the summary page is shown for database sources
        /// </summary>
        private void ArrangePagesForDatabase()
        {
            // Removing and reinserting moves the summary page to the front, making it the only
            // data page shown for database sources.
            if (fwiFileFormat.WizardPages.IndexOf(mvarSummaryPage) != -1)
            {
                fwiFileFormat.WizardPages.Remove(mvarSummaryPage);
            }
            // This condition is always true after the removal just above, so the summary page
            // always ends up first.
            if (fwiFileFormat.WizardPages.IndexOf(mvarSummaryPage) == -1)
            {
                fwiFileFormat.WizardPages.Insert(0, mvarSummaryPage);
            }
            // The layout pages and the file format page are removed. From the designer list this
            // leaves Summary, Fields, Mappings and Properties.
            if (fwiFileFormat.WizardPages.IndexOf(mvarFixedPage) != -1)
            {
                fwiFileFormat.WizardPages.Remove(mvarFixedPage);
            }
            if (fwiFileFormat.WizardPages.IndexOf(mvarDelimitedPage) != -1)
            {
                fwiFileFormat.WizardPages.Remove(mvarDelimitedPage);
            }
            if (fwiFileFormat.WizardPages.IndexOf(mvarFileFormatPage) != -1)
            {
                fwiFileFormat.WizardPages.Remove(mvarFileFormatPage);
            }
        }

        /// <summary>
        /// Runs when this button is checked and when it is unchecked. The pages change only on
        /// check, but FormatChanged can be set either way. mctrAnalyser must already exist, which
        /// holds when the change comes from SetBaseFormatObjects.
        /// </summary>
        private void rbVariableFieldDelimited_CheckedChanged(object sender, EventArgs e)
        {
            if (rbVariableFieldDelimited.Checked)
            {
                UpdatePagesForFormat();
            }

            // FormatChanged is set when the radio state disagrees with whether the stored format
            // is Delimited or CSVDelimited. Tab and pipe formats count as not delimited in this
            // comparison, even though IsVariableFieldDelimitedFormat treats them as variable.
            string strFormat = mctrAnalyser.inputs[0].format;
            bool blnDelimited = strFormat == FileEnums.Format.Delimited.ToString() || strFormat == FileEnums.Format.CSVDelimited.ToString();
            // For example, a stored CSVDelimited format with this button unchecked sets the flag.
            // Nothing here clears it, so switching back does not undo it.
            if (blnDelimited != rbVariableFieldDelimited.Checked)
            {
                mctrAnalyser.inputs[0].FormatChanged = true;
            }
        }

        /// <summary>
        /// Only reshapes the pages. FormatChanged is set only by the variable button's handler.
        /// </summary>
        private void rbFixedFieldDelimited_CheckedChanged(object sender, EventArgs e)
        {
            if (rbFixedFieldDelimited.Checked)
            {
                UpdatePagesForFormat();
            }
        }

        /// <summary>
        /// validates the page that is left
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fwiFileFormat_WizardPageChanging(object sender, WizardCancelPageChangeEventArgs e)
        {
            // Runs before every page change in either direction. Only the page pairs listed below
            // get extra checks; any other move passes once the system field check allows it.
            string strError;

            // This check runs on every exit from the fields page, Back included. It cancels when a
            // name equals a system field.
            if (e.OldPage == wpFields)
            {
                if (!ValidateRequiredFields())
                {
                    e.Cancel = true;
                }
            }

            // Invalid delimiter settings only beep. The error text is not shown.
            if (e.OldPage == wpDelimited && e.NewPage == wpFields)
            {
                if (!ucXsvField.DefinitionOK(out strError))
                {
                    e.Cancel = true;
                    System.Media.SystemSounds.Beep.Play();
                    return;
                }
            }
            else if (e.OldPage == wpFields && e.NewPage == wpMappings)
            {
                // The checks run in a fixed order (characters, leading digit, duplicates, length)
                // and stop at the first failure, so one message is shown per attempt.
                if (HasInvalidFieldNameCharacters(out strError))
                {
                    MessageBox.Show(string.Format(ResourceStrings.Get(24887), strError), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    e.Cancel = true;
                    return;
                }
                if (StartsWithNumber(out strError))
                {
                    MessageBox.Show(string.Format(ResourceStrings.Get(24581), strError), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    e.Cancel = true;
                    return;
                }
                if (HasDuplicateFieldNames(out strError))
                {
                    MessageBox.Show(string.Format(ResourceStrings.Get(25545), strError), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    e.Cancel = true;
                    return;
                }
                if (HasTooLongFieldName(out strError))
                {
                    MessageBox.Show(string.Format(ResourceStrings.Get(26921), strError, mvarMaximumFieldNameLength), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    e.Cancel = true;
                    return;
                }
                // The mappings page lists the definition's fields, so the names go into it first.
                ApplyFieldNames();
            }
            else if (e.OldPage == wpMappings && e.NewPage == wpProperties)
            {
                // The same DefintionOK check runs again when Finish is pressed.
                if (!ucMapping.DefintionOK(out strError))
                {
                    e.Cancel = true;
                    MessageBox.Show(strError, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    System.Media.SystemSounds.Beep.Play();
                    return;
                }
            }
            else if (e.OldPage == wpFields && e.NewPage == wpProperties)
            {
                // This pair occurs when the mappings page is not in the list, so Properties
                // follows Fields directly. It uses the same name checks as above, chained with
                // else-if instead of early returns.
                if (HasInvalidFieldNameCharacters(out strError))
                {
                    MessageBox.Show(string.Format(ResourceStrings.Get(24887), strError), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    e.Cancel = true;
                }
                else if (StartsWithNumber(out strError))
                {
                    MessageBox.Show(string.Format(ResourceStrings.Get(24581), strError), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    e.Cancel = true;
                }
                else if (HasDuplicateFieldNames(out strError))
                {
                    MessageBox.Show(string.Format(ResourceStrings.Get(25545), strError), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    e.Cancel = true;
                }
                else if (HasTooLongFieldName(out strError))
                {
                    MessageBox.Show(string.Format(ResourceStrings.Get(26921), strError, mvarMaximumFieldNameLength), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    e.Cancel = true;
                }

                // Field names are written into the definition on leaving the fields page, and the
                // required maps are checked after that write.
                if (!e.Cancel)
                {
                    try
                    {
                        ApplyFieldNames();
                        // On this path there is no mappings page, so this is the only map check
                        // before the properties page.
                        if (!ucMapping.UserDefintionOK(out strError))
                        {
                            e.Cancel = true;
                            MessageBox.Show(strError, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                            System.Media.SystemSounds.Beep.Play();
                        }
                    }
                    catch (Exception exc)
                    {
                        MessageDisplay.Show(ResourceStrings.Get(27540) + exc.Message);
                        // The error is shown and then rethrown, so the page change does not finish
                        // quietly.
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// opens the file in the viewer application
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lblFilePath_Click(object sender, EventArgs e)
        {
            // Opens the file in the viewer program. Process.Start throws if the program cannot be
            // started, and nothing here catches it.
            ProcessStartInfo sInfo = new ProcessStartInfo();
            // The path is quoted so spaces survive as one argument.
            sInfo.Arguments = "\"" + mvarFilePath + "\"";

            // A whitespace-only value counts as unset.
            if (!string.IsNullOrWhiteSpace(ViewerApplication))
            {
                sInfo.FileName = ViewerApplication;
            }
            else
            {
                sInfo.FileName = ResourceStrings.Get(31474);
            }
            Process.Start(sInfo);
        }

        /// <summary>
        /// Gives every row a numbered name from a resource format, counting from 1 in row order and
        /// replacing any typed names.
        /// </summary>
        private void btnNumberFields_Click(object sender, EventArgs e)
        {
            int i = 1;
            foreach (DataGridViewRow row in dgData.Rows)
            {
                row.Cells[mvarFieldNameColumn].Value = string.Format(ResourceStrings.Get(31363), i);
                i++;
            }
        }

        private void fwiFileFormat_HelpButtonClick(object sender, CancelEventArgs e)
        {
            if (!string.IsNullOrEmpty(WebHelpPage))
            {
                // The page is opened through the shell, and the handler returns without opening
                // the wizard's own help file.
                Process.Start(WebHelpPage);
                return;
            }

            string strTopic = "";
            // Topic ids are tied to page positions, not pages. Positions move when pages are
            // inserted or removed, and index 5 or more gets an empty topic.
            switch (fwiFileFormat.SelectedPageIndex)
            {
                case 0:
                    strTopic = ResourceStrings.Get(31404);
                    break;
                case 1:
                    strTopic = ResourceStrings.Get(16891);
                    break;
                case 2:
                    strTopic = ResourceStrings.Get(16768);
                    break;
                case 3:
                    strTopic = ResourceStrings.Get(16781);
                    break;
                case 4:
                    strTopic = ResourceStrings.Get(18578);
                    break;
            }
            Help.ShowHelp(this, hlpHelpProvider.HelpNamespace, HelpNavigator.TopicId, strTopic);
        }

        /// <summary>
        /// formats the columns of the summary grid
        /// </summary>
        private void FormatSummaryColumns()
        {
            // maskedColumns holds grid column indexes and uses them as table column indexes below.
            // This relies on the grid showing the table's columns in the same order.
            List<int> maskedColumns = new List<int>();
            for (int i = 0; i < dgSummary.Columns.Count; i++)
            {
                // Column types and formats come from resource strings. Columns of the second type
                // have every value replaced in a string copy of the sample, and only that copy is
                // shown.
                if (dgSummary.Columns[i].ValueType == Type.GetType(ResourceStrings.Get(20914)))
                {
                    // Matching columns only get a display format, and their values stay as read.
                    dgSummary.Columns[i].DefaultCellStyle.Format = ResourceStrings.Get(21218);
                }
                else if (dgSummary.Columns[i].ValueType == Type.GetType(ResourceStrings.Get(21150)))
                {
                    maskedColumns.Add(i);
                }
            }

            // The grid is rebound to an all-string table so the replacement value fits columns
            // whose own type could not hold it.
            if (maskedColumns.Count > 0)
            {
                // The copy keeps each column's name and order, but every column gets the single
                // type named by the resource string.
                DataTable dt = new DataTable();
                foreach (DataColumn column in mvarDataSample.Columns)
                {
                    dt.Columns.Add(column.ColumnName, Type.GetType(ResourceStrings.Get(21625)));
                }
                foreach (DataRow row in mvarDataSample.Rows)
                {
                    DataRow newRow = dt.NewRow();
                    for (int i = 0; i < mvarDataSample.Columns.Count; i++)
                    {
                        // Every value is copied as text first, then overwritten where the column
                        // is masked.
                        newRow[i] = Convert.ToString(row[i]);
                        if (maskedColumns.Contains(i))
                        {
                            newRow[i] = ResourceStrings.Get(22491);
                        }
                    }
                    dt.Rows.Add(newRow);
                }
                // Clearing DataSource first forces the grid to rebuild its columns for the new
                // table.
                dgSummary.DataSource = null;
                dgSummary.DataSource = dt;
            }
        }

        /// <summary>
        /// Having a handler stops the grid from showing its default error dialog when a cell value
        /// cannot be displayed, and the error is then dropped.
        /// </summary>
        private void dgSummary_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// Forwards straight to the mapping control.
        /// </summary>
        public void RemoveMapping(string mapName)
        {
            ucMapping.RemoveMapping(mapName);
        }

        public void AddNameMaps()
        {
            // Forwards straight to the mapping control.
            ucMapping.AddNameFields();
        }

        public void AddAddressMaps()
        {
            // Forwards straight to the mapping control.
            ucMapping.AddAddressFields();
        }

        /// <summary>
        /// Removes the parser name field options from the wizard
        /// </summary>
        public void RemoveParserFieldOptions()
        {
            // Called from SetHelpCategory for one host, and the host application can also call it
            // directly.
            fwiFileFormat.WizardPages.Remove(wpProperties);
        }

        /// <summary>
        /// These properties forward to the mapping control. The designer gives each of them a
        /// default from the resource strings.
        /// </summary>
        public string NameField
        {
            get { return ucMapping.NameField; }
            set { ucMapping.NameField = value; }
        }

        public string TitleField
        {
            get { return ucMapping.TitleField; }
            set { ucMapping.TitleField = value; }
        }

        public string ForenameField
        {
            get { return ucMapping.ForenameField; }
            set { ucMapping.ForenameField = value; }
        }

        public string SurnameField
        {
            get { return ucMapping.SurnameField; }
            set { ucMapping.SurnameField = value; }
        }

        public string AffixField
        {
            get { return ucMapping.AffixField; }
            set { ucMapping.AffixField = value; }
        }

        public string AddressFieldPrefix
        {
            get { return ucMapping.AddressFieldPrefix; }
            set { ucMapping.AddressFieldPrefix = value; }
        }

        public void ShowPickNames()
        {
            // The pick names button starts hidden in the designer, and this is the only place that
            // shows it.
            btnPickNames.Visible = true;
        }

        /// <summary>
        /// hides the mapping method selection and moves the buttons to the left
        /// </summary>
        private void HideParserOption()
        {
            cmbParserOption.Visible = false;
            // These offsets close the gap left by the hidden combo box. They mirror the designer
            // layout.
            chkHeaderRow.Left = 70;
            btnUseHeaders.Left = 247;
            btnCleanFields.Left = 343;
            btnNumberFields.Left = 439;
        }

        private void cmbParserOption_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 1 means Manual. Any other index, including -1 for no selection, takes the
            // Automatic branch.
            if (cmbParserOption.SelectedIndex == 1)
            {
                // Also writes _InputSettings, so InputSettings must be set before the combo's
                // index changes, including through the AddressMethod setter.
                _InputSettings.MapMethod = MapMethod.Manual;
                if (fwiFileFormat.WizardPages.IndexOf(mvarMappingsPage) == -1)
                {
                    // Wizard pages start as FileFormat, Delimited/Fixed, Fields, Mappings,
                    // Properties, Summary, with one of Delimited or Fixed removed, so Fields
                    // normally sits at index 2 and Mappings goes back in at 3. If index 3 already
                    // holds Fields (both layout pages present), Mappings goes in at 4 so it still
                    // follows Fields. This assumes at least four pages remain; fewer would make
                    // the indexer throw.
                    if (fwiFileFormat.WizardPages[3] != mvarFieldsPage)
                    {
                        fwiFileFormat.WizardPages.Insert(3, mvarMappingsPage);
                        return;
                    }
                    fwiFileFormat.WizardPages.Insert(4, mvarMappingsPage);
                    return;
                }
            }
            else
            {
                // Automatic removes the mappings page, so the fields page leads straight to the
                // page after it.
                _InputSettings.MapMethod = MapMethod.Automatic;
                if (fwiFileFormat.WizardPages.IndexOf(mvarMappingsPage) != -1)
                {
                    fwiFileFormat.WizardPages.Remove(mvarMappingsPage);
                }
            }
        }

        /// <summary>
        /// sets the encoding on the definition and reloads the sample
        /// </summary>
        /// <param name="enc"></param>
        private void ApplyEncoding(Encoding enc)
        {
            // Only the sample grid is reloaded. mvarDataSample and the summary grid keep the
            // sample read with the old encoding.
            mctrAnalyser.inputs[0].Encoding = enc;
            // A sample fraction of 1 means the reload after an encoding change reads from the full
            // fraction, not a partial one.
            mctrAnalyser.inputs[0].SampleFraction = 1f;
            LoadSample(mctrAnalyser.inputs[0]);
        }

        /// <summary>
        /// Called through the selector's Changed delegate, which the constructor sets.
        /// </summary>
        public void CodingChanged(System.Text.EncodingInfo newCoding)
        {
            // The code page comes from an EncodingInfo the selector supplies, so GetEncoding is
            // expected to accept it.
            Encoding enc = Encoding.GetEncoding(newCoding.CodePage);
            ApplyEncoding(enc);
        }

        /// <summary>
        /// The cancel parameter is passed by value, so setting it inside the catch never reaches
        /// the caller. An unknown code page is only detected here, not rejected.
        /// </summary>
        public void CodingChanging(int newCodepage , bool cancel)
        {
            try
            {
                Encoding.GetEncoding(newCodepage);
            }
            catch
            {
                cancel = true;
            }
        }

        /// <summary>
        /// tests for invalid characters
        /// </summary>
        /// <param name="strValue"></param>
        private bool ContainsInvalidCharacter(string strValue)
        {
            // Each character is looked up in the 69-entry list with an exact comparison, so
            // accented letters, tabs and underscores count as invalid. An empty string has no
            // invalid character.
            for (int i = 0; i < strValue.Length; i++)
            {
                if (mvarAllValidChars.IndexOf(strValue[i]) == -1)
                {
                    return true;
                }
            }
            return false;
        }

        private void dgSample_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Null values are not tested, and DBNull converts to an empty string, which passes.
            if (e.Value != null)
            {
                string strValue = Convert.ToString(e.Value);
                if (ContainsInvalidCharacter(strValue))
                {
                    // Cells with any character outside mvarAllValidChars are highlighted. The same
                    // test drives next/previous invalid navigation.
                    e.CellStyle.ForeColor = System.Drawing.Color.Black;
                    e.CellStyle.BackColor = mvarOcuppationColor;
                }
            }
        }

        /// <summary>
        /// moves to the next row holding invalid characters
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNextInvalid_Click(object sender, EventArgs e)
        {
            // Starts at row 1 when no cell is current, so row 0 is never searched on a first
            // press. Otherwise the search starts just after the current row and stops at the first
            // row holding a flagged value.
            int rowIndex = 1;
            if (dgSample.CurrentCell != null)
            {
                rowIndex = dgSample.CurrentCell.RowIndex + 1;
            }
            // When no later row holds a flagged value, nothing moves and the current cell stays
            // put.
            for (; rowIndex < dgSample.Rows.Count; rowIndex++)
            {
                // Cells are scanned left to right, so the first flagged cell of a row becomes
                // current. Because the search starts on the next row, any later flagged cells in
                // the current row are passed over.
                DataGridViewRow row = dgSample.Rows[rowIndex];
                for (int i = 0; i < row.Cells.Count; i++)
                {
                    if (ContainsInvalidCharacter(Convert.ToString(row.Cells[i].EditedFormattedValue)))
                    {
                        dgSample.FirstDisplayedScrollingRowIndex = rowIndex;
                        dgSample.CurrentCell = row.Cells[i];
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// moves to the previous row holding invalid characters
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPreviousInvalid_Click(object sender, EventArgs e)
        {
            // Starts at Count - 2 when no cell is current, which skips the last row. If the grid
            // has no rows this is -2 and the loop does not run.
            int rowIndex = dgSample.Rows.Count - 2;
            // With the current cell in row 0 this is -1, and the loop does not run.
            if (dgSample.CurrentCell != null)
            {
                rowIndex = dgSample.CurrentCell.RowIndex - 1;
            }
            for (; rowIndex >= 0; rowIndex--)
            {
                DataGridViewRow row = dgSample.Rows[rowIndex];
                for (int i = 0; i < row.Cells.Count; i++)
                {
                    if (ContainsInvalidCharacter(Convert.ToString(row.Cells[i].EditedFormattedValue)))
                    {
                        dgSample.FirstDisplayedScrollingRowIndex = rowIndex;
                        dgSample.CurrentCell = row.Cells[i];
                        return;
                    }
                }
            }
        }

        private void FrmFileFormatWizard_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Releases the reader held by the navigator and the resources held by the other
            // controls when the form closes.
            cysalinNavigator1.CloseReader();
            ucFixedField.CloseReader();
            ucMapping.CloseReader();
        }

        /// <summary>
        /// Forwards to the options control.
        /// </summary>
        public bool ForceNameOption
        {
            get { return ucOptionsTemplate.ForceNameOption; }
            set { ucOptionsTemplate.ForceNameOption = value; }
        }

        /// <summary>
        /// components is never assigned in InitializeComponent, so the null check skips it, and the
        /// child controls are disposed by the base class.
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

        /// <summary>
        /// Builds every control and page. The pages are added in the order FileFormat, Delimited,
        /// Fixed, Fields, Mappings, Properties, Summary, which the page rearranging and the
        /// index-based code start from. Most names, texts and fonts come from resource strings, and
        /// the event handlers are attached here, before the constructor sets the values that can
        /// raise them.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle8 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle9 = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmFileFormatWizard));
            this.fwiFileFormat = new Wizard();
            this.wpFileFormat = new WizardPage();
            this.dgSample = new DataGridViewX();
            this.splFileFormat = new ExpandableSplitter();
            this.gpFileFormat = new GroupPanel();
            this.btnPreviousInvalid = new ButtonX();
            this.btnNextInvalid = new ButtonX();
            this.ucSelectPage = new ucEncodingSelector();
            this.lblFilePath = new LabelX();
            this.rbFixedFieldDelimited = new CheckBoxX();
            this.rbVariableFieldDelimited = new CheckBoxX();
            this.wpDelimited = new WizardPage();
            this.ucXsvField = new ucXsvFieldDelimited();
            this.wpFixedFixed = new WizardPage();
            this.ucFixedField = new ucFixedFieldDelimited();
            this.wpFields = new WizardPage();
            this.dgData = new DataGridViewX();
            this.splFields = new ExpandableSplitter();
            this.gpThis = new GroupPanel();
            this.cmbParserOption = new ComboBoxEx();
            this.ciAutomatic = new ComboItem();
            this.ciManual = new ComboItem();
            this.btnUseHeaders = new ButtonX();
            this.btnPickNames = new ButtonX();
            this.btnNumberFields = new ButtonX();
            this.btnCleanFields = new ButtonX();
            this.cysalinNavigator1 = new CYSALINNavigator();
            this.chkHeaderRow = new CheckBoxX();
            this.lblFields = new LabelX();
            this.wpMappings = new WizardPage();
            this.ucMapping = new ucMappings();
            this.wpProperties = new WizardPage();
            this.ucOptionsTemplate = new ucParserNameFieldOptions();
            this.wpSummary = new WizardPage();
            this.dgSummary = new DataGridViewX();
            this.hlpHelpProvider = new HelpProvider();
            this.fwiFileFormat.SuspendLayout();
            this.wpFileFormat.SuspendLayout();
            ((ISupportInitialize)(this.dgSample)).BeginInit();
            this.gpFileFormat.SuspendLayout();
            this.wpDelimited.SuspendLayout();
            this.wpFixedFixed.SuspendLayout();
            this.wpFields.SuspendLayout();
            ((ISupportInitialize)(this.dgData)).BeginInit();
            this.gpThis.SuspendLayout();
            this.wpMappings.SuspendLayout();
            this.wpProperties.SuspendLayout();
            this.wpSummary.SuspendLayout();
            ((ISupportInitialize)(this.dgSummary)).BeginInit();
            this.SuspendLayout();
            // 
            // fwiFileFormat
            // 
            this.fwiFileFormat.BackButtonText = ResourceStrings.Get(23275);
            this.fwiFileFormat.Cursor = Cursors.Default;
            this.fwiFileFormat.Dock = DockStyle.Fill;
            this.fwiFileFormat.FinishButtonTabIndex = 3;
            this.fwiFileFormat.FooterStyle.BackColor = SystemColors.Control;
            this.fwiFileFormat.FooterStyle.BackColorGradientAngle = 90;
            this.fwiFileFormat.FooterStyle.BorderBottomWidth = 1;
            this.fwiFileFormat.FooterStyle.BorderColor = SystemColors.Control;
            this.fwiFileFormat.FooterStyle.BorderLeftWidth = 1;
            this.fwiFileFormat.FooterStyle.BorderRightWidth = 1;
            this.fwiFileFormat.FooterStyle.BorderTop = eStyleBorderType.Etched;
            this.fwiFileFormat.FooterStyle.BorderTopColor = SystemColors.Control;
            this.fwiFileFormat.FooterStyle.BorderTopWidth = 1;
            this.fwiFileFormat.FooterStyle.CornerType = eCornerType.Square;
            this.fwiFileFormat.FooterStyle.TextAlignment = eStyleTextAlignment.Center;
            this.fwiFileFormat.FooterStyle.TextColorSchemePart = eColorSchemePart.PanelText;
            this.fwiFileFormat.FormAcceptButton = eWizardFormAcceptButton.FinishAndNext;
            this.fwiFileFormat.HeaderCaptionFont = new Font(ResourceStrings.Get(23186), 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.fwiFileFormat.HeaderDescriptionFont = new Font(ResourceStrings.Get(23186), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.fwiFileFormat.HeaderDescriptionIndent = 16;
            this.fwiFileFormat.HeaderStyle.BackColor = Color.FromArgb(255, 255, 255);
            this.fwiFileFormat.HeaderStyle.BackColorGradientAngle = 90;
            this.fwiFileFormat.HeaderStyle.BorderBottom = eStyleBorderType.Etched;
            this.fwiFileFormat.HeaderStyle.BorderBottomWidth = 1;
            this.fwiFileFormat.HeaderStyle.BorderColor = SystemColors.Control;
            this.fwiFileFormat.HeaderStyle.BorderLeftWidth = 1;
            this.fwiFileFormat.HeaderStyle.BorderRightWidth = 1;
            this.fwiFileFormat.HeaderStyle.BorderTopWidth = 1;
            this.fwiFileFormat.HeaderStyle.CornerType = eCornerType.Square;
            this.fwiFileFormat.HeaderStyle.TextAlignment = eStyleTextAlignment.Center;
            this.fwiFileFormat.HeaderStyle.TextColorSchemePart = eColorSchemePart.PanelText;
            this.hlpHelpProvider.SetHelpKeyword(this.fwiFileFormat, ResourceStrings.Get(23215));
            this.hlpHelpProvider.SetHelpNavigator(this.fwiFileFormat, HelpNavigator.TopicId);
            this.fwiFileFormat.LicenseKey = ResourceStrings.Get(41393);
            this.fwiFileFormat.Location = new Point(0, 0);
            this.fwiFileFormat.Name = ResourceStrings.Get(42486);
            this.hlpHelpProvider.SetShowHelp(this.fwiFileFormat, false);
            this.fwiFileFormat.Size = new Size(592, 511);
            this.fwiFileFormat.TabIndex = 0;
            this.fwiFileFormat.WizardPages.AddRange(new WizardPage[] {
                this.wpFileFormat,
                this.wpDelimited,
                this.wpFixedFixed,
                this.wpFields,
                this.wpMappings,
                this.wpProperties,
                this.wpSummary});
            this.fwiFileFormat.FinishButtonClick += new CancelEventHandler(this.fwiFileFormat_FinishButtonClick);
            this.fwiFileFormat.HelpButtonClick += new CancelEventHandler(this.fwiFileFormat_HelpButtonClick);
            this.fwiFileFormat.WizardPageChanging += new WizardCancelPageChangeEventHandler(this.fwiFileFormat_WizardPageChanging);
            // 
            // wpFileFormat
            // 
            this.wpFileFormat.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.wpFileFormat.AntiAlias = false;
            this.wpFileFormat.Controls.Add(this.dgSample);
            this.wpFileFormat.Controls.Add(this.splFileFormat);
            this.wpFileFormat.Controls.Add(this.gpFileFormat);
            this.wpFileFormat.InteriorPage = false;
            this.wpFileFormat.Location = new Point(0, 0);
            this.wpFileFormat.Name = ResourceStrings.Get(42387);
            this.wpFileFormat.PageDescription = ResourceStrings.Get(43876);
            this.wpFileFormat.PageTitle = ResourceStrings.Get(43799);
            this.wpFileFormat.Size = new Size(592, 465);
            this.wpFileFormat.Style.CornerType = eCornerType.Square;
            this.wpFileFormat.StyleMouseDown.CornerType = eCornerType.Square;
            this.wpFileFormat.StyleMouseOver.CornerType = eCornerType.Square;
            this.wpFileFormat.TabIndex = 7;
            // 
            // dgSample
            // 
            this.dgSample.AllowUserToAddRows = false;
            this.dgSample.AllowUserToDeleteRows = false;
            this.dgSample.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font(ResourceStrings.Get(23186), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.dgSample.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgSample.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Window;
            dataGridViewCellStyle2.Font = new Font(ResourceStrings.Get(23186), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            this.dgSample.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgSample.Dock = DockStyle.Fill;
            this.dgSample.EnableHeadersVisualStyles = false;
            this.dgSample.GridColor = Color.FromArgb(208, 215, 229);
            this.dgSample.Location = new Point(0, 152);
            this.dgSample.Name = ResourceStrings.Get(43754);
            this.dgSample.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = SystemColors.Control;
            dataGridViewCellStyle3.Font = new Font(ResourceStrings.Get(23186), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.ControlText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            this.dgSample.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgSample.Size = new Size(592, 313);
            this.dgSample.TabIndex = 6;
            this.dgSample.CellPainting += new DataGridViewCellPaintingEventHandler(this.dgSample_CellPainting);
            // 
            // splFileFormat
            // 
            this.splFileFormat.BackColor2 = Color.FromArgb(101, 147, 207);
            this.splFileFormat.BackColor2SchemePart = eColorSchemePart.PanelBorder;
            this.splFileFormat.BackColorSchemePart = eColorSchemePart.PanelBackground;
            this.splFileFormat.Dock = DockStyle.Top;
            this.splFileFormat.Expandable = false;
            this.splFileFormat.ExpandFillColor = Color.FromArgb(101, 147, 207);
            this.splFileFormat.ExpandFillColorSchemePart = eColorSchemePart.PanelBorder;
            this.splFileFormat.ExpandLineColor = Color.FromArgb(0, 0, 0);
            this.splFileFormat.ExpandLineColorSchemePart = eColorSchemePart.ItemText;
            this.splFileFormat.GripDarkColor = Color.FromArgb(0, 0, 0);
            this.splFileFormat.GripDarkColorSchemePart = eColorSchemePart.ItemText;
            this.splFileFormat.GripLightColor = Color.FromArgb(227, 239, 255);
            this.splFileFormat.GripLightColorSchemePart = eColorSchemePart.BarBackground;
            this.splFileFormat.HotBackColor = Color.FromArgb(252, 151, 61);
            this.splFileFormat.HotBackColor2 = Color.FromArgb(255, 184, 94);
            this.splFileFormat.HotBackColor2SchemePart = eColorSchemePart.ItemPressedBackground2;
            this.splFileFormat.HotBackColorSchemePart = eColorSchemePart.ItemPressedBackground;
            this.splFileFormat.HotExpandFillColor = Color.FromArgb(101, 147, 207);
            this.splFileFormat.HotExpandFillColorSchemePart = eColorSchemePart.PanelBorder;
            this.splFileFormat.HotExpandLineColor = Color.FromArgb(0, 0, 0);
            this.splFileFormat.HotExpandLineColorSchemePart = eColorSchemePart.ItemText;
            this.splFileFormat.HotGripDarkColor = Color.FromArgb(101, 147, 207);
            this.splFileFormat.HotGripDarkColorSchemePart = eColorSchemePart.PanelBorder;
            this.splFileFormat.HotGripLightColor = Color.FromArgb(227, 239, 255);
            this.splFileFormat.HotGripLightColorSchemePart = eColorSchemePart.BarBackground;
            this.splFileFormat.Location = new Point(0, 146);
            this.splFileFormat.Name = ResourceStrings.Get(43705);
            this.splFileFormat.Size = new Size(592, 6);
            this.splFileFormat.Style = eSplitterStyle.Office2007;
            this.splFileFormat.TabIndex = 5;
            this.splFileFormat.TabStop = false;
            this.splFileFormat.Visible = false;
            // 
            // gpFileFormat
            // 
            this.gpFileFormat.CanvasColor = SystemColors.Control;
            this.gpFileFormat.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            this.gpFileFormat.Controls.Add(this.btnPreviousInvalid);
            this.gpFileFormat.Controls.Add(this.btnNextInvalid);
            this.gpFileFormat.Controls.Add(this.ucSelectPage);
            this.gpFileFormat.Controls.Add(this.lblFilePath);
            this.gpFileFormat.Controls.Add(this.rbFixedFieldDelimited);
            this.gpFileFormat.Controls.Add(this.rbVariableFieldDelimited);
            this.gpFileFormat.DisabledBackColor = Color.Empty;
            this.gpFileFormat.Dock = DockStyle.Top;
            this.gpFileFormat.Location = new Point(0, 0);
            this.gpFileFormat.Name = ResourceStrings.Get(43632);
            this.gpFileFormat.Size = new Size(592, 146);
            this.gpFileFormat.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            this.gpFileFormat.Style.BackColorGradientAngle = 90;
            this.gpFileFormat.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
            this.gpFileFormat.Style.BorderBottom = eStyleBorderType.Solid;
            this.gpFileFormat.Style.BorderBottomWidth = 1;
            this.gpFileFormat.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
            this.gpFileFormat.Style.BorderLeft = eStyleBorderType.Solid;
            this.gpFileFormat.Style.BorderLeftWidth = 1;
            this.gpFileFormat.Style.BorderRight = eStyleBorderType.Solid;
            this.gpFileFormat.Style.BorderRightWidth = 1;
            this.gpFileFormat.Style.BorderTop = eStyleBorderType.Solid;
            this.gpFileFormat.Style.BorderTopWidth = 1;
            this.gpFileFormat.Style.CornerDiameter = 4;
            this.gpFileFormat.Style.CornerType = eCornerType.Rounded;
            this.gpFileFormat.Style.TextAlignment = eStyleTextAlignment.Center;
            this.gpFileFormat.Style.TextColorSchemePart = eColorSchemePart.PanelText;
            this.gpFileFormat.Style.TextLineAlignment = eStyleTextAlignment.Near;
            this.gpFileFormat.StyleMouseDown.CornerType = eCornerType.Square;
            this.gpFileFormat.StyleMouseOver.CornerType = eCornerType.Square;
            this.gpFileFormat.TabIndex = 4;
            this.gpFileFormat.Text = ResourceStrings.Get(43528);
            // 
            // btnPreviousInvalid
            // 
            this.btnPreviousInvalid.AccessibleRole = AccessibleRole.PushButton;
            this.btnPreviousInvalid.ColorTable = eButtonColor.OrangeWithBackground;
            this.btnPreviousInvalid.Location = new Point(551, 33);
            this.btnPreviousInvalid.Name = ResourceStrings.Get(44270);
            this.btnPreviousInvalid.Size = new Size(26, 23);
            this.btnPreviousInvalid.Style = eDotNetBarStyle.StyleManagerControlled;
            this.btnPreviousInvalid.TabIndex = 8;
            this.btnPreviousInvalid.Text = ResourceStrings.Get(44167);
            this.btnPreviousInvalid.Tooltip = ResourceStrings.Get(45215);
            this.btnPreviousInvalid.Click += new EventHandler(this.btnPreviousInvalid_Click);
            // 
            // btnNextInvalid
            // 
            this.btnNextInvalid.AccessibleRole = AccessibleRole.PushButton;
            this.btnNextInvalid.ColorTable = eButtonColor.OrangeWithBackground;
            this.btnNextInvalid.Location = new Point(519, 33);
            this.btnNextInvalid.Name = ResourceStrings.Get(45173);
            this.btnNextInvalid.Size = new Size(26, 23);
            this.btnNextInvalid.Style = eDotNetBarStyle.StyleManagerControlled;
            this.btnNextInvalid.TabIndex = 7;
            this.btnNextInvalid.Text = ResourceStrings.Get(45061);
            this.btnNextInvalid.Tooltip = ResourceStrings.Get(45072);
            this.btnNextInvalid.Click += new EventHandler(this.btnNextInvalid_Click);
            // 
            // ucSelectPage
            // 
            this.ucSelectPage.BackColor = Color.Transparent;
            this.ucSelectPage.Changed = null;
            this.ucSelectPage.Changing = null;
            this.ucSelectPage.Location = new Point(64, 30);
            this.ucSelectPage.Name = ResourceStrings.Get(46026);
            this.ucSelectPage.Size = new Size(450, 26);
            this.ucSelectPage.TabIndex = 6;
            // 
            // lblFilePath
            // 
            this.lblFilePath.BackColor = Color.FromArgb(255, 255, 192);
            this.lblFilePath.BackgroundStyle.CornerType = eCornerType.Square;
            this.lblFilePath.Dock = DockStyle.Top;
            this.lblFilePath.Location = new Point(0, 0);
            this.lblFilePath.Name = ResourceStrings.Get(47097);
            this.lblFilePath.Size = new Size(586, 23);
            this.lblFilePath.TabIndex = 4;
            this.lblFilePath.Text = ResourceStrings.Get(48223);
            this.lblFilePath.TextAlignment = StringAlignment.Center;
            this.lblFilePath.Click += new EventHandler(this.lblFilePath_Click);
            // 
            // rbFixedFieldDelimited
            // 
            this.rbFixedFieldDelimited.BackColor = Color.Transparent;
            this.rbFixedFieldDelimited.BackgroundStyle.CornerType = eCornerType.Square;
            this.rbFixedFieldDelimited.CheckBoxStyle = eCheckBoxStyle.RadioButton;
            this.rbFixedFieldDelimited.Location = new Point(64, 89);
            this.rbFixedFieldDelimited.Name = ResourceStrings.Get(48188);
            this.rbFixedFieldDelimited.Size = new Size(361, 23);
            this.rbFixedFieldDelimited.Style = eDotNetBarStyle.StyleManagerControlled;
            this.rbFixedFieldDelimited.TabIndex = 3;
            this.rbFixedFieldDelimited.Text = ResourceStrings.Get(49040);
            this.rbFixedFieldDelimited.CheckedChanged += new EventHandler(this.rbFixedFieldDelimited_CheckedChanged);
            // 
            // rbVariableFieldDelimited
            // 
            this.rbVariableFieldDelimited.BackColor = Color.Transparent;
            this.rbVariableFieldDelimited.BackgroundStyle.CornerType = eCornerType.Square;
            this.rbVariableFieldDelimited.CheckBoxStyle = eCheckBoxStyle.RadioButton;
            this.rbVariableFieldDelimited.Location = new Point(64, 60);
            this.rbVariableFieldDelimited.Name = ResourceStrings.Get(48976);
            this.rbVariableFieldDelimited.Size = new Size(361, 23);
            this.rbVariableFieldDelimited.Style = eDotNetBarStyle.StyleManagerControlled;
            this.rbVariableFieldDelimited.TabIndex = 2;
            this.rbVariableFieldDelimited.TabStop = false;
            this.rbVariableFieldDelimited.Text = ResourceStrings.Get(48996);
            this.rbVariableFieldDelimited.CheckedChanged += new EventHandler(this.rbVariableFieldDelimited_CheckedChanged);
            // 
            // wpDelimited
            // 
            this.wpDelimited.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.wpDelimited.AntiAlias = false;
            this.wpDelimited.Controls.Add(this.ucXsvField);
            this.wpDelimited.InteriorPage = false;
            this.wpDelimited.Location = new Point(0, 0);
            this.wpDelimited.Name = ResourceStrings.Get(48933);
            this.wpDelimited.PageDescription = ResourceStrings.Get(43876);
            this.wpDelimited.PageTitle = ResourceStrings.Get(43799);
            this.wpDelimited.Size = new Size(592, 465);
            this.wpDelimited.Style.CornerType = eCornerType.Square;
            this.wpDelimited.StyleMouseDown.CornerType = eCornerType.Square;
            this.wpDelimited.StyleMouseOver.CornerType = eCornerType.Square;
            this.wpDelimited.TabIndex = 8;
            this.wpDelimited.BeforePageDisplayed += new WizardCancelPageChangeEventHandler(this.wpDelimited_BeforePageDisplayed);
            // 
            // ucXsvField
            // 
            this.ucXsvField.Dock = DockStyle.Fill;
            this.ucXsvField.Location = new Point(0, 0);
            this.ucXsvField.Margin = new System.Windows.Forms.Padding(4);
            this.ucXsvField.Name = ResourceStrings.Get(48814);
            this.ucXsvField.SampleSize = 20;
            this.ucXsvField.Size = new Size(592, 465);
            this.ucXsvField.TabIndex = 0;
            // 
            // wpFixedFixed
            // 
            this.wpFixedFixed.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.wpFixedFixed.AntiAlias = false;
            this.wpFixedFixed.Controls.Add(this.ucFixedField);
            this.hlpHelpProvider.SetHelpKeyword(this.wpFixedFixed, ResourceStrings.Get(33678));
            this.wpFixedFixed.InteriorPage = false;
            this.wpFixedFixed.Location = new Point(0, 0);
            this.wpFixedFixed.Name = ResourceStrings.Get(33706);
            this.wpFixedFixed.PageDescription = ResourceStrings.Get(43876);
            this.wpFixedFixed.PageTitle = ResourceStrings.Get(43799);
            this.hlpHelpProvider.SetShowHelp(this.wpFixedFixed, true);
            this.wpFixedFixed.Size = new Size(592, 465);
            this.wpFixedFixed.Style.CornerType = eCornerType.Square;
            this.wpFixedFixed.StyleMouseDown.CornerType = eCornerType.Square;
            this.wpFixedFixed.StyleMouseOver.CornerType = eCornerType.Square;
            this.wpFixedFixed.TabIndex = 9;
            this.wpFixedFixed.BeforePageDisplayed += new WizardCancelPageChangeEventHandler(this.wpFixedFixed_BeforePageDisplayed);
            // 
            // ucFixedField
            // 
            this.ucFixedField.Dock = DockStyle.Fill;
            this.ucFixedField.Location = new Point(0, 0);
            this.ucFixedField.Margin = new System.Windows.Forms.Padding(4);
            this.ucFixedField.Name = ResourceStrings.Get(34543);
            this.ucFixedField.Size = new Size(592, 465);
            this.ucFixedField.TabIndex = 0;
            // 
            // wpFields
            // 
            this.wpFields.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.wpFields.AntiAlias = false;
            this.wpFields.Controls.Add(this.dgData);
            this.wpFields.Controls.Add(this.splFields);
            this.wpFields.Controls.Add(this.gpThis);
            this.wpFields.InteriorPage = false;
            this.wpFields.Location = new Point(0, 0);
            this.wpFields.Name = ResourceStrings.Get(36344);
            this.wpFields.PageDescription = ResourceStrings.Get(43876);
            this.wpFields.PageTitle = ResourceStrings.Get(43799);
            this.wpFields.Size = new Size(592, 465);
            this.wpFields.Style.CornerType = eCornerType.Square;
            this.wpFields.StyleMouseDown.CornerType = eCornerType.Square;
            this.wpFields.StyleMouseOver.CornerType = eCornerType.Square;
            this.wpFields.TabIndex = 10;
            this.wpFields.BeforePageDisplayed += new WizardCancelPageChangeEventHandler(this.wpFields_BeforePageDisplayed);
            // 
            // dgData
            // 
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = SystemColors.Control;
            dataGridViewCellStyle4.Font = new Font(ResourceStrings.Get(23186), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle4.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = SystemColors.ControlText;
            dataGridViewCellStyle4.WrapMode = DataGridViewTriState.True;
            this.dgData.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = SystemColors.Window;
            dataGridViewCellStyle5.Font = new Font(ResourceStrings.Get(23186), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle5.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = SystemColors.ControlText;
            dataGridViewCellStyle5.WrapMode = DataGridViewTriState.False;
            this.dgData.DefaultCellStyle = dataGridViewCellStyle5;
            this.dgData.Dock = DockStyle.Fill;
            this.dgData.EnableHeadersVisualStyles = false;
            this.dgData.GridColor = Color.FromArgb(208, 215, 229);
            this.dgData.Location = new Point(0, 136);
            this.dgData.Name = ResourceStrings.Get(36139);
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = SystemColors.Control;
            dataGridViewCellStyle6.Font = new Font(ResourceStrings.Get(23186), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle6.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle6.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = SystemColors.ControlText;
            dataGridViewCellStyle6.WrapMode = DataGridViewTriState.True;
            this.dgData.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
            this.dgData.Size = new Size(592, 329);
            this.dgData.TabIndex = 2;
            this.dgData.KeyDown += new KeyEventHandler(this.dgData_KeyDown);
            // 
            // splFields
            // 
            this.splFields.BackColor2 = Color.FromArgb(101, 147, 207);
            this.splFields.BackColor2SchemePart = eColorSchemePart.PanelBorder;
            this.splFields.BackColorSchemePart = eColorSchemePart.PanelBackground;
            this.splFields.Dock = DockStyle.Top;
            this.splFields.Expandable = false;
            this.splFields.ExpandFillColor = Color.FromArgb(101, 147, 207);
            this.splFields.ExpandFillColorSchemePart = eColorSchemePart.PanelBorder;
            this.splFields.ExpandLineColor = Color.FromArgb(0, 0, 0);
            this.splFields.ExpandLineColorSchemePart = eColorSchemePart.ItemText;
            this.splFields.GripDarkColor = Color.FromArgb(0, 0, 0);
            this.splFields.GripDarkColorSchemePart = eColorSchemePart.ItemText;
            this.splFields.GripLightColor = Color.FromArgb(227, 239, 255);
            this.splFields.GripLightColorSchemePart = eColorSchemePart.BarBackground;
            this.splFields.HotBackColor = Color.FromArgb(252, 151, 61);
            this.splFields.HotBackColor2 = Color.FromArgb(255, 184, 94);
            this.splFields.HotBackColor2SchemePart = eColorSchemePart.ItemPressedBackground2;
            this.splFields.HotBackColorSchemePart = eColorSchemePart.ItemPressedBackground;
            this.splFields.HotExpandFillColor = Color.FromArgb(101, 147, 207);
            this.splFields.HotExpandFillColorSchemePart = eColorSchemePart.PanelBorder;
            this.splFields.HotExpandLineColor = Color.FromArgb(0, 0, 0);
            this.splFields.HotExpandLineColorSchemePart = eColorSchemePart.ItemText;
            this.splFields.HotGripDarkColor = Color.FromArgb(101, 147, 207);
            this.splFields.HotGripDarkColorSchemePart = eColorSchemePart.PanelBorder;
            this.splFields.HotGripLightColor = Color.FromArgb(227, 239, 255);
            this.splFields.HotGripLightColorSchemePart = eColorSchemePart.BarBackground;
            this.splFields.Location = new Point(0, 130);
            this.splFields.Name = ResourceStrings.Get(37322);
            this.splFields.Size = new Size(592, 6);
            this.splFields.Style = eSplitterStyle.Office2007;
            this.splFields.TabIndex = 1;
            this.splFields.TabStop = false;
            this.splFields.Visible = false;
            // 
            // gpThis
            // 
            this.gpThis.CanvasColor = SystemColors.Control;
            this.gpThis.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            this.gpThis.Controls.Add(this.cmbParserOption);
            this.gpThis.Controls.Add(this.btnUseHeaders);
            this.gpThis.Controls.Add(this.btnPickNames);
            this.gpThis.Controls.Add(this.btnNumberFields);
            this.gpThis.Controls.Add(this.btnCleanFields);
            this.gpThis.Controls.Add(this.cysalinNavigator1);
            this.gpThis.Controls.Add(this.chkHeaderRow);
            this.gpThis.Controls.Add(this.lblFields);
            this.gpThis.DisabledBackColor = Color.Empty;
            this.gpThis.Dock = DockStyle.Top;
            this.gpThis.Location = new Point(0, 0);
            this.gpThis.Name = ResourceStrings.Get(37562);
            this.gpThis.Size = new Size(592, 130);
            this.gpThis.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            this.gpThis.Style.BackColorGradientAngle = 90;
            this.gpThis.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
            this.gpThis.Style.BorderBottom = eStyleBorderType.Solid;
            this.gpThis.Style.BorderBottomWidth = 1;
            this.gpThis.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
            this.gpThis.Style.BorderLeft = eStyleBorderType.Solid;
            this.gpThis.Style.BorderLeftWidth = 1;
            this.gpThis.Style.BorderRight = eStyleBorderType.Solid;
            this.gpThis.Style.BorderRightWidth = 1;
            this.gpThis.Style.BorderTop = eStyleBorderType.Solid;
            this.gpThis.Style.BorderTopWidth = 1;
            this.gpThis.Style.CornerDiameter = 4;
            this.gpThis.Style.CornerType = eCornerType.Rounded;
            this.gpThis.Style.TextAlignment = eStyleTextAlignment.Center;
            this.gpThis.Style.TextColorSchemePart = eColorSchemePart.PanelText;
            this.gpThis.Style.TextLineAlignment = eStyleTextAlignment.Near;
            this.gpThis.StyleMouseDown.CornerType = eCornerType.Square;
            this.gpThis.StyleMouseOver.CornerType = eCornerType.Square;
            this.gpThis.TabIndex = 0;
            this.gpThis.Text = ResourceStrings.Get(37475);
            // 
            // cmbParserOption
            // 
            this.cmbParserOption.DisplayMember = ResourceStrings.Get(37495);
            this.cmbParserOption.DrawMode = DrawMode.OwnerDrawFixed;
            this.cmbParserOption.FormattingEnabled = true;
            this.cmbParserOption.ItemHeight = 14;
            this.cmbParserOption.Items.AddRange(new object[] {
                this.ciAutomatic,
                this.ciManual});
            this.cmbParserOption.Location = new Point(419, 83);
            this.cmbParserOption.Name = ResourceStrings.Get(38596);
            this.cmbParserOption.Size = new Size(121, 20);
            this.cmbParserOption.Style = eDotNetBarStyle.StyleManagerControlled;
            this.cmbParserOption.TabIndex = 9;
            this.cmbParserOption.SelectedIndexChanged += new EventHandler(this.cmbParserOption_SelectedIndexChanged);
            // 
            // ciAutomatic
            // 
            this.ciAutomatic.Text = ResourceStrings.Get(38537);
            // 
            // ciManual
            // 
            this.ciManual.Text = ResourceStrings.Get(38544);
            // 
            // btnUseHeaders
            // 
            this.btnUseHeaders.AccessibleRole = AccessibleRole.PushButton;
            this.btnUseHeaders.ColorTable = eButtonColor.OrangeWithBackground;
            this.btnUseHeaders.Location = new Point(162, 83);
            this.btnUseHeaders.Name = ResourceStrings.Get(57539);
            this.btnUseHeaders.Size = new Size(75, 23);
            this.btnUseHeaders.Style = eDotNetBarStyle.StyleManagerControlled;
            this.btnUseHeaders.TabIndex = 3;
            this.btnUseHeaders.Text = ResourceStrings.Get(57498);
            this.btnUseHeaders.Click += new EventHandler(this.btnUseHeaders_Click);
            // 
            // btnPickNames
            // 
            this.btnPickNames.AccessibleRole = AccessibleRole.PushButton;
            this.btnPickNames.ColorTable = eButtonColor.OrangeWithBackground;
            this.btnPickNames.Location = new Point(440, 38);
            this.btnPickNames.Name = ResourceStrings.Get(57530);
            this.btnPickNames.Size = new Size(75, 23);
            this.btnPickNames.Style = eDotNetBarStyle.StyleManagerControlled;
            this.btnPickNames.TabIndex = 8;
            this.btnPickNames.Text = ResourceStrings.Get(57371);
            this.btnPickNames.Visible = false;
            this.btnPickNames.Click += new EventHandler(this.btnPickNames_Click);
            // 
            // btnNumberFields
            // 
            this.btnNumberFields.AccessibleRole = AccessibleRole.PushButton;
            this.btnNumberFields.ColorTable = eButtonColor.OrangeWithBackground;
            this.btnNumberFields.Location = new Point(334, 83);
            this.btnNumberFields.Name = ResourceStrings.Get(58325);
            this.btnNumberFields.Size = new Size(75, 23);
            this.btnNumberFields.Style = eDotNetBarStyle.StyleManagerControlled;
            this.btnNumberFields.TabIndex = 7;
            this.btnNumberFields.Text = ResourceStrings.Get(58254);
            this.btnNumberFields.Click += new EventHandler(this.btnNumberFields_Click);
            // 
            // btnCleanFields
            // 
            this.btnCleanFields.AccessibleRole = AccessibleRole.PushButton;
            this.btnCleanFields.ColorTable = eButtonColor.OrangeWithBackground;
            this.btnCleanFields.Location = new Point(248, 83);
            this.btnCleanFields.Name = ResourceStrings.Get(58289);
            this.btnCleanFields.Size = new Size(75, 23);
            this.btnCleanFields.Style = eDotNetBarStyle.StyleManagerControlled;
            this.btnCleanFields.TabIndex = 6;
            this.btnCleanFields.Text = ResourceStrings.Get(58196);
            this.btnCleanFields.Click += new EventHandler(this.btnCleanFields_Click);
            // 
            // cysalinNavigator1
            // 
            this.cysalinNavigator1.BackColor = Color.Transparent;
            this.cysalinNavigator1.Location = new Point(4, 29);
            this.cysalinNavigator1.Margin = new System.Windows.Forms.Padding(4);
            this.cysalinNavigator1.Name = ResourceStrings.Get(58206);
            this.cysalinNavigator1.Size = new Size(378, 44);
            this.cysalinNavigator1.TabIndex = 5;
            this.cysalinNavigator1.Navigated += new NavigatedEventHandler(this.cysalinNavigator1_Navigated);
            // 
            // chkHeaderRow
            // 
            this.chkHeaderRow.BackColor = Color.Transparent;
            this.chkHeaderRow.BackgroundStyle.CornerType = eCornerType.Square;
            this.chkHeaderRow.Location = new Point(16, 82);
            this.chkHeaderRow.Name = ResourceStrings.Get(59789);
            this.chkHeaderRow.Size = new Size(140, 24);
            this.chkHeaderRow.Style = eDotNetBarStyle.StyleManagerControlled;
            this.chkHeaderRow.TabIndex = 4;
            this.chkHeaderRow.Text = ResourceStrings.Get(59813);
            // 
            // lblFields
            // 
            this.lblFields.BackColor = Color.FromArgb(255, 255, 192);
            this.lblFields.BackgroundStyle.CornerType = eCornerType.Square;
            this.lblFields.Dock = DockStyle.Top;
            this.lblFields.Location = new Point(0, 0);
            this.lblFields.Name = ResourceStrings.Get(59836);
            this.lblFields.Size = new Size(586, 23);
            this.lblFields.TabIndex = 1;
            this.lblFields.Text = ResourceStrings.Get(59420);
            this.lblFields.TextAlignment = StringAlignment.Center;
            // 
            // wpMappings
            // 
            this.wpMappings.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.wpMappings.AntiAlias = false;
            this.wpMappings.Controls.Add(this.ucMapping);
            this.hlpHelpProvider.SetHelpKeyword(this.wpMappings, ResourceStrings.Get(59982));
            this.wpMappings.InteriorPage = false;
            this.wpMappings.Location = new Point(0, 0);
            this.wpMappings.Name = ResourceStrings.Get(60902);
            this.wpMappings.PageDescription = ResourceStrings.Get(43876);
            this.wpMappings.PageTitle = ResourceStrings.Get(43799);
            this.hlpHelpProvider.SetShowHelp(this.wpMappings, true);
            this.wpMappings.Size = new Size(592, 465);
            this.wpMappings.Style.CornerType = eCornerType.Square;
            this.wpMappings.StyleMouseDown.CornerType = eCornerType.Square;
            this.wpMappings.StyleMouseOver.CornerType = eCornerType.Square;
            this.wpMappings.TabIndex = 11;
            this.wpMappings.BeforePageDisplayed += new WizardCancelPageChangeEventHandler(this.wpMappings_BeforePageDisplayed);
            // 
            // ucMapping
            // 
            this.ucMapping.AddressFieldPrefix = ResourceStrings.Get(61909);
            this.ucMapping.AffixField = ResourceStrings.Get(61779);
            this.ucMapping.Dock = DockStyle.Fill;
            this.ucMapping.ForenameField = ResourceStrings.Get(61789);
            this.ucMapping.Location = new Point(0, 0);
            this.ucMapping.Margin = new System.Windows.Forms.Padding(4);
            this.ucMapping.Name = ResourceStrings.Get(61785);
            this.ucMapping.NameField = ResourceStrings.Get(61729);
            this.ucMapping.OptionsName = ResourceStrings.Get(62202);
            this.ucMapping.Size = new Size(592, 465);
            this.ucMapping.SurnameField = ResourceStrings.Get(62095);
            this.ucMapping.TabIndex = 0;
            this.ucMapping.TitleField = ResourceStrings.Get(62089);
            // 
            // wpProperties
            // 
            this.wpProperties.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.wpProperties.AntiAlias = false;
            this.wpProperties.Controls.Add(this.ucOptionsTemplate);
            this.wpProperties.InteriorPage = false;
            this.wpProperties.Location = new Point(0, 0);
            this.wpProperties.Name = ResourceStrings.Get(63433);
            this.wpProperties.Size = new Size(592, 465);
            this.wpProperties.Style.BackColor = Color.White;
            this.wpProperties.Style.CornerType = eCornerType.Square;
            this.wpProperties.StyleMouseDown.CornerType = eCornerType.Square;
            this.wpProperties.StyleMouseOver.CornerType = eCornerType.Square;
            this.wpProperties.TabIndex = 14;
            this.wpProperties.BeforePageDisplayed += new WizardCancelPageChangeEventHandler(this.wpProperties_BeforePageDisplayed);
            // 
            // ucOptionsTemplate
            // 
            this.ucOptionsTemplate.DefaultValues = null;
            this.ucOptionsTemplate.Dock = DockStyle.Fill;
            this.ucOptionsTemplate.HasAffix = false;
            this.ucOptionsTemplate.HasForename = false;
            this.ucOptionsTemplate.HasName = false;
            this.ucOptionsTemplate.HasSurname = false;
            this.ucOptionsTemplate.HasTitle = false;
            this.ucOptionsTemplate.Location = new Point(0, 0);
            this.ucOptionsTemplate.Name = ResourceStrings.Get(63369);
            this.ucOptionsTemplate.Size = new Size(592, 465);
            this.ucOptionsTemplate.TabIndex = 0;
            // 
            // wpSummary
            // 
            this.wpSummary.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.wpSummary.AntiAlias = false;
            this.wpSummary.Controls.Add(this.dgSummary);
            this.wpSummary.InteriorPage = false;
            this.wpSummary.Location = new Point(0, 0);
            this.wpSummary.Name = ResourceStrings.Get(63395);
            this.wpSummary.PageDescription = ResourceStrings.Get(43876);
            this.wpSummary.PageTitle = ResourceStrings.Get(43799);
            this.wpSummary.Size = new Size(592, 465);
            this.wpSummary.Style.CornerType = eCornerType.Square;
            this.wpSummary.StyleMouseDown.CornerType = eCornerType.Square;
            this.wpSummary.StyleMouseOver.CornerType = eCornerType.Square;
            this.wpSummary.TabIndex = 13;
            // 
            // dgSummary
            // 
            this.dgSummary.AllowUserToAddRows = false;
            this.dgSummary.AllowUserToDeleteRows = false;
            this.dgSummary.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            dataGridViewCellStyle7.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle7.BackColor = SystemColors.Control;
            dataGridViewCellStyle7.Font = new Font(ResourceStrings.Get(23186), 7.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle7.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle7.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = SystemColors.ControlText;
            dataGridViewCellStyle7.WrapMode = DataGridViewTriState.True;
            this.dgSummary.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle7;
            this.dgSummary.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle8.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle8.BackColor = SystemColors.Window;
            dataGridViewCellStyle8.Font = new Font(ResourceStrings.Get(23186), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle8.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle8.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle8.SelectionForeColor = SystemColors.ControlText;
            dataGridViewCellStyle8.WrapMode = DataGridViewTriState.False;
            this.dgSummary.DefaultCellStyle = dataGridViewCellStyle8;
            this.dgSummary.Dock = DockStyle.Fill;
            this.dgSummary.EnableHeadersVisualStyles = false;
            this.dgSummary.GridColor = Color.FromArgb(208, 215, 229);
            this.dgSummary.Location = new Point(0, 0);
            this.dgSummary.Name = ResourceStrings.Get(63311);
            this.dgSummary.ReadOnly = true;
            dataGridViewCellStyle9.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle9.BackColor = SystemColors.Control;
            dataGridViewCellStyle9.Font = new Font(ResourceStrings.Get(23186), 7.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle9.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle9.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle9.SelectionForeColor = SystemColors.ControlText;
            dataGridViewCellStyle9.WrapMode = DataGridViewTriState.True;
            this.dgSummary.RowHeadersDefaultCellStyle = dataGridViewCellStyle9;
            this.dgSummary.Size = new Size(592, 465);
            this.dgSummary.TabIndex = 0;
            this.dgSummary.DataError += new DataGridViewDataErrorEventHandler(this.dgSummary_DataError);
            // 
            // hlpHelpProvider
            // 
            this.hlpHelpProvider.HelpNamespace = ResourceStrings.Get(63339);
            // 
            // FrmFileFormatWizard
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(592, 511);
            this.Controls.Add(this.fwiFileFormat);
            this.DoubleBuffered = true;
            this.Icon = ((Icon)(resources.GetObject(ResourceStrings.Get(63354))));
            this.MinimumSize = new Size(563, 456);
            this.Name = ResourceStrings.Get(63266);
            this.Text = ResourceStrings.Get(63106);
            this.FormClosed += new FormClosedEventHandler(this.FrmFileFormatWizard_FormClosed);
            this.fwiFileFormat.ResumeLayout(false);
            this.wpFileFormat.ResumeLayout(false);
            ((ISupportInitialize)(this.dgSample)).EndInit();
            this.gpFileFormat.ResumeLayout(false);
            this.wpDelimited.ResumeLayout(false);
            this.wpFixedFixed.ResumeLayout(false);
            this.wpFields.ResumeLayout(false);
            ((ISupportInitialize)(this.dgData)).EndInit();
            this.gpThis.ResumeLayout(false);
            this.wpMappings.ResumeLayout(false);
            this.wpProperties.ResumeLayout(false);
            this.wpSummary.ResumeLayout(false);
            ((ISupportInitialize)(this.dgSummary)).EndInit();
            this.ResumeLayout(false);
        }

        private IContainer components;
        /// <summary>
        /// The wizard whose page list is rearranged at run time. The help topics and the mappings
        /// page insertion depend on its current page positions.
        /// </summary>
        private Wizard fwiFileFormat;
        private WizardPage wpFileFormat;
        /// <summary>
        /// Read-only grid on the file format page that shows the file sample. dgSample_CellPainting
        /// highlights its cells.
        /// </summary>
        private DataGridViewX dgSample;
        private ExpandableSplitter splFileFormat;
        private GroupPanel gpFileFormat;
        private LabelX lblFilePath;
        /// <summary>
        /// Checkboxes drawn as radio buttons. Checking either one reshapes the page list.
        /// </summary>
        private CheckBoxX rbFixedFieldDelimited;
        private CheckBoxX rbVariableFieldDelimited;
        private WizardPage wpDelimited;
        private WizardPage wpFixedFixed;
        private WizardPage wpFields;
        /// <summary>
        /// Field name grid on the fields page, bound to mvarFieldNames.
        /// </summary>
        private DataGridViewX dgData;
        private ExpandableSplitter splFields;
        private GroupPanel gpThis;
        private LabelX lblFields;
        private WizardPage wpMappings;
        private CheckBoxX chkHeaderRow;
        private ButtonX btnUseHeaders;
        /// <summary>
        /// Moves through file records on the fields page. It holds a reader that is closed when the
        /// form closes.
        /// </summary>
        private CYSALINNavigator cysalinNavigator1;
        /// <summary>
        /// Delimited layout control. It gets the path and definition on each visit to its page.
        /// </summary>
        private ucXsvFieldDelimited ucXsvField;
        private ucFixedFieldDelimited ucFixedField;
        /// <summary>
        /// Holds the maps. GetMaps, the map checks and the name field properties all go through it.
        /// </summary>
        private ucMappings ucMapping;
        private ButtonX btnCleanFields;
        private ButtonX btnNumberFields;
        private WizardPage wpSummary;
        /// <summary>
        /// Read-only grid on the summary page for database and XML sources.
        /// </summary>
        private DataGridViewX dgSummary;
        private ButtonX btnPickNames;
        private WizardPage wpProperties;
        /// <summary>
        /// Name options control on the properties page. It holds the defaults and the values
        /// returned by ParserNameOptions.
        /// </summary>
        private ucParserNameFieldOptions ucOptionsTemplate;
        /// <summary>
        /// Its HelpNamespace comes from the designer, SetHelpCategory or HelpProviderNameSpace,
        /// whichever ran last.
        /// </summary>
        private HelpProvider hlpHelpProvider;
        /// <summary>
        /// Map method selector. Index 0 is Automatic and index 1 is Manual.
        /// </summary>
        private ComboBoxEx cmbParserOption;
        private ComboItem ciAutomatic;
        private ComboItem ciManual;
        /// <summary>
        /// Encoding selector on the file format page. Its callbacks are wired in the constructor.
        /// </summary>
        private ucEncodingSelector ucSelectPage;
        /// <summary>
        /// These two buttons jump to the next or previous sample row that holds a highlighted
        /// value.
        /// </summary>
        private ButtonX btnNextInvalid;
        private ButtonX btnPreviousInvalid;

        /// <summary>
        /// Signature of the callback the picker form calls with a chosen name. FieldPickedHandler
        /// matches it.
        /// </summary>
        public delegate void FieldPickedDelegate(string fieldName);
    }
}
