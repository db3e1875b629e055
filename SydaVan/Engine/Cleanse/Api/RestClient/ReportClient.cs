using System.Security.Cryptography;
using System.Text;

namespace SydaVan.Engine.Cleanse.Api.RestClient
{
	/// <summary>
	/// Checks that a chunk read again for its results is the one that was posted.
	/// </summary>
	public static class ReportClient
	{
		/// <summary>
		/// The MD5 hash of the data as lower-case hex, e.g. "d41d8cd98f00b204e9800998ecf8427e" for
		/// no data.
		/// </summary>
		public static string ComputeMd5Checksum(byte[] data)
		{
			using (MD5 md5 = MD5.Create())
			{
				StringBuilder hex = new StringBuilder();
				foreach (byte b in md5.ComputeHash(data))
				{
					hex.Append(b.ToString("x2"));
				}
				return hex.ToString();
			}
		}
	}
}
