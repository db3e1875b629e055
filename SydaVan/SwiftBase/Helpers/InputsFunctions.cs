using System.IO;

namespace SydaVan.SwiftBase.Helpers
{
    /// <summary>
    /// Helpers for the inputs of a job.
    /// </summary>
    public static class InputsFunctions
    {
        /// <summary>
        /// The name an input gets from its file path: the file name without its extension, for
        /// example "C:\data\people.csv" gives "people". An empty path gives "".
        /// </summary>
        public static string CreateDefaultObjectName(string filePath)
        {
            return Path.GetFileNameWithoutExtension(filePath ?? "");
        }
    }
}
