/*
 * Maps named tokens (address_1 to address_10, DPS, Weight, Company and others) to source fields of
 * an input file, and answers questions across several files' maps at once. Instance methods look a
 * token up through the string indexer; a null result means the token is undefined, and an empty
 * source field means it is unmapped. The static versions walk the maps in list order and take the
 * first file that maps a token, so earlier files take priority. Cross-checks and format checks
 * stop at the first problem and return its text through an out parameter. Maps are saved to and
 * loaded from XML files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Linq;
using SydaVan.SwiftBase.DataDefinitions.Inputs;

namespace SydaVan.SwiftBase.DataDefinitions.Inputs
{
	[Description("Expand to change the default Mappings setting for the application.")]
	[Browsable(true)]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public partial class MapList
	{
		/// <summary>
		/// Address tokens are this prefix plus a number; every address method here walks the
		/// numbers 1 to 10, so address_11 or higher is never read.
		/// </summary>
		public static string AddressPrefixToken = "address_";
		public static string CompanyToken = "Company";
		public static string CompanyTokenAlias = "company";
		public static string DPSToken = "DPS";
		public static string WeightToken = "Weight";
		public static string NameToken = "name";
		public static string TitleToken = "title";
		public static string ForenameToken = "forename";
		public static string SurnameToken = "surname";
		public static string AffixToken = "affix";

		/// <summary>
		/// The list constructor stores the caller's list itself, so later changes made through
		/// either reference show in both.
		/// </summary>
		private List<Map> _maps = new List<Map>();

		public MapList()
		{ }

		public MapList(List<Map> maps)
		{
			this._maps = maps;
		}

		public List<Map> Maps
		{
			get { return this._maps; }
			set { this._maps = value; }
		}

		public Map this[int index]
		{
			get { return ((Map)_maps[index]); }
			set { _maps[index] = value; }
		}

		/// <summary>
		/// The number of roles mapped to a source field.
		/// </summary>
		public int FieldsMapped
		{
			get { return _maps.Count(m => !string.IsNullOrEmpty(m.SourceField)); }
		}

		/// <summary>
		/// Source fields of address_1 to address_10 in token order, skipping undefined tokens and
		/// empty source fields, so gaps close up: with address_1 and address_3 mapped, the result
		/// has two entries.
		/// </summary>
		public List<string> GetAddressFields()
		{
			List<string> addressFields = new List<string>();
			for (int token = 1; token <= 10; token++)
			{
				Map mapping = this[$"{AddressPrefixToken}{token}"];
				if (mapping != null && mapping.SourceField != "")
					addressFields.Add(mapping.SourceField);
			}
			return addressFields;
		}

		/// <summary>
		/// Same walk as GetAddressFields, but each entry is the map's GetCygnusSourceField value
		/// instead of its raw source field.
		/// </summary>
		public List<string> GetCygnusAddressFields()
		{
			List<string> addressFields = new List<string>();
			for (int token = 1; token <= 10; token++)
			{
				Map mapping = this[$"{AddressPrefixToken}{token}"];
				if (mapping != null && mapping.SourceField != "")
					addressFields.Add(mapping.GetCygnusSourceField());
			}
			return addressFields;
		}

		/// <summary>
		/// For each token from 1 to 10, the first list that maps it is used and the inner loop
		/// breaks, so each token adds at most one entry. Example: list A maps address_1 to ADD1,
		/// and list B maps address_1 to LINE1 and address_2 to LINE2; the result is ADD1, LINE2.
		/// </summary>
		public static List<string> GetAddressFields(List<MapList> mappingList)
		{
			List<string> addressFields = new List<string>();
			for (int token = 1; token <= 10; token++)
			{
				string tokenName = $"{AddressPrefixToken}{token}";
				foreach (MapList ml in mappingList)
				{
					Map mapping = ml[tokenName];
					if (mapping != null && mapping.SourceField != "")
					{
						addressFields.Add(mapping.SourceField);
						break;
					}
				}
			}
			return addressFields;
		}

		/// <summary>
		/// Every source column that one of the lists maps, each once, in list then map order.
		/// </summary>
		public static List<string> MapListToColumnList(List<MapList> mappingList)
		{
			List<string> columns = new List<string>();
			foreach (MapList ml in mappingList)
			{
				foreach (Map mapping in ml.Maps)
				{
					// Duplicates are judged after trimming and with case kept, so " Code " and
					// "Code" give one entry, but "CODE" gives a second.
					if (!string.IsNullOrEmpty(mapping?.SourceField) && !columns.Contains(mapping.SourceField.Trim()))
					{
						columns.Add(mapping.SourceField.Trim());
					}
				}
			}
			return columns;
		}

		/// <summary>
		/// Same first-list-wins walk as the static GetAddressFields, yielding GetCygnusSourceField
		/// values.
		/// </summary>
		public static List<string> GetCygnusAddressFields(List<MapList> mappingList)
		{
			List<string> addressFields = new List<string>();
			for (int token = 1; token <= 10; token++)
			{
				string tokenName = $"{AddressPrefixToken}{token}";
				foreach (MapList ml in mappingList)
				{
					Map mapping = ml[tokenName];
					if (mapping != null && mapping.SourceField != "")
					{
						addressFields.Add(mapping.GetCygnusSourceField());
						break;
					}
				}
			}
			return addressFields;
		}

		/// <summary>
		/// Same walk, with each chosen source field upper-cased.
		/// </summary>
		public static List<string> GetAddressFieldsToUpper(List<MapList> mappingList)
		{
			List<string> addressFields = new List<string>();
			for (int token = 1; token <= 10; token++)
			{
				string tokenName = $"{AddressPrefixToken}{token}";
				foreach (MapList ml in mappingList)
				{
					Map mapping = ml[tokenName];
					if (mapping != null && mapping.SourceField != "")
					{
						addressFields.Add(mapping.SourceField.ToUpper());
						break;
					}
				}
			}
			return addressFields;
		}

		/// <summary>
		/// Walks the tokens from 10 down to 1, so the highest address line comes first; the first
		/// list that maps each token still wins.
		/// </summary>
		public static List<string> GetAddressFieldsReverseOrder(List<MapList> mappingList)
		{
			List<string> addressFields = new List<string>();
			for (int token = 10; token > 0; token--)
			{
				string tokenName = $"{AddressPrefixToken}{token}";
				foreach (MapList ml in mappingList)
				{
					Map mapping = ml[tokenName];
					if (mapping != null && mapping.SourceField != "")
					{
						addressFields.Add(mapping.SourceField);
						break;
					}
				}
			}
			return addressFields;
		}

		/// <summary>
		/// Reverse walk as above, yielding GetCygnusSourceField values.
		/// </summary>
		public static List<string> GetCygnusAddressFieldsReverseOrder(List<MapList> mappingList)
		{
			List<string> addressFields = new List<string>();
			for (var token = 10; token > 0; token--)
			{
				var tokenName = $"{AddressPrefixToken}{token}";
				foreach (var ml in mappingList)
				{
					var mapping = ml[tokenName];
					if (mapping != null && mapping.SourceField != "")
					{
						addressFields.Add(mapping.GetCygnusSourceField());
						break;
					}
				}
			}
			return addressFields;
		}

		/// <summary>
		/// Throws when the list has no DPS token at all; a token that is defined but unmapped gives
		/// an empty string.
		/// </summary>
		public string GetDPSField()
		{
			var m = this[DPSToken];
			if (m == null)
				throw new Exception("No DPS token has been defined in the mapping");
			if (m.SourceField != "")
				return m.SourceField;
			return "";
		}

		/// <summary>
		/// Returns the first non-empty DPS field in list order; because the instance method throws,
		/// a list ahead of the match that lacks the DPS token ends the search with an exception.
		/// </summary>
		public static string GetDPSField(List<MapList> mappingList)
		{
			string dpsField = "";
			foreach (MapList ml in mappingList)
			{
				dpsField = ml.GetDPSField();
				if (dpsField != "")
					return dpsField;
			}
			return "";
		}
		/// <summary>
		/// A missing Weight token is not an error here and yields an empty string, unlike in
		/// GetDPSField and GetCompanyField.
		/// </summary>
		public string GetWeightField()
		{
			var m = this[WeightToken];
			if (m == null)
				return "";
			if (m.SourceField != "")
				return m.SourceField;
			return "";
		}

		public static string GetWeightField(List<MapList> mappingList)
		{
			string weightField = "";
			foreach (MapList ml in mappingList)
			{
				weightField = ml.GetWeightField();
				if (weightField != "")
					return weightField;
			}
			return "";
		}
		/// <summary>
		/// True when any list maps a weight field.
		/// </summary>
		public static bool HasWeightField(List<MapList> mappingList)
		{
			return GetWeightField(mappingList) != "";
		}
		/// <summary>
		/// Throws when no Company token exists; a defined but unmapped token gives an empty string.
		/// </summary>
		public string GetCompanyField()
		{
			var m = this[CompanyToken];
			if (m == null)
				throw new Exception("No Company token has been defined in the mapping");
			if (m.SourceField != "")
				return m.SourceField;
			return "";
		}

		/// <summary>
		/// Throws for an undefined token; otherwise returns the source field as stored, without the
		/// empty-string check of the role-specific getters.
		/// </summary>
		public string GetField(string token)
		{
			var m = this[token];
			if (m == null)
				throw new Exception($"No {token} token has been defined in the mapping");
			return m.SourceField;
		}

		/// <summary>
		/// Form of GetField that does not throw: an undefined token gives an empty string.
		/// </summary>
		public string GetFieldIfMappingExists(string token)
		{
			var m = this[token];
			return m != null ? m.SourceField : "";
		}

		public static string GetCompanyField(List<MapList> mappingList)
		{
			string companyField = "";
			foreach (MapList ml in mappingList)
			{
				companyField = ml.GetCompanyField();
				if (companyField != "")
					return companyField;
			}
			return "";
		}

		/// <summary>
		/// The first list whose GetField result is not the empty string wins; a list lacking the
		/// token throws before any later list is tried.
		/// </summary>
		public static string GetField(List<MapList> mappingList, string fieldToken)
		{
			string field = "";
			foreach (MapList ml in mappingList)
			{
				field = ml.GetField(fieldToken);
				if (field != "")
					return field;
			}
			return "";
		}

		/// <summary>
		/// Keeps the order of fieldTokens and drops tokens that no list maps: for tokens A and B
		/// where only B maps to COL, the result is just COL.
		/// </summary>
		public static List<string> GetFields(List<MapList> mappingList, string[] fieldTokens)
		{
			List<string> ans = new List<string>();
			foreach (var t in fieldTokens)
			{
				var f = GetField(mappingList, t);
				if (f != "")
					ans.Add(f);
			}
			return ans;
		}

		/// <summary>
		/// For each address token mapped in both lists, compares their GetCygnusSourceField values;
		/// a token mapped in only one list is not a conflict. The first difference sets issue,
		/// naming both source fields, and returns false.
		/// </summary>
		public bool CrossCheckAddress(MapList mappings2, out string issue)
		{
			for (int token = 1; token <= 10; token++)
			{
				string tokenName = $"{AddressPrefixToken}{token}";
				Map m1 = this[tokenName];
				if (m1 != null && m1.SourceField != "")
				{
					Map m2 = mappings2[tokenName];
					if (m2 != null && m2.SourceField != "")
					{
						if (m1.GetCygnusSourceField() != m2.GetCygnusSourceField())
						{
							issue = $"{m1.SourceField} and {m2.SourceField} should be mapped from the same source field ({tokenName})";
							return false;
						}
					}
				}
			}
			issue = "";
			return true;
		}

		public static bool CrossCheckAddress(List<MapList> mappingList, out string issue)
		{
			// Checks pairs of lists in order and stops at the first conflict, passing its issue
			// text back; with zero or one list no pair is checked and the result is true.
			for (int i = 0; i < mappingList.Count - 1; i++)
			{
				for (int j = i; j < mappingList.Count; j++)
				{
					if (!mappingList[i].CrossCheckAddress(mappingList[j], out issue))
						return false;
				}
			}
			issue = "";
			return true;
		}

		/// <summary>
		/// Same rule as CrossCheckAddress, applied to the single Weight token.
		/// </summary>
		public bool CrossCheckWeight(MapList mappings2, out string issue)
		{
			string tokenName = WeightToken;
			Map m1 = this[tokenName];
			if (m1 != null && m1.SourceField != "")
			{
				Map m2 = mappings2[tokenName];
				if (m2 != null && m2.SourceField != "")
				{
					if (m1.GetCygnusSourceField() != m2.GetCygnusSourceField())
					{
						issue = $"{m1.SourceField} and {m2.SourceField} should be mapped from the same source field ({tokenName})";
						return false;
					}
				}
			}
			issue = "";
			return true;
		}

		/// <summary>
		/// Same rule, applied to the DPS token.
		/// </summary>
		public bool CrossCheckDPS(MapList mappings2, out string issue)
		{
			string tokenName = DPSToken;
			Map m1 = this[tokenName];
			if (m1 != null && m1.SourceField != "")
			{
				Map m2 = mappings2[tokenName];
				if (m2 != null && m2.SourceField != "")
				{
					if (m1.GetCygnusSourceField() != m2.GetCygnusSourceField())
					{
						issue = $"{m1.SourceField} and {m2.SourceField} should be mapped from the same source field ({tokenName})";
						return false;
					}
				}
			}
			issue = "";
			return true;
		}

		/// <summary>
		/// Same rule, applied to the Company token.
		/// </summary>
		public bool CrossCheckCompany(MapList mappings2, out string issue)
		{
			string tokenName = CompanyToken;
			Map m1 = this[tokenName];
			if (m1 != null && m1.SourceField != "")
			{
				Map m2 = mappings2[tokenName];
				if (m2 != null && m2.SourceField != "")
				{
					if (m1.GetCygnusSourceField() != m2.GetCygnusSourceField())
					{
						issue = $"{m1.SourceField} and {m2.SourceField} should be mapped from the same source field ({tokenName})";
						return false;
					}
				}
			}
			issue = "";
			return true;
		}

		/// <summary>
		/// Pairwise walk as in the static CrossCheckAddress, using CrossCheckWeight.
		/// </summary>
		public static bool CrossCheckWeight(List<MapList> mappingList, out string issue)
		{
			for (int i = 0; i < mappingList.Count - 1; i++)
			{
				for (int j = i; j < mappingList.Count; j++)
				{
					if (!mappingList[i].CrossCheckWeight(mappingList[j], out issue))
						return false;
				}
			}
			issue = "";
			return true;
		}

		/// <summary>
		/// Pairwise walk using CrossCheckDPS.
		/// </summary>
		public static bool CrossCheckDPS(List<MapList> mappingList, out string issue)
		{
			for (int i = 0; i < mappingList.Count - 1; i++)
			{
				for (int j = i; j < mappingList.Count; j++)
				{
					if (!mappingList[i].CrossCheckDPS(mappingList[j], out issue))
						return false;
				}
			}
			issue = "";
			return true;
		}

		/// <summary>
		/// Pairwise walk using CrossCheckCompany.
		/// </summary>
		public static bool CrossCheckCompany(List<MapList> mappingList, out string issue)
		{
			for (int i = 0; i < mappingList.Count - 1; i++)
			{
				for (int j = i; j < mappingList.Count; j++)
				{
					if (!mappingList[i].CrossCheckCompany(mappingList[j], out issue))
						return false;
				}
			}
			issue = "";
			return true;
		}

		/// <summary>
		/// Case-sensitive: the first character must equal prefix and the rest must parse as an int.
		/// With 'A', "A12" passes, while "A", "a12" and "AB" fail.
		/// </summary>
		private static bool IsAnAddressFieldOfFormat(string fieldName, char prefix)
		{
			if (fieldName.Length < 2)
				return false;
			if (fieldName[0] != prefix)
				return false;
			return int.TryParse(fieldName.Substring(1), out int _);
		}

		/// <summary>
		/// The prefix match ignores case; the number after the prefix is returned, or -1. With
		/// prefix "line", "Line3" gives 3, "line" gives -1 as too short, and "LineX" gives -1.
		/// </summary>
		public static int AddressFieldIndex(string fieldName, string prefix)
		{
			if (fieldName.Length < prefix.Length + 1)
				return -1;
			if (fieldName.Substring(0, prefix.Length).ToUpper() != prefix.ToUpper())
				return -1;
			string sint = fieldName.Substring(prefix.Length);
			if (int.TryParse(sint, out int res))
				return res;
			return -1;
		}

		/// <summary>
		/// Every mapped address source field must have the form IsAnAddressFieldOfFormat accepts;
		/// the first failure names the field and its ExampleData in mapIssue.
		/// </summary>
		public bool AddressFieldNamesOfFormat(char format, out string mapIssue)
		{
			for (int token = 1; token <= 10; token++)
			{
				string tokenName = $"{AddressPrefixToken}{token}";
				Map m = this[tokenName];
				if (m != null && m.SourceField != "")
				{
					if (!IsAnAddressFieldOfFormat(m.SourceField, format))
					{
						mapIssue = $"Field {m.SourceField} mapped from {m.ExampleData} does not start with {format}";
						return false;
					}
				}
			}
			mapIssue = "";
			return true;
		}

		/// <summary>
		/// Checks the lists in order and returns the first list's failure.
		/// </summary>
		public static bool AddressFieldNamesOfFormat(char format, List<MapList> mappingList, out string mapIssue)
		{
			foreach (MapList ml in mappingList)
			{
				if (!ml.AddressFieldNamesOfFormat(format, out mapIssue))
					return false;
			}
			mapIssue = "";
			return true;
		}

		public bool MapHasAddressFields()
		{
			for (int token = 1; token <= 10; token++)
			{
				string tokenName = $"{AddressPrefixToken}{token}";
				Map m = this[tokenName];
				if (m != null && m.SourceField != "")
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Each list must map at least one address token, so one list without any fails the whole
		/// set; an empty set passes.
		/// </summary>
		public static bool MapsHaveAddressFields(List<MapList> mappingList)
		{
			foreach (MapList ml in mappingList)
			{
				if (!ml.MapHasAddressFields())
					return false;
			}
			return true;
		}

		/// <summary>
		/// Adds the mappings of one more file to the list, for the checks that follow;
		/// ClearMappings takes them out again.
		/// </summary>
		public static void SetMappings(List<MapList> mappingList, MapList mappings)
		{
			mappingList.Add(mappings);
		}

		/// <summary>
		/// Remove takes out only the first matching entry and does nothing if none matches.
		/// </summary>
		public static void ClearMappings(List<MapList> mappingList, MapList mappings)
		{
			mappingList.Remove(mappings);
		}

		/// <summary>
		/// Every file must map at least one address line.
		/// </summary>
		public static bool MappingValidOutAddressField(List<MapList> mappingList, out string issue)
		{
			// The issue text is empty exactly when the check passes, and the return value is
			// derived from it.
			issue = MapsHaveAddressFields(mappingList) ? "" : "No address field has been mapped: map at least one address line.";
			return issue == "";
		}

		/// <summary>
		/// The maps of this product hold no country, tax id or banking role, so there is nothing
		/// to check for them.
		/// </summary>
		public static bool MappingValidCountryField(List<MapList> mappingList, out string issue)
		{
			issue = "";
			return true;
		}

		public static bool MappingValidTaxIDField(List<MapList> mappingList, out string issue)
		{
			issue = "";
			return true;
		}

		public static bool MappingValidOutBankingField(List<MapList> mappingList, out string issue)
		{
			issue = "";
			return true;
		}

		/// <summary>
		/// StreamWriter creates the file or overwrites an existing one, and Close flushes the
		/// buffered XML to it.
		/// </summary>
		public static void ToXmlFile(MapList mapList, string p)
		{
			XmlSerializer ser = new XmlSerializer(typeof(MapList));
			TextWriter tw = new StreamWriter(p);
			ser.Serialize(tw, mapList);
			tw.Close();
		}

		/// <summary>
		/// Opens the file read-only; Deserialize throws when the XML is malformed or its root does
		/// not match what XmlSerializer expects for MapList.
		/// </summary>
		public static MapList FromXmlFile(String filename)
		{
			XmlSerializer ser = new XmlSerializer(typeof(MapList));
			FileStream fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read);
			var mapn = ser.Deserialize(fileStream);
			MapList mr = (MapList)mapn;
			fileStream.Close();
			MapList ml = mr;
			return ml;
		}

		/// <summary>
		/// Each map is copied, so the copy shares no map with this list.
		/// </summary>
		public MapList Clone()
		{
			return new MapList(_maps.Select(m => new Map(m.SourceField, m.AddressField, m.ExampleData, m.OfficialName)).ToList());
		}
	}
	[Serializable()]
	[Browsable(true)]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public partial class Map
	{
		/// <summary>
		/// SourceField is the column a token takes its data from; an empty value marks the token
		/// unmapped in the MapList methods, and ExampleData appears in the address format message.
		/// </summary>
		private string _sourceField;
		private string _addressField;
		private string _exampleData;
		private string _officialName;

		/// <summary>
		/// XmlSerializer uses this parameterless constructor when it reads a Map.
		/// </summary>
		public Map()
		{

		}

		/// <summary>
		/// The parameter order matches the four fields, and MapList.Clone passes them in this order
		/// to copy a map.
		/// </summary>
		public Map(string sourceField, string addressField, string exampleData, string officialName)
		{
			this._sourceField = sourceField;
			this._addressField = addressField;
			this._exampleData = exampleData;
			this._officialName = officialName;
		}

		public string SourceField
		{
			get { return this._sourceField; }
			set { this._sourceField = value; }
		}

		public string AddressField
		{
			get { return this._addressField; }
			set { this._addressField = value; }
		}

		public string ExampleData
		{
			get { return this._exampleData; }
			set { this._exampleData = value; }
		}

		public string OfficialName
		{
			get { return this._officialName; }
			set { this._officialName = value; }
		}
	}
}
