/*
 * Runs one cleanse pass against a remote suppression service in two phases. RunProcess creates a
 * job, posts the input chunks through PostChunks and then calls HealthCheck with the report
 * addresses that posting returned. HealthCheck polls each address in parallel through a Dataflow
 * pipeline, adds match quantities to three counters and then totals the reports per dataset in
 * ReportSummary. The shared ProcessingStatus drives control flow: workers and the wait loop stop
 * as soon as its Status is no longer InProgressRetrieving. A 20-second timer and direct calls to
 * MessageTimerHandler report progress throughout.
 */
namespace SydaVan.Engine.Cleanse.Api;

using NLog;
using SydaVan.Engine.Cleanse.Api.ApiMessages;
using SydaVan.Engine.Cleanse.Params;
using SydaVan.IWebSuppressClient;
using SydaVan.IWebSuppressClient.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

public class ProcessHealthCheck : IProcess {
    /// <summary>
    /// The status object is shared. Worker lambdas in HealthCheck write its Status concurrently,
    /// and any change away from InProgressRetrieving acts as the stop signal for retrieval.
    /// </summary>
    private ProcessStatus processingStatus = new ProcessStatus();
    private readonly bool multiplePasses;
    private Guid projectReference;
    private readonly bool dropSuppressions;
    /// <summary>
    /// Totals per dataset ID, filled by ReadReports once every chunk report has been received.
    /// </summary>
    private readonly StringCounter reportSummary = new StringCounter();
    /// <summary>
    /// The three dataset groups are not set by the constructor. They must be assigned before
    /// HealthCheck, because each report's dataset IDs are looked up in them and a null group makes
    /// that chunk fail with an Exception status.
    /// </summary>
    private CleanseDatasets newOccupierDataSets;
    private CleanseDatasets newAddressDataSets;
    private CleanseDatasets dropDataSets;
    private readonly IHelper webHelper;
    private readonly JobRequest jobRequest;
    private readonly UserOptionsCleanse userOptions;
    private readonly int parallel;
    private string outputFile;
    private int chunkSize;
    private string projectName;
    private DatasetsInPass dataSetsInPass;
    private int projectIndex;
    private readonly ProcessingStage processingStage = new ProcessingStage();
    private PostChunks postChunks;
    private IChunkReader chunkReader;
    private PostStats postStats;
    private ProcessDuration postingDuration;
    private ProcessDuration retrievingDuration;
    /// <summary>
    /// Static, so every instance shares one timer reference, and each RunProcess call replaces it.
    /// </summary>
    private static Timer messageTimer;
    /// <summary>
    /// Counts reports that came back non-null, and supplies the Value in progress messages.
    /// </summary>
    private int reportsReceived;
    private readonly int noMatches = 0;
    /// <summary>
    /// These three counters are added to with Interlocked by concurrent workers and read by the
    /// timer handler without locking.
    /// </summary>
    private int newOccupierMatches;
    private int newAddressMatches;
    private int suppressMatches;
    public ProcessStatus ProcessingStatus {
        get => this.processingStatus;
        set => this.processingStatus = value;
    }

    public bool MultiplePasses => this.multiplePasses;

    public Guid ProjectReference {
        get => this.projectReference;
        private set => this.projectReference = value;
    }

    public bool DropSuppressions => this.dropSuppressions;

    public StringCounter ReportSummary => this.reportSummary;

    public CleanseDatasets NewOccupierDataSets {
        get => this.newOccupierDataSets;
        set => this.newOccupierDataSets = value;
    }

    public CleanseDatasets NewAddressDataSets {
        get => this.newAddressDataSets;
        set => this.newAddressDataSets = value;
    }

    public CleanseDatasets DropDataSets {
        get => this.dropDataSets;
        set => this.dropDataSets = value;
    }

    private string OutputFile {
        get => this.outputFile;
        set => this.outputFile = value;
    }

    private int ChunkSize {
        get => this.chunkSize;
        set => this.chunkSize = value;
    }

    private string ProjectName {
        get => this.projectName;
        set => this.projectName = value;
    }

    private DatasetsInPass DataSetsInPass {
        get => this.dataSetsInPass;
        set => this.dataSetsInPass = value;
    }

    private int ProjectIndex {
        get => this.projectIndex;
        set => this.projectIndex = value;
    }

