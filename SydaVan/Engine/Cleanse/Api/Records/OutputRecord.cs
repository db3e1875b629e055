/*
 * Carries one input record through cleansing: its raw fields, the positions of its name and
 * address fields within InputData, the parsed output name and address, and the match results from
 * each kind of lookup. All of these are protobuf-serializable under fields 1 to 15. Clone builds a
 * copy with new arrays and lists and clones each match. Fullname and Address rebuild text from
 * InputData through the index lists, and FullOutputName joins OutputName. ToRequestPerson maps
 * OutputName and OutputAddress onto the web suppress client's request type; the two static helpers
 * do this for a list or an IOChunk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ProtoBuf;
using SydaVan.SwiftBase.DataDefinitions.FileFormatWizard;

namespace SydaVan.Engine.Cleanse.Api.Records {
    [ProtoContract]
    public class OutputRecord : ICloneable {
        [ProtoMember(1)]
        public List<SuppressMatch> SuppressMatches { get; set; } = new List<SuppressMatch>();
        [ProtoMember(2)]
        public List<NewAddressMatch> NewAddressMatches { get; set; } = new List<NewAddressMatch>();
        [ProtoMember(3)]
        public List<NewOccupierMatch> NewOccupierMatches { get; set; } = new List<NewOccupierMatch>();
        [ProtoMember(4)]
        public List<AttributeMatch> AttributeMatches { get; set; } = new List<AttributeMatch>();
        [ProtoMember(5)]
        public string URNString { get; set; }
        [ProtoMember(6)]
        public int URN { get; set; }
        [ProtoMember(7)]
        public int InputFileIndex { get; internal set; }
        [ProtoMember(8)]
        public string[] InputData;
        /// <summary>
        /// Positions in InputData of the address fields, in output order; -1 marks an absent field
        /// and is skipped by Address.
        /// </summary>
        [ProtoMember(9)]
        public List<int> AddrIndexes;
        /// <summary>
        /// Either a single whole-name position, or forename, middle name and surname positions at 0
        /// to 2; -1 marks an absent part.
        /// </summary>
        [ProtoMember(10)]
        public List<int> NameIndexes;
        [ProtoMember(11)]
        public ParseNameFrom SourceOfName;
        /// <summary>
        /// Defaults to a space, and Clone carries it over.
        /// </summary>
        [ProtoMember(12)]
        public char DupeFlag = ' ';
        [ProtoMember(13)]
        public string[] OutputName;
        [ProtoMember(14)]
        public string[] OutputAddress;
        [ProtoMember(15)]
        public int Sequence;

        public OutputRecord() {
        }
        /// <summary>
        /// Requires InputData, AddrIndexes and NameIndexes to be non-null. OutputName and
        /// OutputAddress may be null and stay null in the copy. Strings inside arrays are shared,
        /// which is harmless since strings are immutable.
        /// </summary>
        public object Clone() {
            OutputRecord r = new OutputRecord();
            r.URNString = URNString;
            r.URN = URN;
            r.InputFileIndex = InputFileIndex;
            r.InputData = new string[InputData.Length];
            r.AddrIndexes = new List<int>();
            r.NameIndexes = new List<int>();
            r.SourceOfName = SourceOfName;
            r.DupeFlag = DupeFlag;
            r.Sequence = Sequence;

            Array.Copy(InputData, r.InputData, InputData.Length);

            if (OutputName != null) {
                r.OutputName = new string[OutputName.Length];
                Array.Copy(OutputName, r.OutputName, OutputName.Length);
            }
            if (OutputAddress != null) {
                r.OutputAddress = new string[OutputAddress.Length];
                Array.Copy(OutputAddress, r.OutputAddress, OutputAddress.Length);
            }

            foreach (SuppressMatch sm in SuppressMatches) {
                r.SuppressMatches.Add(sm.Clone());
            }
            foreach (NewAddressMatch nam in NewAddressMatches) {
                r.NewAddressMatches.Add(nam.Clone());
            }
            foreach (NewOccupierMatch nom in NewOccupierMatches) {
                r.NewOccupierMatches.Add(nom.Clone());
            }
            foreach (AttributeMatch am in AttributeMatches) {
                r.AttributeMatches.Add(am.Clone());
            }
            foreach (int i in AddrIndexes) {
                r.AddrIndexes.Add(i);
            }
            foreach (int i in NameIndexes) {
                r.NameIndexes.Add(i);
            }
            return r;
        }
        /// <summary>
        /// Prefixes text with link only when the builder already has content; the caller appends
        /// the result. For example, an empty builder with Smith gives Smith, and a builder holding
        /// John gives " Smith".
        /// </summary>
        private string appendIfLongerThanZero(System.Text.StringBuilder s, string text, string link) {
            if (s.Length > 0) {
                return $"{link}{text}";
            }
            return text;
        }

        /// <summary>
        /// Blank or null entries are skipped, so {Mr, "", Smith} with a space gives "Mr Smith" and
        /// an all-blank array gives "".
        /// </summary>
        public static string JoinNameElements(string link, string[] elements) {
            string s = "";
            foreach (string sElement in elements) {
                if (!String.IsNullOrWhiteSpace(sElement)) {
                    if (s == "") {
                        s = sElement;
                    } else {
                        s = $"{s}{link}{sElement}";
                    }
                }
            }
            return s;
        }
        public string FullOutputName() {
            if (OutputName==null || OutputName.Length==0) { return ""; }
            return JoinNameElements(" ", OutputName);

        }
        /// <summary>
        /// With one index, that field is returned as is, even if blank. Otherwise forename, middle
        /// name and surname are joined with spaces, skipping -1 and blank parts. For example,
        /// indexes {3,-1,5} with InputData[3]=Ann and InputData[5]=Lee give "Ann Lee".
        /// </summary>
        public string Fullname() {
            if (NameIndexes.Count == 0) { return ""; }
            if (NameIndexes.Count == 1) {
                if (NameIndexes[0] == -1) { return ""; }
                return InputData[NameIndexes[0]];
            }
            System.Text.StringBuilder r = new System.Text.StringBuilder();
            string forename = NameIndexes[0] != -1 ? InputData[NameIndexes[0]] : null;
            string middlename = NameIndexes[1] != -1 ? InputData[NameIndexes[1]] : null;
            string surname = NameIndexes[2] != -1 ? InputData[NameIndexes[2]] : null;
            if (!String.IsNullOrWhiteSpace(forename)) { r.Append(appendIfLongerThanZero(r, forename, " ")); }
            if (!String.IsNullOrWhiteSpace(middlename)) { r.Append(appendIfLongerThanZero(r, middlename, " ")); }
            if (!String.IsNullOrWhiteSpace(surname)) { r.Append(appendIfLongerThanZero(r, surname, " ")); }

            return r.ToString();
        }

        /// <summary>
        /// Joins non-blank address fields with a comma and space, so {1 High St, "  ", Leeds} gives
        /// "1 High St, Leeds".
        /// </summary>
        public string Address() {
            System.Text.StringBuilder r = new System.Text.StringBuilder();
            for (int i = 0; i < AddrIndexes.Count; i++) {
                if (AddrIndexes[i] == -1) { continue; }
                string element = InputData[AddrIndexes[i]];
                if (!String.IsNullOrWhiteSpace(element)) { r.Append(appendIfLongerThanZero(r, element, ", ")); }
            }
            return r.ToString();
        }

        /// <summary>
        /// Requires OutputName to be non-null. A one-element OutputName becomes the surname
        /// whatever SourceOfName says. The while loop runs once and exists only so break can skip
        /// the switch.
        /// </summary>
        internal IWebSuppressClient.Models.ChunkRequestPerson ToRequestPerson() {
            try {
                var r = new IWebSuppressClient.Models.ChunkRequestPerson {
                    CustomerUrn = URNString,
                };

                while (true) {
                    if (this.OutputName.Length == 1) {
                        r.Surname = this.OutputName[0];
                        break;
                    }
                    switch (this.SourceOfName) {
                        // A parsed name field supplies only the surname, taken from OutputName[2].
                        case ParseNameFrom.NameField:
                            r.Surname = this.OutputName[2];
                            break;
                        // Each of forename, second forename and surname is copied only when its
                        // input position in NameIndexes is not -1.
                        case ParseNameFrom.TFSXFields:
                            if (NameIndexes[0] != -1) {
                                r.Forename1 = this.OutputName[0];
                            }
                            if (NameIndexes[1] != -1) {
                                r.Forename2 = this.OutputName[1];
                            }
                            if (NameIndexes[2] != -1) {
                                r.Surname = this.OutputName[2];
                            }
                            break;
                        default:
                            throw new Exception($"Invalid name source value: {this.SourceOfName}");
                    }
                    break;
                }

                // Up to nine address lines are copied in order and any further lines are dropped;
                // a null array leaves every address field unset.
                if (OutputAddress != null) {
                    if (OutputAddress.Length > 0) { r.Address1 = OutputAddress[0]; }
                    if (OutputAddress.Length > 1) { r.Address2 = OutputAddress[1]; }
                    if (OutputAddress.Length > 2) { r.Address3 = OutputAddress[2]; }
                    if (OutputAddress.Length > 3) { r.Address4 = OutputAddress[3]; }
                    if (OutputAddress.Length > 4) { r.Address5 = OutputAddress[4]; }
                    if (OutputAddress.Length > 5) { r.Address6 = OutputAddress[5]; }
                    if (OutputAddress.Length > 6) { r.Address7 = OutputAddress[6]; }
                    if (OutputAddress.Length > 7) { r.Address8 = OutputAddress[7]; }
                    if (OutputAddress.Length > 8) { r.Address9 = OutputAddress[8]; }
                }


                return r;
            } catch (Exception r) {
                throw r;
            }
        }

        /// <summary>
        /// Gives one request person per record in the same order; the first record that throws
        /// stops the whole conversion.
        /// </summary>
        internal static List<IWebSuppressClient.Models.ChunkRequestPerson> ToRequestPersons(List<OutputRecord> recs) {
            List<IWebSuppressClient.Models.ChunkRequestPerson> r = new List<IWebSuppressClient.Models.ChunkRequestPerson>(recs.Count);
            foreach (OutputRecord outputRecord in recs) {
                r.Add(outputRecord.ToRequestPerson());
            }
            return r;
        }

        /// <summary>
        /// Same as ToRequestPersons, but reads the records of an IOChunk in its list order.
        /// </summary>
        internal static List<IWebSuppressClient.Models.ChunkRequestPerson> ToRequestPersonsFromChunk(IOChunk recs) {
            List<IWebSuppressClient.Models.ChunkRequestPerson> r = new List<IWebSuppressClient.Models.ChunkRequestPerson>(recs.Count);
            foreach (OutputRecord outputRecord in recs) {
                r.Add(outputRecord.ToRequestPerson());
            }
            return r;
        }

    }
}
