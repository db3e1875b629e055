namespace SydaVan.SwiftCleanse.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SydaVan.SwiftCleanse.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} is already running..
        /// </summary>
        public static string ApplicationAlreadyRunning {
            get {
                return ResourceManager.GetString("ApplicationAlreadyRunning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updater.
        /// </summary>
        public static string BlockingProcessName {
            get {
                return ResourceManager.GetString("BlockingProcessName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The resource updater is running. Start the program again when it has finished..
        /// </summary>
        public static string BlockingProcessRunning {
            get {
                return ResourceManager.GetString("BlockingProcessRunning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enhancements.
        /// </summary>
        public static string changesEnhancements {
            get {
                return ResourceManager.GetString("changesEnhancements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to KnownIssues.
        /// </summary>
        public static string changesKnown {
            get {
                return ResourceManager.GetString("changesKnown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A cleanse is in progress.
        /// </summary>
        public static string CleanseInProgress {
            get {
                return ResourceManager.GetString("CleanseInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ...
        /// </summary>
        public static string DataFolderParent {
            get {
                return ResourceManager.GetString("DataFolderParent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CleanseDefaultOptions.xml.
        /// </summary>
        public static string DefaultOptionsFileName {
            get {
                return ResourceManager.GetString("DefaultOptionsFileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The default options have been saved..
        /// </summary>
        public static string DefaultOptionsSaved {
            get {
                return ResourceManager.GetString("DefaultOptionsSaved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default Options.
        /// </summary>
        public static string DefaultOptionsTitle {
            get {
                return ResourceManager.GetString("DefaultOptionsTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SchemaImpact.
        /// </summary>
        public static string impactSchema {
            get {
                return ResourceManager.GetString("impactSchema", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SystemImpact.
        /// </summary>
        public static string impactSystem {
            get {
                return ResourceManager.GetString("impactSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to UserImpact.
        /// </summary>
        public static string impactUser {
            get {
                return ResourceManager.GetString("impactUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job files (*.xml)|*.xml|All files (*.*)|*.*.
        /// </summary>
        public static string JobFileFilter {
            get {
                return ResourceManager.GetString("JobFileFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The job could not be loaded: .
        /// </summary>
        public static string JobLoadFailed {
            get {
                return ResourceManager.GetString("JobLoadFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New enhancements:.
        /// </summary>
        public static string newEnhancements {
            get {
                return ResourceManager.GetString("newEnhancements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Known issues:.
        /// </summary>
        public static string newKnownIssues {
            get {
                return ResourceManager.GetString("newKnownIssues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Next.
        /// </summary>
        public static string NextButtonText {
            get {
                return ResourceManager.GetString("NextButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SwiftCleanse.
        /// </summary>
        public static string ProcessName {
            get {
                return ResourceManager.GetString("ProcessName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ProgramData.
        /// </summary>
        public static string ProgramDataFolder {
            get {
                return ResourceManager.GetString("ProgramDataFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Program Files.
        /// </summary>
        public static string ProgramFilesFolder {
            get {
                return ResourceManager.GetString("ProgramFilesFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset every setting of this job to the default options?.
        /// </summary>
        public static string ResetConfirmation {
            get {
                return ResourceManager.GetString("ResetConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Run.
        /// </summary>
        public static string RunButtonText {
            get {
                return ResourceManager.GetString("RunButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The default options could not be saved to {0}..
        /// </summary>
        public static string SaveDefaultOptionsFailed {
            get {
                return ResourceManager.GetString("SaveDefaultOptionsFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The system settings could not be saved to {0}..
        /// </summary>
        public static string SaveSettingsFailed {
            get {
                return ResourceManager.GetString("SaveSettingsFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connected.
        /// </summary>
        public static string StatusAuthenticated {
            get {
                return ResourceManager.GetString("StatusAuthenticated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not signed in.
        /// </summary>
        public static string StatusNotAuthenticated {
            get {
                return ResourceManager.GetString("StatusNotAuthenticated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service unavailable.
        /// </summary>
        public static string StatusUnavailable {
            get {
                return ResourceManager.GetString("StatusUnavailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CleanseSystemSettings.xml.
        /// </summary>
        public static string SystemSettingsFileName {
            get {
                return ResourceManager.GetString("SystemSettingsFileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to System Settings.
        /// </summary>
        public static string SystemSettingsTitle {
            get {
                return ResourceManager.GetString("SystemSettingsTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update files (*.7z;*.exe)|*.7z;*.exe|All files (*.*)|*.*.
        /// </summary>
        public static string UpdateFileFilter {
            get {
                return ResourceManager.GetString("UpdateFileFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updater.exe.
        /// </summary>
        public static string UpdaterFileName {
            get {
                return ResourceManager.GetString("UpdaterFileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Computer___16_02_02___64x64x32 {
            get {
                object obj = ResourceManager.GetObject("Computer___16_02_02___64x64x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap DefaultLogo {
            get {
                object obj = ResourceManager.GetObject("DefaultLogo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
