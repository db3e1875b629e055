using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace SydaVan.SwiftBase.DataDefinitions.Output
{
    [Serializable]
    [TypeConverter(typeof(Project))]
    [Category("Output")]
    public class Project : ExpandableObjectConverter
    {
        private string _id;
        private string _description;
        private string _client;

        /// <summary>
        /// Id attribute to be applied to the current work in process.
        /// </summary>
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Description attribute to be applied to the current work in process.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// Client attribute to be applied to the current WIP.
        /// </summary>
        public string Client
        {
            get { return _client; }
            set { _client = value; }
        }

        /// <summary>
        /// The names the report template, the report and the output of the current WIP are saved
        /// under.
        /// </summary>
        public string TemplateFilename { get; set; }
        public string ReportFilename { get; set; }
        public string OutputFilename { get; set; }

        /// <summary>
        /// Copies the three string values; strings are immutable, so the clone is independent.
        /// </summary>
        public Project Clone()
        {
            Project retItem = new Project();
            retItem.Client = Client;
            retItem.Description = Description;
            retItem.Id = Id;

            return retItem;
        }
    }
}
