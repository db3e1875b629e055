using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NLog;
using SydaVan.Engine.Cleanse.Params;
using SydaVan.IWebSuppressClient;
using SydaVan.IWebSuppressClient.Models;

internal class JobSubmitter
{
	private static readonly Logger logger = LogManager.GetCurrentClassLogger();

	/// <summary>
	/// Joins dataset ids with ", ", for example "A", "B", "C" gives "A, B, C". An empty list gives
	/// "". A null list throws.
	/// </summary>
	private static string JoinWords(List<DataSetRequestResponse> datasetRequests)
	{
		if (datasetRequests.Count == 0)
			return "";
		string words = datasetRequests[0].DataSetId;
		for (int i = 1; i < datasetRequests.Count; i++)
			words = words + ", " + datasetRequests[i].DataSetId;
		return words;
	}

	/// <summary>
	/// Diagnostic method to output input request file given line and word parameter.
	/// </summary>
	/// <param name="filename"></param>
	/// <param name="line"></param>
	/// <param name="jobrequest"></param>
	/// <param name="fromfile"></param>
	public static void LogJobRequest(string filename, Guid line, JobRequest jobrequest, bool fromfile)
	{
		// The log labels do not match the fields: JobId shows JobType and Word shows ClientName.
		logger.Debug("File={0}, GUID={1}, JobId '{2}' and Word={3}", filename, line, jobrequest.JobType, jobrequest.ClientName);
		logger.Trace("jobrequest: {0}", JoinWords(jobrequest.DataSets));

		if (fromfile)
			logger.Info("Request caller Tag: {0}");
		else
			logger.Trace("Request caller object JobId: {0}", jobrequest.JobRef);
	}

	/// <summary>
	///     <para>Main Async Method</para>
	///     <para>Do not use lock keyword and avoid multi-thread to ensure within .Net Standard 1.4.</para>
	///     <para>Adopt async method with await for API call.</para>
	/// </summary>
	/// <returns>sucess is message.jobId else Guid.Empty</returns>
	private static async Task<Guid> Send(IHelper helper, JobRequest request)
	{
		// Only ApplicationException is caught here and mapped to Guid.Empty. Other exceptions
		// reach SubmitJobAsync.
		try
		{
			var result = await helper.CreateNewJobAsync(request);
			return result;
		}
		catch (ApplicationException ex)
		{
			logger.Error(ex, "Async send fail! {0}", ex.Message);
			return Guid.Empty;
		}
	}

	/// <summary>
	/// Clones contents of the request 'job' object except results and any misspelling.
	/// </summary>
	/// <param name="job"></param>
	/// <returns></returns>
	public static JobRequest CloneJobRequest(JobRequest job)
	{
		var clone = new JobRequest();
		clone.JobType = job.JobType;
		clone.ClientName = job.ClientName;
		clone.JobRef = job.JobRef;
		// The service assigns every job its id when it is created, so a request carries none.
		clone.DataSets = new List<DataSetRequestResponse>();

		foreach (var request in job.DataSets)
		{
			List<DataSetRequestResponse> datasetRequests = clone.DataSets;
			DataSetRequestResponse dataSetRequestResponse = new DataSetRequestResponse();
			dataSetRequestResponse.DataSetId = request.DataSetId;
			dataSetRequestResponse.MatchLevel = request.MatchLevel;
			DataSetRequestResponse datasetRequest = dataSetRequestResponse;
			datasetRequests.Add(datasetRequest);
		}
		return clone;
	}

	/// <summary>
	/// Returns Guid.Empty on any failure, so callers must test for Empty rather than catch.
	/// </summary>
	public static async Task<Guid> SubmitJobAsync(IHelper helper, JobRequest request)
	{
		try
		{
			var webSuppressResponse = await Send(helper, request);
			return webSuppressResponse;
		}
		catch (Exception ex)
		{
			logger.Error($"SendJobRequest failed. {ex.Message}", ex);
			return Guid.Empty;
		}
	}

	/// <summary>
	/// Process word for cleanse request.
	/// </summary>
	/// <param name="jobrequest"></param>
	/// <param name="csDataset"></param>
	/// <param name="direction"></param>
	/// <returns></returns>
	public static JobRequest FilterDatasets(JobRequest jobrequest, List<CleanseDataset> csDataset, string direction)
	{
		JobRequest clone = CloneJobRequest(jobrequest);

		clone.ClientName = clone.ClientName + direction;

		int i = 0;
		// The index only advances when nothing is removed, so the entry moved into slot i is still
		// checked. Datasets whose id matches no dataset code are dropped.
		while (i < clone.DataSets.Count)
		{
			string datasetName = clone.DataSets[i].DataSetId;
			if (csDataset.FirstOrDefault(a => a.Code == datasetName) == null)
				clone.DataSets.RemoveAt(i);
			else
				i++;
		}

		return clone;
	}
}
