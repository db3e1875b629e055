using System;
using SydaVan.SwiftBase;
using SydaVan.SwiftBase.DataDefinitions.ODBC;


namespace SydaVan.SwiftBase.Readers
{
    /// <summary>
    /// Routes each request to the SQL Server, SQLite, XML or MySQL reader chosen by the
    /// definition's FileType(). Unknown types return null, 0, true or do nothing; only
    /// UnicodeDataExists throws.
    /// </summary>
    public class ODBCreader
    {
        /// <summary>
        /// Holds one open reader per source type; only the one matching FileType() is ever used.
        /// </summary>
        private ODBCDefinition _ODBCDefinition;
        private SqlReader _SQLReader;
        private CysalinXmlReader _XmlReader;
        private SydaVan.SwiftBase.Readers.KBCSV.HeaderRecord _CSVHeaderRecord;
        private TSBSQLiteReader _SQLiteReader;
        private CYSALINMySqlReader _mySQLReader;

        /// <summary>
        /// Write-only switch; when false, CheckForUnicodeData does nothing. Defaults to true.
        /// </summary>
        public bool CheckForUnicode
        {
            set
            {
                _CheckForUnicode = value;
            }
        }

        private bool _CheckForUnicode = true;

        /// <summary>
        /// The header record is passed to every reader factory call; the other constructor leaves
        /// it null.
        /// </summary>
        public ODBCreader(ODBCDefinition odbcDefinition, SydaVan.SwiftBase.Readers.KBCSV.HeaderRecord headerRecord)
        {
            _ODBCDefinition = odbcDefinition;
            _CSVHeaderRecord = headerRecord;
        }

        public ODBCreader(ODBCDefinition odbcDefinition)
        {
            _ODBCDefinition = odbcDefinition;
        }

        /// <summary>
        /// Opens a new reader on each call and does not touch the stored iteration readers, so it
        /// does not move the current position.
        /// </summary>
        public System.Data.DataTable GetAsDataTable(int numrows)
        {
            switch (_ODBCDefinition.FileType())
            {
                case ODBCDataType.SQL:
                    SqlReader sqlReader = SqlReader.GetReaderForODBC(_ODBCDefinition, _CSVHeaderRecord);
                    return SqlReader.GetAsDataTable(sqlReader, numrows);
                case ODBCDataType.SQLite:
                    TSBSQLiteReader sqlite = TSBSQLiteReader.GetReaderForODBC(_ODBCDefinition, _CSVHeaderRecord);
                    return TSBSQLiteReader.GetAsDataTable(sqlite, numrows);
                case ODBCDataType.Xml:
                    CysalinXmlReader xml = CysalinXmlReader.GetReaderForODBC(_ODBCDefinition, _CSVHeaderRecord);
                    return CysalinXmlReader.GetAsDataTable(xml, numrows);
				case ODBCDataType.MySQL:
					CYSALINMySqlReader mySql = CYSALINMySqlReader.GetReaderForODBC(_ODBCDefinition, _CSVHeaderRecord);
					return CYSALINMySqlReader.GetAsDataTable(mySql, numrows);
				default:
                    return null;
            }
        }

        /// <summary>
        /// totalrecords is set on every path; the default case reports 0 and returns null.
        /// </summary>
        public System.Collections.Generic.List<int> GetMaxFieldLengths(out long totalrecords)
        {
            switch (_ODBCDefinition.FileType())
            {
                case ODBCDataType.SQL:
                    SqlReader sqlReader = SqlReader.GetReaderForODBC(_ODBCDefinition, _CSVHeaderRecord);
                    return SqlReader.GetMaxFieldLengths(sqlReader, out totalrecords);

                case ODBCDataType.SQLite:
                    TSBSQLiteReader sqlite = TSBSQLiteReader.GetReaderForODBC(_ODBCDefinition, _CSVHeaderRecord);
                    return TSBSQLiteReader.GetMaxFieldLengths(sqlite, out totalrecords);

                case ODBCDataType.Xml:
                    CysalinXmlReader xml = CysalinXmlReader.GetReaderForODBC(_ODBCDefinition, _CSVHeaderRecord);
                    return CysalinXmlReader.GetMaxFieldLengths(xml, out totalrecords);

				case ODBCDataType.MySQL:
					CYSALINMySqlReader mySql = CYSALINMySqlReader.GetReaderForODBC(_ODBCDefinition, _CSVHeaderRecord);
					return CYSALINMySqlReader.GetMaxFieldLengths(mySql, out totalrecords);

				default:
                    // Out parameters must be assigned before returning.
                    totalrecords = 0;
                    return null;
            }
        }

