using SydaVan.SwiftBase.DataDefinitions.Inputs;
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace SydaVan.SwiftBase.DataDefinitions.ODBC
{    
    /// <summary>
    /// When this type is the document root, the XML root element is named dllfilesroot rather than
    /// the class name.
    /// </summary>
    [Serializable, XmlRoot(ElementName ="dllfilesroot"), TypeConverter(typeof(ExpandableObjectConverter))]
    public class ODBCDefinition
    {
        private string m_fileformat;
        private string m_filepath;
        private string m_extractionCriteria;
        private string m_servername = "";
        private string m_databasename = "";
        private string m_username = "";
        private string m_password = "";
        private ODBCDataType m_datatype = ODBCDataType.SQL;
        private ODBCExtractionType m_extractionType = ODBCExtractionType.Table;
        private string m_connectionstring = "";
        private int m_recordcount = 0;
        private ParameterDefinitionCollection m_parametersList = new ParameterDefinitionCollection();
        private XmlTableDefinitionCollection m_xmlTableList = new XmlTableDefinitionCollection();
        /// <summary>
        /// The default of 15 is written into the SQL connection string as "connection timeout"; the
        /// other branches ignore it.
        /// </summary>
        private int m_timeout = 15;

        /// <summary>
        /// ODBCDefinition Constructor
        /// </summary>
        public ODBCDefinition()
        {
        }

        /// <summary>
        /// The FileFormat (eg .dbf or .csv)
        /// </summary>
        public string FileFormat
        {
            get { return m_fileformat; }
            set { m_fileformat = value; }
        }

        /// <summary>
        /// The FileSystem path or SQL/Oracle server name.
        /// </summary>
        public string Filepath
        {
            get { return m_filepath; }
            set { m_filepath = value; }
        }

        /// <summary>
        /// The SQL Connect timeout (in seconds). Defaults to 15.
        /// </summary>
        public int Timeout
        {
            get { return m_timeout; }
            set { m_timeout = value; }
        }

        /// <summary>
        /// The count of records extracted by the last execution of this data source.
        /// </summary>
        public int RecordCount
        {
            get { return m_recordcount; }
            set { m_recordcount = value; }
        }

        /// <summary>
        /// The SQL server name if appropriate.
        /// </summary>
        public string ServerName
        {
            get { return m_servername; }
            set { m_servername = value; }
        }

        /// <summary>
        /// The SQL database name if appropriate.
        /// </summary>
        public string DatabaseName
        {
            get { return m_databasename; }
            set { m_databasename = value; }
        }

        /// <summary>
        /// The username to connect on the SQL server if appropriate.
        /// </summary>
        public string Username
        {
            get { return m_username; }
            set { m_username = value; }
        }

        /// <summary>
        /// The password to connect on the SQL server if appropriate.
        /// </summary>
        public string Password
        {
            get { return m_password; }
            set { m_password = value; }
        }

        /// <summary>
        /// The extraction type to determine whether to extract entire table or query for a parameter.
        /// </summary>
        public ODBCExtractionType ExtractType
        {
            get { return m_extractionType; }
            set { m_extractionType = value; }
        }

        /// <summary>
        /// The string of extraction criteria for the filesystem.
        /// </summary>
        public string ExtractionCriteria
        {
            get { return m_extractionCriteria; }
            set { m_extractionCriteria = value; }
        }

        /// <summary>
        /// The type of ODBC data source (well implemented to date is .csv/dbf and other SQL)
        /// </summary>
        public ODBCDataType DataSourceType
        {
            get { return m_datatype; }
            set { m_datatype = value; }
        }

        /// <summary>
        /// The package parameter list for this ODBC connection. The application packed
        /// 'Input' section is overridden for ODBC inputs by ParameterDefinitionCollection.
        /// </summary>
        public ParameterDefinitionCollection Parameters
        {
            get { return m_parametersList; }
            set { m_parametersList = value; }
        }

        /// <summary>
        /// Collection of XML tables to be implemented for connection via the ODBC connector.
        /// </summary>
        public XmlTableDefinitionCollection XmlTables
        {
            get { return m_xmlTableList; }
            set { m_xmlTableList = value; }
        }

        /// <summary>
        /// The ODBC connectionstring built from the filepath/servername details.
        /// </summary>
        public string ConnectionString
        {
            // The getter rebuilds and overwrites the backing field on every read for SQL, SQLite
            // and MySQL, so a value assigned through the setter is lost for those types. Only
            // other DataSourceType values return the assigned string unchanged.
            get
            {
                switch(DataSourceType)
                {
                    case ODBCDataType.SQL:
                        // This is compared with an empty string, not checked with IsNullOrEmpty. A
                        // null Username therefore takes the credential branch, and any non-empty
                        // Username switches Integrated Security off.
                        if (Username != "")
                        {
                            m_connectionstring = string.Format(@"Server={0};Database={1};User Id={2};Password={3};connection timeout={4};", ServerName, DatabaseName, QuoteConnectionValue(Username), QuoteConnectionValue(Password), Timeout);
                        }
                        else
                        {
                            m_connectionstring = string.Format(@"Server={0};Database={1};connection timeout={2};Integrated Security=True", ServerName, DatabaseName, Timeout);
                        }
                        break;
                    case ODBCDataType.SQLite:
                        // SQLite uses Filepath as the data source; ServerName and DatabaseName are
                        // not used.
                        m_connectionstring = String.Format(@"Data Source={0};Version=3;", Filepath);
                        break;
                    case ODBCDataType.MySQL:
                        // The MySQL string omits the timeout and always includes UID and password,
                        // even when they are empty.
                        m_connectionstring = string.Format(@"Server={0}; database={1}; UID={2}; password={3}", ServerName, DatabaseName, QuoteConnectionValue(Username), QuoteConnectionValue(Password));
                        break;
                    default:
                        break;
                }

                return m_connectionstring;
            }
            set { m_connectionstring = value; }
        }

        internal static string QuoteConnectionValue(string value)
        {
            if (string.IsNullOrEmpty(value)) return value;
            if (value.IndexOfAny(new[] { ';', '=', '"', '\'' }) < 0 && value.Trim() == value) return value;
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
