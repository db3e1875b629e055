namespace SydaVan.RuntimeParams {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Messages {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Messages() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SydaVan.RuntimeParams.Messages", typeof(Messages).Assembly);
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
        ///   Looks up a localized string similar to &lt;&lt;.
        /// </summary>
        public static string AddAllLeftarrow {
            get {
                return ResourceManager.GetString("AddAllLeftarrow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &gt;&gt;.
        /// </summary>
        public static string AddAllRightarrow {
            get {
                return ResourceManager.GetString("AddAllRightarrow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &gt;.
        /// </summary>
        public static string Assign {
            get {
                return ResourceManager.GetString("Assign", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Available fields.
        /// </summary>
        public static string AvailableOutputFieldListHeading {
            get {
                return ResourceManager.GetString("AvailableOutputFieldListHeading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to _upButton.Image.
        /// </summary>
        public static string BackToItemId {
            get {
                return ResourceManager.GetString("BackToItemId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Comment.
        /// </summary>
        public static string CommentTitle {
            get {
                return ResourceManager.GetString("CommentTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose the fields to write to the output file, and their order..
        /// </summary>
        public static string DescriptionFieldOutput {
            get {
                return ResourceManager.GetString("DescriptionFieldOutput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to _downButton.Image.
        /// </summary>
        public static string downId {
            get {
                return ResourceManager.GetString("downId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output fields.
        /// </summary>
        public static string HelpBooks {
            get {
                return ResourceManager.GetString("HelpBooks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output fields: order.
        /// </summary>
        public static string HelpUserControlSelectOutputFields2 {
            get {
                return ResourceManager.GetString("HelpUserControlSelectOutputFields2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output fields: selection.
        /// </summary>
        public static string HelpUserControlSelectOutputFields3All {
            get {
                return ResourceManager.GetString("HelpUserControlSelectOutputFields3All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Include all input fields.
        /// </summary>
        public static string inheritAllFields {
            get {
                return ResourceManager.GetString("inheritAllFields", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to _topButton.Image.
        /// </summary>
        public static string itemtobackid {
            get {
                return ResourceManager.GetString("itemtobackid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select one field to move..
        /// </summary>
        public static string SelectOneForPrecedenceChange {
            get {
                return ResourceManager.GetString("SelectOneForPrecedenceChange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source field names.
        /// </summary>
        public static string Source {
            get {
                return ResourceManager.GetString("Source", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source:.
        /// </summary>
        public static string SourceFieldToken26 {
            get {
                return ResourceManager.GetString("SourceFieldToken26", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output fields.
        /// </summary>
        public static string SuppressOutputFieldListHeading {
            get {
                return ResourceManager.GetString("SuppressOutputFieldListHeading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field.
        /// </summary>
        public static string SuppressOutputFieldTitle {
            get {
                return ResourceManager.GetString("SuppressOutputFieldTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SwiftAddress.
        /// </summary>
        public static string SwiftAddress {
            get {
                return ResourceManager.GetString("SwiftAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SwiftAddress4.
        /// </summary>
        public static string SwiftAddress4 {
            get {
                return ResourceManager.GetString("SwiftAddress4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to System field names.
        /// </summary>
        public static string System {
            get {
                return ResourceManager.GetString("System", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;.
        /// </summary>
        public static string Unassign {
            get {
                return ResourceManager.GetString("Unassign", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to _bottomButton.Image.
        /// </summary>
        public static string upId {
            get {
                return ResourceManager.GetString("upId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length.
        /// </summary>
        public static string X9100PrecisionValue {
            get {
                return ResourceManager.GetString("X9100PrecisionValue", resourceCulture);
            }
        }
    }
}
