/*
 * Builds a WebProxy in one call from an address, a local bypass flag, a bypass list and optional
 * credentials.
 */
using System.Net;

namespace SydaVan.BasicApiClientWithProxies
{
	public static class BasicClientWithProxies
	{
		public static WebProxy MakeWebProxy (string address, bool bypassOnLocal, string[] bypassList, NetworkCredential credentials = null)
		{
			return new WebProxy (address, bypassOnLocal, bypassList, credentials);
		}
	}
}
