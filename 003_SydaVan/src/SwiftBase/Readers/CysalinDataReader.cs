using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using SydaVan.SwiftBase.DataDefinitions.Enums;
using SydaVan.SwiftBase.DataDefinitions.Inputs;
using SydaVan.SwiftBase.DataDefinitions.ODBC;
using SydaVan.SwiftBase.Readers.KBCSV;
using static SydaVan.SwiftBase.Readers.ReaderEnums;

namespace SydaVan.SwiftBase.Readers
{
    /// <summary>
    /// Wraps either an ODBC reader or a text reader, chosen once in the constructor; every public
    /// method switches on _ReaderType and forwards to the one that was created, so the other field
    /// stays null.
    /// </summary>
    public class CysalinDataReader
    {
        #region Private

        #region Fields

        private ReaderType _ReaderType;
        private ODBCreader _ODBC;
        private TxtReader _Text;
        private HeaderRecord _HeaderRecord;
        #endregion
        #region Properties
        public HeaderRecord HeaderRecord
        {
            get
            {
                return _HeaderRecord;
            }
        }
        #endregion
        #endregion

        #region Public Methods
        /// <summary>
        /// Creates the reader depending on the file type
        /// </summary>
        /// <param name="filePath">Path including name and extension</param>
        /// <param name="fileDefinition">Definition of the file to read</param>
        public CysalinDataReader(string filePath, AnalyserInputDefinition fileDefinition)
        {
            // Format names not listed below, including any that parse but are not database kinds,
            // fall through to the text reader.
            FileEnums.Format format = (FileEnums.Format)Enum.Parse(typeof(FileEnums.Format), FileEnums.GetODBCType(fileDefinition));
            switch (format)
            {
                case FileEnums.Format.MySQL:
                case FileEnums.Format.SQL:
                case FileEnums.Format.XML:
                case FileEnums.Format.SQLite:
                    {
                        _ReaderType = ReaderType.Odbc;
                        ODBCDefinition odbcDefinition = GetODBCDefinition(filePath, fileDefinition);
                        // _HeaderRecord is still null here because it is only assigned on the next
                        // line, so the ODBC reader receives no header record from this class.
                        _ODBC = new ODBCreader(odbcDefinition, _HeaderRecord);

                        // The header for database sources comes from the file definition's fields,
                        // in their listed order, not from the source itself.
                        _HeaderRecord = new HeaderRecord();
                        foreach (FileDefinitionField field in fileDefinition.Fields)
                        {
                            this._HeaderRecord.FieldNames.Add(field.FieldName);
                            this._HeaderRecord.FieldTypes.Add(field.TxtReaderField.InternalFieldTypes);
                        }
                        break;
                    }
                default:
                    {
                        // Text sources take their header from TxtReader, so it reflects whatever
                        // that reader built from the file and definition.
                        _ReaderType = ReaderType.Text;
                        _Text = new TxtReader(filePath, fileDefinition);
                        _HeaderRecord = _Text.HeaderRecord;
                        break;
                    }
            }
        }
        /// <summary>
        /// Return Current rowid being processed
        /// </summary>
        /// <returns></returns>
        public long Current()
        {
            // Stays 0 only if _ReaderType matches neither case, which the constructor never leaves
            // it in.
            long processed = 0;

            switch (_ReaderType)
            {
                case ReaderType.Text:
                    processed = _Text.CurrentRecNo();
                    break;
                case ReaderType.Odbc:
                    processed = _ODBC.Current();
                    break;
            }

            return processed;
        }
        /// <summary>
        /// Gets the first DataRecord in the query
        /// </summary>
        /// <returns></returns>
        public DataRecord First()
        {
            // This empty record is returned only if neither case matches; otherwise it is replaced
            // by the underlying reader's result.
            DataRecord record = new DataRecord(_HeaderRecord);

            switch (_ReaderType)
            {
                case ReaderType.Text:
                    {
                        record = _Text.First();
                        break;
                    }
                case ReaderType.Odbc:
                    {
                        record = _ODBC.First();
                        break;
                    }
            }

            return record;
        }
        /// <summary>
        /// Gets the last DataRecord in the query
        /// </summary>
        /// <returns></returns>
        public DataRecord Last()
        {
            DataRecord record = new DataRecord(_HeaderRecord);

            switch (_ReaderType)
            {
                case ReaderType.Text:
                    {
                        record = _Text.Last();
                        break;
                    }
                case ReaderType.Odbc:
                    {
                        record = _ODBC.Last();
                        break;
                    }
            }

            return record;
        }
        /// <summary>
        /// Gets the next datarecord in the query
        /// </summary>
        /// <returns></returns>
        public DataRecord ReadDataRecord()
        {
            // Placeholder that the underlying reader's result replaces; the returned value is
            // whatever that reader gives at end of data.
            var record = new DataRecord(this._HeaderRecord);

            switch (_ReaderType)
            {
                case ReaderType.Text:
                    record = _Text.ReadDataRecord();
                    break;
                case ReaderType.Odbc:
                    record = _ODBC.ReadDataRecord();
                    break;
            }

            return record;
        }
        /// <summary>
        /// Read a specific record number
        /// </summary>
        /// <param name="recordNumber"></param>
        /// <returns></returns>
        public DataRecord ReadRecordNumber(long recordNumber)
        {
            DataRecord record = new DataRecord(_HeaderRecord);

            switch (_ReaderType)
            {
                case ReaderType.Text:
                    record = _Text.ReadRecordNumber(recordNumber);
                    break;
                case ReaderType.Odbc:
                    record = _ODBC.ReadRecordNumber(recordNumber);
                    break;
            }

            return record;
        }
        /// <summary>
        /// Returns a number of records as a datatable
        /// </summary>
        /// <returns></returns>
        public DataTable GetAsDataTable(int numrows)
        {
            // An empty table with no columns is returned only when neither reader type matches.
            DataTable dataTable = new DataTable();

            switch (_ReaderType)
            {
                case ReaderType.Text:
                    dataTable = _Text.GetAsDataTable(numrows);
                    break;
                case ReaderType.Odbc:
                    dataTable = _ODBC.GetAsDataTable(numrows);
                    break;
            }

            return dataTable;
        }
        /// <summary>
        /// return array of field maximum lengths
        /// </summary>
        /// <returns></returns>
        public IList<int> GetMaxFieldLengths()
        {
            IList<int> fieldLengths = new List<int>();

            long numberRows;
            switch (_ReaderType)
            {
                case ReaderType.Text:
                    fieldLengths = _Text.GetMaxFieldLengths();
                    break;
                case ReaderType.Odbc:
                    // The row count filled in by the ODBC reader is discarded; callers get only
                    // the lengths.
                    numberRows = 0;
                    fieldLengths = _ODBC.GetMaxFieldLengths(ref numberRows);
                    break;
            }

            return fieldLengths;
        }
        /// <summary>
        /// Called on completion of an import
        /// </summary>
        public void CloseReader()
        {
            // Text readers are closed while ODBC readers are disposed, so neither object should be
            // used again after this call.
            switch (_ReaderType)
            {
                case ReaderType.Text:
                    {
                        _Text.CloseReader();
                        break;
                    }
                case ReaderType.Odbc:
                    {
                        _ODBC.Dispose();
                        break;
                    }
            }
        }
        /// <summary>
        /// Return a list of field names
        /// </summary>
        /// <returns></returns>
        public List<string> GetFieldNames()
        {
            List<string> fieldNames = new List<string>();

            switch (_ReaderType)
            {
                // Text sources return an empty list here; their names are available through
                // HeaderRecord instead.
                case ReaderType.Text:
                    {
                        break;
                    }
                case ReaderType.Odbc:
                    {
                        fieldNames = _ODBC.GetFieldNames();
                        break;
                    }
            }

            return fieldNames;
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Create the ODBC definition
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="fileDefinition"></param>
        /// <returns></returns>
        private ODBCDefinition GetODBCDefinition(string filePath, AnalyserInputDefinition fileDefinition)
        {
            // WhereClause is given the same format-type string that FileType is parsed from.
            var odbcDefinition = new ODBCDefinition
            {
                ConnectionString = fileDefinition.ConnectString,
                FileType = (ODBCDataType)Enum.Parse(typeof(ODBCDataType), FileEnums.GetODBCType(fileDefinition), true),
                NominalRowWidth = fileDefinition.RecordsPerBatch,
                ExportType = (ODBCExtractionType)fileDefinition.InputType,
                WhereClause = FileEnums.GetODBCType(fileDefinition),
                FileName = filePath,
                Delimiter = fileDefinition.GetTextDelimiter(),
                RecordDelimiter = fileDefinition.RecordDelimiter,
                QualifyChar = fileDefinition.QualifyChar,
                PadChar = fileDefinition.PadChar
            };

            //Statements can arrive with semi-colon delimiters;
            string[] statements = fileDefinition.ConnectString.Split(new char[] { ';' });
            // Each "key=value" part of the connection string is checked; parts without "=" are
            // skipped, and key matching ignores case. For "DSN=Sales;UID=x" only ODBC_DSN is set,
            // to "Sales". A repeated key keeps its last value.
            foreach (string statement in statements)
            {
                int pos = statement.IndexOf("=");
                // Substring(0, pos) keeps the key as written, so "dsn =x" has key "dsn " and does
                // not match.
                if (pos != -1 && "dsn".Equals(statement.Substring(0, pos).ToLower()))
                {
                    // The value is taken unchanged, including any surrounding spaces.
                    odbcDefinition.ODBC_DSN = statement.Substring(pos + 1);
                }
                else if (pos != -1 && "ds7".Equals(statement.Substring(0, pos).ToLower()))
                {
                    odbcDefinition.ODBC_DB2 = statement.Substring(pos + 1);
                }
            }

            return odbcDefinition;
        }
        #endregion
    }
}
