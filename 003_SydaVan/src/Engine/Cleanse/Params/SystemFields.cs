/*
 * Builds a static catalog of field descriptors from names read out of Constants. AttributeFields
 * adds dataset codes and a force-on-output flag to each field. Fields lists the record layout in a
 * fixed order. Both lists are built once, when the class is initialized, from the name getters
 * below. GetField, FieldIndex and Found search only Fields, scanning it from the start each time.
 */
using System;
using System.Collections.Generic;
using SydaVan.SwiftBase.DataDefinitions.Attribute;

namespace SydaVan.Engine.Cleanse.Params
{
	public static class SystemFields
	{
		/// <summary>
		/// Matches the nine address entries SwiftA1 to SwiftA9 in Fields.
		/// </summary>
		public static int SwiftAddressFields = 9;

		/// <summary>
		/// Holds eleven entries. ForceOnOutput is true for DOB, DOD, COD, EAB and DOR, and false
		/// for DOM and the four format fields. Because the lookups below search only Fields, a name
		/// found here resolves there to the Fields entry, which has no datasets.
		/// </summary>
		public static readonly List<SystemField> AttributeFields = new List<SystemField>
		{
			new SystemField(SwiftDOB, 8, "DOB attribute", "DOB source", new string[] { "DATASET1" }, true),
			new SystemField(SwiftDOD, 8, "DOD attribute", "DOD source", new string[] { "DATASET1" }, true),
			new SystemField(SwiftCOD, 1, "COD", "COD source", new string[] { "DATASET1" }, true),
			new SystemField(SwiftDOM, 8, "DOM", "DOM source", new string[] { "DATASET2", "DATASET3" }, false),
			new SystemField(SwiftDOBFormat, 8, "DOB format", "DOB format source", new string[] { "DATASET1", "DATASET4" }, false),
			new SystemField(SwiftDODFormat, 8, "DOD format", "DOD format source", new string[] { "DATASET5", "DATASET6", "DATASET1", "DATASET4" }, false),
			new SystemField(SwiftDOMFormat, 8, "DOM format attribute", "DOM format source", new string[] { "DATASET2", "DATASET3" }, false),
			new SystemField(SwiftEAB, 8, "EAB attribute", "EAB source", new string[] { "DATASET7" }, true),
			new SystemField(SwiftDOR, 8, "DOR attribute", "DOR source", new string[] { "DATASET7" }, true),
			new SystemField(SwiftEABFormat, 8, "EAB format attribute", "EAB format source", new string[] { "DATASET7" }, false),
			new SystemField(SwiftDORFormat, 8, "DOR format attribute", "DOR format source", new string[] { "DATASET7" }, false)
		};

		/// <summary>
		/// The order sets the indexes that FieldIndex returns. Sequence is 0 and SwiftName is 4.
		/// The address lines take 5 to 13, SwiftDOB is 14 and SwiftDORFormat is 24, for 25 entries
		/// in all. Inserting or moving an entry shifts every later index.
		/// </summary>
		public static readonly List<SystemField> Fields = new List<SystemField>
		{
			new SystemField(Sequence, 9, "Sequence"),
			new SystemField(SuppressId, 4, "Suppress ID"),
			new SystemField(RelocateId, 9, "Relocate ID"),
			new SystemField(AOFlag, 1, "AO flag"),
			new SystemField(SwiftName, 60, "Name"),
			new SystemField(SwiftA1, 60, "Address line 1"),
			new SystemField(SwiftA2, 60, "Address line 2"),
			new SystemField(SwiftA3, 60, "Address line 3"),
			new SystemField(SwiftA4, 60, "Address line 4"),
			new SystemField(SwiftA5, 60, "Address line 5"),
			new SystemField(SwiftA6, 60, "Address line 6"),
			new SystemField(SwiftA7, 60, "Address line 7"),
			new SystemField(SwiftA8, 60, "Address line 8"),
			new SystemField(SwiftA9, 60, "Address line 9"),
			new SystemField(SwiftDOB, 8, "DOB"),
			new SystemField(SwiftDOD, 8, "DOD"),
			new SystemField(SwiftCOD, 1, "COD"),
			new SystemField(SwiftDOM, 6, "DOM"),
			new SystemField(SwiftDOBFormat, 8, "DOB format"),
			new SystemField(SwiftDODFormat, 8, "DOD format"),
			new SystemField(SwiftDOMFormat, 8, "DOM format"),
			new SystemField(SwiftEAB, 8, "EAB"),
			new SystemField(SwiftDOR, 8, "DOR"),
			new SystemField(SwiftEABFormat, 8, "EAB format"),
			new SystemField(SwiftDORFormat, 8, "DOR format")
		};