        /// <summary>
        /// Only SQL Server and MySQL are checked; any other source type passes with true and
        /// errormsg unchanged.
        /// </summary>
        public bool CheckSQLDataTypes(ref string errormsg)
        {
            switch (_ODBCDefinition.FileType())
            {
                case ODBCDataType.SQL:
                    // Built without the header record, unlike the other factory calls.
                    SqlReader sqlReaderT = SqlReader.GetReaderForODBC(this._ODBCDefinition);
                    return SqlReader.CheckSQLDataTypes( sqlReaderT, ref errormsg );

				case ODBCDataType.MySQL:
					CYSALINMySqlReader mySqlReader = CYSALINMySqlReader.GetReaderForODBC(this._ODBCDefinition);
					return CYSALINMySqlReader.CheckSQLDataTypes(mySqlReader, ref errormsg);
				default:
                    return true;
            }
        }

        /// <summary>
        /// Opens a new reader for the count rather than using the stored one.
        /// </summary>
        public long GetTotalRecords()
        {
            switch (_ODBCDefinition.FileType())
            {
                case ODBCDataType.SQL:
                    SqlReader sqlReader = SqlReader.GetReaderForODBC(_ODBCDefinition, _CSVHeaderRecord);
                    return SqlReader.GetTotalRecords( sqlReader );

                case ODBCDataType.SQLite:
                    TSBSQLiteReader sqlite = TSBSQLiteReader.GetReaderForODBC(_ODBCDefinition, _CSVHeaderRecord);
                    return TSBSQLiteReader.GetTotalRecords(sqlite);

                case ODBCDataType.Xml:
                    CysalinXmlReader xml = CysalinXmlReader.GetReaderForODBC(_ODBCDefinition, _CSVHeaderRecord);
                    return CysalinXmlReader.GetTotalRecords(xml);

				case ODBCDataType.MySQL:
					CYSALINMySqlReader mySql = CYSALINMySqlReader.GetReaderForODBC(_ODBCDefinition, _CSVHeaderRecord);
					return CYSALINMySqlReader.GetTotalRecords(mySql);

				default:
                    // Unknown source types report zero records.
                    return 0;
            }
        }

        /// <summary>
        /// Returns null for unknown source types, so callers need to check before use.
        /// </summary>
        public System.Collections.Generic.List<string> GetFieldNames()
        {
            switch (_ODBCDefinition.FileType())
            {
                case ODBCDataType.SQL:
                    SqlReader sqlReader = SqlReader.GetReaderForODBC(_ODBCDefinition, _CSVHeaderRecord);
                    return SqlReader.GetFieldNames( sqlReader );

                case ODBCDataType.SQLite:
                    TSBSQLiteReader sql = TSBSQLiteReader.GetReaderForODBC(_ODBCDefinition, _CSVHeaderRecord);
                    return TSBSQLiteReader.GetFieldNames(sql);

                case ODBCDataType.Xml:
                    CysalinXmlReader xml = CysalinXmlReader.GetReaderForODBC(_ODBCDefinition, _CSVHeaderRecord);
                    return CysalinXmlReader.GetFieldNames(xml);

				case ODBCDataType.MySQL:
					CYSALINMySqlReader mySql = CYSALINMySqlReader.GetReaderForODBC(_ODBCDefinition, _CSVHeaderRecord);
					return CYSALINMySqlReader.GetFieldNames(mySql);
				default:
                    return null;
            }
        }

        // ODBCreader iteration
        public long Current()
        {
            long currentRecordNumber = 0;

            switch (_ODBCDefinition.FileType())
            {
                case ODBCDataType.SQL:
                    if (this._SQLReader != null)
                    {
                        currentRecordNumber = SqlReader.Current(_SQLReader);
                    }
                    break;

                case ODBCDataType.SQLite:
                    if (this._SQLiteReader != null)
                    {
                        currentRecordNumber = TSBSQLiteReader.Current(_SQLiteReader);
                    }
                    break;

                case ODBCDataType.Xml:
                    if (this._XmlReader != null)
                    {
                        currentRecordNumber = CysalinXmlReader.Current(_XmlReader);
                    }
                    break;
                case ODBCDataType.MySQL:
					if (this._mySQLReader != null)
					{
						currentRecordNumber = CYSALINMySqlReader.Current(_mySQLReader);
					}
					break;
            }

            return currentRecordNumber;
        }

