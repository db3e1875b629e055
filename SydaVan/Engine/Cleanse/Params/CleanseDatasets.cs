/*
 * Holds one group of datasets as a list and offers lookups by code or by description, plus a deep
 * copy.
 */
namespace SydaVan.Engine.Cleanse.Params
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    [Serializable]
    [TypeConverter(typeof(CleanseDatasets))]
    [Description("Expand to change the dataset parameters for the application.")]
    [Browsable(true)]
    public class CleanseDatasets : ExpandableObjectConverter
    {
        public List<CleanseDataset> Datasets { get; set; } = new List<CleanseDataset>();

        public CleanseDataset GetIndividualDatasetByDatasetCode(string code)
        {
            // A linear scan with exact, case-sensitive string comparison: the first match wins,
            // and null means no dataset has that code.
            foreach (CleanseDataset dataset in this.Datasets)
            {
                if (dataset.Code == code)
                    return dataset;
            }

            return null;
        }

        public CleanseDataset GetIndividualDataset(string description)
        {
            foreach (CleanseDataset dataset in this.Datasets)
            {
                if (dataset.Description == description)
                    return dataset;
            }

            return null;
        }

        internal CleanseDatasets DeepCopy()
        {
            CleanseDatasets result = new CleanseDatasets();

            // Each dataset is copied through Copy, so the new group shares neither the list nor
            // its items with this one.
            foreach (CleanseDataset dataset in this.Datasets)
                result.Datasets.Add(dataset.Copy());

            return result;
        }
    }
}
