/*
 * Runs one pass of a suppression job against a remote web service. It creates a job, posts the
 * input chunks through PostChunks, downloads each chunk's match results, merges them into the
 * chunk's records and writes the records to a length-prefixed protobuf file. RunProcess drives
 * these stages in order. ProcessFlagPost pushes chunks through a TransformBlock whose parallel
 * workers download results, while WriteOutput drains the linked BufferBlock on its own task. The
 * match counters are shared by those workers and changed with Interlocked, and a timer reads them
 * every 20 seconds to raise progress events. ProcessingStatus is the shared stop signal: any step
 * that moves it away from InProgressRetrieving makes the other steps cancel and stop.
 */
using Microsoft.Extensions.Http;
using NLog;
using ProtoBuf;
using SydaVan.Engine.Cleanse.Api.ApiMessages;
using SydaVan.Engine.Cleanse.Api.Records;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using IWebSuppress = SydaVan.IWebSuppressClient.IHelper;
using SC = SydaVan.Engine.Cleanse.Params;
using WM = SydaVan.IWebSuppressClient.Models;
using System.Diagnostics;
using PLI = ProcessLoggerInfo;
using System.IO;
using System.Net.Http;

namespace SydaVan.Engine.Cleanse.Api
{
    public class ProcessFlag: IProcess
    {
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private IWebSuppress _webHelper;
        /// <summary>
        /// Static, so every ProcessFlag instance in the process shares these counts. WriteOutput
        /// zeroes the configured dataset codes and then adds one count per match kind for each
        /// written record.
        /// </summary>
        private static StringCounter _reportStrings = new StringCounter();
        private WM.JobRequest _options;
        private int _parallel;
        private SC.UserOptionsCleanse _userOptions;
        private bool _multiplePasses = true;
        private StringCounter _reportSummary = new StringCounter();
        /// <summary>
        /// Holds the pass and the current stage; RunProcess switches it from SendingChunks to
        /// ReceivingChunks once posting succeeds.
        /// </summary>
        private ProcessingStage _promogressStage= new ProcessingStage();
        private ProcessStatus _processStatus = new ();
        /// <summary>
        /// Readonly and initialised to false, so DropSuppressions always returns false for this
        /// class.
        /// </summary>
        private readonly bool _dropSuppressions = false;
        private SC.CleanseDatasets _dropDataSets;
        /// <summary>
        /// Used as the BoundedCapacity of the download block, so at most 300 chunks wait or run in
        /// it at once; SendAsync waits for room beyond that.
        /// </summary>
        private const int _chunkSize = 300;
        /// <summary>
        /// Filled by CreateNewJobAsync; Guid.Empty is how RunProcess detects that job creation
        /// failed.
        /// </summary>
        private Guid _projectReference = Guid.Empty;

        private ProcessDuration _sendingTime;
        private ProcessDuration _retrieveTime;
        private DatasetsInPass _pass;
        private string _outputFile;
        /// <summary>
        /// These match counters are raised by parallel download workers with Interlocked and read
        /// by the timer callback.
        /// </summary>
        private int _noMatches = 0;
        private int _suppressMatches = 0;
        private int _newAddressMatches = 0;
        private int _newOccupierMatches = 0;
        /// <summary>
        /// Counts every record WriteOutput has taken out of a chunk, including one whose validation
        /// then throws.
        /// </summary>
        private int _outputRecords = 0;
        private IChunkReader _chunkReader;
        /// <summary>
        /// Counts chunks fully written to the file. WriteOutput resets it, and the wait loop in
        /// ProcessFlagPost compares it with the number of chunks sent.
        /// </summary>
        private int _outputChunks = 0;
        /// <summary>
        /// Set to null on failure paths and again when retrieval or output ends.
        /// </summary>
        private PostChunks _postProcess;
        private int _projectIndex;
        private string _projectName;
        public int ProjectIndex { get => _projectIndex; set => _projectIndex = value; }
        public string ProjectName { get => _projectName; set => _projectName = value; }

        /// <summary>
        /// Static, so a second RunProcess replaces the timer reference held by an earlier one.
        /// </summary>
        private static Timer? _timer;
        /// <summary>
        /// Its TotalInput is reported as SentRecords. It is set to zeros before the timer starts,
        /// so the first tick always has a value to read.
        /// </summary>
        private PostStats _postStats;
        private PostStats PostStats { get => _postStats; set => _postStats = value; }

