/*
 * Holds the default match level for each file category (deceased, mover and relocation) as one
 * expandable group in the settings.
 */
namespace SydaVan.Engine.Cleanse.Params
{
    using System;
    using System.ComponentModel;
    using Enums;

    [Serializable]
    [TypeConverter(typeof(MatchLevelDefaults))]
    [Description("Expand to change the default MatchLevel for each category of file.")]
    [Category("Parameters")]
    [Browsable(true)]
    public class MatchLevelDefaults : ExpandableObjectConverter
    {
        /// <summary>
        /// Each level starts at the enum's default value until it is set.
        /// </summary>
        [DisplayName("Deceased")]
        public MatchLevel DeceasedMatchLevel { get; set; }

        [DisplayName("Mover")]
        public MatchLevel MoverMatchLevel { get; set; }

        [DisplayName("Relocation")]
        public MatchLevel RelocationMatchLevel { get; set; }
    }
}
