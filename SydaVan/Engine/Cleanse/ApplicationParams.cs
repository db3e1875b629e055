using System;

namespace SydaVan.Engine.Cleanse
{
	/// <summary>
	/// Where the application keeps its machine-wide settings.
	/// </summary>
	public static class ApplicationParams
	{
		/// <summary>
		/// The application's INI file in the ProgramData folder.
		/// </summary>
		public const string APPINI = "SwiftCleanse.ini";

		/// <summary>
		/// The machine-wide application data folder, or empty when the system has none.
		/// </summary>
		public static string AppDataFolder ()
		{
			return Environment.GetFolderPath (Environment.SpecialFolder.CommonApplicationData);
		}
	}
}
