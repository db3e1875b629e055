using SydaVan.IWebSuppressClient.Models;
using System.Linq;
using System.Collections.Generic;
using SydaVan.SwiftBase.DataDefinitions.Attribute;
using System;

namespace SydaVan.Engine.Cleanse.Params
{
    /// <summary>
    /// Helper class to track list of active cleanse datasets for reporting and error checking.
    /// </summary>
    public static class ServiceDataSets
    {
        /// <summary>
        /// Check the appParams dataset list for an entry that is not in the serviceDataSets list from Suppress Web Service cleansing/info response.
        /// Return the name of the offending set if found, otherwise return null.
        /// </summary>
        /// <param name="cleanseDatasets"></param>
        /// <param name="serviceDataSets"></param>
        /// <returns></returns>
        static string HasDataSetNotActive(CleanseDatasets cleanseDatasets, List<DatasetResponse> serviceDataSets)
        {
            // Every entry in the configured list must match a service code exactly; the comparison
            // is ordinal and case-sensitive, and only the first missing code is reported.
            foreach (CleanseDataset dataset in cleanseDatasets.Datasets)
            {
                bool found = false;
                foreach (DatasetResponse serviceDataSet in serviceDataSets)
                {
                    if (serviceDataSet.Code == dataset.Code)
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
            // An empty dataset list also returns null, so "nothing selected" passes the same way
            // as "everything offered".
            return null;
        }

        /// <summary>
        /// Let's see if the dataset(s) for the cleanse list is actually available from the Suppress WS.
        /// If it returns null then the name is available OK, otherwise it returns the dataset name that it does not return the name of the offending dataset
        /// </summary>
        /// <param name="appParams"></param>
        /// <param name="serviceDataSets"></param>
        /// <returns></returns>
        public static string VerifyAgainstServiceDataSetList(ApplicationParams appParams, List<DatasetResponse> serviceDataSets)
        {
            // Output datasets are checked before forward datasets, and the forward list is only
            // checked when every output dataset was found.
            return (HasDataSetNotActive(appParams.Cleanse.CleanseOutputDatasets, serviceDataSets) ?? HasDataSetNotActive(appParams.Cleanse.CleanseForwardDatasets, serviceDataSets));
        }

        public static JobRequest AsJobRequest(UserOptionsCleanse userOptions)
        {
            JobRequest jobRequest = new JobRequest();
            jobRequest.Input_File_Name = userOptions.Params.Cleanse.InputFile;
            jobRequest.Delimiter = userOptions.Params.Cleanse.Delimiter;
            jobRequest.Strip_Seq_On_Output = userOptions.Params.Cleanse.StripSequenceOnOutput.ToString();
            // Only the output datasets go into the request; forward datasets are verified above
            // but never sent. Priority is sent as text, e.g. 3 becomes "3".
            jobRequest.Data_Sets = userOptions.Params.Cleanse.CleanseOutputDatasets.Datasets.Select((CleanseDataset x) => new DataSetRequestResponse
            {
                Data_Set_Code = x.Code,
                Execute_Priority = x.Priority.ToString()
            }).ToList();
            return jobRequest;
        }

        /// <summary>
        /// Returns the index of the the desired dataset based on its Code, or uses -1 to indicate a Vendor dataset.
        /// </summary>
        /// <param name="code"></param>
        /// <param name="dataSetList"></param>
        /// <returns></returns>
        static int IndexOfDataSet(string code, List<DatasetResponse> dataSetList)
        {
            // The position in the service list is the reference order that VerifySequence compares
            // against, so this must scan from the start.
            for (int i = 0; i < dataSetList.Count; i++)
            {
                if (dataSetList[i].Code == code)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Check through all datasets to look for things that might be wrong, if the sequences don't look good, then suggest a fix. If all appears ok, then return null
        /// </summary>
        /// <param name="dataSets"></param>
        /// <param name="dataSetList"></param>
        /// <returns></returns>
        public static string VerifySequence(List<DataSetRequestResponse> dataSets, List<DatasetResponse> dataSetList)
        {
            // Zero or one dataset cannot be out of order, so this returns before any codes are
            // looked up, even an unknown one.
            if (dataSets.Count <= 1)
            {
                return null;
            }

            List<int> indexes = new List<int>();
            foreach (DataSetRequestResponse item in dataSets)
            {
                int index = IndexOfDataSet(item.Data_Set_Code, dataSetList);
                if (index == -1)
                {
                    // An unknown code returns a full error sentence, while an ordering problem
                    // below returns only a bare code. Callers tell the two cases apart by the
                    // "Error:" prefix.
                    return string.Format("Error: Data Set '{0}' was not found in the standard list available from Swift Products.e", item.Data_Set_Code);
                }
                indexes.Add(index);
            }

            // Each adjacent pair must follow the service list order. With service positions [0, 2,
            // 1], the pair 2 > 1 fails at i = 1, and the code at dataSets[1] is returned: the one
            // placed too early.
            for (int i = 0; i < indexes.Count - 1; i++)
            {
                if (indexes[i] > indexes[i + 1])
                {
                    return dataSets[i].Data_Set_Code;
                }
            }
            return null;
        }

        public static DatasetResponse DataSetByCode(string code, List<DatasetResponse> dataSetList)
        {
            // Returns null when no code matches, so the result must be checked before it is passed
            // to DisplayText.
            return dataSetList.FirstOrDefault((DatasetResponse x) => x.Code == code);
        }

        public static string DisplayText(DatasetResponse dataSet)
        {
            // When the service sends no display name, the code is shown instead, so a label is
            // always available.
            if (string.IsNullOrEmpty(dataSet.Display))
            {
                return dataSet.Code;
            }

            return dataSet.Display;
        }
    }
}
