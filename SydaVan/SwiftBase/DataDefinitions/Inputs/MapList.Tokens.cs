using System;

namespace SydaVan.SwiftBase.DataDefinitions.Inputs
{
	public partial class MapList
	{
		/// <summary>
		/// The map of a role token such as "address_1", "DPS" or "Company", matched to AddressField
		/// whatever its case; null when no map has the role.
		/// </summary>
		public Map this[string token]
		{
			get { return _maps.Find(m => string.Equals(m.AddressField, token, StringComparison.OrdinalIgnoreCase)); }
		}
	}

	public partial class Map
	{
		/// <summary>
		/// The source column's name as the Cygnus DBF formats hold it: trimmed and upper case.
		/// </summary>
		public string GetCygnusSourceField()
		{
			return _sourceField?.Trim().ToUpper();
		}
	}
}
