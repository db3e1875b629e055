using ProtoBuf;

namespace SydaVan.Engine.Cleanse.Api.Records {
    /// <summary>
    /// A hit on a suppression dataset; the record is flagged, or left out of a suppress job's
    /// output.
    /// </summary>
    [ProtoContract]
    public class SuppressMatch {
        [ProtoMember(1)]
        public string DatasetId { get; set; }

        public SuppressMatch() { }

        public SuppressMatch(string dataSetId) {
            DatasetId = dataSetId;
        }

        public SuppressMatch Clone() {
            SuppressMatch r = new SuppressMatch();
            r.DatasetId = DatasetId;
            return r;
        }
    }
}
