/*
 * StripSchema returns the last bracketed part of a table name ending in ']'. For example,
 * [dbo].[Orders] scans back to the '[' at index 6 and gives Orders. Names not ending in ']', or
 * with no '[', come back unchanged, and "" gives "".
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace SydaVan.Engine.Cleanse.Api {
    public static class SqlCeExtentions {
        public static string StripSchema(string tableName) {
            if (tableName.Length == 0) { return ""; }
            if (!tableName.Substring(tableName.Length - 1, 1).Equals("]")) { return tableName; }
            for (int i = tableName.Length - 2; i >= 0; i--) {
                if (tableName[i] == '[') { return tableName.Substring(i + 1, tableName.Length - i - 2); }
            }
            return tableName;
        }
    }
}
