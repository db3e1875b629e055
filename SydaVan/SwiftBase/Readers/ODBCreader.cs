/*
 * Dispatches data-source operations to one of four reader classes, chosen by the DataSourceType of
 * the ODBCDefinition given at construction. Query-style calls (data table, maximum field lengths,
 * total records, field names, type check) build a new reader for each call and discard it. The
 * record-walking calls share one stored reader per type: First and Last create it afresh,
 * ReadDataRecord and ReadRecordNumber create it lazily, Current inspects it and CloseReader closes
 * and clears it. The Unicode checks reuse those same stored readers, so they take part in that
 * shared state.
 */
using System;
using SydaVan.SwiftBase;
using SydaVan.SwiftBase.DataDefinitions.ODBC;


namespace SydaVan.SwiftBase.Readers
{
    /// <summary>
    /// Routes each request to the SQL Server, SQLite, XML or MySQL reader chosen by the
    /// definition's DataSourceType. Unknown types return null, 0, true or do nothing; only
    /// UnicodeDataExists throws.
    /// </summary>
    public class ODBCreader
    {
        /// <summary>
        /// Holds one open reader per source type; only the one matching DataSourceType is ever used.
        /// </summary>
        private ODBCDefinition _ODBCDefinition;
        /// <summary>
        /// These four fields stay null until a record-walking or Unicode call needs them, and
        /// CloseReader sets the current type's field back to null. At most the field matching
        /// DataSourceType is ever assigned.
        /// </summary>
        private SqlReader _SQLReader;
        private CysalinXmlReader _XmlReader;
        /// <summary>
        /// Stays null when the one-argument constructor is used, and is then passed on as null to
        /// every reader built here.
        /// </summary>
        private SydaVan.SwiftBase.Readers.KBCSV.HeaderRecord _CSVHeaderRecord;
        private TSBSQLiteReader _SQLiteReader;
        private CYSALINMySqlReader _mySQLReader;

        /// <summary>
        /// Write-only switch. When it is false, CheckForUnicodeData returns without doing anything.
        /// It has no effect on UnicodeDataExists.
        /// </summary>
        public bool CheckForUnicode
        {
            set
            {
                _CheckForUnicode = value;
            }
        }

        /// <summary>
        /// Defaults to true, so the Unicode check runs unless a caller turns it off first.
        /// </summary>
        private bool _CheckForUnicode = true;

        public ODBCreader(ODBCDefinition odbcDefinition, SydaVan.SwiftBase.Readers.KBCSV.HeaderRecord headerRecord)
        {
            _ODBCDefinition = odbcDefinition;
            _CSVHeaderRecord = headerRecord;
        }

        /// <summary>
        /// Leaves the header record null, and every reader created afterwards receives null for it.
        /// </summary>
        public ODBCreader(ODBCDefinition odbcDefinition)
        {
            _ODBCDefinition = odbcDefinition;
        }

        /// <summary>
        /// Each call builds a new reader and does not store it, so a walk in progress through the
        /// stored reader is not moved. numrows is passed through unchanged to the chosen reader. An
        /// unrecognised source type gives null rather than an empty table.
        /// </summary>
        public System.Data.DataTable GetAsDataTable(int numrows)
        {
            switch (_ODBCDefinition.DataSourceType)
            {
                case ODBCDataType.SQL:
                    SqlReader sqlReader = new SqlReader(_ODBCDefinition, _CSVHeaderRecord);
                    return sqlReader.GetAsDataTable(numrows);
                case ODBCDataType.SQLite:
                    TSBSQLiteReader sqlite = new TSBSQLiteReader(_ODBCDefinition, _CSVHeaderRecord);
                    return sqlite.GetAsDataTable(numrows);
                case ODBCDataType.Xml:
                    CysalinXmlReader xml = new CysalinXmlReader(_ODBCDefinition, _CSVHeaderRecord);
                    return xml.GetAsDataTable(numrows);
				case ODBCDataType.MySQL:
					CYSALINMySqlReader mySql = new CYSALINMySqlReader(_ODBCDefinition, _CSVHeaderRecord);
					return mySql.GetAsDataTable(numrows);
				default:
                    return null;
            }
        }

