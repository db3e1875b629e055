using System;

namespace SydaVan.SwiftCleanse.Updates
{
    /// <summary>
    /// One line of the download history: a file that was downloaded, its size and when.
    /// </summary>
    public class FileRecord
    {
        public FileRecord(long size, string fileName, DateTime lastModified)
        {
            Size = size;
            FileName = fileName;
            LastModified = lastModified;
        }

        public long Size { get; }

        public string FileName { get; }

        public DateTime LastModified { get; }
    }
}
