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
                        // in their listed order, with their lengths, not from the source itself.
                        _HeaderRecord = new HeaderRecord();
                        foreach (FileDefinitionField field in fileDefinition.fields)
                        {
                            this._HeaderRecord.Values.Add(field.name);
                            this._HeaderRecord.Lengths.Add(field.len);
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
                    processed = _Text.Current();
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
        /// Opens a text source at its start; a database source opens on its first read.
        /// </summary>
        public void Open()
        {
            if (_ReaderType == ReaderType.Text)
            {
                _Text.OpenReader();
            }
        }
        /// <summary>
        /// The next record; the first one when none has been read yet.
        /// </summary>
        public DataRecord ReadNext()
        {
            return Current() < 1 ? First() : ReadDataRecord();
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
                    fieldLengths = _ODBC.GetMaxFieldLengths(out numberRows);
                    break;
            }

            return fieldLengths;
        }
        /// <summary>
        /// Called on completion of an import
        /// </summary>
        public void CloseReader()
        {
            // Each underlying reader is closed; the text reader cannot be used again after this
            // call, while the ODBC reader opens again from the start on its next read.
            switch (_ReaderType)
            {
                case ReaderType.Text:
                    {
                        _Text.CloseReader();
                        break;
                    }
                case ReaderType.Odbc:
                    {
                        _ODBC.CloseReader();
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
            // The definition's table is what the readers select from.
            var odbcDefinition = new ODBCDefinition
            {
                ConnectionString = fileDefinition.odbcConnectionString,
                DataSourceType = (ODBCDataType)Enum.Parse(typeof(ODBCDataType), FileEnums.GetODBCType(fileDefinition), true),
                ExtractType = (ODBCExtractionType)fileDefinition.odbcExtractionType,
                ExtractionCriteria = fileDefinition.table,
                Filepath = filePath
            };

            return odbcDefinition;
        }
        #endregion
    }
}
