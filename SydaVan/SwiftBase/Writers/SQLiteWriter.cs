/*
 * Writes rows of string values into a newly created SQLite table. Columns are named first through
 * AppendField or Fields, with TableName optionally set; WriteStart then opens the connection,
 * creates the table with one NVARCHAR column per field, prepares a positional INSERT and opens a
 * transaction that spans every row. Each row is built with AppendFieldValue calls followed by
 * Write, and Close commits and releases the command, transaction and connection. Any failure in
 * Write or Close releases those resources and surfaces as SQLiteWriterException.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.Serialization;
using SydaVan.SwiftBase.Readers.KBCSV;
using System.Data.SQLite;
using SydaVan.SwiftBase.Readers.Exceptions;
using NLog;
using SydaVan.SwiftBase.Readers;

namespace SydaVan.SwiftBase.Writers
{
    public class SQLiteWriter
    {
        public List<string> Fields { get => _fields; set => _fields = value; }
        public string DatabaseName { get => this._databaseName; }
        public string TableName { get => this._tableName; set => this._tableName = value; }

        private List<string> _fields = new List<string>();
        private readonly List<string> _currentValues = new List<string>();
        private readonly string _databaseName;
        private string _tableName = "CustomerDatabase";

        private SQLiteConnection _sqlConnection;
        private List<SQLiteParameter> _sqlParameters;
        private string _sqlInsert;
        private SQLiteTransaction _sqlTransaction;
        private SQLiteCommand _sqlCommand;

        /// <summary>
        /// Returns each field's position in the header, matched case-insensitively, or -1 when the
        /// header lacks it.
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


        public SQLiteWriter(string databaseName)
        {
            _databaseName = databaseName;
        }

        /// <summary>
        /// Wraps in double quotes and doubles embedded ones: my"col becomes "my""col"; a null name
        /// gives an empty quoted identifier.
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return "\"" + name?.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Runs CREATE TABLE without IF NOT EXISTS, so an existing table of the same name makes
        /// WriteStart throw.
        /// </summary>
        private void Initialise()
        {
            _sqlConnection = new SQLiteConnection($"Data Source={this.DatabaseName}");

            _sqlConnection.Open();
            var fieldDefinitions = "";
            var fieldsInsert = "";
            var valuesInsert = "";
            var totalFields = this._fields.Count;
            if (totalFields > 0)
            {
                // For fields [A, B] this builds "A"  NVARCHAR, "B"  NVARCHAR and INSERT ... ("A",
                // "B") VALUES (?, ?).
                fieldDefinitions = $"{QuoteIdentifier(this._fields[0])}  NVARCHAR";
                fieldsInsert = QuoteIdentifier(this._fields[0]);
                valuesInsert = "?";
                for (int i = 1; i < totalFields; i++)
                {
                    fieldDefinitions = fieldDefinitions + ", " + QuoteIdentifier(this._fields[i]) + "  NVARCHAR";
                    fieldsInsert = fieldsInsert + ", " + QuoteIdentifier(this._fields[i]);
                    valuesInsert = valuesInsert + ", ?";
                }
            }

            this._sqlInsert = @"INSERT INTO " + QuoteIdentifier(this.TableName) + " (" + fieldsInsert + ") VALUES (" + valuesInsert + ");";

            using (var transaction = _sqlConnection.BeginTransaction())
            {
                using (var command = this._sqlConnection.CreateCommand())
                {
                    command.CommandText = $"CREATE TABLE {QuoteIdentifier(this.TableName)} ({fieldDefinitions});";
                    command.ExecuteNonQuery();
                }
                transaction.Commit();
            }

            // One unnamed parameter per field, bound to the ? placeholders by position.
            this._sqlParameters = new List<SQLiteParameter>(totalFields);
            for (int i = 0; i < totalFields; i++)
            {
                _sqlParameters.Add(new SQLiteParameter());
            }

            return;
        }

        public void AppendFieldValue(string v)
        {
            this._currentValues.Add(v);
        }

        /// <summary>
        /// Must run once before any Write; fields appended after this do not change the prepared
        /// statement.
        /// </summary>
        public void WriteStart()
        {
            Initialise();

            foreach (var s in this._sqlParameters)
            {
                s.Value = "";
            }

            // Every inserted row stays uncommitted until Close commits this transaction.
            _sqlTransaction = this._sqlConnection.BeginTransaction();

            _sqlCommand = this._sqlConnection.CreateCommand();

            this._sqlCommand.CommandText = this._sqlInsert;
            foreach (var thissqlParameter in this._sqlParameters)
            {
                this._sqlCommand.Parameters.Add((thissqlParameter));
            }
        }

        public void Write()
        {
            try
            {

                // Missing trailing values are written as empty strings and values beyond the field
                // count are ignored.
                for (int i = 0; i < this._sqlParameters.Count; i++)
                {
                    this._sqlParameters[i].Value = (i < this._currentValues.Count) ? this._currentValues[i] : "";
                }
                this._sqlCommand.ExecuteNonQuery();

                // Cleared only after a successful insert, so the next row starts empty.
                this._currentValues.Clear();
            }
            catch (Exception e)
            {
                // Releases the connection before rethrowing, so the writer cannot continue after a
                // failed row.
                CloseOnError();
                throw new SQLiteWriterException("SQLiteWriter Write Empty: ", e);
            }


        }

        /// <summary>
        /// Commits every row written since WriteStart, then releases resources; a failed commit
        /// still disposes them before wrapping the error.
        /// </summary>
        public void Close()
        {
            try
            {
                this._sqlTransaction.Commit();
                CloseOnError();
            }
            catch (Exception e)
            {
                if (this._sqlCommand != null)
                    this._sqlCommand.Dispose();

                if (this._sqlTransaction != null)
                    this._sqlTransaction.Dispose();

                if (this._sqlConnection != null)
                {
                    this._sqlConnection.Close();
                    this._sqlConnection.Dispose();
                }

                throw new SQLiteWriterException("SQLiteWriter Close: ", e);
            }

        }

        /// <summary>
        /// Fields are set to null after disposal, so repeated calls skip what is already released.
        /// </summary>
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
            // Clears every pooled connection in the process for both SqlClient and SQLite.
            SqlConnection.ClearAllPools();
            SQLiteConnection.ClearAllPools();
        }



        public void AppendField(string fieldName)
        {
            this._fields.Add(fieldName);
        }
    }

    /// <summary>
    /// Thrown by Write and Close, with the underlying error kept as InnerException.
    /// </summary>
    [Serializable]
    public class SQLiteWriterException : Exception
    {
        protected SQLiteWriterException(
        SerializationInfo info,
        StreamingContext context)
        : base(info, context)
        { }

        public SQLiteWriterException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public SQLiteWriterException(string message)
          : base(message)
        {

        }
    }

}
