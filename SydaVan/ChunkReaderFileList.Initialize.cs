using System.Collections.Generic;
using SydaVan.Engine.Cleanse.Api;

partial class ChunkReaderFileList
{
    /// <summary>
    /// The inputs, the watch list and each file's address and name column indexes are worked out
    /// the way InputChunkReader does it, with one FileCount per input file. A watch list that is not
    /// a List&lt;int&gt; means no watch list.
    /// </summary>
    private void Initialize(object input, object matchWatchList, int chunkSize)
    {
        InputChunkReader columns = new InputChunkReader(input, matchWatchList, chunkSize);
        _input = columns.inputs;
        _matchWatchList = columns.sequenceFilter;
        _addrCols = columns.addrIndexes;
        _nameCols = columns.nameIndexes;
        _chunkSize = chunkSize;
        _inputFiles.AddRange(columns.InputFiles);
    }
}
