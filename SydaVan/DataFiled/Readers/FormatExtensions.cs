using System;
using SydaVan.SwiftBase.DataDefinitions.Enums;

namespace DataFiled.Readers
{
    /// <summary>
    /// Helpers on an input definition's format name.
    /// </summary>
    public static class FormatExtensions
    {
        /// <summary>
        /// True for the formats whose file the text reader reads straight through: the delimited
        /// ones and fixed width. Database and XML sources give false.
        /// </summary>
        public static bool PassThrough(this string format)
        {
            switch ((FileEnums.Format)Enum.Parse(typeof(FileEnums.Format), format, true))
            {
                case FileEnums.Format.TabDelimited:
                case FileEnums.Format.CSVDelimited:
                case FileEnums.Format.PipeDelimited:
                case FileEnums.Format.Delimited:
                case FileEnums.Format.FlatDelimited:
                case FileEnums.Format.FlatFixed:
                    return true;
                default:
                    return false;
            }
        }
    }
}
