using System.Collections.Generic;
using System;

namespace SydaVan.Engine.Cleanse.Api.Records {
    /// <summary>
    /// Enumerating, indexing and Count all go straight to TList; ReportUri is carried alongside the
    /// records and never set here.
    /// </summary>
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

        public IEnumerator<OutputRecord> GetEnumerator() {
            return TList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return TList.GetEnumerator();
        }
    }
}
