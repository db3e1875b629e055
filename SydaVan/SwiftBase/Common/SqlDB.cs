using System;
using SydaVan.SwiftBase.DataDefinitions.Inputs;
using SydaVan.SwiftBase.DataDefinitions.ODBC;

namespace SydaVan.SwiftBase.Common
{
    /// <summary>
    /// What SqlReader needs from an ODBC definition to reach SQL Server.
    /// </summary>
    public static class SqlDB
    {
        public static string GetConnection(ODBCDefinition odbcDefinition)
        {
            return odbcDefinition.ConnectionString;
        }

        public static ODBCExtractionType GetExtractionType(ODBCDefinition odbcDefinition)
        {
            return odbcDefinition.ExtractType;
        }

        /// <summary>
        /// The table, view or procedure name, or the statement, that the extraction type calls for.
        /// </summary>
        public static string GetSQL(ODBCDefinition odbcDefinition)
        {
            return odbcDefinition.ExtractionCriteria;
        }

        public static ParameterDefinitionCollection GetParameterDefinitions(ODBCDefinition odbcDefinition)
        {
            return odbcDefinition.Parameters;
        }

        /// <summary>
        /// An empty value is sent as NULL.
        /// </summary>
        public static object GetParameterValue(ParameterDefinition parameter)
        {
            return string.IsNullOrEmpty(parameter.ParameterValue) ? (object)DBNull.Value : parameter.ParameterValue;
        }
    }
}
