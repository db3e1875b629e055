/*
 * Finds the repository root from the folder the test binaries run in, and makes scratch folders
 * for tests. Create gives each caller a new, unique folder under the system temp path, and Copy
 * mirrors a whole tree into one.
 */
using System;
using System.IO;

namespace SydaVan.Tests
{
    internal static class TestFolder
    {
        // tests/SydaVan.Tests/bin/<configuration>/net48 -> the repository
        public static readonly DirectoryInfo Bin = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'));

        /// <summary>
        /// Five parents up from net48 are the configuration, bin, SydaVan.Tests, tests and then the
        /// repository root.
        /// </summary>
        public static readonly string Root = Bin.Parent.Parent.Parent.Parent.Parent.FullName;

        public static string Create()
        {
            string folder = Path.Combine(Path.GetTempPath(), "sydavan-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>Copies every file below from to the same place below to.</summary>
        public static void Copy(string from, string to)
        {
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                // Cutting off from and one separator leaves the relative path: from /a/b and file
                // /a/b/c/d.xml give c/d.xml under to.
                string target = Path.Combine(to, file.Substring(from.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
        }
    }
}
