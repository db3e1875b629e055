/*
 * Lets a user cut each record of a file into fixed-width fields by editing a grid of rows, each
 * with a name, a 1-based start, a length and the sample text in that span. SetInputFileDefinition
 * stores the path and definition, and DisplayFileDefinition opens a CysalinDataReader, hands it to
 * the navigator and builds the rows from the first record. Each edit (the buttons, a click in the
 * sample column, or typing a length) reshapes _Dt. UpdateFileDefinition then copies the rows back
 * into the definition and swaps in a reader on the same record, while navigating only refreshes
 * samples through DisplayData.
 */
#region
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Media;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using SydaVan.SwiftBase.DataDefinitions.FileFormatWizard;
using SydaVan.SwiftBase.DataDefinitions.Inputs;
using SydaVan.SwiftBase.Helpers;
using SydaVan.SwiftBase.Readers;
using SydaVan.SwiftBase.Readers.KBCSV;
#endregion

#pragma warning disable 1591

namespace SydaVan.SwiftBase.Winforms.FileFormatWizard
{
	public class ucFixedFieldDelimited : UserControl
	{
		public ucFixedFieldDelimited()
		{
			InitializeComponent();
		}

		public bool DefinitionOK( out string reasonWhyNot )
		{
			reasonWhyNot = "";

			return true;
		}

		public void CloseReader()
		{
			cysalinNavigator1.CloseReader();
		}

		/// <summary>
		/// Appends a row that starts right after the last one: a last row at Start 1, Length 5
		/// gives Start 6, and with no rows the start is 1. On any exception a message is shown and
		/// null returned.
		/// </summary>
		public FixedFieldDelimitedDataRow AppendField( string field, int len, string data )
		{
			FixedFieldDelimitedDataRow dr = null;

			try
			{
				int start = 1;

				if ( _Dt.Count > 0 )
				{
					FixedFieldDelimitedDataRow prev = _Dt[ _Dt.Count - 1 ];
					start = prev.Start + prev.Length;
				}

				dr = new FixedFieldDelimitedDataRow( field, start, len, "|", data );
				_Dt.Add( dr );
			}
			catch
			{
				MessageBox.Show( "There was a problem appending the data field." );

				return null;
			}

			return dr;
		}

		/// <summary>
		/// Only SampleData changes; names, starts and lengths stay. Row i takes record value i,
		/// rows past the record's value count get an empty sample, and a null record changes
		/// nothing. With "add fields" checked each value first goes through
		/// ReplaceWhitespaceWithChar with ' ' and '-'.
		/// </summary>
		public void DisplayData( DataRecord record )
		{
			try
			{
				if ( record != null )
				{
					for ( int i = 0; i < _Dt.Count; i++ )
					{
						if ( i < record.Values.Count )
						{
							if ( btnAddFields.Checked )
							{
								_Dt[ i ].SampleData = StringManipulation.ReplaceWhitespaceWithChar( record[ i ].ToString(), ' ', '-' );
							}
							else
							{
								_Dt[ i ].SampleData = record[ i ].ToString();
							}
						}
						else
						{
							_Dt[ i ].SampleData = "";
						}
					}
				}
			}
			catch
			{
				MessageBox.Show( "There was a problem displaying the data." );
			}
		}

		/// <summary>
		/// Rebuilds _Dt from the definition's fields with each Start one past the sum of earlier
		/// lengths, so lengths 3 and 4 give starts 1 and 4. With displayData set, field n takes
		/// record value n, so the record needs a value per field or the catch reports a problem.
		/// </summary>
		public void DisplayRecord( DataRecord record, bool displayData )
		{
			try
			{
				_Dt.Clear();

				int start = 1;
				int index = 0;

				foreach ( FileDefinitionField field in _InputFileDefinition.fields )
				{
					FixedFieldDelimitedDataRow dr;

					if ( displayData )
					{
						dr = new FixedFieldDelimitedDataRow( field.name, start, field.len, "|", record.Values[ index ] );
					}
					else
					{
						dr = new FixedFieldDelimitedDataRow( field.name, start, field.len, "|", "" );
					}

					index++;

					start += field.len;
					_Dt.Add( dr );
				}

				dgvData.DataSource = null;

				// After rebinding, only column 2, the length checked by dgvData_CellValidating,
				// stays editable; at least five columns must exist.
				BindingSource source = new BindingSource {DataSource = _Dt};

				dgvData.DataSource = source;

				dgvData.Columns[ 0 ].ReadOnly = true;
				dgvData.Columns[ 1 ].ReadOnly = true;
				dgvData.Columns[ 2 ].ReadOnly = false;
				dgvData.Columns[ 3 ].ReadOnly = true;

				dgvData.Columns[ 4 ].ReadOnly = true;
			}
			catch
			{
				MessageBox.Show( "There was a problem displaying the record." );
			}
		}

