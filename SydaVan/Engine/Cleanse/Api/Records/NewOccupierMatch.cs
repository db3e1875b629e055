/*
 * A new-occupier match for a record, holding a dataset id and a single occupier string under
 * protobuf fields 1 and 2; Clone copies both.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace SydaVan.Engine.Cleanse.Api.Records {
    [ProtoContract]
    public class NewOccupierMatch {
        [ProtoMember(1)]
        public string DatasetId { get; set; }
        [ProtoMember(2)]
        public string NewOccupier { get; set; }

        public NewOccupierMatch() { }

        /// <summary>
        /// Only the first value is kept. An empty list leaves NewOccupier null, and a null list
        /// throws.
        /// </summary>
        public NewOccupierMatch(string dataSetId, List<string> value) {
            DatasetId = dataSetId;
            if (value.Count > 0) {
                NewOccupier = value[0];
            }
        }

        public NewOccupierMatch Clone() {
            NewOccupierMatch r = new NewOccupierMatch();
            r.DatasetId = DatasetId;
            r.NewOccupier = NewOccupier;
            return r;
        }
    }
}