        public bool DropSuppressions { get => _dropSuppressions; }
        public bool MultiplePasses { get => _multiplePasses; }
        public SC.CleanseDatasets DropDataSets { get => _dropDataSets; set => _dropDataSets = value; }
        public StringCounter ReportSummary { get => _reportSummary; }
        public Guid ProjectReference { get => _projectReference; private set => _projectReference = value; }
        public PostChunks PostProcess { get => _postProcess; private set => _postProcess = value; }
        public int OutputChunks { get => _outputChunks; }
        public int NoMatches { get => _noMatches; }
        public ProcessStatus ProcessingStatus { get => _processStatus; set => _processStatus = value; }
        public int NewOccupierMatches { get => _newOccupierMatches; set => _newOccupierMatches = value; }
        public int NewAddressMatches { get => _newAddressMatches; set => _newAddressMatches = value; }
        public int SuppressMatches { get => _suppressMatches; set => _suppressMatches = value; }

        /// <summary>
        /// Only stores its arguments; no network or file work happens until RunProcess. The
        /// parallel value is passed to PostChunks and used as the MaxDegreeOfParallelism of the
        /// download workers.
        /// </summary>
        public ProcessFlag(IWebSuppress webHelper, WM.JobRequest options, SC.UserOptionsCleanse userOptions, DatasetsInPass pass, int parallel, string outputFile, int projectIndex, string projectName)
        {
            _webHelper = webHelper;
            _options = options;
            _userOptions = userOptions;
            _parallel = parallel;
            _pass = pass;
            _outputFile = outputFile;
            ProjectIndex = projectIndex;
            ProjectName = projectName;
        }

        /// <summary>
        /// Timer callback, run on a thread pool thread. It stays silent until a reader is attached
        /// and has reported input. It then builds a progress event holding only the counters above
        /// zero, logs it, and passes it to DisplayProjectProgress if a handler is attached.
        /// </summary>
        private void Progress_InProgress(object? state)
        {
            if (_chunkReader == null)
            {
                return;
            }
            if (_chunkReader.TotalInputProgress == 0)
            {
                return;
            }
            SydaVan.Engine.Cleanse.Api.ApiMessages.ProjectProgressEventArgs eventArgs = new();
            eventArgs.ProjectIndex = this.ProjectIndex;
            eventArgs.ProjectName = this.ProjectName;
            eventArgs.InputRecords = _chunkReader.TotalInputProgress;
            // PostStats is assigned before the timer is created, so it is non-null whenever this
            // callback can run.
            eventArgs.SentRecords = this.PostStats.TotalInput;
            eventArgs.OutputRecords = _outputChunks;
            eventArgs.Messages = new List<FileCount>();
            ProjectProgressEventArgs progress2Args = eventArgs;
            // Each counter adds a message only when positive; for example 12 suppressions and no
            // other matches yield one message.
            if (this._newOccupierMatches > 0)
            {
                progress2Args.Messages.Add(new FileCount(PLI.ProcessLog(45536), this._newOccupierMatches, null));
            }
            if (this._newAddressMatches > 0)
            {
                progress2Args.Messages.Add(new FileCount(PLI.ProcessLog(45590), this._newAddressMatches, null));
            }
            if (this._suppressMatches > 0)
            {
                progress2Args.Messages.Add(new FileCount(PLI.ProcessLog(48729), this._suppressMatches, null));
            }
            if (this._noMatches > 0)
            {
                progress2Args.Messages.Add(new FileCount(PLI.ProcessLog(48752), this._noMatches, null));
            }
            _logger.Info(progress2Args.ToString());

            // The handler is copied to a local before the null check, so the checked value is the
            // one that gets invoked.
            SydaVan.Engine.Cleanse.Api.ApiMessages.ProjectProgressHandler? wrapOnProgressHandler = ProcessMessages.DisplayProjectProgress;
            if (wrapOnProgressHandler == null)
            {
                return;
            }
            wrapOnProgressHandler(progress2Args);
        }

