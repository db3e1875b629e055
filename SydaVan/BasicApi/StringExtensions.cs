using System.IO;
using System.Text;

namespace SydaVan.BasicApi
{
	/// <summary>
	/// String helpers used by the settings, INI and licence classes.
	/// </summary>
	public static class StringExtensions
	{
		public static bool IsEmpty (this string value)
		{
			return string.IsNullOrEmpty (value);
		}

		public static bool NotEmpty (this string value)
		{
			return !string.IsNullOrEmpty (value);
		}

		/// <summary>
		/// Trimmed and upper-cased, for comparing names whatever their case and padding.
		/// </summary>
		public static string Standardise (this string value)
		{
			return (value ?? "").Trim ().ToUpperInvariant ();
		}

		/// <summary>
		/// The text a Win32 call wrote into the buffer, without its padding; the case is kept.
		/// </summary>
		public static string Standardise (this StringBuilder value)
		{
			return value.ToString ().Trim ('\0', ' ', '\t', '\r', '\n');
		}

		/// <summary>
		/// Trimmed and lower-cased.
		/// </summary>
		public static string ToNormalizedString (this string value)
		{
			return (value ?? "").Trim ().ToLowerInvariant ();
		}

		public static string AddFileToPath (this string folder, string fileName)
		{
			return Path.Combine (folder ?? "", fileName);
		}

		/// <summary>
		/// The folder with one trailing separator.
		/// </summary>
		public static string NormaliseFilePath (this string folder)
		{
			return folder.TrimEnd ('\\', '/') + Path.DirectorySeparatorChar;
		}
	}
}
