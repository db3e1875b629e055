/*
 * Reads rows from a SQLite database as an ODBCDefinition describes them: its ExtractType selects a
 * whole table or view, or a raw SQL statement. The rows come back as DataTables, as a forward
 * cursor of DataRecords, or as row counts, field names, field lengths and table or view names.
 * Every row-reading path opens its reader through GetDataReader, which replaces the shared
 * _connection. The cursor methods then keep that reader in _RDR. After Last, GetTotalRecords or
 * the end of data, the next ReadDataRecord finds the connection closed and starts again from the
 * first row of the definition's SQL.
 */
using SydaVan.SwiftBase.DataDefinitions.ODBC;
using SydaVan.SwiftBase.Readers.KBCSV;

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace SydaVan.SwiftBase.Readers
{
    public partial class TSBSQLiteReader
    {
        ODBCDefinition _odbcDefinition;
        /// <summary>
        /// Cursor shared by ReadDataRecord, ShowNextRecord, ReadRecordNumber and CloseReader.
        /// GetDataTable, GetTotalRecords, First, Last and ReadRecordNumber replace it with a new
        /// reader.
        /// </summary>
        SQLiteDataReader _RDR;
        /// <summary>
        /// Passed to every DataRecord built here. It stays null when the one-argument constructor
        /// is used.
        /// </summary>
        HeaderRecord _HeaderRecord;
        /// <summary>
        /// Connection behind the latest reader. GetDataReader, GetTableNames, GetViewNames and the
        /// private GetAsDataTable each replace it. ReadDataRecord and CloseConnection read its
        /// State, so an earlier call must have set it.
        /// </summary>
        SQLiteConnection _connection;
        /// <summary>
        /// Count of records handed out. GetDataReader resets it to 0, ReadDataRecord adds 1 per
        /// record, and Last and ReadRecordNumber set it directly.
        /// </summary>
        private long _Current = 0;
        public long Current { get => _Current; set => _Current = value; }

        /// <summary>
        /// Constructor
        /// </summary>  
        public TSBSQLiteReader(ODBCDefinition odbcDefinition, HeaderRecord headerRecord)
        {
            _odbcDefinition = odbcDefinition;
            _HeaderRecord = headerRecord;
        }

        /// <summary>
        /// Constructor
        /// </summary> 
        public TSBSQLiteReader(ODBCDefinition odbcDefinition)
        {
            _odbcDefinition = odbcDefinition;
        }

        /// <summary>
        /// Returns at most numrows rows as a table of string columns built by GetDataTable. When
        /// that table is empty, because no rows matched or the ExtractType is not a handled one, it
        /// falls back to the data-adapter overload. That overload takes the columns from the query
        /// schema, so GetFieldNames still gets names from a source with no rows.
        /// </summary>
        public DataTable GetAsDataTable(int numrows)
        {
            DataTable result = new DataTable();

            string fullsql = "";
            switch (_odbcDefinition.ExtractType)
            {
                case ODBCExtractionType.Table:
                case ODBCExtractionType.View:

                    {
                        // ExtractionCriteria is put into the statement unchanged, so it must be a table or
                        // view name that is valid in SQLite syntax.
                        fullsql = $"select * from {_odbcDefinition.ExtractionCriteria} Limit {numrows}";
                        result = GetDataTable(fullsql);

                    }
                    break;
                case ODBCExtractionType.SqlStatment:
                    {
                        // The limit is appended to the end of the statement, so ExtractionCriteria must not
                        // end with a semicolon or carry its own LIMIT clause.
                        fullsql = $"{_odbcDefinition.ExtractionCriteria} Limit {numrows}";
                        result = GetDataTable(fullsql);

                    }
                    break;
                default:
                    { }
                    break;
            }

            if (result.Columns.Count == 0 && result.Rows.Count == 0)
            {
                result = GetAsDataTable(fullsql);
            }
            return result;
        }

        /// <summary>
        /// Fills the table through a SQLiteDataAdapter on a connection that is disposed when the
        /// method ends. The columns take the types the query reports, not strings. Any failure is
        /// rethrown as a plain Exception carrying only the original message.
        /// </summary>
        private DataTable GetAsDataTable(string sql)
        {
            DataTable result = new DataTable();
            // For a statement extraction the given SQL is replaced, so the Limit added by
            // GetAsDataTable(int) is dropped in this fallback.
            if (_odbcDefinition.ExtractType == ODBCExtractionType.SqlStatment)
            {
                sql = _odbcDefinition.ExtractionCriteria;
            }

            using (_connection = new SQLiteConnection(_odbcDefinition.ConnectionString))
            {
                try
                {
                    _connection.Open();

                    using (SQLiteDataAdapter da = new SQLiteDataAdapter(sql, _connection))
                    {
                        da.Fill(result);
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception($"Error creating datatable from sqlite reader::{ex.Message}");
                }
            }
            return result;
        }

        /// <summary>
        /// Builds the SQL for the ExtractType: select * for a table or view, the criteria text for
        /// a statement. It opens a new connection, leaves it in _connection and returns an open
        /// reader on it. The caller owns the reader. The connection stays open until
        /// CloseConnection or a later method replaces it. Any failure is rethrown as a plain
        /// Exception with only the original message.
        /// </summary>
        public SQLiteDataReader GetDataReader(string query = null)
        {
            SQLiteDataReader rdr = null;
            var cmd = new SQLiteCommand();
            try
            {
                string sql = "";

                // The loop body runs once and always ends at the break.
                while (true)
                {
                    switch (_odbcDefinition.ExtractType)
                    {
                        case ODBCExtractionType.Table:
                        case ODBCExtractionType.View:

                            {
                                sql = $"select * from {_odbcDefinition.ExtractionCriteria}";

                            }
                            break;
                        case ODBCExtractionType.SqlStatment:
                            {
                                sql = _odbcDefinition.ExtractionCriteria;

                            }
                            break;
                        // For any other ExtractType no SQL is built here, so only a query passed
                        // in supplies one.
                        default:
                            { }
                            break;
                    }

                    // A query passed in replaces the SQL built from the extraction definition.
                    sql = query ?? sql;
                    // Each call closes the earlier connection and opens a new one in _connection.
                    _connection?.Close();
                    _connection = new SQLiteConnection(_odbcDefinition.ConnectionString);
                    cmd = new SQLiteCommand(sql, _connection);
                    _connection.Open();
                    rdr = cmd.ExecuteReader();
                    break;
                }
            }
            catch (Exception ex)
            {

                throw new Exception($"Error creating table from string::{ex.Message}");
            }
            // Runs only after the reader opened, so a failure leaves the counter unchanged.
            _Current = 0;
            return rdr;
        }

        /// <summary>
        /// Gets a datatable filled with the records of the extraction
        /// </summary>
        public DataTable GetDataTable(string query)
        {
            DataRecord curRecord = null;
            DataTable result = new DataTable();
            var rdr0 = GetDataReader(query);
            if (rdr0.Read())
            {
                for (int i = 0; i < rdr0.FieldCount; i++)
                {
                    result.Columns.Add(new DataColumn(rdr0.GetName(i)));
                }
                rdr0.Close();

                _RDR = GetDataReader(query);
                while ((curRecord = ReadDataRecord()) != null)
                {
                    DataRow row = result.NewRow();

                    for (int i = 0; i < curRecord.Values.Count; i++)
                    {
                        row[i] = curRecord.Values[i];
                    }
                    result.Rows.Add(row);
                }
            }
            CloseReader();
            return result;
        }

        /// <summary>
        /// Reads every row of the definition's SQL once. It counts rows into totalrecords and
        /// keeps, for each field index, the longest string form of that field. Example: rows ("ab",
        /// "x") and (" abc ", "xyz") give [3, 3] and a count of 2, because later rows are measured
        /// after trimming. With no rows the list is empty and the count is 0.
        /// </summary>
        public List<int> GetMaxFieldLengths(out long totalrecords)
        {
            totalrecords = 0;
            List<int> result = new List<int>();
            var rdr0 = GetDataReader();
            try
            {
                if (rdr0.Read())
                {
                    totalrecords++;
                    for (int i = 0; i < rdr0.FieldCount; i++)
                    {
                        result.Add(rdr0.GetValue(i).ToString().Length);
                    }
                }
                while (rdr0.Read())
                {
                    totalrecords++;
                    for (int i = 0; i < rdr0.FieldCount; i++)
                    {
                        var len = rdr0.GetValue(i).ToString().Trim().Length;
                        if (len > result[i])
                        {
                            result[i] = len;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception($"Error determining max field lengths::{ex.Message}");
            }
            finally
            {
                CloseReader();
                CloseConnection();
            }

            return result;
        }

        /// <summary>
        /// gets total records for sqlite query reader
        /// </summary>
        public long GetTotalRecords()
        {
            long totalrecords = 0;
            try
            {
                _RDR = GetDataReader();
                while (_RDR.Read())
                {
                    totalrecords++;
                }
            }
            catch (Exception ex)
            {
                throw new Exception($"Error counting records::{ex.Message}");
            }
            finally
            {
                CloseReader();
                CloseConnection();
            }
            return totalrecords;
        }

        /// <summary>
        /// Get the field names of the generated table
        /// </summary>
        public List<string> GetFieldNames()
        {
            List<string> result = new List<string>();
            // The column names come from the columns of a one-row preview.
            var dt = GetAsDataTable(1);
            var enumerator = dt.Columns.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var dcol = (DataColumn)enumerator.Current;
                result.Add(dcol.ToString());
            }
            return result;
        }

        /// <summary>
        /// Reopens the SQLiteDataReader and reads the first record.
        /// </summary>
        public DataRecord First()
        {
            _RDR = GetDataReader();
            _Current = 1;
            var dr = ReadDataRecord();
            return dr;
        }

        /// <summary>
        /// Reads through the SQLiteDataReader up to the last record
        /// </summary>
        public DataRecord Last()
        {
            var dr = new DataRecord(_HeaderRecord);
            try
            {
                _Current = 0;
                _RDR = GetDataReader();
                while (_RDR.Read())
                {

                    List<string> rawfields = ShowNextRecord();
                    dr = new DataRecord(_HeaderRecord, rawfields);
                    _Current += 1;
                }
            }
            catch (Exception ex)
            {
                throw new Exception($"Error getting lastrecord::{ex.Message}");
            }
            finally
            {
                CloseReader();
                CloseConnection();
            }
            return dr;
        }

        /// <summary>
        /// Advances the SQLiteDataReader to the next record.
        /// </summary>
        public DataRecord ReadDataRecord()
        {
            bool ok = true;
            DataRecord result = new DataRecord(_HeaderRecord);
            try
            {

                if (_connection.State == ConnectionState.Closed)
                {
                    _RDR = GetDataReader();
                }
                List<string> rawfields = new List<string>();
                

                if (_RDR.Read())
                {
                    rawfields = ShowNextRecord();
                    result = new DataRecord(_HeaderRecord, rawfields);
                        _Current += 1;
                       ok = false;
                    
                }



            }

            catch (Exception ex)
            {
                CloseReader();
                throw new Exception($"Error reading datarecord::{ex.Message}");
            }
            if (ok)
            {

                CloseReader();
                CloseConnection();
                return null;
            }
            else
            {
                return result;

            }
        }

        /// <summary>
        /// Returns the current record
        /// </summary>
        private List<string> ShowNextRecord()
        {
            List<string> result = new List<string>();
            for (int i = 0; i < _RDR.FieldCount; i++)
            {
                result.Add(_RDR.GetValue(i).ToString());
            }
            return result;

        }

        /// <summary>
        /// Reopens the reader and calls Read recordNumber times, so numbering starts at 1. For
        /// example, recordNumber 3 reads rows 1 to 3 and returns the fields of the third. A failure
        /// closes the reader and connection and is rethrown with the record number in the message.
        /// </summary>
        public DataRecord ReadRecordNumber(long recordNumber)
        {
            DataRecord result = new DataRecord(_HeaderRecord);
            try
            {
                if (_RDR != null) _RDR.Close();
                _RDR = GetDataReader();
                for (int i = 0; i < recordNumber; i++)
                {
                    _RDR.Read();
                }
                List<string> rawfields = ShowNextRecord();
                result = new DataRecord(_HeaderRecord, rawfields);

                // The reader stays open, so the next ReadDataRecord goes on from this record.
                _Current = recordNumber;
            }
            catch (Exception ex)
            {
                CloseReader();
                CloseConnection();
                throw new Exception($"Error getting record {recordNumber}::{ex.Message}");
            }
            return result;


        }

        /// <summary>
        /// Closes the data reader
        /// </summary> 
        public void CloseReader()
        {
            if (_RDR != null && _RDR.IsClosed == false)
            {
                _RDR.Close();
            }
        }

        /// <summary>
        /// Closes the connection if it is open
        /// </summary>
        private void CloseConnection()
        {
            if (_connection.State == ConnectionState.Open)
            {
                _connection.Close();
            }

        }

        /// <summary>
        /// Get the names of all the tables in an Sqlite instance
        /// </summary>
        public List<string> GetTableNames()
        {
            List<string> result = new List<string>();

            try
            {
                var sql = "select name from sqlite_master where type = 'table'";

                _connection = new SQLiteConnection(_odbcDefinition.ConnectionString);
                var cmd = new SQLiteCommand(sql, _connection);
                _connection.Open();
                var rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    result.Add(rdr["name"].ToString()); //take the 1st column which is the tablename
                }
                rdr.Close();
            }
            catch (Exception ex)
            {
                throw new Exception($"Error getting tablenames::{ex.Message}");
            }

            return result;
        }

        /// <summary>
        /// Get the views from an Sqlite instance
        /// </summary>
        public List<string> GetViewNames()
        {
            List<string> result = new List<string>();

            try
            {
                var sql = "select name from sqlite_master where type = 'view'";

                _connection = new SQLiteConnection(_odbcDefinition.ConnectionString);
                var cmd = new SQLiteCommand(sql, _connection);
                _connection.Open();
                var rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    result.Add(rdr["name"].ToString()); //take the 1st column which is the viewname
                }
                rdr.Close();
            }
            catch (Exception ex)
            {
                throw new Exception($"Error getting viewnames::{ex.Message}");
            }

            return result;
        }
    }


}