        /// <summary>
        /// Uses the same per-call reader pattern. The out parameter must be assigned on every path,
        /// so for an unknown type totalrecords is 0 alongside a null list.
        /// </summary>
        public System.Collections.Generic.List<int> GetMaxFieldLengths(out long totalrecords)
        {
            switch (_ODBCDefinition.DataSourceType)
            {
                case ODBCDataType.SQL:
                    SqlReader sqlReader = new SqlReader(_ODBCDefinition, _CSVHeaderRecord);
                    return sqlReader.GetMaxFieldLengths(out totalrecords);

                case ODBCDataType.SQLite:
                    TSBSQLiteReader sqlite = new TSBSQLiteReader(_ODBCDefinition, _CSVHeaderRecord);
                    return sqlite.GetMaxFieldLengths(out totalrecords);

                case ODBCDataType.Xml:
                    CysalinXmlReader xml = new CysalinXmlReader(_ODBCDefinition, _CSVHeaderRecord);
                    return xml.GetMaxFieldLengths(out totalrecords);

				case ODBCDataType.MySQL:
					CYSALINMySqlReader mySql = new CYSALINMySqlReader(_ODBCDefinition, _CSVHeaderRecord);
					return mySql.GetMaxFieldLengths(out totalrecords);

				default:
                    totalrecords = 0;
                    return null;
            }
        }

        /// <summary>
        /// Only SQL and MySQL sources are type-checked, and their readers are built without the
        /// header record. SQLite, Xml and unknown types pass with true, leaving errormsg exactly as
        /// the caller gave it.
        /// </summary>
        public bool CheckSQLDataTypes(ref string errormsg)
        {
            switch (_ODBCDefinition.DataSourceType)
            {
                case ODBCDataType.SQL:
                    SqlReader sqlReaderT = new SqlReader(this._ODBCDefinition);
                    return sqlReaderT.CheckSQLDataTypes(ref errormsg);

				case ODBCDataType.MySQL:
					CYSALINMySqlReader mySqlReader = new CYSALINMySqlReader(this._ODBCDefinition);
					return mySqlReader.CheckSQLDataTypes(ref errormsg);
				default:
                    return true;
            }
        }

        /// <summary>
        /// Builds a throwaway reader for the count and leaves the stored reader alone. Unknown
        /// types report 0 records.
        /// </summary>
        public long GetTotalRecords()
        {
            switch (_ODBCDefinition.DataSourceType)
            {
                case ODBCDataType.SQL:
                    SqlReader sqlReader = new SqlReader(_ODBCDefinition, _CSVHeaderRecord);
                    return sqlReader.GetTotalRecords();

                case ODBCDataType.SQLite:
                    TSBSQLiteReader sqlite = new TSBSQLiteReader(_ODBCDefinition, _CSVHeaderRecord);
                    return sqlite.GetTotalRecords();

                case ODBCDataType.Xml:
                    CysalinXmlReader xml = new CysalinXmlReader(_ODBCDefinition, _CSVHeaderRecord);
                    return xml.GetTotalRecords();

				case ODBCDataType.MySQL:
					CYSALINMySqlReader mySql = new CYSALINMySqlReader(_ODBCDefinition, _CSVHeaderRecord);
					return mySql.GetTotalRecords();

				default:
                    return 0;
            }
        }

        /// <summary>
        /// Builds a throwaway reader to list the names. Unknown types return null, not an empty
        /// list.
        /// </summary>
        public System.Collections.Generic.List<string> GetFieldNames()
        {
            switch (_ODBCDefinition.DataSourceType)
            {
                case ODBCDataType.SQL:
                    SqlReader sqlReader = new SqlReader(_ODBCDefinition, _CSVHeaderRecord);
                    return sqlReader.GetFieldNames();

                case ODBCDataType.SQLite:
                    TSBSQLiteReader sql = new TSBSQLiteReader(_ODBCDefinition, _CSVHeaderRecord);
                    return sql.GetFieldNames();

                case ODBCDataType.Xml:
                    CysalinXmlReader xml = new CysalinXmlReader(_ODBCDefinition, _CSVHeaderRecord);
                    return xml.GetFieldNames();

				case ODBCDataType.MySQL:
					CYSALINMySqlReader mySql = new CYSALINMySqlReader(_ODBCDefinition, _CSVHeaderRecord);
					return mySql.GetFieldNames();
				default:
                    return null;
            }
        }

        // ODBCreader iteration
        public long Current()
        {
            // Reports the position of the stored reader for the current type. It stays 0 when that
            // reader has not been opened yet, has been closed by CloseReader, or the type is
            // unknown.
            long currentRecordNumber = 0;

            switch (_ODBCDefinition.DataSourceType)
            {
                case ODBCDataType.SQL:
                    if (this._SQLReader != null)
                    {
                        currentRecordNumber = _SQLReader.Current;
                    }
                    break;

                case ODBCDataType.SQLite:
                    if (this._SQLiteReader != null)
                    {
                        currentRecordNumber = _SQLiteReader.Current;
                    }
                    break;

                case ODBCDataType.Xml:
                    if (this._XmlReader != null)
                    {
                        currentRecordNumber = _XmlReader.Current;
                    }
                    break;
                case ODBCDataType.MySQL:
					if (this._mySQLReader != null)
					{
						currentRecordNumber = _mySQLReader.Current;
					}
					break;
            }

            return currentRecordNumber;
        }