		/// <summary>
		/// Does nothing without a path. Any exception is reported as an undefined definition when
		/// it is null and otherwise as a missing file, whatever the real cause.
		/// </summary>
		public void DisplayFileDefinition()
		{
			if ( string.IsNullOrEmpty( _FilePath ) )
			{
				return;
			}

			try
			{
				dgvData.DataSource = null;

				dgvData.Rows.Clear();

				CysalinDataReader reader = new CysalinDataReader( _FilePath, _InputFileDefinition );
				cysalinNavigator1.SetTheFileReader( reader );
				cysalinNavigator1.GoFirst();

				DisplayRecord( cysalinNavigator1.CurrentRecord, true );
			}
			catch
			{
				if ( _InputFileDefinition == null )
				{
					MessageBox.Show( "The input file definition is not yet defined." );
				}
				else
				{
					MessageBox.Show( "The file '" + _FilePath + "' does not exist." );
				}
			}
		}

		public AnalyserInputDefinition InputFileDefinition
		{
			get => _InputFileDefinition;
		}

		/// <summary>
		/// Both values are stored every time, but the grid is redrawn only when the definition is
		/// non-null and the path non-empty.
		/// </summary>
		public void SetInputFileDefinition( string filePath, AnalyserInputDefinition inputFileDefinition )
		{
			_InputFileDefinition = inputFileDefinition;
			_FilePath = filePath;

			if ( _InputFileDefinition != null && !string.IsNullOrEmpty( _FilePath ) )
			{
				DisplayFileDefinition();
			}
		}

		bool GetCaretPosition( int a )
		{
			try
			{
				return a == _Dt.Count - 1;
			}
			catch
			{
				MessageBox.Show( "There was a problem getting the caret position." );

				return false;
			}
		}

		/// <summary>
		/// Moves one character from the start of the next row onto the end of this one. With A at
		/// 1, 3, "abc" and B at 4, 2, "de", A becomes 1, 4, "abcd" and B 5, 1, "e". The last row
		/// has no next row, so it only beeps.
		/// </summary>
		public void IncreaseFieldLength( int rowIndex )
		{
			//
			// Check if it's caret
			//

			if ( GetCaretPosition( rowIndex ) )
			{
				SystemSounds.Beep.Play();
				return;
			}

			_Dt[ rowIndex ].SampleData += _Dt[ rowIndex + 1 ].SampleData.Substring( 0, 1 );

			FixedFieldDelimitedDataRow focusRow = _Dt[ rowIndex ];
			focusRow.Length = focusRow.Length + 1;

			// A next row of length 1 has given its only character, so it is dropped.
			if ( _Dt[ rowIndex + 1 ].Length == 1 )
			{
				_Dt.RemoveAt( rowIndex + 1 );
				return;
			}

			_Dt[ rowIndex + 1 ].SampleData = _Dt[ rowIndex + 1 ].SampleData.Substring( 1, _Dt[ rowIndex + 1 ].SampleData.Length - 1 );

			FixedFieldDelimitedDataRow nextRow = _Dt[ rowIndex + 1 ];
			nextRow.Start = nextRow.Start + 1;

			FixedFieldDelimitedDataRow thirdRow = _Dt[ rowIndex + 1 ];
			thirdRow.Length = thirdRow.Length - 1;
		}

		/// <summary>
		/// Returns just the last character, which DecreaseFieldLength moves; an empty string
		/// throws.
		/// </summary>
		string FormatFieldName( string fieldName )
		{
			if ( fieldName.Length <= 0 )
			{
				throw new Exception( "FormatFieldName - bum biffer passed." );
			}

			return fieldName.Substring( fieldName.Length - 1, 1 );
		}

		/// <summary>
		/// Builds a name for a new row: the prefix plus one more than the highest integer found
		/// after it in column 0, so "_1", "_3" and "x" give "_4", and no match gives "_1". The
		/// prefix is "_" unless the first row's name exceeds six characters, then five spaces;
		/// remainders that do not parse are ignored.
		/// </summary>
		string FindHighestPrefixedFieldName( DataGridView dgv )
		{
			int iNextIndex = 0; // Targetting _0, _1, _2 as the identical prefix.
			string prefix = "_";

			if ( dgv.Rows.Count > 0 )
			{
				if ( dgv.Rows[ 0 ].Cells[ 0 ].Value.ToString().Length > 6 )
				{
					prefix = new string( ' ', 5 );
				}
			}

			foreach ( DataGridViewRow row in dgv.Rows )
			{
				// Names shorter than the prefix do not match it and are skipped.
				if ( row.Cells[ 0 ].Value.ToString().StartsWith( prefix, StringComparison.Ordinal ) )
				{
					try
					{
						string right = row.Cells[ 0 ].Value.ToString().Substring( prefix.Length );

						int idx = int.Parse( right.Trim() );

						if ( idx > iNextIndex )
						{
							iNextIndex = idx;
						}
					}
					catch
					{
					}
				}
			}

			iNextIndex++;

			return prefix + iNextIndex;
		}

