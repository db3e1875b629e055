using System.IO;

namespace SydaVan.SwiftBase.DataDefinitions.Inputs
{
    public partial class AnalyserInputDefinition
    {
        /// <summary>
        /// True when the input reads chosen tables of an XML file rather than the whole of it.
        /// </summary>
        public bool is_xmltable_read()
        {
            foreach (XmlTableDefinition table in _xmlTableList)
            {
                if (table.Include)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The name of the file the definition was made from.
        /// </summary>
        public string xmlTableFileName()
        {
            return Path.GetFileName(_filepath ?? "");
        }
    }
}
