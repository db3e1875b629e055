/*
 * Reads data from a SQL Server source described by an ODBCDefinition, using SqlDB to resolve the
 * connection string, the extraction type (table, view, SQL statement or stored procedure), the SQL
 * text and the procedure parameters. The class builds preview DataTables, steps through rows as
 * DataRecord objects, counts records, measures maximum field widths, lists field names and
 * inspects column types for Unicode or binary data. Two fields carry shared state. sqlCon holds
 * whichever connection was opened last, and recReader is the cursor used by First, ReadDataRecord,
 * Last and ReadRecordNumber. Most methods overwrite one or both of these fields, so interleaving
 * calls discards any current read position. Failures are rethrown as plain Exceptions that keep
 * only the inner message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using SydaVan.SwiftBase.DataDefinitions.Inputs;
using SydaVan.SwiftBase.DataDefinitions.ODBC;
using SydaVan.SwiftBase.Readers.KBCSV;
using SydaVan.SwiftBase.Common;
using SydaVan.SwiftBase.Readers.Exceptions;

namespace SydaVan.SwiftBase.Readers
{
    public class SqlReader
        {
            private long recordcount = 0;
            private ODBCDefinition odbcDefinition = null;
            private SqlDataReader recReader = null;
            private SqlConnection sqlCon = null;
            private HeaderRecord headerRecord = null;
            /// <summary>
            /// Current is the one-based number of the last record returned. It is reset to 0 by
            /// every parameterless GetDataReader call, including the ones made inside GetDataTable,
            /// GetMaxFieldLengths and the stored-procedure count. Setting it changes only the
            /// counter and never moves the reader.
            /// </summary>
            public long Current { get => recordcount;
                set => recordcount = value; }
            private bool checkforunicode = true;
            /// <summary>
            /// Write-only switch for CheckForUnicodeData. It defaults to true, and setting it to
            /// false turns that check into a no-op.
            /// </summary>
            public bool CheckForUnicode { set { checkforunicode = value; } }
            #region Constructors
            public SqlReader(ODBCDefinition odbcDefinition, KBCSV.HeaderRecord headerRecord)
            {
                this.odbcDefinition = odbcDefinition;
                this.headerRecord = headerRecord;
            }
            /// <summary>
            /// With this constructor headerRecord stays null, so every DataRecord built by the read
            /// methods receives a null header.
            /// </summary>
            public SqlReader(ODBCDefinition odbcDefinition)
            {
                this.odbcDefinition = odbcDefinition;
            }
            #endregion
            #region DataTable Methods
            /// <summary>
            /// DataAdapter.Fill creates typed columns from the result schema even when no rows come
            /// back. That is why GetAsDataTable uses this method as its fallback for empty sources.
            /// It returns every row, with no row limit.
            /// </summary>
            private DataTable GetDataTableFromDB(string headerQuery)
            {
                DataTable dataTable = new DataTable();
                // sqlConn and sqlCon refer to the same connection, and the using block disposes
                // it. The CloseConncetion call afterwards therefore finds it Closed and does
                // nothing. The field keeps the disposed connection, and ReadDataRecord treats its
                // Closed state as a reason to reopen.
                using (SqlConnection sqlConn = sqlCon = new SqlConnection(SqlDB.GetConnection(odbcDefinition)))
                {
                    try
                    {
                        sqlCon.Open();
                        using (SqlDataAdapter SQLAdapt1 = new SqlDataAdapter(headerQuery, sqlCon))
                        {
                            SQLAdapt1.Fill(dataTable);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(string.Format("Error getting Table headers from Sql Database:{0}", ex.Message));
                    }
                }
                CloseConncetion();
                return dataTable;
            }

            /// <summary>
            /// Stored-procedure counterpart of GetDataTableFromDB. It fills a typed table from the
            /// full procedure result.
            /// </summary>
            private DataTable GetAsDataTableFromDatabase()
            {
                DataTable dataTable = new DataTable();
                // This connection is kept in the field and is closed once Fill has run.
                sqlCon = new SqlConnection(SqlDB.GetConnection(odbcDefinition));
                try
                {
                    // GetSQLCommand binds to whatever sqlCon holds, so the field must be assigned
                    // before this call.
                    SqlCommand getcommand = GetSQLCommand();
                    sqlCon.Open();
                    using (SqlDataAdapter SQLAdapt1 = new SqlDataAdapter(getcommand))
                    {
                        SQLAdapt1.Fill(dataTable);
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format("Error getting database as a Data table:{0}", ex.Message));
                }
                finally
                {
                    CloseConncetion();
                }
                return dataTable;
            }
            /// <summary>
            /// Builds a preview of at most numrows rows. The columns are string-typed when they
            /// come from GetDataTable. With an unrecognised extraction type both switches match
            /// nothing and an empty table is returned.
            /// </summary>
            public DataTable GetAsDataTable(int numrows)
            {
                DataTable dataTable = new DataTable();
                string SQLext = "";
                switch (SqlDB.GetExtractionType(odbcDefinition))
                {
                    case ODBCExtractionType.Table:
                    case ODBCExtractionType.View:
                        SQLext = string.Format("Select * from {0}", SqlDB.GetSQL(odbcDefinition));
                        dataTable = GetDataTable(SQLext, numrows);
                        break;
                    case ODBCExtractionType.SqlStatment:
                        dataTable = GetDataTable(SqlDB.GetSQL(odbcDefinition), numrows);
                        break;
                    case ODBCExtractionType.StoredProc:
                        dataTable = GetStoredProcTable(numrows);
                        break;
                }
                // A source with no rows gives GetDataTable no column names, because it learns them
                // only from a successful first Read. Example: an empty table yields zero columns
                // and zero rows here, and the fallback Fill then returns its typed columns with
                // zero rows.
                if (dataTable.Columns.Count == 0 && dataTable.Rows.Count == 0)
                {
                    switch (SqlDB.GetExtractionType(odbcDefinition))
                    {
                        case ODBCExtractionType.Table:
                        case ODBCExtractionType.View:
                            // SQLext was set by the first switch for Table and View, so the same
                            // SELECT is reused.
                            dataTable = GetDataTableFromDB(SQLext);
                            break;
                        case ODBCExtractionType.SqlStatment:
                            dataTable = GetDataTableFromDB(SqlDB.GetSQL(odbcDefinition));
                            break;
                        case ODBCExtractionType.StoredProc:
                            dataTable = GetAsDataTableFromDatabase();
                            break;
                    }

                }
                return dataTable;
            }
            #endregion
            #region Load Data
            /// <summary>
            /// Reads the procedure result directly, so the columns are known from FieldCount even
            /// when the procedure returns no rows. This means the GetAsDataTable fallback runs only
            /// when there are also no columns.
            /// </summary>
            private DataTable GetStoredProcTable(int numrows)
            {
                int count = 0;
                DataTable returnTable = new DataTable();
                try
                {
                    sqlCon = new SqlConnection(SqlDB.GetConnection(odbcDefinition));
                    SqlCommand outputCommand = GetSQLCommand();
                    sqlCon.Open();
                    var dataReader = outputCommand.ExecuteReader();
                    for (int i = 0; i < dataReader.FieldCount; i++)
                    {
                        returnTable.Columns.Add(dataReader.GetName(i));
                    }
                    // The limit is tested before Read, so no row beyond numrows is consumed. With
                    // numrows 0 the table gets its columns and no rows.
                    while (count < numrows && dataReader.Read())
                    {
                        var row = returnTable.NewRow();
                        for (int i = 0; i < dataReader.FieldCount; i++)
                        {
                            row[i] = dataReader.GetValue(i);
                        }
                        returnTable.Rows.Add(row);
                        count++;
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format("Error getting data from Stored proc {0}, Error:{1}", SqlDB.GetSQL(odbcDefinition), ex.Message));
                }
                finally
                {
                    // The shared recReader is closed here, and closing the connection also
                    // releases the local dataReader.
                    CloseReader();
                    // The null-conditional covers a failure inside the SqlConnection constructor,
                    // where sqlCon was never reassigned to a new object.
                    sqlCon?.Close();
                }
                return returnTable;
            }
            /// <summary>
            /// Runs an arbitrary query on a fresh connection stored in sqlCon. The reader is opened
            /// without CommandBehavior.CloseConnection, so closing the reader leaves the connection
            /// open and the caller must also close sqlCon.
            /// </summary>
            public SqlDataReader GetDataReader(string sqlQuery)
            {
                SqlDataReader sqlDataReader = default(SqlDataReader);
                try
                {
                    sqlCon = new SqlConnection(SqlDB.GetConnection(odbcDefinition));
                    SqlCommand topSql = new SqlCommand(sqlQuery, sqlCon);
                    sqlCon.Open();
                    sqlDataReader = topSql.ExecuteReader();
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format("Error getting Sql Data Reader from SQL,Error:{0}", ex.Message));
                }
                return sqlDataReader;
            }
            /// <summary>
            /// Opens the source query for the configured extraction type on a new connection,
            /// stored in sqlCon. The reader uses CommandBehavior.CloseConnection, so closing the
            /// returned reader also closes that connection.
            /// </summary>
            public SqlDataReader GetDataReader()
            {
                // Stays an unconfigured command if the extraction type matches no case.
                // ExecuteReader then fails for lack of a connection and the error is wrapped.
                SqlCommand sqlCmd = new SqlCommand();
                SqlDataReader sqlDataReader = default(SqlDataReader);
                try
                {
                    sqlCon = new SqlConnection(SqlDB.GetConnection(odbcDefinition));
                    string SQLext = "";
                    switch (SqlDB.GetExtractionType(odbcDefinition))
                    {
                        case ODBCExtractionType.Table:
                        case ODBCExtractionType.View:
                            {
                                SQLext = string.Format("Select * from {0}", SqlDB.GetSQL(odbcDefinition));
                                sqlCmd = new SqlCommand(SQLext, sqlCon);
                                break;
                            }
                        case ODBCExtractionType.SqlStatment:
                            {
                                SQLext = SqlDB.GetSQL(odbcDefinition);
                                sqlCmd = new SqlCommand(SQLext, sqlCon);
                                break;
                            }
                        case ODBCExtractionType.StoredProc:
                            {
                                // GetSQLCommand picks up the sqlCon assigned just above.
                                sqlCmd = GetSQLCommand();
                                break;
                            }
                    }
                    sqlCon.Open();
                    sqlDataReader = sqlCmd.ExecuteReader(CommandBehavior.CloseConnection);
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format("Error getting Sql Data Reader:{0}", ex.Message));
                }
                // Reset here rather than in callers, so every fresh cursor starts counting from
                // zero.
                recordcount = 0;
                return sqlDataReader;
            }
            /// <summary>
            /// Builds a StoredProcedure command on the current sqlCon, with one parameter per
            /// definition in the order SqlDB returns them. Only name and value are set, so
            /// SqlClient infers each parameter type from the value.
            /// </summary>
            private SqlCommand GetSQLCommand()
            {
            SqlCommand sqlCmd = new SqlCommand(SqlDB.GetSQL(odbcDefinition), sqlCon)
            {
                CommandType = CommandType.StoredProcedure
            };
                foreach (ParameterDefinition parameter in SqlDB.GetParameterDefinitions(odbcDefinition))
                {
                    SqlParameter InputParm = new SqlParameter();
                InputParm.ParameterName = parameter.ParameterName;
                InputParm.Value = SqlDB.GetParameterValue(parameter);
                sqlCmd.Parameters.Add(InputParm);
                }
                return sqlCmd;
            }
            /// <summary>
            /// Builds a string-column table from up to numrows records of the source query that
            /// GetDataReader() opens. The query argument does not take part in this.
            /// </summary>
            public DataTable GetDataTable(string query, int numrows)
            {
                DataRecord recData = null;
                DataTable dataTable = new DataTable();
                SqlDataReader sqlDR = GetDataReader();
                // This probe reader only supplies the column names. An empty source leaves the
                // table with no columns, which GetAsDataTable then treats as the signal to fall
                // back.
                if (sqlDR.Read())
                {
                    for (int i = 0; i < sqlDR.FieldCount; i++)
                    {
                        dataTable.Columns.Add(sqlDR.GetName(i));
                    }
                    // The probe has already consumed the first row, so a second reader is opened
                    // to start again from row one. It goes into recReader because ReadDataRecord
                    // reads from that field.
                    sqlDR.Close();
                    recReader = GetDataReader();
                    // ReadDataRecord returns null at the end of data, which ends the loop early.
                    // Example: numrows 5 over 3 rows adds 3 rows and leaves Current at 3.
                    for (int j = 0; j < numrows && (recData = ReadDataRecord()) != null;)
                    {
                        var r = dataTable.NewRow();
                        for (int i = 0; i < recData.Values.Count; i++)
                        {
                            // Values are the strings produced by GetDataRow, so dates,
                            // placeholders and NULLs arrive already converted.
                            r[i] = recData[i];
                        }
                        dataTable.Rows.Add(r);
                        j++;
                    }
                }
                sqlDR.Close();
                // Closing recReader also closes its connection, because it was opened with
                // CloseConnection.
                CloseReader();
                return dataTable;
            }
            /// <summary>
            /// Returns one width per column and counts all rows into totalRecords. An empty source
            /// gives an empty list and 0.
            /// </summary>
            public List<int> GetMaxFieldLengths(out long totalRecords)
            {
                totalRecords = 0L;
                var MaxFieldLengths = new List<int>();
                SqlDataReader reader = GetDataReader();
                try
                {
                    if (reader.Read())
                    {
                        // checked makes a count overflow raise an OverflowException, which is then
                        // wrapped below.
                        totalRecords = checked(totalRecords + 1L);
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            var fieldtype = reader.GetDataTypeName(i).Normalize();
                            switch (fieldtype)
                            {
                                // These seven type names get fixed widths taken from the first row
                                // only, whatever their content.
                                case "datatype_1":
                                case "datatype_2":
                                case "datatype_3":
                                    MaxFieldLengths.Add(13);
                                    break;
                                case "datatype_4":
                                    MaxFieldLengths.Add(7);
                                    break;
                                case "datatype_5":
                                case "datatype_6":
                                case "datatype_7":
                                    MaxFieldLengths.Add(14);
                                    break;
                                default:
                                    // The first row seeds the width with the untrimmed text
                                    // length. A NULL converts to an empty string, giving 0.
                                    MaxFieldLengths.Add(Convert.ToString(reader.GetValue(i)).Length);
                                    break;
                            }

                        }
                    }
                    // Continues on the same reader, which is already past the first row.
                    while (reader.Read())
                    {
                        totalRecords = checked(totalRecords + 1L);
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            var fieldtype = reader.GetDataTypeName(i).Normalize();
                            switch (fieldtype)
                            {
                                case "datatype_1":
                                case "datatype_2":
                                case "datatype_3":
                                case "datatype_4":
                                case "datatype_5":
                                case "datatype_6":
                                case "datatype_7":
                                    // Inside the for loop, continue moves on to the next column,
                                    // so fixed-width columns are never widened.
                                    continue;
                                default:
                                    {
                                        int len;
                                        // Later rows compare trimmed lengths against the seed.
                                        // Example: a first value "ab  " seeds 4, and a later "abc"
                                        // trims to 3, which does not replace it.
                                        if ((len = Convert.ToString(reader.GetValue(i)).Trim().Length) > MaxFieldLengths[i])
                                        {
                                            MaxFieldLengths[i] = len;
                                        }
                                        break;
                                    }
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format("Error gettting max field lengths:{0}", ex.Message));
                }
                finally
                {
                    // Closing the reader also closes its connection through
                    // CommandBehavior.CloseConnection.
                    reader.Close();
                }
                return MaxFieldLengths;
            }
            /// <summary>
            /// Chooses how to count for the extraction type. An unrecognised type returns 0.
            /// </summary>
            public long GetTotalRecords()
            {
                long result = 0;
                string total_query = "";
                switch (SqlDB.GetExtractionType(odbcDefinition))
                {
                    case ODBCExtractionType.Table:
                    case ODBCExtractionType.View:
                        total_query = string.Format("Select count(*) from {0}", SqlDB.GetSQL(odbcDefinition));
                        result = GetTotalRecords(total_query);
                        break;
                    case ODBCExtractionType.SqlStatment:
                        // SQL Server requires an alias on a derived table, which is why the
                        // statement is wrapped as SourceQuery.
                        total_query = string.Format("Select count(*) from ({0}) AS SourceQuery", SqlDB.GetSQL(odbcDefinition));
                        result = GetTotalRecords(total_query);
                        break;
                    case ODBCExtractionType.StoredProc:
                        // Procedures cannot be wrapped in count(*), so they are executed and read
                        // through.
                        result = GetStoredProcRecordCount();
                        break;
                }
                return result;
            }
            /// <summary>
            /// Counts by reading every row. The GetDataReader call also resets Current to 0.
            /// </summary>
            private long GetStoredProcRecordCount()
            {
                SqlDataReader SQLReader = GetDataReader();
                long reccount = 0;
                try
                {
                    while (SQLReader.Read())
                    {
                        reccount = checked(reccount + 1L);
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format("Error getting record count:{0}", ex.Message));
                }
                finally
                {
                    SQLReader.Close();
                }
                return reccount;
            }
            private long GetTotalRecords(string totalCountSql)
            {
                long result = 0L;
                try
                {
                    sqlCon = new SqlConnection(SqlDB.GetConnection(odbcDefinition));
                    sqlCon.Open();
                    SqlCommand rcCommand = new SqlCommand(totalCountSql, sqlCon);
                    // count(*) returns an int in SQL Server, so the boxed result is unboxed as int
                    // before it widens to long.
                    int reccount = (int)rcCommand.ExecuteScalar();
                    result = reccount;
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format("Error getting total records:{0}", ex.Message));
                }
                finally
                {
                    sqlCon.Close();
                }
                return result;
            }
            /// <summary>
            /// For Table and View the names come from the catalog, so an empty table still yields
            /// its columns. Other types take the column names of a one-row preview.
            /// </summary>
            public List<string> GetFieldNames()
            {
                var fieldNames = new List<string>();
                switch (SqlDB.GetExtractionType(odbcDefinition))
                {
                    case ODBCExtractionType.Table:
                    case ODBCExtractionType.View:
                        fieldNames = GetTableFieldNames();
                        break;
                    default:
                        {
                            // Through GetAsDataTable, an empty result falls back to a
                            // schema-bearing Fill, so names are still found.
                            DataTable outTable = GetAsDataTable(1);
                            foreach (DataColumn column in outTable.Columns)
                            {
                                fieldNames.Add(column.ColumnName);
                            }
                            break;
                        }
                }
                return fieldNames;
            }
            private List<string> GetTableFieldNames()
            {
                var fieldNames = new List<string>();
                SqlDataReader SQLReader;
                try
                {
                    // Single quotes in the table name are doubled so the name stays one string
                    // literal. Example: a'b becomes 'a''b'. A null SQL becomes an empty name and
                    // returns no rows.
                    SQLReader = GetDataReader(string.Format("SELECT COLUMN_NAME FROM information_schema.columns WHERE table_Name = '{0}' ORDER BY ordinal_position", (SqlDB.GetSQL(odbcDefinition) ?? "").Replace("'", "''")));
                    while (SQLReader.Read())
                    {
                        fieldNames.Add(Convert.ToString(SQLReader.GetValue(0)));
                    }
                    // CloseReader acts on the recReader field, not on SQLReader. The local reader
                    // ends when CloseConncetion closes the connection it runs on.
                    CloseReader();
                    CloseConncetion();
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format("Error getting field names for sql db:{0}", ex.Message));
                }
                return fieldNames;
            }
            /// <summary>
            /// Starts a fresh cursor and returns the first record, or null if the source has no
            /// rows.
            /// </summary>
            public DataRecord First()
            {
                // Replaces any cursor in use, so an earlier read position is lost.
                recReader = GetDataReader();
                // The counter is set to 0 before the read, so Current points to the first record
                // once ReadDataRecord adds one.
                recordcount = 0L;
                return ReadDataRecord();
            }
            /// <summary>
            /// Reads the whole source and returns the last row. Afterwards Current equals the row
            /// count.
            /// </summary>
            public DataRecord Last()
            {
                // An empty source returns this header-only record rather than null, unlike
                // ReadDataRecord.
                DataRecord returnObj = new DataRecord(headerRecord);
                try
                {
                    recordcount = 0L;
                    recReader = GetDataReader();
                    while (recReader.Read())
                    {
                        var strData = GetDataRow();
                        returnObj = new DataRecord(headerRecord, strData);
                        checked
                        {
                            recordcount += 1L;
                        }
                    }
                    // The reader is closed after reading, so a following ReadDataRecord reopens
                    // from the first row and Current restarts from 0.
                    CloseReader();
                }
                catch (Exception ex)
                {
                    CloseReader();
                    throw new Exception(string.Format("Error reading last row:{0}", ex.Message));
                }
                return returnObj;
            }
            /// <summary>
            /// Returns the next record from recReader and increments Current, or returns null at
            /// the end of data. It reads the state of sqlCon and recReader, so a cursor-opening
            /// method must have run first.
            /// </summary>
            public DataRecord ReadDataRecord()
            {
                bool freturn = true;
                DataRecord returnObj = new DataRecord(headerRecord);
                try
                {
                    // A closed connection or reader triggers a reopen through GetDataReader. That
                    // restarts at the first row and resets Current to 0.
                    if (sqlCon.State == ConnectionState.Closed || recReader.IsClosed)
                    {
                        recReader = GetDataReader();
                    }
                    var strData = new List<string>();
                    if (recReader.Read())
                    {
                        strData = GetDataRow();
                        returnObj = new DataRecord(headerRecord, strData);
                        checked
                        {
                            recordcount += 1L;
                        }
                        freturn = false;
                    }
                }
                catch (Exception ex)
                {
                    CloseReader();
                    throw new Exception(string.Format("Error reading Data row:{0}", ex.Message));
                }
                if (!freturn)
                {
                    return returnObj;
                }
                // At end of data the reader stays open, so later calls keep returning null until
                // something reopens it.
                return null;
            }
            /// <summary>
            /// Inspects only the column schema, without reading any row, so it works on an empty
            /// source too.
            /// </summary>
            public UnicodeFieldResult UnicodeDataExists()
            {
                recReader = GetDataReader();
                try
                {
                    for (int i = 0; i < recReader.FieldCount; i++)
                    {
                        string datatype = recReader.GetDataTypeName(i);
                        var fieldtype = datatype.Normalize();
                        switch (fieldtype)
                        {
                            // These are the SQL Server Unicode character types.
                            case "nvarchar":
                            case "nchar":
                            case "ntext":
                                {
                                    // Only the first Unicode column found is reported.
                                    return new UnicodeFieldResult(true, datatype, recReader.GetName(i));
                                }
                        }
                    }
                    return new UnicodeFieldResult(false);
                }
                finally
                {
                    // The reader was opened with CloseConnection, so this also closes its
                    // connection.
                    recReader.Close();
                }
            }
            public void CheckForUnicodeData()
            {
                // Does nothing when CheckForUnicode was set to false. Otherwise it throws
                // UnicodeDataException if any Unicode column exists and returns normally if none
                // does.
                if (checkforunicode)
                {
                    UnicodeFieldResult uniData = UnicodeDataExists();
                    string errMsg;
                    if (!uniData.IsUnicode)
                    {
                        return;
                    }
                    errMsg = string.Concat(new string[]
                    {
                    "Source contains Unicode format data please use Unicode/UTF8 to extract Data",
                    uniData.FieldName,
                    "Field found as data type:",
                    uniData.DataType,
                    " UTF-8 data found may result in incorrect results"
                    });
                    throw new UnicodeDataException(errMsg);
                }
            }
            /// <summary>
            /// Returns false if any column in the first row is flagged. The details are appended to
            /// errormsg, whose incoming value is always replaced by a header line.
            /// </summary>
            public bool CheckSQLDataTypes(ref string errormsg)
            {
                bool freturn = true;
                string FieldName;
                if (SqlDB.GetExtractionType(odbcDefinition) == ODBCExtractionType.SqlStatment)
                {
                    errormsg = "SQL Query Includes datatypes that cannot be converted or access blocked:\r\n";
                }
                else
                {
                    errormsg = string.Format("Source database Table/View : {0}, Includes access rights or non conversion datatypes:\r\n", SqlDB.GetSQL(odbcDefinition));
                }
                recReader = GetDataReader();
                FieldName = "Field Name: ";
                try
                {
                // Only the first row is inspected. An empty source returns true, leaving errormsg
                // as just the header line.
                if (recReader.Read())
                {
                for (int fc = 0; fc < recReader.FieldCount; fc++)
                {
                    var fieldtype = recReader.GetDataTypeName(fc);
                    // A NULL value comes back as DBNull rather than byte[], so a binary column
                    // whose first value is NULL is not flagged here.
                    if (recReader.GetValue(fc).GetType() == Type.GetType("System.Byte[]"))
                    {
                        errormsg = errormsg + string.Concat(FieldName, recReader.GetDataTypeName(fc), recReader.GetName(fc), "- is Binary data");
                        freturn = false;
                    }
                    else
                    {
                        string strfieldtype = fieldtype.Normalize();
                        if (strfieldtype == "System.Object" || strfieldtype == "System.Collections.Hashtable" || strfieldtype == "System.Data.SqlTypes.SqlGeography")
                        {
                            errormsg = errormsg + string.Concat(FieldName, recReader.GetDataTypeName(fc), recReader.GetName(fc), "- is Binary data");
                            freturn = false;
                        }
                        else if (strfieldtype == "System.Object")
                        {
                            errormsg = errormsg + string.Concat(FieldName, recReader.GetDataTypeName(fc), recReader.GetName(fc), "- could not determine datatype");
                            freturn = false;
                        }
                    }
                }
            }
                }
                finally
                {
                    CloseReader();
                }
            return freturn;
            }
            /// <summary>
            /// Converts the current recReader row into one string per column, in column order.
            /// recReader must be positioned on a row by a successful Read.
            /// </summary>
            private List<string> GetDataRow()
            {
            var strList = new List<string>();
            for (int attrCounter = 0; attrCounter < recReader.FieldCount; attrCounter++)
            {
                string datatype = recReader.GetDataTypeName(attrCounter);
                bool addEmpty = true;
                string strttype = datatype.Normalize();
                switch (strttype)
                {
                    case "datetime":
                        {
                            // A NULL comes back as DBNull, which Convert.ToString turns into an
                            // empty string. That case skips GetDateTime, which would throw on
                            // NULL, and leaves addEmpty set.
                            if (recReader.GetValue(attrCounter) != null && Convert.ToString(recReader.GetValue(attrCounter)) != "")
                            {
                                // F specifiers drop trailing zeros of the fraction. Example: 250
                                // milliseconds prints as .25.
                                strList.Add(string.Format("{0:MM/dd/yyyy HH:mm:ss.FFFFF}", (object)recReader.GetDateTime(attrCounter)));
                                addEmpty = false;
                            }
                            break;
                        }
                    case "datatype_8":
                        {
                            if (recReader.GetValue(attrCounter) != null && Convert.ToString(recReader.GetValue(attrCounter)) != "")
                            {
                                // The default "{0}" format uses the current culture's DateTime
                                // text, so the output differs by machine settings.
                                strList.Add(string.Format("{0}", (object)recReader.GetDateTime(attrCounter)));
                                addEmpty = false;
                            }
                            break;
                        }
                    case "datatype_9":
                        {
                            if (recReader.GetValue(attrCounter) != null && Convert.ToString(recReader.GetValue(attrCounter)) != "")
                            {
                                strList.Add(string.Format("{0}", (object)recReader.GetDateTime(attrCounter)));
                                addEmpty = false;
                            }
                            break;
                        }
                    case "datatype_10":
                        {
                            if (recReader.GetValue(attrCounter) != null && Convert.ToString(recReader.GetValue(attrCounter)) != "")
                            {
                                strList.Add(string.Format("{0}", (object)recReader.GetDateTime(attrCounter)));
                                addEmpty = false;
                            }
                            break;
                        }
                    case "datetimeoffset":
                        {
                            if (recReader.GetValue(attrCounter) != null && Convert.ToString(recReader.GetValue(attrCounter)) != "")
                            {
                                var asdate9 = recReader.GetDateTimeOffset(attrCounter);
                                // The format has no offset specifier, so the offset is not written
                                // out.
                                strList.Add(asdate9.ToString("MM/dd/yyyy HH:mm:ss.FFFFF"));
                                addEmpty = false;
                            }
                            break;
                        }
                    case "datatype_4":
                        {
                            // Columns of this type always yield an empty string, whatever their
                            // value.
                            strList.Add("");
                            addEmpty = false;
                            break;
                        }
                    case "datatype_1":
                    case "datatype_2":
                    case "datatype_3":
                        {
                            // A fixed placeholder is written instead of the column value.
                            strList.Add("Hi");
                            addEmpty = false;
                            break;
                        }
                    case "datatype_5":
                    case "datatype_6":
                    case "datatype_7":
                        {
                            strList.Add(Convert.ToString(recReader.GetValue(attrCounter)));
                            addEmpty = false;
                            break;
                        }
                    default:
                        {
                            // Byte-array values get the same placeholder as the types above. A
                            // NULL is DBNull and falls through to Convert.ToString, giving an
                            // empty string.
                            if (recReader.GetValue(attrCounter).GetType() == Type.GetType("System.Byte[]"))
                            {
                                strList.Add("Hi");
                                addEmpty = false;
                            }
                            else
                            {
                                strList.Add(Convert.ToString(recReader.GetValue(attrCounter)));
                                addEmpty = false;
                            }
                            break;
                        }
                }
                // Only a NULL or empty date value reaches this point. Adding the empty string
                // keeps exactly one entry per column, so the list lines up with the header fields.
                if (addEmpty)
                {
                    strList.Add("");
                }
            }
            var returnList = strList;
            return returnList;
        }
        /// <summary>
        /// Reopens the source and returns the record at a one-based position, then sets Current to
        /// that number. Afterwards ReadDataRecord continues from the row that follows.
        /// </summary>
        public DataRecord ReadRecordNumber(long recordNumber)
            {
                DataRecord returnObj = new DataRecord(headerRecord);
                int i = 0;
                try
                {
                    // recReader must already exist, since Close is called on it directly. A null
                    // field surfaces through the catch.
                    recReader.Close();
                    recReader = GetDataReader();
                    // Reads recordNumber times. Example: 3 leaves the reader on the third row,
                    // while 0 reads nothing, so GetDataRow has no current row and fails.
                    while (i < recordNumber)
                    {
                        i = checked(i + 1);
                        // The result of Read is not checked. If recordNumber exceeds the row
                        // count, GetDataRow finds no current row and the error is wrapped below.
                        recReader.Read();
                    }
                    var strData = GetDataRow();
                    returnObj = new DataRecord(headerRecord, strData);
                    recordcount = recordNumber;
                }
                catch (Exception ex)
                {
                    CloseReader();
                    throw new Exception(string.Format("Error reading Record number,Error{0}", ex.Message));
                }
                return returnObj;
            }
            /// <summary>
            /// Safe to call repeatedly or before any reader exists. When recReader came from
            /// GetDataReader(), closing it also closes its connection.
            /// </summary>
            public void CloseReader()
            {
                if ((recReader != null) && !recReader.IsClosed)
                {
                    recReader.Close();
                }
            }
            /// <summary>
            /// Expects sqlCon to have been assigned by an earlier call, and closes it only when it
            /// is Open.
            /// </summary>
            private void CloseConncetion()
            {
                if ((sqlCon.State == ConnectionState.Open))
                {
                    sqlCon.Close();
                }
            }
            #endregion
        }
    }
