/*
 * Describes one XML table by name with a flag saying whether to include it, written to XML under
 * the element name XmlTable, plus a typed CollectionBase list of such tables whose indexer casts
 * each stored item back to XmlTableDefinition.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Xml.Serialization;

namespace SydaVan.SwiftBase.DataDefinitions.Inputs
{
    [XmlType(TypeName = "XmlTable")]
    [Serializable]
    public class XmlTableDefinition
    {
        #region Class Data Members

        private String m_name;
        private bool m_include;

        #endregion

        #region Class Properties

        public String TableName
        {
            get { return m_name; }
            set { m_name = value; }
        }

        /// <summary>
        /// A new definition has Include false until it is set.
        /// </summary>
        public bool Include
        {
            get { return m_include; }
            set { m_include = value; }
        }

        #endregion

    }

    [Serializable, Browsable(true), TypeConverter(typeof(ExpandableObjectConverter))]
    public class XmlTableDefinitionCollection : CollectionBase
    {
        public XmlTableDefinition this[int index]
        {
            get { return (XmlTableDefinition)List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// Returns the new item's index, which equals the count before the call.
        /// </summary>
        public int Add(XmlTableDefinition tableDefinition)
        {
            return List.Add(tableDefinition);
        }
    }


}
