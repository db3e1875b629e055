/*
 * Writes records field by field to one target chosen by the options' format: a delimited or
 * fixed-width text file, an XML file, a SQLite file or a SQL Server table. Field names and widths
 * are collected before Open, either by the options constructor or by AppendField. Calls must go
 * Open, then for each record one AppendFieldValue per field followed by Write, then Close.
 * _currentColumn tracks the position within the current record, and Write insists that it equals
 * the field count. The text formats build a line in _buffer and write it on Write, while the other
 * formats pass each value straight to their own writer.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml;
using SydaVan.SwiftBase.DataDefinitions.Output;
using SydaVan.SwiftBase.DataDefinitions.Output.Enums;

namespace SydaVan.SwiftBase.Writers;

public class CysalinOutputWriter
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string OutputFile { get; set; }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public DataFileOptions OutputOptions { get; set; }

    /// <summary>
    /// Open sets this to a double quote when EncloseField is on for delimited output, and Close
    /// clears it.
    /// </summary>
    private string _delimiterFieldEncloser = "";
    private string _delimiter = Consts.Delimiter;
    private readonly StringBuilder _buffer = new StringBuilder();
    private readonly List<string> _fieldNames = new List<string>();
    private readonly List<int> _fieldLengths = new List<int>();
    private StreamWriter _streamWriter;
    private XmlWriter _xmlWriter;
    private SQLiteWriter _sqLiteWriter;
    private SqlServerWriter _sqlServerWriter;
    private bool _isOpen;
    /// <summary>
    /// Zero-based index of the next field in the current record. It is used as an index into
    /// _fieldNames and _fieldLengths.
    /// </summary>
    private int _currentColumn = 0;

    public CysalinOutputWriter()
    {
    }

    /// <summary>
    /// Fields are locked once Open has run, because Open uses the field list to build the SQLite
    /// and SQL Server column sets.
    /// </summary>
    public void AppendField(string fieldName, int fieldLength)
    {
        if (_isOpen)
        {
            throw new Exception($"Can't AppendField while this writer is open.");
        }

        _fieldNames.Add(fieldName);
        _fieldLengths.Add(fieldLength);
    }

    public CysalinOutputWriter(DataFileOptions outputOptions)
    {
        OutputOptions = outputOptions;

        // Fields are added in the order of OutputFields, so values must later be appended in that
        // same order.
        outputOptions.OutputFields.ForEach(f => AppendField(f.FieldName, f.Len));
    }

    #region Funcs for Delimited Format and FixedWidth Format

    /// <summary>
    /// Builds the header row from OutputOptions.OutputFields and then calls Write. That call
    /// succeeds only if the number of output fields equals the number of collected fields, so extra
    /// AppendField calls make it throw.
    /// </summary>
    private void WriteHeader()
    {
        switch (OutputOptions.Format)
        {
            case OutputFileFormat.Delimited:
                foreach (OutputField field in OutputOptions.OutputFields)
                {
                    if (_currentColumn > 0)
                    {
                        _buffer.Append(_delimiter);
                    }

                    _buffer.Append(field.FieldName);

                    _currentColumn++;
                }

                Write();

                break;

            case OutputFileFormat.FixedWidth:

                foreach (OutputField field in OutputOptions.OutputFields)
                {
                    // Column names are fitted to their width, so "City" with width 8 becomes "City
                    // ".
                    _buffer.Append(SubstringOrPad(field.FieldName, _fieldLengths[_currentColumn]));
                    _currentColumn++;
                }

                Write();

                break;
        }


    }

    public void Open(string outputFile)
    {
        _isOpen = true;

        if (OutputOptions == null)
        {
            throw new Exception($"OutputOptions is null.");
        }

        // A tab delimiter is swapped for Consts.Delimiter.
        _delimiter = OutputOptions.FieldDelimiter;
        if (_delimiter == "\t")
        {
            _delimiter = Consts.Delimiter;
        }

        OutputFile = outputFile;
        _currentColumn = 0;

        switch (OutputOptions.Format)
        {
            case OutputFileFormat.Delimited:
                _streamWriter = new StreamWriter(outputFile);
                _delimiterFieldEncloser = OutputOptions.EncloseField ? "\"" : "";
                if (OutputOptions.IncludeFieldHeaderRow)
                {
                    WriteHeader();
                }

                break;

            case OutputFileFormat.FixedWidth:
                _streamWriter = new StreamWriter(outputFile);

                if (OutputOptions.IncludeFieldHeaderRow)
                {
                    WriteHeader();
                }
                
                break;

            case OutputFileFormat.Xml:
                XmlWriterSettings settings = new XmlWriterSettings { Indent = true };
                _xmlWriter = XmlWriter.Create(outputFile, settings);
                _xmlWriter.WriteStartDocument();
                // The root element is named after SqlServerOptions.Table plus "Set", so a table
                // "Orders" gives "OrdersSet". XML output therefore needs SqlServerOptions to be
                // set.
                _xmlWriter.WriteStartElement($"{OutputOptions.SqlServerOptions.Table}Set");

                break;

            case OutputFileFormat.Sqlite:
                // Any existing file is deleted, so each Open starts an empty SQLite database.
                if (System.IO.File.Exists(outputFile))
                {
                    System.IO.File.Delete(outputFile);
                }
                _sqLiteWriter = new SQLiteWriter(outputFile);
                foreach (string f in _fieldNames)
                {
                    _sqLiteWriter.AppendField(f);
                }
                _sqLiteWriter.WriteStart();

                break;

            case OutputFileFormat.SqlServer:
                // The writer creates the table, so it must not exist yet.
                _sqlServerWriter = new SqlServerWriter(OutputOptions.SqlServerOptions.Database);
                _sqlServerWriter.Server = OutputOptions.SqlServerOptions.Server;
                _sqlServerWriter.UserId = OutputOptions.SqlServerOptions.UserId;
                _sqlServerWriter.Password = OutputOptions.SqlServerOptions.Password;
                _sqlServerWriter.Char = OutputOptions.SqlServerOptions.Char;
                _sqlServerWriter.TableName = OutputOptions.SqlServerOptions.Table;

                for (int i = 0; i < _fieldNames.Count; i++)
                {
                    _sqlServerWriter.AppendField(_fieldNames[i], _fieldLengths[i]);
                }

                _sqlServerWriter.WriteStart();
                break;
            
            case OutputFileFormat.None:
            default:
                throw new Exception($"Not setup to use {OutputOptions.Format}");
        }
    }

    public void Close()
    {
        if (!_isOpen)
        {
            throw new Exception($"Close without Open in writer {OutputFile}.");
        }

        switch (OutputOptions.Format)
        {
            case OutputFileFormat.Delimited:
                _streamWriter.Close();

                break;

            case OutputFileFormat.FixedWidth:
                _streamWriter.Close();

                break;

            case OutputFileFormat.Xml:
                // WriteEndDocument also closes the root element that Open left open.
                _xmlWriter.WriteEndDocument();
                _xmlWriter.Close();
                break;

            case OutputFileFormat.Sqlite:
                _sqLiteWriter.Close();
                break;

            case OutputFileFormat.SqlServer:
                _sqlServerWriter.Close();
                break;

            case OutputFileFormat.None:
                throw new Exception($"Not setup to Close with {OutputOptions.Format}.");
            
            default:
                throw new Exception($"Not setup to Close with {OutputOptions.Format}.");
        }

        // OutputOptions is cleared here, so a later Open on this instance throws unless
        // OutputOptions is assigned again first.
        _isOpen = false;
        _currentColumn = 0;
        _delimiterFieldEncloser = "";
        OutputOptions = null;
        _streamWriter = null;
        _xmlWriter = null;
        _sqLiteWriter = null;
    }

    /// <summary>
    /// Fits a value to width b. "Name" with width 6 becomes "Name  ", "Address" with width 4
    /// becomes "Addr", and a value exactly b long is returned as it is.
    /// </summary>
    private string SubstringOrPad(string a, int b)
    {
        string x;

        if (a.Length < b)
        {
            x = a.PadRight(b);
        }
        else
        {
            x = a.Length > b ? a.Substring(0, b): a;
        }

        return x;
    }


    public void AppendFieldValue(string v)
    {
        if (!_isOpen)
        {
            throw new Exception($"Can't AppendFieldValue '{v}' when writer hasn't '{nameof(Open)}'.");
        }

        switch (OutputOptions.Format)
        {
            case OutputFileFormat.Delimited:

                // The delimiter goes before every value except the first, so no delimiter trails
                // the line.
                if (_currentColumn > 0)
                {
                    _buffer.Append(_delimiter);
                }

                if (_delimiter == "\t" && !string.IsNullOrEmpty(_delimiterFieldEncloser))
                {
                    _buffer.Append(_delimiterFieldEncloser);
                }

                // A value holding a non-tab delimiter is quoted, with inner quotes doubled, so the
                // row keeps its column count.
                if (_delimiter != "\t" && !string.IsNullOrEmpty(_delimiter) && v != null && v.Contains(_delimiter))
                {
                    // With "|" as the delimiter, the value a"|b is written as "a""|b".
                    _buffer.Append("\"").Append(v.Replace("\"", "\"\"")).Append("\"");
                }
                else
                {
                    _buffer.Append(v);
                }

                if (_delimiter == "\t" && !string.IsNullOrEmpty(_delimiterFieldEncloser))
                {
                    _buffer.Append(_delimiterFieldEncloser);
                }

                break;

            case OutputFileFormat.FixedWidth:
                // A null value throws here, because SubstringOrPad reads its Length.
                _buffer.Append(SubstringOrPad(v, _fieldLengths[_currentColumn]));
                break;

            case OutputFileFormat.Xml:
                // The first value of a record opens a Data element. Each value then becomes a
                // child element named after its field, with surrounding whitespace trimmed.
                if (_currentColumn == 0)
                {
                    _xmlWriter.WriteStartElement("Data");
                }

                _xmlWriter.WriteElementString(_fieldNames[_currentColumn], 
                    v.Trim());
                break;

            case OutputFileFormat.Sqlite:
                _sqLiteWriter.AppendFieldValue(v);
                break;

            case OutputFileFormat.SqlServer:
                _sqlServerWriter.AppendFieldValue(v);
                break;

            case OutputFileFormat.None:
                throw new Exception($"Not setup to AppendFieldValue for {OutputOptions.Format}.");
            
            default:
                throw new Exception($"Not setup to AppendFieldValue for {OutputOptions.Format}.");
        }

        _currentColumn++;
    }


    public void Write()
    {
        if (!_isOpen)
        {
            throw new Exception($"Can't Write when writer '{OutputFile}' hasn't '{nameof(Open)}'.");
        }

        // With three fields and only two AppendFieldValue calls, this throws and leaves the buffer
        // unwritten.
        if (_currentColumn != _fieldNames.Count)
        {
            throw new Exception($"Can't Write to '{OutputFile}' when FieldCount is {_currentColumn} and should be {_fieldNames.Count}.");
        }

        switch (OutputOptions.Format)
        {
            case OutputFileFormat.Delimited:
                _streamWriter.WriteLine(_buffer.ToString());
                _buffer.Clear();

                break;

            case OutputFileFormat.FixedWidth:
                _streamWriter.WriteLine(_buffer.ToString());
                _buffer.Clear();

                break;

            case OutputFileFormat.Xml:
                // Closes the Data element that the record's first value opened.
                _xmlWriter.WriteEndElement();
                break;

            case OutputFileFormat.Sqlite:
                _sqLiteWriter.Write();
                break;

            case OutputFileFormat.SqlServer:
                _sqlServerWriter.Write();
                break;

            case OutputFileFormat.None:
                throw new Exception($"Not setup to Write for {OutputOptions.Format}.");
            
            default:
                throw new Exception($"Not setup to Write for {OutputOptions.Format}.");
        }

        // Resets the position so the next AppendFieldValue starts a new record at the first field.
        _currentColumn = 0;
    }

    #endregion
}
