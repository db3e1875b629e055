using System.IO;

namespace SydaVan.Engine.Cleanse.Api
{
	public static class SwiftDirectory
	{
		/// <summary>
		/// Makes sure the SydaVan\Cleanse folder that holds Cleanse.ini exists under the base folder.
		/// </summary>
		public static void Create(string baseFolder)
		{
			Directory.CreateDirectory(Path.Combine(baseFolder, "SydaVan", "Cleanse"));
		}
	}
}
