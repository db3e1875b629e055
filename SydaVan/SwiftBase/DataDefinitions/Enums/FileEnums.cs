using System;
using SydaVan.SwiftBase.DataDefinitions.Inputs;

namespace SydaVan.SwiftBase.DataDefinitions.Enums
{
    /// <summary>
    /// Input file formats, held by name in AnalyserInputDefinition.format.
    /// </summary>
    public static class FileEnums
    {
        /// <summary>
        /// Every input format, the wizard's FileFormat ones included, in the same order and with
        /// the same values; the callers of FileFormat use this one.
        /// </summary>
        public enum Format
        {
            NotDefined = 0,
            TabDelimited,
            CSVDelimited,
            PipeDelimited,
            FlatDelimited,
            Delimited,
            FlatFixed,
            XLS,
            DBF,
            ICL,
            Foxpro,
            SQL,
            CygnusDBF,
            CygnusDataset,
            Access,
            Text,
            Datastream,
            XML,
            MySQL,
            SQLite
        }

        /// <summary>
        /// The definition's format as its Format name, whatever the case it was saved in ("xml"
        /// gives "XML"). The database names (SQL, MySQL, SQLite, XML) are also ODBCDataType names.
        /// </summary>
        public static string GetODBCType(AnalyserInputDefinition definition)
        {
            return ((Format)Enum.Parse(typeof(Format), definition.format, true)).ToString();
        }
    }
}
