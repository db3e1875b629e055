/*
 * Defines the fixed set of output columns. Each SystemField records a column's name, width in
 * characters, description, attribute source, the dataset names that fill it and whether it is
 * forced onto output. SystemFields builds the column names on each read, lists every column in
 * order in Fields, and keeps dataset details for the attribute columns in a separate
 * AttributeFields list. GetField, FieldIndex and Found search only Fields, so the dataset and
 * forced-output data in AttributeFields is reached only by reading that list directly.
 */
using SydaVan.BasicApi;

using System.Collections.Generic;

namespace SydaVan.Engine.Cleanse.Params
{
	/// <summary>
	/// Describes one fixed output column: its name, width in characters and which datasets supply
	/// it.
	/// </summary>
	public class SystemField
	{
		private string fieldName, description, attributeSource;
		private int length;
		private string[] dataSets;
		private bool forceOnOutput;

		/// <summary>
		/// Leaves the strings and the array null, the width zero and the flag false until the
		/// setters fill them in.
		/// </summary>
		public SystemField ()
		{
		}

		/// <summary>
		/// The optional arguments give an empty source string and a null DataSets. Every entry in
		/// Fields also passes null explicitly, so readers of DataSets must allow for null.
		/// </summary>
		public SystemField (string name, int length, string description, string source = "", string[] dataSets = null, bool forceOnOutput = false)
		{
			FieldName = name;
			Length = length;
			Description = description;
			AttributeSource = source;
			DataSets = dataSets;
			ForceOnOutput = forceOnOutput;
		}

		public string FieldName
		{
			get => fieldName;
			set => fieldName = value;
		}

		/// <summary>
		/// Fields uses 60 for Name and for each address line, 1 for the flag and Y/N columns, and 8
		/// for the date and format attributes. Across all of Fields the widths add up to 704.
		/// </summary>
		public int Length
		{
			get => length;
			set => length = value;
		}

		public string Description
		{
			get => description;
			set => description = value;
		}

		public string AttributeSource
		{
			get => attributeSource;
			set => attributeSource = value;
		}

		/// <summary>
		/// May be null: entries with no dataset link hold null rather than an empty array.
		/// </summary>
		public string[] DataSets
		{
			get => dataSets;
			set => dataSets = value;
		}

		/// <summary>
		/// Only some AttributeFields entries set this true; every Fields entry leaves it false.
		/// </summary>
		public bool ForceOnOutput
		{
			get => forceOnOutput;
			set => forceOnOutput = value;
		}

	}

	public static class SystemFields
	{
		/// <summary>
		/// Must match the count of the Address1 to Address9 names below.
		/// </summary>
		public static int SwiftAddressFields = 9;

		/// <summary>
		/// Names with a leading underscore are filled automatically rather than mapped from input.
		/// </summary>
		public static string Sequence => "_Sequence";
		public static string SuppressId => "_SuppressId";
		public static string RelocateId => "_RelocateId";
		public static string AOFlag => "_AoFlag";
		public static string SwiftName => "Name";
		public static string AddressRoot => "Address";
		/// <summary>
		/// Each address name is rebuilt on every read by adding a digit to AddressRoot, so SwiftA1
		/// gives "Address1". Changing AddressRoot renames all nine address columns at once.
		/// </summary>
		public static string SwiftA1 => AddressRoot + "1";
		public static string SwiftA2 => AddressRoot + "2";
		public static string SwiftA3 => AddressRoot + "3";
		public static string SwiftA4 => AddressRoot + "4";
		public static string SwiftA5 => AddressRoot + "5";
		public static string SwiftA6 => AddressRoot + "6";
		public static string SwiftA7 => AddressRoot + "7";
		public static string SwiftA8 => AddressRoot + "8";
		public static string SwiftA9 => AddressRoot + "9";
		/// <summary>
		/// DateOfBirth through DateOfRelocationFormat appear in both AttributeFields and Fields, so
		/// renaming one here changes the entry in both lists.
		/// </summary>
		public static string SwiftDOB => "DateOfBirth";
		public static string SwiftDOD => "DateOfDeath";
		public static string SwiftCOD => "CertificateOfDeath";
		public static string SwiftDOM => "DateOfMove";
		public static string SwiftDOBFormat => "DateOfBirthFormat";
		public static string SwiftDODFormat => "DateOfDeathFormat";
		public static string SwiftDOMFormat => "DateOfMoveFormat";
		public static string SwiftEAB => "ExcludeAddressBefore";
		public static string SwiftDOR => "DateOfRelocation";
		public static string SwiftEABFormat => "ExcludeAddressBeforeFormat";
		public static string SwiftDORFormat => "DateOfRelocationFormat";

