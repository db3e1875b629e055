/*
 * Individual match levels are numbered 0 to 4 as listed, then Surname is 5; Description attributes
 * hold spaced display text, and Surname has none.
 */
using System.ComponentModel;

namespace SydaVan.Engine.Cleanse.Params.Enums
{
    public enum MatchLevel
    {
        [Description("Individual Loose")]
        IndividualLoose = 0,
        [Description("Individual Pragmatic")]
        IndividualPragmatic,
        [Description("Individual Moderate")]
        IndividualModerate,
        [Description("Individual Strict")]
        IndividualStrict,
        [Description("Individual Ultra Strict")]
        IndividualUltraStrict,
        Surname
    }
}
