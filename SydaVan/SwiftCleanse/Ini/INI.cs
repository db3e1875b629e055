/*
 * Reads and writes INI values through the Win32 private profile functions, and exposes individual
 * switches from files under the application data folder. Each switch method resolves
 * ApplicationParams.AppDataFolder, throws InvalidSecurity when it is empty, then reads one key
 * from SuppressConfig.ini in that folder. TablesDirectory chains two files: the APPINI file names
 * the install directory, and Identity.ini in that directory gives the data directory.
 */
using SydaVan.BasicApi;
using SydaVan.Engine.Cleanse;

using System.Runtime.InteropServices;
using System.Text;

namespace SydaVan.SwiftCleanse.Ini
{
	public class Ini
	{
		/// <summary>
		/// With no CharSet given, marshalling uses the ANSI entry points of these functions.
		/// </summary>
		[DllImport("kernel32")]
		private static extern long WritePrivateProfileString (string section, string key, string val, string filePath);

		[DllImport("kernel32")]
		private static extern int GetPrivateProfileString (string section, string key, string def, StringBuilder retVal, int size, string filePath);

		public static long WriteValue (string path, string section, string key, string value)
		{
			return WritePrivateProfileString (section, key, value, path);
		}

		public static string ReadValue (string path, string section, string key)
		{
			// GetPrivateProfileString copies at most size minus one characters, so a longer value
			// comes back cut to 254. A missing key or file yields the empty default.
			StringBuilder stringBuilder = new StringBuilder (255);
			GetPrivateProfileString (section, key, "", stringBuilder, 255, path);
			return stringBuilder.Standardise ();
		}

		public static bool ReadBoolValue (string path, string section, string key)
		{
			StringBuilder stringBuilder = new StringBuilder (255);
			string text = "";
			GetPrivateProfileString (section, key, text, stringBuilder, 255, path);
			string text2 = stringBuilder.Standardise ();

			// Only the exact text "false" gives false; anything else, including a missing key,
			// gives true.
			if (text2 == "false")
			{
				return false;
			}

			if (text2 == "true")
			{
				return true;
			}

			return true;
		}

		public static bool ReadBoolValue (string path, string section, string key, bool defaultValue)
		{
			StringBuilder stringBuilder = new StringBuilder (255);
			string text = "";
			GetPrivateProfileString (section, key, text, stringBuilder, 255, path);
			string text2 = stringBuilder.Standardise ();

			// Unlike the three-argument overload, this one matches the capitalised "False" and
			// "True". It returns defaultValue for anything else, including a missing key.
			if (text2 == "False")
			{
				return false;
			}

			if (text2 == "True")
			{
				return true;
			}

			return defaultValue;
		}

		public static string TablesDirectory ()
		{
			string appDataFolder = ApplicationParams.AppDataFolder ();

			if (appDataFolder.IsEmpty ())
			{
				throw SoftwareException.InvalidSecurity ("Could not identify the ProgramData folder.");
			}

			string iniPath = appDataFolder.NormaliseFilePath ();
			// The InstallDir value is the directory in which Identity.ini is then looked up.
			string iniValue = ReadValue (appDataFolder.AddFileToPath (ApplicationParams.APPINI), "SwiftCleanseConfig", "InstallDir");

			return ReadValue (iniValue.AddFileToPath ("Identity.ini"), "General", "WriteFileDataDir");
		}

		public static bool DeleteTempFiles ()
		{
			string appDataFolder = ApplicationParams.AppDataFolder ();

			if (appDataFolder.IsEmpty ())
			{
				throw SoftwareException.InvalidSecurity ("Could not identify the ProgramData folder.");
			}

			string iniPath = appDataFolder.NormaliseFilePath ();

			// This goes through the three-argument ReadBoolValue, so it returns true unless the
			// key is set to exactly false.
			return ReadBoolValue (appDataFolder.AddFileToPath ("SuppressConfig.ini"), "Debug", "_DeleteTmpFiles");
		}

