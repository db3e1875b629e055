/*
 * Lets a user pair each column of an input data file with a row of the Swift field list while
 * previewing live record values. SetupMappingObjects blanks stale source names, opens a
 * CysalinDataReader for supported formats, fills the data-column list and paints saved pairings
 * onto the Swift list, whose column 1 holds the paired data column name and column 2 the preview.
 * The map and auto-map buttons, and drops of a Swift row onto a data row, go through setDataField;
 * the remove buttons go through removeDataField. SaveItems turns the Swift list back into
 * InsuredMappings before GetMappings and both validations read it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SydaVan.SwiftBase.Readers;
using SydaVan.SwiftBase.DataDefinitions.Inputs;
using System.Drawing;
using DataFiled.Readers;
using SydaVan.SwiftBase.DataDefinitions.FileFormatWizard;

namespace SydaVan.SwiftBase.Winforms.FileFormatWizard
{
    public partial class ucMappings : UserControl
    {

        /// <summary>
        /// Definition passed to SetupMappingObjects; exposed read-only through InputFileDefinition.
        /// </summary>
        private AnalyserInputDefinition InputDefinition = null;
        /// <summary>
        /// Reader opened by RefreshReader and shared with the navigator; RefreshReader closes any
        /// earlier one before replacing it, and CloseReader closes the current one.
        /// </summary>
        private CysalinDataReader DataReader = null;
        /// <summary>
        /// Caption for the confirmation boxes in setDataField; settable through ProgramName.
        /// </summary>
        private string sProgram = "SwiftCA";
        /// <summary>
        /// Mapping set the control edits; SaveItems clears its Maps and rebuilds them from the
        /// Swift list, so it matches the screen only after SaveItems runs.
        /// </summary>
        private MapList InsuredMappings = new MapList();
        /// <summary>
        /// Other mapping sets, filled by callers through AllExistingMappings; when the list is
        /// non-empty, both validation methods check InsuredMappings against them.
        /// </summary>
        private List<MapList> existingMappings = new List<MapList>();
        /// <summary>
        /// Set through the write-only OfficialAddressFieldList; while null, SaveItems records an
        /// empty official name for each row.
        /// </summary>
        private OfficialAddressFields _dtOfficalFields;
        /// <summary>
        /// Left at 0, the first image of imageList1; an ImageIndex of -1 elsewhere means no image.
        /// </summary>
        private int SourceMappedImage; // image shown against a mapped data file column
        /// <summary>
        /// The remove buttons rely on this index to tell which Swift rows are paired.
        /// </summary>
        private int TargetMappedImage = 1; // image shown against a mapped Swift field

        //main text
        private string myCoName = "Company";
        /// <summary>
        /// Default data-file headers, together with the company header above, that btnAutoMap_Click
        /// compares case-insensitively against each data column; callers can replace them through
        /// the properties below.
        /// </summary>
        private string myTitle = "Title";
        private string myFirstName = "FirstName";
        private string myLastName = "LastName";
        private string mySuffix = "Afffix";
        private string myAddressPrefix = "Address";

        public ucMappings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Backed by myCoName, so by default a header reading Company is paired with the NameToken
        /// row, unless an earlier company check in btnAutoMap_Click matches it first.
        /// </summary>
        public string NameField
        {
            get { return myCoName; }
            set { myCoName = value; }
        }

        public string TitleField
        {
            get { return myTitle; }
            set { myTitle = value; }
        }

        public string ForenameField
        {
            get { return myFirstName; }
            set { myFirstName = value; }
        }

        public string SurnameField
        {
            get { return myLastName; }
            set { myLastName = value; }
        }

        public string AffixField
        {
            get { return mySuffix; }
            set { mySuffix = value; }
        }

        /// <summary>
        /// Prefix handed to MapList.AddressFieldIndex when auto-map looks for numbered address
        /// columns.
        /// </summary>
        public string AddressFieldPrefix
        {
            get { return myAddressPrefix; }
            set { myAddressPrefix = value; }
        }

        /// <summary>
        /// Returns the field's own list, so mappings callers add through it are the ones
        /// DefintionOK and UserDefintionOK validate against.
        /// </summary>
        public List<MapList> AllExistingMappings => existingMappings;

        public string OptionsName { get; set; }

        public string ProgramName
        {
            get => sProgram;
            set => sProgram = value;
        }

        /// <summary>
        /// Syncs InsuredMappings with the Swift list first, so the result matches what is on
        /// screen.
        /// </summary>
        public MapList GetMappings()
        {
            SaveItems();
            return InsuredMappings;
        }

        public void SetMappings(MapList value)
        {
            // Only replaces the stored set; the lists are not repainted, and the next SaveItems
            // overwrites the set's Maps from the screen.
            InsuredMappings = value;
        }

        public OfficialAddressFields OfficialAddressFieldList
        {
            set => _dtOfficalFields = value;
        }

        /// <summary>
        /// Set the mappings objects
        /// </summary>
        /// <param name="filePath">The input file path</param>
        /// <param name="definition">The relevant definition</param>
        /// <param name="mappings">The mappings list already setup</param>
        public void SetupMappingObjects(string filePath, AnalyserInputDefinition definition, MapList mappings)
        {
            InsuredMappings = mappings;
            InputDefinition = definition;

            // With null mappings nothing else happens: the data list, reader and Swift rows keep
            // their previous state.
            if (mappings != null)
            {
                // Runs before SetFilePath so source names the definition no longer lists are
                // already blank, and SetFilePath treats those rows as unmapped instead of
                // reporting a missing field.
                TestMappings(definition.fields, InsuredMappings.Maps);
                SetFilePath(filePath, definition, InsuredMappings.Maps);
            }

        }

        private void TestMappings(FileDefinitionFieldCollection hdgs, List<Map> maps)
        {
            foreach (Map m in maps)
            {
                // An empty name means unmapped and is skipped; any other name FindFieldByName
                // cannot locate (-1) is blanked in place on the Map object.
                if (m.SourceField != "")
                {
                    if (hdgs.FindFieldByName(m.SourceField) == -1)
                        m.SourceField = "";
                }
            }
        }

        /// <summary>
        /// Reload the data file fields and the data reader
        /// </summary>
        /// <param name="filePath">The input file path</param>
        /// <param name="definition">The relevant definition</param>
        private void RefreshReader(string filePath, AnalyserInputDefinition definition)
        {
            // Cleared before the null check, so a null definition leaves the data list empty.
            lvDataFields.Items.Clear();
            if (definition == null)
                return;

            if (definition.format != null)
            {
                // A reader is built only for pass-through formats or the SQL and MySQL formats;
                // for any other format, or a null one, the data list stays empty and the earlier
                // reader is left as it was.
                if ((definition.format.PassThrough()) ||
                    ((definition.format == DataDefinitions.Enums.FileEnums.Format.SQL.ToString()) ||
                    (definition.format == DataDefinitions.Enums.FileEnums.Format.MySQL.ToString())))
                {
                    DataReader?.CloseReader();

                    DataReader = new CysalinDataReader(filePath, definition);

                    // One data row per definition field, in definition order, with an empty column
                    // 1; the Navigated handler relies on row n lining up with value n of each
                    // record.
                    for (int i = 0; i < definition.fields.Count; i++)
                    {
                        ListViewItem allCoreFields = new ListViewItem(definition.fields[i].name);
                        allCoreFields.SubItems.Add("");
                        lvDataFields.Items.Add(allCoreFields);
                    }
                    // The navigator reads from the same reader and starts at the first record.
                    cysalinNavigator.SetTheFileReader(DataReader);
                    cysalinNavigator.GoFirst();
                }
            }
        }

        public AnalyserInputDefinition InputFileDefinition
        {
            get { return InputDefinition; }
        }

        /// <summary>
        /// Runs when the navigator moves to a record. Value n, trimmed, goes into column 1 of data
        /// row n and into column 2 of the first Swift row paired with that data column. Example: a
        /// record with 3 values against 5 data rows fills rows 0 to 2 and blanks rows 3 and 4 along
        /// with their paired Swift previews. A null Row changes nothing.
        /// </summary>
        private void cysalinNavigator_CYSALINFieldNavigated(object sender, CysalinNavigatedEventArgs e)
        {
            if (e.Row != null)
            {
                int n = 0;
                while (n < lvDataFields.Items.Count)
                {
                    // get the index of the Swift field mapped to this data column
                    int foundIndex = findNodeForMappedField(lvDataFields.Items[n].SubItems[0].Text);

                    if (n < e.Row.Values.Count)
                    {
                        // load the new Insured Data value
                        string t = e.Row.Values[n].Trim();
                        lvDataFields.Items[n].SubItems[1].Text = t;
                        if (foundIndex != -1)
                            lvSwiftFields.Items[foundIndex].SubItems[2].Text = t;
                    }
                    else
                    {
                        // clear the Insured Data value and the mapped Swift field's data value
                        lvDataFields.Items[n].SubItems[1].Text = "";
                        if (foundIndex != -1)
                            lvSwiftFields.Items[foundIndex].SubItems[2].Text = "";
                    }
                    n++;
                }
            }
        }

        /// <summary>
        /// The three finders scan linearly and return the index of the first row whose given column
        /// equals the token exactly, case included, or -1; this one matches the Swift field name in
        /// column 0.
        /// </summary>
        private int findNodeForSwiftField(string token)
        {
            foreach (ListViewItem n in lvSwiftFields.Items)
                if (n.SubItems[0].Text == token)
                    return n.Index;

            return -1;
        }

        /// <summary>
        /// Matches column 1 of the Swift list, the paired data column name, so it tells which Swift
        /// row a data column is paired with.
        /// </summary>
        private int findNodeForMappedField(string token)
        {
            foreach (ListViewItem n in lvSwiftFields.Items)
                if (n.SubItems[1].Text == token)
                    return n.Index;

            return -1;
        }

        /// <summary>
        /// Matches the data column name in column 0 of the data list.
        /// </summary>
        private int findNodeForDataField(string token)
        {
            foreach (ListViewItem n in lvDataFields.Items)
                if (n.SubItems[0].Text == token)
                    return n.Index;

            return -1;
        }

        /// <summary>
        /// Completes a pairing of data row source with Swift row target. The earlier Swift row
        /// holding this data column, when given, is cleared first; the target then gets the source
        /// name and its current preview value, and both rows get their mapped images.
        /// </summary>
        private void RemoveTargetField(ListViewItem source, ListViewItem target, ListViewItem origTarget)
        {
            if (origTarget != null)
            {
                origTarget.SubItems[1].Text = "";
                origTarget.SubItems[2].Text = "";
                origTarget.ImageIndex = -1;
            }

            target.SubItems[1].Text = source.SubItems[0].Text;
            target.SubItems[2].Text = source.SubItems[1].Text;
            if (source.ImageIndex != SourceMappedImage)
                source.ImageIndex = SourceMappedImage;
            if (target.ImageIndex != TargetMappedImage)
                target.ImageIndex = TargetMappedImage;

            ListViewItem nextSimilarInsuredField = null;
            ListViewItem nextSimilarSwiftField = null;
            if (source.Index + 1 < lvDataFields.Items.Count)
                nextSimilarInsuredField = lvDataFields.Items[source.Index + 1];

            if (target.Index + 1 < lvSwiftFields.Items.Count)
                nextSimilarSwiftField = lvSwiftFields.Items[target.Index + 1];

            // Selection moves one row down only when both lists have a following row; with
            // MultiSelect off, selecting the next row replaces the current selection, ready for
            // the next pairing.
            if ((nextSimilarInsuredField != null) && (nextSimilarSwiftField != null))
            {
                nextSimilarSwiftField.Selected = true;
                nextSimilarInsuredField.Selected = true;
                lvDataFields.Refresh();
                lvSwiftFields.Refresh();
            }
        }

        /// <summary>
        /// Decides how a requested pairing is applied, asking before undoing an existing one.
        /// Target unpaired and source unpaired: pair at once. Target unpaired, source on another
        /// Swift row: ask to move it. Target paired, source on some Swift row: ask to reassign,
        /// clearing that row. Target paired, source on none: ask to overwrite. Cancel leaves both
        /// lists unchanged.
        /// </summary>
        private void setDataField(ListViewItem source, ListViewItem target)
        {
            if (target.SubItems[1].Text != "")
            {
                int foundIndex = findNodeForMappedField(source.SubItems[0].Text);
                if (foundIndex != -1)
                {
                    ListViewItem origTarget = lvSwiftFields.Items[foundIndex];

                    string message = string.Format("{0} is already assigned to {1}, do you want to assign it to {2} instead?", source.SubItems[0].Text, origTarget.SubItems[0].Text, target.SubItems[0].Text);
                    var answer = MessageBox.Show(message, sProgram, MessageBoxButtons.OKCancel);
                    if (DialogResult.OK == answer)
                        RemoveTargetField(source, target, origTarget);
                }
                else
                {
                    if (DialogResult.OK == MessageBox.Show("You are assigning without matching it to any of your fields, is this what you want? Current mapping: " + target.SubItems[1].Text, sProgram, MessageBoxButtons.OKCancel))
                        RemoveTargetField(source, target, null);
                }
            }
            else
            {
                int foundIndex = findNodeForMappedField(source.SubItems[0].Text);
                if (foundIndex == -1)
                {
                    RemoveTargetField(source, target, null);
                    return;
                }

                ListViewItem origTarget = lvSwiftFields.Items[foundIndex];
                var answer = MessageBox.Show(source.SubItems[0].Text + " has already been assigned to " + origTarget.SubItems[0].Text + ", do you want to change this?", sProgram, MessageBoxButtons.OKCancel);
                if (DialogResult.OK == answer)
                    RemoveTargetField(source, target, origTarget);

            }
        }

        /// <summary>
        /// Unpairs a Swift row: the data row it names loses its image, the row's columns and image
        /// are cleared, and selection moves to the next Swift row. Throws when column 1 names no
        /// data row, so both callers first check that the row shows the mapped image.
        /// </summary>
        private void removeDataField(ListViewItem target)
        {
            int ui = findNodeForDataField(target.SubItems[1].Text);
            if (ui == -1)
                throw new Exception(string.Format("Failed to find the data field named '{0}'", target.SubItems[1].Text));
            lvDataFields.Items[ui].ImageIndex = -1;
            target.SubItems[1].Text = "";
            target.SubItems[2].Text = "";
            target.ImageIndex = -1;
            if (target.Index + 1 < lvSwiftFields.Items.Count)
            {
                lvSwiftFields.Items[target.Index + 1].Selected = true;
                lvSwiftFields.Refresh();
            }
        }

        /// <summary>
        /// Acts only when exactly one row is selected in each list; otherwise the click does
        /// nothing.
        /// </summary>
        private void btnMapSelected_Click(object sender, EventArgs e)
        {
            if (lvDataFields.SelectedItems.Count == 1)
                if (lvSwiftFields.SelectedItems.Count == 1)
                {
                    ListViewItem source = lvDataFields.SelectedItems[0];
                    ListViewItem target = lvSwiftFields.SelectedItems[0];
                    setDataField(source, target);
                }
        }

        private void btnRemoveSelected_Click(object sender, EventArgs e)
        {
            if (lvSwiftFields.SelectedItems.Count == 1)
            {
                ListViewItem target = lvSwiftFields.SelectedItems[0];
                // Only a row showing the mapped image is unpaired; other rows are ignored.
                if (target.ImageIndex == TargetMappedImage)
                    removeDataField(target);
            }
        }

        private void btnRemoveAll_Click(object sender, EventArgs e)
        {
            // removeDataField changes item text, images and selection but not the collection, so
            // this foreach stays valid while it runs.
            foreach (ListViewItem target in lvSwiftFields.Items)
            {
                if (target.ImageIndex == TargetMappedImage)
                    removeDataField(target);
            }
        }

        /// <summary>
        /// Pairs data columns to Swift rows by header name, ignoring case. Checks run in the order
        /// written and the first match wins; the company alias header also goes to CompanyToken.
        /// Other headers go with AddressFieldPrefix to MapList.AddressFieldIndex, and only results
        /// 1 to 9 are used, e.g. 3 pairs with the row AddressPrefixToken + "3". Each match passes
        /// through setDataField, so conflicts still prompt.
        /// </summary>
        private void btnAutoMap_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem source in lvDataFields.Items)
            {
                string name = source.SubItems[0].Text.ToUpper();
                if (name == MapList.DPSToken.ToUpper())
                    mapToSwiftField(source, MapList.DPSToken);
                else if (name == MapList.WeightToken.ToUpper())
                    mapToSwiftField(source, MapList.WeightToken);
                else if (name == MapList.CompanyToken.ToUpper())
                    mapToSwiftField(source, MapList.CompanyToken);
                else if (name == MapList.CompanyTokenAlias.ToUpper())
                    mapToSwiftField(source, MapList.CompanyToken);
                else if (name == NameField.ToUpper())
                    mapToSwiftField(source, MapList.NameToken);
                else if (name == TitleField.ToUpper())
                    mapToSwiftField(source, MapList.TitleToken);
                else if (name == ForenameField.ToUpper())
                    mapToSwiftField(source, MapList.ForenameToken);
                else if (name == SurnameField.ToUpper())
                    mapToSwiftField(source, MapList.SurnameToken);
                else if (name == AffixField.ToUpper())
                    mapToSwiftField(source, MapList.AffixToken);
                else
                {
                    int lineNumber = MapList.AddressFieldIndex(source.SubItems[0].Text, AddressFieldPrefix);
                    if (lineNumber > 0 && lineNumber < 10)
                        mapToSwiftField(source, MapList.AddressPrefixToken + lineNumber.ToString());
                }
            }
        }

        /// <summary>
        /// Tries every Swift row whose name equals swiftFieldName exactly; when no row has that
        /// name nothing happens.
        /// </summary>
        private void mapToSwiftField(ListViewItem source, string swiftFieldName)
        {
            foreach (ListViewItem target in lvSwiftFields.Items)
            {
                if (target.SubItems[0].Text == swiftFieldName)
                    setDataField(source, target);
            }
        }

        /// <summary>
        /// Carries the selected ListViewItem itself as drag data, which the drop handlers unwrap
        /// with GetData(typeof(ListViewItem)).
        /// </summary>
        private void lvDataFields_ItemDrag(object sender, ItemDragEventArgs e)
        {
            ListViewItem item = lvDataFields.SelectedItems[0];
            lvDataFields.DoDragDrop(item, DragDropEffects.Link);
        }

        private void lvSwiftFields_ItemDrag(object sender, ItemDragEventArgs e)
        {
            ListViewItem item = lvSwiftFields.SelectedItems[0];
            lvSwiftFields.DoDragDrop(item, DragDropEffects.Link);
        }

        private void lvSwiftFields_DragEnter(object sender, DragEventArgs e)
        {
        }

        private void lvSwiftFields_DragDrop(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Accepts only items dragged from the Swift list, using the Link effect ItemDrag offers; a
        /// ListViewItem from elsewhere gets None, and other data leaves the effect as it arrived.
        /// </summary>
        private void lvDataFields_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(ListViewItem)))
            {
                if (((ListViewItem)e.Data.GetData(typeof(ListViewItem))).ListView == lvSwiftFields)
                {
                    e.Effect = DragDropEffects.Link;
                    return;
                }
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// The drop point comes in screen coordinates and is converted to client ones to find the
        /// data row under the cursor; the dragged Swift row is the target, and a drop on empty
        /// space does nothing.
        /// </summary>
        private void lvDataFields_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(ListViewItem)))
            {
                ListViewItem target = (ListViewItem)e.Data.GetData(typeof(ListViewItem));
                if (target.ListView == lvSwiftFields)
                {
                    Point dropPoint = lvDataFields.PointToClient(new Point(e.X, e.Y));
                    ListViewItem source = lvDataFields.GetItemAt(dropPoint.X, dropPoint.Y);
                    if (source != null)
                        setDataField(source, target);
                }
            }
        }

        /// <summary>
        /// Rebuilds InsuredMappings from scratch with one Map per Swift row, paired or not, built
        /// from column 1 (data name), column 0 (Swift name), column 2 (preview) and the official
        /// name for the Swift name, in that order.
        /// </summary>
        private void SaveItems()
        {
            InsuredMappings.Maps.Clear();
            foreach (ListViewItem item in lvSwiftFields.Items)
            {
                string officialName = "";
                if (_dtOfficalFields != null)
                    officialName = _dtOfficalFields.GetOfficialName(item.SubItems[0].Text);
                InsuredMappings.Maps.Add(new Map(item.SubItems[1].Text, item.SubItems[0].Text, item.SubItems[2].Text, officialName));
            }
        }

        /// <summary>
        /// Loads saved maps onto the screen. Every Swift row is reset first so leftovers from an
        /// earlier load vanish; then each map whose AddressField names a Swift row fills that row's
        /// columns, and maps naming no Swift row are skipped.
        /// </summary>
        private void SetFilePath(string filePath, AnalyserInputDefinition definition, List<Map> maps)
        {
            if (definition != null)
                RefreshReader(filePath, definition);

            foreach (ListViewItem item in lvSwiftFields.Items)
            {
                item.SubItems[1].Text = "";
                item.SubItems[2].Text = "";
                item.ImageIndex = -1;
            }

            foreach (Map map in maps)
            {
                int index = findNodeForSwiftField(map.AddressField);
                if (index != -1)
                {
                    ListViewItem target = lvSwiftFields.Items[index];
                    target.SubItems[1].Text = map.SourceField;
                    target.SubItems[2].Text = map.ExampleData;
                    // The mapped image is set only when a data name exists and is in the data list.
                    // A preview value is still copied for unmapped rows.
                    if (map.SourceField != "")
                    {
                        // A box reports each missing name; such a row keeps the name and preview
                        // but carries no image, so the remove buttons skip it.
                        int sourceIndex = findNodeForDataField(map.SourceField);
                        if (sourceIndex == -1)
                            MessageBox.Show("Unable to find the data file field " + map.SourceField);
                        else
                        {
                            target.ImageIndex = TargetMappedImage;
                            lvDataFields.Items[sourceIndex].ImageIndex = SourceMappedImage;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lets the owner release the reader when done; does nothing when no reader was opened.
        /// </summary>
        public void CloseReader()
        {
            DataReader?.CloseReader();
        }

        /// <summary>
        /// Saves the screen, then fails when nothing is mapped and passes when there are no other
        /// mapping sets. Otherwise InsuredMappings is merged into them and the country, tax ID, out
        /// banking and out address checks run in that order, returning the first failure's issue.
        /// </summary>
        public bool DefintionOK(out string issue)
        {
            SaveItems();
            if (InsuredMappings.FieldsMapped == 0)
            {
                issue = "XML File not set up for Insured Data";
                return false;
            }

            if (existingMappings.Count == 0)
            {
                issue = "";
                return true;
            }

            MapList.SetMappings(existingMappings, InsuredMappings);
            try
            {
                if (!MapList.MappingValidCountryField(existingMappings, out issue))
                    return false;

                if (!MapList.MappingValidTaxIDField(existingMappings, out issue))
                    return false;

                if (!MapList.MappingValidOutBankingField(existingMappings, out issue))
                    return false;

                if (!MapList.MappingValidOutAddressField(existingMappings, out issue))
                    return false;
            }
            finally
            {
                // ClearMappings runs on every exit from the checks, early returns and exceptions
                // included, so it always pairs with the SetMappings call above.
                MapList.ClearMappings(existingMappings, InsuredMappings);
            }
            issue = "";
            return true;
        }

        /// <summary>
        /// Same sequence as DefintionOK, differing only in the message returned when nothing is
        /// mapped.
        /// </summary>
        public bool UserDefintionOK(out string issue)
        {
            SaveItems();
            if (InsuredMappings.FieldsMapped == 0)
            {
                issue = "You have selected for previous Data to be Removed <br>But there are no mappings set up for Your Data";
                return false;
            }

            if (existingMappings.Count == 0)
            {
                issue = "";
                return true;
            }

            MapList.SetMappings(existingMappings, InsuredMappings);
            try
            {
                if (!MapList.MappingValidCountryField(existingMappings, out issue))
                    return false;

                if (!MapList.MappingValidTaxIDField(existingMappings, out issue))
                    return false;

                if (!MapList.MappingValidOutBankingField(existingMappings, out issue))
                    return false;

                if (!MapList.MappingValidOutAddressField(existingMappings, out issue))
                    return false;
            }
            finally
            {
                MapList.ClearMappings(existingMappings, InsuredMappings);
            }
            issue = "";
            return true;
        }

        /// <summary>
        /// Inserts a Swift row at index numRows with two empty subitems, giving the three columns
        /// the other methods index: name, paired data column, preview.
        /// </summary>
        private void addInputMapCore(string property, int numRows)
        {
            ListViewItem aRow = new ListViewItem(property);
            aRow.SubItems.Add("");
            aRow.SubItems.Add("");
            lvSwiftFields.Items.Insert(numRows, aRow);
        }

        /// <summary>
        /// Inserts the five name rows at the top in this order, ahead of rows already listed;
        /// calling it twice adds duplicates, and the finders then see only the first of each.
        /// </summary>
        public void AddNameFields()
        {
            addInputMapCore(MapList.NameToken,0);
            addInputMapCore(MapList.TitleToken, 1);
            addInputMapCore(MapList.ForenameToken, 2);
            addInputMapCore(MapList.SurnameToken, 3);
            addInputMapCore(MapList.AffixToken, 4);
        }

        /// <summary>
        /// For SwiftCO only, drops the Weight and short Name rows by exact text; other products
        /// keep the list as it is.
        /// </summary>
        public void ConfigureForProduct(string product)
        {
            if (product == "SwiftCO")
            {
                RemoveField("Weight");
                RemoveField("short Name");
            }
        }

        public void RemoveMapping(string mappingName)
        {
            RemoveField(mappingName);
        }

        /// <summary>
        /// Removes the first row whose text equals property exactly; with no match nothing changes.
        /// </summary>
        private void RemoveField(string property)
        {
            int fieldIndex = -1;

            for (int i = 0; i < lvSwiftFields.Items.Count; i++)
            {
                if (lvSwiftFields.Items[i].Text == property)
                {
                    fieldIndex = i;
                    break;
                }
            }

            if (fieldIndex > -1)
                lvSwiftFields.Items.RemoveAt(fieldIndex);
        }

        /// <summary>
        /// Adds the address lines, address_1 to address_10, after the rows already listed.
        /// </summary>
        public void AddAddressFields()
        {
            // Each row goes to the current end of the list, so the lines stay in ascending order;
            // names are the prefix plus the plain number, e.g. prefix + "10" for the last.
            for (int line = 1; line <= 10; line++)
                addInputMapCore(MapList.AddressPrefixToken + line, lvSwiftFields.Items.Count);
        }

        private enum MappingColumn
        {
            Source = 0,
            Target = 1,
        }

        private enum MappingState
        {
            Unmapped = 0,
            Mapped = 1,
            Conflict = 2,
        }
    }
}
