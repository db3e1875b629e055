/*
 * Runs the API client end to end against the WebSuppressStandIn service: it lists datasets,
 * creates a job, posts a chunk of two people, polls for the chunk report, and then polls for the
 * per-person results. A second class checks that a wrong secret gives an authentication error.
 * Both tests call Use first, which starts the service at most once and points the Live settings at
 * it, so both must ask the factory for ServiceEndPoint.Live.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SydaVan.IWebSuppressClient;
using SydaVan.IWebSuppressClient.Models;
using Xunit;

namespace SydaVan.Tests
{
    public class WebClientTests
    {
        [Fact]
        public async Task ClientListsDatasetsRunsAJobAndReadsTheChunkResults()
        {
            WebSuppressStandIn.Use();
            IApiClient client = ApiClientFactory.CreateApiClient(ServiceEndPoint.Live, WebSuppressStandIn.ClientId, WebSuppressStandIn.ClientSecret);

            List<DatasetResponse> datasets = await client.GetDatasetList();
            Assert.Contains(datasets, d => d.DataSetId == "DECD");

            Guid jobId = await client.CreateNewJobAsync(new JobRequest
            {
                JobType = "Flag",
                JobRef = "job 1",
                ClientName = "tests",
                DataSets = new List<DataSetRequestResponse> { new DataSetRequestResponse { DataSetId = "DECD", MatchLevel = "IndividualModerate" } }
            });
            Assert.NotEqual(Guid.Empty, jobId);

            var people = new List<ChunkRequestPerson>
            {
                new ChunkRequestPerson { CustomerUrn = "1", Forename1 = "Albert", Surname = "Fictitious", Address1 = "12 Acacia Avenue", Address2 = "Mockford", Address3 = "ZZ1 1AA" },
                new ChunkRequestPerson { CustomerUrn = "2", Forename1 = "Mabel", Surname = "Fictitious", Address1 = "14 Acacia Avenue", Address2 = "Mockford", Address3 = "ZZ1 1AA" }
            };
            // The returned URI is the report's location, and DownloadUriFromReportUri later turns
            // it into the results location.
            Uri reportUri = await client.PostChunkAsync(jobId, people);

            ChunkReportResponse report = await client.PollForChunkReportAsync(reportUri, CancellationToken.None);
            Assert.Equal(2, report.ChunkInputQuantity);
            // Of the two people posted, the service matches one against DECD, so the report counts
            // 2 in and 1 match, and the results hold only URN 1.
            Assert.Equal(1, report.DatasetMatches.Single(m => m.DatasetId == "DECD").Quantity);

            ChunkDownloadResponse results = await client.PollForChunkResultsAsync(await client.DownloadUriFromReportUri(reportUri), CancellationToken.None);
            ChunkDownloadPersonMatchesResponse hit = Assert.Single(results.PersonMatches);
            Assert.Equal("1", hit.CustomerUrn);
            Assert.Equal("DECD", Assert.Single(hit.Datasets).DatasetId);
        }
    }

    public class WebClientWrongSecretTests
    {
        [Fact]
        public async Task AWrongSecretIsAnAuthenticationError()
        {
            WebSuppressStandIn.Use();
            // The client id is correct, so only the secret differs from what the service was
            // started with.
            IApiClient client = ApiClientFactory.CreateApiClient(ServiceEndPoint.Live, WebSuppressStandIn.ClientId, "wrong secret");

            ApiResponse response = await client.GetDataSetListResponseAsync();

            Assert.Equal(ApiResult.AuthenticationError, response.Result);
        }
    }
}
