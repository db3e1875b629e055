/*
 * Loads records into a SQL Server table through one long-running transaction. Columns are declared
 * with AppendField. WriteStart connects, creates the table with one character column per field,
 * and prepares a parameterized INSERT. Each Write binds the values appended since the previous
 * Write and runs the insert, and Close commits every row at once. Failures in Write or Close
 * release the command, transaction and connection, then rethrow as SqlServerWriterException with
 * the cause as inner exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Data.SqlClient;

namespace SydaVan.SwiftBase.Writers
{
    
    [Serializable]
    public class SqlServerWriterException : Exception
    {
        protected SqlServerWriterException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public SqlServerWriterException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public SqlServerWriterException(string message) : base(message)
        {
        }
    }

    public class SqlServerWriter
    {
        public string Server { get; set; }
        /// <summary>
        /// Fields and Lengths are parallel. Initialise reads _lengths at each field index, so a
        /// replaced list must be at least as long as Fields.
        /// </summary>
        public List<string> Fields
        {
            get { return _fields; }
            set { _fields = value; }
        }
        public List<int> Lengths
        {
            get { return _lengths; }
            set { _lengths = value; }
        }
        private List<string> _fields = new();
        private List<int> _lengths = new();

        /// <summary>
        /// Values for the current record, collected in field order and cleared after each
        /// successful insert.
        /// </summary>
        private readonly List<string> _fieldValues = new();

        private readonly string _databaseName;
        private SqlConnection _sqlDb;
        private List<SqlParameter> _insertParams;
        private string _insertSQL;
        private SqlTransaction _sqlTransaction;
        private SqlCommand _insertCommand;

        public string DatabaseName => _databaseName;

        public string TableName { get; set; } = "Data";

        public string UserId { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// The enum name is used verbatim as the column type, and its leading "N" decides the
        /// parameter type.
        /// </summary>
        public SydaVan.SwiftBase.DataDefinitions.Output.Enums.SqlServerChar Char { get; set; }

        public SqlServerWriter(string databaseName)
        {
            _databaseName = databaseName;
        }

        /// <summary>
        /// Uses integrated security when either UserId or Password is null or empty. For example,
        /// Server "db1" and DatabaseName "Out" give
        /// "Server=db1;Database=Out;Trusted_Connection=True;". Only the credentials pass through
        /// Quote.
        /// </summary>
        public string ConnectionString()
        {
            string connectionString;
            if (string.IsNullOrEmpty(UserId) || string.IsNullOrEmpty(Password))
            {
                connectionString = $"{"Server="}{Server}{";Database="}{DatabaseName}{";Trusted_Connection=True;"}";

            }
            else
            {
                connectionString = $"{"Server="}{Server}{";Database="}{DatabaseName}{";User ID="}{Quote(UserId)}{";Password="}{Quote(Password)}{";"}";
            }

            return connectionString;
        }

        private static string Quote(string value) => SydaVan.SwiftBase.DataDefinitions.ODBC.ODBCDefinition.QuoteConnectionValue(value);

        /// <summary>
        /// Turns a zero length into 1 so the column still gets a valid size; every other value,
        /// negatives included, passes through.
        /// </summary>
        private int _withZero(int a)
        {
            int r = a == 0?1:a;
            return r;
        }

        private string _parseType(string csvfield, int length)
        {
            // Char's name is the column type. For example, field "Name" with length 0 and Char
            // VARCHAR gives "Name VARCHAR(1)".
            string type = string.Format("{0} {1}({2})", csvfield, Char.ToString(), _withZero(length));
            return type;
        }

        private void Initialise()
        {
            _sqlDb = new SqlConnection(ConnectionString());
            _sqlDb.Open();
            string destStr = "", attValues = "", valueParams = "";
            int count = Fields.Count;
            if (count > 0)
            {
                destStr = _parseType(Fields[0], _lengths[0]);
                attValues = $"{"["}{Fields[0]}{"]"}";
                valueParams = $"{"@"}{Fields[0]}";

                for (int i = 1; i < count; i++)
                {
                    destStr = $"{destStr}{","}{_parseType(Fields[i], _lengths[i])}";
                    attValues = $"{attValues}{", "}{"["}{Fields[i]}{"]"}";
                    valueParams = $"{valueParams}{","}{"@"}{Fields[i]}";
                }
            }
            _insertSQL = $"{"INSERT INTO "}{TableName}{" ("}{attValues}{") VALUES "}{"("}{valueParams}{");"}";
            // Table creation is committed in its own transaction before the insert transaction
            // begins. The table therefore remains even if later inserts are rolled back.
            using (SqlTransaction tran = _sqlDb.BeginTransaction())
            {
                string createSql = $"{"CREATE TABLE "}{TableName}{" ("}{destStr}{");"}";
                using (SqlCommand cmd = new SqlCommand(createSql, _sqlDb, tran))
                {
                    cmd.ExecuteNonQuery();
                }
                tran.Commit();
            }
            // Parameters are created in field order to match valueParams, which lets Write fill
            // them by index.
            _insertParams = new List<SqlParameter>(count);
            for (int i = 0; i < count; ++i)
            {
                // Unicode column types named by Char get NVarChar parameters; the others VarChar.
                _insertParams.Add(new SqlParameter($"{"@"}{Fields[i]}", Char.ToString().StartsWith("N") ? SqlDbType.NVarChar : SqlDbType.VarChar));
            }

        }

        public void AppendFieldValue(string v)
        {
            _fieldValues.Add(v);
        }

        /// <summary>
        /// Must run once before any Write. It opens the transaction that every insert shares until
        /// Close commits it.
        /// </summary>
        public void WriteStart()
        {
            Initialise();
            foreach (SqlParameter p in _insertParams)
            {
                p.Value = "";
            }
            _sqlTransaction = _sqlDb.BeginTransaction();
            _insertCommand = new SqlCommand(_insertSQL, _sqlDb, _sqlTransaction);
            foreach (SqlParameter p in _insertParams)
            {
                _insertCommand.Parameters.Add(p);
            }
        }

        /// <summary>
        /// Binds values to parameters by position. For example, with three fields and two values,
        /// the third gets "", and values beyond the field count are ignored. On failure, CleanUp
        /// disposes the uncommitted transaction, which rolls back the rows inserted so far, and the
        /// writer is left without a connection.
        /// </summary>
        public void Write()
        {
            try
            {
                for (int i = 0, l = _insertParams.Count; i < l; ++i)
                {
                    _insertParams[i].Value = i < _fieldValues.Count ? _fieldValues[i] : "";
                }
                _insertCommand.ExecuteNonQuery();
                _fieldValues.Clear();
            }
            catch (Exception ex)
            {
                CleanUp();
                throw new SqlServerWriterException("Unable to write to database", ex);
            }

        }

        /// <summary>
        /// Commits every row inserted since WriteStart. On failure, the objects are disposed
        /// directly rather than through CleanUp, and the fields keep their references.
        /// </summary>
        public void Close()
        {
            try
            {
                _sqlTransaction.Commit();
                CleanUp();
            }
            catch (Exception ex)
            {
                if (_insertCommand != null) _insertCommand.Dispose();
                if (_sqlTransaction != null) _sqlTransaction.Dispose();
                if (_sqlDb != null)
                {
                    _sqlDb.Close();
                    _sqlDb.Dispose();
                }
                throw new SqlServerWriterException("Database write commit failed", ex);
            }
        }

        /// <summary>
        /// Disposes in reverse order of creation: command, transaction, then connection. Each field
        /// is nulled, so a repeated call skips what is already released.
        /// </summary>
        private void CleanUp()
        {
            if (_insertCommand != null)
            {
                _insertCommand.Dispose();
                _insertCommand = null;
            }
            if (_sqlTransaction != null)
            {
                _sqlTransaction.Dispose();
                _sqlTransaction = null;
            }
            if (_sqlDb != null)
            {
                _sqlDb.Close();
                _sqlDb.Dispose();
                _sqlDb = null;
            }
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Only fields added before WriteStart become columns and parameters.
        /// </summary>
        public void AppendField(string fieldName, int length)
        {
            _fields.Add(fieldName);
            _lengths.Add(length);
        }


    }
}
