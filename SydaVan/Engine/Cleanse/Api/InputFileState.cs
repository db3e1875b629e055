/*
 * Records which input file is being read, out of how many, with its name and progress. The values
 * are given directly or read once from an IChunkReader.
 */
using SydaVan.Engine.Cleanse.Api;
using SydaVan.SwiftBase.DataDefinitions.Output;
using System;

namespace SydaVan.Engine.Cleanse.Api
{
	public class InputFileState
	{
		private int _numberFiles;
		private int _index;
		private string _description;
		private int _progress;

		public int NumberFiles
		{
			get { return _numberFiles; }
			set { _numberFiles = value; }
		}

		public int Index
		{
			get { return _index; }
			set { _index = value; }
		}

		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}

		public int Progress
		{
			get { return _progress; }
			set { _progress = value; }
		}

		public InputFileState(int numberFiles, int index, string description, int progress)
		{
			NumberFiles = numberFiles;
			Index = index;
			Description = description;
			Progress = progress;
		}
		/// <summary>
		/// Copies the reader's current values at construction, so later reads by the reader are not
		/// reflected. CurrentInputProgress becomes Progress.
		/// </summary>
		public InputFileState(IChunkReader chunkReader)
		{
			NumberFiles = chunkReader.NumberOfInputFiles;
			Index = chunkReader.CurrentInputIndex;
			Description = chunkReader.CurrentInputName;
			Progress = chunkReader.CurrentInputProgress;
		}
	}
}
