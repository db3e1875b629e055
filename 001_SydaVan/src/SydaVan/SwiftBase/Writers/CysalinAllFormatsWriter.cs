/*
 * Fans one stream of field values out to five CysalinOutputWriter instances, so a single pass
 * yields the caller's chosen format plus tab-delimited, fixed-width, XML and SQLite copies. Each
 * CysalinOutputWriter keeps the current record's position in _fieldCount. Delimited and
 * fixed-width values are collected in a StringBuilder and written as one line on Write. XML values
 * become child elements of a "record" element, and SQLite or SQL Server values are passed to
 * SQLiteWriter or SqlServerWriter. Fields are declared with AppendField first, values arrive in
 * declaration order, Write ends a record after exactly one value per field, and Close finishes the
 * output.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Xml;

using SydaVan.SwiftBase.DataDefinitions.Output;
using SydaVan.SwiftBase.DataDefinitions.Output.Enums;

namespace SydaVan.SwiftBase.Writers
{

    /// <summary>
    /// Every call goes to the five writers in the same order: default, tab, fixed-width, XML,
    /// SQLite. An exception from one writer stops the writers after it.
    /// </summary>
    public class CysalinAllFormatsOutputWriter
    {
        /// <summary>
        /// Uses the caller's options object as given, so its format is whatever outputOptions
        /// specifies. It can therefore repeat one of the four fixed formats under the plain file
        /// name.
        /// </summary>
        private readonly CysalinOutputWriter _defOutputWriter;
        private readonly CysalinOutputWriter _delOutputWriter;
        private readonly CysalinOutputWriter _fixOutputWriter;
        private readonly CysalinOutputWriter _xmlOutputWriter;
        private readonly CysalinOutputWriter _sqliteWriter;


        public CysalinAllFormatsOutputWriter(DataFileOptions outputOptions)
        {
            _defOutputWriter = new CysalinOutputWriter { OutputOptions = outputOptions };

            // Each derived option set is a new DataFileOptions built from outputOptions, so the
            // format overrides below are set on that new object rather than on the caller's.
            DataFileOptions delOptions = new(outputOptions);
            delOptions.OutputFormat = OutputFileFormat.Delimited;
            delOptions.Delimiter = "\t";
            delOptions.FieldQualifier = false;
            _delOutputWriter = new CysalinOutputWriter { OutputOptions = delOptions };

            DataFileOptions fixOptions = new(outputOptions);
            fixOptions.OutputFormat = OutputFileFormat.FixedWidth;
            _fixOutputWriter =new CysalinOutputWriter { OutputOptions = fixOptions };

            DataFileOptions xmlOptions = new(outputOptions);
            xmlOptions.OutputFormat = OutputFileFormat.Xml;
            _xmlOutputWriter = new CysalinOutputWriter { OutputOptions = xmlOptions };

            DataFileOptions sqliteOptions = new(outputOptions);
            sqliteOptions.OutputFormat = OutputFileFormat.Sqlite;
            _sqliteWriter = new CysalinOutputWriter { OutputOptions = sqliteOptions };

        }

        /// <summary>
        /// Derives the file names by appending suffixes. For example, "out.csv" gives out.csv,
        /// out.csv.tab, out.csv.fx, out.csv.xml and out.csv.sqlite.
        /// </summary>
        public void Open(string outputFile)
        {
            _defOutputWriter.Open(outputFile);
            _delOutputWriter.Open(outputFile + ".tab");
            _fixOutputWriter.Open(outputFile + ".fx");
            _xmlOutputWriter.Open(outputFile + ".xml");
            _sqliteWriter.Open(outputFile + ".sqlite");
        }
        public void Close()
        {
            _defOutputWriter.Close();
            _delOutputWriter.Close();
            _fixOutputWriter.Close();
            _xmlOutputWriter.Close();
            _sqliteWriter.Close();
        }
        public void AppendFieldValue(string v)
        {
            _defOutputWriter.AppendFieldValue(v);
            _delOutputWriter.AppendFieldValue(v);
            _fixOutputWriter.AppendFieldValue(v);
            _xmlOutputWriter.AppendFieldValue(v);
            _sqliteWriter.AppendFieldValue(v);
        }
        public void Write()
        {
            _defOutputWriter.Write();
            _delOutputWriter.Write();
            _fixOutputWriter.Write();
            _xmlOutputWriter.Write();
            _sqliteWriter.Write();
        }
    }

    /// <summary>
    /// Writes one format chosen by OutputOptions.OutputFormat. _fields and _fieldLengths describe
    /// the columns, and _fieldCount is the index of the next value within the current record.
    /// </summary>
    public class CysalinOutputWriter
    {
        public string OutputFile { get; set; }
        public DataFileOptions OutputOptions { get; set; }

        /// <summary>
        /// _fieldSplitter is appended between delimited values. _delimCode wraps each value only
        /// when _fieldSplitter equals "tab" and _delimCode is not empty.
        /// </summary>
        private string _delimCode = "";
        private string _fieldSplitter = "\x01";

        /// <summary>
        /// Holds the current delimited or fixed-width line until Write emits and clears it.
        /// </summary>
        private readonly System.Text.StringBuilder _writeString = new();
        /// <summary>
        /// Parallel lists: index i gives the name and fixed width of the i-th field, and the XML
        /// element name for its value.
        /// </summary>
        private readonly List<string> _fields = new();
        private readonly List<int> _fieldLengths = new();
        private System.IO.StreamWriter _sw;
        private System.Xml.XmlWriter _xw;
        private SQLiteWriter _sqliteWriter;
        private SqlServerWriter _sqlServerWriter;

        /// <summary>
        /// AppendFieldValue, Write and Close all throw unless _inRecord is true; AppendField throws
        /// when it is true.
        /// </summary>
        private bool _inRecord;
        private int _fieldCount;

        public CysalinOutputWriter(){}

        /// <summary>
        /// Columns can only be added between records, which keeps _fields and _fieldLengths aligned
        /// with the values being counted.
        /// </summary>
        public void AppendField(string fieldName, int fieldLength)
        {
            if (_inRecord) throw new Exception("Can't append new fields while writing a record");
            _fields.Add(fieldName);
            _fieldLengths.Add(fieldLength);
        }

        /// <summary>
        /// After the format-specific finish, the instance's state is reset and OutputOptions is
        /// cleared. New options must be assigned before the instance can be used again.
        /// </summary>
        public void Close()
        {
            if (!_inRecord) throw new Exception($"{"Close called on "}{ToString()}{" while _inRecord == false"}");
            switch (OutputOptions.OutputFormat)
            {
                case OutputFileFormat.Delimited:
                    _sw.Close();
                    break;
                case OutputFileFormat.FixedWidth:
                    _sw.Close();
                    break;
                case OutputFileFormat.Xml:
                    // WriteEndDocument closes any elements still open before the writer itself is
                    // closed.
                    _xw.WriteEndDocument();
                    _xw.Close();
                    break;
                case OutputFileFormat.Sqlite:
                    _sqliteWriter.Close();
                    break;
                case OutputFileFormat.SqlServer:
                    _sqlServerWriter.Close();
                    break;
                case OutputFileFormat.None:
                default:
                    throw new Exception($"{"Invalid OutputFormat - "}{OutputOptions.OutputFormat}");
            }
            _inRecord = false;
            _fieldCount = 0;
            _delimCode = "";
            this.OutputOptions = null;
            _sw = null;
            _xw = null;
            _sqliteWriter = null;

        }


        /// <summary>
        /// Forces a value to exactly b characters. For example, ("abc", 5) gives "abc  " and
        /// ("abcdef", 4) gives "abcd"; an equal length is returned unchanged. A negative b makes
        /// Substring throw.
        /// </summary>
        private string _formatString(string a, int b)
        {
            string r;
            if (a.Length < b)
            {
                r = a.PadRight(b);
            }
            else
            {
                r = a.Length > b ? a.Substring(0, b) : a;
            }
            return r;
        }

        public void AppendFieldValue(string v)
        {
            if (!_inRecord) throw new Exception($"{"'"}{v}{"' called before StartRecord"}");

            switch (OutputOptions.OutputFormat)
            {
                case OutputFileFormat.Delimited:
                    // The splitter goes before every value except the first, so three values give
                    // two splitters.
                    if (_fieldCount != 0) _writeString.Append(_fieldSplitter);
                    if (_fieldSplitter.Equals("tab") && !string.IsNullOrEmpty(_delimCode)) _writeString.Append(_delimCode);
                    _writeString.Append(v);
                    if (_fieldSplitter.Equals("tab") && !string.IsNullOrEmpty(_delimCode)) _writeString.Append(_delimCode);
                    break;
                case OutputFileFormat.FixedWidth:
                    // The width comes from the field at the current position. A value beyond the
                    // declared fields makes the list indexer throw.
                    _writeString.Append(_formatString(v, _fieldLengths[_fieldCount]));
                    break;
                case OutputFileFormat.Xml:
                    // The first value of a record opens its "record" element. Each value becomes a
                    // child element named after its field, with surrounding whitespace trimmed.
                    if (_fieldCount == 0) _xw.WriteStartElement("record");
                    _xw.WriteElementString(_fields[_fieldCount], v.Trim());
                    break;
                case OutputFileFormat.Sqlite:
                    _sqliteWriter.AppendFieldValue(v);
                    break;
                case OutputFileFormat.SqlServer:
                    _sqlServerWriter.AppendFieldValue(v);
                    break;
                case OutputFileFormat.None:
                default:
                    throw new Exception($"{"Invalid OutputFormat - "}{OutputOptions.OutputFormat}");
            }
            // Advances even for the database formats, so the field-count check in Write applies to
            // them too.
            _fieldCount++;
        }


        public void Write()
        {
            if (!_inRecord) throw new Exception($"{"Write called on "}{ToString()}{" while _inRecord == false"}");
            // Requires exactly one value per declared field. For example, three fields with two
            // values throws here before anything is written.
            if (_fieldCount != _fields.Count) throw new Exception($"{"Write called on "}{ToString()}{" while _fieldCount "}{_fieldCount}{" <> _fields.Count "}{_fields.Count}{""}");
            switch (OutputOptions.OutputFormat)
            {
                case OutputFileFormat.Delimited:
                    _sw.WriteLine(_writeString.ToString());
                    _writeString.Clear();
                    break;
                case OutputFileFormat.FixedWidth:
                    _sw.WriteLine(_writeString.ToString());
                    _writeString.Clear();
                    break;
                case OutputFileFormat.Xml:
                    // Closes the "record" element opened by the record's first value.
                    _xw.WriteEndElement();
                    break;
                case OutputFileFormat.Sqlite:
                    _sqliteWriter.Write();
                    break;
                case OutputFileFormat.SqlServer:
                    _sqlServerWriter.Write();
                    break;
                case OutputFileFormat.None:
                default:
                    throw new Exception($"{"Invalid OutputFormat - "}{OutputOptions.OutputFormat}");

            }
            // Resets the position so the next value starts a new record.
            _fieldCount = 0;
        }

    }
}
