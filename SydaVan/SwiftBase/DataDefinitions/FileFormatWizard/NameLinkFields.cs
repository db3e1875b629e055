/*
 * Names the data columns that carry a full name and its title, forename, surname and affix parts,
 * each defaulting to the matching lower-case word such as "surname". The backing fields sit after
 * their properties but their initialisers run when the object is constructed, so every property
 * holds its default before any caller reads it.
 */
using System;
using System.ComponentModel;

namespace SydaVan.SwiftBase.DataDefinitions.FileFormatWizard
{
    [Serializable, Browsable(true), TypeConverter(typeof(NameLinkFields))]
    public class NameLinkFields : ExpandableObjectConverter
    {
        private string _nameField = "name";

        public string NameField
        {
            get { return _nameField; }
            set { _nameField = value; }
        }


        public string TitleField
        {
            get { return _tField; }
            set { _tField = value; }
        }

        private string _tField = "title";

        public string ForenameField
        {
            get { return _fField; }
            set { _fField = value; }
        }

        private string _fField = "forename";

        public string SurnameField
        {
            get { return _sField; }
            set { _sField = value; }
        }

        private string _sField = "surname";

        public string AffixField
        {
            get { return _xField; }
            set { _xField = value; }
        }

        private string _xField = "affix";




    }
}