        /// <summary>
        /// Replaces any stored reader with a new one without closing the old one first; call
        /// CloseReader beforehand to release it.
        /// </summary>
        public KBCSV.DataRecord First()
        {
            switch (_ODBCDefinition.FileType())
            {
                case ODBCDataType.SQL:
                    this._SQLReader = SqlReader.GetReaderForODBC(_ODBCDefinition, _CSVHeaderRecord);
                    return SqlReader.First(this._SQLReader);

                case ODBCDataType.SQLite:
                    _SQLiteReader = TSBSQLiteReader.GetReaderForODBC(_ODBCDefinition, _CSVHeaderRecord);
                    return TSBSQLiteReader.First(this._SQLiteReader);

                case ODBCDataType.Xml:
                    this._XmlReader = CysalinXmlReader.GetReaderForODBC(_ODBCDefinition, _CSVHeaderRecord);
                    return CysalinXmlReader.First(this._XmlReader);
                case ODBCDataType.MySQL:
					this._mySQLReader = CYSALINMySqlReader.GetReaderForODBC(_ODBCDefinition, _CSVHeaderRecord);
					return CYSALINMySqlReader.First(this._mySQLReader);

				default:
                    return null;
            }
        }

        /// <summary>
        /// Like First, this opens a new stored reader in place of any open one, so reading
        /// continues from the last record.
        /// </summary>
        public KBCSV.DataRecord Last()
        {
            switch (_ODBCDefinition.FileType())
            {
                case ODBCDataType.SQL:
                    this._SQLReader = SqlReader.GetReaderForODBC(_ODBCDefinition, _CSVHeaderRecord);
                    return SqlReader.Last(this._SQLReader);

                case ODBCDataType.SQLite:
                    _SQLiteReader = TSBSQLiteReader.GetReaderForODBC(_ODBCDefinition, _CSVHeaderRecord);
                    return TSBSQLiteReader.Last(this._SQLiteReader);

                case ODBCDataType.Xml:
                    this._XmlReader = CysalinXmlReader.GetReaderForODBC(_ODBCDefinition, _CSVHeaderRecord);
                    return CysalinXmlReader.Last(this._XmlReader);
                case ODBCDataType.MySQL:
					this._mySQLReader = CYSALINMySqlReader.GetReaderForODBC(_ODBCDefinition, _CSVHeaderRecord);
					return CYSALINMySqlReader.Last(this._mySQLReader);
				default:
                    return null;
            }
        }

        /// <summary>
        /// Closes only the reader for the current FileType() and nulls it so the next read opens
        /// again from the start.
        /// </summary>
        public void CloseReader()
        {
            switch (_ODBCDefinition.FileType())
            {
                case ODBCDataType.SQL:
                    if (this._SQLReader != null)
                    {
                        SqlReader.CloseReader(this._SQLReader);
                        this._SQLReader = null;
                    }
                    break;

                case ODBCDataType.SQLite:
                    if (this._SQLiteReader != null)
                    {
                        TSBSQLiteReader.CloseReader(_SQLiteReader);
                        _SQLiteReader = null;
                    }
                    break;

                case ODBCDataType.Xml:
                    if (this._XmlReader != null)
                    {
                        CysalinXmlReader.CloseReader(this._XmlReader);
                        this._XmlReader = null;
                    }
                    break;
                case ODBCDataType.MySQL:
					if (this._mySQLReader != null)
					{
						CYSALINMySqlReader.CloseReader(_mySQLReader);
						_mySQLReader = null;
					}
		            break;
            }
        }

