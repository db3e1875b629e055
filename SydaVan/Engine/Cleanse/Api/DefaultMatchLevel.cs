/*
 * Holds a match level for relocation, deceased and mover cases, and a Specified flag that tells a
 * level that was set apart from the default.
 */
using SydaVan.Engine.Cleanse.Params.Enums;

namespace SydaVan.Engine.Cleanse.Api
{
	public class DefaultMatchLevel
	{
		public MatchLevel Level { get; set; }
		public bool Specified { get; set; }
	}

	public class DefaultMatchLevels
	{
		public DefaultMatchLevel ReLocation { get; set; } = new DefaultMatchLevel();
		public DefaultMatchLevel Deceased { get; set; } = new DefaultMatchLevel();
		public DefaultMatchLevel Mover { get; set; } = new DefaultMatchLevel();
	}
}
