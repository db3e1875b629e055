/*
 * Bundles the default settings for a cleanse job: batch parameters, input files, output and
 * default match levels. CopyOptions pushes copies of the inputs, parameters and output into a user
 * options object. The static methods save and load the whole bundle as XML.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

using SydaVan.SwiftBase.DataDefinitions.Output;

namespace SydaVan.Engine.Cleanse.Params
{
    public class CleanseDefaultOptions
    {
        /// <summary>
        /// Overall Parameters for the batch
        /// </summary>
        [System.ComponentModel.DisplayName( "Other Parameters" )]
        public ApplicationParams Params { get; set; } = new ApplicationParams( );

        /// <summary>
        /// Inputs to the system
        /// </summary>
        [System.ComponentModel.Category( "Inputs and Output" )]
        public List<InputDataFileCleanse> Inputs { get; set; } = new List<InputDataFileCleanse>( );

        /// <summary>
        /// Output for the system
        /// </summary>
        public Output Output { get; set; } = new Output( );

        /// <summary>
        /// Higher Level search parameters
        /// </summary>
        [System.ComponentModel.DisplayName( "Match Levels" )]
        public MatchLevelDefaults MatchLevels { get; set; } = new MatchLevelDefaults( );

        public void CopyOptions( UserOptionsCleanse userOptions )
        {
            // Clearing first replaces the target's inputs instead of adding to them. Each input is
            // cloned, so later edits on either side stay separate.
            userOptions.Inputs.Clear( );
            foreach ( InputDataFileCleanse item in this.Inputs )
                userOptions.Inputs.Add( item.Clone( ) );

            userOptions.Params = this.Params.Clone( );
            // MatchLevels is not copied, so the target keeps its own.
            userOptions.Output = this.Output.Clone( );
        }

        public static void ToXmlFile( CleanseDefaultOptions options, string filePath )
        {
            XmlSerializer xmler = new XmlSerializer( typeof( CleanseDefaultOptions ) );
            TextWriter file = new StreamWriter(filePath);
            xmler.Serialize( file, options );
            file.Close( );
        }

        public static CleanseDefaultOptions FromXmlFile( string filename )
        {
            // The file must exist. Elements missing from the XML keep the defaults set by the
            // property initialisers, because XmlSerializer first builds the object with its
            // parameterless constructor.
            XmlSerializer xmler = new XmlSerializer( typeof( CleanseDefaultOptions ) );
            FileStream file = new FileStream(filename, FileMode.Open, FileAccess.Read);
            CleanseDefaultOptions result = (CleanseDefaultOptions)xmler.Deserialize( file );
            file.Close( );
            return result;
        }
    }
}
