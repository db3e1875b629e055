/*
 * Carries the outcome of analysing one input file. On success it holds the measured layout: record
 * count, per-field maximum lengths, format, CSV separator and qualifier, fixed record length,
 * header fields and guessed encoding. On failure it holds a result code and a message instead.
 * Every constructor chains to this(), so all properties start at their defaults before any is set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SydaVan.SwiftBase.Readers.KBCSV;

namespace SydaVan.SwiftBase.InputFileAnalysis.File
{
	/// <summary>
	/// Result of analysing an input file.
	/// </summary>
	public struct SomeStruct
	{
		public Guid ID { get; set; }

		public long Records { get; set; }

		public IList<int> MaxLengths { get; set; }

		public KBFileFormat Format { get; set; }

		public char CsvFieldSeperator { get; set; }

		public bool CsvQualified { get; set; }

		public char CsvQualifier { get; set; }

		public int RecordLength { get; set; }

		public HeaderRecord Fields { get; set; }

		public FileAnalysisResult AnalysisResult { get; set; }

		public string ErrorMessage { get; set; }

		public Encoding EncodingGuessed { get; set; }

		public float EncodingConfidence { get; set; }

		public bool ODBC_DBCS { get; set; }

		/// <summary>
		/// Always marks the result AnalysedOK, and ErrorMessage stays null.
		/// </summary>
		public SomeStruct( Guid id, IList<int> maxLengths, KBFileFormat format, long records, char csvFieldSeperator, bool csvQualified, char csvQualifier, int recordLength, HeaderRecord hearderRecord, Encoding encodingGuessed, float encodingConfidence, bool oDBC_DBCS ) : this()
		{
			ID = id;
			MaxLengths = maxLengths;
			Format = format;
			Records = records;
			CsvFieldSeperator = csvFieldSeperator;
			CsvQualified = csvQualified;
			CsvQualifier = csvQualifier;
			RecordLength = recordLength;
			Fields = hearderRecord;
			EncodingGuessed = encodingGuessed;
			EncodingConfidence = encodingConfidence;
			AnalysisResult = FileAnalysisResult.AnalysedOK;
			ODBC_DBCS = oDBC_DBCS;
		}

		/// <summary>
		/// Shorthand for an IOError result. All layout properties keep their defaults, so Records
		/// is 0 and MaxLengths, Fields and EncodingGuessed are null.
		/// </summary>
		public SomeStruct( Guid id, string ioErrorMessage ) : this()
		{
			ID = id;
			AnalysisResult = FileAnalysisResult.IOError;
			ErrorMessage = ioErrorMessage;
		}

		/// <summary>
		/// Same defaults as the IOError constructor, but here the caller picks the result value.
		/// </summary>
		public SomeStruct( Guid id, FileAnalysisResult analysisResult, string errorMessage ) : this()
		{
			ID = id;
			AnalysisResult = analysisResult;
			ErrorMessage = errorMessage;
		}
	}
}
