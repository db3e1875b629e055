/*
 * Collects column names and widths, then creates a SQL Server table and inserts rows into it
 * through one reused parameterised command. The expected order is AppendField calls (or setting
 * Fields and Lengths), then WriteStart, then for each row some AppendFieldValue calls followed by
 * Write, and finally Close. WriteStart opens the connection, creates and commits the table, and
 * opens a second transaction that every Write runs in. The connection, row transaction, command
 * and parameter list are held in fields shared by these methods. A failing Write or Close releases
 * them and rethrows the error wrapped in SqlServerWriterException.
 */
using SydaVan.SwiftBase.Readers.Exceptions;
using SydaVan.SwiftBase.Readers.KBCSV;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.Linq;
using System.Runtime.Serialization;
using SydaVan.SwiftBase.DataDefinitions.Output.Enums;
using SydaVan.SwiftBase.Readers;
using SydaVan.SwiftBase.DataDefinitions.ODBC;

namespace SydaVan.SwiftBase.Writers
{
    /// <summary>
    /// Writes into a newly created SQL Server table. Each column uses the chosen Char type with its
    /// own width, and the call order is the same as SQLiteWriter.
    /// </summary>
    public class SqlServerWriter
    {
        /// <summary>
        /// Fields and Lengths are read by position in Initialise, so they must be filled before
        /// WriteStart; changing them afterwards does not alter the table already created.
        /// </summary>
        public List<string> Fields { get => this._fields; set => this._fields = value; }
        public List<int> Lengths { get => this._lengths; set => this._lengths = value; }
        public string Server { get => this._server; set => this._server = value; }
        public string DatabaseName { get => this._databaseName; }
        public string TableName { get => this._tableName; set => this._tableName = value; }
        public string UserId { get => this._userId; set => this._userId = value; }
        public string Password { get => this._password; set => this._password = value; }
        /// <summary>
        /// The text of Char is placed directly into each column type, and a name starting with N
        /// also selects NVarChar parameters.
        /// </summary>
        public SqlServerChar Char { get => _char; set => _char = value  ; }

        private List<string> _fields = new List<string>();
        private List<int> _lengths = new List<int>();
        /// <summary>
        /// Holds the values of the row being built until Write sends them.
        /// </summary>
        private readonly List<string> _currentValues = new List<string>();

        private string _server;
        private readonly string _databaseName;
        /// <summary>
        /// Used as the table name unless TableName is set before WriteStart.
        /// </summary>
        private string _tableName = "CustomerDatabase";
        private string _userId;
        private string _password;
        private SqlServerChar _char;

        /// <summary>
        /// The connection, transaction, command and parameters are created by Initialise and
        /// WriteStart, then shared by Write and Close; CloseOnError sets them back to null.
        /// </summary>
        private SqlConnection _sqlConnection;
        private List<SqlParameter> _sqlParameters;
        private string _sqlInsert;
        private SqlTransaction _sqlTransaction;
        private SqlCommand _sqlCommand;

        /// <summary>
        /// For each of this writer's fields, gives the matching header column by case-insensitive
        /// name, or -1 when it is missing. For example, fields Name and Zip against header zip,
        /// name give 1 and 0.
        /// </summary>
        public List<int> CreateMapping(HeaderRecord headerRecord)
        {
            var result = new List<int>();
            foreach (var tc in this._fields)
            {
                result.Add(headerRecord.InefficientCISearchFor(tc));
            }
            return result;
        }

        public SqlServerWriter(string databaseName)
        {
            _databaseName = databaseName;
        }

        /// <summary>
        /// Uses integrated security unless both UserId and Password are non-blank.
        /// </summary>
        public string ConnectionString()
        {
            var cs = (string.IsNullOrWhiteSpace(UserId) || string.IsNullOrWhiteSpace(Password)) ?
                $"Data Source={this.Server};Initial Catalog = {this.DatabaseName};Integrated Security = True" :
                $"Data Source={this.Server};Initial Catalog = {this.DatabaseName};User ID = {ODBCDefinition.QuoteConnectionValue(this.UserId)}; Password = {ODBCDefinition.QuoteConnectionValue(this.Password)};";
            return cs;
        }

        /// <summary>
        /// A width of 0 becomes 1, because SQL Server rejects a zero-length character type.
        /// </summary>
        private int width(int w)
        {
            int nw = w == 0 ? 1 : w;
            return nw;
        }

        /// <summary>
        /// Escapes only the closing bracket; callers add the surrounding brackets themselves.
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return name?.Replace("]", "]]");
        }

        private string fieldDefinition( string fieldName, int fieldLength)
        {
            // For example, field A]b with width 0 and a Char whose text is NVarChar gives "[A]]b]
            // NVarChar(1)".
            var result = $"[{QuoteIdentifier(fieldName)}] {Char.ToString()}({width(fieldLength)})";
            return result;
        }

