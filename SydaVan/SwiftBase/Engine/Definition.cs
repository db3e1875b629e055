using System;
using System.IO;
using SydaVan.Engine.Cleanse.Api;
using SydaVan.SwiftBase.DataDefinitions.Output;

namespace SydaVan.SwiftBase.Engine
{
    /// <summary>
    /// Where a job's output is, and the copy of it that a spreadsheet program opens.
    /// </summary>
    public static class Definition
    {
        /// <summary>
        /// The folder of the output file the engine writes for these options.
        /// </summary>
        public static string GetOutputDirectoryFromOptions(Output output, string systemOutputDirectory)
        {
            return Path.GetDirectoryName(ProcessOutput.OutputFilename(output, systemOutputDirectory));
        }

        /// <summary>
        /// Copies the output into the temp folder under the spreadsheet extension. Returns null
        /// when the copy is made, or the reason it could not be.
        /// </summary>
        public static string ConvertForPreview(string outputDirectory, string tempDirectory, string extension, string outputFile)
        {
            try
            {
                string previewFile = Path.Combine(tempDirectory, Path.GetFileNameWithoutExtension(outputFile) + extension);
                File.Copy(Path.Combine(outputDirectory, Path.GetFileName(outputFile)), previewFile, true);
                return null;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        public static bool FileExists(string fileName)
        {
            return !string.IsNullOrEmpty(fileName) && File.Exists(fileName);
        }
    }
}