    public int NoMatches => this.noMatches;

    public int NewOccupierMatches {
        get => this.newOccupierMatches;
        set => this.newOccupierMatches = value;
    }

    public int NewAddressMatches {
        get => this.newAddressMatches;
        set => this.newAddressMatches = value;
    }

    public int SuppressMatches {
        get => this.suppressMatches;
        set => this.suppressMatches = value;
    }

    /// <summary>
    /// Only stores the settings; no job is created until RunProcess.
    /// </summary>
    public ProcessHealthCheck(
        IHelper webHelper,
        JobRequest options,
        UserOptionsCleanse userOptions,
        DatasetsInPass pass,
        int parallel,
        int chunkSize,
        string outputFile,
        int projectIndex,
        string projectName) {
        this.webHelper = webHelper;
        this.jobRequest = options;
        this.userOptions = userOptions;
        this.parallel = parallel;
        this.ChunkSize = chunkSize;
        this.DataSetsInPass = pass;
        this.OutputFile = outputFile;
        this.ProjectIndex = projectIndex;
        this.ProjectName = projectName;
    }

    /// <summary>
    /// Builds a progress snapshot and sends it to the log and the global progress handler. It does
    /// nothing until a reader with a nonzero TotalInputProgress exists. It runs on timer threads as well as
    /// directly, so the counts it reads may be mid-update.
    /// </summary>
    private void MessageTimerHandler(object state) {
        // Before RunProcess assigns a reader, there is nothing to measure progress against.
        if (this.chunkReader == null) {
            return;
        }

        if (this.chunkReader.TotalInputProgress == 0) {
            return;
        }

        ProjectProgressEventArgs e = new ProjectProgressEventArgs();
        e.ProjectId = this.ProjectIndex;
        e.ProjectName = this.ProjectName;
        e.MaxCount = this.chunkReader.TotalInputProgress;
        // Reports zero chunks while posting has not started.
        e.NChunks = this.postChunks?.SentChunks ?? 0;
        e.Value = this.reportsReceived;
        e.Messages = new List<FileCount>();
        ProjectProgressEventArgs message = e;
        // Only nonzero categories are listed. For example, 12 new addresses and no other matches
        // give a single "New address" entry.
        if (this.NewAddressMatches > 0)
            message.Messages.Add(
                new FileCount("New address", this.NewAddressMatches, null));
        if (this.NewOccupierMatches > 0)
            message.Messages.Add(
                new FileCount("New occupier", this.NewOccupierMatches, null));
        if (this.SuppressMatches > 0)
            message.Messages.Add(
                new FileCount("Suppressed", this.SuppressMatches, null));
        if (this.NoMatches > 0)
            message.Messages.Add(
                new FileCount("No match", this.NoMatches, null));

        ProcessHealthCheck.logger.Info(message.ToString());
        // The delegate is read once into a local, so the null check and the call use the same
        // value.
        ProjectProgressHandler handler = ProcessMessages.DisplayProjectProgress;
        if (handler == null) {
            return;
        }

        handler(message);
    }

