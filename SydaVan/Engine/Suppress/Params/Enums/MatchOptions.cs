/*
 * Suppression match options; the three individual levels carry Description text with spaces, while
 * Surname and Address have none.
 */
using System.ComponentModel;

namespace SydaVan.Engine.Suppress.Params.Enums {
    public enum MatchOptions {
        [Description("Moderate Individual")]
        ModerateIndividual,

        [Description("Strict Individual")]
        StrictIndividual,

        [Description("Ultra Strict Individual")]
        UltraStrictIndividual,

        Surname,

        Address
    }
}
