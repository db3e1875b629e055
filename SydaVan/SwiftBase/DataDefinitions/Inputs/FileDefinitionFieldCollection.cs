/*
 * Holds an ordered list of fixed-width field definitions, each with a name and a length, and
 * derives a layout from it in which each field starts one past the sum of the lengths before it.
 * Lengths can be widened or replaced in place from a list of lengths that pairs with the fields by
 * position. The collection can be written as a structure line or as line-feed separated pairs, or
 * read back from an XML string.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml.Serialization;
using System.IO;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.Text;
using SydaVan.SwiftBase.DataDefinitions;
using System.Linq;
using System.ComponentModel.DataAnnotations;

namespace SydaVan.SwiftBase.DataDefinitions.Inputs
{
	[Serializable()]
	[Browsable(true)]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class FileDefinitionFieldCollection : CollectionBase
	{

		/// <summary>
		/// The getter casts each item, so storing anything other than a FileDefinitionField through
		/// List makes later reads throw InvalidCastException.
		/// </summary>
		public FileDefinitionField this[int index]
		{
			get { return ((FileDefinitionField)List[index]); }
			set { List[index] = value; }
		}

		public int Add(FileDefinitionField field)
		{
			return List.Add(field);
		}

		public void Insert(int index, FileDefinitionField field)
		{
			List.Insert(index, field);
		}

		public void Remove(FileDefinitionField field)
		{
			List.Remove(field);
		}

		public bool Contains(FileDefinitionField field)
		{
			return List.Contains(field);
		}

		public int FindFieldByName(string fieldName)
		{
			// Both sides are upper-cased, so matching ignores case; the first match's index is
			// returned, or -1, and a null name throws.
			string lookingFor = fieldName.ToUpper();
			for (int i = 0; i < Count; i++)
			{
				if (lookingFor == this[i].name.ToUpper())
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Fields NAME 10 and ADDR 20 give 000030,0002, then NAME padded to 30, 000001,0010, then
		/// ADDR padded, 000011,0020, with every item followed by a comma.
		/// </summary>
		public string SimpleStructure()
		{
			int position = 0;
			foreach (FileDefinitionField field in this)
			{
				position += field.len;
			}
			StringBuilder line = new StringBuilder();
			line.Append(position.ToString().PadLeft(6, '0'));
			line.Append(",");
			line.Append(Count.ToString().PadLeft(4, '0'));
			line.Append(",");
			// Start positions count from 1 for the per-field entries.
			position = 1;
			foreach (FileDefinitionField field in this)
			{
				int length = field.len;
				line.Append(field.name.PadRight(30, ' '));
				line.Append(",");
				line.Append(position.ToString().PadLeft(6, '0'));
				line.Append(",");
				line.Append(field.len.ToString().PadLeft(4, '0'));
				line.Append(",");
				position += length;
			}
			return line.ToString();
		}

		public void AccomodateFields(IList<int> lengthsToUse)
		{
			// Lengths pair with fields by position, so the counts must match.
			if (Count != lengthsToUse.Count)
				throw new Exception($"Different number of fields in the file definition ({lengthsToUse.Count} to {Count}");
			for (int i = 0; i < Count; i++)
			{
				// Only widens: lengths [5, 8] given [7, 3] become [7, 8].
				if ((this[i] as FileDefinitionField).len < lengthsToUse[i])
					(this[i] as FileDefinitionField).len = lengthsToUse[i];
			}
		}

		public void UpdateLengths(IList<int> lengthsToUse)
		{
			if (Count != lengthsToUse.Count)
				throw new Exception($"Different number of fields in the file definition ({lengthsToUse.Count} to {Count}");
			for (int i = 0; i < Count; i++)
			{
				(this[i] as FileDefinitionField).len = lengthsToUse[i];
			}
		}


		public int TotalLength()
		{
			int tl = 0;
			foreach (FileDefinitionField field in this)
			{
				tl += field.len;
			}
			return tl;
		}

		/// <summary>
		/// One name,length pair per line with no trailing line feed, e.g. NAME,10\nADDR,20; an
		/// empty collection gives an empty string.
		/// </summary>
		public string AsLFDelimitedString()
		{
			if (Count == 0)
				return "";
			FileDefinitionField first = this[0] as FileDefinitionField;
			string ans = $"{first.name},{first.len}";
			for (int i = 1; i < Count; i++)
			{
				FileDefinitionField other = this[i] as FileDefinitionField;
				ans = $"{ans}\n{other.name},{other.len}";
			}
			return ans;
		}

		public static FileDefinitionFieldCollection FromXmlString(string xmlString)
		{
			XmlSerializer serialiser = new XmlSerializer(typeof(FileDefinitionFieldCollection));

			// The text is read through a StringReader, so the encoding named in the XML
			// declaration is not applied to it.
			var stream = new StringReader(xmlString);
			FileDefinitionFieldCollection read = (FileDefinitionFieldCollection)serialiser.Deserialize(stream);
			FileDefinitionFieldCollection ans = read;
			return ans;
		}
	}
}
