/*
 * Works out the layout of a text input given as a path, stream, TextReader or in-memory string:
 * fixed-length (every line the same length) or delimited, and for delimited data which separator
 * is used and how long each field gets. Analyse is the entry point. It scans for characters above
 * code 255, compares line lengths, then either counts fixed-length records or guesses the
 * separator and measures each column with a CsvReader, and finally checks field count and length
 * limits. Every pass shares one _reader, so RewindReader must run between passes. Progress goes
 * out through StatusChanged, where a handler can set the ref cancel flag; the counting loops then
 * close the reader and throw UserCancelledException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using SydaVan.SwiftBase.InputFileAnalysis.StatusMessages;
using SydaVan.SwiftBase.InputFileAnalysis.File.Xsv;
using System.IO;
using SydaVan.SwiftBase.Readers.KBCSV;
using SydaVan.SwiftBase.InputFileAnalysis.Exceptions;
using SydaVan.SwiftBase.Readers.Exceptions;

namespace SydaVan.SwiftBase.InputFileAnalysis.File
{
    /// <remarks>
    /// A Flexible File Analyser
    /// </remarks>
    public class SimpleFileAnalyser
    {
        /// <summary>
        /// Candidate separators in priority order; when two score the same, the earlier one wins.
        /// The list is public, so callers can change it before Analyse runs.
        /// </summary>
        public List<char> _possibleDelimiters = new List<char>();

        /// <summary>
        /// When false, Analyse skips the full-input scan for characters above code 255.
        /// </summary>
        private bool _checkForUnicode = true;

        private TextReader _reader;
        /// <summary>
        /// Set only by FromCsvString; RewindReader needs it to rebuild a StringReader, since that
        /// reader cannot seek.
        /// </summary>
        private string _csv;
        /// <summary>
        /// Caps the lines read when testing for equal line lengths and when building separator
        /// histograms.
        /// </summary>
        private const int RecordsToDetermineDelimitedConst = 1000;
        private const int RecordsToDetermineDelimiterConst = 1000;
        /// <summary>
        /// Number of records between progress events, and so between chances to cancel.
        /// </summary>
        private const int FLAT_REFRESH_ROW_COUNT = 25000;
        /// <summary>
        /// Delimited inputs with more columns than this are rejected with TooManyFieldsException.
        /// </summary>
        private const int FILE_ANALYSIS_MAX_FIELD_WARN = 655;
        /// <summary>
        /// Used as a field-length limit, not a record count: if any measured column is longer than
        /// this, Analyse measures again with qualifier handling turned off.
        /// </summary>
        private const int FILE_ANALYSIS_MAX_RECORDS_CHECK = 1000;

        /// <summary>
        /// Longest field value allowed in delimited input; checked at the end of Analyse.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _maxDBFFieldLength = 255;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FileAnalysisStatusChangedEventHandler _statusChangedEventHandler;
        public int MaxDbfFieldLength {
            get { return _maxDBFFieldLength; }
            set { _maxDBFFieldLength = value; }
        }

        public int RecordsToDetermineDelimited => RecordsToDetermineDelimitedConst;
        public int RecordsToDetermineDelimiter => RecordsToDetermineDelimiterConst;

        /// <summary>
        /// Write-only switch; the default is true.
        /// </summary>
        public bool CheckForUnicode
        {
            set { _checkForUnicode = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private HeaderRecord _headerRecord;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _recordLength;

        private KBFileFormat _fileFormat = KBFileFormat.Xsv;

        public KBFileFormat FileFormat
        {
            get { return _fileFormat; }
            set { _fileFormat = value; }
        }

        /// <summary>
        /// Record count from the last Analyse, taken from the fixed-length or field-length pass.
        /// </summary>
        private long totalRecords = 0;

        public long TotalRecords
        {
            get { return totalRecords; }
            set { totalRecords = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IList<int> _maximumFieldLengths;

        public IList<int> MaximumFieldLenghts
        {
            get { return _maximumFieldLengths; }
            set { _maximumFieldLengths = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private char _fieldSeperator = ',';

        public char FieldSeperator
        {
            get { return _fieldSeperator; }
            set { _fieldSeperator = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _qualified = true;

        public bool Qualified
        {
            get { return _qualified; }
            set { _qualified = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private char _qualifier = '"';

        public char Qualifier
        {
            get { return _qualifier; }
            set { _qualifier = value; }
        }

        /// <summary>
        /// Set only when all sampled lines share one length; it holds that length in characters,
        /// without the line terminator.
        /// </summary>
        public int RecordLength
        {
            get { return _recordLength; }
            set { _recordLength = value; }
        }

        public HeaderRecord HeaderRecord
        {
            get { return _headerRecord; }
            set { _headerRecord = value; }
        }

        /// <summary>
        /// Adds and removes handlers without a lock, using a compare-and-swap loop.
        /// </summary>
        public event FileAnalysisStatusChangedEventHandler StatusChanged
        {
            add
            {
                FileAnalysisStatusChangedEventHandler prevHandler;
                FileAnalysisStatusChangedEventHandler newHandler;
                // If another thread changed the handler field between the read and the swap,
                // CompareExchange returns a different delegate, so the combine is redone on the
                // fresh value.
                do
                {
                    prevHandler = _statusChangedEventHandler;
                    newHandler = (FileAnalysisStatusChangedEventHandler) Delegate.Combine(prevHandler, value);
                } while (Interlocked.CompareExchange(ref _statusChangedEventHandler, newHandler, prevHandler) !=
                         prevHandler);
            }
            remove
            {
                FileAnalysisStatusChangedEventHandler prevHandler;
                FileAnalysisStatusChangedEventHandler newHandler;
                do
                {
                    prevHandler = _statusChangedEventHandler;
                    newHandler = (FileAnalysisStatusChangedEventHandler) Delegate.Remove(prevHandler, value);
                } while (Interlocked.CompareExchange(ref _statusChangedEventHandler, newHandler, prevHandler) !=
                         prevHandler);
            }
        }

        /// <summary>
        /// A null argument throws a plain Exception. The string is kept so later passes can re-read
        /// it from the start.
        /// </summary>
        public static SimpleFileAnalyser FromCsvString(string csv)
        {
            if (csv == null) throw new Exception(nameof(csv));
            var analyser = new SimpleFileAnalyser(new StringReader(csv));
            analyser._csv = csv;
            return analyser;
        }

        /// <summary>
        /// The stream and path overloads default to UTF-8 and wrap the source in a StreamReader,
        /// which is the form RewindReader can seek.
        /// </summary>
        public SimpleFileAnalyser(Stream stream): this(stream, System.Text.Encoding.UTF8)
        {
            
        }

        public SimpleFileAnalyser(string path): this(path, System.Text.Encoding.UTF8)
        {
            
        }

        public SimpleFileAnalyser(Stream stream, System.Text.Encoding encoding): this(new StreamReader(stream, encoding))
        {
            
        }

        public SimpleFileAnalyser(string path, System.Text.Encoding encoding): this(new StreamReader(path, encoding))
        {
            
        }

        /// <summary>
        /// Rewinding works only for a StreamReader over a seekable stream, or a StringReader made
        /// by FromCsvString.
        /// </summary>
        public SimpleFileAnalyser(TextReader reader)
        {
            _reader = reader;
            Initialise();
        }

        /// <summary>
        /// Fills the candidate separators: pipe, comma, tab, asterisk.
        /// </summary>
        private void Initialise()
        {
            _possibleDelimiters.Clear();
            _possibleDelimiters.Add('|');
            _possibleDelimiters.Add(',');
            _possibleDelimiters.Add('\t');
            _possibleDelimiters.Add('*');
        }

        /// <summary>
        /// The handler gets userCancelled by reference and can set it to true to ask the running
        /// pass to stop.
        /// </summary>
        protected virtual void OnStatusChangedEvent(FileAnalysisStatusChangedEventArgs e, ref bool userCancelled)
        {
            if (_statusChangedEventHandler != null)
                _statusChangedEventHandler(this, e, ref userCancelled);
        }

        /// <summary>
        /// The caller's flag goes into the event args as the finished value and is also passed by
        /// reference as the cancel flag. Whatever the handler writes to it comes back to the
        /// caller.
        /// </summary>
        private void DoRefresh(string phase, int phaseNumber, int record, ref bool bFinished)
        {
            var fscea = new FileAnalysisStatusChangedEventArgs(phase, phaseNumber, record, 0, bFinished, 0);
            OnStatusChangedEvent(fscea, ref bFinished);
        }

        /// <summary>
        /// Counts how many times sep occurs in one line and adds one to the histogram bucket for
        /// that count. For "a,b,c" with ',' the count is 2, so count[2] goes up by one.
        /// </summary>
        private void AnalyseForDelimiters(string s, char sep, int[] count)
        {
            var fieldCount = 0;
            var textLine = s;
            foreach (var t in textLine)
            {
                // process characters
                if (t == sep)
                    fieldCount++;
            }
            
            // The bucket index is the separator count, so it must be less than the histogram's
            // length of 9999.
            count[fieldCount] = count[fieldCount] + 1;
        }

        /// <summary>
        /// Builds, for each candidate separator, a histogram of separators per line over the first
        /// 1000 lines at most. Each candidate is scored as its most common per-line count divided
        /// by how many different per-line counts occurred. A high, steady count wins.
        /// </summary>
        private char AnalyseDelimited()
        {
            //  reuturn the delimiter for the file

            const string refreshActivity = "Analysing For Delimiters";

            bool bUserCancel = false;

            DoRefresh(refreshActivity, 1, 0, ref bUserCancel);

            // Each candidate gets its own histogram of this size, indexed by separators per line.
            const int maximumFieldsInAnyRecord = 9999;
            var counts = new List<int[]>();
            var maxcounts = new List<int>();
            var sepcounts = new List<int>();

            foreach (var unused in _possibleDelimiters)
            {
                var data = new int[maximumFieldsInAnyRecord];
                for (var i = 0; i < data.Length; i++)
                {
                    data[i] = 0;
                }

                counts.Add(data);
                maxcounts.Add(-1);
                sepcounts.Add(0);
            }

            // read first 1000 lines to determine file type
            var fileline = _reader.ReadLine();
            if (fileline == null) throw new Exception("cannot parse file");
            for (var i = 0; i < _possibleDelimiters.Count; i++)
            {
                AnalyseForDelimiters(fileline, _possibleDelimiters[i], counts[i]);
            }

            var linesRead = 1;

            fileline = _reader.ReadLine();
            while (fileline != null)
            {
                linesRead++;

                for (var i = 0; i < _possibleDelimiters.Count; i++)
                {
                    AnalyseForDelimiters(fileline, _possibleDelimiters[i], counts[i]);
                }

                // The first line was read before the loop, so the loop stops once 1000 lines in
                // total have been seen.
                if (linesRead == RecordsToDetermineDelimitedConst) break;

                fileline = _reader.ReadLine();
            }

            // maxcounts[j] ends up as the mode of the histogram, the per-line count seen most
            // often. Because the comparison is strict, a tie keeps the smaller count. Lines with
            // no separator land in bucket 0 and take part.
            for (var j = 0; j < _possibleDelimiters.Count; j++)
            {
                for (var si = 0; si < counts[j].Length; si++)
                {
                    if (maxcounts[j] < 0 || counts[j][si] > counts[j][maxcounts[j]])
                    {
                        // The check compares against the count held at the previous best index,
                        // so the result is the most frequent separator count per line.
                        maxcounts[j] = si; //  count of delimiters per line for each delimiter
                    }
                    
                    // This counts the histogram buckets that are non-empty, meaning how many
                    // different per-line totals occurred. It is not a count of lines.
                    if (counts[j][si] > 0)
                    {
                        sepcounts[j] = sepcounts[j] + 1; //  number of records for each delimiter 
                    }
                }
            }

            // Example: 1000 lines each holding 4 commas and no pipes. Pipe gives mode 0 over 1
            // distinct count, score 0. Comma gives 4/1 = 4. Comma wins.
            var bestdelim = -1;
            double bestscore = -1;
            for (var k = 0; k < _possibleDelimiters.Count; k++)
            {
                if (!(sepcounts[k] > 0)) continue;
                // Both operands are int, so the division truncates before widening to double. A
                // mode of 3 over 2 distinct counts scores 1, not 1.5.
                var score = maxcounts[k]/sepcounts[k];
                // ReSharper disable once InvertIf
                if (score > bestscore)
                {
                    bestscore = score;
                    bestdelim = k;
                }
            }

            // At least one line was read, so every candidate has a non-zero distinct count and a
            // score of at least 0. The comma fallback only applies when the candidate list is
            // empty.
            return bestdelim == -1 ? ',' : _possibleDelimiters[bestdelim];
        }

        /// <summary>
        /// A StringReader made from _csv is replaced with a fresh one. Otherwise the underlying
        /// stream is seeked to the start and the buffered text is dropped, so the next ReadLine
        /// starts at the first line.
        /// </summary>
        private void RewindReader()
        {
            if (_csv != null && _reader is StringReader)
            {
                _reader = new StringReader(_csv);
                return;
            }
            (_reader as StreamReader).BaseStream.Seek(0, SeekOrigin.Begin);
            (_reader as StreamReader).DiscardBufferedData();
        }

        /// <summary>
        /// Tracks the longest value per column position over every record the reader returns. Rows
        /// with more values than seen so far add new zero entries, so ragged rows widen the result.
        /// The returned list is the header's own Lengths list, not a copy.
        /// </summary>
        public IList<int> GetMaxFieldLengths(CsvReader reader, out long records)
        {
            const string refreshActivity = "Calculate Max Field Lengths";
            var bUserCancel = false;

            DoRefresh(refreshActivity, 2, 0, ref bUserCancel);

            // Lengths left from earlier use are reset to zero, so only this pass counts.
            if (reader.HeaderRecord == null)
            {
                reader.HeaderRecord = new HeaderRecord();
            }

            for (var i = 0; i < reader.HeaderRecord.Lengths.Count; i++)
            {
                reader.HeaderRecord.Lengths[i] = 0;
            }

            reader.ThrowExceptionUnicodeData = true;
            reader.ThrowEmptyFileException = true;
            var dataRecord = reader.ReadDataRecord();

            var lineCount = 0;
            while (dataRecord != null)
            {
                lineCount++;

                while (dataRecord.Values.Count > reader.HeaderRecord.Lengths.Count)
                {
                    reader.HeaderRecord.Lengths.Add(0);
                }

                for (var i = 0; i < dataRecord.Values.Count; i++)
                {
                    var size = dataRecord.Values[i].Length;
                    
                    if (size > reader.HeaderRecord.Lengths[i])
                    {
                        reader.HeaderRecord.Lengths[i] = size;
                    }
                }

                // ReSharper disable once InvertIf
                if (lineCount%FLAT_REFRESH_ROW_COUNT == 0)
                {
                    // Every 25000 records, progress is reported; if a handler asks to cancel, the
                    // reader is closed and UserCancelledException is thrown.
                    DoRefresh(refreshActivity, 2, lineCount, ref bUserCancel);

                    if (bUserCancel)
                    {
                        reader.Close();

                        throw new UserCancelledException("Maximum Field Lengths Cancelled By User");
                    }
                }

                dataRecord = reader.ReadDataRecord();
            }

            // records is only assigned once all records have been read; a cancelled pass leaves by
            // the exception instead.
            records = lineCount;

            return reader.HeaderRecord.Lengths;
        }

        /// <summary>
        /// Counts the records a CsvReader returns for fixed-length or delimited input, with
        /// progress and cancellation every 25000 records. Any other format throws.
        /// </summary>
        public long GetTotalRecords(CsvReader reader, KBFileFormat fileformat)
        {
            const string refreshActivity = "Calculate Total Record Count";
            var bUserCancel = false;

            DoRefresh(refreshActivity, 0, 0, ref bUserCancel);

            if (fileformat == KBFileFormat.Xsv ||
                fileformat == KBFileFormat.Fxd)
            {
                reader.ThrowExceptionUnicodeData = true;
                reader.ThrowEmptyFileException = true;

                DataRecord dataRecord = reader.ReadDataRecord();

                var countData = 0;

                while (true)
                {
                    if (dataRecord == null)
                    {
                        break;
                    }

                    countData++;
                    // The next record is fetched before the progress check, so cancelling after
                    // record 25000 leaves the reader one record further on.
                    dataRecord = reader.ReadDataRecord();

                    // ReSharper disable once InvertIf
                    if (countData%FLAT_REFRESH_ROW_COUNT == 0)
                    {
                        DoRefresh(refreshActivity, 0, countData, ref bUserCancel);

                        if (!bUserCancel) continue;

                        reader.Close();

                        throw new UserCancelledException("Fixed Length Field Analysis Cancelled by User");
                    }
                }

                return countData;
            }
            else
            {
                throw new Exception(string.Format("Unexpected file format {0}", fileformat));
            }
        }

        /// <summary>
        /// Compares the length of the first line with each following line, up to 1000 lines, and
        /// stops at the first difference. Example: "ABC", "DEF", "GH" gives false at the third
        /// line. Lengths exclude line terminators because ReadLine strips them. The reader is
        /// rewound before returning.
        /// </summary>
        private bool IdenticalRecordLengths(out int rl)
        {
            var s = _reader.ReadLine();
            if (s == null)
            {
                throw new EmptyFileException("Empty file, cannot analyse delimiters");
            }

            var firstRecordLength = s.Length;
            var result = true;
            rl = firstRecordLength;

            var lineCount = 1;
            s = _reader.ReadLine();
            while (s != null)
            {
                lineCount++;
                if (firstRecordLength != s.Length)
                {
                    result = false;
                    break;
                }

                if (lineCount == RecordsToDetermineDelimitedConst) break;

                s = _reader.ReadLine();
            }

            // Always rewinds here, so callers start the next pass from the top.
            RewindReader();

            // A one-line input has nothing to compare with, so it is treated as fixed length.
            if (lineCount == 1) result = true;

            return result;
        }

        /// <summary>
        /// The order matters: the Unicode scan, the length test, separator detection and measuring
        /// each read from the start, with a rewind in between. A cancel flag set by the handler for
        /// this first event is not checked afterwards.
        /// </summary>
        public void Analyse()
        {
            var rl = 0;
            const string refreshActivity = "Parsing File";
            bool bUserCancel = false;

            DoRefresh(refreshActivity, 3, 0, ref bUserCancel);

            CheckForUnicodeData();

            // Reads the first line and throws EmptyFileException when there is none.
            var isflat = IdenticalRecordLengths(out rl);

            if (isflat)
            {
                RecordLength = rl;
            }

            // Fixed-length input is treated as one unnamed field as wide as the whole line, and is
            // only counted, not measured per field.
            if (isflat)
            {
                _fileFormat = KBFileFormat.Fxd;

                RewindReader();

                var reader = new CsvReader(_reader, KBFileFormat.Fxd);
                reader.HeaderRecord = new HeaderRecord();
                reader.HeaderRecord.Values.Add("");
                reader.HeaderRecord.Lengths.Add(RecordLength);
                MaximumFieldLenghts = new List<int>();
                MaximumFieldLenghts.Add(RecordLength);

                totalRecords = GetTotalRecords(reader, KBFileFormat.Fxd);
                _headerRecord = reader.HeaderRecord;
            }
            else
            {
                _fileFormat = KBFileFormat.Xsv;

                RewindReader();

                // The separator guess takes over from any FieldSeperator set before Analyse, while
                // Qualified and Qualifier set by the caller are used as given.
                FieldSeperator = AnalyseDelimited();

                RewindReader();

                var reader = new CsvReader(_reader)
                {
                    Qualified = Qualified,
                    ValuesQualifier = Qualifier,
                    ValueSeparator = FieldSeperator
                };
                reader.HeaderRecord = new HeaderRecord();

                // After this call MaximumFieldLenghts and _headerRecord share the same Lengths
                // list.
                MaximumFieldLenghts = GetMaxFieldLengths(reader, out totalRecords);
                _headerRecord = reader.HeaderRecord;

                if (MaximumFieldLenghts.Count > FILE_ANALYSIS_MAX_FIELD_WARN)
                {
                    throw new TooManyFieldsException(string.Format(ErrorMessages.DelimitedAnalysisTooManyFields,
                        MaximumFieldLenghts.Count));
                }

                // If any column is longer than 1000 characters, the input is read again with
                // Qualified set to false and measured once more. The Qualified property stays
                // false afterwards. Example: one field of 1200 characters triggers the re-read.
                foreach (var fieldLength in MaximumFieldLenghts)
                {
                    if (fieldLength > FILE_ANALYSIS_MAX_RECORDS_CHECK)
                    {
                        Qualified = false;
                        RewindReader();
                        reader = new CsvReader(_reader)
                        {
                            Qualified = Qualified,
                            ValuesQualifier = Qualifier,
                            ValueSeparator = FieldSeperator
                        };
                        reader.HeaderRecord = new HeaderRecord();
                        MaximumFieldLenghts = GetMaxFieldLengths(reader, out totalRecords);
                        _headerRecord = reader.HeaderRecord;
                        break;
                    }
                }
            }

            // The length limit applies only to delimited input. The first column over
            // MaxDbfFieldLength (default 255) throws, naming its zero-based index, its length and
            // the limit.
            if (_fileFormat != KBFileFormat.Fxd)
            {
                for (var i = 0; i < MaximumFieldLenghts.Count; i++)
                {
                    if (MaximumFieldLenghts[i] > MaxDbfFieldLength)
                    {
                        throw new MaximumFieldLengthExceededException(
                            string.Format(ErrorMessages.FieldLengthExceededDbfLimit, i, MaximumFieldLenghts[i],
                                MaxDbfFieldLength));
                    }
                }
            }
        }

        /// <summary>
        /// Reads the whole input, not just a sample, and throws UnicodeDataException at the first
        /// line holding a character above code 255. The message includes the full offending line.
        /// An empty input throws EmptyFileException. The reader is rewound only when the scan
        /// passes.
        /// </summary>
        public void CheckForUnicodeData()
        {
            if (!_checkForUnicode) return;
            var line = _reader.ReadLine();
            if (line == null)
            {
                throw new EmptyFileException("Empty file, cannot check for unicode data");
            }

            while (line != null)
            {
                if (ContainsUnicodeCharacter(line))
                {
                    var msg = $" Unicode data detected in line {line}.";
                    throw new UnicodeDataException(msg);
                }

                line = _reader.ReadLine();
            }
            
            RewindReader();
        }

        /// <summary>
        /// Checks each UTF-16 code unit against 255, the end of the Latin-1 range. 'é' (233) passes
        /// and '€' (8364) is flagged.
        /// </summary>
        public bool ContainsUnicodeCharacter(string input)
        {
            const int maxAnsiCode = 255;
            var result = input.Any(c => c > maxAnsiCode);
            return result;
        }

        /// <summary>
        /// Closes whichever reader is current; after a string rewind, that is the most recently
        /// created StringReader.
        /// </summary>
        public void CloseReader()
        {
            _reader?.Close();
        }
    }
}
