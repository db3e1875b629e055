using System.Collections.Generic;
using System.Text;

namespace SydaVan.Engine.Cleanse.Api.ApiMessages
{
    /// <summary>
    /// Progress of writing the output of a project: the records read from each input file and
    /// written to each output file.
    /// </summary>
    public class OutputProgressEventArgs
    {
        public OutputProgressEventArgs()
        {
            InputFiles = new List<FileCount>();
            OutputFiles = new List<FileCount>();
        }

        public int Project { get; set; }
        public string Message { get; set; }
        public List<FileCount> InputFiles { get; set; }
        public List<FileCount> OutputFiles { get; set; }

        public override string ToString()
        {
            StringBuilder text = new StringBuilder();
            text.AppendFormat("Project {0} {1}", Project, Message);
            foreach (FileCount count in InputFiles)
            {
                text.AppendFormat(", read {0} {1}", count.Description, count.Records);
            }
            foreach (FileCount count in OutputFiles)
            {
                text.AppendFormat(", written {0} {1}", count.Description, count.Records);
            }
            return text.ToString();
        }
    }
}
