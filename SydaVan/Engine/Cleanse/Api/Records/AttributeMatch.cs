/*
 * One attribute match on a record: a dataset id, a key and a list of values, serialized by
 * protobuf-net under fields 1 to 3. Clone copies the three properties, but the clone shares the
 * same Value list, so edits to its items show in both.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace SydaVan.Engine.Cleanse.Api.Records {
    [ProtoContract]
    public class AttributeMatch {
        [ProtoMember(1)]
        public string DatasetId { get; set; }
        [ProtoMember(2)]
        public string Key { get; set; }
        [ProtoMember(3)]
        public List<string> Value { get; set; }

        public AttributeMatch() { }

        public AttributeMatch(string dataSetId, string key, List<string> value) {
            DatasetId = dataSetId;
            Key = key;
            Value = value;
        }

        public AttributeMatch Clone() {
            AttributeMatch r = new AttributeMatch();
            r.DatasetId = DatasetId;
            r.Key = Key;
            r.Value = Value;
            return r;
        }
    }
}
