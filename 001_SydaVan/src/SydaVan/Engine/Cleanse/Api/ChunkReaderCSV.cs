/*
 * Reads a '|'-delimited text file and streams its data rows as fixed-size chunks of OutputRecord.
 * Call Open first. It unpacks the file into a CsvReader and reads the header line. From that line
 * it records which columns hold address data and which hold name parts, and how names should be
 * parsed. Chunks then reads the remaining rows. It can keep or drop rows by one field's value,
 * numbers each row, and groups the rows into IOChunk batches of ChunkSize. The reader is disposed
 * in a finally block unless the enumeration is suspended at a mid-stream yield.
 */
using SydaVan.Engine.Cleanse.Api.ApiMessages;
using ParseNameFrom = SydaVan.SwiftBase.DataDefinitions.FileFormatWizard.ParseNameFrom;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SydaVan.SwiftBase.Readers.KBCSV;
using SydaVan.Engine.Cleanse.Api.Records;
using SydaVan.SwiftBase.Data;

namespace SydaVan.Engine.Cleanse.Api
{
    public class ChunkReaderCSV : IChunkReader
    {
        private CsvReader csv;
        /// <summary>
        /// Stays TFSXFields unless Open finds a "&amp;Title" column in the header, in which case it
        /// becomes NameField.
        /// </summary>
        private ParseNameFrom parseType = ParseNameFrom.TFSXFields;
        private string path;
        private Filter filter;
        /// <summary>
        /// Zero-based header positions of the address columns, in header order; every record built
        /// by Chunks receives this list.
        /// </summary>
        private List<int> addrIndexes = new List<int>();
        /// <summary>
        /// Zero-based header positions of the "&amp;Title", "&amp;Forename", "&amp;Surname" and
        /// "&amp;Affix" columns, in the order they appear in the header.
        /// </summary>
        private List<int> nameIndexes = new List<int>();
        private int chunkSize;
        private int chunksYielded;
        private int chunksBuilt;
        private int currentInputIndex;
        private string currentInputName;
        private int currentInputProgress;
        private readonly int numberOfInputFiles = 1;

        private int totalInputProgress;
        private readonly List<FileCount> inputFiles;

        private int ChunksBuilt
        {
            get { return this.chunksBuilt; }
            set { this.chunksBuilt = value; }
        }

        public int ChunkSize
        {
            get { return this.chunkSize; }
            set { this.chunkSize = value; }
        }

        public int ChunksYielded
        {
            get { return this.chunksYielded; }
            set { this.chunksYielded = value; }
        }

        public int CurrentInputIndex
        {
            get { return this.currentInputIndex; }
            set { this.currentInputIndex = value; }
        }

        public string CurrentInputName
        {
            get { return this.currentInputName; }
            set { this.currentInputName = value; }
        }

        public int CurrentInputProgress
        {
            get { return this.currentInputProgress; }
            set { this.currentInputProgress = value; }
        }

        public int NumberOfInputFiles
        {
            get { return this.numberOfInputFiles; }
        }

        public int TotalInputProgress
        {
            get { return this.totalInputProgress; }
            set { this.totalInputProgress = value; }
        }

        public List<FileCount> InputFiles
        {
            get
            {
                return this.inputFiles;
            }
        }

        public void Open(object input, object filter, int chunkSize)
        {
            this.path = input as string;
            this.filter = filter as Filter;
            this.ChunkSize = chunkSize;

            // Unpack runs outside the try, so if it fails there is no reader to dispose.
            this.csv = CsvReader.Unpack(this.path, Encoding.Default);
            try
            {
                // The delimiter must be set before the first ReadLine so the header is split on
                // '|'.
                this.csv.SetDelimiter('|');

                int i = 0;
                int addressNumber;
                // Consumes the header line, so Chunks starts at the first data row. i counts every
                // column, so the stored indexes are positions in the full row. For example, the
                // header "Id|~1|~X|&Surname" gives addrIndexes [1] and nameIndexes [3], and
                // parseType stays TFSXFields, because "~X" fails int.TryParse and there is no
                // "&Title".
                foreach (string column in this.csv.ReadLine().InputData)
                {
                    if (column.StartsWith("~", StringComparison.Ordinal))
                    {
                        if (int.TryParse(column.Substring(1), out addressNumber))
                        {
                            this.addrIndexes.Add(i);
                        }
                    }
                    else if (column == "&Title" || column == "&Forename" || column == "&Surname" || column == "&Affix")
                    {
                        if (column == "&Title")
                        {
                            this.parseType = ParseNameFrom.NameField;
                        }
                        this.nameIndexes.Add(i);
                    }
                    i++;
                }
            }
            catch
            {
                // A failure while reading the header disposes the reader before the exception is
                // rethrown.
                this.CloseReader();
                throw;
            }
        }

