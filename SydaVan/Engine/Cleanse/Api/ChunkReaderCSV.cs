/*
 * Reads one pipe-separated UTF-8 file and yields its rows as OutputRecord chunks of ChunkSize,
 * optionally dropping rows through a Filter. Open must run first: it reads the header, picks the
 * address and name columns from the header names and keeps the reader open for Chunks. Chunks
 * closes the reader once the rows run out. Every record shares the same address and name index
 * lists.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SydaVan.Engine.Cleanse.Api.ApiMessages;
using SydaVan.Engine.Cleanse.Api.Records;

namespace SydaVan.Engine.Cleanse.Api
{
    public class ChunkReaderCSV : IChunkReader
    {
        private SydaVan.SwiftBase.Readers.KBCSV.CsvReader _r;
        private string _fileName;
        private int _chunkSize;
        private Filter _filter;
        private SydaVan.SwiftBase.DataDefinitions.FileFormatWizard.ParseNameFrom _sourceOfName = SydaVan.SwiftBase.DataDefinitions.FileFormatWizard.ParseNameFrom.TFSXFields;
        private List<int> _addrIndexes = new List<int>();
        private List<int> _nameIndexes = new List<int>();

        private int ChunkSequence { get; set; }
        public int ChunkSize { get { return _chunkSize; } set { _chunkSize = value; } }
        public int ChunksYielded { get; set; }
        private readonly int _inputFileCount = 1;
        public int CurrentInputIndex { get; set; }
        public string CurrentInputName { get; set; }
        public int CurrentInputProgress { get; set; }
        public int NumberOfInputFiles { get { return _inputFileCount; } }
        public int TotalInputProgress { get; set; }
        private readonly List<FileCount> _inputFiles;
        public List<FileCount> InputFiles { get { return _inputFiles; } }

        public ChunkReaderCSV()
        {
        }

        /// <summary>
        /// Columns are chosen by position: a header named '#' followed by an integer becomes an
        /// address column, and Name, company, business1 or business2 becomes a name column.
        /// Example: the header Id|#1|#x|Name gives address indexes [1] and name indexes [3]. The
        /// Name column switches the name source from TFSXFields to NameField, while company or
        /// business columns alone keep the default.
        /// </summary>
        public void Open(object input, object filter, int chunkSize)
        {
            _fileName = input as string;
            _filter = filter as Filter;
            _chunkSize = chunkSize;
            _r = new SydaVan.SwiftBase.Readers.KBCSV.CsvReader(_fileName, Encoding.UTF8);
            _r.ValueSeparator = '|';
            int idx = 0;
            foreach (string name in _r.ReadHeaderRecord().Values)
            {
                if (name.Length > 0 && name.Substring(0, 1) == "#")
                {
                    if (int.TryParse(name.Substring(1), out _))
                    {
                        _addrIndexes.Add(idx);
                    }
                }
                else
                {
                    if (name == "Name" || name == "company" || name == "business1" || name == "business2")
                    {
                        if (name == "Name") _sourceOfName = SydaVan.SwiftBase.DataDefinitions.FileFormatWizard.ParseNameFrom.NameField;
                        _nameIndexes.Add(idx);
                    }
                }
                idx++;
            }
        }

        /// <summary>
        /// Enumerates the reader opened by Open, which is closed at the end, so a second
        /// enumeration needs another Open. CurrentInputProgress and ChunksYielded are not reset, so
        /// they add up over repeated runs.
        /// </summary>
        public IEnumerable<IOChunk> Chunks()
        {
            IOChunk c = new IOChunk();
            ChunkSequence = 0;
            CurrentInputIndex = 0;
            CurrentInputName = _fileName;
            int recordsWriten = 0; TotalInputProgress = 0;
            SydaVan.SwiftBase.Readers.KBCSV.DataRecord dr;
            while ((dr = _r.ReadDataRecord()) != null)
            {
                TotalInputProgress++;
                CurrentInputProgress++;
                // Filtered-out records still count toward progress, so URNString can skip
                // numbers.
                if (_filter != null)
                {
                    string test = dr.Values[_filter.FieldIndex];
                    // Include skips records whose field does not start with FieldValue, and Exclude skips
                    // exact matches only; a record too short for FieldIndex throws.
                    if (!test.StartsWith(_filter.FieldValue) && _filter.Action == FilterAction.Include)
                        continue;
                    if (test == (_filter.FieldValue) && _filter.Action == FilterAction.Exclude)
                        continue;
                }
                OutputRecord r = new OutputRecord();
                r.URNString = TotalInputProgress.ToString();
                r.URN = TotalInputProgress;
                r.InputData = dr.Values.ToArray();
                r.InputFileIndex = CurrentInputIndex;
                // These are the list instances filled by Open, not copies, so every record refers
                // to the same lists.
                r.AddrIndexes = _addrIndexes;
                r.NameIndexes = _nameIndexes;
                r.SourceOfName = _sourceOfName;
                // The size check comes before adding, so a full chunk is yielded only once a
                // further row passes the filter. Leftover rows are yielded after the reader has
                // been closed.
                if (recordsWriten == ChunkSize)
                {
                    ChunkSequence++;
                    ChunksYielded++;
                    yield return c;
                    c = new IOChunk();
                    recordsWriten = 0;
                }
                c.Add(r);
                recordsWriten++;
            }
            _r.Close();
            if (recordsWriten > 0)
            {
                ChunkSequence++;
                ChunksYielded++;
                yield return c;
            }
        }
    }
}
