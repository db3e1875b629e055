/*
 * Pairs a numbered address field name with the official name it maps to. Both values are set only
 * in the constructor and have no setters, so a pair cannot change after it is built.
 */
namespace SydaVan.SwiftBase.DataDefinitions.FileFormatWizard
{
    public class OfficialAddressField
    {
        //Private
        private string _addressfield;
        private string _officialname;

        //Constuctor
        public OfficialAddressField(string AddressField, string OfficialName)
        {
            _addressfield = AddressField;
            _officialname = OfficialName;
        }

        //Public
        public string AddressField
        {
            get { return _addressfield; }
        }

        public string OfficialName
        {
            get { return _officialname; }
        }
    }

}