		/// <summary>
		/// Moves this row's last character to the next row, the reverse of
		/// IncreaseFieldLength(int). With A at 1, 3, "abc" and B at 4, 2, "de", A becomes 1, 2,
		/// "ab" and B 3, 3, "cde". It beeps when only one row exists or the sample is empty.
		/// </summary>
		public void DecreaseFieldLength( int rowIndex )
		{
			if ( _Dt.Count <= 1 || string.IsNullOrEmpty( _Dt[ rowIndex ].SampleData ) )
			{
				SystemSounds.Beep.Play();
				return;
			}

			string data = FormatFieldName( _Dt[ rowIndex ].SampleData );

			//
			// Check if it's caret
			//

			if ( GetCaretPosition( rowIndex ) )
			{
				if ( _Dt[ rowIndex ].Length == 1 )
				{
					FixedFieldDelimitedDataRow prevRow = _Dt[ rowIndex - 1 ];
					prevRow.Length = prevRow.Length + 1;
					_Dt[ rowIndex - 1 ].SampleData += _Dt[ rowIndex ].SampleData;
				}
				else
				{
					string newFieldName = FindHighestPrefixedFieldName( dgvData );

					// The last position the row covers: Start 4, Length 3 gives 6.
					int start = _Dt[ rowIndex ].Start + _Dt[ rowIndex ].Length - 1;

					FixedFieldDelimitedDataRow newRow = new FixedFieldDelimitedDataRow( newFieldName, start, 1, "|", data );
					_Dt.Add( newRow );
				}
			}
			else
			{
				_Dt[ rowIndex + 1 ].SampleData = data + _Dt[ rowIndex + 1 ].SampleData;

				FixedFieldDelimitedDataRow nextRow = _Dt[ rowIndex + 1 ];
				nextRow.Start = nextRow.Start - 1;

				FixedFieldDelimitedDataRow thirdRow = _Dt[ rowIndex + 1 ];
				thirdRow.Length = thirdRow.Length + 1;
			}

			// A row that was length 1 has lost its only character and is removed; if it was last,
			// the new last grid row is selected.
			if ( _Dt[ rowIndex ].Length == 1 )
			{
				_Dt.RemoveAt( rowIndex );

				if ( rowIndex == _Dt.Count )
				{
					dgvData.Rows[ rowIndex - 1 ].Selected = true;
				}
			}
			else
			{
				_Dt[ rowIndex ].SampleData = _Dt[ rowIndex ].SampleData.Substring( 0, _Dt[ rowIndex ].Length - 1 );

				FixedFieldDelimitedDataRow focusRow = _Dt[ rowIndex ];
				focusRow.Length = focusRow.Length - 1;
			}
		}

		void dgvbtnLeftJustifyData_Click( object sender, EventArgs eventArgs )
		{
			if ( dgvData.SelectedRows.Count > 0 )
			{
				DataGridViewRow row = dgvData.SelectedRows[ 0 ];
				IncreaseFieldLength( row.Index );

				UpdateFileDefinition();
			}
		}

		void dgvbtnDecreaseFieldLength_Click( object sender, EventArgs eventArgs )
		{
			if ( dgvData.SelectedRows.Count > 0 )
			{
				DataGridViewRow row = dgvData.SelectedRows[ 0 ];
				DecreaseFieldLength( row.Index );

				UpdateFileDefinition();
			}
		}

		/// <summary>
		/// Rewrites the definition's fields from _Dt in order, using each row's name as name and
		/// originalName. The current position is read first and the new reader opened on that
		/// record before the old one is closed and replaced, so the view stays on the same record
		/// under the new widths.
		/// </summary>
		void UpdateFileDefinition()
		{
			try
			{
				_InputFileDefinition.fields.Clear();

				foreach ( FixedFieldDelimitedDataRow row in _Dt )
				{
					FileDefinitionField field = new FileDefinitionField();
					field.name = row.Field;
					field.originalName = row.Field;
					field.len = row.Length;
					_InputFileDefinition.fields.Add( field );
				}

				long position = cysalinNavigator1.GetTheFileReader().Current();

				CysalinDataReader reader = new CysalinDataReader( _FilePath, _InputFileDefinition );
				reader.Open();
				reader.ReadRecordNumber( position );

				cysalinNavigator1.CloseReader();
				cysalinNavigator1.SetTheFileReader( reader );
			}
			catch ( Exception ex )
			{
				MessageBox.Show( "There was a problem updating the file definition: " + ex );
			}
		}

		void btnAddFields_CheckedChanged( object sender, EventArgs eventArgs )
		{
			DisplayData( cysalinNavigator1.CurrentRecord );
		}

