namespace SydaVan.Engine.Cleanse.Params {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Language {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Language() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SydaVan.Engine.Cleanse.Params.Language", typeof(Language).Assembly);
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
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not connect to the suppression service..
        /// </summary>
        internal static string PluginErrorCodeConnect {
            get {
                return ResourceManager.GetString("PluginErrorCodeConnect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The chunks came back out of sequence..
        /// </summary>
        internal static string PostSequenceFailed {
            get {
                return ResourceManager.GetString("PostSequenceFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Retrieving the suppression results..
        /// </summary>
        internal static string PreviousSuppression {
            get {
                return ResourceManager.GetString("PreviousSuppression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Process state: {0}.
        /// </summary>
        internal static string ProcessState {
            get {
                return ResourceManager.GetString("ProcessState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The results did not match the records sent..
        /// </summary>
        internal static string WrongPostSequence {
            get {
                return ResourceManager.GetString("WrongPostSequence", resourceCulture);
            }
        }
    }
}
