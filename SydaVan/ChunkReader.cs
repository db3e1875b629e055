using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SydaVan.Engine.Cleanse.Api;
using SydaVan.Engine.Cleanse.Api.ApiMessages;
using SydaVan.Engine.Cleanse.Api.Records;

class ChunkReader : IChunkReader
{
    List<FileAlias> staticFiles;
    Filter filter;

    public string GetFilterValue(FilterTarget filterTarget, OutputRecord record) => filterTarget switch
    {
        FilterTarget.NewAddressDatasetId => record.NewAddressMatches.Any() ? record.NewAddressMatches.First().DatasetId.ToString() : "",
        FilterTarget.NewOccupierDatasetId => record.NewOccupierMatches.Any() ? record.NewOccupierMatches.First().DatasetId.ToString() : "",
        FilterTarget.SuppressDatasetId => record.SuppressMatches.Any() ? record.SuppressMatches.First().DatasetId.ToString() :
                                          record.AttributeMatches.Any() ? record.AttributeMatches.First().DatasetId.ToString() : "",
        _ => throw new ArgumentException("Invalid filter target")
    };

    readonly List<FileCount> inputFiles = new();
    public List<FileCount> InputFiles => inputFiles;

    public ChunkReader() { }
    public ChunkReader(object fileAliases, object filter, int chunkSize)
    {
        // A wrong argument type becomes null here. A null filter turns off filtering.
        staticFiles = fileAliases as List<FileAlias>;
        this.filter = filter as Filter;
        if (staticFiles == null)
            throw new ArgumentException("Missing list of files to write");
        ChunkSize = chunkSize;

        // Leaves the progress values at the last file. Chunks resets them before reading.
        foreach (var fileAlias in staticFiles)
        {
            CurrentInputIndex++;
            CurrentInputProgress = 0;
            CurrentInputName = fileAlias.Filename;
            inputFiles.Add(new FileCount { FilePath = fileAlias.Filename, Records = 0 });
        }
    }

    /// <summary>
    /// Return the desired number of records per chunk.
    /// </summary>
    public int ChunkSize { get; set; }

    /// <summary>
    /// Gets the number of input files being cleansed
    /// </summary>
    public int NumberOfInputFiles => staticFiles.Count();

    /// <summary>
    /// Gets the number of chunks returned so far
    /// </summary>
    public int ChunksYielded { get; set; }

    int TotalChunksYielded { get; set; }

    /// <summary>
    /// Gets the index of the input file being cleansed.  This ranges from 0 to (NumberOfInputFiles-1).
    /// </summary>
    public int CurrentInputIndex { get; set; }

    /// <summary>
    /// Gets the number of records processed for the current input file
    /// </summary>
    public int CurrentInputProgress { get; set; }

    /// <summary>
    /// Gets the name of the input file currently being cleansed
    /// </summary>
    public string CurrentInputName { get; set; }

    /// <summary>
    /// Gets the total number of input records processed
    /// </summary>
    public int TotalInputProgress { get; set; }

    void ResetFileCounts()
    {
        foreach (var fileCount in inputFiles)
            fileCount.Records = 0;
    }

    /// <summary>
    /// Returns a read-only list of chunks
    /// </summary>
    public IEnumerable<IOChunk> Chunks()
    {
        var outputChunk = new IOChunk();
        ChunksYielded = 0;
        // Starts at -1 so the increment at the top of each file gives 0 for the first file.
        CurrentInputIndex = -1;
        int recordCount = 0;
        TotalInputProgress = 0;
        ResetFileCounts();
        foreach (var inputFile in staticFiles)
        {
            CurrentInputIndex++;
            CurrentInputProgress = 0;
            CurrentInputName = inputFile.Filename;
            var fileCounts = inputFiles[CurrentInputIndex];
            using var fstr = File.OpenRead(CurrentInputName);
            while (fstr.Position < fstr.Length)
            {
                // Each record is read as a Base128 length-prefixed message with field number 1,
                // until the stream is used up.
                var input = ProtoBuf.Serializer.DeserializeWithLengthPrefix<OutputRecord>(fstr, ProtoBuf.PrefixStyle.Base128, 1);
                TotalInputProgress++;
                CurrentInputProgress++;

                // Perform user-defined filter condition on the input record
                if (filter != null)
                {
                    var filterFieldValue = GetFilterValue(filter.Target, input);
                    // Include keeps only records whose value equals Match, and Exclude drops them.
                    // A record with no dataset compares as an empty string.
                    if (filterFieldValue != filter.FieldValue && filter.Action == FilterAction.Include ||
                        filterFieldValue == filter.FieldValue && filter.Action == FilterAction.Exclude)
                        continue;
                }

                // Numbers come from the overall read count, which also counts dropped records, so
                // kept records can have gaps in their numbering; numbering runs on across files
                // without restarting.
                input.URNString = TotalInputProgress.ToString();
                input.URN = TotalInputProgress;
                // Until the file ends, this is the number of records read up to the last kept one,
                // dropped ones included. At the end it becomes the full read count.
                fileCounts.Records = CurrentInputProgress;
                // A full chunk is only handed out when the next kept record arrives, so the chunk
                // being yielded never includes that record; it starts the new chunk with a count
                // of 1.
                if (recordCount == ChunkSize)
                {
                    ChunksYielded++;
                    TotalChunksYielded++;
                    yield return outputChunk;
                    outputChunk = new IOChunk();
                    outputChunk.Add(input);
                    recordCount = 1;
                    continue;
                }
                outputChunk.Add(input);
                recordCount++;
            }
            fileCounts.Records = CurrentInputProgress;
        }
        // An empty final chunk is never yielded.
        if (recordCount > 0)
        {
            ChunksYielded++;
            TotalChunksYielded++;
            yield return outputChunk;
        }
    }
}