		/// <summary>
		/// Attribute columns with the datasets that populate them; entries with the last argument
		/// true are always written to output.
		/// </summary>
		public static readonly List<SystemField> AttributeFields = new List<SystemField>
		{
			new SystemField (SwiftDOB, 8, "Attribute", "MOVER DCNS File", new [] {"MOVER DCNS File"}, true),
			new SystemField (SwiftDOD, 8, "Attribute", "DECEASED DCNS File", new [] {"MOVER DCNS File"}, true),
			new SystemField (SwiftCOD, 1, "Y / N", "DECEASED DCNS File", new [] {"MOVER DCNS File"}, true),
			new SystemField (SwiftDOM, 8, "Attribute", "MOVER Upper Level", new [] {"MOVER Upper Level", "MOVER Common Stock"}),
			new SystemField (SwiftDOBFormat, 8, "Attribute", "Attribute Date of Birth", new [] {"MOVER DCNS File", "MOVER Common Stock"}),
			new SystemField (SwiftDODFormat, 8, "Attribute", "Attribute Date of Death", new [] {"MOVER Common Stock", "MOVER NXI", "MOVER DCNS File", "MOVER Common Stock"}),
			new SystemField (SwiftDOMFormat, 8, "Attribute", "MOVER Upper Level", new [] {"MOVER Upper Level", "MOVER Common Stock"}),
			new SystemField (SwiftEAB, 8, "Attribute", "RELOCATE File", new [] {"RELOCATE File"}, true),
			new SystemField (SwiftDOR, 8, "Attribute", "RELOCATE File", new [] {"RELOCATE File"}, true),
			new SystemField (SwiftEABFormat, 8, "Attribute", "Attribute Exclude Address Before", new [] {"RELOCATE File"}),
			new SystemField (SwiftDORFormat, 8, "Attribute", "Attribute Date of Relocation", new [] {"RELOCATE File"})
		};

		/// <summary>
		/// The order of this list is the column order used by FieldIndex, so inserting an entry
		/// shifts every later index.
		/// </summary>
		public static readonly List<SystemField> Fields = new List<SystemField>
		{
			new SystemField (Sequence, 9, "Automatic", "", null, false),
			new SystemField (SuppressId, 4, "Automatic", "", null, false),
			new SystemField (RelocateId, 9, "Automatic", "", null, false),
			new SystemField (AOFlag, 1, "Automatic", "", null, false),
			new SystemField (SwiftName, 60, "Automatic", "", null, false),
			new SystemField (SwiftA1, 60, "Automatic", "", null, false),
			new SystemField (SwiftA2, 60, "Automatic", "", null, false),
			new SystemField (SwiftA3, 60, "Automatic", "", null, false),
			new SystemField (SwiftA4, 60, "Automatic", "", null, false),
			new SystemField (SwiftA5, 60, "Automatic", "", null, false),
			new SystemField (SwiftA6, 60, "Automatic", "", null, false),
			new SystemField (SwiftA7, 60, "Automatic", "", null, false),
			new SystemField (SwiftA8, 60, "Automatic", "", null, false),
			new SystemField (SwiftA9, 60, "Automatic", "", null, false),
			new SystemField (SwiftDOB, 8, "Attribute", "", null, false),
			new SystemField (SwiftDOD, 8, "Attribute", "", null, false),
			new SystemField (SwiftCOD, 1, "Y / N", "", null, false),
			new SystemField (SwiftDOM, 8, "Attribute", "", null, false),
			new SystemField (SwiftDOBFormat, 8, "Attribute", "", null, false),
			new SystemField (SwiftDODFormat, 8, "Attribute", "", null, false),
			new SystemField (SwiftDOMFormat, 8, "Attribute", "", null, false),
			new SystemField (SwiftEAB, 8, "Attribute", "", null, false),
			new SystemField (SwiftDOR, 8, "Attribute", "", null, false),
			new SystemField (SwiftEABFormat, 8, "Attribute", "", null, false),
			new SystemField (SwiftDORFormat, 8, "Attribute", "", null, false)
		};

		/// <summary>
		/// Exact, case-sensitive match; returns null when not found.
		/// </summary>
		public static SystemField GetField (string fieldName)
		{
			// The names in Fields are all distinct, so the first match is the only match.
			foreach (SystemField field in Fields)
			{
				if (field.FieldName == fieldName)
				{
					return field;
				}
			}

			// AttributeFields is not searched. A caller always gets the Fields copy, which has a
			// null DataSets and ForceOnOutput false, even for attribute names.
			return null;
		}

		/// <summary>
		/// Zero-based position in Fields, or -1.
		/// </summary>
		public static int FieldIndex (string fieldName)
		{
			// Counts the entries already passed. For example, "Address1" returns 5 because the
			// four underscore columns and Name come before it, "Address9" returns 13 and
			// "DateOfBirth" returns 14.
			int index = 0;

			foreach (SystemField field in Fields)
			{
				if (field.FieldName == fieldName)
				{
					return index;
				}

				index++;
			}

			return -1;
		}

		/// <summary>
		/// Unlike GetField, both sides are put through Standardise before comparing.
		/// </summary>
		public static bool Found (string name)
		{
			// The input is standardised once, before the loop, while each field name is
			// standardised again on every comparison.
			string b = name.Standardise ();

			foreach (SystemField field in Fields)
			{
				if (field.FieldName.Standardise () == b)
				{
					return true;
				}
			}

			return false;
		}
	}
}
