using System.IO;

namespace SydaVan.SwiftCleanse.File
{
	/// <summary>
	/// Folder helpers for the settings and INI locations.
	/// </summary>
	public static class SwiftDirectory
	{
		/// <summary>
		/// Creates the folder and any missing parents; an existing folder is left as it is.
		/// </summary>
		public static void Create(string path)
		{
			Directory.CreateDirectory(path);
		}
	}
}
