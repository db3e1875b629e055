/*
 * Sends a job's records to a remote suppression service in chunks and writes back the records that
 * survive. RunProcess creates a job, hands the chunk reader to PostChunks for upload, then calls
 * RetrieveDatasets with the report URIs that posting returned. RetrieveDatasets re-reads the same
 * chunks and checks each against its posted checksum. It downloads each chunk's matches in
 * parallel through a TPL Dataflow pipeline and feeds two consumers: WriteOutput, which serialises
 * kept records to the output file, and ReceiveData, which totals matches per dataset. The shared
 * ProcessingStatus carries the outcome, and every stage checks it to stop early; a timer reports
 * progress every 20 seconds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using NLog;
using ProtoBuf;
using SydaVan.Engine.Cleanse.Api.ApiMessages;
using SydaVan.Engine.Cleanse.Api.Records;
using SydaVan.Engine.Cleanse.Api.RestClient;
using SydaVan.Engine.Cleanse.Params;
using SydaVan.IWebSuppressClient;
using SydaVan.IWebSuppressClient.Models;

namespace SydaVan.Engine.Cleanse.Api
{

  public class ProcessSuppress : IProcess
  {

    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Fixed at true for every instance; neither property has a setter.
    /// </summary>
    public  bool MultiplePasses { get; } = true;
    public bool DropSuppressions { get; } = true;
    /// <summary>
    /// Set to null at each exit point of posting and retrieval, so ReportDrop needs this assigned
    /// again before it is called.
    /// </summary>
    public CleanseDatasets DropDataSets { get; set; }

    public ProcessStatus ProcessingStatus { get; set; } = new ProcessStatus();

    private ProcessingStage ProcessStage { get; } = new ProcessingStage();

    private StringCounter StringCounter { get; } = new StringCounter();

    /// <summary>
    /// Exposes the live counter that ReceiveData fills with per-dataset match quantities; it is not
    /// a copy.
    /// </summary>
    public StringCounter ReportSummary => StringCounter;

    public StringCounter ReportDrop()

    {
      // When the dataset count equals the number of counted keys, the whole counter is returned
      // unfiltered; codes are not compared in that case.
      if (DropDataSets.Datasets.Count == StringCounter.Counts.Count)
        return StringCounter;

      // Otherwise a new counter keeps only the keys that match a dataset Code. For example, with
      // datasets A and B and counts A:5, B:2, C:1, the sizes differ (2 against 3), so the result
      // holds A:5 and B:2.
      StringCounter stringCounter = new StringCounter();
      foreach (var entry in StringCounter.Counts)
      {
        if (DropDataSets.Datasets.FirstOrDefault(e => e.Code == entry.Key) != null) stringCounter.Counts.Add(entry.Key, entry.Value);
      }

      return stringCounter;
    }

    /// <summary>
    /// These backing fields exist so parallel download tasks can update them with
    /// Interlocked.Increment, which cannot take a property by ref.
    /// </summary>
    private int _noMatches;
    private int _newOccupierMatches;
    private int _newAddressMatches;
    private int _suppressMatches;

    public int NoMatches => _noMatches;

    public int NewOccupierMatches
    {
      get => _newOccupierMatches;
      set => _newOccupierMatches = value;
    }

    public int NewAddressMatches
    {
      get => _newAddressMatches;
      set => _newAddressMatches = value;
    }

    public int SuppressMatches
    {
      get => _suppressMatches;
      set => _suppressMatches = value;
    }

    private readonly IHelper _webHelper;
    private readonly JobRequest _options;
    private readonly UserOptionsCleanse _userOptions;
    private readonly int _parallel;
    private string _outputFile;
    private int _chunkSize;
    private string _projectName;
    private DatasetsInPass _pass;
    private int _projectIndex;
    private PostChunks _postChunks;
    private IChunkReader _chunkReader;
    private ProcessDuration _postDuration;
    private ProcessDuration _retrieveDuration;
    /// <summary>
    /// Static, so one timer field is shared by all instances of this class.
    /// </summary>
    private static Timer _timer;
    private int _recordsWritten;
    private int _chunksWritten;

    private string OutputFile
    {
      get => _outputFile;
      set => _outputFile = value;
    }

    private int ChunkSize
    {
      get => _chunkSize;
      set => _chunkSize = value;
    }

    private string ProjectName
    {
      get => _projectName;
      set => _projectName = value;
    }

    private DatasetsInPass DatasetsInPass
    {
      get => _pass;
      set => _pass = value;
    }

    private int ProjectIndex
    {
      get => _projectIndex;
      set => _projectIndex = value;
    }

    /// <summary>
    /// Holds the GUID returned when the job is created; Guid.Empty means creation failed.
    /// </summary>
    public Guid ProjectReference { get; private set; }

    public ProcessSuppress(IHelper webHelper,
                           JobRequest options,
                           UserOptionsCleanse userOptions,
                           DatasetsInPass pass,
                           int parallel,
                           int chunkSize,
                           string outputFile,
                           int projectIndex,
                           string projectName)
    {
      _webHelper = webHelper;
      _options = options;
      _userOptions = userOptions;
      _parallel = parallel;
      ChunkSize = chunkSize;
      DatasetsInPass = pass;
      OutputFile = outputFile;
      ProjectIndex = projectIndex;
      ProjectName = projectName;
    }

    /// <summary>
    /// Timer callback for progress reports. It returns quietly until a reader is attached and has
    /// yielded at least one chunk, so nothing is reported before reading starts.
    /// </summary>
    private void UpdateProgress(object? state)
    {
      if (_chunkReader is null)
        return;

      if (_chunkReader.ChunksYielded == 0)
        return;

      var args = new ProjectProgressEventArgs { ProjectIndex = ProjectIndex, ProjectName = ProjectName, ChunksRead = _chunkReader.ChunksYielded, ChunksToSend = _postChunks.SentChunks, ChunksWritten = _chunksWritten };

      // Only non-zero match counters are added as messages, so an idle category does not appear in
      // the report.
      if (_newOccupierMatches > 0) args.Messages.Add(new FileCount("New occupier", _newOccupierMatches, null));
      if (_newAddressMatches > 0) args.Messages.Add(new FileCount("New address", _newAddressMatches, null));
      if (_suppressMatches > 0) args.Messages.Add(new FileCount("Suppressed", _suppressMatches, null));
      if (_noMatches > 0) args.Messages.Add(new FileCount("No match", _noMatches, null));

      Logger.Info(args.ToString());

      // The display callback may be null when no listener is registered; in that case the progress
      // is only logged.
      var progressCallback = ProcessMessages.DisplayProjectProgress;

      switch (progressCallback)
      {
        case null:
          return;
        default:
          progressCallback.Invoke(args);
          break;
      }
    }

    /// <summary>
    /// Runs the two phases in order: posting must finish with FinishedOk before retrieval starts,
    /// because retrieval needs the report URIs that posting returns. The method returns a status
    /// for handled failures and rethrows unexpected exceptions after stopping the timer.
    /// </summary>
    public async Task<ProcessStatus> RunProcess(IChunkReader chunkReader)
    {
      try
      {
        ProcessingStatus.Status = ProcessEnum.InProgressPosting;
        ProcessStage.Pass = DatasetsInPass;
        ProcessStage.Stage = SuppressStage.SendingChunks;
        _chunkReader = chunkReader;
        ProjectReference = await _webHelper.CreateNewJobAsync(_options);

        // An empty GUID from CreateNewJobAsync means the job was not created, so posting is never
        // attempted.
        if (ProjectReference == Guid.Empty)
        {
          ProcessingStatus.Status = ProcessEnum.ApplicationError;
          // The error message carries the property name, so a caller sees "ProjectReference" as
          // the failure reason.
          ProcessingStatus.ErrorMessage = nameof(ProjectReference);
          return ProcessingStatus;
        }

        FileLog.Instance.Log(string.Format("Started job... {0}", ProjectReference));

        Logging.LogMetadata("Post details", ProjectReference, _options, _userOptions.Params.ExportEnabled);
        _postDuration = new ProcessDuration(DateTime.Now);

        _postChunks = new PostChunks();
        DropDataSets = null;
        // The first progress report comes 20 seconds after posting begins, and later ones follow
        // every 20 seconds until one of the Change(Infinite) calls stops the timer.
        _timer = new Timer(UpdateProgress, null, 20_000, 20_000);

        var postChunksState = await _postChunks.Post(_webHelper, ProjectReference, _chunkReader, _parallel, DatasetsInPass, ProjectIndex, ProjectName);

        _postDuration.EndTime = DateTime.Now;

        // A cancelled post reports UserCancelled with no error message; any other non-OK exit code
        // becomes ApplicationError, with the code's name as the message.
        if (postChunksState.ExitCode != PostChunksEnum.FinishedOk)
        {
          FileLog.Instance.Log(string.Format("The posting of chunks failed {0}", postChunksState.ExitCode), null);
          _ = _timer.Change(Timeout.Infinite, Timeout.Infinite);
          DropDataSets = null;

          if (postChunksState.ExitCode == PostChunksEnum.UserCancelled)
          {
            ProcessingStatus.Status = ProcessEnum.UserCancelled;
          }
          else
          {
            ProcessingStatus.Status = ProcessEnum.ApplicationError;
            ProcessingStatus.ErrorMessage = postChunksState.ExitCode.ToString();
          }

          return ProcessingStatus;
        }

        // From here the stage and status move to retrieval; RetrieveDatasets checks for
        // InProgressRetrieving and treats any other value as a signal to stop.
        ProcessStage.Stage = SuppressStage.ReceivingChunks;

        _retrieveDuration = new ProcessDuration(DateTime.Now);

        FileLog.Instance.Log(string.Format("Post duration: {1}; chunks: {0}.", _postChunks.SentChunks, _postDuration.Duration));
        ProcessingStatus.Status = ProcessEnum.InProgressRetrieving;
        Logger.Trace("Started Retrieve...");
        await RetrieveDatasets(_webHelper, _chunkReader, postChunksState.ReportUri, _userOptions.Params);

        _retrieveDuration.EndTime = DateTime.Now;

        Logger.Trace($"Result: {ProcessingStatus.Status}.");

        _ = _timer.Change(Timeout.Infinite, Timeout.Infinite);

        // Retrieval sets a failure status instead of throwing, so FinishedOk is set only if
        // nothing changed the status during retrieval.
        if (ProcessingStatus.Status == ProcessEnum.InProgressRetrieving)
        {
          ProcessingStatus.Status = ProcessEnum.FinishedOk;
        }

        return ProcessingStatus;
      }
      catch (Exception)
      {
        FileLog.Instance.Log("ProcessSuppress FAILED!", null);
        // The null-conditional is needed because the timer does not exist yet if job creation or
        // setup threw.
        _ = _timer?.Change(Timeout.Infinite, Timeout.Infinite);
        DropDataSets = null;
        throw;
      }
    }

    /// <summary>
    /// Ensure any returned messages are stored correctly.
    /// </summary>
    private async Task ReceiveData(ISourceBlock<ChunkReportResponse> reportData)
    {
      try
      {
        // OutputAvailableAsync returns false once the buffer is completed and empty, so this loop
        // ends after RetrieveDatasets calls reportData.Complete().
        while (await reportData.OutputAvailableAsync())
        {
          ChunkReportResponse chunkReportResponse = await reportData.ReceiveAsync();

          // A report poll can yield null; such items carry no counts and are skipped.
          if (chunkReportResponse is null)
            continue;

          // Adds each dataset's quantity to the running total for its DatasetId; the totals feed
          // ReportSummary and ReportDrop.
          foreach (ChunkReportDatasetResponse chunkReportDatasetResponse in chunkReportResponse.DatasetMatches)
          {
            StringCounter.AddCount(chunkReportDatasetResponse.DatasetId, chunkReportDatasetResponse.Quantity);
          }
        }
      }
      catch (Exception exception)
      {
        // The exception is logged and swallowed, so ProcessingStatus is not changed and any
        // remaining reports are not counted.
        FileLog.Instance.Log($"Unexpected exception receiving data: {exception.Message}", exception);
      }
    }

    /// <summary>
    /// Writes the surviving records as length-prefixed protobuf messages with field number 1.
    /// Any existing file is truncated first, so no bytes from an earlier, longer file remain.
    /// </summary>
    private async Task WriteOutput(ISourceBlock<IOChunk> outputData)
    {
      try
      {
        // Resets the written-chunk count that the wait loop in RetrieveDatasets compares against
        // the number of chunks sent.
        Interlocked.Exchange(ref _chunksWritten, 0);
        FileStream outputStream = new FileStream(OutputFile, FileMode.Create, FileAccess.Write, FileShare.None);
        try
        {
          // Consumes chunks until the transform block's completion reaches this buffer and it
          // drains.
          while (await outputData.OutputAvailableAsync())
          {
            IOChunk ioChunk = await outputData.ReceiveAsync();

            // A null chunk counts toward neither _chunksWritten nor the records; download failures
            // arrive as nulls and are tracked by their own counters instead.
            if (ioChunk is null)
              continue;

            foreach (OutputRecord record in ioChunk)
            {
              // The record is counted before validation, so a record that fails the checks below
              // is still included in _recordsWritten.
              Interlocked.Increment(ref _recordsWritten);

              // A record with more than one match of any kind throws. The outer catch sets the
              // status to Exception, and writing stops with the file holding only the records
              // serialised so far.
              if (record.SuppressMatches.Count > 1)
                throw new Exception("More than one suppression match for record.");

              if (record.NewAddressMatches.Count > 1)
                throw new Exception("More than one new address match for record.");

              if (record.NewOccupierMatches.Count > 1)
                throw new Exception("More than one new occupier match for record.");

              // Each record is written with a Base128 length prefix, so a reader can deserialise
              // records one by one from the stream.
              Serializer.SerializeWithLengthPrefix(outputStream, record, PrefixStyle.Base128, 1);

              Logger.Debug("");
              Logger.Debug("Record {0} {1} {2}", record.URNString, record.Fullname(), record.Address());

              // Everything from here to the end of the loop is debug logging and has no effect on
              // the output file.
              if (record.SuppressMatches.Count + record.AttributeMatches.Count == 0)
              {
                Logger.Debug("No suppressions.");
              }
              else
              {
                Logger.Debug("Suppressions: {0}", 1);
                foreach (SuppressMatch suppressMatch in record.SuppressMatches)
                {
                  Logger.Debug("Suppression: {0}", suppressMatch.DatasetId);
                }

                if (record.AttributeMatches.Any())
                {
                  Logger.Debug("Suppression: {0}", record.AttributeMatches[0].DatasetId);
                }
              }

              if (record.NewAddressMatches.Count == 0)
              {
                Logger.Debug("No new addresses.");
              }
              else
              {
                Logger.Debug("New addresses: {0}", record.NewAddressMatches.Count);
                foreach (NewAddressMatch newAddressMatch in record.NewAddressMatches)
                {
                  Logger.Debug("New address: {0}", newAddressMatch.DatasetId);
                }
              }

              if (record.NewOccupierMatches.Count == 0)
              {
                Logger.Debug("No new occupiers.");
              }
              else
              {
                Logger.Debug("New occupiers: {0}", record.NewOccupierMatches.Count);
                foreach (NewOccupierMatch newOccupierMatch in record.NewOccupierMatches)
                {
                  Logger.Debug("New occupier: {0}", newOccupierMatch.DatasetId);
                }
              }
            }

            // Incremented only after a chunk's records have all been serialised, so the wait loop
            // does not count a chunk as done while it is still being written.
            Interlocked.Increment(ref _chunksWritten);
          }
        }
        finally
        {
          outputStream.Dispose();
          // The finally block runs on both success and failure, so the stream is closed before the
          // outer catch records the error.
          DropDataSets = null;
          FileLog.Instance.Log("File closed.");
        }
      }
      catch (Exception exception)
      {
        // A failure here sets the status to Exception; the wait loop in RetrieveDatasets then sees
        // a status that is not InProgressRetrieving and cancels the remaining downloads.
        FileLog.Instance.Log($"ProcessSuppress exception creating outputfile {exception.Message}", exception);
        ProcessingStatus.Status = ProcessEnum.Exception;
        ProcessingStatus.ErrorMessage = exception.Message;
      }
    }

    /// <summary>
    /// Re-reads the posted chunks in order and pairs each with its report URI by position. A
    /// parallel transform block then downloads the matches, and the method waits until every sent
    /// chunk is written, skipped, failed or missing before it completes the pipeline.
    /// </summary>
    private async Task RetrieveDatasets(IHelper webHelper, IChunkReader chunkReader, List<PostResult> postResults, Params.ApplicationParams applicationParams)
    {
      // These counters track chunks that produce no output, so the wait loop knows how many
      // written chunks to expect.
      var skippedCount = 0;
      var missingReportCount = 0;
      var failedChunkCount = 0;

      // Runs on the thread pool because the wait loop below blocks its thread with Thread.Sleep.
      await Task.Run(async () =>
                     {
                       try
                       {
                         // Buffer bound scales with chunk size. With a ChunkSize of 5,000, each
                         // buffer holds 200 chunks; a ChunkSize of 0 throws DivideByZeroException,
                         // and one above 1,000,000 gives a bound of 0, which Dataflow rejects.
                         // Both cases are caught below as a generic exception.
                         var options = new DataflowBlockOptions { BoundedCapacity = 1_000_000 / ChunkSize };

                         // One token is shared by all parallel downloads, so a single Cancel call
                         // stops every poll in progress.
                         var cancellationTokenSource = new CancellationTokenSource();

                         BufferBlock<IOChunk> outputData = new BufferBlock<IOChunk>(options);

                         var reportData = new BufferBlock<ChunkReportResponse>(options);

                         // Both consumers start before any chunk is sent, so the bounded buffers
                         // are drained while the transform fills them.
                         Task writeOutput = WriteOutput(outputData);

                         Task reportReceiveData = ReceiveData(reportData);

                         // Up to _parallel chunks download at once, and at most 300 chunks wait at
                         // the transform's input.
                         var transformOptions = new ExecutionDataflowBlockOptions
                                                { MaxDegreeOfParallelism = _parallel, BoundedCapacity = 300 };

                         var chunkDataSource = new TransformBlock<IOChunk, IOChunk>(async chunk =>
                         {
                           // Cancellation or an earlier failure turns every later chunk into a
                           // skip, which also cancels the polls still running for other chunks.
                           if (AppState.IsCancellationRequested)
                           {
                             ProcessingStatus.Status = ProcessEnum.UserCancelled;
                           }

                           if (ProcessingStatus.Status != ProcessEnum.InProgressRetrieving)
                           {
                             cancellationTokenSource.Cancel();
                             FileLog.Instance.Log(string.Format("Chunk download skipped; status {0}.", ProcessingStatus.Status));
                             Interlocked.Increment(ref skippedCount);
                             return null;
                           }

                           // This text is used only in the failure log below; if "chunk_" is
                           // absent, IndexOf returns -1 and the whole URI is used.
                           var fileName = chunk.ReportUri.ToString().Substring(chunk.ReportUri.ToString().IndexOf("chunk_", StringComparison.Ordinal) + 1);

                           try
                           {
                             // The report is polled first and passed to ReceiveData for the
                             // per-dataset counts, then the record-level results are fetched from
                             // the download URI.
                             ChunkReportResponse report = await webHelper.PollForChunkReportAsync(chunk.ReportUri, cancellationTokenSource.Token);

                             await reportData.SendAsync(report);

                             Uri downloadUri = await webHelper.DownloadUriFromReportUri(chunk.ReportUri);

                             ChunkDownloadResponse chunkResult = await webHelper.PollForChunkResultsAsync(downloadUri, cancellationTokenSource.Token);

                             // A null download does not stop the run; the chunk is counted as
                             // missing, and none of its records are written.
                             if (chunkResult is null)
                             {
                               FileLog.Instance.Log($"Download of {fileName} was unsuccessful.");
                               Interlocked.Increment(ref missingReportCount);
                               return null;
                             }

                             IOChunk ioChunkResult = new IOChunk();

                             var resultsCount = 0;

                             // Each record takes its results from the first PersonMatches entry
                             // with an equal URN. Any later entry with the same URN is ignored
                             // because of the break statements below.
                             foreach (OutputRecord record in chunk)
                             {
                               var suppressed = false;
                               var matched = false;

                               foreach (ChunkDownloadPersonMatchesResponse chunkPersonResponse in chunkResult.PersonMatches)
                               {
                                 if (record.URNString != chunkPersonResponse.CustomerUrn)
                                 {
                                   continue;
                                 }

                                 // A URN match with no datasets falls through to the no-match
                                 // increment below. A record that has no entry also counts as a no
                                 // match, through the check after this loop.
                                 matched = true;

                                 if (chunkPersonResponse.Datasets?.Count > 0)
                                 {
                                   foreach (ChunkDownloadDataSetsResponse dataSet in chunkPersonResponse.Datasets)
                                   {
                                     var newAddMatched = false;
                                     var newOccMatched = false;

                                     // A dataset with no attributes is a suppression. The record
                                     // is marked, so it is left out of the output chunk, and
                                     // resultsCount tracks suppressions for the consistency check.
                                     if (dataSet.Attributes == null || dataSet.Attributes.Count == 0)
                                     {
                                       record.SuppressMatches.Add(new SuppressMatch(dataSet.DatasetId));
                                       Interlocked.Increment(ref _suppressMatches);
                                       Interlocked.Increment(ref resultsCount);
                                       suppressed = true;
                                       continue;
                                     }

                                     // Attribute keys mark a new-address or new-occupier match;
                                     // both mutate the record, which is still kept in the output.
                                     // Any other key is only logged.
                                     foreach (ChunkDownloadKeyValueResponse systemFieldName in dataSet.Attributes)
                                     {
                                       Logger.Trace($"Logging out system field... {dataSet.DatasetId}, {systemFieldName.Key}, {systemFieldName.Value}");

                                       switch (systemFieldName.Key)
                                       {
                                         case "$$$nm_matchnewaddress":
                                           Interlocked.Increment(ref _newAddressMatches);
                                           record.NewAddressMatches.Add(new NewAddressMatch(dataSet.DatasetId, systemFieldName.Value));
                                           newAddMatched = true;
                                           // One dataset carrying both keys throws; the catch
                                           // below marks the whole chunk as failed.
                                           if (newOccMatched)
                                           {
                                             throw new ApplicationException("WAAAAA!");
                                           }

                                           break;
                                         case "$$$nm_matchnewoccupier":
                                           Interlocked.Increment(ref _newOccupierMatches);
                                           record.NewOccupierMatches.Add(new NewOccupierMatch(dataSet.DatasetId, systemFieldName.Value));
                                           newOccMatched = true;

                                           if (newAddMatched)
                                           {
                                             throw new ApplicationException("WAAAAA!");
                                           }

                                           break;
                                       }
                                     }
                                   }

                                   break;
                                 }

                                 Interlocked.Increment(ref _noMatches);
                                 break;
                               }

                               // Unsuppressed records, matched or not, are carried to the output
                               // chunk with any match lists added above.
                               if (!suppressed)
                               {
                                 ioChunkResult.Add(record);
                               }

                               if (matched)
                               {
                                 continue;
                               }

                               Interlocked.Increment(ref _noMatches);
                             }

                             // The check expects each record to be either kept or counted once as
                             // suppressed. For example, with 3 records, 1 suppressed and 2 kept, 3
                             // - (2 + 1) = 0. A record suppressed by two datasets raises
                             // resultsCount by 2, so the result is non-zero and the mismatch is
                             // logged.
                             var matchedCount =
                               chunk.Count -
                               (ioChunkResult.Count + resultsCount);

                             if (matchedCount != 0)
                               FileLog.Instance.Log("Match count mismatch in chunk.", null);

                             return ioChunkResult;
                           }
                           catch (Exception exception)
                           {
                             // Any failure in one chunk sets the shared status to Exception. The
                             // next chunk or the wait loop then sees it and cancels the others.
                             ProcessingStatus.Status = ProcessEnum.Exception;
                             ProcessingStatus.ExceptionClass = exception;
                             FileLog.Instance.Log(string.Format("Exception downloading chunk {0}", exception), exception);
                             // failedChunkCount is incremented with Interlocked because chunks
                             // run in parallel, like the other counters here.
                             Interlocked.Increment(ref failedChunkCount);
                             return null;
                           }
                         }, transformOptions);

                         // Completion propagates from the transform to outputData, so completing
                         // the transform eventually ends WriteOutput's loop.
                         var linkOptions = new DataflowLinkOptions { PropagateCompletion = true };

                         _ = chunkDataSource.LinkTo(outputData, linkOptions);

                         int recordsRead = 0;

                         // Chunks are counted in recordsRead, which serves as the index into
                         // postResults. A reader that yields more chunks than postResults holds
                         // goes out of range and ends up in the generic catch below.
                         foreach (IOChunk ioChunk in chunkReader.Chunks())
                         {
                           // Chunks are re-read from the source in the order they were posted.
                           // postResults is indexed by position, so the checksum confirms each
                           // chunk matches what was sent before its report URI is attached.
                           if (ReportClient.ComputeMd5Checksum(ioChunk.BinaryValue()) !=
                               postResults[recordsRead].Md5)
                           {
                             ProcessingStatus.Status = ProcessEnum.ApplicationError;
                             ProcessingStatus.ErrorMessage = "Chunk hash differs from the report.";
                             FileLog.Instance.Log("Chunk hash differs from the report.", null);
                             break;
                           }

                           ioChunk.ReportUri = postResults[recordsRead].Uri;

                           // SendAsync waits while the transform's 300-item input is full, which
                           // keeps reading in step with downloading.
                           _ = await chunkDataSource.SendAsync(ioChunk);

                           recordsRead++;

                           if (recordsRead % 1 == 0)
                           {
                             if (AppState.IsCancellationRequested)
                             {
                               ProcessingStatus.Status = ProcessEnum.UserCancelled;
                             }

                             // Checked after each chunk is sent so that cancellation stops reading
                             // early; chunks already queued see the same status and are skipped.
                             if (ProcessingStatus.Status != ProcessEnum.InProgressRetrieving)
                             {
                               cancellationTokenSource.Cancel();
                               FileLog.Instance.Log(string.Format("Chunk reassembly failed reading file; status {0}.", ProcessingStatus.Status));
                               break;
                             }
                           }
                         }

                         // Polls every 15 seconds until the chunks that are buffered or written
                         // account for all sent chunks. For example, 10 sent with 1 failed and 1
                         // missing ends the wait when outputData.Count + _chunksWritten reaches 8.
                         while (outputData.Count + _chunksWritten < recordsRead - skippedCount - failedChunkCount - missingReportCount)
                         {
                           var pending = recordsRead - outputData.Count - _chunksWritten - failedChunkCount - skippedCount - missingReportCount;

                           if (ProcessingStatus.Status != ProcessEnum.InProgressRetrieving)
                           {
                             FileLog.Instance.Log(string.Format("Waiting for {1} chunks; status {0}.", ProcessingStatus.Status, pending));
                           }
                           else
                           {
                             FileLog.Instance.Log(string.Format("Waiting for {0} chunks.", pending));
                           }

                           if (AppState.IsCancellationRequested)
                           {
                             ProcessingStatus.Status = ProcessEnum.UserCancelled;
                           }

                           if (ProcessingStatus.Status != ProcessEnum.InProgressRetrieving)
                           {
                             cancellationTokenSource.Cancel();
                             FileLog.Instance.Log(string.Format("Chunk reassembly failed; status {0}.", ProcessingStatus.Status));
                             break;
                           }

                           // This blocks the pool thread from the Task.Run above rather than
                           // yielding, and it also spaces out the waiting log messages.
                           Thread.Sleep(15000);
                         }

                         Logger.Info("Processing completed.");
                         // The order matters: completing and awaiting the transform flushes
                         // outputData through propagation. reportData is not linked to the
                         // transform, so it must be completed by hand before both consumers can
                         // finish.
                         chunkDataSource.Complete();
                         Logger.Info("Transform buffer completed.");
                         await chunkDataSource.Completion;
                         Logger.Info("Transform buffer complete.");
                         reportData.Complete();
                         Logger.Info("Output buffer completed.");

                         // Waits for the file to be closed and all report counts to be added
                         // before retrieval is treated as finished.
                         await Task.WhenAll(writeOutput, reportReceiveData);
                         Logger.Info("Report buffer completed.");

                         DropDataSets = null;
                       }
                       catch (AggregateException ae)
                       {
                         // Every inner exception is logged, but the status keeps only a fixed
                         // message.
                         foreach (Exception e in ae.InnerExceptions)
                         {
                           Logger.Error("ProcessSuppress exception downloading {0}", e.Message);
                         }

                         ProcessingStatus.Status = ProcessEnum.Exception;
                         ProcessingStatus.ErrorMessage = "Exception downloading report.";
                       }
                       catch (Exception exception)
                       {
                         Logger.Error("ProcessSuppress generic exception received from HttpClient {0}", exception.Message);
                         ProcessingStatus.Status = ProcessEnum.Exception;
                         ProcessingStatus.ErrorMessage = exception.Message;
                       }
                     });

      // The count is logged after Task.Run returns, so it includes every chunk that failed, even
      // if the pipeline stopped early.
      if (failedChunkCount > 0)
      {
        FileLog.Instance.Log(string.Format("{0} chunks failed to download.", failedChunkCount), null);
      }

      DropDataSets = null;
    }
  }
}
