/*
 * Supplies a list of address field names, starting as address1 to address9, and a prefix string
 * for address fields. The class derives from ExpandableObjectConverter and names itself as its own
 * TypeConverter, so a property grid shows its properties as expandable children.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace SydaVan.SwiftBase.DataDefinitions.FileFormatWizard
{
    [Serializable, Browsable(true), TypeConverter(typeof(AddressLinkFields))]
    public class AddressLinkFields : ExpandableObjectConverter
    {
        private List<string> _officalAddressFields;
        private string _addressFieldPrefix;

        public List<string> OfficalAddressFields
        {
            get { return _officalAddressFields; }
            set { _officalAddressFields = value; }
        }

        public string AddressFieldPrefix
        {
            get { return _addressFieldPrefix; }
            set { _addressFieldPrefix = value; }
        }

        /// <summary>
        /// The nine default names are added in order, so index 0 holds address1; the prefix starts
        /// as an empty string rather than null.
        /// </summary>
        public AddressLinkFields()
        {
            List<string> f = new List<string>();
            f.Add("address1");
            f.Add("address2");
            f.Add("address3");
            f.Add("address4");
            f.Add("address5");
            f.Add("address6");
            f.Add("address7");
            f.Add("address8");
            f.Add("address9");
            _officalAddressFields = f;
            _addressFieldPrefix = "";
        }
    }


}
