using System;

namespace SydaVan.SwiftCleanse.Helpers
{
    /// <summary>
    /// Conversions for values read from data grids and tables.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// The value as text, with null and DBNull as an empty string.
        /// </summary>
        public static string NullStrToString(object value)
        {
            return value == null || value == DBNull.Value ? "" : value.ToString();
        }
    }
}
