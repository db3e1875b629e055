// Stand-in for wyDay's TurboActivate library (the node-locked LimeLM licence client) and the
// activation server behind it. The real library is native code talking to wyDay's servers and is
// served by no package registry. This stand-in was written from the project's callers only
// (002 SwiftCleanse/License/cysalinLicenseActivate.cs and frmActivate.cs) and holds only the
// members they call.
//
// It ALWAYS REFUSES: the product is never activated and never genuine, no product key is ever
// accepted, and online activation, activation from a response file and deactivation fail with a
// TurboActivateException, the way the library reports a failure. No key, setting, date, file or
// environment variable changes that. Only the user's side of offline activation is real:
// ActivationRequestToFile writes a request file, which nothing can ever answer.
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace wyDay.TurboActivate
{
    public class TurboActivate
    {
        private const string NotActivatedMessage =
            "The product is not activated. This licence library is a stand-in and activates nothing.";

        private readonly string _versionGuid;

        public TurboActivate(string versionGuid)
        {
            _versionGuid = versionGuid;
        }

        /// <summary>The proxy ("user:pass@host:port", or null for none). Ignored: the stand-in
        /// contacts no server.</summary>
        public static void SetCustomProxy(string proxy)
        {
        }

        public bool IsActivated()
        {
            return false;
        }

        public IsGenuineResult IsGenuine()
        {
            return IsGenuineResult.NotGenuine;
        }

        public IsGenuineResult IsGenuine(uint daysBetweenChecks, uint graceDaysOnInetErr, bool skipOffline, bool offlineShowInetErr)
        {
            return IsGenuineResult.NotGenuine;
        }

        /// <summary>Days left in the grace period: none, since nothing was ever activated.</summary>
        public uint GenuineDays(uint daysBetweenChecks, uint graceDaysOnInetErr, ref bool inGracePeriod)
        {
            inGracePeriod = false;
            return 0;
        }

        /// <summary>
        /// Saving a key activates nothing: any non-empty key is taken, so that the user can write an
        /// offline activation request, which nothing will ever answer.
        /// </summary>
        public bool CheckAndSavePKey(string productKey, TA_Flags flags)
        {
            return !string.IsNullOrEmpty(productKey);
        }

        public string GetPKey()
        {
            throw new TurboActivateException("No product key has been saved.");
        }

        public void Activate(string extraData)
        {
            throw new TurboActivateException("Activation failed: the licence server refused the product key.");
        }

        /// <summary>Writes the offline activation request (the user's side of offline activation).
        /// No product key is ever saved, so the request names none, and no response to it can
        /// activate anything.</summary>
        public void ActivationRequestToFile(string filename, string extraData)
        {
            if (string.IsNullOrEmpty(filename))
                throw new TurboActivateException("No file name was given for the activation request.");

            var settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
            using (var writer = XmlWriter.Create(filename, settings))
            {
                writer.WriteStartElement("ActivationRequest");
                writer.WriteElementString("VersionGuid", _versionGuid ?? "");
                writer.WriteElementString("ProductKey", "");
                writer.WriteElementString("Machine", Environment.MachineName);
                writer.WriteElementString("ExtraData", extraData ?? "");
                writer.WriteElementString("Created", DateTime.UtcNow.ToString("o"));
                writer.WriteEndElement();
            }
        }

        public void ActivateFromFile(string filename)
        {
            if (string.IsNullOrEmpty(filename) || !File.Exists(filename))
                throw new TurboActivateException("The activation response file was not found: " + filename);
            throw new TurboActivateException("The activation response file is not valid for this computer.");
        }

        public void Deactivate(bool eraseKey)
        {
            throw new TurboActivateException(NotActivatedMessage);
        }

        /// <summary>There is no activation to give back, so no deactivation request is written.</summary>
        public void DeactivationRequestToFile(string filename, bool eraseKey)
        {
            throw new TurboActivateException(NotActivatedMessage);
        }

        public string GetFeatureValue(string featureName)
        {
            throw new TurboActivateException(NotActivatedMessage);
        }

        public string GetFeatureValue(string featureName, string defaultValue)
        {
            throw new TurboActivateException(NotActivatedMessage);
        }
    }

    /// <summary>A failure reported by the licence library.</summary>
    public class TurboActivateException : Exception
    {
        public TurboActivateException(string message) : base(message)
        {
        }
    }

    /// <summary>The product key has been activated on as many computers as it allows.</summary>
    public class PkeyMaxUsedException : TurboActivateException
    {
        public PkeyMaxUsedException()
            : base("The product key has already been activated the maximum number of times.")
        {
        }
    }

    /// <summary>The product key has been revoked.</summary>
    public class PkeyRevokedException : TurboActivateException
    {
        public PkeyRevokedException()
            : base("The product key has been revoked.")
        {
        }
    }
}