        private void CloseReader()
        {
            this.csv.Dispose();
        }

        public IEnumerable<IOChunk> Chunks()
        {
            IOChunk chunk = new IOChunk();
            this.ChunksBuilt = 0;
            this.CurrentInputIndex = 0;
            this.CurrentInputName = this.path;
            int recordsInChunk = 0;
            this.totalInputProgress = 0;
            // There is no reopen here, so a second call to Chunks() after an abandoned enumeration
            // continues from where the reader stopped, not from the start; the reader is closed
            // once the records run out or reading fails. currentInputProgress is also not reset.
            bool paused = false;
            try
            {
                DataRecord record = this.csv.GetNextRecord();
                while (record != null)
                {
                    // The counters increase before the filter runs, so skipped rows still use up
                    // numbers. If row 2 is filtered out, the next kept row gets RecordNumber 3.
                    this.totalInputProgress++;
                    this.currentInputProgress++;

                    if (this.filter != null)
                    {
                        // ElementAt throws when FieldIndex is past the end of the row, and the
                        // finally block then closes the reader. Include drops rows whose value
                        // differs from FieldValue, and Exclude drops rows whose value equals it.
                        // Both use exact string equality.
                        string sourceVal = record.InputData.ElementAt(this.filter.FieldIndex);
                        if (sourceVal != this.filter.FieldValue && this.filter.Action == FilterAction.Include)
                        {
                            record = this.csv.GetNextRecord();
                            continue;
                        }
                        if (this.filter.FieldValue == sourceVal && this.filter.Action == FilterAction.Exclude)
                        {
                            record = this.csv.GetNextRecord();
                            continue;
                        }
                    }

                    OutputRecord outputRecord;
                    {
                        outputRecord = new OutputRecord();

                        outputRecord.Narrative = this.totalInputProgress.ToString();
                        outputRecord.RecordNumber = this.totalInputProgress;
                        outputRecord.InputData = record.InputData.ToArray();
                        outputRecord.InputIndex = this.currentInputIndex;

                        outputRecord.AddrIndexes = this.addrIndexes;
                        outputRecord.NameIndexes = this.nameIndexes;
                        outputRecord.SourceOfName = this.parseType;
                    }

                    // A full chunk is emitted only when the next kept row arrives. With chunkSize
                    // 3, row 4 causes rows 1 to 3 to be yielded, and a new chunk starts holding
                    // row 4 with a count of 1.
                    if (recordsInChunk == this.chunkSize)
                    {
                        this.chunksBuilt++;
                        this.chunksYielded++;
                        // The flag marks that the iterator is suspended at this yield. If the
                        // caller disposes the enumerator here, finally sees paused true and leaves
                        // the reader open. The final yield below sets no flag, so disposing there
                        // does close the reader.
                        paused = true;
                        yield return chunk;
                        paused = false;

                        chunk = new IOChunk();
                        chunk.Insert(outputRecord);
                        recordsInChunk = 1;
                    }
                    else
                    {
                        chunk.Insert(outputRecord);
                        recordsInChunk++;
                    }
                    record = this.csv.GetNextRecord();
                }
                // Emits the last, partly filled chunk. If no row survives the filter, nothing is
                // yielded.
                if (recordsInChunk > 0)
                {
                    this.chunksBuilt++;
                    this.chunksYielded++;
                    yield return chunk;
                }
            }
            finally
            {
                if (!paused)
                {
                    this.CloseReader();
                }
            }
        }
    }
}
