/*
 * Groups directory path settings into one expandable property-grid entry. No property has an
 * initializer, so each is null until assigned or loaded.
 */
using System;
using System.ComponentModel;

namespace SydaVan.Engine.Cleanse.Params
{
	[Serializable]
	[TypeConverter(typeof(Directories))]
	[Category("System directories")]
	[Description("Expand to set directory locations.")]
	public class Directories : ExpandableObjectConverter
	{
		#region Properties

		public string ProjectDefinitions { get; set; }

		public string FileDefinitions { get; set; }

		public string DataInput { get; set; }

		public string DataOutput { get; set; }

		public string LocalUpdate { get; set; }

		public string Xsl { get; set; }

		public string Images { get; set; }

		/// <summary>
		/// DisplayName changes only the grid label; the serialised name stays
		/// DownloadTempDirectory.
		/// </summary>
		[DisplayName("Temporary Download Directory")]
		public string DownloadTempDirectory { get; set; }

		#endregion Properties
	}
}
