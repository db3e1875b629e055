using System.Collections.Generic;
using SydaVan.IWebSuppressClient.Models;

namespace SydaVan.SwiftCleanse
{
    /// <summary>
    /// What the service's dataset dialog found: the datasets it offers and whether a queue of
    /// earlier work is kept for this client.
    /// </summary>
    public interface IRestoreSettings
    {
        List<DatasetResponse> Datasets { get; }

        bool QueueExists { get; }
    }
}
