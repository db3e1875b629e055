using System;
using System.Xml;

namespace SydaVan.SwiftCleanse
{
    public static class DateTimeConverter
    {
        /// <summary>
        /// Reads an XML date or date-time (such as the licence's expiry date) as local time.
        /// Empty or malformed text throws a FormatException.
        /// </summary>
        public static DateTime ConvertFromXmlDateTime(string value)
        {
            return XmlConvert.ToDateTime(value, XmlDateTimeSerializationMode.Local);
        }
    }
}
