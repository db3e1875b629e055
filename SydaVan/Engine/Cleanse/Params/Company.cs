/*
 * Holds company contact details as a nested, expandable settings group, and the class acts as its
 * own type converter.
 */
namespace SydaVan.Engine.Cleanse.Params
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml.Serialization;

    [Serializable]
    [Browsable(true)]
    [TypeConverter(typeof(Company))]
    public class Company : ExpandableObjectConverter
    {
        /// <summary>
        /// The text fields stay null until they are assigned or loaded.
        /// </summary>
        private string _companyName;
        public string CompanyName
        {
            get { return _companyName; }
            set { _companyName = value; }
        }

        private string _www;
        public string Www
        {
            get { return _www; }
            set { _www = value; }
        }

        private string _tel;
        public string Tel
        {
            get { return _tel; }
            set { _tel = value; }
        }

        private string _fax;
        public string Fax
        {
            get { return _fax; }
            set { _fax = value; }
        }

        /// <summary>
        /// The address is kept as a list of lines and starts empty rather than null.
        /// </summary>
        private List<string> _address = new List<string>();
        public List<string> Address
        {
            get { return _address; }
            set { _address = value; }
        }
    }
}
