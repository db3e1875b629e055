/*
 * Holds one output column: its name, length, description, the input field it comes from and a
 * client field name, with no logic of its own. DataFileOptions keeps these in output order,
 * matches them by FieldName ignoring case, and copies each through the four-argument constructor.
 */
namespace SydaVan.SwiftBase.DataDefinitions.Output
{
    public class OutputField
    {
        private string _fieldName;
        private int _len;
        private string _description;
        private string _sourcefield;
        private string _clientFieldName;

        public OutputField()
        {

        }

        public OutputField(string fieldName, int len, string description)
        {
            _fieldName = fieldName;
            _len = len;
            _description = description;
        }

        public OutputField(string fieldName, int len, string description, string sourcefield)
        {
            _fieldName = fieldName;
            _len = len;
            _description = description;
            _sourcefield = sourcefield;
        }

        public string FieldName
        {
            get { return _fieldName; }
            set { _fieldName = value; }
        }
        /// <summary>
        /// DataFileOptions.GetFieldLength returns this value for a matching name, or zero when no
        /// name matches.
        /// </summary>
        public int Len
        {
            get { return _len; }
            set { _len = value; }
        }
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        public string SourceField
        {
            get { return _sourcefield; }
            set { _sourcefield = value; }
        }
        /// <summary>
        /// Neither constructor sets this value, so copies made through the four-argument
        /// constructor leave it null.
        /// </summary>
        public string ClientAddressFieldName
        { 
            get { return _clientFieldName; } 
            set { _clientFieldName = value; }
        }
    }
}
