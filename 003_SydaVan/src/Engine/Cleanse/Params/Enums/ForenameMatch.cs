/*
 * Two forename strictness enums; members with the same name have different numbers, for example
 * Strict is 2 in one and 0 in the other.
 */
namespace SydaVan.Engine.Cleanse.Params.Enums
{
    public enum ForenameMatch
    {
        Loose,
        Moderate,
        Strict,
        UltraStrict
    }

    public enum ForenameMatchStrict
    {
        Strict,
        UltraStrict
    }

}
