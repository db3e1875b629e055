/*
 * Declares asynchronous client contracts and an endpoint enum. IApiClient extends IHelper, so an
 * implementer supplies both the paired raw calls and the helper operations. In IApiClient every
 * call appears twice: one returns the raw ApiResponse, the other a typed result. In IHelper the
 * Uri types chain: PostChunkAsync returns a Uri, which PollForChunkReportAsync and
 * DownloadUriFromReportUri accept. The Uri that DownloadUriFromReportUri returns is the kind
 * PollForChunkResultsAsync accepts.
 */
using SydaVan.IWebSuppressClient.Models;
using System;
using System.Threading.Tasks;

namespace SydaVan.IWebSuppressClient
{
    public interface IApiClient : IHelper
    {
        /// <summary>
        /// Only the dataset list, dataset options, stats and job reads take an optional
        /// errorPrefix, defaulting to null.
        /// </summary>
        Task<ApiResponse> GetDataSetListResponseAsync(string errorPrefix = null);
        Task<System.Collections.Generic.List<DatasetResponse>> GetDataSetListAsync();
        Task<ApiResponse> GetDataSetOptionsResponseAsync(string errorPrefix = null);
        Task<DatasetOptionsResponse> GetDataSetOptionsAsync();
        Task<ApiResponse> GetStatsResponseAsync(string errorPrefix = null);
        Task<StatsResponse> GetStatsAsync();
        Task<ApiResponse> GetJobResponseAsync(Guid jobId, string errorPrefix = null);
        Task<JobResponse> GetJobAsync(Guid jobId);

        Task<ApiResponse> GetJobChunkListResponseAsync(Guid jobId);
        Task<System.Collections.Generic.List<Guid>> GetJobChunkListAsync(Guid jobId);
        Task<ApiResponse> GetJobDownloadListResponseAsync(Guid jobId);
        Task<System.Collections.Generic.List<Guid>> GetJobDownloadListAsync(Guid jobId);

        Task<ApiResponse> GetChunkResponseAsync(Guid chunkId);
        Task<ChunkResponse> GetChunkAsync(Guid chunkId);
        
        Task<ApiResponse> CreateJobResponseAsync(JobRequest jobCreateRequest);
        Task<Guid> CreateJobAsync(JobRequest jobCreateRequest);

        /// <summary>
        /// This PostChunkAsync takes a ChunkRequest and returns PostChunkResult. The IHelper method
        /// of the same name takes a person list and returns a Uri, so overload resolution picks
        /// between them by argument type.
        /// </summary>
        Task<ApiResponse> PostChunkResponseAsync(Guid jobId, ChunkRequest chunkRequest);
        Task<PostChunkResult> PostChunkAsync(Guid jobId, ChunkRequest chunkRequest);

        Task<ApiResponse> PutJobResponseAsync(JobRequest jobRequest, Guid jobId);
        Task<ApiResult> PutJobAsync(JobRequest jobRequest, Guid jobId);
    }
    public interface IHelper
    {
        Task<Uri> DownloadUriFromReportUri(Uri reportUri);

        /// <summary>
        /// Get the API stats
        /// </summary>
        Task<StatsResponse> GetAboutStatsAsync();
        Task<Guid> CreateNewJobAsync(JobRequest jobCreateRequest);

        /// <summary>
        /// Get the list of datasets
        /// </summary>
        Task<System.Collections.Generic.List<DatasetResponse>> GetDatasetList();

        /// <summary>
        /// Get the dataset options to send inside of a job create request
        /// </summary>
        Task<DatasetOptionsResponse> GetDatasetOptions();

        Task<System.Collections.Generic.List<Guid>> GetJobChunkIdDownloadedListAsync(Guid jobId);

        /// <summary>
        /// Get the list of chunk Guids for a job
        /// </summary>
        Task<System.Collections.Generic.List<Guid>> GetJobChunkIdListAsync(Guid jobId);

        /// <summary>
        /// Post a chunk of data
        /// </summary>
        Task<Uri> PostChunkAsync(Guid jobId, System.Collections.Generic.List<ChunkRequestPerson> list);

        Task UpdateJobOptions(Guid jobId, JobRequest jobOptions);


        /// <summary>
        /// Both polling methods take a CancellationToken, the only means this contract gives a
        /// caller to stop them.
        /// </summary>
        Task<ChunkReportResponse> PollForChunkReportAsync(Uri reportUri, System.Threading.CancellationToken cancelToken);
        Task<ChunkDownloadResponse> PollForChunkResultsAsync(Uri downloadUri, System.Threading.CancellationToken cancelToken);
    }
    public enum ServiceEndPoint
    {
        Live,
        Dev,
        UAT
    }
}
