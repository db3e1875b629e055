/*
 * Holds a header row's column names together with a per-column length list that runs parallel to
 * Values by index. Exact-name lookups go through a dictionary filled once in the constructor,
 * while the case-insensitive lookups scan Values linearly. AccomodateHeader merges another
 * header's columns and widths into this one. Each CreateMapping overload yields, for every column
 * of this header, its position in a source header or list, so source rows can be reordered to
 * match. SimpleStructure renders the widths as fixed-width layout text.
 */
using NLog;
using SydaVan.SwiftBase.Readers.Exceptions;
using SydaVan.SwiftBase.Readers;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Text;

namespace SydaVan.SwiftBase.Readers.KBCSV
{
    [Serializable]
    public sealed class HeaderRecord : RecordBase
    {
        public IList<int> Lengths
        {
            get => this._lengths;
        }
        /// <summary>
        /// Total width, field count, then name, 1-based start and length per field, each followed
        /// by a quote. Example: Values [ID, Name], lengths [3, 5] gives 000008"0002"ID(padded to
        /// 30)"000001"0003"Name(padded)"000004"0005". Wider numbers and names over 30 characters
        /// are not truncated; Values needs at least as many entries as the length list.
        /// </summary>
        public string SimpleStructure()
        {
            int accumulatedLengths = 0;
            foreach (int slength in this._lengths)
            {
                accumulatedLengths += slength;
            }
            StringBuilder sb = new StringBuilder();
            sb.Append($"{accumulatedLengths.ToString().PadLeft(6, '0')}");
            sb.Append(@"""");
            sb.Append($"{(this._lengths.Count).ToString().PadLeft(4, '0')}");
            sb.Append(@"""");
            int startPos = 1;
            for (int i = 0; i < this._lengths.Count; i++)
            {
                int slength = this._lengths[i];
                sb.Append($"{this.Values[i].PadRight(30, ' ')}");
                sb.Append(@"""");
                sb.Append($"{(startPos).ToString().PadLeft(6, '0')}");
                sb.Append(@"""");
                sb.Append($"{slength.ToString().PadLeft(4, '0')}");
                sb.Append(@"""");
                startPos += slength;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Lowercases both sides with the current culture and returns the first matching index, or
        /// -1 when nothing matches.
        /// </summary>
        public int InefficientCISearchFor(string fieldName)
        {
            var lowerFieldName = fieldName.ToLower();
            for (int i = 0; i < this.Values.Count; i++)
            {
                if (this.Values[i].ToLower() == lowerFieldName)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Exact, case-sensitive match through the dictionary, unlike the scan above.
        /// </summary>
        public int InefficientSearchFor(string fieldName)
        {
            return IndexOf(fieldName);
        }

        public void AccomodateHeader(HeaderRecord alternateHeader)
        {
            // will add the fields present in alternateHeader that aren't currently present.
            // this way we can accommodate different file types, different field names etc
            for (int i = 0; i < alternateHeader.Values.Count; i++)
            {
                // Values and lengths are added in pairs so both lists stay aligned;
                // alternateHeader needs a length for every value.
                var fieldIndex = this.InefficientCISearchFor(alternateHeader.Values[i].ToLower());
                if (fieldIndex == -1)
                {
                    this.Values.Add(alternateHeader.Values[i]);
                    this._lengths.Add(alternateHeader.Lengths[i]);
                } else
                {
                    // An existing column keeps the larger width, e.g. 10 and 25 give 25.
                    if (this._lengths[fieldIndex] < alternateHeader.Lengths[i])
                    {
                        this._lengths[fieldIndex] = alternateHeader.Lengths[i];
                    }
                }
            }
        }
 
        /// <summary>
        /// result[k] is the source position of this header's column k, -1 if absent. Example: this
        /// [A, B], source [b, x, a] gives [2, 0].
        /// </summary>
        public List<int> CreateMapping(HeaderRecord sourceDataHeader)
        {
            var result = new List<int>();
            foreach (var tc in this.Values)
            {
                result.Add(sourceDataHeader.InefficientCISearchFor(tc));
            }
            return result;
        }

        /// <summary>
        /// Compares with OrdinalIgnoreCase rather than culture lowercasing.
        /// </summary>
        public List<int> CreateMapping(List<string> sourceDataFields)
        {
            var result = new List<int>();
            foreach (var tc in this.Values)
            {
                result.Add(sourceDataFields.FindIndex(f => string.Equals(f, tc, StringComparison.OrdinalIgnoreCase)));
            }
            return result;
        }

        /// <summary>
        /// With an empty map, IndexOf returns -1 and the indexer throws for every name.
        /// </summary>
        public HeaderRecord() { this._columnToIndexMap = new Dictionary<string, int>(); }

        public HeaderRecord(IEnumerable<string> columns)
          : this(columns, false) { }

        public HeaderRecord(IEnumerable<string> columns, bool readOnly)
          : base(columns, readOnly)
        {
            this._columnToIndexMap = new Dictionary<string, int>();

            for (int i = 0; i < this.Values.Count; i++)
            {
                string column = this.Values[i];

                // The dictionary's default comparer is case-sensitive, so "ID" and "id" may both
                // appear, but an exact repeat throws.
                if (this._columnToIndexMap.ContainsKey(column))
                {
                    throw new ArgumentException(
                      $"Field with name '{column}' is already present. Cannot add two fields with the same name into the header record.");
                }

                this._columnToIndexMap.Add(column, i);
            }
        }

        /// <summary>
        /// Throws for an unknown name, whereas IndexOf returns -1.
        /// </summary>
        public int this[string column]
        {
            get
            {
                if (!this._columnToIndexMap.ContainsKey(column))
                    throw new InvalidOperationException(
                      $"Header record does not contain field {column}");

                return this._columnToIndexMap[column];
            }
        }

        public int IndexOf(string column)
        {
            if (column == null)
                throw new ArgumentNullException(nameof(column));

            if (!this._columnToIndexMap.TryGetValue(column, out int result))
                return -1;

            return result;
        }

        private readonly IDictionary<string, int> _columnToIndexMap;

        /// <summary>
        /// Returns null when the parser yields no columns; a parsed header is read-only, so its
        /// Values cannot be added to.
        /// </summary>
        internal static HeaderRecord ParseHeader(ITextfileParser reader)
        {
            HeaderRecord result = null;

            string[] columns = reader.ParseHeaderRecord();
            if (columns != null)
            {
                result = new HeaderRecord(columns, readOnly: true);
            }
            return result;
        }

        private IList<int> _lengths = new List<int>();
    }
}
