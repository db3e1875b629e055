/*
 * Base for a parsed record: an ordered list of string values reachable by position, with
 * value-based equality and hashing and a text form that joins values with a bullet separator.
 * Values are copied from the constructor's input and can optionally be frozen as read-only.
 */
using NLog;
using SydaVan.SwiftBase.Writers;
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
    public abstract class RecordBase
    {
        public string this[int index]
        {
            get => this._values[index];
            set => this._values[index] = value;
        }
        public IList<string> Values
        {
            get => this._values;
        }
        /// <summary>
        /// ElementAtOrDefault returns null for any index outside the list, negative ones included,
        /// instead of throwing.
        /// </summary>
        public string GetValueOrNull(int index)
        {
            string result = this._values.ElementAtOrDefault(index);
            return result;
        }

        public override bool Equals(object obj)
        {
            if (obj == this)
                return true;

            var record = obj as RecordBase;
            if (record == null)
                return false;

            // Records are equal only with the same count and the same ordinal string at every
            // position.
            if (this._values.Count != record._values.Count)
                return false;

            for (int i = 0; i < this._values.Count; i++)
            {
                if (this._values[i] != record._values[i])
                    return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            // Adding the value hashes ignores order, so [a, b] and [b, a] share a hash, which is
            // allowed since equal records still hash alike; a null value throws here.
            int hash = 17;
            for (int i = 0; i < this._values.Count; i++)
            {
                hash += this._values[i].GetHashCode();
            }
            return hash;
        }

        /// <summary>
        /// Writes the separator after every value, the last included: [a, b] gives "a•b•", an empty
        /// record gives "".
        /// </summary>
        public sealed override string ToString()
        {
            StringBuilder buffer = new StringBuilder();
            foreach (string value in this._values)
            {
                buffer.Append(value).Append(RecordBase.ValueSeparator);
            }
            return buffer.ToString();
        }

        protected RecordBase() { this._values = new List<string>(); }

        protected RecordBase(IEnumerable<string> values)
          : this(values, readOnly: false)
        {
        }
        protected RecordBase(IEnumerable<string> values, bool readOnly)
        {
            if (values == null)
                throw new ArgumentNullException(nameof(values));

            // Copying into a new list detaches the record from later changes to the input
            // sequence.
            this._values = values.ToList();
            if (readOnly)
            {
                // The read-only wrapper makes the indexer's setter and Values.Add throw
                // NotSupportedException.
                this._values = this._values.ToList().AsReadOnly();
            }
        }
        private IList<string> _values;

        public const char ValueSeparator = '•';
    }
}
