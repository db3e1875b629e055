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
	/// Joins word values with ", ", for example "A", "B", "C" gives "A, B, C". An empty list gives
	/// "". A null list throws.
	/// </summary>
	private static string JoinWords(List<DataSetRequestResponse> datasetRequests)
	{
		if (datasetRequests.Count == 0)
			return "";
		string words = datasetRequests[0].word;
		for (int i = 1; i < datasetRequests.Count; i++)
			words = words + ", " + datasetRequests[i].word;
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
		// The log labels do not match the fields: JobId shows transactionCode and Word shows
		// clientAccount.
		logger.Debug("File={0}, GUID={1}, JobId '{2}' and Word={3}", filename, line, jobrequest.transactionCode, jobrequest.clientAccount);
		logger.Trace("jobrequest: {0}", JoinWords(jobrequest.datasetRequests));

		if (fromfile)
			logger.Info("Request caller Tag: {0}");
		else
			logger.Trace("Request caller object JobId: {0}", jobrequest.reportRequired);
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
			var result = await helper.Send(request);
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
		clone.transactionCode = job.transactionCode;
		clone.clientAccount = job.clientAccount;
		clone.reportRequired = job.reportRequired;
		// A new job id is always assigned by the service, so a clone must not reuse the source id.
		clone.jobId = Guid.Empty; // TWS always gets a new one assigned

		foreach (var request in job.datasetRequests)
		{
			List<DataSetRequestResponse> datasetRequests = clone.datasetRequests;
			DataSetRequestResponse dataSetRequestResponse = new DataSetRequestResponse();
			dataSetRequestResponse.word = request.word;
			dataSetRequestResponse.words = request.words;
			dataSetRequestResponse.matchLevel = request.matchLevel;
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

		clone.clientAccount = clone.clientAccount + direction;

		int i = 0;
		// The index only advances when nothing is removed, so the entry moved into slot i is still
		// checked. Datasets whose word matches no wordCode are dropped.
		while (i < clone.datasetRequests.Count)
		{
			string datasetName = clone.datasetRequests[i].word;
			if (csDataset.FirstOrDefault(a => a.wordCode == datasetName) == null)
				clone.datasetRequests.RemoveAt(i);
			else
				i++;
		}

		return clone;
	}
}
