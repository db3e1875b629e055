namespace SydaVan.SwiftBase.Writers;

public static class Consts
{
    /// <summary>
    /// The field delimiter of delimited output: a tab.
    /// </summary>
    public const string Delimiter = "\t";
}
