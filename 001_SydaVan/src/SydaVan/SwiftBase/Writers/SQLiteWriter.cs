/*
 * Loads records into a SQLite file through one long-running transaction. WriteStart opens the
 * file, creates the table if it is missing, and prepares an INSERT with positional "?" parameters.
 * Each Write binds the values appended since the previous Write and executes it, and Close commits
 * all rows together. Failures in Write or Close release the command, transaction and connection,
 * then rethrow as SQLiteWriterException wrapping the cause.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;

namespace SydaVan.SwiftBase.Writers
{
    [Serializable]
    public class SQLiteWriterException : Exception
    {
        protected SQLiteWriterException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public SQLiteWriterException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public SQLiteWriterException(string message) : base(message)
        {
        }
    }

    public class SQLiteWriter
    {
        /// <summary>
        /// The order of Fields fixes both the column order and the parameter positions.
        /// </summary>
        public List<string> Fields { get; set; } = new();
        private readonly List<string> _fieldValues = new();

        private readonly string _databaseName;
        private SQLiteConnection _sqliteDb;
        private List<SQLiteParameter> _insertParams;
        private string _insertSQL;
        private SQLiteTransaction _sqliteTransaction;
        private SQLiteCommand _insertCommand;

        public string DatabaseName => _databaseName;

        public string TableName { get; set; } = "Data";

        public SQLiteWriter(string databaseName)
        {
            _databaseName = databaseName;
        }

        /// <summary>
        /// For Fields Id and Name, this builds "CREATE TABLE IF NOT EXISTS Data(Id,Name);" with
        /// untyped columns and "INSERT INTO Data (Id, Name) VALUES (?,?);". An existing table is
        /// reused, so rows are appended to it.
        /// </summary>
        private void Initialise()
        {
            _sqliteDb = new SQLiteConnection($"{"Data SOURCE="}{DatabaseName}");
            _sqliteDb.Open();
            string destStr = "", attValues = "", valueParams = "";
            int count = Fields.Count;
            if (count > 0)
            {
                destStr = $"{Fields[0]}";
                attValues = $"{"("}{Fields[0]}";
                valueParams = "(?";

                for (int i = 1; i < count; i++)
                {
                    destStr = $"{destStr}{","}{Fields[i]}";
                    attValues = $"{attValues}{", "}{Fields[i]}";
                    valueParams = $"{valueParams}{",?"}";
                }
            }
            _insertSQL = $"{"INSERT INTO "}{TableName}{" "}{attValues}{") VALUES "}{valueParams}{");"}";
            // The CREATE is committed on its own, so the table exists even if later inserts are
            // rolled back.
            using (SQLiteTransaction tran = _sqliteDb.BeginTransaction())
            {
                using (SQLiteCommand cmd = _sqliteDb.CreateCommand())
                {
                    cmd.CommandText = $"{"CREATE TABLE IF NOT EXISTS "}{TableName}{"("}{destStr}{");"}";
                    cmd.ExecuteNonQuery();
                }
                tran.Commit();
            }
            // Unnamed parameters bind to the "?" placeholders by position, one per field.
            _insertParams = new List<SQLiteParameter>(count);
            for (int i = 0; i < count; ++i )
            {
                _insertParams.Add(new SQLiteParameter());
            }
        }

        public void AppendFieldValue(string v)
        {
            _fieldValues.Add(v);
        }

        /// <summary>
        /// Must run once before any Write. It opens the transaction that all inserts share until
        /// Close.
        /// </summary>
        public void WriteStart()
        {
            Initialise();
            foreach (SQLiteParameter p in _insertParams)
            {
                p.Value = "";
            }
            _sqliteTransaction = _sqliteDb.BeginTransaction();
            _insertCommand = _sqliteDb.CreateCommand();
            _insertCommand.CommandText = _insertSQL;
            foreach (SQLiteParameter p in _insertParams)
            {
                _insertCommand.Parameters.Add(p);
            }
        }

        /// <summary>
        /// Missing trailing values become "", and surplus values are ignored. For example, two
        /// fields with one value insert (value, ""). On failure, the uncommitted transaction is
        /// disposed along with the connection, which discards the rows inserted so far.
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
                throw new SQLiteWriterException("Unable to write to file", ex);
            }

        }

        /// <summary>
        /// Commits all rows since WriteStart. On failure, the objects are disposed without nulling
        /// the fields before rethrowing.
        /// </summary>
        public void Close()
        {
            try
            {
                _sqliteTransaction.Commit();
                CleanUp();
            }
            catch (Exception ex)
            {

                if (_insertCommand != null) _insertCommand.Dispose();
                if (_sqliteTransaction != null) _sqliteTransaction.Dispose();
                if (_sqliteDb != null)
                {
                    _sqliteDb.Close();
                    _sqliteDb.Dispose();
                }
                throw new SQLiteWriterException("Database commit failed", ex);
            }
        }

        /// <summary>
        /// Releases the command, transaction and connection in that order and nulls each field, so
        /// a second call finds nothing left to dispose.
        /// </summary>
        private void CleanUp()
        {
            if (_insertCommand != null)
            {
                _insertCommand.Dispose();
                _insertCommand = null;
            }
            if (_sqliteTransaction != null)
            {
                _sqliteTransaction.Dispose();
                _sqliteTransaction = null;
            }
            if (_sqliteDb != null)
            {
                _sqliteDb.Close();
                _sqliteDb.Dispose();
                _sqliteDb = null;
            }
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Fields must be added before WriteStart to become columns.
        /// </summary>
        public void AppendField(string fieldName)
        {
            Fields.Add(fieldName);
        }


    }
}
