/*
 * Counts how often each string occurs. Add adds one and AddCount adds a given amount, each
 * creating the entry on first use; Append merges another counter's totals and Reset clears all
 * entries. For example, adding a twice and then appending a counter with a=3 gives a=5. Counts
 * exposes the live dictionary itself.
 */
using System.Collections.Generic;

namespace SydaVan.Engine.Cleanse.Api {
    public class StringCounter {
        public Dictionary<string, int> Counts { get { return counts; } }
        private readonly Dictionary<string, int> counts = new Dictionary<string, int>();

        public void Add(string s) {
            if (counts.ContainsKey(s)) {
                counts[s]++;
            } else {
                counts.Add(s, 1);
            }
        }

        internal void AddCount(string s, int count) {
            if (counts.ContainsKey(s)) {
                counts[s] += count;
            } else {
                counts.Add(s, count);
            }
        }

        internal void Reset() {
            counts.Clear();
        }

        public void Append(StringCounter donorCounter) {
            foreach (KeyValuePair<string, int> kvp in donorCounter.Counts) {
                AddCount(kvp.Key, kvp.Value);
            }
        }
    }
}