    /// <summary>
    /// Takes the status through InProgressPosting, then InProgressRetrieving, then FinishedOk,
    /// unless a step fails. It returns the same shared status object in every case. Exceptions are
    /// logged and rethrown after the timer is stopped and a final progress message is sent.
    /// </summary>
    public async Task<ProcessStatus> RunProcess(IChunkReader chunkReader) {
        try {
            this.ProcessingStatus.Status = ProcessEnum.InProgressPosting;
            this.processingStage.Pass = this.DataSetsInPass;
            this.processingStage.Stage = SuppressStage.SendingChunks;
            this.chunkReader = chunkReader;
            this.ProjectReference = await this.webHelper.CreateNewJobAsync(this.jobRequest);
            // An empty Guid means the server gave no job to post into, so nothing is sent.
            if (this.ProjectReference == Guid.Empty) {
                this.ProcessingStatus.Status = ProcessEnum.ApplicationError;
                this.ProcessingStatus.ErrorMessage =
                    "ApiError: the server did not return a project reference.";
                return this.ProcessingStatus;
            }

            CleanseLog.Info(string.Format(
                "Project ID {0}.",
                this.ProjectReference));
            ProjectLog.LogCreateProject(
                "Create project",
                this.ProjectReference,
                this.jobRequest,
                this.userOptions.Params.ToString());
            this.postingDuration = new ProcessDuration(DateTime.UtcNow);
            this.postChunks = new PostChunks();
            // Sends one message straight away, since the timer's first tick comes only after 20
            // seconds.
            this.MessageTimerHandler(null);
            ProcessHealthCheck.messageTimer = new Timer(this.MessageTimerHandler, null, 20000, 20000);
            PostChunksResult exitCode = await this.postChunks.Post(
                this.webHelper,
                this.ProjectReference,
                this.chunkReader,
                this.parallel,
                this.DataSetsInPass,
                this.ProjectIndex,
                this.ProjectName);
            this.postingDuration.EndTime = DateTime.UtcNow;
            // Any posting result other than FinishedOk ends the run before retrieval.
            // UserCancelled keeps its meaning, and every other code becomes ApplicationError with
            // the enum name as the message.
            if (exitCode.ExitCode != PostChunksEnum.FinishedOk) {
                CleanseLog.Error(string.Format("Can't process chunks: error {0}", exitCode.ExitCode), null);
                // Passing -1 for both due time and period disables the timer. The direct call that
                // follows then emits a final snapshot.
                ProcessHealthCheck.messageTimer.Change(-1, -1);
                this.MessageTimerHandler(null);
                if (exitCode.ExitCode == PostChunksEnum.UserCancelled)
                    this.ProcessingStatus.Status = ProcessEnum.UserCancelled;
                else {
                    this.ProcessingStatus.Status = ProcessEnum.ApplicationError;
                    this.ProcessingStatus.ErrorMessage = exitCode.ExitCode.ToString();
                }
                return this.ProcessingStatus;
            }

            this.processingStage.Stage = SuppressStage.ReceivingChunks;
            this.retrievingDuration = new ProcessDuration(DateTime.UtcNow);
            this.postStats = this.postChunks.GetPostedStats();
            CleanseLog.Info(string.Format(
                "Chunking completed - {0} posted in {1}",
                this.postChunks.SentChunks,
                this.postingDuration.Duration));
            // This must be set before HealthCheck, because its workers treat any other value as a
            // stop signal and would skip every chunk.
            this.ProcessingStatus.Status = ProcessEnum.InProgressRetrieving;
            ProcessHealthCheck.logger.Trace("Starting HealthCheck");
            await this.HealthCheck(chunkReader, exitCode.ReportUri);
            this.retrievingDuration.EndTime = DateTime.UtcNow;
            ProcessHealthCheck.logger.Trace(string.Format("Reporting: {0}", this.ProcessingStatus.Status));
            ProcessHealthCheck.messageTimer.Change(-1, -1);
            // Status is promoted only if nothing changed it during retrieval. A UserCancelled or
            // Exception value set by workers is returned as it is.
            if (this.ProcessingStatus.Status == ProcessEnum.InProgressRetrieving)
                this.ProcessingStatus.Status = ProcessEnum.FinishedOk;
            return this.ProcessingStatus;
        }
        catch (Exception) {
            CleanseLog.Error("Exception - supplementary error logs might exist.", null);
            // The null-conditional handles an exception thrown before any timer was created.
            ProcessHealthCheck.messageTimer?.Change(-1, -1);
            this.MessageTimerHandler(null);
            throw;
        }
    }

    /// <summary>
    /// Drains the buffer until it is completed and empty, skipping null entries for failed or
    /// skipped chunks. It relies on completion being propagated from the transform block. Errors
    /// are logged rather than rethrown.
    /// </summary>
    private async Task ReadReports(
        BufferBlock<ChunkReportResponse> resultBlock) {
        if (resultBlock == null)
            throw new ArgumentNullException("resultBlock");
        try {
            while (await resultBlock.OutputAvailableAsync()) {
                ChunkReportResponse chunk = await resultBlock.ReceiveAsync();
                if (chunk != null) {
                    foreach (ChunkReportDatasetResponse responseDataset in chunk.DatasetMatches) {
                        this.ReportSummary.AddCount(responseDataset.DatasetId, responseDataset.Quantity);
                    }
                }
            }
        }
        catch (Exception ex) {
            CleanseLog.Error("Stacked error: " + ex.Message, ex);
        }
    }

