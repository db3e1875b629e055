using SydaVan.BasicApi;
using SydaVan.IWebSuppressClient.Models;

using System;
using System.Collections.Generic;
using System.Linq;

namespace SydaVan.Engine.Cleanse.Params
{
	public static class ServiceDataSets
	{
		/// <summary>
		/// Returns the code of the first selected dataset whose code matches no DataSetId in the
		/// service list, or null when all are found or none are selected.
		/// </summary>
		private static string DataSetExists (CleanseDatasets datasets, List<DatasetResponse> serviceDataSets)
		{
			foreach (CleanseDataset dataset in datasets.Datasets)
			{
				bool found = false;

				foreach (DatasetResponse response in serviceDataSets)
				{
					if (response.DataSetId == dataset.Code)
					{
						found = true;
						break;
					}
				}

				if (!found)
				{
					return dataset.Code;
				}
			}

			return null;
		}

		/// <summary>
		/// Check selected Datasets against the Datasets supported by the service.
		/// </summary>
		/// <returns>The code for the first Dataset that cannot be found, or null.</returns>
		public static string VerifyAgainstServiceDataSetList (
			ApplicationParams appParams,
			List<DatasetResponse> serviceDataSets)
		{
			// Deceased datasets are checked before mover datasets, so a missing deceased code is
			// reported first.
			string outcome = DataSetExists (appParams.DeceasedDatasets, serviceDataSets);

			if (outcome != null)
			{
				return outcome;
			}

			return DataSetExists (appParams.MoverDatasets, serviceDataSets);
		}

		/// <summary>
		/// Copy the current settings into a top-level structure that can be serialised into a JSON request.
		/// </summary>
		public static JobRequest AsJobRequest (UserOptionsCleanse userOptions)
		{
			// Only selected datasets become requests, and the match level is sent as the enum's
			// name text.
			List<DataSetRequestResponse> datasetRequests = userOptions.Params
				.SelectedDatasets ()
				.Select (
					cleanseDataset => new DataSetRequestResponse
					{
						DataSetId = cleanseDataset.Code,
						MatchLevel = cleanseDataset.Level.ToString (),
					})
				.ToList ();

			return new JobRequest
			{
				ClientName = userOptions.Output.Project.Client,
				JobRef = userOptions.Output.Project.Id,
				JobType = userOptions.Params.JobType.ToString (),
				DataSets = datasetRequests
			};
		}

		/// <summary>
		/// Linear search; returns -1 when the id is absent.
		/// </summary>
		private static int IndexForDataSetId (string id, List<DatasetResponse> dataSetList)
		{
			for (int index = 0; index < dataSetList.Count; index++)
			{
				if (dataSetList[index].DataSetId == id)
				{
					return index;
				}
			}

			return -1;
		}


		/// <summary>
		/// Confirm that the selected Datasets are in the same order as Royal Mail expects them to be applied to the incoming file.
		/// </summary>
		public static string VerifySequence (List<DataSetRequestResponse> dataSets, List<DatasetResponse> dataSetList)
		{
			// Zero or one dataset cannot be out of order.
			if (dataSets.Count <= 1)
			{
				return null;
			}

			List<int> indexes = new List<int> ();

			foreach (DataSetRequestResponse response in dataSets)
			{
				int bodyIndex = IndexForDataSetId (response.DataSetId, dataSetList);
				if (bodyIndex == -1)
				{
					return "Internal error: Service provided no location for " + response.DataSetId;
				}
				indexes.Add (bodyIndex);
			}

			// Each selected dataset's position in the service list must not decrease. For
			// positions 0, 3, 2 the check fails at the second pair and returns the id of the
			// dataset at position 3.
			for (int j = 0; j < indexes.Count - 1; j++)
			{
				if (indexes[j] > indexes[j + 1])
				{
					return dataSets[j].DataSetId;
				}
			}

			return null;
		}

		/// <summary>
		/// Get the dataset structure for a specific Dataset code
		/// from the list fetched from the service.
		/// </summary>
		public static DatasetResponse DataSetByCode (string code, List<DatasetResponse> dataSetList)
		{
			// Returns null when no dataset has that code.
			return dataSetList.FirstOrDefault (e => e.DataSetId == code);
		}

		/// <summary>
		/// Get something appropriate for a checkbox label.
		/// </summary>
		public static string DisplayText (DatasetResponse dataSet)
		{
			// Falls back to the id when the display name is empty.
			return dataSet.DataSetDisplayName.NotEmpty ()
				? dataSet.DataSetDisplayName
				: dataSet.DataSetId;
		}

	}
}
