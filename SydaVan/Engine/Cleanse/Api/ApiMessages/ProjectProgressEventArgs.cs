using System;
using System.Collections.Generic;
using System.Text;

namespace SydaVan.Engine.Cleanse.Api.ApiMessages
{
    /// <summary>
    /// Progress of one project (one pass of a run). The posting, flag, suppress and health-check
    /// steps each fill it under their own names; a name of one step reads the same value as its
    /// counterpart in the others, e.g. Index, ProjectId and ProjectIndex.
    /// </summary>
    public class ProjectProgressEventArgs
    {
        public ProjectProgressEventArgs()
        {
            Messages = new List<FileCount>();
        }

        public int ProjectIndex { get; set; }
        public string ProjectName { get; set; }

        /// <summary>
        /// Records in the input of the project.
        /// </summary>
        public int InputRecords { get; set; }

        /// <summary>
        /// Records the flag step has sent.
        /// </summary>
        public int SentRecords { get; set; }

        public int ChunksRead { get; set; }
        public int ChunksToSend { get; set; }

        /// <summary>
        /// Chunks whose results have come back and been written.
        /// </summary>
        public int ChunksWritten { get; set; }

        public int Status_Store { get; set; }
        public DateTime LastEvent { get; set; }

        /// <summary>
        /// Counts by kind of match, e.g. new address or suppressed.
        /// </summary>
        public List<FileCount> Messages { get; set; }

        public int Index { get => ProjectIndex; set => ProjectIndex = value; }
        public int ProjectId { get => ProjectIndex; set => ProjectIndex = value; }
        public string Name { get => ProjectName; set => ProjectName = value; }
        public int TargetRecordCount { get => InputRecords; set => InputRecords = value; }
        public int MaxCount { get => InputRecords; set => InputRecords = value; }
        public int CurrentRecordCount { get => ChunksToSend; set => ChunksToSend = value; }
        public int NChunks { get => ChunksToSend; set => ChunksToSend = value; }
        public int OutputRecords { get => ChunksWritten; set => ChunksWritten = value; }
        public int Value { get => ChunksWritten; set => ChunksWritten = value; }

        public override string ToString()
        {
            StringBuilder text = new StringBuilder();
            text.AppendFormat("Project {0} {1}: input records {2}, records sent {3}, chunks read {4}, sent {5}, written {6}",
                ProjectIndex, ProjectName, InputRecords, SentRecords, ChunksRead, ChunksToSend, ChunksWritten);
            if (Messages != null)
            {
                foreach (FileCount count in Messages)
                {
                    text.AppendFormat(", {0} {1}", count.Description, count.Records);
                }
            }
            return text.ToString();
        }
    }
}
