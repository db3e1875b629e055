using System;
using System.Collections.Generic;

namespace SydaVan.SwiftBase.Readers.KBCSV
{
    /// <summary>
    /// One record of data: its values in field order, with the header that names the fields. A
    /// record built from the header alone has no values.
    /// </summary>
    [Serializable]
    public sealed class DataRecord : RecordBase
    {
        public HeaderRecord HeaderRecord
        {
            get => this._headerRecord;
        }

        public DataRecord(HeaderRecord headerRecord)
        {
            this._headerRecord = headerRecord;
        }

        public DataRecord(HeaderRecord headerRecord, IEnumerable<string> values)
          : base(values)
        {
            this._headerRecord = headerRecord;
        }

        private readonly HeaderRecord _headerRecord;
    }
}