        /// <summary>
        /// Lengths must hold at least as many entries as Fields, or indexing throws. The table must
        /// not exist yet.
        /// </summary>
        private void Initialise()
        {
            this._sqlConnection = new SqlConnection(ConnectionString());

            this._sqlConnection.Open();
            var fieldDefinitions = "";
            var fieldsInsert = "";
            var valuesInsert = "";
            var totalFields = this._fields.Count;
            // The first item is written without a comma and each later one is prefixed with ", ".
            // For fields A and B this gives "[A], [B]" and "@p0, @p1".
            if (totalFields > 0)
            {
                fieldDefinitions = fieldDefinition(this._fields[0], this._lengths[0]);
                fieldsInsert = $"[{QuoteIdentifier(this._fields[0])}]";
                valuesInsert = "@p0";
                for (int i = 1; i < totalFields; i++)
                {
                    fieldDefinitions = $"{fieldDefinitions}, {fieldDefinition(this._fields[i], this._lengths[i])}";
                    fieldsInsert = fieldsInsert + ", [" + QuoteIdentifier(this._fields[i]) + "]";
                    valuesInsert = valuesInsert + ", @p" + i;
                }
            }

            // Named parameters @p0, @p1 and so on line up with the field positions.
            this._sqlInsert = @"INSERT INTO [" + QuoteIdentifier(this.TableName) + "] (" + fieldsInsert + ") VALUES (" + valuesInsert + ");";

            var sqlCmd = @"CREATE TABLE [" + QuoteIdentifier(this.TableName) + "] (" + fieldDefinitions + ");";
            // The table is created and committed in its own transaction before the row transaction
            // begins, so it remains even when the rows are never committed.
            using (SqlTransaction transaction = this._sqlConnection.BeginTransaction())
            {
                using (var command = new SqlCommand(sqlCmd, this._sqlConnection, transaction))
                {
                    command.ExecuteNonQuery();
                }
                transaction.Commit();
            }

            // Unicode column types named by Char get NVarChar parameters; the others are sent as VarChar.
            var parameterType = Char.ToString().StartsWith("N", StringComparison.OrdinalIgnoreCase) ? SqlDbType.NVarChar : SqlDbType.VarChar;
            // One parameter is created per field, and the same objects are reused for every row.
            this._sqlParameters = this._fields.Select((f, i) => new SqlParameter("@p" + i, parameterType)).ToList();

            return;
        }

        public void AppendFieldValue(string v)
        {
            this._currentValues.Add(v);
        }


        public void WriteStart()
        {
            this.Initialise();

            foreach (var s in this._sqlParameters)
            {
                // Gives every parameter a value before the first row is written.
                s.Value = "";
            }

            this._sqlTransaction = this._sqlConnection.BeginTransaction();
            // Binds the command to the open transaction; SqlClient requires this once a
            // transaction is active on the connection.
            this._sqlCommand = new SqlCommand(this._sqlInsert, this._sqlConnection, this._sqlTransaction);
            this._sqlCommand.CommandText = this._sqlInsert;
            foreach (var thissqlParameter in this._sqlParameters)
            {
                this._sqlCommand.Parameters.Add(thissqlParameter);
            }
        }

        public void Write()
        {
            try
            {
                // Short rows are padded with empty strings, and extra values are ignored.
                for (int i = 0; i < this._sqlParameters.Count; i++)
                {
                    // For example, with three fields and one buffered value "x", the parameters
                    // get "x", "" and ""; with four values the fourth is dropped.
                    this._sqlParameters[i].Value = (i < this._currentValues.Count) ? this._currentValues[i] : "";
                }
                this._sqlCommand.ExecuteNonQuery();

                // The buffer is cleared only after a successful insert, so each row starts empty.
                this._currentValues.Clear();
            }
            catch (Exception e)
            {
                // Releasing the connection ends the open transaction without a commit, so none of
                // the rows written so far are stored, and WriteStart must run again before further
                // writes.
                CloseOnError();
                throw new SqlServerWriterException("Write Empty: ", e);
            }               
        }

        /// <summary>
        /// A single commit covers every inserted row, so a failure before this point leaves none of
        /// the rows stored.
        /// </summary>
        public void Close()
        {
            try
            {
                // Commits all rows, then releases the command, transaction and connection through
                // CloseOnError.
                this._sqlTransaction.Commit();
                CloseOnError();
            }
            catch (Exception e)
            {
                // When the commit fails, releases whatever is still held and then wraps the error.
                if (this._sqlCommand != null)
                    this._sqlCommand.Dispose();

                if (this._sqlTransaction != null)
                    this._sqlTransaction.Dispose();

                if (this._sqlConnection != null)
                {
                    this._sqlConnection.Close();
                    this._sqlConnection.Dispose();
                }

                throw new SqlServerWriterException("Close: ", e);
            }
        }

        private void CloseOnError()
        {
            if (this._sqlCommand != null)
            {
                this._sqlCommand.Dispose();
                this._sqlCommand = null;
            }
            if (this._sqlTransaction != null)
            {
                this._sqlTransaction.Dispose();
                this._sqlTransaction = null;
            }
            if (this._sqlConnection != null)
            {
                this._sqlConnection.Close();
                this._sqlConnection.Dispose();
                this._sqlConnection = null;
            }

            // Clears every pooled connection of both SqlClient and SQLite in the process, not only
            // the ones this writer opened.
            SqlConnection.ClearAllPools();
            SQLiteConnection.ClearAllPools();
        }

        /// <summary>
        /// Adds the name and width together so that their indexes stay aligned for Initialise; it
        /// must be called before WriteStart.
        /// </summary>
        public void AppendField(string fieldName, int length)
        {
            this._fields.Add(fieldName);
            this._lengths.Add(length);
        }

    }

    [Serializable]
    public class SqlServerWriterException : Exception
    {
        /// <summary>
        /// Needed so the exception can be rebuilt during serialization, matching the Serializable
        /// attribute.
        /// </summary>
        protected SqlServerWriterException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }
        public SqlServerWriterException(string message, Exception innerException) : base(message, innerException)
        { }
        public SqlServerWriterException(string message) : base(message)
        { }
    }

}