        /// <summary>
        /// Always builds a new reader and stores it, replacing whatever the field held, so the walk
        /// restarts. Later ReadDataRecord and Current calls use this reader.
        /// </summary>
        public KBCSV.DataRecord First()
        {
            switch (_ODBCDefinition.DataSourceType)
            {
                case ODBCDataType.SQL:
                    this._SQLReader = new SqlReader(_ODBCDefinition, _CSVHeaderRecord);
                    return this._SQLReader.First();

                case ODBCDataType.SQLite:
                    _SQLiteReader = new TSBSQLiteReader(_ODBCDefinition, _CSVHeaderRecord);
                    return this._SQLiteReader.First();

                case ODBCDataType.Xml:
                    this._XmlReader = new CysalinXmlReader(_ODBCDefinition, _CSVHeaderRecord);
                    return this._XmlReader.First();
                case ODBCDataType.MySQL:
					this._mySQLReader = new CYSALINMySqlReader(_ODBCDefinition, _CSVHeaderRecord);
					return this._mySQLReader.First();

				default:
                    return null;
            }
        }

        /// <summary>
        /// Works like First but positions the new reader with Last. The new reader becomes the one
        /// that ReadDataRecord, ReadRecordNumber and Current use.
        /// </summary>
        public KBCSV.DataRecord Last()
        {
            switch (_ODBCDefinition.DataSourceType)
            {
                case ODBCDataType.SQL:
                    this._SQLReader = new SqlReader(_ODBCDefinition, _CSVHeaderRecord);
                    return this._SQLReader.Last();

                case ODBCDataType.SQLite:
                    _SQLiteReader = new TSBSQLiteReader(_ODBCDefinition, _CSVHeaderRecord);
                    return this._SQLiteReader.Last();

                case ODBCDataType.Xml:
                    this._XmlReader = new CysalinXmlReader(_ODBCDefinition, _CSVHeaderRecord);
                    return this._XmlReader.Last();
                case ODBCDataType.MySQL:
					this._mySQLReader = new CYSALINMySqlReader(_ODBCDefinition, _CSVHeaderRecord);
					return this._mySQLReader.Last();
				default:
                    return null;
            }
        }

        /// <summary>
        /// Closes only the reader for the current DataSourceType and nulls it so the next read opens
        /// again from the start.
        /// </summary>
        public void CloseReader()
        {
            // Calling this when no reader is open for the current type does nothing, so a second
            // call is harmless.
            switch (_ODBCDefinition.DataSourceType)
            {
                case ODBCDataType.SQL:
                    if (this._SQLReader != null)
                    {
                        this._SQLReader.CloseReader();
                        this._SQLReader = null;
                    }
                    break;

                case ODBCDataType.SQLite:
                    if (this._SQLiteReader != null)
                    {
                        _SQLiteReader.CloseReader();
                        _SQLiteReader = null;
                    }
                    break;

                case ODBCDataType.Xml:
                    if (this._XmlReader != null)
                    {
                        this._XmlReader.CloseReader();
                        this._XmlReader = null;
                    }
                    break;
                case ODBCDataType.MySQL:
					if (this._mySQLReader != null)
					{
						_mySQLReader.CloseReader();
						_mySQLReader = null;
					}
		            break;
            }
        }

        /// <summary>
        /// For SQL and SQLite, the first call finds no stored reader, so it creates one and returns
        /// First. Later calls go to ReadDataRecord. For example, three calls on a SQL source give
        /// First followed by two ReadDataRecord results.
        /// </summary>
        public KBCSV.DataRecord ReadDataRecord()
        {
            switch (_ODBCDefinition.DataSourceType)
            {
                case ODBCDataType.SQL:
                    if (this._SQLReader == null)
                    {
                        this._SQLReader = new SqlReader(this._ODBCDefinition, this._CSVHeaderRecord);
                        return this._SQLReader.First();
                    }
                    else
                    {
                        return this._SQLReader.ReadDataRecord();
                    }

                case ODBCDataType.SQLite:
                    if (this._SQLiteReader == null)
                    {
                        this._SQLiteReader = new TSBSQLiteReader(_ODBCDefinition, _CSVHeaderRecord);
                        return this._SQLiteReader.First();
                    }
                    else
                    {
                        return this._SQLiteReader.ReadDataRecord();
                    }

                // Xml and MySQL readers are created without a First call, so even the first record
                // comes from their ReadDataRecord.
                case ODBCDataType.Xml:
                    if (this._XmlReader == null)
                        this._XmlReader = new CysalinXmlReader(this._ODBCDefinition, this._CSVHeaderRecord);

                    return this._XmlReader.ReadDataRecord();

                case ODBCDataType.MySQL:
					if (this._mySQLReader == null)
						this._mySQLReader = new CYSALINMySqlReader(this._ODBCDefinition, this._CSVHeaderRecord);

					return this._mySQLReader.ReadDataRecord();

                default:
                    return null;
            }
        }

