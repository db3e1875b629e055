/*
 * Pairs one data value with the name of the field it came from; both are plain strings and neither
 * is checked.
 */
namespace SydaVan.SwiftBase.DataDefinitions.FileFormatWizard
{
    public class FieldNameRecord
    {

        #region Class Constructors

        /// <summary>
        /// Leaves both values null until the properties are set.
        /// </summary>
        public FieldNameRecord()
        {
        }

        /// <summary>
        /// The data comes first and the field name second, the reverse of the property order below.
        /// </summary>
        public FieldNameRecord(string data, string fieldname)
        {
            this.data = data;
            this.fieldname = fieldname;
        }

        #endregion

        #region Class Properties

        public string FieldName
        {
            get { return fieldname; }
            set { fieldname = value; }
        }

        public string Data
        {
            get { return data; }
            set { data = value; }
        }

        #endregion

        #region Private Class Member Variables
        private string data;
        private string fieldname;
        #endregion
    }
}
