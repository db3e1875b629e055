/*
 * Holds the settings for cleaning address fields: four switches for fixing postcodes and for
 * removing punctuation, duplicate lines and union words, alongside strings that name fields,
 * including a string of town fields. No code here links a switch to a field string, so callers
 * decide how they pair up. The ExpandableObjectConverter attribute lets a property grid show the
 * object as an expandable node. Clone gives a separate copy, so one set of options can be edited
 * without changing another.
 */
using System;
using System.ComponentModel;

namespace SydaVan.SwiftBase.DataDefinitions.FileFormatWizard
{
    [Serializable, TypeConverter(typeof(ExpandableObjectConverter))]
    public class AddressFieldOptions
    {
        private string _postcodeFields;
        private bool _removePunctuation;
        private bool _removeDuplicateLines;
        private bool _removeUnionWords;
        private bool _fixPostcode;
        private string _punctuationFields;
        private string _duplicateLineFields;
        private string _unionFields;
        private string _townFields;

        public string PostcodeFields
        {
            get { return _postcodeFields; }
            set { _postcodeFields = value; }
        }

        /// <summary>
        /// Reads and writes the same backing field as PostcodeFields, so the two are one value
        /// under two names and setting either changes both.
        /// </summary>
        public string CygnusPostcodeFields
        {
            get { return _postcodeFields; }
            set { _postcodeFields = value; }
        }

        public string TownFields
        {
            get { return _townFields; }
            set { _townFields = value; }
        }

        public string UnionFields
        {
            get { return _unionFields; }
            set { _unionFields = value; }
        }

        public string DuplicateLineFields
        {
            get { return _duplicateLineFields; }
            set { _duplicateLineFields = value; }
        }

        public string PunctuationFields
        {
            get { return _punctuationFields; }
            set { _punctuationFields = value; }
        }


        public bool FixPostcode
        {
            get { return _fixPostcode; }
            set { _fixPostcode = value; }
        }

        public bool RemoveUnionWords
        {
            get { return _removeUnionWords; }
            set { _removeUnionWords = value; }
        }

        public bool RemoveDuplicateLines
        {
            get { return _removeDuplicateLines; }
            set { _removeDuplicateLines = value; }
        }

        public bool RemovePunctuation
        {
            get { return _removePunctuation; }
            set { _removePunctuation = value; }
        }

        /// <summary>
        /// Copies through the public properties, and CygnusPostcodeFields needs no line of its own
        /// because it shares PostcodeFields' field. Every member is a string or a bool, so the copy
        /// and the original share nothing that can change in place.
        /// </summary>
        public AddressFieldOptions Clone()
        {
            AddressFieldOptions f = new AddressFieldOptions();
            f.PostcodeFields = this.PostcodeFields;
            f.TownFields = this.TownFields;
            f.UnionFields = this.UnionFields;
            f.DuplicateLineFields = this.DuplicateLineFields;
            f.PunctuationFields = this.PunctuationFields;
            f.FixPostcode = this.FixPostcode;
            f.RemoveUnionWords = this.RemoveUnionWords;
            f.RemoveDuplicateLines = this.RemoveDuplicateLines;
            f.RemovePunctuation = this.RemovePunctuation;
            return f;
        }
    }




}
