using SydaVan.SwiftBase.DataDefinitions.Output;
using SydaVan.SwiftBase.DataDefinitions.Output.Enums;
using System;

namespace SydaVan.Engine.Cleanse.Api
{
	public class ProcessOutput
	{
		private static readonly NLog.Logger _log = NLog.LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Returns empty for a null output or an unknown format; callers treat empty as "no
		/// extension known".
		/// </summary>
		public static string Extension(Output output)
		{
			if (output is null)
				return "";
			switch (output.OutputFormat)
			{
				case OutputFileFormat.Delimited:
					// Excel-style delimited output is written as .csv, Tall as .xml, any other
					// delimited style as .txt.
					if (output.OutputFormat == OutputFileFormat.Delimited && output.DelimitedFileOptions.OutputFormat == DelimitedFileFormat.Excel)
						return ".csv";
					if (output.OutputFormat == OutputFileFormat.Delimited && output.DelimitedFileOptions.OutputFormat == DelimitedFileFormat.Tall)
						return ".xml";
					return ".txt";
				case OutputFileFormat.FixedWidth:
					return ".txt";
				case OutputFileFormat.Sqlite:
					return ".db";
				case OutputFileFormat.SqlServer:
					return ".sql";
				case OutputFileFormat.Xml:
					return ".xml";
				default:
					return "";
			}
		}
		/// <summary>
		/// SQL Server output always goes to the system output directory, named
		/// instance.database.sql, and ignores Filename.
		/// </summary>
		public static string OutputFilename(Output outputOptions,string systemSettingsOutputDirectory)
		{
			string extension = "";
			if (outputOptions.OutputFormat == OutputFileFormat.SqlServer)
				return System.IO.Path.Combine(systemSettingsOutputDirectory, $"{outputOptions.SqlServerOptions.SqlServerInstance}.{outputOptions.SqlServerOptions.SqlServerDatabase}.sql");
			try
			{
				extension = System.IO.Path.GetExtension(outputOptions.Filename);
				// An extension already on Filename is kept as given, even if it does not match the
				// format.
				if (!string.IsNullOrWhiteSpace(extension))
					return System.IO.Path.Combine(outputOptions.RunOutputPath, outputOptions.Filename);
				extension = Extension(outputOptions);
				if (!string.IsNullOrWhiteSpace(extension))
					return System.IO.Path.Combine(outputOptions.RunOutputPath, System.IO.Path.ChangeExtension(outputOptions.Filename, extension));
				_log.Error($"Unknown Extension, Format {outputOptions.OutputFormat}, Path {outputOptions.RunOutputPath}, Filename {outputOptions.Filename}");
				// No extension could be found, so the name cannot be built; this is logged here
				// and again by the catch below before rethrowing.
				throw new Exception($"It is an error to output to file type {outputOptions.OutputFormat} with type not set.");
			}
			catch (Exception ex)
			{
				_log.Error(ex, $"INDy, FormatType: {outputOptions.OutputFormat}, Path: {outputOptions.RunOutputPath}, Filename: {outputOptions.Filename}, Extension: {extension}");
				throw;
			}
		}
	}
}
