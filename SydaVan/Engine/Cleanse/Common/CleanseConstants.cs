namespace SydaVan.Engine.Cleanse.Common
{
    /// <summary>
    /// Names shared by the licence dialogs.
    /// </summary>
    public static class CleanseConstants
    {
        /// <summary>
        /// The name shown in the licence dialogs' titles and messages.
        /// </summary>
        public const string APP_VERSION = "SwiftCleanse";

        /// <summary>
        /// Fifteen characters that a trial build puts before the application name.
        /// </summary>
        public const string TRIAL_LICENSE_PREFIX = "Trial Version: ";

        /// <summary>
        /// The licence library's file beside the program (FrmConfigServer names the same file).
        /// It is also passed as the activation's extra data.
        /// </summary>
        public const string LIBUUID = "Licence.dat";

        /// <summary>
        /// The extension of the offline activation and deactivation request files.
        /// </summary>
        public const string REQUEST_EXTENTION = ".xml";
    }
}