    /// <summary>
    /// Polls every report address, up to the configured number at a time. It waits for the reports,
    /// then sums them. It returns only when the pipeline has drained or the status has caused an
    /// early stop.
    /// </summary>
    public async Task HealthCheck(
        IChunkReader chunkReader,
        List<PostResult> uris) {
        // These are updated with Interlocked because the workers run concurrently; the wait loop
        // reads them to know how many results it can expect.
        int receivedCancelled = 0;
        int receivedNull = 0;
        int receivedErrorResponses = 0;
        await Task.Run(
            async () => {
                try {
                    // One token is shared by all workers, so a single Cancel aborts every poll
                    // still in flight.
                    CancellationTokenSource cancellationSource = new CancellationTokenSource();
                    BufferBlock<ChunkReportResponse> results = new BufferBlock<ChunkReportResponse>();
                    TransformBlock<PostResult, ChunkReportResponse> sendToHc = new TransformBlock<PostResult, ChunkReportResponse>(
                        async (PostResult chunkAddress) => {
                            // An expired session is treated as a user cancellation, and the check
                            // below then stops the work.
                            if (SessionHasExpired.Check())
                                this.ProcessingStatus.Status = ProcessEnum.UserCancelled;
                            // Chunks that reach a worker after a stop are not polled and count as
                            // cancelled.
                            if (this.ProcessingStatus.Status != ProcessEnum.InProgressRetrieving) {
                                cancellationSource.Cancel();
                                CleanseLog.Info(string.Format("Completed early, status: {0}.", this.ProcessingStatus.Status));
                                Interlocked.Add(ref receivedCancelled, 1);
                                return (ChunkReportResponse)null;
                            }

                            try {
                                ChunkReportResponse chunkReport = await this.webHelper.PollForChunkReportAsync(
                                    chunkAddress.Uri,
                                    cancellationSource.Token);
                                if (chunkReport == null) {
                                    // The log names the chunk by the last path segment of its URI;
                                    // for example, a URI ending in "/chunks/17" logs "17".
                                    int separator = chunkAddress.Uri.ToString().LastIndexOf("/", StringComparison.Ordinal);
                                    string chunkName = chunkAddress.Uri.ToString().Substring(separator + 1);
                                    CleanseLog.Info("Null response from server - " + chunkName);
                                    Interlocked.Add(ref receivedNull, 1);
                                    return (ChunkReportResponse)null;
                                }

                                // Each dataset ID is credited to the first group that contains it,
                                // checked in the order occupier, address, drop. An ID in both the
                                // occupier and drop groups therefore counts only as a new
                                // occupier. IDs in no group add to none of these counters.
                                foreach (ChunkReportDatasetResponse respDataset in chunkReport.DatasetMatches) {
                                    if (this.NewOccupierDataSets.Datasets.FirstOrDefault(a => a.Code == respDataset.DatasetId) != null)
                                        Interlocked.Add(ref this.newOccupierMatches, respDataset.Quantity);
                                    else if (
                                        this.NewAddressDataSets.Datasets.FirstOrDefault(
                                            a => a.Code == respDataset.DatasetId) != null)
                                        Interlocked.Add(ref this.newAddressMatches, respDataset.Quantity);
                                    else if (
                                        this.DropDataSets.Datasets.FirstOrDefault(
                                            a => a.Code == respDataset.DatasetId) != null)
                                        Interlocked.Add(ref this.suppressMatches, respDataset.Quantity);
                                }

                                ++this.reportsReceived;
                                return chunkReport;
                            }
                            catch (Exception ex) {
                                // Any polling failure sets the shared status. That status then
                                // makes the remaining workers, the send loop and the wait loop
                                // stop early.
                                this.ProcessingStatus.Status = ProcessEnum.Exception;
                                this.ProcessingStatus.ExceptionClass = ex;
                                CleanseLog.Error(string.Format("ApiException: {0}", ex), ex);
                                Interlocked.Add(ref receivedErrorResponses, 1);
                                return (ChunkReportResponse)null;
                            }
                        },
                        new ExecutionDataflowBlockOptions {
                            MaxDegreeOfParallelism = this.parallel,
                            BoundedCapacity = 300
                        });
                    // Completing sendToHc then completes results, which is what lets the loop in
                    // ReadReports end.
                    sendToHc.LinkTo(results, new DataflowLinkOptions() {
                        PropagateCompletion = true
                    });
                    int sent = 0;
                    // Sent counts only the items actually handed to the block, so the wait target
                    // below excludes any addresses left after a break.
                    foreach (PostResult current in uris) {
                        await sendToHc.SendAsync(current);
                        ++sent;
                        if (SessionHasExpired.Check())
                            this.ProcessingStatus.Status = ProcessEnum.UserCancelled;
                        if (this.ProcessingStatus.Status != ProcessEnum.InProgressRetrieving) {
                            cancellationSource.Cancel();
                            CleanseLog.Info(string.Format("Completed early, status: {0}.", this.ProcessingStatus.Status));
                            break;
                        }
                    }

                    // Waits until every chunk that was sent has a report in the buffer, minus the
                    // ones skipped for cancellation or failed with an exception. Null
                    // replies are not subtracted, because the transform block still passes a null
                    // through to results, so it counts towards results.Count. For example, with 40
                    // sent, 2 cancelled and 1 error, the loop ends once results holds 37 items.
                    while (results.Count < sent - receivedCancelled - receivedErrorResponses) {
                        // This is the number of reports still outstanding, for the log only. For
                        // example, with 40 sent, 30 buffered and 2 cancelled, it is 8.
                        int num1 = sent - results.Count - receivedCancelled - receivedErrorResponses;
                        if (this.ProcessingStatus.Status != ProcessEnum.InProgressRetrieving)
                            CleanseLog.Info(string.Format(
                                "Cancelling ({0}) with {1} chunks still to be reported.",
                                this.ProcessingStatus.Status,
                                num1));
                        else
                            CleanseLog.Info(string.Format(
                                "Still waiting for {0} chunks to be reported.",
                                num1));

                        if (SessionHasExpired.Check())
                            this.ProcessingStatus.Status = ProcessEnum.UserCancelled;
                        if (this.ProcessingStatus.Status != ProcessEnum.InProgressRetrieving) {
                            cancellationSource.Cancel();
                            CleanseLog.Info(string.Format("Completed early, status: {0}.", this.ProcessingStatus.Status));
                            break;
                        }

                        // The loop rechecks every 15 seconds and blocks its pool thread while it
                        // waits.
                        Thread.Sleep(15000);
                    }

                    ProcessHealthCheck.logger.Info("Calling results.Completion");
                    // Complete stops new input, and awaiting Completion waits for polls still
                    // running, so results is final before it is read.
                    sendToHc.Complete();
                    ProcessHealthCheck.logger.Info("Waiting for the HealthCheck block to complete");
                    await sendToHc.Completion;
                    // ReadReports starts only now, so no report can arrive after the summary is
                    // built.
                    Task readReports = this.ReadReports(results);
                    ProcessHealthCheck.logger.Info("Calling WriteResults(noProjOnFail)");
                    await Task.WhenAll(readReports);
                    ProcessHealthCheck.logger.Info("Completed WriteResults() task");
                }
                catch (AggregateException ex) {
                    // Each inner failure is logged separately before the status is set to
                    // Exception.
                    foreach (Exception inner in ex.Flatten().InnerExceptions) {
                        ProcessHealthCheck.logger.Error("Non-null response, chunk number query contained ''{0}'", inner.Message);
                    }

                    this.ProcessingStatus.Status = ProcessEnum.Exception;
                    this.ProcessingStatus.ErrorMessage = "Oops - sending the query contained an unexpected error.";
                }
                catch (Exception ex) {
                    // Any other failure in the pipeline is recorded as an Exception status with
                    // its message, and is not rethrown to RunProcess.
                    ProcessHealthCheck.logger.Error("Unexpected error when sending {0}", ex.Message);
                    this.ProcessingStatus.Status = ProcessEnum.Exception;
                    this.ProcessingStatus.ErrorMessage = ex.Message;
                }
            });

        // Read after the Task.Run has finished, so every worker's increment is counted.
        if (receivedErrorResponses > 0) {
            CleanseLog.Error(string.Format("{0} chunk reports returned an error.", receivedErrorResponses), null);
        }

        // A final progress snapshot reflects the completed counts even if the timer has not fired
        // since.
        this.MessageTimerHandler(null);
    }

    private static readonly Logger logger = LogManager.GetCurrentClassLogger();
}
