/*
 * Web suppression client contract that extends IHelper with calls for dataset lists, options,
 * stats, jobs and chunks. Each operation comes as a pair: a ResponseAsync method returning an
 * ApiResponse wrapper, and a method returning the typed result. Only some response methods take an
 * optional errorPrefix, which is null by default.
 */
using SydaVan.IWebSuppressClient.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SydaVan.IWebSuppressClient
{
    public interface IApiClient : IHelper
    {
        Task<ApiResponse> GetDataSetListResponseAsync(string errorPrefix = null);
        Task<List<DatasetResponse>> GetDataSetListAsync();
        Task<ApiResponse> GetDataSetOptionsResponseAsync(string errorPrefix = null);
        Task<DatasetOptionsResponse> GetDataSetOptionsAsync();
        Task<ApiResponse> GetStatsResponseAsync(string errorPrefix = null);
        Task<StatsResponse> GetStatsAsync();
        Task<ApiResponse> GetJobResponseAsync(Guid jobId, string errorPrefix = null);
        Task<JobResponse> GetJobAsync(Guid jobId);
        /// <summary>
        /// Unlike the dataset, options, stats and job response calls, the chunk list, download
        /// list, chunk, create and put response methods take no errorPrefix argument.
        /// </summary>
        Task<ApiResponse> GetJobChunkListResponseAsync(Guid jobId);
        Task<List<Guid>> GetJobChunkListAsync(Guid jobId);
        Task<ApiResponse> GetJobDownloadListResponseAsync(Guid jobId);
        Task<List<Guid>> GetJobDownloadListAsync(Guid jobId);
        Task<ApiResponse> GetChunkResponseAsync(Guid chunkId);
        Task<ChunkResponse> GetChunkAsync(Guid chunkId);
        Task<ApiResponse> CreateJobResponseAsync(JobRequest jobCreateRequest);
        Task<Guid> CreateJobAsync(JobRequest jobCreateRequest);
        Task<ApiResponse> PostChunkResponseAsync(Guid jobId, ChunkRequest chunkRequest);
        Task<PostChunkResult> PostChunkAsync(Guid jobId, ChunkRequest chunkRequest);
        Task<ApiResponse> PutJobResponseAsync(JobRequest jobRequest, Guid jobId);
        Task<ApiResult> PutJobAsync(JobRequest jobRequest, Guid jobId);
    }
}
