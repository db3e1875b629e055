/*
 * Extends an input file definition with name-parser options, adding a deep Clone and XML save and
 * load. Clone rebuilds the inherited definition, mapping and file details through their own Clone
 * calls, so CleanseDefaultOptions.CopyOptions can hand each user independent input objects. Name
 * options start as a fresh instance, so they are never null after construction unless set to null.
 */
using SydaVan.SwiftBase.DataDefinitions.Inputs;
using SydaVan.SwiftBase.DataDefinitions.FileFormatWizard;
using System.IO;
using System.Xml.Serialization;

namespace SydaVan.Engine.Cleanse.Params
{
	public class InputDataFileCleanse : InputFileDefinition
	{
		private NameOptions parserNameFieldOptions = new NameOptions();

		public NameOptions ParserNameFieldOptions { get => parserNameFieldOptions; set => parserNameFieldOptions = value; }

		/// <summary>
		/// All four members are cloned, so a null definition, mapping, file details or name options
		/// throws here.
		/// </summary>
		public InputDataFileCleanse Clone()
		{
			var clone = new InputDataFileCleanse();
			clone._definition = _definition.Clone();
			clone._mapping = _mapping.Clone();
			clone._fileDetails = _fileDetails.Clone();
			clone.ParserNameFieldOptions = ParserNameFieldOptions.Clone();
			return clone;
		}

		/// <summary>
		/// Creates or overwrites fileName with the serialised input.
		/// </summary>
		public static void ToXmlFile(InputDataFileCleanse input, string fileName)
		{
			XmlSerializer ser = new XmlSerializer(typeof(InputDataFileCleanse));
			TextWriter writer = new StreamWriter(fileName);
			ser.Serialize(writer, input);
			writer.Close();
		}

		/// <summary>
		/// Requires the file to exist; members missing from the XML keep their constructor
		/// defaults.
		/// </summary>
		public static InputDataFileCleanse FromXmlFile(string filename)
		{
			XmlSerializer deserializer = new XmlSerializer(typeof(InputDataFileCleanse));
			FileStream input = new FileStream(filename, FileMode.Open, FileAccess.Read);
			InputDataFileCleanse file = (InputDataFileCleanse)deserializer.Deserialize(input);
			input.Close();
			return file;
		}
	}
}
