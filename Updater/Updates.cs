using System;
using System.Data;

namespace SydaVan.SwiftCleanse.Updates
{
    /// <summary>
    /// The update catalogue: a DataSet of the versions, downloads and help files on offer, read
    /// from the update file with its inline schema.
    /// </summary>
    [Serializable]
    public class Updates : DataSet
    {
    }
}
