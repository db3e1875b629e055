using System;
using System.Collections.Generic;
using System.ComponentModel;
using SydaVan.SwiftBase.DataDefinitions.Enums;
using SydaVan.SwiftBase.DataDefinitions.Output.Enums;
using SydaVan.SwiftBase.DataDefinitions.Inputs;

namespace SydaVan.SwiftBase.DataDefinitions.Output
{
    [TypeConverter(typeof(DataFileOptions))]
    [Category("Output"), Description("Expand to change the output default settings for the application."), Browsable(true)]
    public class DataFileOptions : ExpandableObjectConverter
    {
        #region Variables

        private string _folder;
        private string _fileRoot;
        private OutputFileFormat _format;
        private string _fieldDelimiter;
        private bool _includeFieldHeaderRow;
        private bool _inputFilenameAsFileRoot;
        private List<OutputField> _outputFields = new List<OutputField>();
        private bool _encloseField = true;

        #endregion

        #region Properties

        /// <summary>
        /// If true the FileRoot will be changed to match the input filename (prior to the extension)
        /// and the extension will be changed to reflect the output file format specified.
        /// </summary>
        public bool InputFilenameAsFileRoot
        {
            get { return _inputFilenameAsFileRoot; }
            set { _inputFilenameAsFileRoot = value; }
        }

        /// <summary>
        /// The fully qualified folder that the output file will be written to.
        /// </summary>
        public string Folder
        {
            get { return _folder; }
            set { _folder = value; }
        }

        /// <summary>
        /// The fileRoot (filename) to be used for all output files. This comprises just
        /// the filename without the folder path nor extension. 
        /// </summary>
        public string FileRoot
        {
            get { return _fileRoot; }
            set { _fileRoot = value; }
        }

        /// <summary>
        /// The FileFormat of the output file. 
        /// </summary>
        public OutputFileFormat Format
        {
            get { return _format; }
            set { _format = value; }
        }