        /// <summary>
        /// Runs the whole pass in order: create the job, post every chunk, then retrieve and write
        /// results. Each outcome is reported through the returned ProcessingStatus rather than an
        /// exception; a failure at any step ends the pass with that status.
        /// </summary>
        public async Task<ProcessStatus> RunProcess(IChunkReader chunkReader)
        {
            try
            {
                ProcessingStatus.Status = ProcessEnum.InProgressPosting;
                _promogressStage.Pass = _pass;
                this._promogressStage.Stage = SuppressStage.SendingChunks;
                this._chunkReader = chunkReader;
                // The job must exist before anything is posted. An empty Guid ends the pass with
                // ApplicationError and the connect message, before the timer is started.
                ProjectReference = await this._webHelper.CreateNewJobAsync(_options);
                if (ProjectReference == Guid.Empty)
                {
                    ProcessingStatus.Status = ProcessEnum.ApplicationError;
                    ProcessingStatus.ErrorMessage = SC.Language.PluginErrorCodeConnect;
                    return ProcessingStatus;
                }
                Debug.WriteLine($"projectReference is {ProjectReference}");
                _logger.Debug(PLI.ProcessLog(366), this.ProjectReference, _options, JsonSerializer.Serialize(this._userOptions.Params));
                this._sendingTime = new ProcessDuration(DateTime.Now);
                PostStats = new PostStats(0, 0, 0);
                PostProcess = new PostChunks();
                // The first tick comes after 20 s and repeats every 20 s; each exit path below
                // stops it with Timeout.Infinite.
                _timer = new Timer(Progress_InProgress, null, 20000, 20000);

                // == PROCESS WORK
                PostChunksResult postResult = await PostProcess.Post(this._webHelper, this.ProjectReference, this._chunkReader, this._parallel, this._pass, this.ProjectIndex, this.ProjectName);
                this._sendingTime.EndTime = DateTime.Now;
                // Replaces the zeroed placeholder with the totals PostChunks recorded while
                // posting.
                PostStats = PostProcess.GetPostedStats();
                // Any exit code other than FinishedOk stops the pass here. UserCancelled keeps its
                // meaning; every other code becomes ApplicationError with the code's name as the
                // message.
                if (postResult.ExitCode != PostChunksEnum.FinishedOk)
                {
                    _logger.Error(PLI.ProcessLog(PLI.PostDataSetAsyncExitCode, postResult.ExitCode));
                    _timer.Change(Timeout.Infinite, Timeout.Infinite);
                    PostProcess = null;
                    if ( postResult.ExitCode == PostChunksEnum.UserCancelled )
                    {
                        ProcessingStatus.Status = ProcessEnum.UserCancelled;
                    }
                    else
                    {
                        ProcessingStatus.Status = ProcessEnum.ApplicationError;
                        ProcessingStatus.ErrorMessage = postResult.ExitCode.ToString();
                    }
                    return ProcessingStatus;
                }
                this._promogressStage.Stage = SuppressStage.ReceivingChunks;

                this._retrieveTime = new ProcessDuration(DateTime.Now);
                // The post stage finds no new occupiers, so retrieval counts them from zero.
                this.NewOccupierMatches = 0;

                Debug.WriteLine(PLI.ProcessLog(366, this.PostStats.TotalInput, this._sendingTime.Duration));
                // Must be set before ProcessFlagPost runs. Its workers and send loop treat any
                // other status as a stop request, so without it every chunk would be dropped.
                ProcessingStatus.Status = ProcessEnum.InProgressRetrieving;

                _logger.Debug(SC.Language.PreviousSuppression);
                // postResult.ReportUri holds one entry per posted chunk, in posting order;
                // ProcessFlagPost pairs them with chunks by position.
                await this.ProcessFlagPost(this._webHelper, this._chunkReader, postResult.ReportUri, this._userOptions.Params);
                this._retrieveTime.EndTime = DateTime.Now;
                _logger.Debug(string.Format(SC.Language.ProcessState, ProcessingStatus.Status));
                _timer.Change(Timeout.Infinite, Timeout.Infinite);
                // Only a status still at InProgressRetrieving is promoted to FinishedOk.
                // Cancellation, ApplicationError or Exception set during retrieval are returned as
                // they are.
                if (ProcessingStatus.Status == ProcessEnum.InProgressRetrieving)
                {
                    ProcessingStatus.Status = ProcessEnum.FinishedOk;
                }
                return ProcessingStatus;

            }
            catch (Exception err)
            {
                // Logs the outer message and then walks the whole InnerException chain, one log
                // entry per level.
                _logger.Error(PLI.ProcessLog(377, err.Message, PLI.ProcessLog(378)));
                var wrapErr = err.InnerException;
                while (wrapErr != null)
                {
                    _logger.Error(PLI.ProcessLog(382, wrapErr.Message));
                    wrapErr = wrapErr.InnerException;
                }
                // The null-conditional is needed because an exception before the timer is created
                // leaves _timer unset for this run.
                _timer?.Change(Timeout.Infinite, Timeout.Infinite);
                PostProcess = null;
                ProcessingStatus.Status = ProcessEnum.ApplicationError;
                ProcessingStatus.ErrorMessage = err.Message;
                return ProcessingStatus;
            }
        }

