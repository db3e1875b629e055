using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using SydaVan.SwiftBase.InputFileAnalysis.Exceptions;
using SydaVan.SwiftBase.Readers.Exceptions;

namespace SydaVan.SwiftBase.Readers.KBCSV
{
    /// <summary>
    /// Reads delimited (Xsv) or fixed-width (Fxd) text one record at a time. A delimited record is
    /// split at ValueSeparator; when Qualified, a value that opens with ValuesQualifier runs to the
    /// closing qualifier, keeps separators and line breaks, and reads a doubled qualifier as one. A
    /// fixed-width line is cut into the widths of HeaderRecord.Lengths, or kept whole when there are
    /// none. Every line is a record to ReadDataRecord, a header line included; ReadHeaderRecord()
    /// takes the next one as the header.
    /// </summary>
    public class CsvReader : ITextfileParser, IDisposable
    {
        public static readonly Encoding defaultEncoding = Encoding.UTF8;

        private readonly TextReader _reader;
        private readonly KBFileFormat _fileFormat;

        public CsvReader(TextReader reader)
          : this(reader, KBFileFormat.Xsv)
        {
        }

        public CsvReader(TextReader reader, KBFileFormat fileFormat)
        {
            this._reader = reader ?? throw new ArgumentNullException(nameof(reader));
            this._fileFormat = fileFormat;
        }

        public CsvReader(string path, Encoding encoding)
          : this(path, encoding, KBFileFormat.Xsv)
        {
        }

        public CsvReader(string path, Encoding encoding, KBFileFormat fileFormat)
          : this(new StreamReader(path, encoding ?? defaultEncoding), fileFormat)
        {
        }

        public char ValueSeparator { get; set; } = ',';

        public char ValuesQualifier { get; set; } = '"';

        /// <summary>
        /// When false, a qualifier character is read as plain text.
        /// </summary>
        public bool Qualified { get; set; } = true;

        /// <summary>
        /// Whitespace around a value that is not qualified is dropped unless these are set.
        /// </summary>
        public bool PreserveLeadingWhiteSpace { get; set; }
        public bool PreserveTrailingWhiteSpace { get; set; }

        /// <summary>
        /// Names the fields of the records read; in a fixed-width file its Lengths give the widths.
        /// </summary>
        public HeaderRecord HeaderRecord { get; set; }

        /// <summary>
        /// Blank lines are not returned as records.
        /// </summary>
        public bool SkipEmptyRecords { get; set; }

        /// <summary>
        /// With HasHeader, the lines that start with HeaderCharacterOfCommentLines are comment
        /// lines and are not returned as records.
        /// </summary>
        public bool HasHeader { get; set; }
        public char HeaderCharacterOfCommentLines { get; set; }

        /// <summary>
        /// A record with fewer values than the header has fields is padded with empty values.
        /// </summary>
        public bool ExpandOutputRecords { get; set; }

        /// <summary>
        /// ReadDataRecord throws EmptyFileException when the text holds no record at all.
        /// </summary>
        public bool ThrowEmptyFileException { get; set; }

        /// <summary>
        /// ReadDataRecord throws UnicodeDataException on a value with a character above 255.
        /// </summary>
        public bool ThrowExceptionUnicodeData { get; set; }

        /// <summary>
        /// The number of data records read so far, which is the 1-based number of the last one.
        /// </summary>
        public long Current { get; private set; }

        public bool HasMoreRecords
        {
            get => this._reader.Peek() != -1;
        }

        public bool PassedFirstRecord { get; set; }

        /// <summary>
        /// Reads the next record as the header and keeps it as HeaderRecord; null at the end.
        /// </summary>
        public HeaderRecord ReadHeaderRecord()
        {
            this.HeaderRecord = HeaderRecord.ParseHeader(this);
            return this.HeaderRecord;
        }

        /// <summary>
        /// Uses a header built from the caller's definition. Nothing is read, so a header line in
        /// the file comes back as the first record, for the caller to skip.
        /// </summary>
        public void ReadHeaderRecord(HeaderRecord headerRecord)
        {
            this.HeaderRecord = headerRecord;
        }

