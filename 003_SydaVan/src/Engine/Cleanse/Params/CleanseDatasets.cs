/*
 * Wraps one group's list of CleanseDataset items with lookups by code or by description and a deep
 * clone. The list starts empty and is never null unless a caller assigns null.
 */
using SydaVan.Engine.Cleanse.Params.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace SydaVan.Engine.Cleanse.Params
{
	[Serializable]
	[TypeConverter(typeof(CleanseDatasets))]
	[Description("Expand to change the dataset parameters for the application.")]
	[Browsable(true)]
	public class CleanseDatasets : ExpandableObjectConverter
	{
		#region Properties

		public List<CleanseDataset> Datasets { get; set; } = new List<CleanseDataset>();

		#endregion Properties

		#region Methods

		/// <summary>
		/// Linear search with an ordinal, case-sensitive match on Code. The first match wins; null
		/// means no match.
		/// </summary>
		public CleanseDataset GetIndividualDatasetByDatasetCode(string code)
		{
			foreach (var item in Datasets)
			{
				if (item.Code == code)
				{
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// Same search as the code lookup, but matched on Description.
		/// </summary>
		public CleanseDataset GetIndividualDataset(string description)
		{
			foreach (var item in Datasets)
			{
				if (item.Description == description)
				{
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// Builds a new list of duplicated items, so the clone and the source share neither the
		/// list nor any dataset.
		/// </summary>
		internal CleanseDatasets CloneDatasets()
		{
			var clone = new CleanseDatasets();
			foreach (var d in Datasets)
			{
				clone.Datasets.Add(d.Duplicate());
			}

			return clone;
		}


		#endregion Methods
	}
}
