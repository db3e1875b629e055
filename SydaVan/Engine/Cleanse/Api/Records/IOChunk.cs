/*
 * Holds a batch of OutputRecord objects with an optional ReportUri. The batch can be indexed,
 * counted and enumerated in insertion order. BinaryValue turns the batch into one byte array that
 * can be read back as a sequence of records.
 */
using System.Collections.Generic;
using System;
using System.IO;
using ProtoBuf;

namespace SydaVan.Engine.Cleanse.Api.Records {
    public class IOChunk : IEnumerable<OutputRecord> {
        public List<OutputRecord> TList { get; private set; }

        public Uri ReportUri { get; set; }

        public IOChunk() {
            TList = new List<OutputRecord>();
        }

        public void Add(OutputRecord item) {
            TList.Add(item);
        }

        public OutputRecord this[int index] {
            get { return TList[index]; }
            set { TList[index] = value; }
        }

        public int Count => TList.Count;

        /// <summary>
        /// The records serialized as the record files hold them, so a chunk read twice from the same
        /// input gives the same bytes.
        /// </summary>
        public byte[] BinaryValue() {
            using (MemoryStream stream = new MemoryStream()) {
                foreach (OutputRecord record in TList) {
                    // Each record is written after its length as a base-128 varint tagged with
                    // field number 1, in list order; an empty chunk gives an empty array.
                    Serializer.SerializeWithLengthPrefix(stream, record, PrefixStyle.Base128, 1);
                }
                return stream.ToArray();
            }
        }

        public IEnumerator<OutputRecord> GetEnumerator() {
            return TList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return TList.GetEnumerator();
        }
    }
}
