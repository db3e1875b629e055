/*
 * Wraps a JSON-over-HTTP batch service. It creates and updates jobs, posts chunks of people, reads
 * datasets, stats and chunk id lists, and polls report and download addresses until results are
 * ready. Every call goes through one shared HttpClient using relative paths prefixed by
 * BatchVersion or ReportVersion. Request bodies are serialized with Newtonsoft.Json in
 * GetHttpContent, while replies pass through CommonApiResponse or PutApiResponse, which read them
 * with System.Text.Json and wrap the outcome in an ApiResponse holding an ApiResult code, the
 * parsed Data and the raw HttpResponseMessage. The calls chain as follows: PostChunkAsync yields a
 * report Uri, PollForChunkReportResponseAsync polls it, DownloadUriFromReportUri maps it to a
 * download Uri, and PollForChunkResultsResponseAsync polls that for results.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using SydaVan.IWebSuppressClient;
using SydaVan.IWebSuppressClient.Models;
using JsonSerializer = System.Text.Json.JsonSerializer;


namespace SydaVan.WebSuppressClient.Client
{
	/// <summary>
	/// Its only mutable state is the two route prefixes, and every request shares the injected
	/// HttpClient, so that client's BaseAddress, default headers and timeout apply to all calls
	/// made here.
	/// </summary>
	public class ApiClient : IApiClient, IHelper
	{
		private const int MillisecondsPerSecond = 1000;
		/// <summary>
		/// Sentinel compared against GetRetryAfterMilliseconds: a Retry-After header of -1 seconds
		/// converts to -1 * 1000 = -1000 and stops both polling loops with ApiResult.FaultyChunk.
		/// </summary>
		private const int FaultyChunkRetryValue = -1000;

		/// <summary>
		/// Route prefix for almost every path, for example "web/jobs/{id}". Changing it moves all
		/// routes except the user job counts, which use ReportVersion.
		/// </summary>
		public string BatchVersion { get; set; } = "web";
		public string ReportVersion { get; set; } = "report";
		private readonly HttpClient _httpClient;
		private readonly ILogger _logger;


		public ApiClient(HttpClient httpClient, ILogger<ApiApplication> logger)
		{
			// Both dependencies are required, so a null one fails at construction rather than on
			// the first request.
			_httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
			_logger = logger ?? throw new ArgumentNullException(nameof(logger));
		}

		#region Api Methods Widely Used
		/// <summary>
		/// Returns the statistics of the service
		/// </summary>
		public async Task<StatsResponse?> GetAboutStatsAsync()
		{
			StatsResponse? statsValue = await GetStatsAsync();
			return statsValue;
		}

		public async Task<Guid> CreateNewJobAsync(JobRequest jobCreateRequest)
		{
			// Goes through CreateJobAsync, so a failure reaches the caller as a Guid value or an
			// exception, never as an ApiResult.
			return await CreateJobAsync(jobCreateRequest);
		}

		public async Task<List<DatasetResponse>?> GetDatasetList()
		{
			return await GetDataSetListAsync();
		}		

		public async Task<DatasetOptionsResponse?> GetDatasetOptions()
		{
			return await GetDataSetOptionsAsync();
		}

		public async Task<List<Guid>?> GetJobChunkIdDownloadedListAsync(Guid jobId)
		{
			return await GetJobDownloadListAsync(jobId);
		}

		public async Task<List<Guid>?> GetJobChunkIdListAsync(Guid jobId)
		{
			return await GetJobChunkListAsync(jobId);			
		}

		public async Task UpdateJobOptions(Guid jobId, JobRequest jobOptions)
		{
			// The ApiResult from PutJobAsync is dropped here, so a failed update is only visible
			// in the log written by PutJobAsync.
			await PutJobAsync(jobOptions, jobId);
		}

		public async Task<Uri?> PostChunkAsync(Guid jobId, List<ChunkRequestPerson> list)
		{
			return await PostChunkInternalAsync(jobId, list);
		}	

		public async Task<Uri?> DownloadUriFromReportUri(Uri reportUri)
		{
			// The work is synchronous, and Task.Run only gives it an awaitable signature.
			return await Task.Run(() =>
			{
				// When the path has no "/chunk/", IndexOf returns -1 and Substring(0) keeps the
				// whole path, including its leading slash.
				int chunkIndex = reportUri.AbsolutePath.IndexOf("/chunk/", StringComparison.Ordinal);
				string rawChunkId = reportUri.AbsolutePath.Substring(chunkIndex + 1); // cut leading '/'
			
				// Example: with a BaseAddress B ending in '/' and a report path
				// "/report/chunk/abc", chunkIndex is 7, rawChunkId is "chunk/abc", and the result
				// is B + "web/chunk/abc". A null BaseAddress formats as empty, leaving a relative
				// string that new Uri rejects, which lands in the catch below.
				var newUri = string.Format("{0}{1}/{2}", _httpClient.BaseAddress, BatchVersion, rawChunkId);

				try
				{
					return new Uri(newUri);
				}
				catch (Exception ex)
				{
					_logger.LogError(ex, "DownloadUriFromReportUri invalid format uri: " + newUri + " computed from the report uri");
					return null;
				}
			});
		}

		/// <summary>
		/// Builds the ChunkRequest from the job id and the people, posts it through
		/// PostChunkResponseAsync and keeps only the report Uri. Both a null response, which marks
		/// the exception path, and null Data give null.
		/// </summary>
		private async Task<Uri?> PostChunkInternalAsync(Guid jobId, List<ChunkRequestPerson> chunkRequestPersonList)
		{
			ChunkRequest chunkRequestForPost = new ChunkRequest()
			{
				JobId = jobId,
				People = chunkRequestPersonList
			};

			ApiResponse? response = await PostChunkResponseAsync(jobId, chunkRequestForPost);
			if (response == null)
			{
				return null;
			}

			if (response.Data == null)
			{
				return null;
			}

			// An Ok response from PostChunkResponseAsync holds a PostChunkResult here. Error
			// responses, such as ContentMissing, still hold the raw string from PostApiResponse
			// and give null.
			return (response.Data as PostChunkResult)?.ReportUri;
		}

		#endregion

		#region Downloading ChunkResult
		/// <summary>
		/// Polling loop to wait for the chunk report to be ready
		/// </summary>
		public async Task<ApiResponse> PollForChunkReportResponseAsync(Uri reportUri, CancellationToken cancelToken)
		{
			_logger.LogInformation($"report uri: {reportUri}");

			// Only the path of reportUri is sent, so the request is resolved against
			// HttpClient.BaseAddress, and any host or query string in reportUri is dropped. The
			// loop then repeats the GET for as long as the reply carries a numeric Retry-After.
			HttpResponseMessage response = await _httpClient.GetAsync(reportUri.AbsolutePath);

			// The check is also made before the loop, because the very first reply can already
			// signal a faulty chunk.
			int retryAfterMilliseconds = GetRetryAfterMilliseconds(response.Headers);
			if (retryAfterMilliseconds == FaultyChunkRetryValue)
			{
				_logger.LogError($"PollForChunkReport got 409 conflict---- reportUri: {reportUri} probably encountered a 'bad' chunk");
				return new ApiResponse { Result = ApiResult.FaultyChunk, ResponseMessage = response };
			}

			// Stop looping when the service no longer sends a retry value
			while (retryAfterMilliseconds != int.MinValue)
			{
				// Cancellation is checked only here, once per pass. The token is not passed to
				// GetAsync or to the sleep, so a pending request or wait runs to its end before
				// cancellation is seen.
				if (cancelToken.IsCancellationRequested)
				{
					_logger.LogError($"PollForChunkReport loop cancellation request reportUri: {reportUri}");
					return new ApiResponse { Result = ApiResult.CancellationRequest, ResponseMessage = response };
				}

				_logger.LogInformation($"PollForChunkReport still good retryAfterMilliseconds: {retryAfterMilliseconds} report reportUri: {reportUri}");

				// Example: Retry-After: 2.5 gives a 2500 ms wait. Thread.Sleep holds the current
				// thread for that whole time, and a value of 0 polls again at once.
				Thread.Sleep(retryAfterMilliseconds);
				response = await _httpClient.GetAsync(reportUri.AbsolutePath);

				retryAfterMilliseconds = GetRetryAfterMilliseconds(response.Headers);
				if (retryAfterMilliseconds == FaultyChunkRetryValue)
				{
					_logger.LogError($"PollForChunkReport got 409 conflict---- reportUri: {reportUri} probably encountered a 'bad' chunk");
					return new ApiResponse { Result = ApiResult.FaultyChunk, ResponseMessage = response };
				}
			}

			// We got a valid response from the chunk downloader service
			ApiResponse apiResponse = await CommonApiResponse<ChunkReportResponse>(response, "");
			// This point is reached as soon as a reply lacks a usable Retry-After, whatever its
			// status, so the logged "valid" response may still carry SerializationError,
			// AuthenticationError or HttpResponseIsNotSuccess.
			_logger.LogInformation($"PollForChunkReport --- we got a valid api response from report = {reportUri}");

			return apiResponse;
		}

		/// <summary>
		/// Polling loop to wait for the chunk results to be ready
		/// </summary>
		public async Task<ApiResponse> PollForChunkResultsResponseAsync(Uri downloadUri, CancellationToken cancelToken)
		{
			// Runs the same loop as PollForChunkReportResponseAsync, but the final reply is read
			// as a ChunkDownloadResponse.
			_logger.LogInformation($"about to download for download uri: {downloadUri}");

			HttpResponseMessage response = await _httpClient.GetAsync(downloadUri.AbsolutePath);

			int retryAfterMilliseconds = GetRetryAfterMilliseconds(response.Headers);
			if (retryAfterMilliseconds == FaultyChunkRetryValue)
			{
				_logger.LogError($"PollForChunkResults got 409 conflict --- downloadUri: {downloadUri} probably encountered a 'bad' chunk");
				return new ApiResponse { Result = ApiResult.FaultyChunk, ResponseMessage = response };
			}

			// Stop looping when the service no longer sends a retry value
			while (retryAfterMilliseconds != int.MinValue)
			{
				if (cancelToken.IsCancellationRequested)
				{
					_logger.LogError($"PollForChunkResults loop cancellation request downloadUri: {downloadUri}");
					return new ApiResponse { Result = ApiResult.CancellationRequest, ResponseMessage = response };
				}

				_logger.LogInformation($"PollForDownloadUriResponseAsync still good retryAfterMilliseconds: {retryAfterMilliseconds} report downloadUri: {downloadUri}");

				Thread.Sleep(retryAfterMilliseconds);
				response = await _httpClient.GetAsync(downloadUri.AbsolutePath);

				retryAfterMilliseconds = GetRetryAfterMilliseconds(response.Headers);
				if (retryAfterMilliseconds == FaultyChunkRetryValue)
				{
					_logger.LogError($"PollForChunkResults got 409 conflict --- downloadUri: {downloadUri} probably encountered a 'bad' chunk");
					return new ApiResponse { Result = ApiResult.FaultyChunk, ResponseMessage = response };
				}
			}

			// We got a valid response from the chunk downloader service
			ApiResponse apiResponse = await CommonApiResponse<ChunkDownloadResponse>(response, "");
			_logger.LogInformation($"PollForDownloadUriResponseAsync --- we got a valid api response from report = {downloadUri}");

			return apiResponse;
		}

		/// <summary>
		/// Returns int.MinValue when the header is missing or its first value does not parse as an
		/// invariant-culture float. Retry-After in HTTP-date form therefore also gives int.MinValue
		/// and ends the polling loops. The Float style accepts a sign, a decimal point and an
		/// exponent, so "1e1" gives 10000.
		/// </summary>
		internal static int GetRetryAfterMilliseconds(HttpResponseHeaders httpResponseHeaders)
		{
			int retryAfterMilliseconds = int.MinValue;
			if (httpResponseHeaders.TryGetValues("Retry-After", out var enumerableHeaderValues))
			{
				var retryAfterValueString = enumerableHeaderValues.FirstOrDefault();
				if (retryAfterValueString != null)
				{
					if (double.TryParse(retryAfterValueString, NumberStyles.Float, CultureInfo.InvariantCulture, out var secondsValue))
					{
						// The cast truncates toward zero, so 0.0004 seconds becomes 0 ms and 1.9
						// seconds becomes 1900 ms.
						retryAfterMilliseconds = (int)(secondsValue * MillisecondsPerSecond);
					}
				}
			}

			return retryAfterMilliseconds;
		}

		/// <summary>
		/// Polling loop to wait for the chunk report, returning the report itself
		/// </summary>
		public async Task<ChunkReportResponse?> PollForChunkReportAsync(Uri reportUri, CancellationToken cancelToken)
		{
			// Data is set only when the poll ends Ok, so a faulty chunk, a cancellation, and HTTP
			// or parse failures all return null here.
			ApiResponse api = await PollForChunkReportResponseAsync(reportUri, cancelToken);
			return (ChunkReportResponse?)api.Data;
		}

		/// <summary>
		/// Polling loop to wait for the chunk results, returning the results themselves
		/// </summary>
		public async Task<ChunkDownloadResponse?> PollForChunkResultsAsync(Uri downloadUri, CancellationToken cancelToken)
		{
			ApiResponse api = await PollForChunkResultsResponseAsync(downloadUri, cancelToken);
			return (ChunkDownloadResponse?)api.Data;
		}
		#endregion

		#region The Lowest Level Methods
		/// <summary>
		/// Builds error text from the status code plus, when the body parses as a ClientApiError
		/// with a Message, that message. Example: prefix "X" with status 404 and message "gone"
		/// gives "X HTTP status code: NotFound - gone". A null, empty or whitespace prefix drops
		/// the "X " part.
		/// </summary>
		private static async Task<string> ReadClientErrorAsync(HttpResponseMessage response, string errorPrefix)
		{
			if (!string.IsNullOrWhiteSpace(errorPrefix))
			{
				errorPrefix = errorPrefix + $" HTTP status code: {response.StatusCode}";
			}
			else
			{
				errorPrefix = $"HTTP status code: {response.StatusCode}";
			}

			try
			{
				var serializationOptions = new JsonSerializerOptions();
				serializationOptions.Converters.Add(new JsonStringEnumConverter());
				Stream stream = await response.Content.ReadAsStreamAsync();
				ClientApiError? clientApiError = await JsonSerializer.DeserializeAsync<ClientApiError>(stream, serializationOptions);
				if (clientApiError?.Message != null)
				{
					// The extra text is only appended when Message is present.
					errorPrefix = errorPrefix + " - " + clientApiError.Message;
				}
			}
			catch (Exception)
			{
				// the error body is optional, the status code is reported anyway
			}

			return errorPrefix;
		}

		/// <summary>
		/// Sorts a reply into one ApiResult: HttpResponseIsNull, Ok with deserialized Data,
		/// SerializationError with the exception, AuthenticationError for 401, or
		/// HttpResponseIsNotSuccess for any other non-success status. Data is assigned only on the
		/// Ok path, so it stays null for every other result.
		/// </summary>
		public async Task<ApiResponse> CommonApiResponse<T>(HttpResponseMessage? response, string errorPrefix)
		{
			if (response == null)
			{
				return new ApiResponse { Result = ApiResult.HttpResponseIsNull };
			}

			if (response.IsSuccessStatusCode)
			{
				try
				{
					// These are default options apart from the enum converter, so property names
					// match case-sensitively and enums are read from their string names.
					var serializationOptions = new JsonSerializerOptions();
					serializationOptions.Converters.Add(new JsonStringEnumConverter());
					Stream stream = await response.Content.ReadAsStreamAsync();
					// A body that is the JSON literal null yields a null value with Result still
					// Ok, while an empty or malformed body throws and becomes SerializationError.
					T value = await JsonSerializer.DeserializeAsync<T>(stream, serializationOptions);
					return new ApiResponse { Result = ApiResult.Ok, Data = value, ResponseMessage = response };
				}
				catch (Exception ex)
				{
					_logger.LogError($"An error occurred is a SerializationException - {ex}");
					return new ApiResponse { Result = ApiResult.SerializationError, SerializationException = ex, ResponseMessage = response };
				}
			}

			// Only non-success replies get here, and their body is read for an error message
			// before the status is classified.
			string errorMessage = await ReadClientErrorAsync(response, errorPrefix);

			if (response.StatusCode == HttpStatusCode.Unauthorized)
			{
				return new ApiResponse { Result = ApiResult.AuthenticationError, HttpErrorMessage = errorMessage, ResponseMessage = response };
			}

			// default 
			return new ApiResponse { Result = ApiResult.HttpResponseIsNotSuccess, HttpErrorMessage = errorMessage, ResponseMessage = response };
		}

		/// <summary>
		/// Generic post operation
		/// </summary>
		public async Task<ApiResponse> PostApiResponse<T>(string uri, object postData, string errorPrefix)
		{
			// The body is written with Newtonsoft.Json but the reply is read with
			// System.Text.Json, so serializer attributes on a model affect only the library they
			// belong to.
			HttpResponseMessage response = await _httpClient.PostAsync(uri, GetHttpContent(postData));
			return await CommonApiResponse<T>(response, errorPrefix);
		}

		/// <summary>
		/// Generic get operation
		/// </summary>
		private async Task<ApiResponse> GetApiResponse<T>(string uri, string? errorPrefix)
		{
			HttpResponseMessage response = await _httpClient.GetAsync(uri);
			// A null errorPrefix is passed on as is, and ReadClientErrorAsync treats it the same
			// as an empty prefix.
			return await CommonApiResponse<T>(response, errorPrefix!);
		}

		/// <summary>
		/// Generic put operation 
		/// </summary>
		public async Task<ApiResponse> PutApiResponse<T>(string uri, object postData, string errorPrefix)
		{
			// Unlike CommonApiResponse, a successful PUT body is never read, so Data always
			// stays null on success.
			var response = await _httpClient.PutAsync(uri, GetHttpContent(postData));
			if (response == null)
			{
				return new ApiResponse { Result = ApiResult.HttpResponseIsNull };
			}

			if (response.IsSuccessStatusCode)
			{
				return new ApiResponse { Result = ApiResult.Ok, ResponseMessage = response };
			}

			string errorMessage = await ReadClientErrorAsync(response, errorPrefix);

			if (response.StatusCode == HttpStatusCode.Unauthorized)
			{
				return new ApiResponse { Result = ApiResult.AuthenticationError, HttpErrorMessage = errorMessage, ResponseMessage = response };
			}

			// default 
			return new ApiResponse { Result = ApiResult.HttpResponseIsNotSuccess, HttpErrorMessage = errorMessage, ResponseMessage = response };
		}

		/// <summary>
		/// Uses Newtonsoft's default settings, so null members are included, and property names go
		/// out as declared in C# unless attributes say otherwise.
		/// </summary>
		public static StringContent GetHttpContent(object jobRequest)
		{
			var json = JsonConvert.SerializeObject(jobRequest);
			var content =
				new StringContent(json, System.Text.Encoding.UTF8, "application/json");
			return content;
		}		

		public async Task<ApiResponse> GetDataSetListResponseAsync(string? errorPrefix = null)
		{
			// Example path: "web/datasets". It has no leading slash, so it is appended to the path
			// of BaseAddress, which must end in '/' for its last segment to be kept.
			return await GetApiResponse<List<DatasetResponse>>(BatchVersion + "/datasets", errorPrefix);
		}

		public async Task<List<DatasetResponse>?> GetDataSetListAsync()
		{
			ApiResponse apiResponse = await GetDataSetListResponseAsync();
			// The cast yields null for any failure, because only an Ok reply sets Data.
			return (List<DatasetResponse>?)apiResponse.Data;
		}

		public async Task<ApiResponse> GetDataSetOptionsResponseAsync(string? errorPrefix = null)
		{
			return await GetApiResponse<DatasetOptionsResponse>(BatchVersion + "/datasets/options", errorPrefix);
		}

		public async Task<DatasetOptionsResponse?> GetDataSetOptionsAsync()
		{
			ApiResponse apiResponse = await GetDataSetOptionsResponseAsync();
			return (DatasetOptionsResponse?)apiResponse.Data;
		}

		public async Task<ApiResponse> GetStatsResponseAsync(string? errorPrefix = null)
		{
			return await GetApiResponse<StatsResponse>(BatchVersion + "/stats", errorPrefix);
		}

		public async Task<StatsResponse?> GetStatsAsync()
		{
			ApiResponse apiResponse = await GetStatsResponseAsync(null);
			return (StatsResponse?)apiResponse.Data;
		}

		/// <summary>
		/// Wrapper for the HTTP API for job
		/// </summary>
		public async Task<ApiResponse> GetJobResponseAsync(Guid jobId, string? errorPrefix = null)
		{
			// The Guid is written in its default hyphenated form, giving "web/jobs/{guid}".
			return await GetApiResponse<JobResponse>($"{BatchVersion}/jobs/{jobId}", errorPrefix);
		}

		/// <summary>
		/// Wrapper for the HTTP API for async chunk ID 
		/// </summary>
		/// <param name="chunkId"></param>
		public async Task<ApiResponse> GetChunkResponseAsync(Guid chunkId)
		{
			// The singular "chunk" route reads a single chunk, while the plural "chunks" routes
			// below list a job's chunk ids.
			string rawResult = $"{BatchVersion}/chunk/{chunkId}"; 
			ApiResponse jobApiResponse = await GetApiResponse<ChunkResponse>(rawResult, "");

			return jobApiResponse;
		}

		public async Task<ChunkResponse> GetChunkAsync(Guid chunkId)
		{
			var jobApiResponse = await GetApiResponse<ChunkResponse>($"{BatchVersion}/chunk/{chunkId}", "");
			// On any failure Data is null, and the cast then returns null despite the
			// non-nullable return type.
			return (ChunkResponse)jobApiResponse.Data!;
		}

		/// <summary>
		/// Wrapper for the HTTP API for async chunk handling
		/// </summary>
		public async Task<ApiResponse?> PostChunkResponseAsync(Guid jobId, ChunkRequest chunkRequest)
		{
			// Posts the chunk and expects two things in reply: a body that is a JSON string
			// holding the new chunk id, and a Location header holding the report Uri. On success
			// Data is replaced with a PostChunkResult. Non-Ok results are returned unchanged, and
			// any exception becomes null.
			_logger.LogInformation($"SWIFTAPIPostChunkAsync starting thread: {Thread.CurrentThread.ManagedThreadId} jobId: {chunkRequest.JobId}");

			try
			{
				_logger.LogInformation($"SWIFTAPIPostChunkAsync POST chunk request thread: {Thread.CurrentThread.ManagedThreadId} jobId: {chunkRequest.JobId}");

				// Reading the reply as a string means the body must be a JSON string literal. A
				// quoted "abc" gives abc, while a bare JSON object or number fails as
				// SerializationError.
				var response = await PostApiResponse<string>(BatchVersion + "/chunks", chunkRequest, "");
				if (response.Result != ApiResult.Ok)
				{
					return response;
				}

				_logger.LogInformation($"response from POST chunk request thread: {Thread.CurrentThread.ManagedThreadId} jobId: {chunkRequest.JobId}");

				// An Ok reply whose body is JSON null or a blank string becomes ContentMissing.
				// ReadClientErrorAsync is used here only to build the log line with the status
				// code.
				if (String.IsNullOrWhiteSpace((string?)response.Data))
				{
					string errorText = await ReadClientErrorAsync(response.ResponseMessage!,
						$"chunk request response content missing thread: {Thread.CurrentThread.ManagedThreadId} jobId: {chunkRequest.JobId}");
					_logger.LogInformation(errorText);
					response.Result = ApiResult.ContentMissing;
					return response;
				}

				_logger.LogInformation($"chunk request response complete thread: {Thread.CurrentThread.ManagedThreadId} jobId: {chunkRequest.JobId}");

				// Strips any double quotes that remain before parsing. Guid.Parse throws
				// FormatException on text that is not a Guid, and the general catch below turns
				// that into null.
				string fullContent = ((string)response.Data!).Replace(@"""", "");
				_logger.LogInformation($"POST chunk request thread: {Thread.CurrentThread.ManagedThreadId} jobId: {chunkRequest.JobId} chunk request Id: {fullContent}");

				// Location may be absent, which gives a null ReportUri that PostChunkInternalAsync
				// then returns as null.
				Uri? reportUri = response.ResponseMessage!.Headers.Location;
				_logger.LogInformation($"Chunk request thread: {Thread.CurrentThread.ManagedThreadId} jobId: {chunkRequest.JobId} report uri: {reportUri}");

				response.Data = new PostChunkResult()
				{
					ChunkId = Guid.Parse(fullContent),
					ReportUri = reportUri,
					TokensRemaining = -1
				};

				return response;
			}
			catch (TaskCanceledException tce)
			{
				// The branch depends on the exception's own token: a token that was never
				// cancelled is logged as a timeout, while a cancelled one is logged as a cancel
				// request along with the chained inner messages.
				if (!tce.CancellationToken.IsCancellationRequested)
				{
					_logger.LogError($"Failed to POST chunk request thread: {Thread.CurrentThread.ManagedThreadId} jobId: {chunkRequest.JobId} - the request timed out");
				}
				else
				{
					string message = tce.Message;
					Exception? e = tce.InnerException;
					while (e != null)
					{
						message = message + " - " + e.Message;
						e = e.InnerException;
					}

					_logger.LogError($"SWIFTAPIClient:PostChunkAsync cancel token requested thread: {Thread.CurrentThread.ManagedThreadId} jobId: {chunkRequest.JobId} {message}");
				}

				// Null, not an ApiResponse, marks an exception path. Callers must check for null
				// before reading Result.
				return null;
			}
			catch (Exception ex)
			{
				// Joins the outermost message and each inner one with " - ", so three nested
				// exceptions A, B and C give "A - B - C".
				string message = ex.Message;
				Exception? e = ex.InnerException;
				while (e != null)
				{
					message = message + " - " + e.Message;
					e = e.InnerException;
				}

				_logger.LogError($"Failed to POST chunk request thread: {Thread.CurrentThread.ManagedThreadId} jobId: {chunkRequest.JobId}: {message}");

				return null;
			}
		}

		/// <summary>
		/// Returns null both on the exception path and for non-Ok results, whose Data is null.
		/// </summary>
		public async Task<PostChunkResult?> PostChunkAsync(Guid jobId, ChunkRequest chunkRequest)
		{
			var response = await PostChunkResponseAsync(jobId, chunkRequest);

			return response?.Data as PostChunkResult;
		}
	
		/// <summary>
		/// Wrapper for the HTTP API for job creation 
		/// </summary>
		public async Task<ApiResponse> CreateJobResponseAsync(JobRequest jobCreateRequest)
		{
			// The trailing slash makes the posted path "web/jobs/".
			ApiResponse response = await PostApiResponse<string>(BatchVersion + "/jobs/", jobCreateRequest, "");
			string jobIdString = "";

			// A failed call with a body keeps that body as a string in Data. Only a null Data
			// becomes Guid.Empty, and only an Ok reply is parsed into a Guid.
			if (response.Data == null)
			{
				// CommonApiResponse leaves Data null on every non-Ok result, so a failed create,
				// including SerializationError and AuthenticationError, takes this branch and
				// yields Guid.Empty.
				response.Data = Guid.Empty;
			}
			else if (response.Result == ApiResult.Ok)
			{
				jobIdString = ((string)response.Data).Replace(@"""", "");
				// Guid.Parse throws FormatException out of this method when an Ok body is not a
				// Guid, since nothing here catches it, unlike in PostChunkResponseAsync.
				response.Data = Guid.Parse(jobIdString);
			}

			// ResponseMessage is set on every result except HttpResponseIsNull.
			_logger.LogInformation($"Returned status code: {(int)response.ResponseMessage!.StatusCode}");
			_logger.LogInformation($"Returned HTTP result: {response.ResponseMessage!.Headers.Location}");

			_logger.LogInformation("job request job id as string = " + jobIdString);
			return response;
		}

		/// <summary>
		/// convenience method returning the job id
		/// </summary>
		public async Task<Guid> CreateJobAsync(JobRequest jobCreateRequest)
		{
			ApiResponse apiResponse = await CreateJobResponseAsync(jobCreateRequest);
			// The unboxing cast to Guid throws InvalidCastException when Data was left as a
			// non-Guid string by a failed call.
			return (Guid)apiResponse.Data!;
		}

		/// <summary>
		/// convenience method returning all info for the job.
		/// </summary>
		public async Task<JobResponse?> GetJobAsync(Guid jobId)
		{
			ApiResponse? api = await GetJobResponseAsync(jobId, null);
			return (JobResponse?)api.Data;
		}

		/// <summary>
		/// Wrapper for the HTTP API for the chunks of a job
		/// </summary>
		public async Task<ApiResponse> GetJobChunkListResponseAsync(Guid jobId)
		{
			// Lists every chunk id of the job. GetJobDownloadListResponseAsync adds "/succeeded"
			// to the same path to narrow the list.
			string rawResult = $"{BatchVersion}/chunks/{jobId}"; 
			const string errorPrefix = "";
			ApiResponse jobApiResponse = await GetApiResponse<List<Guid>>(rawResult, errorPrefix);

			return jobApiResponse;
		}

		public async Task<List<Guid>?> GetJobChunkListAsync(Guid jobId)
		{
			ApiResponse? apiResponse = await GetJobChunkListResponseAsync(jobId);
			return (List<Guid>?)apiResponse.Data;
		}

		/// <summary>
		/// Get the list of chunk ids which the job was able to generate a chunk report for
		/// </summary>
		public async Task<ApiResponse> GetJobDownloadListResponseAsync(Guid jobId)
		{
			string rawResult = $"{BatchVersion}/chunks/{jobId}/succeeded";  
			const string errorPrefix = "";
			ApiResponse jobApiResponse = await GetApiResponse<List<Guid>>(rawResult, errorPrefix);

			return jobApiResponse;
		}

		public async Task<List<Guid>?> GetJobDownloadListAsync(Guid jobId)
		{
			ApiResponse apiResponse = await GetJobDownloadListResponseAsync(jobId);
			return (List<Guid>?)apiResponse.Data;
		}

		/// <summary>
		/// Wrapper for the HTTP API for the user's job counts
		/// </summary>
		public async Task<ApiResponse> GetUserJobCountsBatchResponseAsync()
		{
			// Uses ReportVersion rather than BatchVersion, giving "report/user/400" by default,
			// and the reply is read as a list of Guids.
			string rawResult = ReportVersion + "/user/400";  
			const string errorPrefix = "";
			return (await GetApiResponse<List<Guid>>(rawResult, errorPrefix));
		}

		public async Task<List<Guid>?> GetUserJobCountsBatchAsync()
		{
			ApiResponse apiResponse = await GetUserJobCountsBatchResponseAsync();
			return (List<Guid>?)apiResponse.Data;
		}

		/// <summary>
		/// Wrapper for the HTTP API for job update 
		/// </summary>
		public async Task<ApiResponse> PutJobResponseAsync(JobRequest jobRequest, Guid jobId)
		{
			// Sends the JobRequest as the PUT body. The reply body is not read on success, so only
			// Result and ResponseMessage carry information.
			return await PutApiResponse<string>($"{BatchVersion}/jobs/{jobId}", jobRequest, "");
		}
		
		/// <summary>
		/// Updates the job and returns the result of the update
		/// </summary>
		public async Task<ApiResult> PutJobAsync(JobRequest jobRequest, Guid jobId)
		{
			// A failure is logged with the HttpErrorMessage built by ReadClientErrorAsync and then
			// returned as an ApiResult rather than thrown.
			ApiResponse response = await PutJobResponseAsync(jobRequest, jobId);
			if (response.Result != ApiResult.Ok)
			{
				_logger.LogError("PutJobAsync failed: " + response.HttpErrorMessage);
			}

			return response.Result;
		}
		#endregion
	}
}
