/*
 * Carries the batch job options and three groups of selected datasets: deceased, mover and
 * relocation. Clone makes an independent copy. The dictionary methods flatten the options into two
 * groups of label and value pairs for a two-column report headed by DictionaryHeaders.
 * SelectedDatasets and SelectedDatasetCodes merge the three groups into one list ordered by
 * priority, and GetDatasetByCode searches the groups one at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using SydaVan.Engine.Cleanse.Params.Enums;

namespace SydaVan.Engine.Cleanse.Params
{
    [Serializable]
    [Browsable(true)]
    [TypeConverter(typeof(ApplicationParams))]
    [Category( "Parameters" )]
    public class ApplicationParams : ExpandableObjectConverter
    {
        [DisplayName("Job Type")]
        public JobType JobType { get; set; }

        [DisplayName("Health Check")]
        public bool Healthcheck { get; set; }

        [DisplayName("Hits Only")]
        public bool HitsOnly { get; set; }

        [DisplayName("Export Enabled")]
        public bool ExportEnabled { get; set; }

        [DisplayName( "Deceased Data" )]
        public CleanseDatasets DeceasedDatasets { get; set; } = new CleanseDatasets( );

        [DisplayName( "Mover Data" )]
        public CleanseDatasets MoverDatasets { get; set; } = new CleanseDatasets( );

        [DisplayName( "Relocation Data" )]
        public CleanseDatasets RelocationDatasets { get; set; } = new CleanseDatasets( );

        /// <summary>
        /// Simple values are copied directly, but each dataset group is deep-copied, so changing
        /// datasets on the clone leaves this instance untouched.
        /// </summary>
        public ApplicationParams Clone(  )
        {
            return new ApplicationParams( )
            {
                JobType = this.JobType,
                Healthcheck = this.Healthcheck,
                HitsOnly = this.HitsOnly,
                ExportEnabled = this.ExportEnabled,
                DeceasedDatasets = this.DeceasedDatasets.DeepCopy( ),
                MoverDatasets = this.MoverDatasets.DeepCopy( ),
                RelocationDatasets = this.RelocationDatasets.DeepCopy( )
            };
        }

        /// <summary>
        /// Column titles for the report rows built from ToDictionaries.
        /// </summary>
        public List<string> DictionaryHeaders( )
        {
            List<string> result = new List<string>( );
            result.Add( "Options Group" );
            result.Add( "Setting" );

            return result;
        }

        /// <summary>
        /// When Healthcheck is set, only the job type is reported, even if JobType is Flag. Hits
        /// Only appears only for flag jobs.
        /// </summary>
        public Dictionary<string, string> OptionsGroup1ToDictionary( )
        {
            if ( this.Healthcheck )
            {
                Dictionary<string, string> healthCheckResult = new Dictionary<string, string>( );
                healthCheckResult[ "Job Type" ] = "Health Check";
                return healthCheckResult;
            }
            else if ( this.JobType == JobType.Flag )
            {
                // For example, JobType Flag with HitsOnly true gives Job Type = Flag and Hits Only
                // = True.
                Dictionary<string, string> @result = new Dictionary<string, string>( );
                @result[ "Job Type" ] = this.JobType.ToString( );
                @result[ "Hits Only" ] = this.HitsOnly.ToString( );
                return @result;
            }
            else
            {
                Dictionary<string, string> @result = new Dictionary<string, string>( );
                @result[ "Job Type" ] = this.JobType.ToString( );
                return @result;
            }
        }

        public Dictionary<string, string> OptionsGroup2ToDictionary( )
        {
            Dictionary<string, string> @result = new Dictionary<string, string>( );

            // The ordered sequence is turned into a list so items can be taken by index. Keys
            // count from 1 in priority order, so two datasets give Dataset 1 and Dataset 2, each
            // valued as its code followed by the level's description in brackets.
            List<CleanseDataset> ds = this.SelectedDatasets( ).ToList( );
            for ( int i = 0; i < ds.Count( ); i++ )
            {
                CleanseDataset item = ds[ i ];
                @result[ $"Dataset {i + 1}" ] = $"{item.Code} ({item.Level.GetDescription( )})";
            }

            return @result;
        }

        public List<Dictionary<string, string>> ToDictionaries( )
        {
            List<Dictionary<string, string>> result = new List<Dictionary<string, string>>( );
            // Group one, the job settings, comes before group two, the datasets.
            result.Add( this.OptionsGroup1ToDictionary( ) );
            result.Add( this.OptionsGroup2ToDictionary( ) );
            return result;
        }

        public IOrderedEnumerable<CleanseDataset> SelectedDatasets( )
        {
            // Groups are appended deceased, then mover, then relocation. OrderBy is a stable sort,
            // so datasets with equal priority keep that group order, and lower priority values
            // come first.
            var result = new List<CleanseDataset>( );

            result.AddRange( this.DeceasedDatasets.Datasets );
            result.AddRange( this.MoverDatasets.Datasets );
            result.AddRange( this.RelocationDatasets.Datasets );

            return result.OrderBy(e => e.Priority);
        }

        public List<string> SelectedDatasetCodes( )
        {
            var result = new List<CleanseDataset>( );

            result.AddRange( this.DeceasedDatasets.Datasets );
            result.AddRange( this.MoverDatasets.Datasets );
            result.AddRange( this.RelocationDatasets.Datasets );

            // Uses the same ordering as SelectedDatasets, reduced to the codes.
            var datasets = result.OrderBy( e => e.Priority );

            List<string> res = new List<string>( );
            foreach ( var item in datasets )
                res.Add( item.Code );
            return res;
        }

        /// <summary>
        /// Searches deceased, then mover, then relocation, and returns the first match. A code
        /// present in more than one group resolves to the earliest group, and null is returned if
        /// no group has it.
        /// </summary>
        public CleanseDataset GetDatasetByCode( string code )
        {
            CleanseDataset item = this.DeceasedDatasets.GetIndividualDatasetByDatasetCode( code );
            if ( item != null ) return item;

            item = this.MoverDatasets.GetIndividualDatasetByDatasetCode( code );
            if ( item != null ) return item;

            item = this.RelocationDatasets.GetIndividualDatasetByDatasetCode( code );
            return item;
        }
    }
}
