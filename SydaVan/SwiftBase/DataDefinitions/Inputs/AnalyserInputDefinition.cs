using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using SydaVan.SwiftBase.DataDefinitions.Enums;
using SydaVan.SwiftBase.Shared.Common;

namespace SydaVan.SwiftBase.DataDefinitions.Inputs
{
    /// <summary>
    /// The primary definition class consolidates and defines in detail the attributes of the 'input'
    /// we are dealing with.
    /// </summary>
    [Serializable]
    [XmlType(TypeName = "input")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public partial class AnalyserInputDefinition
    {
        #region Variables

        private string _ODBCconnectionString = "";
        private string _name;
        private string _quantity;

        private string _order;
        private string _type;
        private string _format;
        private string _filepath;
        private bool _header_rec;
        private string _password;
        private string _username;
        private string _table;
        private string _seperator;
        private string _qualifier;
        private bool _qualified;
        private FileDefinitionFieldCollection _fields = new FileDefinitionFieldCollection();
        private DateTime _timestamp;
        private string _status;
        private Guid _guid;
        private ParameterDefinitionCollection _parameters;
        private XmlTableDefinitionCollection _xmlTableList = new XmlTableDefinitionCollection();
        private int _OdbcExtractionType;
        private bool _userDefined;
        /// <summary>
        /// Defaults to 1252 and is the value used when Encoding is set to null.
        /// </summary>
        private int _codePage = 1252;
        /// <summary>
        /// Lazily resolved from _codePage; null means "not yet resolved".
        /// </summary>
        private Encoding _encoding = null;
        private float _encodingConfidence;
        #endregion

        #region Properties

        /// <summary>
        /// This flag has been added to cope with ODBC input through DBCS (double byte) ADO drivers.
        /// </summary>
        public bool ODBC_DBCS { get; set; } = false;

        /// <summary>
        /// A mandatory input may not be empty; an empty input that is not mandatory is only
        /// reported.
        /// </summary>
        public bool Mandatory { get; set; }

        /// <summary>
        /// The name of the file used by this input class. Please note for server side definitions this will
        /// be the name of the server.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// The quantity of records in the input file (where known).
        /// </summary>
        public string quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }
        /// <summary>
        /// Zero based numerical order of the input file in a sequence of many. If this is the
        /// only input file for the project set the input to zero.
        /// </summary>
        public string order
        {
            get { return _order; }
            set { _order = value; }
        }
        /// <summary>
        /// The input file type (eg 'file') (not to be confused with native format)
        /// </summary>
        public string type
        {
            get { return _type; }
            set { _type = value; }
        }
        /// <summary>
        /// The native format of the input file (eg 'CSV')
        /// </summary>
        public string format
        {
            get { return _format; }
            set { _format = value; }
        }
        /// <summary>
        /// The file path of the input file the definition was created from.
        /// </summary>
        public string filepath
        {
            get { return _filepath; }
            set { _filepath = value; }
        }
        /// <summary>
        /// Determines whether contains a header record.
        /// </summary>
        public bool header_rec
        {
            get { return _header_rec; }
            set { _header_rec = value; }
        }
        /// <summary>
        /// The server connection password.
        /// </summary>
        public string password
        {
            get { return _password; }
            set { _password = value; }
        }
        /// <summary>
        /// The username to connect on the server.
        /// </summary>
        public string username
        {
            get { return _username; }
            set { _username = value; }
        }
        /// <summary>
        /// The output table in the database.
        /// </summary>
        public string table
        {
            get { return _table; }
            set { _table = value; }
        }
        /// <summary>
        /// The seperator or delimiter to be used for this input file.
        /// </summary>
        public string seperator
        {
            get { return _seperator; }
            set { _seperator = value; }
        }
        /// <summary>
        /// Field qualifier (i.e. quotation marks).
        /// </summary>
        public string qualifier
        {
            get { return _qualifier; }
            set { _qualifier = value; }
        }

        /// <summary>
        /// Qualified or not (i.e. no qualifier)
        /// </summary>
        public bool qualified
        {
            get { return _qualified; }
            set { _qualified = value; }
        }

        /// <summary>
        /// The list of fields contained within the definition file. This collection is only valid
        /// for Delimited or Fixed file inputs.
        /// </summary>
        public FileDefinitionFieldCollection fields
        {
            get { return _fields; }
            set { _fields = value; }
        }

        /// <summary>
        /// The Timestamp is a UTC date/time of the last update to this AnalyserInputDefinition file.
        /// </summary>
        public DateTime Timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; }
        }

        /// <summary>
        /// The status is the current status of the underlying file represented by this definition. Possible values currently
        /// include 'new' and 'complete'.
        /// </summary>
        public string Status
        {
            get { return _status; }
            set { _status = value; }
        }

        /// <summary>
        /// The definition Guid is generated when the definition is created and checked in the database.
        /// </summary>
        public Guid Guid
        {
            get { return _guid; }
            set { _guid = value; }
        }

        /// <summary>
        /// A collection of parameter items substitutable into the database access method - and identified by the
        /// [parameters.#parametername#] vartype.
        /// </summary>
        public ParameterDefinitionCollection Parameters
        {
            get { return _parameters; }
            set { _parameters = value; }
        }

        /// <summary>
        /// ODBC Extract type.
        /// </summary>
        public int odbcExtractionType
        {
            get { return _OdbcExtractionType; }
            set { _OdbcExtractionType = value; }
        }

        public string odbcConnectionString
        {
            get { return _ODBCconnectionString; }
            set { _ODBCconnectionString = value; }
        }

        /// <summary>
        /// Collection of XML tables to be implemented for connection via the ODBC connector.
        /// </summary>
        public XmlTableDefinitionCollection XmlTables
        {
            get { return _xmlTableList; }
            set { _xmlTableList = value; }
        }

        public bool UserDefined
        {
            get { return _userDefined; }
            set { _userDefined = value; }
        }

        /// <summary>
        /// Integer reference to encoding
        /// </summary>
        public int CodePage
        {
            get { return _codePage; }
            set {
                // The cached Encoding is dropped when its code page differs from the new value, so
                // the next Encoding read resolves it again from the new CodePage. A matching value
                // keeps the cached object.
                if(_encoding != null && _encoding.CodePage != value)
                {
                    _encoding = null;
                }

                _codePage = value; 
            }
        }

        /// <summary>
        /// Gets or sets dotnet encoding object
        /// </summary>
        [XmlIgnore]
        public Encoding Encoding
        {
            // Resolved once from _codePage through Utils.GetEncoding and cached until CodePage
            // changes or Encoding is reassigned.
            get {
                if(_encoding == null)
                {
                    _encoding = Utils.GetEncoding(_codePage);
                }

                return _encoding;
            }
            set { 
                _encoding = value;

                // Assigning null falls back to code page 1252 but leaves the cache null, so the
                // next read resolves 1252 again. A non-null value keeps CodePage in step with it.
                if(value == null)
                {
                    _codePage = 1252;
                }
                else
                {
                    _codePage = value.CodePage;
                }
            }
        }

        /// <summary>
        /// Confidence to what the analyzer thinks is correct encoding [0-1]. 
        /// NOTE: This is not Encoding.Confidence. It's our confidence based on byte analysis and not framework Encoding.Confidence.
        /// </summary>
        public float EncodingConfidence
        {
            get { return _encodingConfidence; }
            set { _encodingConfidence = value; }
        }

        /// <summary>
        /// The file format wizard's settings: the character that starts the comment lines before
        /// the data (PreambleRows, set when PreambleRowsPresentFlag), the part of the file sampled,
        /// and whether the user changed the format the analysis found.
        /// </summary>
        public string PreambleRows { get; set; }
        public bool PreambleRowsPresentFlag { get; set; }
        public float SampleFraction { get; set; }
        public bool FormatChanged { get; set; }

        #endregion

        /// <summary>
        /// Parameters and XmlTables are shared by reference with the source, while fields are
        /// rebuilt one by one. Changes to the clone's parameter or XML table collections therefore
        /// show up in the original. ODBC_DBCS is not copied.
        /// </summary>
        public AnalyserInputDefinition Clone()
        {
            AnalyserInputDefinition retItem = new AnalyserInputDefinition();
            retItem.Name = _name;
            retItem.Mandatory = Mandatory;
            retItem.quantity = _quantity;
            retItem.order = _order;
            retItem.type = _type;
            retItem.format = _format;
            retItem.filepath = _filepath;
            retItem.header_rec = _header_rec;
            retItem.password = _password;
            retItem.username = _username;
            retItem.table = _table;
            retItem.seperator = _seperator;
            retItem.qualified = _qualified;
            retItem.qualifier = _qualifier;
            retItem.Timestamp = _timestamp;
            retItem.Status = _status;
            retItem.Guid = _guid;
            retItem.Parameters = _parameters;
            retItem.XmlTables = _xmlTableList;
            retItem.odbcExtractionType = _OdbcExtractionType;
            retItem.odbcConnectionString = _ODBCconnectionString;
            retItem.UserDefined = _userDefined;
            retItem.EncodingConfidence = _encodingConfidence;
            // Order matters: Encoding is set first and CodePage after it. If _encoding is null,
            // the Encoding setter resets CodePage to 1252, and the following CodePage assignment
            // restores the real value.
            retItem.Encoding = _encoding;
            retItem.CodePage = _codePage;

            foreach (FileDefinitionField f in _fields)
            {
                FileDefinitionField tmp = new FileDefinitionField();
                tmp.name = f.name;
                tmp.len = f.len;
                tmp.originalName = f.originalName;
                retItem.fields.Add(tmp);
            }
            return retItem;
        }


        private static void layoutToList(Dictionary<string, string> retItem, AnalyserInputDefinition theDefinition)
        {
            // is_xmltable_read and xmlTableFileName are instance members of this partial class;
            // both branches add the same file name under different labels.
            if (theDefinition.is_xmltable_read())
            {
                //Get field definition for XML Table indicated in documentType value
                retItem.Add("Definition file (for selected XML Table)", theDefinition.xmlTableFileName());
            }
            else
            {
                retItem.Add("Definition file (full definition)", theDefinition.xmlTableFileName());
            }
        }

        /// <summary>
        /// Converts the given AnalyserInputDefinition properties and in core
        /// info into a dictionary of string properties.
        /// </summary>
        /// <param name="theDefinition">The AnalyserInputDefinition to be converted.</param>
        /// <returns>Returns a dictionary of string properties (including Input fields)
        /// and associated string values in the order that this information would be found
        /// in the underlying definition file.</returns>
        public static Dictionary<string, string> ToStringList(AnalyserInputDefinition theDefinition)
        {
            Dictionary<string, string> info = new Dictionary<string, string>();
            if (theDefinition != null)
            {
                // Dictionary order follows insertion, which gives the display order: encoding,
                // format, layout, then fields.
                info.Add("Input Code Page", theDefinition.CodePage.ToString());
                info.Add("Input Confidence", theDefinition.EncodingConfidence.ToString("f"));

                // Parsing is case-sensitive; a null format or one that is not a Format member name
                // is treated as NotDefined.
                SydaVan.SwiftBase.DataDefinitions.Enums.FileEnums.Format e;
                if (!Enum.TryParse(theDefinition.format, out e))
                    e = SydaVan.SwiftBase.DataDefinitions.Enums.FileEnums.Format.NotDefined;
                switch (e)
                {
                    case SydaVan.SwiftBase.DataDefinitions.Enums.FileEnums.Format.NotDefined:
                        info.Add("Input Data Format", "UNKNOWN");
                        break;
                    case SydaVan.SwiftBase.DataDefinitions.Enums.FileEnums.Format.TabDelimited:
                        info.Add("Input Data Format", "Tab");
                        layoutToList(info, theDefinition);
                        info.Add("Includes header row", theDefinition.header_rec.ToString());
                        break;
                    case SydaVan.SwiftBase.DataDefinitions.Enums.FileEnums.Format.CSVDelimited:
                        info.Add("Input Data Format", "CSV");
                        layoutToList(info, theDefinition);
                        info.Add("Includes header row", theDefinition.header_rec.ToString());
                        break;
                    case SydaVan.SwiftBase.DataDefinitions.Enums.FileEnums.Format.PipeDelimited:
                        info.Add("Input Data Format", "Pipe");
                        layoutToList(info, theDefinition);
                        info.Add("Includes header row", theDefinition.header_rec.ToString());
                        break;
                    // Flat and FlatFixed add no layout line. Only the Delimited case lists the
                    // separator.
                    case SydaVan.SwiftBase.DataDefinitions.Enums.FileEnums.Format.FlatDelimited:
                        info.Add("Input Data Format", "Flat");
                        info.Add("Includes header row", theDefinition.header_rec.ToString());
                        break;
                    case SydaVan.SwiftBase.DataDefinitions.Enums.FileEnums.Format.Delimited:
                        info.Add("Input Data Format", "User Defined Delimiter");
                        info.Add("Delimiter", theDefinition.seperator);
                        layoutToList(info, theDefinition);
                        info.Add("Includes header row", theDefinition.header_rec.ToString());
                        break;
                    case SydaVan.SwiftBase.DataDefinitions.Enums.FileEnums.Format.FlatFixed:
                        info.Add("Input Data Format", "Flat Fixed");
                        info.Add("Includes header row", theDefinition.header_rec.ToString());
                        break;
                    case SydaVan.SwiftBase.DataDefinitions.Enums.FileEnums.Format.SQL:
                        info.Add("Input Data Format", "SQL Server");
                        break;
                    case SydaVan.SwiftBase.DataDefinitions.Enums.FileEnums.Format.MySQL:
                        info.Add("Input Data Format", "MySql");
                        break;
                    default:
                        info.Add("Input Data Format", "UNKNOWN");
                        break;
                }

                // Adds a blank key once, as a visual separator. Any other attempt to add an empty
                // key would throw.
                info.Add("", "");
                info.Add("Input Fields", "");

                // Keys are 1-based positions, so the first field is "1". PadRight(3) widens a name
                // like "ID" to "ID ". A field with a null name throws.
                int i = 0;
                foreach (FileDefinitionField f in theDefinition.fields)
                {
                    i++;
                    info.Add(i.ToString(), "\tField name : " + f.name.ToString().PadRight(3, ' ') + "\t(" + f.originalName + ")");
                }
            }
            return info;
        }

        #region I/O functions

        /// <summary>
        /// Creates a file definition from a serialized Xml file specified.
        /// </summary>
        /// <param name="filename">The fully qualified filename to retrieve the definition from.</param>
        /// <returns></returns>
        public static AnalyserInputDefinition FromXmlFile(string filename)
        {
            XmlSerializer xs = new XmlSerializer(typeof(AnalyserInputDefinition));
            // The stream is closed only on success. If Deserialize throws, the file handle stays
            // open until finalization, because no using block is used.
            FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
            AnalyserInputDefinition rtn = (AnalyserInputDefinition)xs.Deserialize(fs);
            fs.Close();
            return rtn;
        }
        /// <summary>
        /// Creates a file definition from a serialized Xml string specified.
        /// </summary>
        /// <param name="xmlString">The Xml string to retrieve the definition from.</param>
        /// <returns></returns>
        public static AnalyserInputDefinition FromXmlString(string xmlString)
        {
            XmlSerializer xs = new XmlSerializer(typeof(AnalyserInputDefinition));
            // The text is read through a StringReader, so the encoding named in the XML
            // declaration is not applied to it.
            StringReader ms = new StringReader(xmlString);
            AnalyserInputDefinition rtn = (AnalyserInputDefinition)xs.Deserialize(ms);
            return rtn;
        }
        /// <summary>
        /// Creates a Xml serialized version of the definition and returns the resultant Xml document
        /// as text.
        /// </summary>
        /// <param name="theDefinition">The AnalyserInputDefinition to be Xml serialized.</param>
        /// <returns></returns>
        public static string ToXmlString(AnalyserInputDefinition theDefinition)
        {
            XmlSerializer xs = new XmlSerializer(typeof(AnalyserInputDefinition));
            StringWriter textWriter = new StringWriter();
            xs.Serialize(textWriter, theDefinition);
            return textWriter.ToString();
        }
        /// <summary>
        /// Creates an Xml serialized version of the definition presented and
        /// saves it in the filepath specified.
        /// </summary>
        /// <param name="theDefinition">The AnalyserInputDefinition to be serialized.</param>
        /// <param name="filePath">The file path to write the serialized version of this 
        /// definition to. Please make sure the file path exists prior to calling this function.</param>
        public static void ToXmlFile(AnalyserInputDefinition theDefinition, string filePath)
        {
            XmlSerializer xs = new XmlSerializer(typeof(AnalyserInputDefinition));
            // StreamWriter writes UTF-8 and overwrites any existing file. The folder must already
            // exist or the constructor throws. A serialize exception leaves the writer unclosed.
            TextWriter textWriter = new StreamWriter(filePath);
            xs.Serialize(textWriter, theDefinition);
            textWriter.Close();
        }
        /// <summary>
        /// Outputs an XML serialized version of the AnalyserInputDefinition specified
        /// to the given TextWriter.
        /// </summary>
        /// <param name="theDefinition">The AnalyserInputDefinition to be serialized</param>
        /// <param name="textWriter">The TextWriter to write the serialized AnalyserInputDefinition to.</param>
        public static void ToTextWriter(AnalyserInputDefinition theDefinition, TextWriter textWriter)
        {
            XmlSerializer xs = new XmlSerializer(typeof(AnalyserInputDefinition));
            // The caller owns textWriter; it is neither flushed nor closed here.
            xs.Serialize(textWriter, theDefinition);
        }
        /// <summary>
        /// Outputs an XML serialized version of the AnalyserInputDefinition specified
        /// to the given XmlWriter.
        /// </summary>
        /// <param name="theDefinition">The AnalyserInputDefinition to be serialized</param>
        /// <param name="xmlWriter">The XmlWriter to write the serialized AnalyserInputDefinition to.</param>
        public static void ToXmlWriter(AnalyserInputDefinition theDefinition, XmlWriter xmlWriter)
        {
            XmlSerializer xs = new XmlSerializer(typeof(AnalyserInputDefinition));
            // The caller owns xmlWriter and must flush and close it.
            xs.Serialize(xmlWriter, theDefinition);
        }
        #endregion
    }


        #region FileDefinitionField
        /// <summary>
        /// Defines a single input field from the input file.
        /// </summary>
        [Serializable]
        [XmlType(TypeName ="field")]
        public class FileDefinitionField
        {
            private string _inputName;
            private string _originalname;
            /// <summary>
            /// Meaningful only for fixed-width input; it is zero for delimited files unless it is
            /// set.
            /// </summary>
            private int _len;

            /// <summary>
            /// The name of the input field. Please note - this property may be changed by the DataDefinition
            /// Builder to ensure uniqueness between same-named input fields.
            /// </summary>
            public string name
            {
                get { return _inputName; }
                set { _inputName = value; }
            }

            /// <summary>
            /// The original name of the field. This property cannot be changed by the DataDefinition Builder. 
            /// Retained for backward-compatibility.
            /// </summary>
            public string originalName
            {
                get { return _originalname; }
                set { _originalname = value; }
            }

            /// <summary>
            /// For Flat/Fixed files only - this is the actual fixed field length of the individual field in
            /// the input file.
            /// </summary>
            public int len
            {
                get { return _len; }
                set { _len = value; }
            }
        }
        #endregion
    }
