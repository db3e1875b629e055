using System.IO;
using System.Xml.Serialization;

namespace SWIFT.TelAppTools
{
    public static class Utilities
    {
        /// <summary>
        /// A deep copy, made by writing the object to XML and reading it back, so the copy shares
        /// nothing with the original. Null gives null.
        /// </summary>
        public static T Copy<T>(T source) where T : class
        {
            if (source == null)
            {
                return null;
            }
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, source);
            return (T)serializer.Deserialize(new StringReader(writer.ToString()));
        }
    }
}