		public static string Sequence
		{
			get
			{
				return Constants.Sequence;
			}
		}

		public static string SuppressId
		{
			get
			{
				return Constants.SuppressId;
			}
		}

		public static string RelocateId
		{
			get
			{
				return Constants.RelocateId;
			}
		}

		public static string AOFlag
		{
			get
			{
				return Constants.Input.Common.AOFlag;
			}
		}

		public static string SwiftName
		{
			get
			{
				return Constants.Input.SwiftAttribute.NAME;
			}
		}

		/// <summary>
		/// Serves as the shared prefix for the nine address line names below.
		/// </summary>
		public static string AddressRoot
		{
			get
			{
				return Constants.Input.SwiftAttribute.ADDROOT;
			}
		}

		/// <summary>
		/// Concatenates the root with the integer as text, so each address name is the root
		/// followed by its digit (SwiftA9 ends in 9).
		/// </summary>
		public static string SwiftA1
		{
			get
			{
				return string.Concat(AddressRoot, 1);
			}
		}

		public static string SwiftA2
		{
			get
			{
				return string.Concat(AddressRoot, 2);
			}
		}

		public static string SwiftA3
		{
			get
			{
				return string.Concat(AddressRoot, 3);
			}
		}

		public static string SwiftA4
		{
			get
			{
				return string.Concat(AddressRoot, 4);
			}
		}

		public static string SwiftA5
		{
			get
			{
				return string.Concat(AddressRoot, 5);
			}
		}

		public static string SwiftA6
		{
			get
			{
				return string.Concat(AddressRoot, 6);
			}
		}

		public static string SwiftA7
		{
			get
			{
				return string.Concat(AddressRoot, 7);
			}
		}

		public static string SwiftA8
		{
			get
			{
				return string.Concat(AddressRoot, 8);
			}
		}

		public static string SwiftA9
		{
			get
			{
				return string.Concat(AddressRoot, 9);
			}
		}

		public static string SwiftDOB
		{
			get
			{
				return Constants.Input.SwiftAttribute.DateInfo.DOB;
			}
		}

		public static string SwiftDOD
		{
			get
			{
				return Constants.Input.SwiftAttribute.DateInfo.DOD;
			}
		}

		public static string SwiftCOD
		{
			get
			{
				return Constants.Input.SwiftAttribute.COD;
			}
		}

		public static string SwiftDOM
		{
			get
			{
				return Constants.Input.SwiftAttribute.DateInfo.DODUMNAME;
			}
		}

		public static string SwiftDOBFormat
		{
			get
			{
				return Constants.Input.SwiftAttribute.DateInfo.DOBFORMAT;
			}
		}

		public static string SwiftDODFormat
		{
			get
			{
				return Constants.Input.SwiftAttribute.DateInfo.DODFORMAT;
			}
		}

		public static string SwiftDOMFormat
		{
			get
			{
				return Constants.Input.SwiftAttribute.DateInfo.DODUMNAMEFORMAT;
			}
		}

		public static string SwiftEAB
		{
			get
			{
				return Constants.Input.SwiftAttribute.EAB;
			}
		}

		public static string SwiftDOR
		{
			get
			{
				return Constants.Input.SwiftAttribute.DOR;
			}
		}

		public static string SwiftEABFormat
		{
			get
			{
				return Constants.Input.SwiftAttribute.EABFORMAT;
			}
		}

		public static string SwiftDORFormat
		{
			get
			{
				return Constants.Input.SwiftAttribute.DORFORMAT;
			}
		}

		/// <summary>
		/// Uses an exact, case-sensitive comparison and returns the first matching entry. Returns
		/// null when no entry matches.
		/// </summary>
		public static SystemField GetField(string fieldName)
		{
			SystemField result = null;
			foreach (SystemField field in Fields)
			{
				if (field.FieldName == fieldName)
				{
					result = field;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Counts entries until the first exact match. For example, SwiftA1 gives 5, and a name not
		/// in Fields gives -1.
		/// </summary>
		public static int FieldIndex(string fieldName)
		{
			int index = 0;
			int result = -1;
			foreach (SystemField field in Fields)
			{
				if (field.FieldName == fieldName)
				{
					result = index;
					break;
				}
				index++;
			}
			return result;
		}

		/// <summary>
		/// Lowercases both sides, so the match ignores case, unlike GetField and FieldIndex. A null
		/// name throws when ToLower is called on it.
		/// </summary>
		public static bool Found(string name)
		{
			string lowerName = name.ToLower();
			foreach (SystemField field in Fields)
			{
				if (field.FieldName.ToLower() == lowerName)
				{
					return true;
				}
			}
			return false;
		}
	}
}
