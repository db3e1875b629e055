/*
 * Holds one default MatchLevel for each of the deceased, mover and relocation file categories,
 * shown in a grid under short display names.
 */
using SydaVan.Engine.Cleanse.Params.Enums;
using System;
using System.ComponentModel;

namespace SydaVan.Engine.Cleanse.Params
{
	[Serializable]
	[TypeConverter(typeof(MatchLevelDefaults))]
	[Description("Expand to change the default MatchLevel for each category of file.")]
	[Category("Parameters")]
	[Browsable(true)]
	public class MatchLevelDefaults : ExpandableObjectConverter
	{
		[DisplayName("Deceased")]
		public MatchLevel DeceasedMatchLevel { get; set; }
		[DisplayName("Mover")]
		public MatchLevel MoverMatchLevel { get; set; }
		[DisplayName("Relocation")]
		public MatchLevel RelocationMatchLevel { get; set; }
	}
}
