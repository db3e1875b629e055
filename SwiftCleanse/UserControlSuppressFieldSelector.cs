/*
 * Lets a user pick and order output fields using two list views. The available list shows either
 * the system fields from SystemFields or the fields of the input file definitions, depending on
 * which of two radio-style checkboxes is on. The selected list's order becomes the output order. A
 * caller first runs InitialiseOutputAvailableFields to hand over the input files and build the
 * source-field order, then ObjectToDisplay to show an existing OutputField list, and reads the
 * result back with DisplayToObject. Each rebuild of the available list leaves out names already
 * selected and gives the matching selected items an integer Tag, which FieldItemComparer and
 * GetIndex use to order items when the placeholder checkbox is off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

using SydaVan.Engine.Cleanse.Params;
using SydaVan.RuntimeParams;
using SydaVan.SwiftBase.DataDefinitions.Inputs;
using SydaVan.SwiftBase.DataDefinitions.Output;

using SystemFields = SydaVan.Engine.Cleanse.Params.SystemFields;
using static SydaVan.SwiftBase.DataDefinitions.Inputs.MapPortionSelectionEnum;
using static SydaVan.SwiftBase.DataDefinitions.Inputs.MapList;

namespace SydaVan.SwiftCleanse
	{
	/// <summary>
	/// DisplayToObject reads only the selected list view, so whatever that list holds at that
	/// moment is the result.
	/// </summary>
	public class UserControlSuppressFieldSelector : UserControl
		{
		public UserControlSuppressFieldSelector()
			{
			InitializeComponent();
			}

		/// <summary>
		/// Used as the caption of the message boxes shown by the reorder buttons.
		/// </summary>
		readonly string _applicationTitle = Application.ProductName;
        /// <summary>
        /// One shared comparer instance, attached as the available list's ListViewItemSorter
        /// whenever the placeholder checkbox is off.
        /// </summary>
        readonly FieldItemComparer              _lvComparer                 = new FieldItemComparer();
		/// <summary>
		/// Holds trimmed source-field names in the order built by GetSourceFieldNamesList; an
		/// item's Tag is its position here, and Count serves as the Tag for system fields added
		/// through AddSystemFieldToOutput.
		/// </summary>
		List<string>                            _requiredFieldForMapField   = new List<string>();
		/// <summary>
		/// Holds the caller's own list, not a copy, so changes the caller makes to it show up at
		/// the next refresh.
		/// </summary>
		List<InputDataFileCleanse>              _inputFiles                 = new List<InputDataFileCleanse>();
		/// <summary>
		/// Text written into the third column of each source field added to the available list;
		/// changing it affects only items added by later refreshes.
		/// </summary>
		string                                  _sourceFieldToken           = Messages.SourceFieldToken26;

		public string ProjectDefinitionFolder { get; set; }

		public bool ShowSourceFieldRadioButton
			{
			// Control.Visible reads false while any parent is hidden, so this can report false
			// even after it was set to true.
			get => _radioButtonSourceName.Visible;
			set
				{
				// When the source button is hidden while selected, the selection moves to the
				// system button before the source button is hidden.
				if (!value && _radioButtonSourceName.Checked)
					_radioButtonSysFieldName.Checked = true;

				// The list refresh after the switch comes from the system button's CheckedChanged
				// handler, not from this setter.
				_radioButtonSourceName.Visible = value;
				}
			}

		/// <summary>
		/// With value true the source button is shown; with false it is hidden, the system list is
		/// shown, and file fields are removed from the selection.
		/// </summary>
		public void OnMergeOutputFilesChanged(bool value)
			{
			ShowSourceFieldRadioButton = value;
			if (!value)
				{
				// When output files are not merged, file fields are taken out of the selected
				// list, leaving only system fields.
				RemoveFileFieldsFromSelected();
				}
			}

		/// <summary>
		/// Fills the selected list from outputFields with name, Len and Description; the items get
		/// no Tag here, and the refresh at the end assigns Tags to those matching the current mode.
		/// </summary>
		public void ObjectToDisplay(List<OutputField> outputFields)
			{
			if (outputFields == null)
				{
				_listViewSelected_SystemNames.Items.Clear();
				UpdateSystemFieldNamesDisplay();
				return;
				}

			// Clearing first makes this a full replace: earlier selected items are dropped, not
			// merged.
			_listViewSelected_SystemNames.Items.Clear();
			foreach (OutputField var in outputFields)
				{
				var listItem = new ListViewItem(var.FieldName);
				listItem.SubItems.Add(var.Len.ToString());
				listItem.SubItems.Add(var.Description);
				_listViewSelected_SystemNames.Items.Add(listItem);
				}
			// The refresh rebuilds the available list without the names just loaded, so no field
			// appears in both lists.
			UpdateSystemFieldNamesDisplay();
			}

		/// <summary>
		/// If neither radio-style button is checked, nothing is rebuilt and the available list
		/// keeps its old contents.
		/// </summary>
		void UpdateSystemFieldNamesDisplay()
			{
			if (_radioButtonSourceName.Checked)
				{
				UpdateDisplayToFieldSource(_checkboxIncludeFieldPlaceholders.Checked);
				return;
				}
			if (_radioButtonSysFieldName.Checked)
				DisplayToSystemFieldNames(SystemFields.Fields, _checkboxIncludeFieldPlaceholders.Checked);
			}

		/// <summary>
		/// Removed items are dropped, not moved to the available list; the next rebuild brings them
		/// back there.
		/// </summary>
		void RemoveFileFieldsFromSelected()
			{
			foreach (var inFile in _inputFiles)
				{
				if (inFile == null)
					throw new NullReferenceException(StringTable.LookupString(25877));

				if (inFile.Definition == null)
					continue;

				// The index goes up only when nothing was removed, because RemoveAt shifts the
				// next item down into the current slot.
				int index = 0;
				while (index < _listViewSelected_SystemNames.Items.Count)
					{
					if (FileFieldNameExists(_listViewSelected_SystemNames.Items[index].Text))
						_listViewSelected_SystemNames.Items.RemoveAt(index);
					else
						index++;
					}
				}
			}

		/// <summary>
		/// Despite the name, this searches the selected list and returns the index of the first
		/// item whose trimmed text equals the trimmed name (case-sensitive), or -1.
		/// </summary>
		int NextFileFieldItemNumber(string fieldName)
			{
			string trimmedName = fieldName.Trim();
			foreach (ListViewItem lvItem in _listViewSelected_SystemNames.Items)
				{
				if (lvItem.Text.Trim() == trimmedName)
					return lvItem.Index;
				}
			return -1;
			}

		/// <summary>
		/// Searches the available list the same way: trimmed, case-sensitive, first match, or -1.
		/// </summary>
		int FindSystemFieldNamesIndex(string fieldName)
			{
			string trimmedName = fieldName.Trim();
			foreach (ListViewItem lvItem in _listViewAvailHeadings_FieldName.Items)
				{
				if (lvItem.Text.Trim() == trimmedName)
					return lvItem.Index;
				}
			return -1;
			}

		/// <summary>
		/// Rebuilds the available list from the fields of every input file that has a Definition,
		/// in file order then field order, merging repeated names. The argument is the placeholder
		/// checkbox state and chooses the final sort.
		/// </summary>
		void UpdateDisplayToFieldSource(bool includeAlreadySelected)
			{
			// Sorting is turned off while the list is refilled, so each Add does not re-sort the
			// list and shift the indexes that FindSystemFieldNamesIndex returns.
			_listViewAvailHeadings_FieldName.Sorting = SortOrder.None;
			_listViewAvailHeadings_FieldName.Items.Clear();
			// A null file list leaves the available list empty.
			if (_inputFiles == null)
				{
				Trace.WriteLine("_inputFiles was null reference in UpdateDisplayToFieldSource");
				return;
				}

			foreach (var inFile in _inputFiles)
				{
				if (inFile == null)
					throw new NullReferenceException("inFile was null reference in UpdateDisplayToFieldSource");

				if (inFile.Definition == null)
					{
					continue;
					}

				// Files with a null Definition were skipped above; each remaining field is either
				// already selected, already listed from an earlier file, or new.
				for (int i = 0; i < inFile.Definition.fields.Count; i++)
					{
					FileDefinitionField fileDefinitionField = inFile.Definition.fields[i];

					//See if this entry is already visible in the output field table
					int ndxList1 = NextFileFieldItemNumber(fileDefinitionField.name);
					if (ndxList1 != -1)
						{
						// Tag on a selected item holds the field's position in
						// _requiredFieldForMapField, or -1 when the name is absent there;
						// FieldItemComparer and GetIndex order items by this Tag.
						_listViewSelected_SystemNames.Items[ndxList1].Tag =
							_requiredFieldForMapField.IndexOf(fileDefinitionField.name.Trim());
						continue;
						}
					// Reaching here means the name is not selected; a hit means an earlier file,
					// or an earlier field in this file, already listed it.
					int ndxList2 = FindSystemFieldNamesIndex(fileDefinitionField.name);
					if (ndxList2 != -1)
						{
						ListViewItem existingItem = _listViewAvailHeadings_FieldName.Items[ndxList2];
						// A field name that appears in several input files is listed once. Its
						// precision column keeps the largest precision seen so far, and once any
						// file reports -1 it stays UNSPECIFIED for good.
						if (existingItem.SubItems[1].Text != UNSPECIFIED)
							{
							// For example, lengths 10 then 25 give "25"; a later -1 gives
							// UNSPECIFIED; a later 40 then leaves UNSPECIFIED unchanged.
							if (fileDefinitionField.len == -1)
								existingItem.SubItems[1].Text = UNSPECIFIED;
							else
								existingItem.SubItems[1].Text = Max(int.Parse(existingItem.SubItems[1].Text), fileDefinitionField.len).ToString();
							}
						}
					else
						{
						ListViewItem lvItem = new ListViewItem(fileDefinitionField.name);

						// A length of -1 is shown as UNSPECIFIED, which DisplayToObject turns back
						// into -1.
						string x9PrecValue = fileDefinitionField.len != -1
							? fileDefinitionField.len.ToString()
							: UNSPECIFIED;

						lvItem.SubItems.Add(x9PrecValue);
						// Source fields carry the token in the third column where system fields
						// carry a description.
						lvItem.SubItems.Add(_sourceFieldToken);

						_listViewAvailHeadings_FieldName.Items.Add(lvItem);
						// A name missing from _requiredFieldForMapField gets Tag -1, which the
						// comparer puts ahead of every listed field.
						lvItem.Tag = _requiredFieldForMapField.IndexOf(fileDefinitionField.name.Trim());
						}
					}
				}

			_listViewAvailHeadings_FieldName.Sorting = SortOrder.Ascending;

			if (includeAlreadySelected)
				{
				_listViewAvailHeadings_FieldName.Sort();
				return;
				}

			// With placeholders off, the list is ordered by Tag through _lvComparer, which puts
			// fields in source order. With placeholders on, it is sorted alphabetically by the
			// Sorting property alone.
			_listViewAvailHeadings_FieldName.ListViewItemSorter = _lvComparer;
			_listViewAvailHeadings_FieldName.Sort();
			}

		/// <summary>
		/// Rebuilds the available list from systemFields in list order, leaving out names already
		/// selected and giving those selected items their SystemFields.FieldIndex as Tag.
		/// </summary>
		void DisplayToSystemFieldNames(List<SystemField> systemFields, bool includeAlreadySelected)
			{
			// The sorter is cleared first because a comparer left over from the other mode would
			// cast Tags to int during Add. In the clean state, the system-field sort order comes
			// only from Sorting.
			_listViewAvailHeadings_FieldName.ListViewItemSorter = null;
			_listViewAvailHeadings_FieldName.Sorting = SortOrder.None;
			_listViewAvailHeadings_FieldName.Items.Clear();

			// A null list leaves the available list empty and unsorted.
			if (systemFields == null)
				{
				return;
				}

			foreach (var fld in systemFields)
				{
				//See if this entry is already visible in the output field table
				int ndxList1 = NextFileFieldItemNumber(fld.FieldName);
				if (ndxList1 != -1)
					{
					_listViewSelected_SystemNames.Items[ndxList1].Tag = SystemFields.FieldIndex(fld.FieldName);
					continue;
					}

				ListViewItem lvItem = new ListViewItem(fld.FieldName);
				// The tooltip shows because the designer sets ShowItemToolTips on this list.
				lvItem.ToolTipText = fld.Description;

				lvItem.SubItems.Add(fld.Length.ToString());
				lvItem.SubItems.Add(fld.Description);

				_listViewAvailHeadings_FieldName.Items.Add(lvItem);
				// Tag is set after Add, so any comparer attached at that moment never sees an item
				// whose Tag is still null.
				lvItem.Tag = SystemFields.FieldIndex(fld.FieldName);
				}

			_listViewAvailHeadings_FieldName.Sorting = SortOrder.Ascending;
			// As in the source-field rebuild: checkbox on means text order, off means order by
			// Tag.
			if (includeAlreadySelected)
				{
				_listViewAvailHeadings_FieldName.Sort();
				return;
				}

			_listViewAvailHeadings_FieldName.ListViewItemSorter = _lvComparer;
			_listViewAvailHeadings_FieldName.Sort();
			}

		/// <summary>
		/// Appends the field to the caller's list and also adds it to the selected list view.
		/// Neither list is checked for duplicates, so a second call for the same field adds it
		/// twice to outputFields.
		/// </summary>
		internal void AddSystemFieldToOutput(List<OutputField> outputFields, SystemField systemFieldType)
			{
			outputFields.Add(new OutputField(systemFieldType.FieldName, systemFieldType.Length, systemFieldType.Description));

			// In system mode the field is already in the available list, so that item is moved,
			// keeping its subitems.
			if (_radioButtonSysFieldName.Checked)
				{
				int ndxList1 = FindSystemFieldNamesIndex(systemFieldType.FieldName);
				// This assumes the system field is present in the available list; if
				// FindSystemFieldNamesIndex returns -1, the indexer throws.
				ListViewItem lvItem1 = _listViewAvailHeadings_FieldName.Items[ndxList1];
				_listViewAvailHeadings_FieldName.Items.Remove(lvItem1);
				_listViewSelected_SystemNames.Items.Add(lvItem1);
				// Tag is set to _requiredFieldForMapField.Count, which is past every source-field
				// position, so the comparer sorts this item after all source fields.
				lvItem1.Tag = _requiredFieldForMapField.Count;
				return;
				}

			// In source mode the system field is not in the available list, so a fresh
			// three-column item is built.
			ListViewItem lvItem = new ListViewItem(systemFieldType.FieldName);

			lvItem.SubItems.Add(systemFieldType.Length.ToString());
			lvItem.SubItems.Add(systemFieldType.Description);

			_listViewSelected_SystemNames.Items.Add(lvItem);
			lvItem.Tag = _requiredFieldForMapField.Count;
			}

		/// <summary>
		/// This wrapper and the next pick a fixed system field by key through
		/// SystemFields.GetField; AddSystemField passes the caller's field on unchanged.
		/// </summary>
		internal void AddDatasetIdField(List<OutputField> outputFields)
			{
			AddSystemFieldToOutput(outputFields, SystemFields.GetField(DATASET_ID));
			}

		internal void AddRelocateIdField(List<OutputField> outputFields)
			{
			AddSystemFieldToOutput(outputFields, SystemFields.GetField(COMBINATION_ID));
			}

		internal void AddSystemField(List<OutputField> outputFields, SystemField systemFieldType)
			{
			AddSystemFieldToOutput(outputFields, systemFieldType);
			}

		/// <summary>
		/// Returns the larger value; used to merge precision values of a repeated source field.
		/// </summary>
		static int Max(int i, int i1)
			{
			return i > i1 ? i : i1;
			}

		/// <summary>
		/// This builds the source-field order that the Tags point into. Each name appears once, in
		/// order of first appearance across the files. Fields that are in a map column list stay
		/// grouped: each one is placed right after the previous map field.
		/// </summary>
		List<string> GetSourceFieldNamesList()
			{
			// Collects the Mapping of every input file that has one; a null file throws, and files
			// without a Mapping add nothing.
			var mapListList = new List<MapList>();
			// Retrieve all of the Map List Indicators from the input files
			foreach (var inputFile in _inputFiles)
				{
				if (inputFile == null)
					{
					throw new NullReferenceException("inFile was null reference in GetSourceFieldNamesList");
					}
				if (inputFile.Mapping == null)
					{
					continue;
					}
				mapListList.Add(inputFile.Mapping);
				}

			// Only membership matters here: each field name is looked up in this list with IndexOf
			// below.
			var listOfMapColumnLists = MapListToColumnList(mapListList);

			var sourceFieldNamesList = new List<string>();
			// Position of the most recently placed map field, or -1 before the first one.
			int lastInsert = -1;
			foreach (InputDataFileCleanse inFile in _inputFiles)
				{
				if (inFile == null)
					throw new NullReferenceException("inFile was null reference in GetSourceFieldNamesList");

				if (inFile.Definition == null)
					{
					continue;
					}
				for (int i = 0; i < inFile.Definition.fields.Count; i++)
					{
					var currInFieldName = inFile.Definition.fields[i].name.Trim();
					// Names are compared after Trim and with case; a name seen in an earlier file
					// keeps its first position.
					if (sourceFieldNamesList.IndexOf(currInFieldName) == -1)
						{
						// Check if the current field name is in a map list
						if (listOfMapColumnLists.IndexOf(currInFieldName) == -1)
							sourceFieldNamesList.Add(currInFieldName);
						else
							{
							// Example: fields A, M1, B, M2 with M1 and M2 in a map list. A gives
							// [A]; M1 is appended, giving [A, M1] with lastInsert 1; B gives [A,
							// M1, B]; M2 is inserted at 2, giving [A, M1, M2, B].
							if (lastInsert == -1)
								sourceFieldNamesList.Add(currInFieldName);
							else
								{
								sourceFieldNamesList.Insert(lastInsert + 1, currInFieldName);
								}

							// Force the insert of next list item into the list after this item
							lastInsert = sourceFieldNamesList.IndexOf(currInFieldName);
							}
						}
					}
				}

			return sourceFieldNamesList;
			}

		public void DisplayToObject(List<OutputField> outputFields)
			{
			// The caller's list is rebuilt from scratch in the on-screen order, so the order of
			// the selected list is the output order. Column 1 holds an integer, or the
			// unspecified placeholder, which is stored as -1.
			outputFields.Clear();
			foreach (ListViewItem lvItem in _listViewSelected_SystemNames.Items)
				{
				// Every item built in this control has three subitems. Convert.ToInt32 throws
				// FormatException if column 1 holds anything other than an integer or UNSPECIFIED.
				outputFields.Add(new OutputField(lvItem.SubItems[0].Text,
												lvItem.SubItems[1].Text == UNSPECIFIED ? -1 : Convert.ToInt32(lvItem.SubItems[1].Text),
												lvItem.SubItems[2].Text));
				}
			}

        /// <summary>
        /// Method sets up the user control with variables or settings that will allow
        /// the data mapping methods to function. If this method is not invoked, the
        /// create new file or merge with original file will not work as intended.
        /// This sets up the user control to work in the specific project instance
        /// </summary>
        /// <param name="clearSelected"></param>
        /// <param name="inputFiles"></param>
        public void InitialiseOutputAvailableFields(bool clearSelected, List<InputDataFileCleanse> inputFiles)
			{
			// The field list must be assigned before GetSourceFieldNamesList and the display
			// refresh, since both read _inputFiles.
			_inputFiles = inputFiles;
			_requiredFieldForMapField = GetSourceFieldNamesList();
			// With clearSelected false, the current selection stays and the refresh below re-tags
			// it against the new field order.
			if (clearSelected)
				_listViewSelected_SystemNames.Items.Clear();

			// Rebuilds the available list in whichever mode is checked, using the new files.
			UpdateSystemFieldNamesDisplay();
			}

		/// <summary>
		/// Reads and writes _sourceFieldToken directly; items already shown keep their old token.
		/// </summary>
		public string SourceFieldToken
			{
			get { return _sourceFieldToken; }
			set { _sourceFieldToken = value; }
			}

		/// <summary>
		/// This returns the insert position that keeps the available list ordered by Tag. It counts
		/// items until the first one whose Tag is larger. An item whose Tag cannot be cast to int
		/// is logged and then skipped without being counted.
		/// </summary>
		int GetIndex(ListViewItem item)
			{
			int index = 0;
			foreach (ListViewItem lvItem in _listViewAvailHeadings_FieldName.Items)
				{
				if (item.Tag == null)
					{
					throw new NullReferenceException("lvItem.SubItems[(int)OutputListViewFields.X9_100_PRECISION_VALUE].Text was undefined in GetIndex");
					}

				try
					{
					// Example: available Tags 0, 2, 5 and an item with Tag 3 give index 2. An
					// equal Tag does not break, so ties land after the existing equal items.
					if ((int)lvItem.Tag > (int)item.Tag)
						break;
					index++;
					}
					catch
					{
					if (lvItem.Tag == null)
					    Trace.WriteLine(string.Concat(lvItem.Text, " is null"));
					else if (item.Tag == null)
					    Trace.WriteLine(string.Concat(item.Text, " is null"));
					else
					    Trace.WriteLine(string.Concat("Text is null", item.Text));
					}
				}
			return index;
			}

		/// <summary>
		/// This returns the position that keeps an alphabetically sorted list in order, using a
		/// culture-sensitive string.Compare.
		/// </summary>
		int GetIndexByText(ListViewItem item)
			{
			int ndxTo = 0;
			foreach (ListViewItem lvItem in _listViewAvailHeadings_FieldName.Items)
				{
				// Example: "Amount", "Name", "Zip" with new item "City" gives 1, placing it
				// between Amount and Name.
				if (string.Compare(item.Text, lvItem.Text) < 0)
					break;
				ndxTo++;
				}
			return ndxTo;
			}

		/// <summary>
		/// An item with no Tag can only be placed by its text. Otherwise the position follows the
		/// same order the list was last sorted by, which depends on the placeholder checkbox.
		/// </summary>
		int GetInsertIndex(ListViewItem item)
			{
			if (item.Tag == null)
				return GetIndexByText(item);
			// The checkbox state matches the order of the last rebuild, because toggling it
			// triggers a rebuild.
			return !_checkboxIncludeFieldPlaceholders.Checked 
				? GetIndex(item) 
				: GetIndexByText(item);
			}

		/// <summary>
		/// A field counts as present when FindFieldByName returns anything other than -1.
		/// </summary>
		static bool Exists(string itemText, FileDefinitionFieldCollection inputFields)
			{
			return (inputFields.FindFieldByName(itemText) != -1);
			}

		/// <summary>
		/// Returns true at the first input file whose fields contain the name. Unlike the display
		/// builders, which skip files without a Definition, this throws for a null list, a null
		/// file or a null Definition.
		/// </summary>
		bool FileFieldNameExists(string itemText)
			{
			if (_inputFiles == null)
				throw new NullReferenceException("_inputFiles was null in FileFieldNameExists");

			foreach (var inFile in _inputFiles)
				{
				if (inFile == null)
					{
					throw new NullReferenceException("inFile was null in FileFieldNameExists in #2");
					}
				if (inFile.Definition == null)
					{
					throw new NullReferenceException("inFile.Definition was null in FileFieldNameExists in #3");
					}
				if (Exists(itemText, inFile.Definition.fields))
					return true;
				}
			return false;
			}

		void MoveSelectedItemToAvailableDisplayList(ListViewItem item)
			{
			// The position comes from GetInsertIndex, so the returned item lands where the current
			// sort order would put it.
			int ndxTarget = GetInsertIndex(item);
			_listViewAvailHeadings_FieldName.Items.Insert(ndxTarget, item);
			}

		/// <summary>
		/// A selected item goes back to the available list only when that list is currently showing
		/// its kind of field, system or source. Otherwise it is dropped from both lists and
		/// reappears the next time the list is rebuilt.
		/// </summary>
		void MoveSelectedItemToProperDisplayList(ListViewItem item)
			{
			// System fields return only while the system list is shown; in source mode they are
			// dropped.
			if (SystemFields.Found(item.Text))
				{
                if (_radioButtonSysFieldName.Checked)
                    {
                    MoveSelectedItemToAvailableDisplayList(item);
                    return;
                    }
				}
			else
				{
				// A name found in no input file and not a system field has no home list, so it is
				// discarded.
				if (!FileFieldNameExists(item.Text))
					{
					// Must have been an INSERTED item
					return;
					}
				// Source fields return only while the source list is shown; in system mode they
				// are dropped.
				if (_radioButtonSourceName.Checked)
					{
					MoveSelectedItemToAvailableDisplayList(item);
					}
				}
			}

		/// <summary>
		/// Moves each selected available item to the end of the selected list, keeping its Tag and
		/// subitems.
		/// </summary>
		void AddOneToSelectedListButton_Click(object sender, EventArgs e)
			{
			ListViewItem lastItem = null;

			// SelectedItems[0] is taken each time because removing an item also removes it from
			// the selection, so the loop ends when nothing selected is left.
			while (_listViewAvailHeadings_FieldName.SelectedItems.Count > 0)
				{
				ListViewItem itemToMove = _listViewAvailHeadings_FieldName.SelectedItems[0];
				// The item that follows the last moved one is remembered, so the selection can
				// move to it and repeated clicks walk down the list.
				if (_listViewAvailHeadings_FieldName.Items.Count - 1 > itemToMove.Index)
					lastItem = _listViewAvailHeadings_FieldName.Items[itemToMove.Index + 1];
				_listViewAvailHeadings_FieldName.Items.Remove(itemToMove);
				_listViewSelected_SystemNames.Items.Add(itemToMove);
				}
			if (lastItem == null)
				return;

			lastItem.Selected = true;
			_listViewAvailHeadings_FieldName.Focus();
			}

		void AddAllToSelectedListButton_Click(object sender, EventArgs e)
			{
			// Items are taken from the front, so they arrive in the selected list in the same
			// order they had in the available list.
			while (_listViewAvailHeadings_FieldName.Items.Count > 0)
				{
				ListViewItem itemToMove = _listViewAvailHeadings_FieldName.Items[0];
				_listViewAvailHeadings_FieldName.Items.Remove(itemToMove);
				_listViewSelected_SystemNames.Items.Add(itemToMove);
				}
			}

		/// <summary>
		/// Like the forward move, but each item goes through MoveSelectedItemToProperDisplayList
		/// and may be dropped instead of returned.
		/// </summary>
		void AddOneToAvailableListButton_Click(object sender, EventArgs e)
			{
			ListViewItem lastItem = null;

			while (_listViewSelected_SystemNames.SelectedItems.Count > 0)
				{
				ListViewItem itemToMove = _listViewSelected_SystemNames.SelectedItems[0];
				if (_listViewSelected_SystemNames.Items.Count - 1 > itemToMove.Index)
					lastItem = _listViewSelected_SystemNames.Items[itemToMove.Index + 1];
				_listViewSelected_SystemNames.Items.Remove(itemToMove);
				MoveSelectedItemToProperDisplayList(itemToMove);
				}
			if (lastItem == null)
				return;

			lastItem.Selected = true;
			_listViewSelected_SystemNames.Focus();
			}

		/// <summary>
		/// Empties the selected list; items not belonging to the mode currently shown are dropped.
		/// </summary>
		void AddAllToAvailableListButton_Click(object sender, EventArgs e)
			{
			while (_listViewSelected_SystemNames.Items.Count > 0)
				{
				ListViewItem itemToMove = _listViewSelected_SystemNames.Items[0];
				_listViewSelected_SystemNames.Items.Remove(itemToMove);
				MoveSelectedItemToProperDisplayList(itemToMove);
				}
			}

		/// <summary>
		/// Each reorder button requires exactly one selected item, otherwise it shows a message;
		/// here an item already at index 0 is left alone.
		/// </summary>
		void TopButton_Click(object sender, EventArgs e)
			{
			if (_listViewSelected_SystemNames.SelectedItems.Count != 1)
				{
				MessageBox.Show(Messages.SelectOneForPrecedenceChange, _applicationTitle);
				return;
				}
			if (_listViewSelected_SystemNames.SelectedItems[0].Index == 0)
				return;

			ListViewItem itemToMove = _listViewSelected_SystemNames.SelectedItems[0];
			_listViewSelected_SystemNames.Items.Remove(itemToMove);
			_listViewSelected_SystemNames.Items.Insert(0, itemToMove);
			_listViewSelected_SystemNames.Focus();
			}

		/// <summary>
		/// Example: the item at index 3 is removed and inserted at 2, swapping it with the item
		/// above.
		/// </summary>
		void UpButton_Click(object sender, EventArgs e)
			{
			if (_listViewSelected_SystemNames.SelectedItems.Count != 1)
				{
				MessageBox.Show(Messages.SelectOneForPrecedenceChange, _applicationTitle);
				return;
				}
			if (_listViewSelected_SystemNames.SelectedItems[0].Index == 0)
				return;
			var itemFrom = (_listViewSelected_SystemNames.SelectedItems[0].Index);
			var itemToMove = _listViewSelected_SystemNames.SelectedItems[0];
			_listViewSelected_SystemNames.Items.Remove(itemToMove);
			_listViewSelected_SystemNames.Items.Insert(itemFrom - 1, itemToMove);
			_listViewSelected_SystemNames.Focus();
			}

		/// <summary>
		/// Example: in five items, the one at index 2 is removed, leaving four, and inserted at 3,
		/// swapping it with the item below.
		/// </summary>
		void DownButton_Click(object sender, EventArgs e)
			{
			if (_listViewSelected_SystemNames.SelectedItems.Count != 1)
				{
				MessageBox.Show(Messages.SelectOneForPrecedenceChange, _applicationTitle);
				return;
				}
			if (_listViewSelected_SystemNames.SelectedItems[0].Index == _listViewSelected_SystemNames.Items.Count - 1)
				return;
			var itemFrom = (_listViewSelected_SystemNames.SelectedItems[0].Index);
			var itemToMove = _listViewSelected_SystemNames.SelectedItems[0];
			_listViewSelected_SystemNames.Items.Remove(itemToMove);
			_listViewSelected_SystemNames.Items.Insert(itemFrom + 1, itemToMove);
			_listViewSelected_SystemNames.Focus();
			}

		void BottomButton_Click(object sender, EventArgs e)
			{
			if (_listViewSelected_SystemNames.SelectedItems.Count != 1)
				{
				MessageBox.Show(Messages.SelectOneForPrecedenceChange, _applicationTitle);
				return;
				}
			if (_listViewSelected_SystemNames.SelectedItems[0].Index >= _listViewSelected_SystemNames.Items.Count - 1)
				return;
			var itemToMove = _listViewSelected_SystemNames.SelectedItems[0];
			_listViewSelected_SystemNames.Items.Remove(itemToMove);
			// After Remove, Count is the last index plus one, so this Insert appends the item at
			// the end.
			_listViewSelected_SystemNames.Items.Insert(_listViewSelected_SystemNames.Items.Count, itemToMove);
			_listViewSelected_SystemNames.Focus();
			}

		/// <summary>
		/// Each radio handler acts only for the button that became checked, so a switch rebuilds
		/// the list once even though both buttons raise CheckedChanged.
		/// </summary>
		void RadioButtonSysFieldName_CheckedChanged(object sender, EventArgs e)
			{
			if (_radioButtonSysFieldName.Checked)
				DisplayToSystemFieldNames(SystemFields.Fields, _checkboxIncludeFieldPlaceholders.Checked);
			}

		void RadioButtonSourceName_CheckedChanged(object sender, EventArgs e)
			{
			if (_radioButtonSourceName.Checked)
				UpdateDisplayToFieldSource(_checkboxIncludeFieldPlaceholders.Checked);
			}

		/// <summary>
		/// A double-click moves an item only when exactly one is selected.
		/// </summary>
		void ListViewAvailHeadings_FieldName_DoubleClick(object sender, EventArgs e)
			{
			if (_listViewAvailHeadings_FieldName.SelectedItems.Count == 1)
				AddOneToSelectedListButton_Click(null, null);
			}

		/// <summary>
		/// These checks search the caller's OutputField list, not the list views, by exact,
		/// case-sensitive name.
		/// </summary>
		public bool DatasetIdSelected(List<OutputField> outputFields)
			{
			foreach (var outputField in outputFields)
				{
				if (outputField.FieldName == DATASET_ID)
					return true;
				}
			return false;
			}

		/// <summary>
		/// Rebuilding in the current mode also switches between text order and Tag order.
		/// </summary>
		void CheckBoxIncludeFieldPlaceholders_CheckedChanged(object sender, EventArgs e)
			{
			UpdateSystemFieldNamesDisplay();
			}

		public bool RelocateIdSelected(List<OutputField> outputFields)
			{
			foreach (var outputField in outputFields)
				{
				if (outputField.FieldName == COMBINATION_ID)
					return true;
				}
			return false;
			}

		public bool SwiftNameSelected(List<OutputField> outputFields)
			{
			foreach (var outputField in outputFields)
				{
				if (outputField.FieldName == Messages.SwiftAddress4)
					return true;
				}
			return false;
			}

		/// <summary>
		/// The name searched for is built by string.Format from a looked-up pattern,
		/// Messages.SwiftAddress and swiftAddressIndex.
		/// </summary>
		public bool SwiftAddressSelected(List<OutputField> outputFields, int swiftAddressIndex)
			{
			foreach (var outputField in outputFields)
				{
				if (outputField.FieldName == string.Format(StringTable.LookupString(29453), Messages.SwiftAddress, swiftAddressIndex))
					return true;
				}
			return false;
			}

		public bool SwiftFieldSelected(List<OutputField> outputFields, string fieldName)
			{
			foreach (var outputField in outputFields)
				{
				if (outputField.FieldName == fieldName)
					return true;
				}
			return false;
			}

		#region Clean up any resources being used.
		/// <summary>
		/// Disposes the designer container when called from Dispose, then lets the base control
		/// release its own resources.
		/// </summary>
		protected override void Dispose(bool disposing)
			{
			if (disposing)
				{
				if (components != null)
					components.Dispose();
				}
			base.Dispose(disposing);
			}
		#endregion

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		void InitializeComponent()
			{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlSuppressFieldSelector));
			_columnHeader1 = new System.Windows.Forms.ColumnHeader();
			_columnHeader3 = new System.Windows.Forms.ColumnHeader();
			_columnHeader4 = new System.Windows.Forms.ColumnHeader();
			_columnHeader7 = new System.Windows.Forms.ColumnHeader();
			_columnHeader8 = new System.Windows.Forms.ColumnHeader();
			_columnHeader9 = new System.Windows.Forms.ColumnHeader();
			_columnHeader14 = new System.Windows.Forms.ColumnHeader();
			_columnHeader15 = new System.Windows.Forms.ColumnHeader();
			_columnHeader16 = new System.Windows.Forms.ColumnHeader();
			_columnHeader21 = new System.Windows.Forms.ColumnHeader();
			_columnHeader22 = new System.Windows.Forms.ColumnHeader();
			_columnHeader23 = new System.Windows.Forms.ColumnHeader();
			_panelBackground = new DevComponents.DotNetBar.Controls.GroupPanel();
			_groupPanel2 = new DevComponents.DotNetBar.Controls.GroupPanel();
			_checkboxIncludeFieldPlaceholders = new DevComponents.DotNetBar.Controls.CheckBoxX();
			_radioButtonSysFieldName = new DevComponents.DotNetBar.Controls.CheckBoxX();
			_radioButtonSourceName = new DevComponents.DotNetBar.Controls.CheckBoxX();
			_groupPanel1 = new DevComponents.DotNetBar.Controls.GroupPanel();
			_topButton = new DevComponents.DotNetBar.ButtonX();
			_upButton = new DevComponents.DotNetBar.ButtonX();
			_bottomButton = new DevComponents.DotNetBar.ButtonX();
			_downButton = new DevComponents.DotNetBar.ButtonX();
			_addAllToAvailableListButton = new DevComponents.DotNetBar.ButtonX();
			_addOneToAvailableListButton = new DevComponents.DotNetBar.ButtonX();
			_addAllToSelectedListButton = new DevComponents.DotNetBar.ButtonX();
			_addOneToSelectedListButton = new DevComponents.DotNetBar.ButtonX();
			_listViewSelected_SystemNames = new DevComponents.DotNetBar.Controls.ListViewEx();
			_columnHeader1Selected = new System.Windows.Forms.ColumnHeader();
			_columnHeader2Selected = new System.Windows.Forms.ColumnHeader();
			_columnHeader3Selected = new System.Windows.Forms.ColumnHeader();
			_listViewAvailHeadings_FieldName = new DevComponents.DotNetBar.Controls.ListViewEx();
			_columnHeader4Available = new System.Windows.Forms.ColumnHeader();
			_columnHeader5Available = new System.Windows.Forms.ColumnHeader();
			_columnHeader6Available = new System.Windows.Forms.ColumnHeader();
			_labelSelectedSystemNames = new DevComponents.DotNetBar.LabelX();
			_labelAvailableHeadings = new DevComponents.DotNetBar.LabelX();
			_labelX1 = new DevComponents.DotNetBar.LabelX();
			_helpProvider1 = new System.Windows.Forms.HelpProvider();
			_panelBackground.SuspendLayout();
			_groupPanel2.SuspendLayout();
			_groupPanel1.SuspendLayout();
			SuspendLayout();
			// 
			// _columnHeader1
			// 
			_columnHeader1.Text = Messages.SuppressOutputFieldTitle;
			_columnHeader1.Width = 85;
			// 
			// _columnHeader3
			// 
			_columnHeader3.Text = Messages.X9100PrecisionValue;
			_columnHeader3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			_columnHeader3.Width = 40;
			// 
			// _columnHeader4
			// 
			_columnHeader4.Text = Messages.CommentTitle;
			_columnHeader4.Width = 120;
			// 
			// _columnHeader7
			// 
			_columnHeader7.Text = Messages.SuppressOutputFieldTitle;
			_columnHeader7.Width = 85;
			// 
			// _columnHeader8
			// 
			_columnHeader8.Text = Messages.X9100PrecisionValue;
			_columnHeader8.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			_columnHeader8.Width = 40;
			// 
			// _columnHeader9
			// 
			_columnHeader9.Text = Messages.CommentTitle;
			_columnHeader9.Width = 186;
			// 
			// _columnHeader14
			// 
			_columnHeader14.Text = Messages.SuppressOutputFieldTitle;
			_columnHeader14.Width = 85;
			// 
			// _columnHeader15
			// 
			_columnHeader15.Text = Messages.X9100PrecisionValue;
			_columnHeader15.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			_columnHeader15.Width = 40;
			// 
			// _columnHeader16
			// 
			_columnHeader16.Text = Messages.CommentTitle;
			_columnHeader16.Width = 120;
			// 
			// _columnHeader21
			// 
			_columnHeader21.Text = Messages.SuppressOutputFieldTitle;
			_columnHeader21.Width = 85;
			// 
			// _columnHeader22
			// 
			_columnHeader22.Text = Messages.X9100PrecisionValue;
			_columnHeader22.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			_columnHeader22.Width = 40;
			// 
			// _columnHeader23
			// 
			_columnHeader23.Text = Messages.CommentTitle;
			_columnHeader23.Width = 186;
			// 
			// _panelBackground
			// 
			_panelBackground.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(252)))), ((int)(((byte)(254)))));
			_panelBackground.CanvasColor = System.Drawing.SystemColors.Control;
			_panelBackground.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			_panelBackground.Controls.Add(_groupPanel2);
			_panelBackground.Controls.Add(_groupPanel1);
			_panelBackground.Controls.Add(_addAllToAvailableListButton);
			_panelBackground.Controls.Add(_addOneToAvailableListButton);
			_panelBackground.Controls.Add(_addAllToSelectedListButton);
			_panelBackground.Controls.Add(_addOneToSelectedListButton);
			_panelBackground.Controls.Add(_listViewSelected_SystemNames);
			_panelBackground.Controls.Add(_listViewAvailHeadings_FieldName);
			_panelBackground.Controls.Add(_labelSelectedSystemNames);
			_panelBackground.Controls.Add(_labelAvailableHeadings);
			_panelBackground.Controls.Add(_labelX1);
			_panelBackground.DisabledBackColor = System.Drawing.Color.Empty;
			_panelBackground.Location = new System.Drawing.Point(0, 0);
			_panelBackground.Name = "_panelBackground";
			_panelBackground.Size = new System.Drawing.Size(743, 390);
			// 
			// 
			// 
			_panelBackground.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			_panelBackground.Style.BackColorGradientAngle = 90;
			_panelBackground.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			_panelBackground.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			_panelBackground.Style.BorderBottomWidth = 1;
			_panelBackground.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			_panelBackground.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			_panelBackground.Style.BorderLeftWidth = 1;
			_panelBackground.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			_panelBackground.Style.BorderRightWidth = 1;
			_panelBackground.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			_panelBackground.Style.BorderTopWidth = 1;
			_panelBackground.Style.CornerDiameter = 4;
			_panelBackground.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			_panelBackground.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
			_panelBackground.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			_panelBackground.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
			_panelBackground.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			_panelBackground.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			_panelBackground.TabIndex = 0;
			// 
			// _groupPanel2
			// 
			_groupPanel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(252)))), ((int)(((byte)(252)))));
			_groupPanel2.CanvasColor = System.Drawing.SystemColors.Control;
			_groupPanel2.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			_groupPanel2.Controls.Add(_checkboxIncludeFieldPlaceholders);
			_groupPanel2.Controls.Add(_radioButtonSysFieldName);
			_groupPanel2.Controls.Add(_radioButtonSourceName);
			_groupPanel2.DisabledBackColor = System.Drawing.Color.Empty;
			_groupPanel2.Location = new System.Drawing.Point(0, 331);
			_groupPanel2.Name = "_groupPanel2";
			_groupPanel2.Size = new System.Drawing.Size(321, 50);
			// 
			// 
			// 
			_groupPanel2.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			_groupPanel2.Style.BackColorGradientAngle = 90;
			_groupPanel2.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			_groupPanel2.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			_groupPanel2.Style.BorderBottomWidth = 1;
			_groupPanel2.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			_groupPanel2.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			_groupPanel2.Style.BorderLeftWidth = 1;
			_groupPanel2.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			_groupPanel2.Style.BorderRightWidth = 1;
			_groupPanel2.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			_groupPanel2.Style.BorderTopWidth = 1;
			_groupPanel2.Style.CornerDiameter = 4;
			_groupPanel2.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			_groupPanel2.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
			_groupPanel2.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			_groupPanel2.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
			_groupPanel2.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			_groupPanel2.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			_groupPanel2.TabIndex = 26;
			_groupPanel2.Text = StringTable.LookupString(30028);
			// 
			// _checkboxIncludeFieldPlaceholders
			// 
			// 
			// 
			// 
			_checkboxIncludeFieldPlaceholders.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			_checkboxIncludeFieldPlaceholders.Location = new System.Drawing.Point(243, 3);
			_checkboxIncludeFieldPlaceholders.Name = "_checkboxIncludeFieldPlaceholders";
			_checkboxIncludeFieldPlaceholders.Size = new System.Drawing.Size(68, 23);
			_checkboxIncludeFieldPlaceholders.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			_checkboxIncludeFieldPlaceholders.TabIndex = 5;
			_checkboxIncludeFieldPlaceholders.Text = Messages.inheritAllFields;
			_checkboxIncludeFieldPlaceholders.CheckedChanged += CheckBoxIncludeFieldPlaceholders_CheckedChanged;
			// 
			// _radioButtonSysFieldName
			// 
			// 
			// 
			// 
			_radioButtonSysFieldName.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			_radioButtonSysFieldName.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			_radioButtonSysFieldName.Location = new System.Drawing.Point(89, 3);
			_radioButtonSysFieldName.Name = "_radioButtonSysFieldName";
			_radioButtonSysFieldName.Size = new System.Drawing.Size(66, 23);
			_radioButtonSysFieldName.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			_radioButtonSysFieldName.TabIndex = 4;
			_radioButtonSysFieldName.Text = Messages.System;
			_radioButtonSysFieldName.CheckedChanged += RadioButtonSysFieldName_CheckedChanged;
			// 
			// _radioButtonSourceName
			// 
			// 
			// 
			// 
			_radioButtonSourceName.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			_radioButtonSourceName.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			_radioButtonSourceName.Checked = true;
			_radioButtonSourceName.CheckState = System.Windows.Forms.CheckState.Checked;
			_radioButtonSourceName.CheckValue = "Y";
			_radioButtonSourceName.Location = new System.Drawing.Point(12, 3);
			_radioButtonSourceName.Name = "_radioButtonSourceName";
			_radioButtonSourceName.Size = new System.Drawing.Size(66, 23);
			_radioButtonSourceName.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			_radioButtonSourceName.TabIndex = 3;
			_radioButtonSourceName.Text = Messages.Source;
			_radioButtonSourceName.CheckedChanged += RadioButtonSourceName_CheckedChanged;
			// 
			// _groupPanel1
			// 
			_groupPanel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(252)))), ((int)(((byte)(252)))));
			_groupPanel1.CanvasColor = System.Drawing.SystemColors.Control;
			_groupPanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			_groupPanel1.Controls.Add(_topButton);
			_groupPanel1.Controls.Add(_upButton);
			_groupPanel1.Controls.Add(_bottomButton);
			_groupPanel1.Controls.Add(_downButton);
			_groupPanel1.DisabledBackColor = System.Drawing.Color.Empty;
			_groupPanel1.Location = new System.Drawing.Point(408, 331);
			_groupPanel1.Name = "_groupPanel1";
			_groupPanel1.Size = new System.Drawing.Size(327, 47);
			// 
			// 
			// 
			_groupPanel1.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			_groupPanel1.Style.BackColorGradientAngle = 90;
			_groupPanel1.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			_groupPanel1.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			_groupPanel1.Style.BorderBottomWidth = 1;
			_groupPanel1.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			_groupPanel1.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			_groupPanel1.Style.BorderLeftWidth = 1;
			_groupPanel1.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			_groupPanel1.Style.BorderRightWidth = 1;
			_groupPanel1.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			_groupPanel1.Style.BorderTopWidth = 1;
			_groupPanel1.Style.CornerDiameter = 4;
			_groupPanel1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			_groupPanel1.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
			_groupPanel1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			_groupPanel1.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
			_groupPanel1.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			_groupPanel1.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			_groupPanel1.TabIndex = 25;
			_groupPanel1.Text = StringTable.LookupString(4572);
			// 
			// _topButton
			// 
			_topButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			_topButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			_helpProvider1.SetHelpKeyword(_topButton, Messages.HelpUserControlSelectOutputFields2);
			_helpProvider1.SetHelpNavigator(_topButton, System.Windows.Forms.HelpNavigator.TopicId);
			_topButton.Image = ((System.Drawing.Image)(resources.GetObject(Messages.itemtobackid)));
			_topButton.ImageFixedSize = new System.Drawing.Size(40, 32);
			_topButton.Location = new System.Drawing.Point(37, 2);
			_topButton.Name = "_topButton";
			_helpProvider1.SetShowHelp(_topButton, true);
			_topButton.Size = new System.Drawing.Size(40, 20);
			_topButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			_topButton.TabIndex = 0;
			_topButton.Tooltip = StringTable.LookupString(10431);
			_topButton.Click += TopButton_Click;
			// 
			// _upButton
			// 
			_upButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			_upButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			_helpProvider1.SetHelpKeyword(_upButton, Messages.HelpUserControlSelectOutputFields2);
			_helpProvider1.SetHelpNavigator(_upButton, System.Windows.Forms.HelpNavigator.TopicId);
			_upButton.Image = ((System.Drawing.Image)(resources.GetObject(Messages.BackToItemId)));
			_upButton.ImageFixedSize = new System.Drawing.Size(40, 32);
			_upButton.Location = new System.Drawing.Point(100, 2);
			_upButton.Name = "_upButton";
			_helpProvider1.SetShowHelp(_upButton, true);
			_upButton.Size = new System.Drawing.Size(40, 20);
			_upButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			_upButton.TabIndex = 1;
			_upButton.Tooltip = StringTable.LookupString(10432);
			_upButton.Click += UpButton_Click;
			// 
			// _bottomButton
			// 
			_bottomButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			_bottomButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			_helpProvider1.SetHelpKeyword(_bottomButton, Messages.HelpUserControlSelectOutputFields2);
			_helpProvider1.SetHelpNavigator(_bottomButton, System.Windows.Forms.HelpNavigator.TopicId);
			_bottomButton.Image = ((System.Drawing.Image)(resources.GetObject(Messages.upId)));
			_bottomButton.ImageFixedSize = new System.Drawing.Size(40, 32);
			_bottomButton.Location = new System.Drawing.Point(247, 3);
			_bottomButton.Name = "_bottomButton";
			_helpProvider1.SetShowHelp(_bottomButton, true);
			_bottomButton.Size = new System.Drawing.Size(40, 20);
			_bottomButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			_bottomButton.TabIndex = 3;
			_bottomButton.Tooltip = StringTable.LookupString(12277);
			_bottomButton.Click += BottomButton_Click;
			// 
			// _downButton
			// 
			_downButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			_downButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			_helpProvider1.SetHelpKeyword(_downButton, Messages.HelpUserControlSelectOutputFields2);
			_helpProvider1.SetHelpNavigator(_downButton, System.Windows.Forms.HelpNavigator.TopicId);
			_downButton.Image = ((System.Drawing.Image)(resources.GetObject(Messages.downId)));
			_downButton.ImageFixedSize = new System.Drawing.Size(40, 32);
			_downButton.Location = new System.Drawing.Point(184, 3);
			_downButton.Name = "_downButton";
			_helpProvider1.SetShowHelp(_downButton, true);
			_downButton.Size = new System.Drawing.Size(40, 20);
			_downButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			_downButton.TabIndex = 2;
			_downButton.Tooltip = StringTable.LookupString(12053);
			_downButton.Click += DownButton_Click;
			// 
			// _addAllToAvailableListButton
			// 
			_addAllToAvailableListButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			_addAllToAvailableListButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			_helpProvider1.SetHelpKeyword(_addAllToAvailableListButton, Messages.HelpUserControlSelectOutputFields3All);
			_helpProvider1.SetHelpNavigator(_addAllToAvailableListButton, System.Windows.Forms.HelpNavigator.TopicId);
			_addAllToAvailableListButton.Location = new System.Drawing.Point(327, 198);
			_addAllToAvailableListButton.Name = "_addAllToAvailableListButton";
			_helpProvider1.SetShowHelp(_addAllToAvailableListButton, true);
			_addAllToAvailableListButton.Size = new System.Drawing.Size(75, 23);
			_addAllToAvailableListButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			_addAllToAvailableListButton.TabIndex = 24;
			_addAllToAvailableListButton.Text = Messages.AddAllLeftarrow;
			_addAllToAvailableListButton.Tooltip = StringTable.LookupString(9620);
			_addAllToAvailableListButton.Click += AddAllToAvailableListButton_Click;
			// 
			// _addOneToAvailableListButton
			// 
			_addOneToAvailableListButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			_addOneToAvailableListButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			_helpProvider1.SetHelpKeyword(_addOneToAvailableListButton, Messages.HelpUserControlSelectOutputFields3All);
			_helpProvider1.SetHelpNavigator(_addOneToAvailableListButton, System.Windows.Forms.HelpNavigator.TopicId);
			_addOneToAvailableListButton.Location = new System.Drawing.Point(327, 169);
			_addOneToAvailableListButton.Name = "_addOneToAvailableListButton";
			_helpProvider1.SetShowHelp(_addOneToAvailableListButton, true);
			_addOneToAvailableListButton.Size = new System.Drawing.Size(75, 23);
			_addOneToAvailableListButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			_addOneToAvailableListButton.TabIndex = 23;
			_addOneToAvailableListButton.Text = Messages.Unassign;
			_addOneToAvailableListButton.Tooltip = StringTable.LookupString(9441);
			_addOneToAvailableListButton.Click += AddOneToAvailableListButton_Click;
			// 
			// _addAllToSelectedListButton
			// 
			_addAllToSelectedListButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			_addAllToSelectedListButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			_helpProvider1.SetHelpKeyword(_addAllToSelectedListButton, Messages.HelpUserControlSelectOutputFields3All);
			_helpProvider1.SetHelpNavigator(_addAllToSelectedListButton, System.Windows.Forms.HelpNavigator.TopicId);
			_addAllToSelectedListButton.Location = new System.Drawing.Point(327, 116);
			_addAllToSelectedListButton.Name = "_addAllToSelectedListButton";
			_helpProvider1.SetShowHelp(_addAllToSelectedListButton, true);
			_addAllToSelectedListButton.Size = new System.Drawing.Size(75, 23);
			_addAllToSelectedListButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			_addAllToSelectedListButton.TabIndex = 22;
			_addAllToSelectedListButton.Text = Messages.AddAllRightarrow;
			_addAllToSelectedListButton.Tooltip = StringTable.LookupString(15963);
			_addAllToSelectedListButton.Click += AddAllToSelectedListButton_Click;
			// 
			// _addOneToSelectedListButton
			// 
			_addOneToSelectedListButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			_addOneToSelectedListButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			_helpProvider1.SetHelpKeyword(_addOneToSelectedListButton, Messages.HelpUserControlSelectOutputFields3All);
			_helpProvider1.SetHelpNavigator(_addOneToSelectedListButton, System.Windows.Forms.HelpNavigator.TopicId);
			_addOneToSelectedListButton.Location = new System.Drawing.Point(327, 87);
			_addOneToSelectedListButton.Name = "_addOneToSelectedListButton";
			_helpProvider1.SetShowHelp(_addOneToSelectedListButton, true);
			_addOneToSelectedListButton.Size = new System.Drawing.Size(75, 23);
			_addOneToSelectedListButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			_addOneToSelectedListButton.TabIndex = 21;
			_addOneToSelectedListButton.Text = Messages.Assign;
			_addOneToSelectedListButton.Tooltip = StringTable.LookupString(12605);
			_addOneToSelectedListButton.Click += AddOneToSelectedListButton_Click;
			// 
			// _listViewSelected_SystemNames
			// 
			_listViewSelected_SystemNames.BackColor = System.Drawing.Color.White;
			// 
			// 
			// 
			_listViewSelected_SystemNames.Border.Class = "ListViewBorder";
			_listViewSelected_SystemNames.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			_listViewSelected_SystemNames.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            _columnHeader1Selected,
            _columnHeader2Selected,
            _columnHeader3Selected});
			_listViewSelected_SystemNames.DisabledBackColor = System.Drawing.Color.Empty;
			_listViewSelected_SystemNames.ForeColor = System.Drawing.Color.Black;
			_listViewSelected_SystemNames.GridLines = true;
			_listViewSelected_SystemNames.HideSelection = false;
			_listViewSelected_SystemNames.Location = new System.Drawing.Point(408, 68);
			_listViewSelected_SystemNames.Name = "_listViewSelected_SystemNames";
			_listViewSelected_SystemNames.Size = new System.Drawing.Size(329, 258);
			_listViewSelected_SystemNames.TabIndex = 20;
			_listViewSelected_SystemNames.UseCompatibleStateImageBehavior = false;
			_listViewSelected_SystemNames.View = System.Windows.Forms.View.Details;
			// 
			// _columnHeader1Selected
			// 
			_columnHeader1Selected.Text = Messages.SuppressOutputFieldTitle;
			_columnHeader1Selected.Width = 136;
			// 
			// _columnHeader2Selected
			// 
			_columnHeader2Selected.Text = Messages.X9100PrecisionValue;
			_columnHeader2Selected.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			_columnHeader2Selected.Width = 35;
			// 
			// _columnHeader3Selected
			// 
			_columnHeader3Selected.Text = Messages.CommentTitle;
			_columnHeader3Selected.Width = 141;
			// 
			// _listViewAvailHeadings_FieldName
			// 
			_listViewAvailHeadings_FieldName.BackColor = System.Drawing.Color.White;
			// 
			// 
			// 
			_listViewAvailHeadings_FieldName.Border.Class = "ListViewBorder";
			_listViewAvailHeadings_FieldName.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			_listViewAvailHeadings_FieldName.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            _columnHeader4Available,
            _columnHeader5Available,
            _columnHeader6Available});
			_listViewAvailHeadings_FieldName.DisabledBackColor = System.Drawing.Color.Empty;
			_listViewAvailHeadings_FieldName.ForeColor = System.Drawing.Color.Black;
			_listViewAvailHeadings_FieldName.GridLines = true;
			_listViewAvailHeadings_FieldName.HideSelection = false;
			_listViewAvailHeadings_FieldName.Location = new System.Drawing.Point(0, 68);
			_listViewAvailHeadings_FieldName.Name = "_listViewAvailHeadings_FieldName";
			_listViewAvailHeadings_FieldName.ShowItemToolTips = true;
			_listViewAvailHeadings_FieldName.Size = new System.Drawing.Size(321, 258);
			_listViewAvailHeadings_FieldName.TabIndex = 19;
			_listViewAvailHeadings_FieldName.UseCompatibleStateImageBehavior = false;
			_listViewAvailHeadings_FieldName.View = System.Windows.Forms.View.Details;
			_listViewAvailHeadings_FieldName.DoubleClick += ListViewAvailHeadings_FieldName_DoubleClick;
			// 
			// _columnHeader4Available
			// 
			_columnHeader4Available.Text = Messages.SuppressOutputFieldTitle;
			_columnHeader4Available.Width = 138;
			// 
			// _columnHeader5Available
			// 
			_columnHeader5Available.Text = Messages.X9100PrecisionValue;
			_columnHeader5Available.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			_columnHeader5Available.Width = 38;
			// 
			// _columnHeader6Available
			// 
			_columnHeader6Available.Text = Messages.CommentTitle;
			_columnHeader6Available.Width = 137;
			// 
			// _labelSelectedSystemNames
			// 
			_labelSelectedSystemNames.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(252)))), ((int)(((byte)(252)))));
			// 
			// 
			// 
			_labelSelectedSystemNames.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			_labelSelectedSystemNames.Location = new System.Drawing.Point(408, 41);
			_labelSelectedSystemNames.Name = "_labelSelectedSystemNames";
			_labelSelectedSystemNames.Size = new System.Drawing.Size(327, 23);
			_labelSelectedSystemNames.TabIndex = 18;
			_labelSelectedSystemNames.Text = Messages.SuppressOutputFieldListHeading;
			_labelSelectedSystemNames.TextAlignment = System.Drawing.StringAlignment.Center;
			// 
			// _labelAvailableHeadings
			// 
			_labelAvailableHeadings.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(252)))), ((int)(((byte)(252)))));
			// 
			// 
			// 
			_labelAvailableHeadings.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			_labelAvailableHeadings.Location = new System.Drawing.Point(0, 41);
			_labelAvailableHeadings.Name = "_labelAvailableHeadings";
			_labelAvailableHeadings.Size = new System.Drawing.Size(321, 23);
			_labelAvailableHeadings.TabIndex = 17;
			_labelAvailableHeadings.Text = Messages.AvailableOutputFieldListHeading;
			_labelAvailableHeadings.TextAlignment = System.Drawing.StringAlignment.Center;
			// 
			// _labelX1
			// 
			_labelX1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
			// 
			// 
			// 
			_labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			_labelX1.Dock = System.Windows.Forms.DockStyle.Top;
			_labelX1.Location = new System.Drawing.Point(0, 0);
			_labelX1.Name = "_labelX1";
			_labelX1.Size = new System.Drawing.Size(737, 36);
			_labelX1.TabIndex = 2;
			_labelX1.Text = Messages.DescriptionFieldOutput;
			_labelX1.TextAlignment = System.Drawing.StringAlignment.Center;
			// 
			// _helpProvider1
			// 
			_helpProvider1.HelpNamespace = Messages.HelpBooks;
			// 
			// WorkspaceOutputFieldNames
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			Controls.Add(_panelBackground);
			Name = "WorkspaceOutputFieldNames";
			Size = new System.Drawing.Size(745, 390);
			_panelBackground.ResumeLayout(false);
			_groupPanel2.ResumeLayout(false);
			_groupPanel1.ResumeLayout(false);
			ResumeLayout(false);

			}
		#endregion

		enum ListColumn
			{
			Name = 0,
			Position = 1,
			Length = 2
			}

		System.ComponentModel.IContainer components = null;
		ColumnHeader _columnHeader1;
		ColumnHeader _columnHeader3;
		ColumnHeader _columnHeader4;
		ColumnHeader _columnHeader7;
		ColumnHeader _columnHeader8;
		ColumnHeader _columnHeader9;
		ColumnHeader _columnHeader14;
		ColumnHeader _columnHeader15;
		ColumnHeader _columnHeader16;
		ColumnHeader _columnHeader21;
		ColumnHeader _columnHeader22;
		ColumnHeader _columnHeader23;
		DevComponents.DotNetBar.Controls.GroupPanel _panelBackground;
		DevComponents.DotNetBar.LabelX _labelSelectedSystemNames;
		DevComponents.DotNetBar.Controls.GroupPanel _groupPanel1;
		DevComponents.DotNetBar.ButtonX _addOneToAvailableListButton;
		DevComponents.DotNetBar.ButtonX _addOneToSelectedListButton;
		DevComponents.DotNetBar.ButtonX _topButton;
		DevComponents.DotNetBar.ButtonX _bottomButton;
		DevComponents.DotNetBar.ButtonX _downButton;
		DevComponents.DotNetBar.ButtonX _upButton;
		DevComponents.DotNetBar.ButtonX _addAllToAvailableListButton;
		DevComponents.DotNetBar.ButtonX _addAllToSelectedListButton;
		/// <summary>
		/// Selected list: its item order is the output order read by DisplayToObject.
		/// </summary>
		DevComponents.DotNetBar.Controls.ListViewEx _listViewSelected_SystemNames;
		ColumnHeader _columnHeader1Selected;
		ColumnHeader _columnHeader2Selected;
		ColumnHeader _columnHeader3Selected;
		/// <summary>
		/// Available list: rebuilt from system or source fields, and sorted by text or by Tag.
		/// </summary>
		DevComponents.DotNetBar.Controls.ListViewEx _listViewAvailHeadings_FieldName;
		ColumnHeader _columnHeader4Available;
		ColumnHeader _columnHeader5Available;
		ColumnHeader _columnHeader6Available;
		DevComponents.DotNetBar.LabelX _labelAvailableHeadings;
		DevComponents.DotNetBar.LabelX _labelX1;
		DevComponents.DotNetBar.Controls.GroupPanel _groupPanel2;
		/// <summary>
		/// Checked means the available list is sorted by text; unchecked means it is ordered by
		/// Tag.
		/// </summary>
		DevComponents.DotNetBar.Controls.CheckBoxX _checkboxIncludeFieldPlaceholders;
		DevComponents.DotNetBar.Controls.CheckBoxX _radioButtonSysFieldName;
		/// <summary>
		/// The designer starts this button checked, so a new control begins in source-field mode.
		/// </summary>
		DevComponents.DotNetBar.Controls.CheckBoxX _radioButtonSourceName;
		System.Windows.Forms.HelpProvider _helpProvider1;

		/// <summary>
		/// Orders items by their int Tag in ascending order. Every item in the list must have an
		/// int Tag, or the cast throws while sorting.
		/// </summary>
		internal class FieldItemComparer : IComparer
			{
			public int Compare(object x, object y)
				{
				// The ListViewItem and int casts throw if an item is not a ListViewItem or its Tag
				// is null or not an int.
				int itemX = (int)((ListViewItem)x).Tag;
				int itemY = (int)((ListViewItem)y).Tag;

				// Example: Tags 3 and -1 return 1, so the item tagged -1 sorts first.
				if (itemX > itemY)
					return 1;
				if (itemY > itemX)
					return -1;
				return 0;
				}
			}
		}
	}
