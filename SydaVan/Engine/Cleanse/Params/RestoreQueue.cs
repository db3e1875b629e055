using System;
using System.ComponentModel;

namespace SydaVan.Engine.Cleanse.Params
{
    /// <summary>
    /// The queue of earlier work the service may keep for this installation: whether it is used
    /// and its id, which the settings dialog gives a new value when it is first enabled.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class RestoreQueue
    {
        public bool Enabled { get; set; }

        public Guid QueueId { get; set; }
    }
}
