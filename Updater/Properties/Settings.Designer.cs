namespace SydaVan.SwiftCleanse.Updates.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.4.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DarkGray")]
        public string AlreadyDownloaded {
            get {
                return ((string)(this["AlreadyDownloaded"]));
            }
            set {
                this["AlreadyDownloaded"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("{0} Bytes")]
        public string Bytes {
            get {
                return ((string)(this["Bytes"]));
            }
            set {
                this["Bytes"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("{0} GB")]
        public string Gigabytes {
            get {
                return ((string)(this["Gigabytes"]));
            }
            set {
                this["Gigabytes"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("{0} KB")]
        public string Kilobytes {
            get {
                return ((string)(this["Kilobytes"]));
            }
            set {
                this["Kilobytes"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("{0} MB")]
        public string Megabytes {
            get {
                return ((string)(this["Megabytes"]));
            }
            set {
                this["Megabytes"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Khaki")]
        public string NotDownloaded {
            get {
                return ((string)(this["NotDownloaded"]));
            }
            set {
                this["NotDownloaded"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("LightCoral")]
        public string PartDownloaded {
            get {
                return ((string)(this["PartDownloaded"]));
            }
            set {
                this["PartDownloaded"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("{0} TB")]
        public string Terabytes {
            get {
                return ((string)(this["Terabytes"]));
            }
            set {
                this["Terabytes"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2000")]
        public int Timeout {
            get {
                return ((int)(this["Timeout"]));
            }
            set {
                this["Timeout"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SwiftCleanseAutoUpdates.xml")]
        public string UpdateFile {
            get {
                return ((string)(this["UpdateFile"]));
            }
            set {
                this["UpdateFile"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CleanseSystemSettings.xml")]
        public string SuppressSystemSettings_xml {
            get {
                return ((string)(this["SuppressSystemSettings_xml"]));
            }
            set {
                this["SuppressSystemSettings_xml"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CleanseSettings.ini")]
        public string SuppressSettings_ini {
            get {
                return ((string)(this["SuppressSettings_ini"]));
            }
            set {
                this["SuppressSettings_ini"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Settings Dir")]
        public string Settings_Dir {
            get {
                return ((string)(this["Settings_Dir"]));
            }
            set {
                this["Settings_Dir"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SETTINGS")]
        public string SETTINGS {
            get {
                return ((string)(this["SETTINGS"]));
            }
            set {
                this["SETTINGS"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://updates.example/SwiftCleanse/Resources/")]
        public string HttpUpdateLocation {
            get {
                return ((string)(this["HttpUpdateLocation"]));
            }
            set {
                this["HttpUpdateLocation"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("dps_updates")]
        public string DPS_Dir {
            get {
                return ((string)(this["DPS_Dir"]));
            }
            set {
                this["DPS_Dir"] = value;
            }
        }
    }
}
