// Stand-in for wyDay's TurboFloat library (the floating-licence LimeLM client) and the TurboFloat
// licence server it leases from. The real library is native code and is served by no package
// registry. This stand-in was written from the project's callers only (002
// SwiftCleanse/License/cysalinFloat.cs, CleanseLimeLmLicense.cs, FrmConfigServer.cs and 001
// SwiftCleanse/MainForm.cs) and holds only the members they call, in the 002 shape of the API
// (LeaseChange, HasLease(), RequestLease(), static Cleanup()).
//
// It ALWAYS REFUSES: no lease is ever granted. RequestLease throws ServerException when no
// licence server has been saved, and NoFreeLeasesException when one has (the server has no
// lease to give). HasLease() is always false, and licence features cannot be read without a
// lease. No key, setting, date, file or environment variable changes that. Only the server
// address is real: SaveServer keeps the host and port in memory for this process, and GetServer
// gives them back.
using System;

namespace wyDay.TF
{
    public class TurboFloat
    {
        private static readonly object ServerLock = new object();
        private static string _serverHost;
        private static ushort _serverPort;

        /// <summary>The version GUID and the licence file path are not used: no lease is ever
        /// granted, so nothing is written to the file.</summary>
        public TurboFloat(string versionGuid, string datPath)
        {
        }

        /// <summary>Raised when a lease expires or its features change. No lease is ever held, so
        /// it is never raised.</summary>
        public event LeaseCallbackHandler LeaseChange
        {
            add { }
            remove { }
        }

        public bool HasLease()
        {
            return false;
        }

        public void RequestLease()
        {
            string host;
            ushort port;
            if (!TryGetServer(out host, out port))
                throw new ServerException("No licence server has been set. Save the server's host and port first.");
            throw new NoFreeLeasesException();
        }

        /// <summary>Nothing is held, so there is nothing to drop.</summary>
        public void DropLease()
        {
        }

        /// <summary>Releases the library's resources. The stand-in holds none.</summary>
        public static void Cleanup()
        {
        }

        public string GetFeatureValue(string featureName, string defaultValue)
        {
            throw new TurboFloatException("No lease is held, so the licence features cannot be read.");
        }

        public void SaveServer(string host, ushort port, TF_Flags flags)
        {
            if (string.IsNullOrWhiteSpace(host))
                throw new TurboFloatException("The licence server's host name is empty.");
            if (port == 0)
                throw new TurboFloatException("The licence server's port must be between 1 and 65535.");
            lock (ServerLock)
            {
                _serverHost = host.Trim();
                _serverPort = port;
            }
        }

        public void GetServer(out string host, out ushort port)
        {
            if (!TryGetServer(out host, out port))
                throw new TurboFloatException("No licence server has been saved.");
        }

        private static bool TryGetServer(out string host, out ushort port)
        {
            lock (ServerLock)
            {
                host = _serverHost;
                port = _serverPort;
            }
            return host != null;
        }
    }

    /// <summary>A failure reported by the floating-licence library.</summary>
    public class TurboFloatException : Exception
    {
        public TurboFloatException(string message) : base(message)
        {
        }
    }

    /// <summary>The licence server is not set, or could not be talked to.</summary>
    public class ServerException : TurboFloatException
    {
        public ServerException(string message) : base(message)
        {
        }
    }

    /// <summary>The licence server could not be reached.</summary>
    public class InternetException : TurboFloatException
    {
        public InternetException(string message) : base(message)
        {
        }
    }

    /// <summary>The licence server serves another product or version.</summary>
    public class WrongServerProductException : TurboFloatException
    {
        public WrongServerProductException()
            : base("The licence server does not serve this product or version.")
        {
        }
    }

    /// <summary>The licence server has no free lease.</summary>
    public class NoFreeLeasesException : TurboFloatException
    {
        public NoFreeLeasesException()
            : base("There are no free leases on the licence server.")
        {
        }
    }
}
