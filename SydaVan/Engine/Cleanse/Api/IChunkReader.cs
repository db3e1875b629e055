/*
 * Contract for splitting input files into IOChunk batches, returned as an IEnumerable by Chunks.
 * Settable counters cover chunk size, chunks yielded, and current and total progress; the file
 * count and the file list are read-only.
 */
using SydaVan.Engine.Cleanse.Api.ApiMessages;
using SydaVan.Engine.Cleanse.Api.Records;
using System.Collections.Generic;

namespace SydaVan.Engine.Cleanse.Api
{
    public interface IChunkReader
    {
        int ChunkSize { get; set; }
        int ChunksYielded { get; set; }
        int CurrentInputIndex { get; set; }
        string CurrentInputName { get; set; }
        int CurrentInputProgress { get; set; }
        int NumberOfInputFiles { get; }
        int TotalInputProgress { get; set; }
        List<FileCount> InputFiles { get; }

        IEnumerable<IOChunk> Chunks();
    }
}
