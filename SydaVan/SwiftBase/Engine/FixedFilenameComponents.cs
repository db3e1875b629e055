namespace SydaVan.SwiftBase.Engine
{
    /// <summary>
    /// Fixed parts of the file names the cleanse panel makes.
    /// </summary>
    public static class FixedFilenameComponents
    {
        /// <summary>The extension a spreadsheet program opens tab-delimited text under.</summary>
        public const string SpreadsheetExtension = ".xls";
    }
}
