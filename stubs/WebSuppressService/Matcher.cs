// Stand-in for the web suppression service: the suppression datasets (data/*.csv, listed in
// data/datasets.json) and the matching of posted people against them at a match level.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace WebSuppressService
{
    /// <summary>A person as compared: names and address normalised (upper case, single spaces).</summary>
    public class NamedPerson
    {
        public string Forename1 = "", Forename2 = "", Surname = "", Postcode = "", Premise = "", FullAddress = "";

        public NamedPerson(string forename1, string forename2, string surname, IEnumerable<string> addressLines)
        {
            var f1 = Words(forename1);
            var f2 = Words(forename2);
            var s = Words(surname);
            // A single-name source sends the whole name as Surname: "John Paul Smith".
            if (f1.Length == 0 && s.Length > 1) { f1 = new[] { s[0] }; f2 = s.Skip(1).Take(s.Length - 2).ToArray(); s = new[] { s[s.Length - 1] }; }
            // "John Paul" in the first forename field, nothing in the second.
            if (f1.Length > 1 && f2.Length == 0) { f2 = f1.Skip(1).ToArray(); f1 = new[] { f1[0] }; }
            Forename1 = string.Join(" ", f1);
            Forename2 = string.Join(" ", f2);
            Surname = string.Concat(s); // "Smith-Jones", "Smith Jones" and "SmithJones" compare equal

            var lines = addressLines.Select(l => string.Join(" ", Words(l))).Where(l => l.Length > 0).ToList();
            FullAddress = string.Join("|", lines);
            foreach (string line in lines)
            {
                Match m = PostcodeAtEnd.Match(line);
                if (m.Success && Postcode.Length == 0) Postcode = m.Groups[1].Value + m.Groups[2].Value;
                string rest = PostcodeAtEnd.Replace(line, "").Trim();
                if (Premise.Length == 0) Premise = rest;
            }
        }

        static readonly Regex PostcodeAtEnd = new Regex(@"(?:^| )([A-Z]{1,2}[0-9][A-Z0-9]?) ?([0-9][A-Z]{2})$");

        /// <summary>Upper case; apostrophes and full stops dropped; other punctuation splits words.</summary>
        public static string[] Words(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return new string[0];
            var sb = new StringBuilder();
            foreach (char c in text.ToUpperInvariant())
            {
                if (char.IsLetterOrDigit(c)) sb.Append(c);
                else if (c != '\'' && c != '.') sb.Append(' ');
            }
            return sb.ToString().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>Same postcode and same first line; without postcodes, every line the same.</summary>
        public bool SameAddress(NamedPerson other) =>
            Postcode.Length > 0 && other.Postcode.Length > 0
                ? Postcode == other.Postcode && Premise == other.Premise
                : FullAddress.Length > 0 && FullAddress == other.FullAddress;

        static char Initial(string name) => name.Length > 0 ? name[0] : '\0';

        /// <summary>
        /// Surname: surname at the address. IndividualLoose: and the same first initial.
        /// IndividualPragmatic: and full first forenames, where both sides have one, agree.
        /// IndividualModerate: the same full first forename. IndividualStrict: and second
        /// forenames do not conflict (initials agree where both are given). IndividualUltraStrict:
        /// both forenames the same and every address line the same.
        /// </summary>
        public bool Matches(NamedPerson d, string level)
        {
            if (Surname.Length == 0 || Surname != d.Surname || !SameAddress(d)) return false;
            bool initial = Forename1.Length > 0 && Initial(Forename1) == Initial(d.Forename1);
            bool fullFirst = Forename1.Length > 1 && Forename1 == d.Forename1;
            switch (level.ToLowerInvariant())
            {
                case "surname": return true;
                case "individualloose": return initial;
                case "individualpragmatic": return initial && (Forename1.Length == 1 || d.Forename1.Length == 1 || Forename1 == d.Forename1);
                case "individualmoderate": return fullFirst;
                case "individualstrict": return fullFirst && (Forename2.Length == 0 || d.Forename2.Length == 0 || Initial(Forename2) == Initial(d.Forename2));
                case "individualultrastrict": return fullFirst && Forename2 == d.Forename2 && FullAddress == d.FullAddress;
                default: return false;
            }
        }
    }

    /// <summary>One row of a dataset file: who, and what a hit returns.</summary>
    public class DatasetRow
    {
        public NamedPerson Person;
        public List<ChunkDownloadKeyValueResponse> Attributes = new List<ChunkDownloadKeyValueResponse>();
    }

    public class Dataset
    {
        public DatasetDefinition Definition;
        public List<DatasetRow> Rows = new List<DatasetRow>();

        public const string NewAddressKey = "$$$nm_matchnewaddress";
        public const string NewOccupierKey = "$$$nm_matchnewoccupier";
        static readonly string[] PersonColumns = { "Forename1", "Forename2", "Surname", "Address1", "Address2", "Address3", "Address4", "Address5", "Address6", "Address7", "Address8", "Address9", "Postcode" };

        /// <summary>Reads data/datasets.json and each dataset's CSV file, in the listed order.</summary>
        public static List<Dataset> LoadAll(string folder)
        {
            var definitions = JsonConvert.DeserializeObject<List<DatasetDefinition>>(File.ReadAllText(Path.Combine(folder, "datasets.json")));
            return definitions.Select(d => Load(d, Path.Combine(folder, d.File))).ToList();
        }

        static Dataset Load(DatasetDefinition definition, string file)
        {
            var set = new Dataset { Definition = definition };
            var lines = File.ReadAllLines(file).Where(l => l.Trim().Length > 0 && !l.TrimStart().StartsWith("#")).ToList();
            string[] header = lines[0].Split(',').Select(h => h.Trim()).ToArray();
            string[] extra = header.Where(h => !PersonColumns.Contains(h, StringComparer.OrdinalIgnoreCase) && !h.StartsWith("New", StringComparison.OrdinalIgnoreCase)).ToArray();
            foreach (string line in lines.Skip(1))
            {
                string[] cells = line.Split(',');
                string Cell(string name) { int i = Array.FindIndex(header, h => h.Equals(name, StringComparison.OrdinalIgnoreCase)); return i >= 0 && i < cells.Length ? cells[i].Trim() : ""; }
                var row = new DatasetRow
                {
                    Person = new NamedPerson(Cell("Forename1"), Cell("Forename2"), Cell("Surname"),
                        Enumerable.Range(1, 9).Select(n => Cell("Address" + n)).Concat(new[] { Cell("Postcode") }))
                };
                if (definition.Kind == "NewAddress")
                {
                    var newLines = Enumerable.Range(1, 9).Select(n => Cell("NewAddress" + n)).Concat(new[] { Cell("NewPostcode") }).Where(l => l.Length > 0).Take(9).ToList();
                    row.Attributes.Add(Attribute(NewAddressKey, newLines));
                }
                else if (definition.Kind == "NewOccupier")
                    row.Attributes.Add(Attribute(NewOccupierKey, new List<string> { Cell("NewOccupier") }));
                foreach (string name in extra.Where(n => Cell(n).Length > 0))
                    row.Attributes.Add(Attribute(name, new List<string> { Cell(name) }));
                set.Rows.Add(row);
            }
            definition.DataSetAttributes = set.Rows.SelectMany(r => r.Attributes).GroupBy(a => a.Key)
                .Select(g => new DataSetAttribute { Key = g.Key, Format = g.First().Format[0] }).ToList();
            return set;
        }

        static ChunkDownloadKeyValueResponse Attribute(string key, List<string> values) => new ChunkDownloadKeyValueResponse
        {
            Key = key,
            Value = values,
            Format = values.Select(v => Regex.IsMatch(v, @"^\d{4}-\d{2}-\d{2}$") ? "YYYY-MM-DD" : "Text").ToList()
        };

        /// <summary>
        /// Applies the job's datasets, in the job's order, to one person. At most one hit of each
        /// kind (suppression, new address, new occupier) is kept, the first in order; in a
        /// Suppress job the first suppression ends the walk.
        /// </summary>
        public static List<ChunkDownloadDataSetsResponse> Match(ChunkRequestPerson p, JobRequest job, Dictionary<string, Dataset> sets)
        {
            var person = new NamedPerson(p.Forename1, p.Forename2, p.Surname, p.AddressLines());
            var hits = new List<ChunkDownloadDataSetsResponse>();
            var kindsHit = new HashSet<string>();
            // Each job type gets its own key for the new address or occupier, not the other's.
            bool flag = string.Equals(job.JobType, "Flag", StringComparison.OrdinalIgnoreCase);
            foreach (DataSetRequestResponse request in job.DataSets)
            {
                Dataset set = sets[request.DataSetId];
                if (kindsHit.Contains(set.Definition.Kind)) continue;
                DatasetRow row = set.Rows.FirstOrDefault(r => person.Matches(r.Person, request.MatchLevel));
                if (row == null) continue;
                kindsHit.Add(set.Definition.Kind);
                var attributes = row.Attributes.Where(a => flag ? a.Key != NewAddressKey && a.Key != NewOccupierKey : a.Key != set.Definition.FlagKey).ToList();
                hits.Add(new ChunkDownloadDataSetsResponse { DatasetId = request.DataSetId, MatchLevel = request.MatchLevel, Attributes = attributes });
                if (set.Definition.Kind == "Suppress" && string.Equals(job.JobType, "Suppress", StringComparison.OrdinalIgnoreCase)) break;
            }
            return hits;
        }
    }
}
