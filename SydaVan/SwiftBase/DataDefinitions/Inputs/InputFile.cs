/*
 * Holds a file's name, size and path as a plain serialisable record, with a parameterless
 * constructor for XmlSerializer and a full one for code.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace SydaVan.SwiftBase.DataDefinitions.Inputs
{
	[Serializable()]
	[XmlRoot(ElementName = "dllfilesroot")]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class InputFile
	{
		private string _fileName;
		private long _size;
		private string _path;

		public InputFile()
		{

		}

		// constructor
		public InputFile(string fileName, long size, string path)
		{
			this._fileName = fileName;
			this._size = size;
			this._path = path;
		}

		#region Properties
		public string FileName
		{
			get { return this._fileName; }
			set { this._fileName = value; }
		}

		public long Size
		{
			get { return this._size; }
			set { this._size = value; }
		}

		public string Path
		{
			get { return this._path; }
			set { this._path = value; }
		}
		#endregion

		/// <summary>
		/// Copies the three values into a new instance that can then be changed on its own.
		/// </summary>
		public InputFile Clone()
		{
			InputFile ifd = new InputFile(_fileName, _size, _path);
			return ifd;
		}
	}
}
