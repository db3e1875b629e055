// Stand-in for the web suppression service: the JSON bodies on the wire, named as the client's
// models name them (IWebSuppressClient/Models). The client writes requests with Newtonsoft's
// default settings and reads answers with System.Text.Json (case-sensitive, PascalCase), so every
// name here is PascalCase, exactly as in the client's classes.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace WebSuppressService
{
    public class DataSetRequestResponse
    {
        public string DataSetId { get; set; }
        public string MatchLevel { get; set; }
    }

    public class JobRequest
    {
        public string JobType { get; set; }
        public string JobRef { get; set; }
        public string ClientName { get; set; }
        public List<DataSetRequestResponse> DataSets { get; set; }
    }

    public class JobResponse : JobRequest
    {
        public Guid JobId { get; set; }
    }

    public class ChunkRequestPerson
    {
        public string CustomerUrn { get; set; }
        public string Title { get; set; }
        public string Forename1 { get; set; }
        public string Forename2 { get; set; }
        public string Surname { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string Address4 { get; set; }
        public string Address5 { get; set; }
        public string Address6 { get; set; }
        public string Address7 { get; set; }
        public string Address8 { get; set; }
        public string Address9 { get; set; }

        public string[] AddressLines() => new[] { Address1, Address2, Address3, Address4, Address5, Address6, Address7, Address8, Address9 };
    }

    public class ChunkRequest
    {
        public Guid JobId { get; set; }
        /// <summary>The model's name.</summary>
        public List<ChunkRequestPerson> People { get; set; }
        /// <summary>The name ApiClient sets (the model has no such member); accepted as well.</summary>
        public List<ChunkRequestPerson> ChunkItemList { get; set; }
    }

    public class DataSetAttribute
    {
        public string Key { get; set; }
        public string Format { get; set; }
    }

    public class DatasetResponse
    {
        public string DataSetId { get; set; }
        public string DatasetName { get; set; }
        public string DatasetDescription { get; set; }
        public string DatasetServiceDescription { get; set; }
        public string DataSetDisplayName { get; set; }
        public string SupplierName { get; set; }
        public string DataSetRef { get; set; }
        public List<DataSetAttribute> DataSetAttributes { get; set; } = new List<DataSetAttribute>();
    }

    /// <summary>One entry of data/datasets.json: the dataset as listed, plus where its people are.</summary>
    public class DatasetDefinition : DatasetResponse
    {
        /// <summary>Suppress, NewAddress or NewOccupier.</summary>
        public string Kind { get; set; }
        public string File { get; set; }
        /// <summary>
        /// The attribute key that a Flag job reads this dataset's new address or new occupier
        /// under; a Suppress job reads Dataset.NewAddressKey or Dataset.NewOccupierKey.
        /// </summary>
        public string FlagKey { get; set; }
    }

    public class ChunkDownloadKeyValueResponse
    {
        public string Key { get; set; }
        public List<string> Format { get; set; }
        public List<string> Value { get; set; }
    }

    public class ChunkDownloadDataSetsResponse
    {
        public string DatasetId { get; set; }
        public string MatchLevel { get; set; }
        public List<ChunkDownloadKeyValueResponse> Attributes { get; set; }
    }

    public class ChunkDownloadPersonMatchesResponse
    {
        public string CustomerUrn { get; set; }
        public List<ChunkDownloadDataSetsResponse> Datasets { get; set; }
    }

    public class ChunkReportDatasetResponse
    {
        public string DatasetId { get; set; }
        public string MatchLevel { get; set; }
        public int Quantity { get; set; }
    }

    /// <summary>
    /// ChunkResponse, and with DatasetMatches it is the ChunkReportResponse, with PersonMatches the
    /// ChunkDownloadResponse. The member left null is not written.
    /// </summary>
    public class ChunkResponse
    {
        public Guid ChunkId { get; set; }
        public Guid JobId { get; set; }
        public string JobRef { get; set; }
        public string JobType { get; set; }
        public int ChunkInputQuantity { get; set; }
        public int ChunkMatchQuantity { get; set; }
        public int Iteration { get; set; }
        public DateTime DateSubmitted { get; set; }
        public DateTime DateFinishedMatching { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public List<ChunkReportDatasetResponse> DatasetMatches { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public List<ChunkDownloadPersonMatchesResponse> PersonMatches { get; set; }
    }

    public class DatasetOptionsResponse
    {
        public bool CanSetDataSetHierarchy { get; set; }
    }

    public class StatsResponse
    {
        public double QueueWaitDuration { get; set; }
        public double ProcessingWaitDuration { get; set; }
    }

    /// <summary>Error body: the model has Message; ApiClient appends Details.</summary>
    public class ClientApiError
    {
        public string Message { get; set; }
        public string Details { get; set; }
    }
}
