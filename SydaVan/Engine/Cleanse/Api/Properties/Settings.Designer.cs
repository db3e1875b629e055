namespace SydaVan.Engine.Cleanse.Api.Properties {
    
    
    /// <summary>
    /// Addresses of the web suppression service and of its identity server, read from the
    /// applicationSettings section of the program's .config. The defaults are the addresses in
    /// HelperUri.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.4.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://ias.sydavan.net")]
        public string LiveSwiftService {
            get {
                return ((string)(this["LiveSwiftService"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://uat-ias.sydavan.net")]
        public string UatSwiftService {
            get {
                return ((string)(this["UatSwiftService"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://login.ias.sydavan.net")]
        public string LiveAuthenticationService {
            get {
                return ((string)(this["LiveAuthenticationService"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://uat-login.ias.sydavan.net")]
        public string UATAuthenticationService {
            get {
                return ((string)(this["UATAuthenticationService"]));
            }
        }
    }
}
