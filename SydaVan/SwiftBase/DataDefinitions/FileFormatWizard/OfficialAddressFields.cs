/*
 * Maps numbered address fields to official field names and back, plus three country fields that
 * map to themselves. The constructor fixes both lists; the lookup methods scan them in order, list
 * before countries, and most comparisons ignore case.
 */
using System;
using System.Collections.Generic;

namespace SydaVan.SwiftBase.DataDefinitions.FileFormatWizard
{
    public class OfficialAddressFields
    {
        //Private
        private List<OfficialAddressField> _list;
        private List<OfficialAddressField> _countries;

        //Constructor
        public OfficialAddressFields(List<string> OfficialFieldNames)
        {
            _list = new List<OfficialAddressField>();
            // Position decides the numbering: given ["street", "town"], i runs from 1 to 2 and
            // yields address1 to street and address2 to town; an empty list gives no numbered
            // entries.
            for (int i = 1; i <= OfficialFieldNames.Count; i++)
            {
                string offname = "address" + i.ToString();
                _list.Add(new OfficialAddressField(offname, OfficialFieldNames[i - 1]));
            }

            _countries = new List<OfficialAddressField>();
            _countries.Add(new OfficialAddressField("country", "country"));
            _countries.Add(new OfficialAddressField("country_name", "country_name"));
            _countries.Add(new OfficialAddressField("country_iso3", "country_iso3"));
        }

        //Public
        public List<OfficialAddressField> Fields
        {
            get
            {
                return _list;
            }
        }

        /// <summary>
        /// Matches the numbered list exactly, with case, then the country list ignoring case, and a
        /// country match replaces any earlier result. Returns an empty string when nothing matches;
        /// a null argument throws NullReferenceException at ToUpper in the country loop.
        /// </summary>
        public string GetOfficialName(string AddressField)
        {
            string retval = "";
            foreach (OfficialAddressField f in _list)
            {
                if (f.AddressField == AddressField)
                {
                    retval = f.OfficialName;
                    break;
                }
            }

            foreach (OfficialAddressField c in _countries)
            {
                if (c.AddressField.ToUpper() == AddressField.ToUpper())
                {
                    retval = c.OfficialName;
                    break;
                }
            }

            return retval;
        }

        /// <summary>
        /// Returns the first address field whose official name matches, ignoring case, checking the
        /// numbered list before the countries, or an empty string if none does; with duplicate
        /// official names the earliest wins.
        /// </summary>
        public string GetAddressField(string fieldName)
        {
            foreach (OfficialAddressField f in _list)
            {
                if (f.OfficialName.ToUpper() == fieldName.ToUpper())
                {
                    return f.AddressField;
                }
            }
            foreach (OfficialAddressField c in _countries)
            {
                if (c.OfficialName.ToUpper() == fieldName.ToUpper())
                {
                    return c.AddressField;
                }
            }

            return ("");
        }

        /// <summary>
        /// Looks only at the numbered list, so the country fields do not count as address fields
        /// here.
        /// </summary>
        public bool IsAddressField(string fieldName)
        {
            foreach (OfficialAddressField f in _list)
            {
                if (f.OfficialName.ToUpper() == fieldName.ToUpper())
                {
                    return (true);
                }
            }

            return (false);
        }

        /// <summary>
        /// Beyond the numbered list, accepts country_name and country_iso3 in any case, but not
        /// plain country.
        /// </summary>
        public bool IsMappedField(string fieldName)
        {
            foreach (OfficialAddressField f in _list)
            {
                if (f.OfficialName.ToUpper() == fieldName.ToUpper())
                {
                    return (true);
                }
            }

            if (fieldName.ToUpper() == "COUNTRY_NAME")
            {
                return (true);
            }

            else if (fieldName.ToUpper() == "COUNTRY_ISO3")
            {
                return (true);
            }


            return (false);
        }
    }

}
