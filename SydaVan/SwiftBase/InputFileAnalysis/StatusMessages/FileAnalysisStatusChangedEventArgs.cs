/*
 * Carries one progress report from file analysis: a phase description and number, a progress
 * value, a sort index, a cancelled flag and a record total. The parameterless constructor leaves
 * every property at its default, and the other constructor sets them all.
 */
using System;

namespace SydaVan.SwiftBase.InputFileAnalysis.StatusMessages
{
    public class FileAnalysisStatusChangedEventArgs : EventArgs
    {
        public FileAnalysisStatusChangedEventArgs() { }

        public FileAnalysisStatusChangedEventArgs(string phaseDescription, int phase, int progress, int sortIndex, bool cancelled, long totalRecords)
        {
            this.PhaseDescription = phaseDescription;
            this.Phase = phase;
            this.Progress = progress;
            SortIndex = sortIndex;
            Cancelled = cancelled;
            TotalRecords = totalRecords;
        }

        public string PhaseDescription { get; set; }

        public int Phase { get; set; }

        public int Progress { get; set; }

        public int SortIndex { get; set; }

        /// <summary>
        /// This is a copy taken at construction. Handlers in OdbcAnalyser signal cancellation
        /// through the separate ref bool, not through this property.
        /// </summary>
        public bool Cancelled { get; set; }

        public long TotalRecords { get; set; }
    }
}
