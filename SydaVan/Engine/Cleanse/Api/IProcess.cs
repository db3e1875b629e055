/*
 * Contract for one cleanse run: RunProcess takes chunks from an IChunkReader and completes with a
 * ProcessStatus. The other members expose the project reference, match counts per category and the
 * settings for dropping suppressions.
 */
using SydaVan.Engine.Cleanse.Params;
using System;
using System.Threading.Tasks;

namespace SydaVan.Engine.Cleanse.Api
{
    public interface IProcess
    {
        bool MultiplePasses { get; }
        Guid ProjectReference { get; }
        bool DropSuppressions { get; }
        ProcessStatus ProcessingStatus { get; }
        StringCounter ReportSummary { get; }
        int NoMatches { get; }
        int NewOccupierMatches { get; set; }
        int NewAddressMatches { get; set; }
        int SuppressMatches { get; set; }
        CleanseDatasets DropDataSets { get; set; }

        Task<ProcessStatus> RunProcess(IChunkReader chunkReader);
    }
}