		/// <summary>
		/// In column 4, the sample text, the X position gives a character index: ColumnX 100 and X
		/// 116 give (116 - 101 - 1) / 7 = 2. An index past the sample's end beeps.
		/// </summary>
		void dgvData_MouseDown( object sender, MouseEventArgs e )
		{
			DataGridView.HitTestInfo hit = dgvData.HitTest( e.X, e.Y );

			if ( hit.ColumnIndex != 4 )
			{
				return;
			}

			if ( hit.ColumnIndex >= 0 && hit.RowIndex >= 0 )
			{
				if ( e.X > hit.ColumnX )
				{
					int column = ( e.X - ( hit.ColumnX + 1 ) - 1 ) / 7;

					string caretSampleData = dgvData[ hit.ColumnIndex, hit.RowIndex ].Value.ToString();

					if ( column > caretSampleData.Length - 1 )
					{
						SystemSounds.Beep.Play();
						return;
					}

					string restOfData = caretSampleData.Substring( column, caretSampleData.Length - column );

					// A left press at index 0 does nothing. Otherwise the row splits there: 5, 6,
					// "abcdef" split at 2 becomes 5, 2, "ab" followed by a new generated-name row
					// 7, 4, "cdef".
					if ( column > 0 )
					{
						if ( e.Button == MouseButtons.Left )
						{
							string field = FindHighestPrefixedFieldName( dgvData );
							int start = _Dt[ hit.RowIndex ].Start + column;
							int len = _Dt[ hit.RowIndex ].Length - column;

							FixedFieldDelimitedDataRow dr = new FixedFieldDelimitedDataRow( field, start, len, "|", restOfData );
							_Dt.Insert( hit.RowIndex + 1, dr );

							_Dt[ hit.RowIndex ].SampleData = _Dt[ hit.RowIndex ].SampleData.Substring( 0, column );

							_Dt[ hit.RowIndex ].Length = _Dt[ hit.RowIndex ].Length - len;

							UpdateFileDefinition();

							if ( _Dt[ hit.RowIndex ].SampleData.Length == 0 )
							{
								MessageBox.Show( string.Format( "Zero sample data for row: {0} Length: {1}", hit.RowIndex, _Dt[ hit.RowIndex ].Length ) );
							}

							if ( _Dt[ hit.RowIndex + 1 ].SampleData.Length == 0 )
							{
								MessageBox.Show( string.Format( "Zero sample data for row: {0} Length: {1}", hit.RowIndex + 1, _Dt[ hit.RowIndex + 1 ].Length ) );
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Merges the selected row into the row above, joining samples and adding lengths while
		/// keeping the upper Start. No selection or the first row only beeps.
		/// </summary>
		void dgvbtnIncreaseFieldLength_Click( object sender, EventArgs eventArgs )
		{
			if ( dgvData.SelectedRows.Count == 0 )
			{
				SystemSounds.Beep.Play();
				return;
			}

			DataGridViewRow row = dgvData.SelectedRows[ 0 ];

			if ( row.Index == 0 )
			{
				SystemSounds.Beep.Play();
				return;
			}

			int index = row.Index - 1;

			//
			// Merge selected row with previous
			//

			_Dt[ index ].SampleData = _Dt[ index ].SampleData + _Dt[ row.Index ].SampleData;
			_Dt[ index ].Length = _Dt[ index ].Length + _Dt[ row.Index ].Length;

			//
			// Delete the selected row
			//

			_Dt.RemoveAt( row.Index );

			//
			// Update the file definition
			//

			UpdateFileDefinition();
		}

		void cysalinNavigator1_OnNavigated( object sender, CysalinNavigatedEventArgs e )
		{
			DisplayData( e.Row );
		}

		/// <summary>
		/// Anything in column 2 that is not an integer of zero or more cancels the edit with an
		/// error, keeping the user in the cell; valid values reach SetFieldLength even when
		/// unchanged.
		/// </summary>
		void dgvData_CellValidating( object sender, DataGridViewCellValidatingEventArgs e )
		{
			int length = 0;

			try
			{
				if ( e.ColumnIndex != 2 )
				{
					return;
				}

				dgvData.Rows[ e.RowIndex ].ErrorText = "";

				if ( dgvData.Rows[ e.RowIndex ].IsNewRow )
				{
					return;
				}

				if ( !int.TryParse( e.FormattedValue.ToString(), out length ) || length < 0 )
				{
					e.Cancel = true;
					dgvData.Rows[ e.RowIndex ].ErrorText = "The field length must be a whole number of zero or more.";
					return;
				}

				SetFieldLength( e.RowIndex, length );
			}
			catch ( Exception ex )
			{
				MessageBox.Show( "Exception dgvData_CellValidating: " + ex.Message );
			}
		}

		/// <summary>
		/// Length 0 removes the row by merging it into a neighbour. Other lengths are compared with
		/// the sample's text length, not Length, to choose growing or shrinking; an equal value
		/// only rebuilds the definition. A single row refuses 0 with a beep and gets its sample's
		/// length back.
		/// </summary>
		public void SetFieldLength( int rowIndex, int length )
		{
			if ( length == 0 )
			{
				// The last row is merged into the previous one here, but its removal is left to
				// dgvData_CellEndEdit through the flag, and this path skips UpdateFileDefinition.
				if ( GetCaretPosition( rowIndex ) && _Dt.Count > 1 )
				{
					_Dt[ rowIndex - 1 ].SampleData = _Dt[ rowIndex - 1 ].SampleData + _Dt[ rowIndex ].SampleData;
					_Dt[ rowIndex - 1 ].Length = _Dt[ rowIndex - 1 ].Length + _Dt[ rowIndex ].Length;

					_ItsGotToBeDone = true;
					return;
				}

				if ( _Dt.Count > 1 )
				{
					FieldCleanupAfterUsingCaret( rowIndex );
				}
				else
				{
					SystemSounds.Beep.Play();

					_Dt[ rowIndex ].Length = _Dt[ rowIndex ].SampleData.Length;
					dgvData.Rows[ rowIndex ].Cells[ 2 ].Value = _Dt[ rowIndex ].SampleData.Length;
					return;
				}
			}
			else if ( length > _Dt[ rowIndex ].SampleData.Length )
			{
				IncreaseFieldLength( rowIndex, length );
			}
			else if ( length != _Dt[ rowIndex ].SampleData.Length )
			{
				DecreaseFieldLength( rowIndex, length );
			}

			UpdateFileDefinition();
		}

		/// <summary>
		/// Takes characters from the following rows in order until the sample reaches length. With
		/// A at 1, 2, "ab", B at 3, 1, "c" and C at 4, 3, "def", setting A to 5 gives difference 3;
		/// B is absorbed whole, leaving 2; C gives "de" and becomes 6, 1, "f"; A ends "abcde" and B
		/// is removed.
		/// </summary>
		public void IncreaseFieldLength( int rowIndex, int length )
		{
			if ( GetCaretPosition( rowIndex ) )
			{
				SystemSounds.Beep.Play();
				return;
			}

			int difference = length - _Dt[ rowIndex ].Length;

			List<int> absorbedRows = new List<int>();

			for ( int i = rowIndex + 1; i < _Dt.Count && _Dt[ rowIndex ].SampleData.Length < length; i++ )
			{
				if ( _Dt[ i ].Length > difference )
				{
					_Dt[ rowIndex ].SampleData += _Dt[ i ].SampleData.Substring( 0, difference );
					_Dt[ i ].SampleData = _Dt[ i ].SampleData.Substring( difference );

					FixedFieldDelimitedDataRow nextRow = _Dt[ i ];
					nextRow.Start = nextRow.Start + difference;
					nextRow.Length = nextRow.Length - difference;
				}
				else
				{
					_Dt[ rowIndex ].SampleData += _Dt[ i ].SampleData;
					difference -= _Dt[ i ].Length;
					absorbedRows.Add( i );
				}
			}

			// Length follows the text actually gathered, so it can fall short when the following
			// rows run out.
			_Dt[ rowIndex ].Length = _Dt[ rowIndex ].SampleData.Length;

			if ( absorbedRows.Count > 0 )
			{
				if ( absorbedRows.Count == 1 )
				{
					_Dt.RemoveAt( absorbedRows[ 0 ] );
					return;
				}

				// Removing several rows one index at a time would shift later indexes, so the list
				// is rebuilt without the absorbed ones.
				List<FixedFieldDelimitedDataRow> remainingRows = new List<FixedFieldDelimitedDataRow>();

				for ( int i = 0; i < _Dt.Count; i++ )
				{
					if ( !absorbedRows.Contains( i ) )
					{
						remainingRows.Add( _Dt[ i ] );
					}
				}

				_Dt.Clear();

				for ( int i = 0; i < remainingRows.Count; i++ )
				{
					_Dt.Add( remainingRows[ i ] );
				}
			}
		}

		/// <summary>
		/// Acts only when length is below Length, handing the cut tail to the next row or, for the
		/// last row, to a new appended row. With A at 1, 5, "abcde" and B at 6, 2, "fg", length 3
		/// gives B 4, 4, "defg" and A 1, 3, "abc".
		/// </summary>
		public void DecreaseFieldLength( int rowIndex, int length )
		{
			int difference = _Dt[ rowIndex ].Length - length;

			if ( difference > 0 )
			{
				string data = _Dt[ rowIndex ].SampleData.Substring( length );

				if ( GetCaretPosition( rowIndex ) )
				{
					string newFieldName = FindHighestPrefixedFieldName( dgvData );

					int start = _Dt[ rowIndex ].Start + length;

					FixedFieldDelimitedDataRow newRow = new FixedFieldDelimitedDataRow( newFieldName, start, _Dt[ rowIndex ].Length - length, "|", data );
					_Dt.Add( newRow );
				}
				else
				{
					_Dt[ rowIndex + 1 ].SampleData = data + _Dt[ rowIndex + 1 ].SampleData;

					FixedFieldDelimitedDataRow nextRow = _Dt[ rowIndex + 1 ];
					nextRow.Start = nextRow.Start - difference;
					nextRow.Length = nextRow.Length + difference;
				}

				if ( _Dt[ rowIndex ].Length == 0 )
				{
					_Dt.RemoveAt( rowIndex );

					if ( rowIndex == _Dt.Count )
					{
						dgvData.Rows[ rowIndex - 1 ].Selected = true;
					}
				}
				else
				{
					_Dt[ rowIndex ].SampleData = _Dt[ rowIndex ].SampleData.Substring( 0, length );
					_Dt[ rowIndex ].Length = length;
				}
			}
		}

		/// <summary>
		/// Row 0's sample goes to the front of row 1, whose Length becomes its sample length and
		/// whose Start is kept; any other row is added onto the row above. The row is then removed
		/// and the definition rebuilt.
		/// </summary>
		void FieldCleanupAfterUsingCaret( int a )
		{
			try
			{
				if ( a == 0 )
				{
					_Dt[ a + 1 ].SampleData = _Dt[ a ].SampleData + _Dt[ a + 1 ].SampleData;
					_Dt[ a + 1 ].Length = _Dt[ a + 1 ].SampleData.Length;
				}
				else
				{
					_Dt[ a - 1 ].SampleData = _Dt[ a - 1 ].SampleData + _Dt[ a ].SampleData;
					_Dt[ a - 1 ].Length = _Dt[ a - 1 ].Length + _Dt[ a ].Length;
				}

				_Dt.RemoveAt( a );

				UpdateFileDefinition();

				dgvData.Refresh();
			}
			catch ( Exception ex )
			{
				MessageBox.Show( "FieldCleanupAfterUsingCaret exception: " + ex.Message );
			}
		}

		/// <summary>
		/// A single row's length of 2147483647, int.MaxValue, is reset to the sample's length. The
		/// deferred removal flagged by SetFieldLength is done here, using the grid's row count to
		/// index _Dt.
		/// </summary>
		void dgvData_CellEndEdit( object sender, DataGridViewCellEventArgs e )
		{
			try
			{
				if ( e.ColumnIndex == 2 && e.RowIndex == 0 )
				{
					if ( _Dt.Count == 1 )
					{
						if ( dgvData.Rows[ 0 ].Cells[ 2 ].Value.ToString() == "2147483647" )
						{
							_Dt[ 0 ].Length = _Dt[ 0 ].SampleData.Length;
							dgvData.Rows[ 0 ].Cells[ 2 ].Value = _Dt[ 0 ].SampleData.Length;
							UpdateFileDefinition();
						}
					}
				}

				if ( _ItsGotToBeDone )
				{
					_ItsGotToBeDone = false;
					_Dt.RemoveAt( dgvData.Rows.Count - 1 );
					UpdateFileDefinition();

					dgvData.Refresh();
				}
			}
			catch ( Exception ex )
			{
				MessageBox.Show( "Exception dgvData_CellValueChanged: " + ex.Message );
			}
		}

		void dgvData_CellValidated( object sender, DataGridViewCellEventArgs e )
		{
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		/// <summary>
		/// Besides layout, wires "left justify" to the one-character IncreaseFieldLength, "- fld
		/// len" to the one-character DecreaseFieldLength and "+ fld len" to the merge with the row
		/// above.
		/// </summary>
		void InitializeComponent()
		{
			DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
			groupPanel1 = new GroupPanel();
			cysalinNavigator1 = new CYSALINNavigator();
			btnAddFields = new ButtonX();
			dgvbtnIncreaseFieldLength = new ButtonX();
			dgvbtnDecreaseFieldLength = new ButtonX();
			btnLeftJustifyData = new ButtonX();
			labelX1 = new LabelX();
			expandableSplitter1 = new ExpandableSplitter();
			dgvData = new DataGridViewX();
			groupPanel1.SuspendLayout();
			( (ISupportInitialize) dgvData ).BeginInit();
			SuspendLayout();
			// 
			// groupPanel1
			// 
			groupPanel1.CanvasColor = SystemColors.Control;
			groupPanel1.ColorSchemeStyle = eDotNetBarStyle.Office2007;
			groupPanel1.Controls.Add( cysalinNavigator1 );
			groupPanel1.Controls.Add( btnAddFields );
			groupPanel1.Controls.Add( dgvbtnIncreaseFieldLength );
			groupPanel1.Controls.Add( dgvbtnDecreaseFieldLength );
			groupPanel1.Controls.Add( btnLeftJustifyData );
			groupPanel1.Controls.Add( labelX1 );
			groupPanel1.DisabledBackColor = Color.Empty;
			groupPanel1.Dock = DockStyle.Top;
			groupPanel1.Location = new Point( 0, 0 );
			groupPanel1.Name = "groupPanel1";
			groupPanel1.Size = new Size( 500, 130 );
			// 
			// 
			// 
			groupPanel1.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
			groupPanel1.Style.BackColorGradientAngle = 90;
			groupPanel1.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
			groupPanel1.Style.BorderBottom = eStyleBorderType.Solid;
			groupPanel1.Style.BorderBottomWidth = 1;
			groupPanel1.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
			groupPanel1.Style.BorderLeft = eStyleBorderType.Solid;
			groupPanel1.Style.BorderLeftWidth = 1;
			groupPanel1.Style.BorderRight = eStyleBorderType.Solid;
			groupPanel1.Style.BorderRightWidth = 1;
			groupPanel1.Style.BorderTop = eStyleBorderType.Solid;
			groupPanel1.Style.BorderTopWidth = 1;
			groupPanel1.Style.CornerDiameter = 4;
			groupPanel1.Style.CornerType = eCornerType.Rounded;
			groupPanel1.Style.TextAlignment = eStyleTextAlignment.Center;
			groupPanel1.Style.TextColorSchemePart = eColorSchemePart.PanelText;
			groupPanel1.Style.TextLineAlignment = eStyleTextAlignment.Near;
			// 
			// 
			// 
			groupPanel1.StyleMouseDown.CornerType = eCornerType.Square;
			// 
			// 
			// 
			groupPanel1.StyleMouseOver.CornerType = eCornerType.Square;
			groupPanel1.TabIndex = 0;
			groupPanel1.Text = "Fields";
			// 
			// cysalinNavigator1
			// 
			cysalinNavigator1.BackColor = Color.Transparent;
			cysalinNavigator1.Location = new Point( 3, 29 );
			cysalinNavigator1.Name = "cysalinNavigator1";
			cysalinNavigator1.Size = new Size( 421, 44 );
			cysalinNavigator1.TabIndex = 8;
			cysalinNavigator1.Navigated += cysalinNavigator1_OnNavigated;
			// 
			// btnAddFields
			// 
			btnAddFields.AccessibleRole = AccessibleRole.PushButton;
			btnAddFields.AutoCheckOnClick = true;
			btnAddFields.ColorTable = eButtonColor.OrangeWithBackground;
			btnAddFields.Location = new Point( 348, 79 );
			btnAddFields.Name = "btnAddFields";
			btnAddFields.Size = new Size( 75, 23 );
			btnAddFields.Style = eDotNetBarStyle.StyleManagerControlled;
			btnAddFields.TabIndex = 7;
			btnAddFields.Text = "add fields";
			btnAddFields.CheckedChanged += btnAddFields_CheckedChanged;
			// 
			// dgvbtnIncreaseFieldLength
			// 
			dgvbtnIncreaseFieldLength.AccessibleRole = AccessibleRole.PushButton;
			dgvbtnIncreaseFieldLength.ColorTable = eButtonColor.OrangeWithBackground;
			dgvbtnIncreaseFieldLength.Location = new Point( 267, 79 );
			dgvbtnIncreaseFieldLength.Name = "dgvbtnIncreaseFieldLength";
			dgvbtnIncreaseFieldLength.Size = new Size( 75, 23 );
			dgvbtnIncreaseFieldLength.Style = eDotNetBarStyle.StyleManagerControlled;
			dgvbtnIncreaseFieldLength.TabIndex = 6;
			dgvbtnIncreaseFieldLength.Text = "+ fld len";
			dgvbtnIncreaseFieldLength.Click += dgvbtnIncreaseFieldLength_Click;
			// 
			// dgvbtnDecreaseFieldLength
			// 
			dgvbtnDecreaseFieldLength.AccessibleRole = AccessibleRole.PushButton;
			dgvbtnDecreaseFieldLength.ColorTable = eButtonColor.OrangeWithBackground;
			dgvbtnDecreaseFieldLength.Location = new Point( 84, 79 );
			dgvbtnDecreaseFieldLength.Name = "dgvbtnDecreaseFieldLength";
			dgvbtnDecreaseFieldLength.Size = new Size( 75, 23 );
			dgvbtnDecreaseFieldLength.Style = eDotNetBarStyle.StyleManagerControlled;
			dgvbtnDecreaseFieldLength.TabIndex = 5;
			dgvbtnDecreaseFieldLength.Text = "- fld len";
			dgvbtnDecreaseFieldLength.Click += dgvbtnDecreaseFieldLength_Click;
			// 
			// btnLeftJustifyData
			// 
			btnLeftJustifyData.AccessibleRole = AccessibleRole.PushButton;
			btnLeftJustifyData.ColorTable = eButtonColor.OrangeWithBackground;
			btnLeftJustifyData.Location = new Point( 3, 79 );
			btnLeftJustifyData.Name = "btnLeftJustifyData";
			btnLeftJustifyData.Size = new Size( 75, 23 );
			btnLeftJustifyData.Style = eDotNetBarStyle.StyleManagerControlled;
			btnLeftJustifyData.TabIndex = 4;
			btnLeftJustifyData.Text = "left justify";
			btnLeftJustifyData.Click += dgvbtnLeftJustifyData_Click;
			//
			// labelX1
			//
			labelX1.BackColor = Color.FromArgb( 255, 255, 192 );
			// 
			// 
			// 
			labelX1.BackgroundStyle.CornerType = eCornerType.Square;
			labelX1.Dock = DockStyle.Top;
			labelX1.Location = new Point( 0, 0 );
			labelX1.Name = "labelX1";
			labelX1.Size = new Size( 494, 23 );
			labelX1.TabIndex = 2;
			labelX1.Text = "To set a field sample, overtype the data in the samples column, or use the navigator below.";
			labelX1.TextAlignment = StringAlignment.Center;
			//
			// expandableSplitter1
			//
			expandableSplitter1.BackColor2 = Color.FromArgb( 101, 147, 207 );
			expandableSplitter1.BackColor2SchemePart = eColorSchemePart.PanelBorder;
			expandableSplitter1.BackColorSchemePart = eColorSchemePart.PanelBackground;
			expandableSplitter1.Dock = DockStyle.Top;
			expandableSplitter1.Expandable = false;
			expandableSplitter1.ExpandFillColor = Color.FromArgb( 101, 147, 207 );
			expandableSplitter1.ExpandFillColorSchemePart = eColorSchemePart.PanelBorder;
			expandableSplitter1.ExpandLineColor = Color.FromArgb( 0, 0, 0 );
			expandableSplitter1.ExpandLineColorSchemePart = eColorSchemePart.ItemText;
			expandableSplitter1.GripDarkColor = Color.FromArgb( 0, 0, 0 );
			expandableSplitter1.GripDarkColorSchemePart = eColorSchemePart.ItemText;
			expandableSplitter1.GripLightColor = Color.FromArgb( 227, 239, 255 );
			expandableSplitter1.GripLightColorSchemePart = eColorSchemePart.BarBackground;
			expandableSplitter1.HotBackColor = Color.FromArgb( 252, 151, 61 );
			expandableSplitter1.HotBackColor2 = Color.FromArgb( 255, 184, 94 );
			expandableSplitter1.HotBackColor2SchemePart = eColorSchemePart.ItemPressedBackground2;
			expandableSplitter1.HotBackColorSchemePart = eColorSchemePart.ItemPressedBackground;
			expandableSplitter1.HotExpandFillColor = Color.FromArgb( 101, 147, 207 );
			expandableSplitter1.HotExpandFillColorSchemePart = eColorSchemePart.PanelBorder;
			expandableSplitter1.HotExpandLineColor = Color.FromArgb( 0, 0, 0 );
			expandableSplitter1.HotExpandLineColorSchemePart = eColorSchemePart.ItemText;
			expandableSplitter1.HotGripDarkColor = Color.FromArgb( 101, 147, 207 );
			expandableSplitter1.HotGripDarkColorSchemePart = eColorSchemePart.PanelBorder;
			expandableSplitter1.HotGripLightColor = Color.FromArgb( 227, 239, 255 );
			expandableSplitter1.HotGripLightColorSchemePart = eColorSchemePart.BarBackground;
			expandableSplitter1.Location = new Point( 0, 130 );
			expandableSplitter1.Name = "expandableSplitter1";
			expandableSplitter1.Size = new Size( 500, 6 );
			expandableSplitter1.Style = eSplitterStyle.Office2007;
			expandableSplitter1.TabIndex = 1;
			expandableSplitter1.TabStop = false;
			expandableSplitter1.Visible = false;
			//
			// dgvData
			//
			dgvData.AllowUserToAddRows = false;
			dgvData.AllowUserToDeleteRows = false;
			dgvData.AllowUserToOrderColumns = true;
			dgvData.AllowUserToResizeRows = false;
			dgvData.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
			dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle5.BackColor = SystemColors.Control;
			dataGridViewCellStyle5.Font = new Font( "Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			dataGridViewCellStyle5.ForeColor = SystemColors.ControlText;
			dataGridViewCellStyle5.SelectionBackColor = SystemColors.Highlight;
			dataGridViewCellStyle5.SelectionForeColor = SystemColors.ControlText;
			dataGridViewCellStyle5.WrapMode = DataGridViewTriState.True;
			dgvData.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
			dgvData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle6.BackColor = SystemColors.Window;
			dataGridViewCellStyle6.Font = new Font( "Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			dataGridViewCellStyle6.ForeColor = SystemColors.ControlText;
			dataGridViewCellStyle6.SelectionBackColor = SystemColors.Highlight;
			dataGridViewCellStyle6.SelectionForeColor = SystemColors.ControlText;
			dataGridViewCellStyle6.WrapMode = DataGridViewTriState.False;
			dgvData.DefaultCellStyle = dataGridViewCellStyle6;
			dgvData.Dock = DockStyle.Fill;
			dgvData.EnableHeadersVisualStyles = false;
			dgvData.GridColor = Color.FromArgb( 208, 215, 229 );
			dgvData.Location = new Point( 0, 136 );
			dgvData.Name = "dgvData";
			dataGridViewCellStyle7.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle7.BackColor = SystemColors.Control;
			dataGridViewCellStyle7.Font = new Font( "Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			dataGridViewCellStyle7.ForeColor = SystemColors.ControlText;
			dataGridViewCellStyle7.SelectionBackColor = SystemColors.Highlight;
			dataGridViewCellStyle7.SelectionForeColor = SystemColors.ControlText;
			dataGridViewCellStyle7.WrapMode = DataGridViewTriState.True;
			dgvData.RowHeadersDefaultCellStyle = dataGridViewCellStyle7;
			dgvData.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			dgvData.Size = new Size( 500, 183 );
			dgvData.TabIndex = 2;
			dgvData.CellEndEdit += dgvData_CellEndEdit;
			dgvData.CellValidated += dgvData_CellValidated;
			dgvData.CellValidating += dgvData_CellValidating;
			dgvData.MouseDown += dgvData_MouseDown;
			// 
			// ucFixedFieldDelimited
			// 
			AutoScaleDimensions = new SizeF( 6F, 13F );
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add( dgvData );
			Controls.Add( expandableSplitter1 );
			Controls.Add( groupPanel1 );
			Name = "ucFixedFieldDelimited";
			Size = new Size( 500, 319 );
			groupPanel1.ResumeLayout( false );
			( (ISupportInitialize) dgvData ).EndInit();
			ResumeLayout( false );
		}

		IContainer components;
		GroupPanel groupPanel1;
		CYSALINNavigator cysalinNavigator1;
		ExpandableSplitter expandableSplitter1;
		DataGridViewX dgvData;
		ButtonX btnAddFields;
		ButtonX dgvbtnIncreaseFieldLength;
		ButtonX dgvbtnDecreaseFieldLength;
		ButtonX btnLeftJustifyData;
		LabelX labelX1;

		/// <summary>
		/// Rows bound to the grid by DisplayRecord; Start is 1-based.
		/// </summary>
		BindingList<FixedFieldDelimitedDataRow> _Dt = new BindingList<FixedFieldDelimitedDataRow>();

		AnalyserInputDefinition _InputFileDefinition = new AnalyserInputDefinition();
		string _FilePath;

		/// <summary>
		/// Set by SetFieldLength when a last row of length 0 was merged upward; dgvData_CellEndEdit
		/// clears it and removes that row.
		/// </summary>
		bool _ItsGotToBeDone;
	}
}
