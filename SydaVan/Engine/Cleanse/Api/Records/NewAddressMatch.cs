/*
 * A new-address match for a record: the dataset id and the address lines, under protobuf fields 1
 * and 2. OutputRecord.Clone calls Clone on each of these.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace SydaVan.Engine.Cleanse.Api.Records {
    [ProtoContract]
    public class NewAddressMatch {
        [ProtoMember(1)]
        public string DatasetId { get; set; }
        [ProtoMember(2)]
        public List<string> Address { get; set; }

        public NewAddressMatch() { }

        /// <summary>
        /// The given list is stored, not copied, so later changes by the caller show here.
        /// </summary>
        public NewAddressMatch(string dataSetId, List<string> address) {
            DatasetId = dataSetId;
            this.Address = address;
        }

        /// <summary>
        /// Shallow: the clone shares the same Address list.
        /// </summary>
        public NewAddressMatch Clone() {
            NewAddressMatch r = new NewAddressMatch();
            r.DatasetId = DatasetId;
            r.Address = Address;
            return r;
        }
    }
}
