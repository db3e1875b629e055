/*
 * Turns an output definition into a file extension and a full output path. Extension maps the
 * output format to a suffix and returns an empty string for a null output or an unknown format.
 * OutputFilename uses that result only when FileRoot has no extension of its own. It throws when
 * neither source yields one, logging the inputs before rethrowing.
 */
using SydaVan.SwiftBase.DataDefinitions.Output;
using SydaVan.SwiftBase.DataDefinitions.Output.Enums;
using System;

namespace SydaVan.Engine.Cleanse.Api
{
	public class ProcessOutput
	{
		private static readonly NLog.Logger _log = NLog.LogManager.GetCurrentClassLogger();

		public static string Extension(Output output)
		{
			if (output is null)
				return "";
			// For Delimited, the delimited subtype decides the suffix: Excel gives ".csv", Tall
			// gives ".xml", and any other subtype gives ".txt".
			switch (output.OutputOptions.Format)
			{
				case OutputFileFormat.Delimited:
					if (output.OutputOptions.Format == OutputFileFormat.Delimited && output.OutputOptions.DelimitedFormat == DelimitedFileFormat.Excel)
						return ".csv";
					if (output.OutputOptions.Format == OutputFileFormat.Delimited && output.OutputOptions.DelimitedFormat == DelimitedFileFormat.Tall)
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
		/// instance.database.sql, and ignores FileRoot.
		/// </summary>
		public static string OutputFilename(Output outputOptions,string systemSettingsOutputDirectory)
		{
			string extension = "";
			// This check runs before the try, so SQL Server paths skip the extension logic and the
			// catch logging.
			if (outputOptions.OutputOptions.Format == OutputFileFormat.SqlServer)
				return System.IO.Path.Combine(systemSettingsOutputDirectory, $"{outputOptions.OutputOptions.SqlServerOptions.Server}.{outputOptions.OutputOptions.SqlServerOptions.Database}.sql");
			try
			{
				// GetExtension returns an empty string for a FileRoot such as "data". A FileRoot
				// such as "data.csv" takes the early return below.
				extension = System.IO.Path.GetExtension(outputOptions.OutputOptions.FileRoot);
				// An extension already on FileRoot is kept as given, even if it does not match the
				// format.
				if (!string.IsNullOrWhiteSpace(extension))
					return System.IO.Path.Combine(outputOptions.OutputOptions.Folder, outputOptions.OutputOptions.FileRoot);
				extension = Extension(outputOptions);
				if (!string.IsNullOrWhiteSpace(extension))
					return System.IO.Path.Combine(outputOptions.OutputOptions.Folder, System.IO.Path.ChangeExtension(outputOptions.OutputOptions.FileRoot, extension));
				_log.Error($"Unknown Extension, Format {outputOptions.OutputOptions.Format}, Path {outputOptions.OutputOptions.Folder}, Filename {outputOptions.OutputOptions.FileRoot}");
				// This is reached for formats Extension does not map. The catch below logs it
				// again, along with the empty extension.
				throw new Exception($"It is an error to output to file type {outputOptions.OutputOptions.Format} with type not set.");
			}
			catch (Exception ex)
			{
				// Logs the format, folder, file root and the extension found so far, then rethrows
				// the original exception unchanged.
				_log.Error(ex, $"INDy, FormatType: {outputOptions.OutputOptions.Format}, Path: {outputOptions.OutputOptions.Folder}, Filename: {outputOptions.OutputOptions.FileRoot}, Extension: {extension}");
				throw;
			}
		}
	}
}
