using System;
using System.ComponentModel;

namespace SydaVan.SwiftBase.DataDefinitions.Output
{
    /// <summary>
    /// The census prefix report of a job: the file it is written to. Empty when the job makes
    /// none.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CensusPrefixOptions
    {
        public string PrefixOutputFile { get; set; } = "";
    }
}
