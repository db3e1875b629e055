using System.Net;
using SydaVan.Engine.Cleanse.Params;

internal static partial class Program
{
	/// <summary>
	/// Makes the system settings' proxy the one every download of this process goes through.
	/// </summary>
	private static void ApplySystemSettings(CleanseSystemSettings settings)
	{
		WebProxy proxy = settings.Proxy?.HttpClientWebProxy();
		if (proxy != null)
		{
			WebRequest.DefaultWebProxy = proxy;
		}
	}
}