        /// <summary>
        /// Re-reads the chunks, attaches each chunk's report URI, and sends them through parallel
        /// download workers that merge the matches into the records. A linked buffer carries the
        /// results to WriteOutput. It waits until every chunk that can still produce output has
        /// arrived, then completes the pipeline. Errors are turned into ProcessingStatus values,
        /// not rethrown.
        /// </summary>
        private async Task ProcessFlagPost(IWebSuppress webHelper, IChunkReader chunkReader, List<PostResult> BatchAddress, SC.ApplicationParams param)
        {
            // Each of these three counts chunks that a worker dropped by returning null. The wait
            // loop subtracts them from the chunks it expects to see.
            int stoppedCount = 0;
            int missingCount = 0;
            int errorCount = 0;
            // Used only in the summary log lines after the pipeline finishes.
            int matchesWithoutDatasets = 0;
            int matchesWithDatasets = 0;

            await Task.Run(async () =>
            {
                try
                {
                    // Shared by all workers. Cancelling it aborts any PollForChunkResultsAsync
                    // calls still running once a stop is seen.
                    CancellationTokenSource cancelSource = new CancellationTokenSource();
                    BufferBlock<IOChunk> outputBlock = new BufferBlock<IOChunk>();
                    // Started before any chunk is sent so output is written while downloads are
                    // still running.
                    Task outputTask = this.WriteOutput(outputBlock, param);

                    // Per-chunk worker. It returns the chunk with matches added, or null when
                    // stopped, missing or failed. Nulls still flow to the output buffer, and
                    // WriteOutput skips them.
                    Func<IOChunk, Task<IOChunk>> processChunk = async chunk =>
                    {
                        if (ProcessMessages.RefreshUserCancelledProcessing())
                        {
                            this.ProcessingStatus.Status = ProcessEnum.UserCancelled;
                        }
                        // Any status other than InProgressRetrieving means stop. That includes a
                        // user cancel, another worker's exception or a WriteOutput failure, so the
                        // chunk is counted as stopped and not downloaded.
                        if (this.ProcessingStatus.Status != ProcessEnum.InProgressRetrieving)
                        {
                            cancelSource.Cancel();
                            Interlocked.Increment(ref stoppedCount);
                            Debug.WriteLine(PLI.ProcessLog(22719, this.ProcessingStatus.Status));
                            return null;
                        }
                        try
                        {
                            // Two calls: the report URI is first turned into a download URI, then
                            // that URI is polled until results arrive or the token is cancelled.
                            Uri chunkUri = await webHelper.DownloadUriFromReportUri(chunk.ReportUri);
                            WM.ChunkDownloadResponse response = await webHelper.PollForChunkResultsAsync(chunkUri, cancelSource.Token);
                            // A null response marks the chunk as missing. Its name for the debug
                            // line is the text after the last occurrence of the separator from
                            // ProcessLog(42628).
                            if (response == null)
                            {
                                int position = chunkUri.ToString().LastIndexOf(PLI.ProcessLog(42628), StringComparison.Ordinal);
                                string chunkName = chunkUri.ToString().Substring(position + 1);
                                Debug.WriteLine(PLI.ProcessLog(42630) + chunkName);
                                Interlocked.Increment(ref missingCount);
                                return null;
                            }
                            // Each record is looked up by a linear scan of PersonMatches on URN
                            // string, and only the first entry with that URN is used. A chunk of n
                            // records against m matches costs up to n×m comparisons.
                            foreach (OutputRecord record in chunk)
                            {
                                bool found = false;
                                foreach (WM.ChunkDownloadPersonMatchesResponse match in response.PersonMatches)
                                {
                                    if (record.URNString == match.CustomerUrn)
                                    {
                                        found = true;
                                        // A match with an empty but non-null Datasets list counts
                                        // here as "with datasets", yet still falls through to the
                                        // no-match count below.
                                        if (match.Datasets == null)
                                        {
                                            Interlocked.Increment(ref matchesWithoutDatasets);
                                        }
                                        else
                                        {
                                            Interlocked.Increment(ref matchesWithDatasets);
                                        }
                                        List<WM.ChunkDownloadDataSetsResponse> dataSets = match.Datasets;
                                        // A match with no datasets, or an empty list, skips this
                                        // block and is counted in _noMatches.
                                        if (dataSets != null && dataSets.Count > 0)
                                        {
                                            foreach (WM.ChunkDownloadDataSetsResponse dataSet in match.Datasets)
                                            {
                                                // A dataset with no attributes becomes a plain
                                                // SuppressMatch on the record.
                                                if (dataSet.Attributes == null || dataSet.Attributes.Count == 0)
                                                {
                                                    record.SuppressMatches.Add(new SuppressMatch(dataSet.DatasetId));
                                                    Interlocked.Increment(ref this._suppressMatches);
                                                }
                                                else
                                                {
                                                    // These flags are per dataset. The same dataset
                                                    // giving both a new address and a new occupier
                                                    // throws, whichever key comes first.
                                                    bool occupierFound = false;
                                                    bool addressFound = false;
                                                    foreach (WM.ChunkDownloadKeyValueResponse keyValue in dataSet.Attributes)
                                                    {
                                                        _logger.Debug(string.Concat(new string[] { PLI.ProcessLog(42599), dataSet.DatasetId, PLI.ProcessLog(43459), keyValue.Key, PLI.ProcessLog(43470), string.Join(PLI.ProcessLog(43465), keyValue.Value) }));
                                                        if (keyValue.Key == PLI.ProcessLog(43472))
                                                        {
                                                            Interlocked.Increment(ref this._newAddressMatches);
                                                            // Null entries in the address values are replaced
                                                            // with empty strings before the list is stored on
                                                            // the record.
                                                            for (int i = 0; i < keyValue.Value.Count; i++)
                                                            {
                                                                if (keyValue.Value[i] == null)
                                                                {
                                                                    keyValue.Value[i] = "";
                                                                }
                                                            }
                                                            record.NewAddressMatches.Add(new NewAddressMatch(dataSet.DatasetId, keyValue.Value));
                                                            addressFound = true;
                                                            if (occupierFound)
                                                            {
                                                                throw new ApplicationException(PLI.ProcessLog(43376));
                                                            }
                                                        }
                                                        else if (keyValue.Key == PLI.ProcessLog(44359))
                                                        {
                                                            Interlocked.Increment(ref this._newOccupierMatches);
                                                            record.NewOccupierMatches.Add(new NewOccupierMatch(dataSet.DatasetId, keyValue.Value));
                                                            occupierFound = true;
                                                            if (addressFound)
                                                            {
                                                                throw new ApplicationException(PLI.ProcessLog(43376));
                                                            }
                                                        }
                                                        else if (keyValue.Key != PLI.ProcessLog(44389) && keyValue.Key != PLI.ProcessLog(44305) && keyValue.Key != PLI.ProcessLog(45464) && keyValue.Key.ToLower() != PLI.ProcessLog(47484))
                                                        {
                                                            // Keys not listed in SystemFields.AttributeFields
                                                            // (compared case-insensitively) are only warned
                                                            // about; they are still stored as attribute matches.
                                                            if (SC.SystemFields.AttributeFields.Find(field => field.FieldName.ToLower() == keyValue.Key.ToLower()) == null)
                                                            {
                                                                _logger.Warn(PLI.ProcessLog(47359, keyValue.Key, keyValue.Value));
                                                            }
                                                            record.AttributeMatches.Add(new AttributeMatch(dataSet.DatasetId, keyValue.Key, keyValue.Value));
                                                            // A non-empty Format list is stored as a second
                                                            // attribute match whose key is the original key plus
                                                            // the ProcessLog(48404) suffix.
                                                            if (keyValue.Format != null && keyValue.Format.Count > 0)
                                                            {
                                                                record.AttributeMatches.Add(new AttributeMatch(dataSet.DatasetId, keyValue.Key + PLI.ProcessLog(48404), keyValue.Format));
                                                            }
                                                        }
                                                    }
                                                    // A dataset with attributes but neither address nor
                                                    // occupier still counts as a suppression. For
                                                    // example, a dataset with one plain attribute adds 1
                                                    // to _suppressMatches and one AttributeMatch, but no
                                                    // SuppressMatch, to the record.
                                                    if (!addressFound && !occupierFound)
                                                    {
                                                        Interlocked.Increment(ref this._suppressMatches);
                                                    }
                                                }
                                            }
                                            // Stops scanning PersonMatches once the first matching
                                            // entry's datasets are handled.
                                            break;
                                        }
                                        Interlocked.Increment(ref this._noMatches);
                                        break;
                                    }
                                }
                                // No entry in the response carried this record's URN.
                                if (!found)
                                {
                                    Interlocked.Increment(ref this._noMatches);
                                }
                            }
                            return chunk;
                        }
                        catch (Exception appErr)
                        {
                            this.ProcessingStatus.Status = ProcessEnum.Exception;
                            this.ProcessingStatus.ExceptionClass = appErr;
                            _logger.Error(appErr, PLI.ProcessLog(48419, appErr));
                            Interlocked.Increment(ref errorCount);
                            return null;
                        }
                    };

                    // Runs up to _parallel downloads at once. TransformBlock keeps results in
                    // input order by default, so chunks reach the output buffer in posting order.
                    TransformBlock<IOChunk, IOChunk> chunkSender = new TransformBlock<IOChunk, IOChunk>(processChunk, new ExecutionDataflowBlockOptions { MaxDegreeOfParallelism = this._parallel, BoundedCapacity = _chunkSize });
                    // PropagateCompletion means completing chunkSender later completes
                    // outputBlock, which ends WriteOutput's receive loop.
                    chunkSender.LinkTo(outputBlock, new DataflowLinkOptions { PropagateCompletion = true });

                    int sentChunks = 0;
                    foreach (IOChunk chunk in chunkReader.Chunks())
                    {
                        // Chunks must come back in the same order they were posted. BatchAddress
                        // is indexed by the count of chunks sent, so the first record of each
                        // chunk must carry that entry's StartUrn. On a mismatch, sending stops
                        // and both sequences are dumped to the debug output.
                        if (chunk[0].URN != BatchAddress[sentChunks].StartUrn)
                        {
                            this.ProcessingStatus.Status = ProcessEnum.ApplicationError;
                            this.ProcessingStatus.ErrorMessage = SC.Language.WrongPostSequence;
                            _logger.Error(SC.Language.PostSequenceFailed);
                            Debug.WriteLine(PLI.ProcessLog(432, chunk[0].URN, chunk, BatchAddress[sentChunks].StartUrn, BatchAddress[sentChunks].Count));
                            // For diagnosis only: the reader's chunks are enumerated again from
                            // the start and each chunk's first URN is dumped, followed by every
                            // BatchAddress entry.
                            var chunkReader1 = chunkReader.Chunks().GetEnumerator();
                            while (chunkReader1.MoveNext())
                            {
                                var c1 = chunkReader1.Current;
                                Debug.WriteLine(PLI.ProcessLog(465, c1[0].URN, c1));
                            }
                            var list1 = BatchAddress.GetEnumerator();
                            while (list1.MoveNext())
                            {
                                var b1 = list1.Current;
                                Debug.WriteLine(PLI.ProcessLog(469, b1.StartUrn, b1.Count));
                            }
                            // Leaves the send loop. The ApplicationError status also makes the
                            // workers drop chunks they have not started.
                            break;
                        }
                        // The chunk takes the report URI its post returned before it is queued for
                        // download.
                        chunk.ReportUri = BatchAddress[sentChunks].Uri;
                        // Waits while the block holds _chunkSize items, so the reader never gets
                        // far ahead of the downloads.
                        await DataflowBlock.SendAsync(chunkSender, chunk);
                        sentChunks++;
                        // Checked after each send, so a cancel or failure stops further chunks
                        // from being queued.
                        if (ProcessMessages.RefreshUserCancelledProcessing())
                        {
                            this.ProcessingStatus.Status = ProcessEnum.UserCancelled;
                        }
                        if (this.ProcessingStatus.Status != ProcessEnum.InProgressRetrieving)
                        {
                            cancelSource.Cancel();
                            Debug.WriteLine(PLI.ProcessLog(224, this.ProcessingStatus.Status));

                            break;
                        }
                    }

                    // Waits until buffered plus written chunks cover every sent chunk that was not
                    // stopped, errored or missing. For example, with 10 sent, 1 missing and 1
                    // errored, it waits for 8. It checks every 15 s and leaves early on any status
                    // change.
                    while ((outputBlock.Count + this._outputChunks) < sentChunks - stoppedCount - errorCount - missingCount)
                    {
                        int remain = sentChunks - outputBlock.Count - this._outputChunks - stoppedCount - errorCount - missingCount;

                        if (this.ProcessingStatus.Status != ProcessEnum.InProgressRetrieving)
                        {
                            Debug.WriteLine(PLI.ProcessLog(246, this.ProcessingStatus.Status, remain));
                        }
                        else
                        {
                            Debug.WriteLine(PLI.ProcessLog(249, remain));
                        }
                        if (ProcessMessages.RefreshUserCancelledProcessing())
                        {
                            this.ProcessingStatus.Status = ProcessEnum.UserCancelled;
                        }
                        if (this.ProcessingStatus.Status != ProcessEnum.InProgressRetrieving)
                        {
                            cancelSource.Cancel();
                            Debug.WriteLine(PLI.ProcessLog(254, this.ProcessingStatus.Status));

                            break;
                        }
                        Thread.Sleep(15000);
                    }

                    _logger.Info(PLI.ProcessLog(266));
                    // Completing only after the wait lets the block finish in-flight work.
                    // Awaiting chunkSender and then the writer ensures the file is closed before
                    // this method returns.
                    chunkSender.Complete();
                    _logger.Info(PLI.ProcessLog(268));
                    await chunkSender.Completion;
                    _logger.Info(PLI.ProcessLog(270));
                    await Task.WhenAll(outputTask);
                    _logger.Info(PLI.ProcessLog(272));
                    _logger.Info(PLI.ProcessLog(273, matchesWithoutDatasets));
                    _logger.Info(PLI.ProcessLog(274, matchesWithDatasets));
                }
                catch (AggregateException aggregateErr)
                {
                    // Each inner exception is logged on its own; the status message is one generic
                    // text from ProcessLog(46575).
                    foreach (Exception innerErr in aggregateErr.InnerExceptions)
                    {
                        _logger.Error(PLI.ProcessLog(45608), innerErr.Message);
                    }
                    this.ProcessingStatus.Status = ProcessEnum.Exception;
                    this.ProcessingStatus.ErrorMessage = PLI.ProcessLog(46575);
                }
                catch (Exception err)
                {
                    _logger.Error(PLI.ProcessLog(560), err.Message);
                    this.ProcessingStatus.Status = ProcessEnum.Exception;
                    this.ProcessingStatus.ErrorMessage = err.Message;
                }
            });

            // Logged after the pipeline ends, so the count covers every worker failure.
            if (errorCount > 0)
            {
                _logger.Error(PLI.ProcessLog(23561, errorCount));
            }
            PostProcess = null;
        }

