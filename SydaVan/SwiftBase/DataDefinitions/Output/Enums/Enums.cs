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
    /// The style of a delimited output file: Excel is written as .csv and Tall as .xml; None, the
    /// default, as .txt.
    /// </summary>
    public enum DelimitedFileFormat
    {
        None,
        Excel,
        Tall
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
