namespace SydaVan.SwiftCleanse.Updates
{
    /// <summary>
    /// Column names of the update catalogue that the information box reads; size and file name
    /// are the columns that fmUpdates's grid names.
    /// </summary>
    public static class UpdateInfo
    {
        public const string Date = "Date";

        public static readonly string Size = StringTable.Get(8845);

        public static readonly string FileName = StringTable.Get(8848);
    }
}
