/*
 * Describes a named parameter as three strings, a name, a value and a type, written to XML under
 * the element name Parameter, together with a typed collection of such parameters. The collection
 * builds on CollectionBase, whose inner list holds the items, and its indexer and Add let callers
 * work with ParameterDefinition objects without casting.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Xml.Serialization;

namespace SydaVan.SwiftBase.DataDefinitions.Inputs
{
    [XmlType(TypeName = "Parameter")]
    [Serializable]
    public class ParameterDefinition
    {
        private string _name;
        private string _value;
        private string _type;
        public string ParameterName
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        public string ParameterValue
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }
        public string ParameterType
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }
    }


    [Serializable, Browsable(true), TypeConverter(typeof(ExpandableObjectConverter))]
    public class ParameterDefinitionCollection : CollectionBase
    {

        /// <summary>
        /// The getter casts, so an item of another type placed through the untyped IList interface
        /// makes it throw InvalidCastException.
        /// </summary>
        public ParameterDefinition this[int index]
        {
            get { return (ParameterDefinition)List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// Returns the index at which the item was stored, which is the last position in the list.
        /// </summary>
        public int Add(ParameterDefinition parameterDefinition)
        {
            return List.Add(parameterDefinition);
        }
    }



}
