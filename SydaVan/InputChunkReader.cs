/*
 * Reads a list of mapped input files in order and splits their rows into IOChunk batches of
 * OutputRecord. Chunks depends on the state that Initialize builds, and only the three-argument
 * constructor calls Initialize. Initialize reads each file's header once, registers a FileCount
 * per file and collects the mappings. It then works out per-file positions for a shared set of
 * address fields and for the name fields, and stops if the mappings conflict on address fields.
 * Chunks rereads every file, numbers the rows across the whole job, projects each row's address
 * and name values, and batches them. A chunk is yielded only if its first record passes the
 * optional sequence filter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using SydaVan.SwiftBase;
using SydaVan.Engine.Cleanse.Api;
using SydaVan.Engine.Cleanse.Api.ApiMessages;
using SydaVan.Engine.Cleanse.Api.Records;
using SydaVan.Engine.Cleanse.Params;
using SydaVan.SwiftBase.DataDefinitions;
using SydaVan.SwiftBase.DataDefinitions.Inputs;
using SydaVan.SwiftBase.Readers.KBCSV;
using SydaVan.SwiftBase.Readers;
using ParseNameFrom = SydaVan.SwiftBase.DataDefinitions.FileFormatWizard.ParseNameFrom;
using SydaVan.Engine.Cleanse;

/// <summary>
/// Splits mapped input files into fixed-size chunks of OutputRecord. Records run on across file
/// boundaries, so one chunk can hold rows from two files; InputFileIndex on each record says which file
/// it came from.
/// </summary>
internal class InputChunkReader : IChunkReader
{
    internal List<InputDataFileCleanse> inputs;
    /// <summary>
    /// Holds Sequence values, which equal the job-wide URN. A chunk is yielded only if its first
    /// record's Sequence appears in this list; null yields every chunk. With chunkSize 100, a list
    /// containing 101 yields only the chunk holding records 101 to 200.
    /// </summary>
    internal List<int> sequenceFilter;
    private List<string> fieldIds;
    /// <summary>
    /// One inner list per input file, kept in the same order as inputs and InputFiles; Chunks
    /// selects the list with currentInputIndex.
    /// </summary>
    internal List<List<int>> addrIndexes = new List<List<int>>();
    internal List<List<int>> nameIndexes = new List<List<int>>();
    private int chunkSize;
    private int chunksYielded;
    private int chunksBuilt;
    private int currentInputIndex;
    private int currentInputProgress;
    private string currentInputName;
    private int totalInputProgress;
    public int ChunkSize
    {
        get { return this.chunkSize; }
        set { this.chunkSize = value; }
    }

    public int NumberOfInputFiles
    {
        get { return this.inputs.Count; }
    }

    public int ChunksYielded
    {
        get { return this.chunksYielded; }
        set { this.chunksYielded = value; }
    }

    private int ChunksBuilt
    {
        get { return this.chunksBuilt; }
        set { this.chunksBuilt = value; }
    }

    public int CurrentInputIndex
    {
        get { return this.currentInputIndex; }
        set { this.currentInputIndex = value; }
    }

    public int CurrentInputProgress
    {
        get { return this.currentInputProgress; }
        set { this.currentInputProgress = value; }
    }

    public string CurrentInputName
    {
        get { return this.currentInputName; }
        set { this.currentInputName = value; }
    }

    public int TotalInputProgress
    {
        get { return this.totalInputProgress; }
        set { this.totalInputProgress = value; }
    }

    private readonly List<FileCount> inputFiles = new List<FileCount>();

    public InputChunkReader()
    { }

    public InputChunkReader(object input, object filter, int chunkSize)
    {
        this.Initialize(input, filter, chunkSize);
    }

    private void Initialize(object input, object filter, int chunkSize)
    {
        if (input == null)
        {
            throw new ArgumentNullException("argument 'input' cannot be null");
        }

        this.inputs = input as List<InputDataFileCleanse>;
        // Any filter that is not a List<int> leaves sequenceFilter null, which turns off chunk
        // filtering.
        this.sequenceFilter = filter as List<int>;
        ChunkSize = chunkSize;

        HeaderRecord header;
        List<MapList> maps;
        string conflict;
        try
        {
            header = new HeaderRecord();
            maps = new List<MapList>();

            foreach (InputDataFileCleanse inputFile in this.inputs)
            {
                // Each file is opened here only to fold its header into the combined HeaderRecord.
                // After the loop, CurrentInputName holds the last file's path.
                CysalinDataReader reader = new CysalinDataReader(Path.Combine(inputFile.FileDetails.Path, inputFile.FileDetails.FileName), inputFile.Definition);
                header.AccomodateHeader(reader.HeaderRecord);
                maps.Add(inputFile.Mapping);
                this.CurrentInputName = Path.Combine(inputFile.FileDetails.Path, inputFile.FileDetails.FileName);
                // Each file starts with a count of 0; Chunks fills in the count as it reads.
                FileCount fileCount = new FileCount(Path.GetFileName(this.CurrentInputName), 0, Path.GetFullPath(this.CurrentInputName));
                this.InputFiles.Add(fileCount);
            }
            // Every file looks up the same list of address field ids. This keeps OutputAddress the
            // same length and order for all files, even where a file lacks some of the fields.
            this.fieldIds = MapList.GetAddressFields(maps);

            for (int i = 0; i < this.inputs.Count; i++)
            {
                InputDataFileCleanse inputFile = this.inputs[i];
                MapList map = maps[i];

                List<int> addrFieldIndexes = new List<int>();
                foreach (string id in this.fieldIds)
                {
                    // Chunks treats an index of -1 as a missing field and writes an empty string
                    // for it.
                    addrFieldIndexes.Add(inputFile.Definition.fields.FindFieldByName(id));
                }
                this.addrIndexes.Add(addrFieldIndexes);

                List<int> nameFieldIndexes = new List<int>();
                switch (inputFile.ParserNameFieldOptions.SourceOfName)
                {
                    case ParseNameFrom.NameField:
                        // The name field is looked up across all maps with the static GetField,
                        // while the TFSX case below uses only this file's map. Either way a single
                        // index is stored.
                        string nameField = MapList.GetField(maps, MapList.NameToken);
                        int nameIndex = inputFile.Definition.fields.FindFieldByName(nameField);
                        nameFieldIndexes.Add(nameIndex);
                        break;
                    // Four indexes are always added in the order title, forename, surname, affix;
                    // OutputName holds the name parts in that order.
                    case ParseNameFrom.TFSXFields:
                        string titleField = map.GetField(MapList.TitleToken);
                        string forenameField = map.GetField(MapList.ForenameToken);
                        string surnameField = map.GetField(MapList.SurnameToken);
                        string affixField = map.GetField(MapList.AffixToken);
                        nameFieldIndexes.Add(inputFile.Definition.fields.FindFieldByName(titleField));
                        nameFieldIndexes.Add(inputFile.Definition.fields.FindFieldByName(forenameField));
                        nameFieldIndexes.Add(inputFile.Definition.fields.FindFieldByName(surnameField));
                        nameFieldIndexes.Add(inputFile.Definition.fields.FindFieldByName(affixField));
                        break;
                    default:
                        throw new Exception($"{inputFile.ParserNameFieldOptions.SourceOfName} is not a known ParseNameFrom type");
                }
                this.nameIndexes.Add(nameFieldIndexes);
            }
            // The conflict text is discarded; the thrown message carries only the FieldConflict
            // exit code.
            if (!MapList.CrossCheckAddress(maps, out conflict))
            {
                throw new Exception($"Stopping: {CleanseExitCode.FieldConflict}");
            }
        }
        catch (Exception)
        {
            throw;
        }
    }

    public List<FileCount> InputFiles
    {
        get
        {
            return this.inputFiles;
        }
    }

    /// <summary>
    /// Lets a repeated enumeration recount each file from zero.
    /// </summary>
    private void ResetFileCounts()
    {
        foreach (FileCount fileCount in this.InputFiles)
        {
            fileCount.Records = 0;
        }
    }

    public IEnumerable<IOChunk> Chunks()
    {
        IOChunk chunk = new IOChunk();
        this.ChunksBuilt = 0;
        // Starts at -1 so the first increment in the loop gives 0, the index into InputFiles,
        // addrIndexes and nameIndexes.
        this.currentInputIndex = -1;
        int recordsInChunk = 0;
        this.totalInputProgress = 0;
        this.ResetFileCounts();

        foreach (InputDataFileCleanse input in this.inputs)
        {
            this.currentInputIndex++;
            this.currentInputProgress = 0;

            this.CurrentInputName = Path.Combine(input.FileDetails.Path, input.FileDetails.FileName);
            FileCount fileCount = this.InputFiles[this.currentInputIndex];
            CysalinDataReader reader = new CysalinDataReader(this.currentInputName, input.Definition);
            DataRecord record = reader.First();
            // When the definition says the file has a header row, the row returned by First is
            // that header and is skipped.
            if (input.Definition.header_rec)
            {
                record = reader.ReadDataRecord();
            }
            while (record != null)
            {
                // totalInputProgress runs across all files, so URN is unique for the
                // whole job, not for each file.
                this.totalInputProgress++;
                this.currentInputProgress++;

                OutputRecord outputRecord;
                {
                    outputRecord = new OutputRecord();

                    outputRecord.URNString = $"Record:{this.totalInputProgress}";
                    outputRecord.URN = this.totalInputProgress;
                    outputRecord.InputData = record.Values.ToArray();
                    outputRecord.InputFileIndex = this.currentInputIndex;

                    outputRecord.AddrIndexes = this.addrIndexes[this.currentInputIndex];
                    outputRecord.NameIndexes = this.nameIndexes[this.currentInputIndex];
                    outputRecord.SourceOfName = this.inputs[this.currentInputIndex].ParserNameFieldOptions.SourceOfName;
                }

                // Sequence copies URN, so sequenceFilter values are job-wide record numbers.
                outputRecord.Sequence = outputRecord.URN;

                outputRecord.OutputAddress = new string[outputRecord.AddrIndexes.Count];
                try
                {
                    int i = 0;
                    foreach (int index in outputRecord.AddrIndexes)
                    {
                        // A -1 index, or one past the end of a short row, gives an empty string,
                        // so OutputAddress always has one entry per address field. For example,
                        // index 4 on a row with 3 values yields "".
                        if (index == -1 || outputRecord.InputData.Length <= index)
                        {
                            outputRecord.OutputAddress[i] = "";
                        }
                        else
                        {
                            outputRecord.OutputAddress[i] = outputRecord.InputData[index];
                        }

                        i++;
                    }
                }
                catch
                {
                    throw new Exception("Problem in Address.Project");
                }

                List<string> nameParts = new List<string>();
                try
                {
                    // Unlike the address projection, there is no length check here. An index past
                    // the end of a short row throws, and the exception is rethrown as "Problem in
                    // Name.Project".
                    foreach (int index in outputRecord.NameIndexes)
                    {
                        // Here -1 gives null, and any nulls left in the
                        // output are then set to empty strings.
                        nameParts.Add(index == -1 ? null : outputRecord.InputData[index]);
                    }
                }
                catch
                {
                    throw new Exception("Problem in Name.Project");
                }
                outputRecord.OutputName = nameParts.ToArray();
                for (int i = 0; i < outputRecord.OutputName.Length; i++)
                {
                    if (outputRecord.OutputName[i] == null)
                    {
                        outputRecord.OutputName[i] = "";
                    }
                }
                // A full chunk is emitted only when the next record arrives, so chunks can span
                // two files. chunksBuilt counts every completed chunk, while chunksYielded counts
                // only chunks that pass the filter.
                if (recordsInChunk == this.chunkSize)
                {
                    this.chunksBuilt++;
                    // Only the first record of a chunk is tested, so a chunk is kept or dropped as
                    // a whole.
                    if (this.sequenceFilter == null || this.sequenceFilter.IndexOf(chunk[0].Sequence) != -1)
                    {
                        this.chunksYielded++;
                        yield return chunk;
                    }

                    chunk = new IOChunk();
                    chunk.Add(outputRecord);
                    recordsInChunk = 1;
                }
                else
                {
                    chunk.Add(outputRecord);
                    recordsInChunk++;
                }

                record = reader.ReadDataRecord();
                // Updated after each row so a caller can read the progress mid-file. The update
                // after the loop also sets 0 for a file that has no data rows.
                fileCount.Records = this.currentInputProgress;
            }
            // Each file's reader is closed before the next file is opened.
            reader.CloseReader();
            fileCount.Records = this.currentInputProgress;
        }

        // Emits the final, partly filled chunk, under the same first-record filter as the full
        // chunks.
        if (recordsInChunk > 0)
        {
            this.chunksBuilt++;
            if (this.sequenceFilter == null || this.sequenceFilter.IndexOf(chunk[0].Sequence) != -1)
            {
                this.chunksYielded++;
                yield return chunk;
            }
        }
    }
}