        /// <summary>
        /// The next record, or null at the end of the text.
        /// </summary>
        public DataRecord ReadDataRecord()
        {
            bool wasEmpty = !this.PassedFirstRecord;
            string[] values = this.ParseRecord(this.HeaderRecord);
            while (values != null && ((this.SkipEmptyRecords && values.Length == 1 && values[0].Length == 0) || (this.HasHeader && values[0].StartsWith(this.HeaderCharacterOfCommentLines.ToString()))))
            {
                values = this.ParseRecord(this.HeaderRecord);
            }

            if (values == null)
            {
                if (wasEmpty && this.ThrowEmptyFileException)
                {
                    throw new EmptyFileException("Empty file, no records to read");
                }
                return null;
            }

            this.Current++;
            if (this.ThrowExceptionUnicodeData && values.Any(value => value.Any(c => c > 255)))
            {
                throw new UnicodeDataException($" Unicode data detected in record {this.Current}.");
            }

            List<string> fields = values.ToList();
            if (this.ExpandOutputRecords && this.HeaderRecord != null)
            {
                while (fields.Count < this.HeaderRecord.Values.Count)
                {
                    fields.Add("");
                }
            }
            return new DataRecord(this.HeaderRecord, fields);
        }

        /// <summary>
        /// Up to count records; fewer at the end of the text.
        /// </summary>
        public ICollection<DataRecord> ReadDataRecords(int count)
        {
            List<DataRecord> records = new List<DataRecord>();
            DataRecord record;
            while (records.Count < count && (record = this.ReadDataRecord()) != null)
            {
                records.Add(record);
            }
            return records;
        }

        public bool SkipRecord()
        {
            return this.ParseRecord(this.HeaderRecord) != null;
        }

        public string[] ParseHeaderRecord()
        {
            return this.ParseRecord(null);
        }

        /// <summary>
        /// The values of the next record, or null at the end of the text. For fixed-width text the
        /// header's Lengths give the widths.
        /// </summary>
        public string[] ParseRecord(HeaderRecord header)
        {
            string[] values = this._fileFormat == KBFileFormat.Fxd ? this.ParseFixed(header) : this.ParseDelimited();
            if (values != null)
            {
                this.PassedFirstRecord = true;
            }
            return values;
        }

        private string[] ParseFixed(HeaderRecord header)
        {
            string line = this._reader.ReadLine();
            if (line == null)
            {
                return null;
            }

            IList<int> lengths = header?.Lengths;
            if (lengths == null || lengths.Count == 0)
            {
                return new[] { this.Trim(line) };
            }

            string[] values = new string[lengths.Count];
            int start = 0;
            for (int i = 0; i < lengths.Count; i++)
            {
                values[i] = start < line.Length ? this.Trim(line.Substring(start, Math.Min(lengths[i], line.Length - start))) : "";
                start += lengths[i];
            }
            return values;
        }

        private string[] ParseDelimited()
        {
            int c = this._reader.Read();
            if (c == -1)
            {
                return null;
            }

            List<string> values = new List<string>();
            StringBuilder value = new StringBuilder();
            bool inQualifier = false;
            bool wasQualified = false;
            while (true)
            {
                if (c == -1)
                {
                    values.Add(this.Finish(value, wasQualified));
                    break;
                }

                char ch = (char)c;
                if (inQualifier)
                {
                    if (ch != this.ValuesQualifier)
                    {
                        value.Append(ch);
                    }
                    else if (this._reader.Peek() == this.ValuesQualifier)
                    {
                        value.Append((char)this._reader.Read());
                    }
                    else
                    {
                        inQualifier = false;
                    }
                }
                else if (ch == this.ValueSeparator)
                {
                    values.Add(this.Finish(value, wasQualified));
                    value.Clear();
                    wasQualified = false;
                }
                else if (ch == '\r' || ch == '\n')
                {
                    if (ch == '\r' && this._reader.Peek() == '\n')
                    {
                        this._reader.Read();
                    }
                    values.Add(this.Finish(value, wasQualified));
                    break;
                }
                else if (this.Qualified && ch == this.ValuesQualifier && !wasQualified && value.ToString().Trim().Length == 0)
                {
                    value.Clear();
                    inQualifier = true;
                    wasQualified = true;
                }
                else if (!wasQualified || !char.IsWhiteSpace(ch))
                {
                    // Whitespace between a closing qualifier and the separator is dropped.
                    value.Append(ch);
                }
                c = this._reader.Read();
            }
            return values.ToArray();
        }

        private string Finish(StringBuilder value, bool wasQualified)
        {
            return wasQualified ? value.ToString() : this.Trim(value.ToString());
        }

        private string Trim(string value)
        {
            if (!this.PreserveLeadingWhiteSpace)
            {
                value = value.TrimStart();
            }
            if (!this.PreserveTrailingWhiteSpace)
            {
                value = value.TrimEnd();
            }
            return value;
        }

        public void Close()
        {
            this._reader.Close();
        }

        public void Dispose()
        {
            this.Close();
        }
    }
}
