/*
 * Holds the folder paths the application uses, as one expandable group in the settings.
 */
namespace SydaVan.Engine.Cleanse.Params
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;

    [Serializable]
    [TypeConverter(typeof(Directories))]
    [Category("System directories")]
    [Description("Expand to set directory locations.")]
    public class Directories : ExpandableObjectConverter
    {
        /// <summary>
        /// Every path is null until it is assigned or read from a settings file; no defaults are
        /// set here.
        /// </summary>
        public string ProjectDefinitions { get; set; }

        public string FileDefinitions { get; set; }

        public string DataInput { get; set; }

        public string DataOutput { get; set; }

        public string LocalUpdate { get; set; }

        public string Xsl { get; set; }

        public string Images { get; set; }

        [DisplayName("Temporary Download Directory")]
        public string DownloadTempDirectory { get; set; }
    }
}
