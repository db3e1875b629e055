/*
 * Holds a proxy server, port, credentials and domain, and renders them in the forms different
 * consumers take: a user:password@host:port string, switch-style arguments, a System.Net.WebProxy,
 * and keyword-prefixed CommandLine text. Update merges another instance into this one field by
 * field. Every renderer returns an empty result when Server is empty. Credentials appear only when
 * both User and Password are present, and each renderer treats Domain differently.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;
using System.Xml.Serialization;

using SydaVan.BasicApi;
using SydaVan.Engine.Cleanse.Params;
using SydaVan.BasicApiClientWithProxies;

namespace SydaVan.Engine.Cleanse.Params
{
	/// <summary>
	/// Because the class names itself as its TypeConverter and derives from
	/// ExpandableObjectConverter, a property grid can expand it into its five properties.
	/// </summary>
	[Serializable()]
	[Browsable(true), Description("Expand to set proxy settings.")]
	[Category("Proxy Settings")]
	[TypeConverter(typeof(ProxySettings))]
	public class ProxySettings : ExpandableObjectConverter
	{
		/// <summary>
		/// CommandLine prepends these keywords to each value with no separator, so Server "host"
		/// becomes "Proxyhost".
		/// </summary>
		public static readonly string PROXY = "Proxy";
		public static readonly string PROXYPORT = "ProxyPort";
		public static readonly string PROXYPASS = "ProxyPass";
		public static readonly string PROXYUSER = "ProxyUser";
		public static readonly string PROXYD = "ProxyD";

		public string Server
		{
			get; set;
		}

		public string Port
		{
			get; set;
		}

		public string User
		{
			get; set;
		}

		public string Password
		{
			get; set;
		}

		public string Domain
		{
			get; set;
		}

		/// <summary>
		/// Copies only non-null fields, so an empty string still overwrites. Returns true when any
		/// field was non-null, even if its value did not change, and false for a null source.
		/// </summary>
		public bool Update (ProxySettings from)
		{
			if (from == null)
			{
				return false;
			}

			bool changed = false;

			if (from.Server != null)
			{
				Server = from.Server;
				changed = true;
			}

			if (from.Port != null)
			{
				Port = from.Port;
				changed = true;
			}

			if (from.User != null)
			{
				User = from.User;
				changed = true;
			}

			if (from.Password != null)
			{
				Password = from.Password;
				changed = true;
			}

			if (from.Domain != null)
			{
				Domain = from.Domain;
				changed = true;
			}

			return changed;
		}

		public String LimeLm ()
		{
			if (Server.IsEmpty ())
			{
				return "";
			}

			// With Server "host", Port "8080", User "u" and Password "p" this gives
			// "u:p@host:8080"; Domain is not used here.
			string url = Port.IsEmpty () ? Server : Server + ":" + Port;

			if (User.IsEmpty () || Password.IsEmpty ())
			{
				return url;
			}

			return User + ":" + Password + "@" + url;
		}

		public String WyUpdate ()
		{
			if (Server.IsEmpty ())
			{
				return "";
			}

			String ret =
				Port.IsEmpty () ? "-proxy " + Server + " " :
				"-proxy " + Server + ":" + Port + " ";

			if (!User.IsEmpty () && !Password.IsEmpty ())
			{
				ret += "-PW " + Password + " -proxyUser " + User + " ";
			}

			// The domain switch is added even without credentials, unlike CommandLine and
			// HttpClientWebProxy.
			if (!Domain.IsEmpty ())
			{
				ret += "-proxyD " + Domain + " ";
			}

			return ret;
		}

		public System.Net.WebProxy HttpClientWebProxy ()
		{
			if (Server.IsEmpty ())
			{
				return null;
			}

			string address = Port.IsEmpty () ? Server ?? "" : Server + ":" + Port;

			// A missing user or password yields a proxy with no credentials; Domain only matters
			// once both are set.
			if (User.IsEmpty () || Password.IsEmpty ())
			{
				return BasicClientWithProxies.MakeWebProxy (address, true, null);
			}

			if (Domain.NotEmpty ())
			{
				return BasicClientWithProxies.MakeWebProxy (
					address,
					true,
					null,
					new System.Net.NetworkCredential (User, Password, Domain));
			}

			return BasicClientWithProxies.MakeWebProxy (
				address,
				true,
				null,
				new System.Net.NetworkCredential (User, Password));
		}

		/// <summary>
		/// Inject proxy settings into an SwIFT CommandLine 2.0 string.
		/// </summary>
		public string CommandLine ()
		{
			if (Server.IsEmpty ())
			{
				return "";
			}

			string s = PROXY + Server;

			if (Port.NotEmpty ())
			{
				s += " " + PROXYPORT + Port;
			}

			if (User.IsEmpty () || Password.IsEmpty ())
			{
				return s;
			}

			// With host, 8080, u, p and dom this gives "Proxyhost ProxyPort8080 ProxyDdom
			// ProxyUseru ProxyPassp".
			if (Domain.NotEmpty ())
			{
				return s + " " + PROXYD + Domain + " " + PROXYUSER + User + " " + PROXYPASS + Password;
			}

			return s + " " + PROXYUSER + User + " " + PROXYPASS + Password;
		}
	}
}
