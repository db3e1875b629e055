/*
 * Higher-level service operations covering job creation and option updates, dataset and stats
 * lookups, chunk posting, and polling. By their signatures, DownloadUriFromReportUri turns a
 * report Uri into a download Uri, and each Uri kind has its own polling call that takes a
 * CancellationToken so waiting can be stopped.
 */
using SydaVan.IWebSuppressClient.Models;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace SydaVan.IWebSuppressClient
{
    public interface IHelper
    {
        Task<Uri> DownloadUriFromReportUri(Uri reportUri);
        Task<StatsResponse> GetAboutStatsAsync();
        Task<Guid> CreateNewJobAsync(JobRequest jobCreateRequest);
        Task<List<DatasetResponse>> GetDatasetList();
        Task<DatasetOptionsResponse> GetDatasetOptions();
        Task<List<Guid>> GetJobChunkIdDownloadedListAsync(Guid jobId);
        Task<List<Guid>> GetJobChunkIdListAsync(Guid jobId);
        Task<Uri> PostChunkAsync(Guid jobId, List<ChunkRequestPerson> list);
        Task UpdateJobOptions(Guid jobId, JobRequest jobOptions);
        Task<ChunkReportResponse> PollForChunkReportAsync(Uri reportUri, CancellationToken cancelToken);
        Task<ChunkDownloadResponse> PollForChunkResultsAsync(Uri downloadUri, CancellationToken cancelToken);
    }
}
