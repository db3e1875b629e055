/*
 * Ties one input file's details to its analyser input definition and its field mapping. Each part
 * starts as a new empty instance, so a getter returns a usable object until a setter replaces it.
 */
using System;
using System.Xml.Serialization;
using SydaVan.SwiftBase.DataDefinitions.Inputs;

namespace SydaVan.SwiftBase.DataDefinitions.Inputs
{
	[Serializable()]
	public class InputFileDefinition
	{
		protected InputFile _fileDetails = new InputFile();
		public InputFile FileDetails
		{
			get { return this._fileDetails; }
			set { this._fileDetails = value; }
		}

		protected AnalyserInputDefinition _definition = new AnalyserInputDefinition();
		public AnalyserInputDefinition Definition
		{
			get { return this._definition; }
			set { this._definition = value; }
		}

		/// <summary>
		/// The MapList that says which source field of this file fills each token, such as the
		/// address lines.
		/// </summary>
		protected MapList _mapping = new MapList();
		public MapList Mapping
		{
			get { return this._mapping; }
			set { this._mapping = value; }
		}

		public virtual InputFileDefinition Clone()
		{
			throw new Exception("called InputFileDefinition.Clone()");
		}

		public static void ToXmlFile(object input, string p)
		{
			throw new Exception("called InputFileDefinition.ToXmlFile()");
		}

		public static InputFileDefinition FromXmlFile(string filename)
		{
			throw new Exception("called InputFileDefinition.FromXmlFile()");
		}
	}

}
