/*
 * ODBC data source and extraction kinds both start at 1, so a default zero value matches no named
 * member.
 */
namespace SydaVan.SwiftBase.DataDefinitions.ODBC
{
    public enum ODBCDataType
    {
        Excel = 1,
        Access,
        dBase,
        FoxPro,
        Paradox,
        SQL,
        Oracle,
        Bespoke,
        Predefined,
        SQLite,
        Xml,
        MySQL
    }

    public enum ODBCExtractionType
    {
        Table = 1,
        View,
        SqlStatment,
        StoredProc
    }
}
