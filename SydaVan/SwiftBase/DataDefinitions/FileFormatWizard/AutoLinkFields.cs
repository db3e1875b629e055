/*
 * Groups the name and address link settings into one expandable property node. Each part is built
 * with its own defaults when the object is created, so neither is null unless a caller assigns
 * null.
 */
using System;
using System.ComponentModel;

namespace SydaVan.SwiftBase.DataDefinitions.FileFormatWizard
{
    [Serializable, Browsable(true), TypeConverter(typeof(AutoLinkFields))]
    public class AutoLinkFields : ExpandableObjectConverter
    {

        public NameLinkFields NameLinkFields
        {
            get { return _nameLinkFields; }
            set { _nameLinkFields = value; }
        }


        private NameLinkFields _nameLinkFields = new NameLinkFields();

        public AddressLinkFields AddressLinkFields
        {
            get { return _addressLinkFields; }
            set { _addressLinkFields = value; }
        }
        private AddressLinkFields _addressLinkFields = new AddressLinkFields();


    }

}
