/*
 * Reads and writes Windows INI files through the kernel32 private-profile functions, and reads the
 * Cleanse settings from one file. Each setting reader gets the CommonApplicationData folder,
 * throws if it is empty, passes it to SwiftDirectory.Create, then reads one key from the "Cleanse"
 * section of SydaVan\Cleanse\Cleanse.ini under that folder. Text settings go through ReadValue and
 * switches through ReadBoolValue. The two ReadBoolValue overloads differ only in what any text
 * other than exact "True" or "False" returns. WriteValue is the only writer, and none of the
 * setting readers call it.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace SydaVan.Engine.Cleanse.Api
{
	/// <summary>
	/// Reads and writes Windows INI files through the kernel32 private-profile functions.
	/// </summary>
	public class Ini
	{
		/// <summary>
		/// WriteValue hands this call's result back unchanged.
		/// </summary>
		[DllImport("kernel32")]
		private static extern long WritePrivateProfileString(string section,
		   string key, string value, string filePath);

		/// <summary>
		/// The function copies the value into the buffer, or copies the default when the key or
		/// file is missing. Its return value, the number of characters copied, is ignored by every
		/// caller here.
		/// </summary>
		[DllImport("kernel32")]
		private static extern int GetPrivateProfileString(string section,
		   string key, string defaultValue, StringBuilder value,
		   int size, string filePath);

		public static long WriteValue(string path, string section, string key, string value)
		{
			// The path comes first in WriteValue but last in the native call, so the arguments are
			// reordered here.
			return WritePrivateProfileString(section, key, value, path);
		}

		public static string ReadValue(string path, string section, string key)
		{
			// Values longer than 254 characters are cut off, because the buffer size includes the
			// terminating null.
			var temp = new StringBuilder(255);
			// Because the default is "", a missing key or missing file reads as an empty string,
			// never null.
			GetPrivateProfileString(section, key, "", temp, 255, path);
			return temp.ToString();
		}

		/// <summary>
		/// Only the exact text "False" gives false. A missing key, empty value or any other text,
		/// including "false", gives true.
		/// </summary>
		public static bool ReadBoolValue(string path, string section, string key)
		{
			var temp = new StringBuilder(255);
			const string def = "";
			GetPrivateProfileString(section, key, def, temp, 255, path);
			string newvalue = temp.ToString();
			// The comparison is ordinal and case-sensitive, so "FALSE" or " False" with a space
			// fall through.
			if (newvalue == "False")
				return false;
			if (newvalue == "True")
				return true;
			return true;
		}

		/// <summary>
		/// Same as above, except that anything other than exact "True" or "False" returns
		/// defaultValue.
		/// </summary>
		public static bool ReadBoolValue(string path, string section, string key, bool defaultValue)
		{
			var temp = new StringBuilder(255);
			const string def = "";
			GetPrivateProfileString(section, key, def, temp, 255, path);
			string newvalue = temp.ToString();
			if (newvalue == "False")
				return false;
			if (newvalue == "True")
				return true;
			// For example, a value of "yes" or "0" returns defaultValue.
			return defaultValue;
		}

		public static string TablesDirectory()
		{
			var mydocument = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
			// An empty folder path stops the read before any file is touched or created.
			if (string.IsNullOrEmpty(mydocument))
				throw new Exception("TablesDirectory error");

			SwiftDirectory.Create(mydocument);
			// The settings file is read from under CommonApplicationData.
			var fileName = Path.Combine(mydocument, @"SydaVan\Cleanse\Cleanse.ini");
			// A missing TablesDirectory key gives "" rather than an exception, so the caller has
			// to check for an empty result.
			return ReadValue(fileName, "Cleanse", @"TablesDirectory");
		}

		public static bool DeleteTempFiles()
		{
			var mydocument = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
			if (string.IsNullOrEmpty(mydocument))
				throw new Exception("DeleteTempFiles error");

			SwiftDirectory.Create(mydocument);
			var fileName = Path.Combine(mydocument, @"SydaVan\Cleanse\Cleanse.ini");

			// Through the three-argument ReadBoolValue, a missing or blank DeleteTempFiles key
			// counts as true.
			return ReadBoolValue(fileName, "Cleanse", @"DeleteTempFiles");
		}

		public static bool DPSInstalled()
		{
			var mydocument = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
			if (string.IsNullOrEmpty(mydocument))
				throw new Exception("DPSInstalled error");

			SwiftDirectory.Create(mydocument);
			var fileName = Path.Combine(mydocument, @"SydaVan\Cleanse\Cleanse.ini");

			// As with DeleteTempFiles, DPSInstalled reads as true unless the file holds exactly
			// "False".
			return ReadBoolValue(fileName, "Cleanse", @"DPSInstalled");
		}

		public static bool Singleton()
		{
			var mydocument = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
			if (string.IsNullOrEmpty(mydocument))
				throw new Exception("Singleton error");

			SwiftDirectory.Create(mydocument);
			var fileName = Path.Combine(mydocument, @"SydaVan\Cleanse\Cleanse.ini");

			// Singleton likewise defaults to true when the key is absent.
			return ReadBoolValue(fileName, "Cleanse", @"Singleton");
		}

		public static bool MailsortAccreditation()
		{
			var mydocument = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
			if (string.IsNullOrEmpty(mydocument))
				throw new Exception("MailsortAccreditation error");

			SwiftDirectory.Create(mydocument);
			var fileName = Path.Combine(mydocument, @"SydaVan\Cleanse\Cleanse.ini");

			// Unlike the other switches, a missing key here means false.
			return ReadBoolValue(fileName, "Cleanse", @"MailsortAccreditation", false);
		}

		public static bool SuppressCygnusButtons()
		{
			var mydocument = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
			if (string.IsNullOrEmpty(mydocument))
				throw new Exception("SuppressCygnusButtons error");

			SwiftDirectory.Create(mydocument);
			var fileName = Path.Combine(mydocument, @"SydaVan\Cleanse\Cleanse.ini");
			// Any value other than exact "False", including an empty one, turns this switch on.
			return ReadBoolValue(fileName, "Cleanse", @"SuppressCygnusButtons");
		}

		public static bool SuppressXmlOutput()
		{
			var mydocument = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
			if (string.IsNullOrEmpty(mydocument))
				throw new Exception("SuppressXmlOutput error");

			SwiftDirectory.Create(mydocument);
			var fileName = Path.Combine(mydocument, @"SydaVan\Cleanse\Cleanse.ini");
			return ReadBoolValue(fileName, "Cleanse", @"SuppressXmlOutput");
		}

		public static bool SuppressSqliteOutput()
		{
			var mydocument = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
			if (string.IsNullOrEmpty(mydocument))
				throw new Exception("SuppressSqliteOutput error");

			SwiftDirectory.Create(mydocument);

			var fileName = Path.Combine(mydocument, @"SydaVan\Cleanse\Cleanse.ini");
			// The XML and SQLite output switches follow the same default-true rule.
			return ReadBoolValue(fileName, "Cleanse", @"SuppressSqliteOutput");
		}

		public static bool SingleThreaded()
		{
			// This method creates the directory before the empty check, unlike the other readers.
			var mydocument = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
			SwiftDirectory.Create(mydocument);
			if (string.IsNullOrEmpty(mydocument))
				throw new Exception("SingleThreaded error");

			var fileName = Path.Combine(mydocument, @"SydaVan\Cleanse\Cleanse.ini");
			// A missing SingleThreaded key therefore reads as true.
			return ReadBoolValue(fileName, "Cleanse", @"SingleThreaded");
		}
	}
}