        /// <summary>
        /// The FieldDelimiter to be used when writing to a delimited file. Please note - the value
        /// of this Property will be overridden by SetDelimiterAsTabForDefinition().
        /// </summary>
        public string FieldDelimiter
        {
            get { return _fieldDelimiter; }
            set
            {
                // Replacing a double backslash has no effect on a single-backslash string, so this
                // only matches the literal two-character text backslash-t (as typed in a property
                // grid or config) and stores a real tab instead.
                if (value == @"\t".Replace(@"\\", @"\"))
                {
                    _fieldDelimiter = "\t";
                }
                else
                {
                    _fieldDelimiter = value;
                }
            }
        }

        /// <summary>
        /// Sets the FieldDelimiter to TAB to meet the
        /// requirements of the underlying Data Definition.
        /// </summary>
        public void SetDelimiterAsTabForDefinition()
        {
            // Writes the field directly, skipping the setter's escape translation, and overwrites
            // whatever FieldDelimiter held before.
            _fieldDelimiter = "\t";
        }

        /// <summary>
        /// If set to True the output file will include field name headers for 
        /// each field at row zero in the output file.
        /// </summary>
        public bool IncludeFieldHeaderRow
        {
            get { return _includeFieldHeaderRow; }
            set { _includeFieldHeaderRow = value; }
        }

        /// <summary>
        /// The list of output fields in their given order in the output file.
        /// </summary>
        public List<OutputField> OutputFields
        {
            get { return _outputFields; }
            set { _outputFields = value; }
        }

        /// <summary>
        /// If TRUE all field outputs will be surrounded with double quotes
        /// </summary>
        public bool EncloseField
        {
            get { return _encloseField; }
            set { _encloseField = value; }
        }

        public SqlOutputOptions SqlServerOptions { get; set; } = new SqlOutputOptions();

        /// <summary>
        /// The style of a delimited output, which gives its file extension.
        /// </summary>
        public DelimitedFileFormat DelimitedFormat { get; set; }
        #endregion
        
        /// <summary>
        /// OutputFields entries and SqlServerOptions are copied into new objects, so editing the
        /// clone's list or SQL settings leaves the source untouched. Each field is rebuilt through
        /// the four-argument constructor, so ClientAddressFieldName is not copied.
        /// </summary>
        public DataFileOptions Clone()
        {
            DataFileOptions retItem = new DataFileOptions();
            retItem.FileRoot = FileRoot;
            retItem.Folder = Folder;
            retItem.Format = Format;
            // Goes through the setter, so a stored literal backslash-t would be turned into a tab
            // in the copy.
            retItem.FieldDelimiter = FieldDelimiter;
            retItem.IncludeFieldHeaderRow = IncludeFieldHeaderRow;
            retItem.InputFilenameAsFileRoot = InputFilenameAsFileRoot;
            retItem.EncloseField = EncloseField;
            retItem.SqlServerOptions = SqlServerOptions.Clone();
            retItem.DelimitedFormat = DelimitedFormat;

            foreach (OutputField f in OutputFields)
            {
                retItem.OutputFields.Add(new OutputField(f.FieldName, f.Len, f.Description, f.SourceField));
            }
            return retItem;
        }

        public void CheckSftAliases()
        {
        }

        /// <summary>
        /// Returns the main output options as a dictionary of option names and values.
        /// </summary>
        public Dictionary<string, string> MainOptionsToDictionary()
        {
            // Keys come from ResourceStrings, so two ids resolving to the same text would make Add
            // throw. The format key 15066 is added in both branches, once per call.
            Dictionary<string, string> options = new Dictionary<string, string>();
            if (Format == OutputFileFormat.SqlServer)
            {
                options.Add(ResourceStrings.Get(15066), _format.ToString());
                options.Add(ResourceStrings.Get(15096), SqlServerOptions.Server);
                options.Add(ResourceStrings.Get(14983), SqlServerOptions.Database);
                options.Add(ResourceStrings.Get(15866), SqlServerOptions.Table);
                // The user id is listed only when both user id and password are set; the password
                // itself is never added to the dictionary.
                if (!string.IsNullOrEmpty(SqlServerOptions.UserId) && !string.IsNullOrEmpty(SqlServerOptions.Password))
                {
                    options.Add(ResourceStrings.Get(15744), SqlServerOptions.UserId);
                }
                options.Add(ResourceStrings.Get(15752), SqlServerOptions.Char.ToString());
            }
            else
            {
                options.Add(ResourceStrings.Get(15765), _folder);
                options.Add(ResourceStrings.Get(15771), _fileRoot);
                options.Add(ResourceStrings.Get(15066), _format.ToString());
                // The delimiter row appears only for Delimited output. A tab delimiter is shown as
                // the raw tab character.
                if (_format == OutputFileFormat.Delimited)
                {
                    options.Add(ResourceStrings.Get(146), _fieldDelimiter);
                }
                options.Add(ResourceStrings.Get(1140), _includeFieldHeaderRow.ToString());
            }
            return options;
        }

        /// <summary>
        /// Checks whether the OuputFields collections already contains a OutputField
        /// with the fieldname specified.
        /// </summary>
        public bool ContainsField(string fieldname)
        {
            foreach (OutputField f in _outputFields)
            {
                // Comparison is case-insensitive via ToLower, so "Name" and "NAME" match. A null
                // fieldname, or a field with a null FieldName, throws NullReferenceException.
                if (fieldname.ToLower() == f.FieldName.ToLower())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the Length of the a specified OutputField for the given name.
        /// </summary>
        /// <param name="fieldname">The OutputField SrcName to be searched</param>
        /// <returns>If successful the Len property of the OutputField is returned.
        /// If unsuccessful Zero is returned</returns>
        public int GetFieldLength(string fieldname)
        {
            // Returns the length of the first case-insensitive match. A zero result cannot tell a
            // missing field from one whose Len is zero.
            foreach (OutputField f in _outputFields)
            {
                if (fieldname.ToLower() == f.FieldName.ToLower())
                {
                    return f.Len;
                }
            }
            return 0;
        }

        /// <summary>
        /// Gets the index placement of the given field. Returns -1 if not found.
        /// </summary>
        /// <param name="fieldname"></param>
        /// <returns></returns>
        public int GetFieldIndex(string fieldname)
        {
            // Returns the first case-insensitive match, so with duplicate names a later position
            // is never returned.
            for (int i = 0; i < _outputFields.Count; i++)
            {
                if (fieldname.ToLower() == _outputFields[i].FieldName.ToLower())
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