        /// <summary>
        /// Sequential read: the first call opens the reader and returns the first record, later
        /// calls advance it. For SQL Server and SQLite the first call goes through First; XML and
        /// MySQL open the reader and read straight away.
        /// </summary>
        public KBCSV.DataRecord ReadDataRecord()
        {
            switch (_ODBCDefinition.FileType())
            {
                case ODBCDataType.SQL:
                    // A null reader marks the start of iteration; CloseReader resets to this
                    // state.
                    if (this._SQLReader == null)
                    {
                        this._SQLReader = SqlReader.GetReaderForODBC(this._ODBCDefinition, this._CSVHeaderRecord);
                        return SqlReader.First(this._SQLReader);
                    }
                    else
                    {
                        return SqlReader.Next(this._SQLReader);
                    }

                case ODBCDataType.SQLite:
                    if (this._SQLiteReader == null)
                    {
                        this._SQLiteReader = TSBSQLiteReader.GetReaderForODBC(_ODBCDefinition, _CSVHeaderRecord);
                        return TSBSQLiteReader.First(this._SQLiteReader);
                    }
                    else
                    {
                        return TSBSQLiteReader.Next(this._SQLiteReader);
                    }

                case ODBCDataType.Xml:
                    if (this._XmlReader == null)
                        this._XmlReader = CysalinXmlReader.GetReaderForODBC(this._ODBCDefinition, this._CSVHeaderRecord);

                    return CysalinXmlReader.ReadDataRecord(this._XmlReader);

                case ODBCDataType.MySQL:
					if (this._mySQLReader == null)
						this._mySQLReader = CYSALINMySqlReader.GetReaderForODBC(this._ODBCDefinition, this._CSVHeaderRecord);

					return CYSALINMySqlReader.ReadDataRecord(this._mySQLReader);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Opens the stored reader on demand and keeps it, so later ReadDataRecord calls continue
        /// on the same reader.
        /// </summary>
        public KBCSV.DataRecord ReadRecordNumber(long recordNumber)
        {
            switch (_ODBCDefinition.FileType())
            {
                case ODBCDataType.SQL:
                    if (this._SQLReader == null)
                        this._SQLReader = SqlReader.GetReaderForODBC(this._ODBCDefinition, this._CSVHeaderRecord);

                    return SqlReader.ReadRecordNumber(this._SQLReader, recordNumber);

                case ODBCDataType.SQLite:
                    if (this._SQLiteReader == null)
                        this._SQLiteReader = TSBSQLiteReader.GetReaderForODBC(this._ODBCDefinition, this._CSVHeaderRecord);

                    return TSBSQLiteReader.ReadRecordNumber(this._SQLiteReader, recordNumber);

                case ODBCDataType.Xml:
                    if (this._XmlReader == null)
                        this._XmlReader = CysalinXmlReader.GetReaderForODBC(this._ODBCDefinition, this._CSVHeaderRecord);

                    return CysalinXmlReader.ReadRecordNumber(this._XmlReader, recordNumber);

				case ODBCDataType.MySQL:
					if (this._mySQLReader == null)
						this._mySQLReader = CYSALINMySqlReader.GetReaderForODBC(this._ODBCDefinition, this._CSVHeaderRecord);

					return CYSALINMySqlReader.ReadRecordNumber(this._mySQLReader, recordNumber);
				default:
                    return null;
            }
        }

        /// <summary>
        /// SQLite has no case here and falls to the default, which throws NotImplementedException.
        /// </summary>
        public UnicodeFieldResult UnicodeDataExists()
        {
            switch (_ODBCDefinition.FileType())
            {
                case ODBCDataType.SQL:
                    if (this._SQLReader == null)
                        this._SQLReader = SqlReader.GetReaderForODBC(this._ODBCDefinition, this._CSVHeaderRecord);

                    return SqlReader.UnicodeDataExists(this._SQLReader);

				case ODBCDataType.MySQL:
					if (this._mySQLReader == null)
						this._mySQLReader = CYSALINMySqlReader.GetReaderForODBC(this._ODBCDefinition, this._CSVHeaderRecord);

					return CYSALINMySqlReader.UnicodeDataExists(this._mySQLReader);

				case ODBCDataType.Xml:
                    if (this._XmlReader == null)
                        this._XmlReader = CysalinXmlReader.GetReaderForODBC(this._ODBCDefinition, this._CSVHeaderRecord);

                    return CysalinXmlReader.UnicodeDataExists(this._XmlReader);

                default:
                    // The message names the source type so the failing case can be seen.
                    throw new System.NotImplementedException("ODBCReader.UnicodeDataExists() is not implemented for reading data of type '" + this._ODBCDefinition.FileType() + "'");
            }
        }

        /// <summary>
        /// Skipped entirely when CheckForUnicode was set to false. SQLite and unknown types are
        /// ignored without error.
        /// </summary>
        public void CheckForUnicodeData()
        {
            if( this._CheckForUnicode )
            {
                switch( _ODBCDefinition.FileType() )
                {
                    case ODBCDataType.SQL:
                        // Opens the stored reader when needed; it stays open for later reads.
                        if( this._SQLReader == null )
                            this._SQLReader = SqlReader.GetReaderForODBC( this._ODBCDefinition, this._CSVHeaderRecord );

                        SqlReader.CheckForUnicodeData( this._SQLReader );
                        break;

					case ODBCDataType.MySQL:
						if (this._mySQLReader == null)
							this._mySQLReader = CYSALINMySqlReader.GetReaderForODBC(this._ODBCDefinition, this._CSVHeaderRecord);

						CYSALINMySqlReader.CheckForUnicodeData(this._mySQLReader);
						break;

					case ODBCDataType.Xml:
                        if( this._XmlReader == null )
                            this._XmlReader = CysalinXmlReader.GetReaderForODBC( this._ODBCDefinition, this._CSVHeaderRecord );

                        CysalinXmlReader.CheckForUnicodeData( this._XmlReader );
                        break;
                }
            }
        }


        /// <summary>
        /// Passes this reader as a whole to DataSourceChecker.
        /// </summary>
        public void CheckDataSource()
        {
            DataSourceChecker.CheckDataSource(this);
        }
    }
}
