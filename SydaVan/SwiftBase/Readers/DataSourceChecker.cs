using System;

namespace SydaVan.SwiftBase.Readers
{
    public static class DataSourceChecker
    {
        /// <summary>
        /// Throws when the source holds data types that cannot be imported, or Unicode data while
        /// the reader checks for it.
        /// </summary>
        public static void CheckDataSource(ODBCreader reader)
        {
            string errormsg = "";
            if (!reader.CheckSQLDataTypes(ref errormsg))
            {
                throw new Exception(errormsg);
            }
            reader.CheckForUnicodeData();
        }
    }
}