		public static bool DPSInstalled ()
		{
			string appDataFolder = ApplicationParams.AppDataFolder ();

			if (appDataFolder.IsEmpty ())
			{
				throw SoftwareException.InvalidSecurity ("Could not identify the ProgramData folder.");
			}

			string iniPath = appDataFolder.NormaliseFilePath ();

			return ReadBoolValue (appDataFolder.AddFileToPath ("SuppressConfig.ini"), "Desktop", "_DesktopPresentationsService");
		}

		public static bool Singleton ()
		{
			string appDataFolder = ApplicationParams.AppDataFolder ();

			if (appDataFolder.IsEmpty ())
			{
				throw SoftwareException.InvalidSecurity ("Could not identify the ProgramData folder.");
			}

			string iniPath = appDataFolder.NormaliseFilePath ();

			// As with the other three-argument reads, a missing key gives true.
			return ReadBoolValue (appDataFolder.AddFileToPath ("SuppressConfig.ini"), "Suppress", "_WaitForSingleton");
		}

		public static bool MailsortAccreditation ()
		{
			string appDataFolder = ApplicationParams.AppDataFolder ();

			if (appDataFolder.IsEmpty ())
			{
				throw SoftwareException.InvalidSecurity ("Could not identify the ProgramData folder.");
			}

			string iniPath = appDataFolder.NormaliseFilePath ();

			// This is the only switch that passes a default, so a missing or unrecognised value
			// gives false instead of true.
			return ReadBoolValue (appDataFolder.AddFileToPath ("SuppressConfig.ini"), "Suppress", "_MailSortAccreditation", false);
		}

		public static bool SuppressCygnusButtons ()
		{
			string appDataFolder = ApplicationParams.AppDataFolder ();

			if (appDataFolder.IsEmpty ())
			{
				throw SoftwareException.InvalidSecurity ("Could not identify the ProgramData folder.");
			}

			string iniPath = appDataFolder.NormaliseFilePath ();

			return ReadBoolValue (appDataFolder.AddFileToPath ("SuppressConfig.ini"), "Suppress", "_SuppressCygnusButtons");
		}

		public static bool SuppressXmlOutput ()
		{
			string appDataFolder = ApplicationParams.AppDataFolder ();

			if (appDataFolder.IsEmpty ())
			{
				throw SoftwareException.InvalidSecurity ("Could not identify the ProgramData folder.");
			}

			string iniPath = appDataFolder.NormaliseFilePath ();

			// Reads from the Debug section, not Suppress.
			return ReadBoolValue (appDataFolder.AddFileToPath ("SuppressConfig.ini"), "Debug", "_SuppressXmlOutput");
		}

		public static bool SuppressSqliteOutput ()
		{
			string appDataFolder = ApplicationParams.AppDataFolder ();

			if (appDataFolder.IsEmpty ())
			{
				throw SoftwareException.InvalidSecurity ("Could not identify the ProgramData folder.");
			}

			string iniPath = appDataFolder.NormaliseFilePath ();

			// The key name differs from the method name: the value is read from _SaveSqliteStats.
			return ReadBoolValue (appDataFolder.AddFileToPath ("SuppressConfig.ini"), "Suppress", "_SaveSqliteStats");
		}

		public static bool SingleThreaded ()
		{
			string appDataFolder = ApplicationParams.AppDataFolder ();

			// Unlike the other switch methods, this one normalises the path before the emptiness
			// check.
			string iniPath = appDataFolder.NormaliseFilePath ();

			if (appDataFolder.IsEmpty ())
			{
				throw SoftwareException.InvalidSecurity ("Could not identify the ProgramData folder.");
			}

			return ReadBoolValue (
				appDataFolder.AddFileToPath ("SuppressConfig.ini"),
				"Suppress",
				"_SingleThreadedMatch");
		}
	}
}
