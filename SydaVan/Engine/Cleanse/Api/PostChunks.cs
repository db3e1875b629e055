/*
 * Posts chunks of records to a web service in parallel and collects one result per chunk, sorted
 * by starting URN. Post saves the project index and name for progress events, sets the shared
 * static ProcessingStatus to posting, and runs StartPost on a thread-pool task. StartPost feeds
 * the reader's chunks into a TPL Dataflow TransformBlock that calls PostChunk, polls until every
 * result or a failure has arrived, and then completes the block and drains the linked BufferBlock.
 * Cancellation and exceptions are passed through the static ProcessingStatus, which both the
 * feeding loop and each concurrent post check. Every early exit returns an error exit code with an
 * empty result list.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using NLog;

using SydaVan.Engine.Cleanse.Api.ApiMessages;
using SydaVan.Engine.Cleanse.Api.Records;
using SydaVan.IWebSuppressClient;

namespace SydaVan.Engine.Cleanse.Api
{
    public class PostChunks
    {
        public PostChunks()
        {
            
        }

        private static readonly Logger Log = LogManager.GetCurrentClassLogger();
        private int _projectIndex;
        private string _projectName;
        /// <summary>
        /// Used as the transform block's BoundedCapacity, so at most 300 chunks wait for a post
        /// before SendAsync holds the feeding loop back.
        /// </summary>
        private static int MAX_RETRIES = 300;
        private int _completedChunks;
        /// <summary>
        /// Copied from the reader's TotalInputProgress after each send and reported as RecordsSent
        /// and in GetPostedStats.
        /// </summary>
        private int _suppressCount;
        /// <summary>
        /// Incremented with Interlocked only by posts that got a non-null reply from the web
        /// helper, and exposed as SentChunks.
        /// </summary>
        private int _totalChunkPosts;
        private int _currentInputProgress;
        private int _outputChunks;
        private int _outputCount;
        private int _suppressMatches;

        /// <summary>
        /// This is static, so it is shared by every instance and thread. Once any post or the
        /// feeding loop moves it away from InProgressPosting, all remaining work stops.
        /// </summary>
        public static ProcessStatus ProcessingStatus { get; set; } = new ProcessStatus();

        public int OutputChunks
        {
            get { return _outputChunks; }
            set { _outputChunks = value; }
        }

        public int OutputCount
        {
            get { return _outputCount; }
            set { _outputCount = value; }
        }

        public int SentChunks
        {
            get { return _totalChunkPosts; }
            set { _totalChunkPosts = value; }
        }

        public int SuppressMatches
        {
            get { return _suppressMatches; }
            set { _suppressMatches = value; }
        }

        public int CurrentInputProgress
        {
            get { return _currentInputProgress; }
            set { _currentInputProgress = value; }
        }

        public PostStats GetPostedStats()
        {
            return new PostStats(_suppressCount, SentChunks, CurrentInputProgress);
        }

        /// <summary>
        /// Skips the event when there is no reader or its total is zero. The current count is
        /// SentChunks, a number of chunks, while the target is the reader's input total.
        /// </summary>
        private void ReportProjectProgress(IChunkReader chunkReader)
        {
            if (chunkReader == null) return;
            if (chunkReader.TotalInputProgress == 0) return;
            var projectProgressEventArgs = new ProjectProgressEventArgs();
            projectProgressEventArgs.Index = _projectIndex;
            projectProgressEventArgs.Name = _projectName;
            projectProgressEventArgs.TargetRecordCount = chunkReader.TotalInputProgress;
            projectProgressEventArgs.CurrentRecordCount = SentChunks;
            projectProgressEventArgs.Status_Store = 0;
            projectProgressEventArgs.LastEvent = DateTime.Now;
            var eventArgs = projectProgressEventArgs;

            Log.Info(eventArgs.ToString());
            var handler = ProcessMessages.DisplayProjectProgress;
            handler?.Invoke(eventArgs);
        }

        /// <summary>
        /// parallel becomes the transform block's MaxDegreeOfParallelism, so it must be positive or
        /// -1 (unbounded), or building the block throws.
        /// </summary>
        public async Task<PostChunksResult> Post(IHelper webHelper, Guid jobId, IChunkReader chunkReader, int parallel, DatasetsInPass pass, int projectIndex, string projectName)
        {
            // the whole reason for assigning this as a member is so we can get progress reports from a dataflow pipeline delivered to the user screen by hooking in to 
            // an event
            _projectIndex = projectIndex;
            _projectName = projectName;

            ProcessingStatus.Status = ProcessEnum.InProgressPosting;

            // This local is captured by PostChunk and StartPost, so concurrent posts update it
            // with Interlocked and the wait loop reads it to stop early.
            var failureCount = 0;

            async Task<PostResult> PostChunk(IOChunk chunK)
            {
                try
                {
                    // Each post checks status again, so chunks still queued after a cancel or an
                    // exception return null without calling the service.
                    if (GlobalCancellationTokenSource.Ct.IsCancellationRequested)
                    {
                        ProcessingStatus.Status = ProcessEnum.UserCancelled;
                    }

                    if (ProcessingStatus.Status != ProcessEnum.InProgressPosting)
                    {
                        return null;
                    }

                    var result1 = await webHelper.PostChunkAsync(jobId, OutputRecord.ToRequestPersonsFromChunk(chunK));
                    // A null reply counts as a failure. A single failure makes StartPost's wait
                    // loop give up and return ErrorChunkEnqueue.
                    if (result1 == null)
                    {
                        Interlocked.Add(ref failureCount, 1);
                        Log.Warn($"postChunk called but no result - thread {Thread.CurrentThread.ManagedThreadId} bad attempts: {failureCount} completed chunks: {_totalChunkPosts}");
                        return null;
                    }

                    // Reads chunK[0], so every chunk must hold at least one record. StartUrn is
                    // later used to put the results back in order.
                    var postResult = new PostResult(result1, chunK[0].URN, chunK.Count);
                    postResult.Md5 = RestClient.ReportClient.ComputeMd5Checksum(chunK.BinaryValue());
                    Interlocked.Add(ref _totalChunkPosts, 1);
                    Log.Warn($"postChunk {Thread.CurrentThread.ManagedThreadId} {result1} completed chunks: {_totalChunkPosts}");
                    // SentChunks is read again after the increment, and other posts may change it
                    // in between, so an exact multiple of 100 can be skipped or printed twice.
                    if ((SentChunks%100) == 0)
                        Console.WriteLine($"{SentChunks} ");
                    return postResult;
                }
                catch (Exception oe)
                {
                    // An exception turns the whole run into an Exception status, which the feeding
                    // loop sees at its next check and every later post sees before posting.
                    ProcessingStatus.Status = ProcessEnum.Exception;
                    ProcessingStatus.ExceptionClass = oe;
                    Log.Error(oe, $"OUCH {oe}");
                    return null;
                }
            }

            async Task<PostChunksResult> StartPost()
            {
                // Unbounded and never completed. Results stay here until the end, where exactly
                // ChunksYielded items are received.
                var buf = new BufferBlock<PostResult>();

                var transformBlock = new TransformBlock<IOChunk, PostResult>(PostChunk, new ExecutionDataflowBlockOptions()
                {
                    MaxDegreeOfParallelism = parallel,
                    BoundedCapacity = MAX_RETRIES
                });
                // The link does not propagate completion, so buf's count, not its completion,
                // shows when all posts are done.
                transformBlock.LinkTo(buf);

                Log.Info("dataflow blocks set up");

                var errorCount = 0;

                var checkMatchCount = 0;
                _completedChunks = 0;

                foreach (var chunk in chunkReader.Chunks())
                {
                    // Status is checked only before the 1st, 6th, 11th chunk and so on. A cancel
                    // raised just after a check can therefore let up to four more chunks be sent.
                    if (checkMatchCount%5 == 0)
                    {
                        if (GlobalCancellationTokenSource.Ct.IsCancellationRequested)
                        {
                            ProcessingStatus.Status = ProcessEnum.UserCancelled;
                        }

                        if (ProcessingStatus.Status != ProcessEnum.InProgressPosting)
                        {
                            Console.WriteLine($"USER CANCEL PRESSED: status = {ProcessingStatus.Status}");
                            break;
                        }
                    }

                    // SendAsync waits while the bounded block is full. It returns false only if
                    // the block declines the chunk, and the run then ends as ErrorChunkEnqueue.
                    if (!await transformBlock.SendAsync(chunk))
                    {
                        Interlocked.Add(ref errorCount, 1);
                        Log.Error($"input thread reports: {chunk[0].URN} was not chunked!");
                        break;
                    }

                    checkMatchCount++;
                    Interlocked.Add(ref _currentInputProgress, chunk.Count);
                    Interlocked.Exchange(ref _completedChunks, chunkReader.ChunksYielded);
                    Interlocked.Exchange(ref _suppressCount, chunkReader.TotalInputProgress);
                }

                Log.Info("input thread reports: Done posting");

                // Catches a cancel or an exception that happened during feeding, including one
                // that broke the loop.
                if (ProcessingStatus.Status != ProcessEnum.InProgressPosting)
                {
                    ReportProjectProgress(chunkReader);
                    return new PostChunksResult()
                    {
                        ExitCode = PostChunksEnum.UserCancelled,
                        RecordsSent = _suppressCount,
                        ReportUri = new List<PostResult>()
                    };
                }

                if (errorCount > 0)
                {
                    Console.WriteLine("ERROR TRYING TO CHUNK THE RECORDS");
                    return new PostChunksResult()
                    {
                        ExitCode = PostChunksEnum.ErrorChunkEnqueue,
                        RecordsSent = _suppressCount,
                        ReportUri = new List<PostResult>()
                    };
                }

                // Audits the reader's own chunk count against the number of chunks this loop sent.
                if (chunkReader.ChunksYielded != checkMatchCount)
                {
                    Console.WriteLine($"ERROR: dataflow got {chunkReader.ChunksYielded} pieces, we think we posted {checkMatchCount}");
                    return new PostChunksResult()
                    {
                        ExitCode = PostChunksEnum.ChunkAuditError,
                        RecordsSent = _suppressCount,
                        ReportUri = new List<PostResult>()
                    };
                }

                Console.WriteLine($"completed {chunkReader.ChunksYielded} chunks...");

                // Polls every 15 seconds until each yielded chunk has a result or a failure. For
                // example, with 40 chunks, 38 in buf and no failures, it prints "last 2", reports
                // progress and sleeps again.
                while (buf.Count + failureCount < chunkReader.ChunksYielded)
                {
                    // A failure recorded during the wait ends the polling at once, and the check
                    // after the loop turns it into ErrorChunkEnqueue.
                    if (failureCount > 0) break;
                    Console.WriteLine($"waiting for buffer to drain its last {chunkReader.ChunksYielded - buf.Count} posts");
                    if (GlobalCancellationTokenSource.Ct.IsCancellationRequested)
                    {
                        ProcessingStatus.Status = ProcessEnum.UserCancelled;
                    }

                    if (ProcessingStatus.Status != ProcessEnum.InProgressPosting)
                    {
                        return new PostChunksResult()
                        {
                            ExitCode = PostChunksEnum.UserCancelled,
                            RecordsSent = _suppressCount,
                            ReportUri = new List<PostResult>()
                        };
                    }
                    ReportProjectProgress(chunkReader);
                    Thread.Sleep(15000);
                }

                if (failureCount > 0)
                {
                    Console.WriteLine($"error caught in dataflow {failureCount}");
                    return new PostChunksResult()
                    {
                        ExitCode = PostChunksEnum.ErrorChunkEnqueue,
                        RecordsSent = _suppressCount,
                        ReportUri = new List<PostResult>()
                    };
                }

                Log.Info("input thread reports: no more chunks queued so mark the transformBlock dead");

                // Runs only after every result has reached buf. Awaiting Completion then confirms
                // that no post is still running.
                transformBlock.Complete();

                Log.Info("input thread reports: waiting for transform block to finish...");

                await transformBlock.Completion;

                Log.Info($"input thread reports: Confirm {chunkReader.ChunksYielded} {buf.Count}");

                // A second audit after completion. Because this matches buf.Count, the receive
                // loop below always finds an item and never waits.
                if (buf.Count != chunkReader.ChunksYielded)
                {
                    Log.Error("something went wrong with web chunk posts: completed count differs from actual chunk count");
                    return new PostChunksResult()
                    {
                        ExitCode = PostChunksEnum.ChunkAuditError,
                        RecordsSent = _suppressCount,
                        ReportUri = new List<PostResult>()
                    };
                }

                var urns = new ConcurrentBag<PostResult>();

                for (var i = 0; i < chunkReader.ChunksYielded; i++)
                {
                    urns.Add(await buf.ReceiveAsync());
                }

                Log.Info("input thread reports: My job is done");

                Console.WriteLine($"all suppression results complete {checkMatchCount} {SentChunks}");
                // Compares successful posts with chunks sent. A post that hit an exception and
                // returned null, which does not increment SentChunks, would show up here as a
                // mismatch.
                if (SentChunks != checkMatchCount)
                {
                    Log.Error("BleedingEdgeException: posted chunks differ from the chunks this pass was meant to do");

                    return new PostChunksResult()
                    {
                        ExitCode = PostChunksEnum.ChunkAuditError,
                        RecordsSent = _suppressCount,
                        ReportUri = new List<PostResult>()
                    };
                }

                Log.Info($"all posts results complete {urns.Count()}");
                Console.WriteLine($"all posts results complete {urns.Count()}");

                var reportUri = urns.ToList();
                // Parallel posts finish out of order and ConcurrentBag keeps no order, so the
                // results are sorted by each chunk's first URN.
                reportUri.Sort((a, b) => a.StartUrn.CompareTo(b.StartUrn));

                Log.Info("all posts results sorted");

                return new PostChunksResult()
                {
                    ExitCode = PostChunksEnum.FinishedOk,
                    RecordsSent = _suppressCount,
                    ReportUri = reportUri
                };
            }

            // Task.Run keeps the synchronous chunk enumeration and the Thread.Sleep polling off
            // the caller's thread. The final progress report runs whichever way StartPost exits.
            var result = await Task.Run<PostChunksResult>(StartPost);
            ReportProjectProgress(chunkReader);
            return result;
        }
    }
}
