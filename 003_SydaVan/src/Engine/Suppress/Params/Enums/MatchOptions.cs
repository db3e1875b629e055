/*
 * Suppression match options; the three individual levels carry spaced Description names, while
 * Surname (3) and Address (4) have none.
 */
using System.ComponentModel;

namespace SydaVan.Engine.Suppress.Params.Enums
{
    public enum MatchOptions
    {
        [Description("Moderate Individual")]
        ModerateIndividual = 0,
        [Description("Strict Individual")]
        StrictIndividual,
        [Description("Ultra Strict Individual")]
        UltraStrictIndividual,
        Surname,
        Address
    }
}
