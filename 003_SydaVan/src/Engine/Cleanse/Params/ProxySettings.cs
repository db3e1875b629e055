/*
 * Holds proxy server, port and credential values, merges them from another instance, and renders
 * them in several forms: a user:password@server string, switch strings for two command lines, and
 * a WebProxy. In every form, a server for which IsNullOrEmpty holds means no proxy: an empty
 * string, or null for WebProxy. Credentials are emitted only when both user and password are
 * present.
 */
using System;
using System.ComponentModel;
using System.Net;

namespace SydaVan.Engine.Cleanse.Params
{
	[Serializable()]
	[Browsable(true)]
	[Description("Expand to set proxy settings.")]
	[Category("Proxy Settings")]
	[TypeConverter(typeof(ProxySettings))]
	public class ProxySettings : ExpandableObjectConverter
	{
		public string Server { get; set; }
		public string Port { get; set; }
		public string User { get; set; }
		public string Password { get; set; }
		public string Domain { get; set; }

		/// <summary>
		/// Prefixes that CommandLine puts in front of each value.
		/// </summary>
		public static readonly string PROXY = "-Proxy";
		public static readonly string PROXYPORT = "=";
		public static readonly string PROXYPASS = "/proxypass";
		public static readonly string PROXYUSER = "/proxyuser";
		public static readonly string PROXYD = "/proxyd";

		/// <summary>
		/// Copies only the non-null values from the source, so an empty string still overwrites the
		/// current value. Returns true if any value was copied, even if it was equal to the old
		/// one, and false when the source is null.
		/// </summary>
		public bool Update(ProxySettings from)
		{
			if (from == null) return false;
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

		public string LimeLm()
		{

			if (Server.IsNullOrEmpty()) return "";

			// Server "s" and Port "8080" give "s:8080"; with no port, just "s".
			string proxyServer = (!Port.IsNullOrEmpty()) ? Server + $":{Port}" : Server;


			if (User.IsNullOrEmpty() || Password.IsNullOrEmpty()) return proxyServer;


			// With user "u" and password "p", the result is "u:p@s:8080". Domain is not used in
			// this form.
			return $"{User}:{Password}@{proxyServer}";

		}

		public string WyUpdate()
		{
			if (Server.IsNullOrEmpty()) return "";

			// Unlike the other forms, the domain switch below is added even when no credentials
			// are set.
			string proxyServer = (Port.IsNullOrEmpty()) ? $"/ProxyServer:{Server}" : $"/ProxyServer:{Server}:{Port}";

			if (!User.IsNullOrEmpty() && !Password.IsNullOrEmpty())
			{
				// Credentials are added only when both User and Password are set. The full form is
				// "/ProxyServer:s:8080 /ProxyUserPassword:p /ProxyUserName:u /ProxyDomain:d".
				proxyServer += $" /ProxyUserPassword:{Password} /ProxyUserName:{User}";
			}

			if (!Domain.IsNullOrEmpty())
			{
				proxyServer += $" /ProxyDomain:{Domain}";
			}

			return proxyServer;

		}
		public WebProxy HttpClientWebProxy()
		{

			if (Server.IsNullOrEmpty()) return null;

			string proxyServer = (!Port.IsNullOrEmpty()) ? Server + $":{Port}" : Server ?? "";

			if (User.IsNullOrEmpty() || Password.IsNullOrEmpty())
			{
				// Passing true bypasses the proxy for local addresses; no bypass list and no
				// credentials are given.
				return new WebProxy(proxyServer, true, null);
			}


			// Domain goes into the credential only when it is set; otherwise a two-value
			// credential is built.
			if (!Domain.IsNullOrEmpty())
			{
				var crd = new NetworkCredential(User, Password, Domain);

				return new WebProxy(proxyServer, true, null, crd);

			}
			else
			{
				var crd = new NetworkCredential(User, Password);

				return new WebProxy(proxyServer, true, null, crd);

			}

		}

		/// <summary>
		/// Builds the server switch, then an optional port switch, then domain, user and password
		/// switches when credentials exist. Domain is placed before the user only when it is set.
		/// </summary>
		public string CommandLine()
		{
			if (Server.IsNullOrEmpty()) return "";

			string serverPort = $"{PROXY}{Server}";

			if (!Port.IsNullOrEmpty()) serverPort += $" {PROXYPORT}{Port}";

			if (User.IsNullOrEmpty() || Password.IsNullOrEmpty()) return serverPort;

			if (!Domain.IsNullOrEmpty())
			{
				serverPort += $" {PROXYD}{Domain} {PROXYUSER}{User} {PROXYPASS}{Password}";

			}
			else
			{
				serverPort += $" {PROXYUSER}{User} {PROXYPASS}{Password}";
			}

			return serverPort;
		}
	}
}
