namespace SydaVan.SwiftBase.DataDefinitions.Output.Enums
{
    /// <summary>
    /// Output formats. None is the default value.
    /// </summary>
    public enum OutputFileFormat
    {
        None,
        FixedWidth,
        Delimited,
        Sqlite,
        Xml,
        SqlServer
    }

    /// <summary>
    /// SQL Server character column types used for output.
    /// </summary>
    public enum SqlServerChar
    {
        CHAR,
        VARCHAR,
        NCHAR,
        NVARCHAR,
    }
}
