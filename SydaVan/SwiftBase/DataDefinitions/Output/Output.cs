using System;
using System.ComponentModel;
using SydaVan.SwiftBase.DataDefinitions.Output.Enums;
using System.Xml.Serialization;
using SydaVan.SwiftBase.DataDefinitions.Output;

namespace SydaVan.SwiftBase.DataDefinitions.Output
{
    [Serializable]
    [TypeConverter(typeof(Output))]
    [Category("Inputs and Output"), Description("Expand to change the output default settings for the application.")]
    public class Output : ExpandableObjectConverter
    {
        #region Variables
        private Project _project = new Project();
        private DataFileOptions _outputOptions = new DataFileOptions();
        #endregion

        #region Properties

        /// <summary>
        /// The Project object containing the standard properties for the current project.
        /// </summary>
        public Project Project
        {
            get { return _project; }
            set { _project = value; }
        }

        /// <summary>
        /// The DataFileOptions object containing the output file options
        /// </summary>
        public DataFileOptions OutputOptions
        {
            get { return _outputOptions; }
            set { _outputOptions = value; }
        }

        public CensusPrefixOptions CensusPrefixOptions { get; set; } = new CensusPrefixOptions();

        /// <summary>
        /// Where the output file of a failed or cancelled run is moved when the settings ask for
        /// it: the file root with "_failed" added, in the output folder.
        /// </summary>
        public string FailedFilename
        {
            get { return System.IO.Path.Combine(OutputOptions.Folder ?? "", (OutputOptions.FileRoot ?? "") + "_failed"); }
        }

        #endregion

        /// <summary>
        /// Deep copy: Project and OutputOptions are each cloned, so the copy shares no mutable
        /// state with this instance.
        /// </summary>
        public Output Clone()
        {
            Output retItem = new Output();
            retItem.Project = Project.Clone();
            retItem.OutputOptions = OutputOptions.Clone();

            return retItem;
        }
    }
}
