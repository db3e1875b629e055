/*
 * Reads rows from a MySQL source described by an ODBCDefinition, whose ExtractType decides whether
 * ExtractionCriteria is wrapped in a SELECT (Table, View), run as written (SqlStatment) or called
 * as a stored procedure with the definition's Parameters. Callers get preview DataTables or a
 * forward-only stream of DataRecord objects built against the HeaderRecord. First, ReadDataRecord,
 * Last and ReadRecordNumber share one reader, one connection and the Current counter. Because the
 * reader cannot move backward, every repositioning opens a fresh reader through GetDataReader()
 * and reads forward. Other methods scan the whole source for column widths, record counts,
 * characters above 255 or unimportable column types, and list tables, procedures and procedure
 * parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using NLog;
using SydaVan.SwiftBase.DataDefinitions.Inputs;
using SydaVan.SwiftBase.DataDefinitions.ODBC;
using SydaVan.SwiftBase.Readers.KBCSV;

namespace SydaVan.SwiftBase.Readers
{
    /// <summary>
    /// Each instance holds at most one live connection and one reader in its fields. Any method
    /// that opens a new reader replaces the one that ReadDataRecord was walking, so the streaming
    /// calls and the scanning calls share position state.
    /// </summary>
    public class CYSALINMySqlReader
    {
        /// <summary>
        /// Supplies ConnectionString, ExtractType, ExtractionCriteria, Parameters and DatabaseName;
        /// every query path reads it.
        /// </summary>
        private ODBCDefinition _odbcDefinition;
        /// <summary>
        /// Shared cursor for the record-streaming methods. Readers here are opened with
        /// CommandBehavior.CloseConnection, so closing this reader through CloseReader also closes
        /// the connection it runs on.
        /// </summary>
        private MySqlDataReader _mysqlDataReader;
        /// <summary>
        /// Passed into every DataRecord this class builds. With the single-argument constructor it
        /// stays null, and those records then receive a null header.
        /// </summary>
        private HeaderRecord _headerRecord;
        /// <summary>
        /// Most recently created connection; each method that connects overwrites it.
        /// ReadDataRecord tests its State to decide whether a new reader has to be opened.
        /// </summary>
        private MySqlConnection _connection;


        /// <summary>
        /// Position counter: GetDataReader() resets it to 0, each row read by ReadDataRecord or
        /// Last adds 1, and ReadRecordNumber sets it directly to the requested number.
        /// </summary>
        private long _current = 0;
        public long Current { get => _current; set => _current = value; }

        /// <summary>
        /// Constructor storing the definition and the header record used for data records.
        /// </summary>
        /// <param name="odbcDefinition"></param>
        /// <param name="headerRecord"></param>
        public CYSALINMySqlReader(ODBCDefinition odbcDefinition, HeaderRecord headerRecord)
        {
            _odbcDefinition = odbcDefinition;
            _headerRecord = headerRecord;
        }

        /// <summary>
        /// Constructor when we don't need the data record just simplying to parameter initiation
        /// or for fieldname retrieval.
        /// </summary>
        /// <param name="odbcDefinition"></param>
        public CYSALINMySqlReader(ODBCDefinition odbcDefinition)
        {
            // Leaves _headerRecord unset, so this form suits parameter, schema and object-name
            // calls rather than record reading.
            _odbcDefinition = odbcDefinition;
        }



        /// <summary>
        /// Fallback for GetAsDataTable when the reader pass produced no columns. The
        /// MySqlDataAdapter fills every row the query returns, with no numrows limit. By the time
        /// _closeConnection runs, the using block has disposed the connection, so it finds the
        /// state closed and does nothing.
        /// </summary>
        private DataTable _FillDataTable(string query)
        {
            DataTable dt = new DataTable();

            using (MySqlConnection conn = _connection = MySqlConnectionHelper.GetMySqlConnection(_odbcDefinition.ConnectionString))
            {
                try
                {
                    conn.Open();
                    using (MySqlDataAdapter da = new MySqlDataAdapter(query, conn))
                    {
                        da.Fill(dt);
                    }
                }
                catch (Exception ex)
                {
                    // Callers receive a plain Exception that carries only the inner message text,
                    // not the original exception type.
                    throw new Exception("Failed to execute query: " + ex.Message);
                }
            }
            _closeConnection();

            return dt;

        }

        /// <summary>
        /// Stored-procedure counterpart of _FillDataTable, also used only as the GetAsDataTable
        /// fallback and also without a row limit.
        /// </summary>
        private DataTable _FillDataTableStoredProc()
        {
            DataTable dt = new DataTable();
            // Must be assigned before _CreateSPCommand runs, because that method binds the new
            // command to _connection.
            _connection = MySqlConnectionHelper.GetMySqlConnection(_odbcDefinition.ConnectionString);
            MySqlCommand cm;
            try
            {
                cm = _CreateSPCommand();
                _connection.Open();
                using (MySqlDataAdapter adapter = new MySqlDataAdapter(cm))
                {
                    adapter.Fill(dt);
                }
            }
            catch (Exception exception)
            {
                throw new Exception("Failed to execute stored procedure \"" + exception.Message);
            }
            return dt;
        }

        /// <summary>
        /// Returns up to numrows rows as a preview. Table and View wrap ExtractionCriteria in a SELECT,
        /// SqlStatment runs ExtractionCriteria as given, and StoredProc calls the procedure with the
        /// definition's parameters.
        /// </summary>
        public DataTable GetAsDataTable(int numrows)
        {
            DataTable dataTable = new DataTable();
            string query = "";
            // First pass: reads at most numrows rows through a data reader, choosing the query
            // text or procedure call by extraction type.
            switch (_odbcDefinition.ExtractType)
            {
                case ODBCExtractionType.Table:
                case ODBCExtractionType.View:
                    query = "Select * From " + _odbcDefinition.ExtractionCriteria;
                    // Example: ExtractionCriteria "orders" gives "Select * From orders", and with
                    // numrows 10 at most ten rows are copied.
                    dataTable = _GetDataTable(query, numrows);
                    break;
                case ODBCExtractionType.SqlStatment:
                    dataTable = _GetDataTable(_odbcDefinition.ExtractionCriteria, numrows);
                    break;
                case ODBCExtractionType.StoredProc:
                    dataTable = _GetDataTableStoredProc(numrows);
                    break;
                default:
                    break;
            }


            // Only a result with no columns at all triggers the adapter fallback. A result that
            // has columns but zero rows is returned unchanged.
            if (dataTable.Rows.Count == 0 && dataTable.Columns.Count == 0)
            {
                switch (_odbcDefinition.ExtractType)
                {
                    case ODBCExtractionType.Table:
                    case ODBCExtractionType.View:
                    case ODBCExtractionType.SqlStatment:
                        dataTable = _FillDataTable(query);
                        break;
                    case ODBCExtractionType.StoredProc:
                        dataTable = _FillDataTableStoredProc();
                        break;
                    default:
                        break;
                }
            }
            return dataTable;
        }

        /// <summary>
        /// Copies the procedure's column names, then at most numrows rows. Columns added by name
        /// only are string-typed in a DataTable, so the table holds no database types.
        /// </summary>
        private DataTable _GetDataTableStoredProc(int numrows)
        {
            int rr = 0;
            DataTable tempTable = new DataTable();
            try
            {
                _connection = MySqlConnectionHelper.GetMySqlConnection(_odbcDefinition.ConnectionString);


                MySqlCommand cm = _CreateSPCommand();
                _connection.Open();

                // With CloseConnection, the CloseReader call in the finally block also closes this
                // connection on both success and failure.
                _mysqlDataReader = cm.ExecuteReader(CommandBehavior.CloseConnection);

                for (int i = 0; i < _mysqlDataReader.FieldCount; i++)
                {
                    tempTable.Columns.Add(_mysqlDataReader.GetName(i));

                }

                // numrows is tested before Read, so numrows 0 consumes no row and returns only the
                // column names.
                while (rr < numrows && _mysqlDataReader.Read())
                {
                    DataRow row = tempTable.NewRow();
                    for(int fc=0; fc<_mysqlDataReader.FieldCount; fc++)
                    {
                        row[fc] = _mysqlDataReader.GetValue(fc);
                    }
                    tempTable.Rows.Add(row);
                    rr++;
                }

            }
            catch (Exception exception)
            {

                // The procedure name is put into the message so a failing call can be identified.
                throw new Exception("Failed to execute stored procedure " + _odbcDefinition.ExtractionCriteria + ": " + exception.Message);
            }
            finally
            {
                CloseReader();
            }

            return tempTable;
        }

        /// <summary>
        /// Same copy loop as _GetDataTableStoredProc, but for SQL text. The reader and its
        /// connection are closed in finally on every path.
        /// </summary>
        private DataTable _GetDataTable(string query, int numrows)
        {
            int nr = 0;
            DataTable tempTable = new DataTable();
            try
            {
                _connection = MySqlConnectionHelper.GetMySqlConnection(_odbcDefinition.ConnectionString);


                MySqlCommand cm = new MySqlCommand(query, _connection);
                _connection.Open();

                _mysqlDataReader = cm.ExecuteReader(CommandBehavior.CloseConnection);
                
                
                for (int i=0; i< _mysqlDataReader.FieldCount; i++)
                {
                    tempTable.Columns.Add(_mysqlDataReader.GetName(i));
                }

                // The count check comes first, so numrows 3 reads exactly three rows and never
                // advances the reader a fourth time.
                while (nr<numrows && _mysqlDataReader.Read()) {
                    DataRow row = tempTable.NewRow();
                    for(int r=0; r<_mysqlDataReader.FieldCount; r++)
                    {
                        row[r] = _mysqlDataReader.GetValue(r);
                    }
                    tempTable.Rows.Add(row);
                    nr++;
                }


            }
            catch (Exception exception)
            {
                throw new Exception("Failed to execute " + query + ": " + exception.Message);

            }
            finally
            {
                CloseReader();
            }
            
            return tempTable;
        }

        /// <summary>
        /// Initialize the MySqlDataReader to the given sql string.
        /// </summary>
        /// <param name="sqlQuery"></param>
        public MySqlDataReader GetDataReader(string sqlQuery)
        {
            // Opens a reader on arbitrary SQL and hands ownership to the caller. Closing that
            // reader closes its connection. Unlike GetDataReader(), this overload does not set
            // _mysqlDataReader and does not reset Current.
            MySqlDataReader DataReader = default;
            try
            {
                _connection = MySqlConnectionHelper.GetMySqlConnection(_odbcDefinition.ConnectionString);

                MySqlCommand dataCommand = new MySqlCommand(sqlQuery, _connection);

                _connection.Open();

                DataReader = dataCommand.ExecuteReader(CommandBehavior.CloseConnection);

            }
            catch (Exception ex)
            {
                throw new Exception("MySqlReader.getDataReader : " + ex.Message);
            }
            return DataReader;
        }

        /// <summary>
        /// Initialize the MySqlDataReader
        /// </summary>
        public MySqlDataReader GetDataReader()
        {
            // Builds the extraction command from ExtractType and opens a reader on it from the
            // first row. An ExtractType outside the handled cases leaves the empty command created
            // here, with no text and no connection. First, Last, ReadDataRecord, ReadRecordNumber
            // and every scanning method start from this call.
            MySqlCommand _command = new MySqlCommand();
            MySqlDataReader _dataReader = default;
            string query;
            try
            {
                _connection = MySqlConnectionHelper.GetMySqlConnection(_odbcDefinition.ConnectionString);
                query = "";
                switch (_odbcDefinition.ExtractType)
                {
                    //we need to set the query type (table, view, SQLStatement or stored procedure)
                    case ODBCExtractionType.Table:
                    case ODBCExtractionType.View:
                        query = _odbcDefinition.ExtractionCriteria;

                        // The placeholder tokens are removed from the object name before it is
                        // wrapped. For example, "sales@DateFrom@DateTo" becomes "Select * from
                        // sales".
                        query = query.Replace("@DateFrom", "");
                        query = query.Replace("@DateTo", "");

                        query = String.Format("Select * from {0}", query);
                        _command = new MySqlCommand(query, _connection);
                        break;
                    case ODBCExtractionType.SqlStatment:
                        query = _odbcDefinition.ExtractionCriteria;
                        _command = new MySqlCommand(query, _connection);
                        break;
                    case ODBCExtractionType.StoredProc:
                        // _CreateSPCommand binds to the _connection just assigned above, so the
                        // order of these two steps matters.
                        _command = _CreateSPCommand();
                        break;
                }
                
                _connection.Open();
 
                _dataReader = _command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                throw new Exception("MySqlReader.GetDataReader : " + ex.Message);
            }
            // Reached only when the reader opened; on failure the exception skips the reset and
            // Current keeps its old value.
            _current = 0;
            return _dataReader;
        }



        /// <summary>
        /// Creates the MySqlCommand from the input parameters in the stored procedure defined.
        /// </summary>
        /// <returns></returns>
        private MySqlCommand _CreateSPCommand()
        {
            // Uses ExtractionCriteria as the procedure name exactly as stored; the bracket
            // stripping happens only in _GetFieldNamesStoredProc. The command takes whatever
            // _connection holds at call time, so callers assign it first.
            MySqlCommand result = new MySqlCommand(_odbcDefinition.ExtractionCriteria, _connection);
            result.CommandType = CommandType.StoredProcedure;


            // Each parameter gets only a name and a value, so the provider infers its type from
            // the value.
            foreach (ParameterDefinition parameterDefinition in _odbcDefinition.Parameters)
            {
                MySqlParameter mySqlParameter = new MySqlParameter();
                mySqlParameter.ParameterName = parameterDefinition.ParameterName;
                mySqlParameter.Value = parameterDefinition.ParameterValue;
                result.Parameters.Add(mySqlParameter);
            }
            return result;
        }

        /// <summary>
        /// Get a number of rows from a data source.
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public DataTable GetDataTable(string query, int numrows)
        {

            // Works in two passes over the same query. A probe reader reads one row only to learn
            // the column names, so a query that returns no rows yields a table with no columns. A
            // second reader then feeds ReadDataRecord, whose string-formatted values fill at most
            // numrows rows.
            DataRecord dataRecord = default;

            DataTable dataTable = new DataTable();
            MySqlDataReader dataReader = GetDataReader(query);

            if (dataReader.Read())
            {
                for (int i = 0; i < dataReader.FieldCount; i++)
                {
                    dataTable.Columns.Add(dataReader.GetName(i));
                }
                // Closing the probe reader also closes its connection, through CloseConnection.
                dataReader.Close();

                // Stored in the shared field so ReadDataRecord reads from it. _connection now
                // points at this reader's open connection, so ReadDataRecord does not reopen
                // anything.
                _mysqlDataReader = GetDataReader(query);
                // Stops at numrows or when ReadDataRecord returns null at the end of the data.
                for (int i = 0; i < numrows && (dataRecord = ReadDataRecord()) != null; i++) {
                    DataRow dataRow = dataTable.NewRow();
                    for (int j = 0; j < dataRecord.Values.Count; j++)
                    {
                        dataRow[j] = dataRecord.Values[j];
                    }
                    dataTable.Rows.Add(dataRow);
                }
            }

            //do NOT close the connection before doing this or we'll lose
            //the connection inside this
            dataReader.Close();
            // Closes the second reader and, with it, its connection.
            CloseReader();
            return dataTable;
        }

        /// <summary>
        /// We check the lengths of all the fields to re-size the target table to fit them all.
        /// </summary>
        /// <returns></returns>
        public List<int> GetMaxFieldLengths(out long totalRecords)
        {
            // The first row seeds one width per column: 13 for bool, 7 for int and int32, 14 for
            // int64, bigint and double, and otherwise the text length of that first value. Later
            // rows can only widen columns whose type name is not int, bool or double, using
            // trimmed lengths. Example: a varchar seeded by "ab" (2) grows to 5 when a later row
            // holds " abcde ". totalRecords counts every row read.
            totalRecords = 0;
            List<int> maxFieldLengths = new List<int>();
            MySqlDataReader dataReader = this.GetDataReader();
            try
            {
                // An empty source returns an empty list with totalRecords 0.
                if (dataReader.Read())
                {
                    totalRecords++;
                    //first we'll loop through the columns in the dataReader and setup maxFieldLengths for them.
                    //  we'll need to loop through the datareader to determine the correct lengths.
                    for (int i = 0; i < dataReader.FieldCount; i++)
                    {
                        switch (dataReader.GetDataTypeName(i).ToLower())
                        {
                            case "bool":
                                maxFieldLengths.Add(13);
                                break;
                            case "int":
                            case "int32":
                                maxFieldLengths.Add(7);
                                break;
                            case "int64":
                            case "bigint":
                            case "double":
                                maxFieldLengths.Add(14);
                                break;
                            default:
                                // The first value is not trimmed. A DBNull first value converts to
                                // an empty string and seeds a width of 0.
                                maxFieldLengths.Add(dataReader.GetValue(i).ToString().Length);
                                break;
                        }
                    }

                    //now we'll iterate through all the data and see if the lengths need adjusting
                    while (dataReader.Read())
                    {
                        totalRecords++;
                        for (int i = 0; i < dataReader.FieldCount; i++)
                        {
                            // This switch lists fewer names than the seeding switch, so int32,
                            // int64 and bigint columns are measured on later rows. They change
                            // only when a value is longer than their seed, for example more than
                            // 14 characters for bigint.
                            switch (dataReader.GetDataTypeName(i).ToLower())
                            {
                                case "int":
                                    break;
                                case "bool":
                                    break;
                                case "double":
                                    break;
                                default:
                                    int temp = dataReader.GetValue(i).ToString().Trim().Length;
                                    // Index i lines up because the seeding pass added exactly one
                                    // entry per column.
                                    if (temp > maxFieldLengths[i])
                                    {
                                        maxFieldLengths[i] = temp;
                                    }
                                    break;
                            }

                        }
                    }
                }

            }
            catch (Exception ex)
            {
                throw new Exception("MySqlReader.GetMaxFieldLengths : " + ex.Message);
            }
            finally
            {
                // The reader came from GetDataReader() with CloseConnection, so this also closes
                // the connection, even when the scan throws.
                dataReader.Close();
            }
            return maxFieldLengths;
        }

        /// <summary>
        /// Get the total number of records in the data source.
        /// </summary>
        /// <returns></returns>
        public long GetTotalRecords()
        {
            // Table and View count rows of the object after the date placeholders are removed.
            // SqlStatment wraps the statement as a derived table, so "select a from t" becomes
            // "SELECT count(*) FROM (select a from t) x". A procedure cannot be wrapped this way,
            // so its rows are read and counted. Any other type returns 0.
            long result = 0;
            string query = "";

            switch (_odbcDefinition.ExtractType)
            {
                case ODBCExtractionType.Table:
                case ODBCExtractionType.View:
                    query = "Select count(*) from " + _odbcDefinition.ExtractionCriteria.Replace("@DateFrom", "").Replace("@DateTo", "");
                    result = _GetTotalRecords(query);
                    break;
                case ODBCExtractionType.SqlStatment:
                    query = "SELECT count(*) FROM (" + _odbcDefinition.ExtractionCriteria + ") x";
                    result = _GetTotalRecords(query);
                    break;
                case ODBCExtractionType.StoredProc:
                    result = _GetTotalRecordsStoredProc();
                    break;
            }
            return result;

        }

        /// <summary>
        /// In this version we do actually have to count the number or records manually.
        /// </summary>
        /// <returns></returns>
        private long _GetTotalRecordsStoredProc()
        {

            // Runs the whole extraction through GetDataReader(), which also resets Current to 0,
            // and reads every row once just to count them.
            MySqlDataReader dataReader = GetDataReader();
            long result = 0;
            try {

                while(dataReader.Read())
                {
                    result++;
                }

            } catch (Exception ex) {
                throw new Exception("MySqlReader.GetTotalRecords problem : " + ex.Message);
            }
            finally
            {
                dataReader.Close();
            }
            return result;
        }

        /// <summary>
        /// Get total number of records in data source.
        /// </summary>
        /// <returns></returns>
        private long _GetTotalRecords(string query)
        {
            long result = 0;
            try
            {
                _connection = MySqlConnectionHelper.GetMySqlConnection(_odbcDefinition.ConnectionString);

                _connection.Open();

                MySqlCommand command = new MySqlCommand(query, _connection);
                // ExecuteScalar returns the first column of the first row, which is the count, and
                // Convert.ToInt64 turns it into a long.
                long scalarResult = Convert.ToInt64(command.ExecuteScalar());
                result = scalarResult;
            }
            catch (Exception ex)
            {

                throw new Exception("MySqlReader.GetTotalRecords : " + ex.Message);
            }
            finally
            {
                // Runs on both success and failure, so the count connection is never left open
                // after a completed call.
                _connection.Close();
            }
            return result;
        }

        /// <summary>
        /// Grabs the field names from the current reader.
        /// </summary>
        /// <returns>A List of string names</returns>
        public List<string> GetFieldNames()
        {
            // For every type except StoredProc, column names come from a one-row preview through
            // GetAsDataTable(1), so the query is actually executed. DataColumn.ToString gives the
            // column name.
            List<string> fieldNames = new List<string>();
            switch (_odbcDefinition.ExtractType)
            {
                case ODBCExtractionType.StoredProc:
                    fieldNames = _GetFieldNamesStoredProc();
                    break;
                default:
                    DataTable schemaTable = GetAsDataTable(1);
                    foreach (DataColumn dataColumn in schemaTable.Columns)
                    {
                        fieldNames.Add(dataColumn.ToString());
                    }
                    break;
            }

            return fieldNames;
        }

        private List<string> _GetFieldNamesStoredProc()
        {
            List<string> fieldNames = new List<string>();
            string spName;

            try
            {
                // Square brackets are stripped from the name before the procedure is called with
                // the definition's parameters.
                spName = _odbcDefinition.ExtractionCriteria.Replace("[", "");
                spName = spName.Replace("]", "");
                _connection = MySqlConnectionHelper.GetMySqlConnection(_odbcDefinition.ConnectionString);
                MySqlCommand cm = _CreateSPCommand();
                // Replaces the unstripped name that _CreateSPCommand put in the command.
                // CommandType stays StoredProcedure and the bound parameters remain. Example:
                // "[getOrders]" is called as "getOrders".
                cm.CommandText = spName;
                _connection.Open();
                // With SchemaOnly, GetSchemaTable describes the result columns, and the
                // "ColumnName" field of each schema row is collected.
                MySqlDataReader dataReader = cm.ExecuteReader(CommandBehavior.SchemaOnly);
                DataTable dataTable = null;

                // With SchemaOnly, the reader returns column metadata and no data rows; each row
                // of the schema table describes one result column.
                dataTable = dataReader.GetSchemaTable();
                foreach (DataRow row in dataTable.Rows)
                {
                    fieldNames.Add(row.Field<string>("ColumnName"));
                }
                _closeConnection();
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to schema table of stored procedure" + ex.Message);
            }
            return fieldNames;
        }

        /// <summary>
        /// Move to the first record in the MySQL Reader.
        /// </summary>
        /// <returns></returns>
        public DataRecord First()
        {
 
            // Always restarts from the first row and returns that record, or null when the source
            // is empty.
            _mysqlDataReader = this.GetDataReader();
            _current = 1;
            return this.ReadDataRecord(); 
        }

        /// <summary>
        /// Move to the last record in the MySQL Reader.
        /// </summary>
        /// <returns></returns>
        public DataRecord Last()
        {
            // Reads every row, keeping only the last DataRecord built. An empty source returns a
            // header-only DataRecord rather than null. Current ends equal to the number of rows.
            DataRecord dataRecord = new DataRecord(_headerRecord);

            
            //MySqlDataReader cannot go backward, so we'll go to the end and count while we're there.
            try
            {
                _current = 0;
                _mysqlDataReader = this.GetDataReader();
                while(_mysqlDataReader.Read())
                {
                    List<string> fieldValues = _GetFieldValues();
                    dataRecord = new DataRecord(_headerRecord, fieldValues);
                    _current += 1;
                }
                // Closing the reader closes its connection. The next ReadDataRecord then sees a
                // closed _connection and starts again from the first row.
                CloseReader();
            }
            catch(Exception ex)
            {
                CloseReader();
                throw new Exception("MySqlDataReader.EOF problem : " + ex.Message);
            }

            return dataRecord;
        }

        /// <summary>
        /// Read the next record from the MySQL Reader.
        /// </summary>
        /// <returns></returns>
        public DataRecord ReadDataRecord()
        {
            // Opens a reader lazily. It starts a fresh reader from the first row when no
            // connection exists yet, or when _connection is closed, which happens after Last,
            // CloseReader or a full scan. Otherwise it reads the next row from _mysqlDataReader.
            // It returns null at the end of the data and rethrows errors after closing the reader.
            bool isOutOfRange = true;
            DataRecord dataRecord = new DataRecord(_headerRecord);

            try
            {
                if (_connection == null) {
                    // A newly created connection is closed, so the State check below always opens
                    // a reader on this path; GetDataReader then replaces this connection.
                    _connection = MySqlConnectionHelper.GetMySqlConnection(_odbcDefinition.ConnectionString);
                }
                if((_connection.State == ConnectionState.Closed)) {
                    _mysqlDataReader = this.GetDataReader();
                }

                List<string> fieldValues = new List<string>();

                if (_mysqlDataReader.Read())
                {

                    fieldValues = _GetFieldValues();
                    dataRecord = new DataRecord(_headerRecord, fieldValues);
                    _current += 1;
                    isOutOfRange = false;
                }

            }
            catch (Exception ex)
            {
                CloseReader();
                throw new Exception("MySqlDataReader.EOF problem : " + ex.Message);
            }


            // Callers detect the end of the data by a null result, not by an empty record.
            return !isOutOfRange ? dataRecord : null;
        }

        public UnicodeFieldResult UnicodeDataExists()
        {
            // Scans rows from the start and stops at the first value with a character above 255.
            // The result names the column through GetName(i). That index is valid because
            // _GetFieldValues returns exactly one string per column.
            _mysqlDataReader = this.GetDataReader();
            
            try
            {

                while(_mysqlDataReader.Read())
                {
                    List<string> data = _GetFieldValues();
                    for(int i =0; i<data.Count; i++)
                    {
                        if (ContainsUnicodeCharacter(data[i]))
                        {

                            return new UnicodeFieldResult(true, "", _mysqlDataReader.GetName(i));
                        }
                    }
                }
                return new UnicodeFieldResult (false);
            }
            finally
            {
                // Runs on the early return too, closing the reader and, through CloseConnection,
                // its connection.
                _mysqlDataReader.Close();
            }
        }


        public void CheckForUnicodeData()
        {
            // Turns a positive scan into an exception whose message names the column where the
            // character was found.
            UnicodeFieldResult ufr = UnicodeDataExists();
            if (ufr.IsUnicode)
            {
                string message = "Unicode content found, value: " + ufr.FieldName + ".  See log file for more details.";
                throw new Exception(message);
            }
        }
        public bool ContainsUnicodeCharacter(string input)
        {
            // Characters 0 to 255 pass. For example, "café" passes because é is 233, while "Ω"
            // (937) is flagged.
            return input.Any(c => c > 255);
        }

        public bool CheckSQLDataTypes(ref string errormsg)
        {
            // Only the first row is inspected. A column whose first value is DBNull, or whose type
            // name lowercases to blob or binary, is appended to errormsg and makes the result
            // false. errormsg is overwritten first with a sentence naming the extraction source.
            // An empty source returns true with only that sentence.
            bool result = true;
            if (_odbcDefinition.ExtractType == ODBCExtractionType.SqlStatment)
            {
                errormsg = "The current extraction settings are set to use a select statement";
            }
            else
            {
                errormsg = String.Format("The current extraction settings are set to use the object, \"{0}\"", _odbcDefinition.ExtractionCriteria);
            }
            _mysqlDataReader = this.GetDataReader();
            // Placeholders: {0} type name, {1} column name, {2} reason. A BLOB column named photo
            // adds "column photo of type BLOB which cannot be imported".
            string debugmsg = "\r\nFound the following issue with the field list: column {1} of type {0} {2}";
            if (_mysqlDataReader.Read())
            {
                for (int i = 0; i < _mysqlDataReader.FieldCount; i++) {
                    string fieldType = _mysqlDataReader.GetDataTypeName(i);
                    // This compares the runtime type with DBNull, so a NULL in the first row marks
                    // the column even when its type is importable.
                    if (_mysqlDataReader.GetValue(i).GetType() == Type.GetType("System.DBNull"))
                    {
                        errormsg += String.Format(debugmsg, _mysqlDataReader.GetDataTypeName(i), _mysqlDataReader.GetName(i), "which cannot be imported");
                        result = false;
                    }
                    else {
                        switch (fieldType.ToLower())
                        {
                            case "blob":
                            case "binary":
                                errormsg += String.Format(debugmsg, _mysqlDataReader.GetDataTypeName(i), _mysqlDataReader.GetName(i), "which cannot be imported");
                                result = false;
                                break;
                        }
                    }
                }
            }
            CloseReader();
            return result;

        }

        /// <summary>
        /// Get the field values of the current record as strings.
        /// </summary>
        /// <returns></returns>
        private List<string> _GetFieldValues()
        {
            // Returns one string per column for the current row. date, datetime and timestamp are
            // formatted as yyyy-MM-dd, yyyy-MM-dd HH:mm:ss and yyyy-MM-dd HH:mm:ss.fff. varchar
            // gives its text. longblob always gives the marker "[BLOB]". Other types give their
            // ToString text.
            List<string> result = new List<string>();
            for (int i = 0; i < _mysqlDataReader.FieldCount; i++)
            {
                bool isEmpty = true;
                switch (_mysqlDataReader.GetDataTypeName(i).ToLower())
                {
                    case "date":
                        // DBNull converts to an empty string, so a NULL date, datetime, timestamp
                        // or varchar fails this test and ends up as "" through isEmpty.
                        if (_mysqlDataReader.GetValue(i) != null && _mysqlDataReader.GetValue(i).ToString() != "")
                        {
                            result.Add(String.Format("{0:yyyy-MM-dd}", (object)_mysqlDataReader.GetDateTime(i)));
                            isEmpty = false;
                        }
                        break;
                    case "datetime":
                        if (_mysqlDataReader.GetValue(i) != null && _mysqlDataReader.GetValue(i).ToString() != "")
                        {
                            result.Add(String.Format("{0:yyyy-MM-dd HH:mm:ss}", (object)_mysqlDataReader.GetDateTime(i)));
                            isEmpty = false;
                        }
                        break;
                    case "timestamp":
                        if (_mysqlDataReader.GetValue(i) != null && _mysqlDataReader.GetValue(i).ToString() != "")
                        {
                            result.Add(String.Format("{0:yyyy-MM-dd HH:mm:ss.fff}", (object)_mysqlDataReader.GetDateTime(i)));
                            isEmpty = false;
                        }
                        break;
                    case "varchar":
                        if (_mysqlDataReader.GetValue(i) != null && _mysqlDataReader.GetValue(i).ToString() != "")
                        {
                            result.Add(_mysqlDataReader.GetValue(i).ToString());
                            isEmpty = false;
                        }
                        break;
                    case "longblob":
                        result.Add("[BLOB]");
                        isEmpty = false;
                        break;
                    case "null":
                        result.Add("NULL");
                        isEmpty = false;
                        break;
                    default:
                        // In this branch a NULL becomes the text "NULL", unlike the "" produced
                        // for NULLs in the named cases above.
                        if (_mysqlDataReader.GetValue(i).GetType() == Type.GetType("System.DBNull"))
                        {
                            result.Add("NULL");
                        }
                        else
                        {
                            result.Add(_mysqlDataReader.GetValue(i).ToString());
                        }
                        isEmpty = false;
                        break;
                }

                // Keeps exactly one entry per column, so positions line up with GetName(i), the
                // header and maxFieldLengths-style indexes.
                if (isEmpty)
                {
                    result.Add("");
                }
            }
            return result;
        }


        /// <summary>
        /// Return the DataRecord at the given record number.
        /// </summary>
        /// <param name="recordNumber"></param>
        /// <returns></returns>
        public DataRecord ReadRecordNumber(long recordNumber)
        {
            // Restarts from the first row and calls Read recordNumber times, then takes values
            // from the row where it stopped. So 1 returns the first row and 3 returns the third.
            // Current becomes recordNumber, and since the reader stays open, a following
            // ReadDataRecord continues with the next row.
            DataRecord dataRecord = new DataRecord(_headerRecord);
            try
            {
                // Releases any previous reader and its connection before starting again from the
                // top.
                CloseReader();
                _mysqlDataReader = this.GetDataReader();
                for (int i = 0; i < recordNumber; i++)
                {

                    _mysqlDataReader.Read();
                }
                List<string> fieldValues = _GetFieldValues();
                dataRecord = new DataRecord(_headerRecord, fieldValues);
                _current = recordNumber;
            }
            catch (Exception ex)
            {
                CloseReader();
                throw new Exception("MySqlDataReader problem : " + ex.Message);
            }
            return dataRecord;
        }

        public void CloseReader()
        {
            // The null and IsClosed checks let this be called any number of times; for readers
            // opened with CloseConnection it also closes their connection.
            if (_mysqlDataReader != null)
            {
                if (!_mysqlDataReader.IsClosed)
                {
                    _mysqlDataReader.Close();
                }
            }
        }

        private void _closeConnection()
        {

            // Only an Open connection is closed; closed or disposed ones are left as they are.
            if (_connection.State == ConnectionState.Open)
            {
                _connection.Close();
            }
        }

        /// <summary>
        /// Wrapper for returning object names from different database systems.
        /// </summary>
        /// <returns></returns>
        public List<string> GetObjectNames(ODBCExtractionType objectType)
        {
            List<string> result = new List<string>();

            // Table lists every table in every schema from information_schema.tables. StoredProc
            // runs SHOW PROCEDURE STATUS for DatabaseName. The View case selects rows of
            // DatabaseName whose table_type is 'BASE TABLE'. DatabaseName is passed through
            // MySqlHelper.EscapeString before being placed in the quoted literal.
            _connection = MySqlConnectionHelper.GetMySqlConnection(_odbcDefinition.ConnectionString);
            MySqlCommand cmd = _connection.CreateCommand();

            switch (objectType)
            {
                case ODBCExtractionType.Table:
                    cmd.CommandText = "SELECT * FROM information_schema.tables ORDER BY table_schema,table_name;";
                    break;
                case ODBCExtractionType.StoredProc:
                    cmd.CommandText = "SHOW PROCEDURE STATUS WHERE Db = '" + MySqlHelper.EscapeString(_odbcDefinition.DatabaseName) + "'";
                    break;
                case ODBCExtractionType.View:
                    cmd.CommandText = "SELECT * FROM information_schema.tables  where table_type = 'BASE TABLE' and table_schema = '" + MySqlHelper.EscapeString(_odbcDefinition.DatabaseName) + "'";
                    break;
            }

            _connection.Open();
            MySqlDataReader rdr = cmd.ExecuteReader();
            while (rdr.Read())
            {
                switch (objectType)
                {
                    case ODBCExtractionType.Table:
                    case ODBCExtractionType.View:
                        // Takes the name column of each row.
                        result.Add(rdr["TABLE_NAME"].ToString());
                        break;
                    case ODBCExtractionType.StoredProc:
                        // SHOW PROCEDURE STATUS returns each procedure's name in its Name column.
                        result.Add(rdr["Name"].ToString());
                        break;
                }
            }
            _closeConnection();
            return result;
        }

        /// <summary>
        /// Get a list of parameters.
        /// </summary>
        /// <returns></returns>
        public List<MySqlParameter> GetParameters()
        {
            // Lists the input slots of the procedure named by ExtractionCriteria, in declared
            // order, matched on SPECIFIC_NAME through the bound @name parameter. Each result has a
            // name and a mapped type but no value. The name is used as stored, brackets included.
            _connection = MySqlConnectionHelper.GetMySqlConnection(_odbcDefinition.ConnectionString);
            _connection.Open();

            MySqlCommand cmd = _connection.CreateCommand();
            cmd.CommandText = "SELECT PARAMETER_NAME, DATA_TYPE FROM information_schema.parameters WHERE ROUTINE_TYPE = 'PROCEDURE' AND SPECIFIC_NAME = @name ORDER BY ORDINAL_POSITION";
            cmd.Parameters.AddWithValue("@name", _odbcDefinition.ExtractionCriteria);

            List<MySqlParameter> result = new List<MySqlParameter>();
            MySqlDataReader rdr = cmd.ExecuteReader();
            while (rdr.Read())
            {
                // Type names that GetMySqlDbType does not recognize become VarChar.
                MySqlDbType type = GetMySqlDbType(rdr["DATA_TYPE"].ToString());
                MySqlParameter newItem = new MySqlParameter(rdr["PARAMETER_NAME"].ToString(), type);
                result.Add(newItem);
            }

            _closeConnection();

            return result;

        }

        /// <summary>
        /// Convert a datatype string to a data type easily recognizable in code.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public MySqlDbType GetMySqlDbType(string type)
        {
            // Matching is case-insensitive. tinyint maps to Int16, and any unlisted name, such as
            // "decimal", falls back to VarChar.
            switch (type.ToLower())
            {
                case "int":
                    return MySqlDbType.Int32;
                case "smallint":
                    return MySqlDbType.Int16;
                case "tinyint":
                    return MySqlDbType.Int16;
                case "varchar":
                    return MySqlDbType.VarChar;
                case "text":
                    return MySqlDbType.Text;
                case "datetime":
                    return MySqlDbType.DateTime;
                case "float":
                    return MySqlDbType.Float;
                case "enum":
                    return MySqlDbType.Enum;
                default:
                    return MySqlDbType.VarChar;
            }
        }

        public void TestConnection()
        {
            // Passes when the connection opens and the query executes; failures propagate
            // unwrapped to the caller. The loop reads at most one row.
            _connection = MySqlConnectionHelper.GetMySqlConnection(_odbcDefinition.ConnectionString);
            MySqlCommand cmd = _connection.CreateCommand();
            cmd.CommandText = "SELECT * FROM information_schema.tables ORDER BY table_schema,table_name;";

            _connection.Open();
            MySqlDataReader rdr = cmd.ExecuteReader();
            while (rdr.Read())
            {
                //nothing to do here as the connection is open we've passed this test.
                break;
            }
            _closeConnection();
        }


    }
}