        /// <summary>
        /// Consumes result chunks from the buffer and writes each record to the output file. Before
        /// reading, it zeroes the report counts for every deceased, mover and relocation dataset
        /// code, so codes with no matches still show zero. It returns when the buffer is completed
        /// and empty, or on the first error. An error is recorded in ProcessingStatus, which then
        /// stops the download workers.
        /// </summary>
        private async Task WriteOutput(BufferBlock<IOChunk> inputBlock, SC.ApplicationParams appParams)
        {
            try
            {
                Interlocked.Exchange(ref this._outputChunks, 0);
                foreach (SC.CleanseDataset dataset in appParams.DeceasedDatasets.Datasets)
                {
                    _reportStrings.Counts[dataset.Code] = 0;
                }
                foreach (SC.CleanseDataset dataset in appParams.MoverDatasets.Datasets)
                {
                    _reportStrings.Counts[dataset.Code] = 0;
                }
                foreach (SC.CleanseDataset dataset in appParams.RelocationDatasets.Datasets)
                {
                    _reportStrings.Counts[dataset.Code] = 0;
                }
                // File.Create replaces any existing file at this path.
                FileStream outputStream = File.Create(this._outputFile);
                try
                {
                    // OutputAvailableAsync returns false only after the block is completed and
                    // drained, which happens once chunkSender completes.
                    while (await inputBlock.OutputAvailableAsync())
                    {
                        IOChunk chunk = await inputBlock.ReceiveAsync();
                        // Stopped, missing and failed chunks arrive as null. They are skipped and
                        // not counted in _outputChunks.
                        if (chunk == null)
                        {
                            continue;
                        }
                        foreach (OutputRecord record in chunk)
                        {
                            Interlocked.Increment(ref this._outputRecords);
                            // A record may carry at most one match of each kind. A record
                            // suppressed in two attribute-less datasets, for example, would throw
                            // here and end the output.
                            if (record.SuppressMatches.Count > 1)
                            {
                                throw new Exception(PLI.ProcessLog(41332));
                            }
                            if (record.NewAddressMatches.Count > 1)
                            {
                                throw new Exception(PLI.ProcessLog(41168));
                            }
                            if (record.NewOccupierMatches.Count > 1)
                            {
                                throw new Exception(PLI.ProcessLog(42228));
                            }
                            // Only the first entry of each list is counted, so a record with three
                            // attribute matches from dataset D adds 1 to D.
                            if (record.AttributeMatches.Any())
                            {
                                _reportStrings.Add(record.AttributeMatches[0].DatasetId);
                            }
                            if (record.SuppressMatches.Any())
                            {
                                _reportStrings.Add(record.SuppressMatches[0].DatasetId);
                            }
                            if (record.NewAddressMatches.Any())
                            {
                                _reportStrings.Add(record.NewAddressMatches[0].DatasetId);
                            }
                            if (record.NewOccupierMatches.Any())
                            {
                                _reportStrings.Add(record.NewOccupierMatches[0].DatasetId);
                            }
                            // Each record is written with a Base128 length prefix under field
                            // number 1. A reader must use DeserializeWithLengthPrefix with the
                            // same style and field number.
                            Serializer.SerializeWithLengthPrefix(outputStream, record, PrefixStyle.Base128, 1);
                            _logger.Debug("");
                            _logger.Debug(PLI.ProcessLog(43300), record.URNString, record.Fullname(), record.Address());
                            // Suppression and attribute matches are reported together; a record
                            // with neither gets a single "none" line.
                            if (record.SuppressMatches.Count + record.AttributeMatches.Count == 0)
                            {
                                _logger.Debug(PLI.ProcessLog(43304));
                            }
                            else
                            {
                                _logger.Debug(PLI.ProcessLog(43204), 1);
                                foreach (SuppressMatch suppressMatch in record.SuppressMatches)
                                {
                                    _logger.Debug(PLI.ProcessLog(43217), suppressMatch.DatasetId);
                                }
                                if (record.AttributeMatches.Any())
                                {
                                    _logger.Debug(PLI.ProcessLog(43217), record.AttributeMatches[0].DatasetId);
                                }
                            }
                            if (record.NewAddressMatches.Count == 0)
                            {
                                _logger.Debug(PLI.ProcessLog(44401));
                            }
                            else
                            {
                                _logger.Debug(PLI.ProcessLog(44322), record.NewAddressMatches.Count);
                                foreach (NewAddressMatch addressMatch in record.NewAddressMatches)
                                {
                                    _logger.Debug(PLI.ProcessLog(47546), addressMatch.DatasetId);
                                }
                            }
                            if (record.NewOccupierMatches.Count == 0)
                            {
                                _logger.Debug(PLI.ProcessLog(47226));
                            }
                            else
                            {
                                _logger.Debug(PLI.ProcessLog(47131), record.NewOccupierMatches.Count);
                                foreach (NewOccupierMatch occupierMatch in record.NewOccupierMatches)
                                {
                                    _logger.Debug(PLI.ProcessLog(48023), occupierMatch.DatasetId);
                                }
                            }
                        }
                        // Incremented only after every record in the chunk is written, so the wait
                        // loop in ProcessFlagPost never counts a half-written chunk.
                        Interlocked.Increment(ref this._outputChunks);
                    }
                }
                finally
                {
                    // Runs on both normal and failed exits, so the file is closed and PostProcess
                    // cleared even when a record check throws.
                    outputStream.Dispose();
                    PostProcess = null;
                    Debug.WriteLine(PLI.ProcessLog(47844));
                }
            }
            catch (Exception err)
            {
                _logger.Error(err, PLI.ProcessLog(47807) + err.Message);
                // Setting Exception here makes the workers and the wait loop stop, since they only
                // continue while the status is InProgressRetrieving.
                ProcessingStatus.Status = ProcessEnum.Exception;
                ProcessingStatus.ErrorMessage = err.Message;
                ProcessingStatus.ExceptionClass = err;
            }
        }
    }
}