        /// <summary>
        /// Reuses the stored reader if one is open, otherwise creates and stores it. A later
        /// ReadDataRecord on SQL or SQLite therefore continues from this reader instead of calling
        /// First.
        /// </summary>
        public KBCSV.DataRecord ReadRecordNumber(long recordNumber)
        {
            switch (_ODBCDefinition.DataSourceType)
            {
                case ODBCDataType.SQL:
                    if (this._SQLReader == null)
                        this._SQLReader = new SqlReader(this._ODBCDefinition, this._CSVHeaderRecord);

                    return this._SQLReader.ReadRecordNumber(recordNumber);

                case ODBCDataType.SQLite:
                    if (this._SQLiteReader == null)
                        this._SQLiteReader = new TSBSQLiteReader(this._ODBCDefinition, this._CSVHeaderRecord);

                    return this._SQLiteReader.ReadRecordNumber(recordNumber);

                case ODBCDataType.Xml:
                    if (this._XmlReader == null)
                        this._XmlReader = new CysalinXmlReader(this._ODBCDefinition, this._CSVHeaderRecord);

                    return this._XmlReader.ReadRecordNumber(recordNumber);

				case ODBCDataType.MySQL:
					if (this._mySQLReader == null)
						this._mySQLReader = new CYSALINMySqlReader(this._ODBCDefinition, this._CSVHeaderRecord);

					return this._mySQLReader.ReadRecordNumber(recordNumber);
				default:
                    return null;
            }
        }

        /// <summary>
        /// Shares the stored reader with the record-walking calls and creates it if needed. SQLite
        /// has no case here, so it falls to the default and throws NotImplementedException, as
        /// unknown types do.
        /// </summary>
        public UnicodeFieldResult UnicodeDataExists()
        {
            switch (_ODBCDefinition.DataSourceType)
            {
                case ODBCDataType.SQL:
                    if (this._SQLReader == null)
                        this._SQLReader = new SqlReader(this._ODBCDefinition, this._CSVHeaderRecord);

                    return this._SQLReader.UnicodeDataExists();

				case ODBCDataType.MySQL:
					if (this._mySQLReader == null)
						this._mySQLReader = new CYSALINMySqlReader(this._ODBCDefinition, this._CSVHeaderRecord);

					return this._mySQLReader.UnicodeDataExists();

				case ODBCDataType.Xml:
                    if (this._XmlReader == null)
                        this._XmlReader = new CysalinXmlReader(this._ODBCDefinition, this._CSVHeaderRecord);

                    return this._XmlReader.UnicodeDataExists();

                default:
                    throw new System.NotImplementedException("ODBCReader.UnicodeDataExists() is not implemented for reading data of type '" + this._ODBCDefinition.DataSourceType + "'");
            }
        }

        /// <summary>
        /// Unlike UnicodeDataExists, this skips SQLite and unknown types silently. The whole check
        /// is also skipped when CheckForUnicode was set to false.
        /// </summary>
        public void CheckForUnicodeData()
        {
            if( this._CheckForUnicode )
            {
                switch( _ODBCDefinition.DataSourceType )
                {
                    // Creates the stored reader if needed, so a later ReadDataRecord on SQL sees a
                    // non-null reader and skips its First call.
                    case ODBCDataType.SQL:
                        if( this._SQLReader == null )
                            this._SQLReader = new SqlReader(this._ODBCDefinition, this._CSVHeaderRecord);

                        this._SQLReader.CheckForUnicodeData();
                        break;

					case ODBCDataType.MySQL:
						if (this._mySQLReader == null)
							this._mySQLReader = new CYSALINMySqlReader(this._ODBCDefinition, this._CSVHeaderRecord);

						this._mySQLReader.CheckForUnicodeData();
						break;

					case ODBCDataType.Xml:
                        if( this._XmlReader == null )
                            this._XmlReader = new CysalinXmlReader(this._ODBCDefinition, this._CSVHeaderRecord);

                        this._XmlReader.CheckForUnicodeData();
                        break;
                }
            }
        }


        /// <summary>
        /// Passes this instance, together with whichever reader it currently holds, to
        /// DataSourceChecker.CheckDataSource.
        /// </summary>
        public void CheckDataSource()
        {
            DataSourceChecker.CheckDataSource(this);
        }
    }
}
