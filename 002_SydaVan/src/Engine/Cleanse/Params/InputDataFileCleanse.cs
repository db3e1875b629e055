/*
 * Adds name-parsing options to an input file definition, and gives it a deep copy and XML save and
 * load through XmlSerializer. FromXmlFile reads back what ToXmlFile writes, with this type as the
 * root element.
 */
using System.IO;
using System.Xml.Serialization;

using SydaVan.SwiftBase.DataDefinitions.FileFormatWizard;
using SydaVan.SwiftBase.DataDefinitions.Inputs;

namespace SydaVan.Engine.Cleanse.Params
{
    public class InputDataFileCleanse : InputFileDefinition
    {
        /// <summary>
        /// The options on how to parse the file
        /// </summary>
        public NameOptions ParserNameFieldOptions { get; set; } = new NameOptions( );
        
        /// <summary>
        /// Builds a separate copy by cloning each inherited part and the name options, so the
        /// inherited definition, mapping and file details must all be set before calling.
        /// </summary>
        public InputDataFileCleanse Clone( )
        {
            InputDataFileCleanse item = new InputDataFileCleanse( );
            item.SetDefinition( this._definition.Clone( ) );
            item.SetMapping( this._mapping.Clone( ) );
            item.SetFileDetails( this._fileDetails.Clone( ) );
            item.ParserNameFieldOptions = this.ParserNameFieldOptions.Clone( );
            return item;
        }

        public static void ToXmlFile( InputDataFileCleanse input, string fileName )
        {
            XmlSerializer xmler = new XmlSerializer( typeof( InputDataFileCleanse ) );
            TextWriter file = new StreamWriter(fileName);
            xmler.Serialize( file, input );
            file.Close( );
        }

        public static InputDataFileCleanse FromXmlFile( string filename )
        {
            XmlSerializer xmler = new XmlSerializer( typeof( InputDataFileCleanse ) );
            // Opens the file read-only, and the file must already exist because FileMode.Open does
            // not create it.
            FileStream file = new FileStream(filename, FileMode.Open, FileAccess.Read);
            InputDataFileCleanse result = (InputDataFileCleanse)xmler.Deserialize( file );
            file.Close( );
            return result;
        }
    }
}
