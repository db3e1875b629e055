/*
 * Reads a list of delimited input files in order and turns every data row into an OutputRecord,
 * grouping records into chunks of ChunkSize that run across file boundaries. The per-file column
 * lists in _addrCols and _nameCols and the FileCount entries in InputFiles are indexed by each
 * file's position in _input, so each must hold one entry per input file before Chunks runs. While
 * enumeration is in progress, the Current* properties, TotalInputProgress and each
 * FileCount.Records report progress. When _matchWatchList is set, only chunks whose first record's
 * Sequence appears in it are handed back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SydaVan.Engine.Cleanse.Api;
using SydaVan.Engine.Cleanse.Api.ApiMessages;
using SydaVan.Engine.Cleanse.Api.Records;
using SydaVan.Engine.Cleanse.Params;
using SydaVan.SwiftBase.Readers;

partial class ChunkReaderFileList : IChunkReader
{
    private List<InputDataFileCleanse> _input;
    private List<List<int>> _addrCols = new List<List<int>>();
    private List<List<int>> _nameCols = new List<List<int>>();
    private int _chunkSize;
    private List<int> _matchWatchList;
    private List<string> _watchIndex;

    public int ChunkSize { get { return _chunkSize; } set { _chunkSize = value; } }
    public int NumberOfInputFiles { get { return _input.Count; } }
    public int ChunksYielded { get; set; }
    private int ChunkSequence { get; set; }
    private readonly List<FileCount> _inputFiles = new List<FileCount>();
    public List<FileCount> InputFiles { get { return _inputFiles; } }
    public int CurrentInputIndex { get; set; }
    public int CurrentInputProgress { get; set; }
    public string CurrentInputName { get; set; }

    public int TotalInputProgress { get; set; }

    public ChunkReaderFileList()
    {
    }

    public ChunkReaderFileList(object input, object matchWatchList, int chunkSize)
    {
        Initialize(input, matchWatchList, chunkSize);
    }

    /// <summary>
    /// Zeroes every file's record count so that a repeated enumeration starts its progress from
    /// nothing.
    /// </summary>
    private void ResetInputFileCounts()
    {
        foreach (FileCount fc in InputFiles)
        {
            fc.Records = 0;
        }
    }

    /// <summary>
    /// This is a lazy iterator, so none of the resets below run until the caller starts
    /// enumerating. A full chunk is released only when the next record arrives, and the last
    /// partial chunk is released after every file has been read. ChunksYielded is never reset here,
    /// so it keeps adding up over runs. Example: ChunkSize 3 and seven rows give chunks with URN
    /// 1–3, 4–6 and 7, and a watch list of [4] returns only the middle one.
    /// </summary>
    public IEnumerable<IOChunk> Chunks()
    {
        IOChunk c = new IOChunk();
        ChunkSequence = 0;
        CurrentInputIndex = -1;
        int recordsWriten = 0;
        TotalInputProgress = 0;
        ResetInputFileCounts();
        foreach (InputDataFileCleanse idf in _input)
        {
            CurrentInputIndex++;
            CurrentInputProgress = 0;
            CurrentInputName = Path.Combine(idf.FileDetails.Path, idf.FileDetails.FileName);
            FileCount fileCount = InputFiles[CurrentInputIndex];
            CysalinDataReader reader = new CysalinDataReader(CurrentInputName, idf.Definition);
            SydaVan.SwiftBase.Readers.KBCSV.DataRecord dr = reader.First();
            // When header_rec is set, the first record read is the header, so it is replaced by
            // the next record.
            if (idf.Definition.header_rec)
                dr = reader.ReadDataRecord();
            while (dr != null)
            {
                TotalInputProgress++;
                CurrentInputProgress++;
                OutputRecord r = new OutputRecord();
                // URNString and URN keep counting across files; CurrentInputProgress
                // restarts at zero for each file.
                r.URNString = string.Format("{0}", TotalInputProgress);
                r.URN = TotalInputProgress;
                r.InputData = dr.Values.ToArray();
                r.InputFileIndex = CurrentInputIndex;
                r.AddrIndexes = _addrCols[CurrentInputIndex];
                r.NameIndexes = _nameCols[CurrentInputIndex];
                r.SourceOfName = _input[CurrentInputIndex].ParserNameFieldOptions.SourceOfName;
                r.Sequence = r.URN;

                r.OutputAddress = new string[r.AddrIndexes.Count];
                try
                {
                    int i = 0;
                    foreach (int a in r.AddrIndexes)
                    {
                        // An index of -1, or one past the end of a short row, yields an empty
                        // address field instead of failing. Any other bad index is rethrown as a
                        // general exception.
                        if (a == -1 || r.InputData.Length <= a)
                            r.OutputAddress[i] = "";
                        else
                            r.OutputAddress[i] = r.InputData[a];
                        i++;
                    }
                }
                catch
                {
                    throw new Exception("Bad address index found in input file");
                }
                List<string> names = new List<string>();
                try
                {
                    foreach (int n in r.NameIndexes)
                    {
                        // -1 marks an absent name field. Unlike the address loop, an index beyond
                        // the row throws here.
                        names.Add(n == -1 ? null : r.InputData[n]);
                    }
                }
                catch
                {
                    throw new Exception("Bad name index found in input file");
                }
                r.OutputName = names.ToArray();
                for (int i = 0; i < r.OutputName.Length; i++)
                {
                    if (r.OutputName[i] == null) r.OutputName[i] = "";
                }
                // The size check comes before adding, so a chunk that reaches ChunkSize is held
                // until another record exists. ChunkSequence counts every closed chunk, including
                // those the watch list drops.
                if (recordsWriten == ChunkSize)
                {
                    ChunkSequence++;
                    if (_matchWatchList == null || _matchWatchList.IndexOf(c[0].Sequence) != -1)
                    {
                        ChunksYielded++;
                        yield return c;
                    }
                    c = new IOChunk();
                    recordsWriten = 0;
                }
                c.Add(r);
                recordsWriten++;
                dr = reader.ReadDataRecord();
                fileCount.Records = CurrentInputProgress;
            }
            reader.CloseReader();
            fileCount.Records = CurrentInputProgress;
        }

        if (recordsWriten > 0)
        {
            ChunkSequence++;
            if (_matchWatchList == null || _matchWatchList.IndexOf(c[0].Sequence) != -1)
            {
                ChunksYielded++;
                yield return c;
            }
        }
    }
}
