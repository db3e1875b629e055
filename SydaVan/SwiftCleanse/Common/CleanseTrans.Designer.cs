namespace SydaVan.SwiftCleanse.Common {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class CleanseTrans {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal CleanseTrans() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SydaVan.SwiftCleanse.Common.CleanseTrans", typeof(CleanseTrans).Assembly);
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
        ///   Looks up a localized string similar to This activation file was made on a different computer. Continue?.
        /// </summary>
        internal static string feActivPromptDiffPC {
            get {
                return ResourceManager.GetString("feActivPromptDiffPC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  - Activate.
        /// </summary>
        internal static string feActivationLicensingActivate {
            get {
                return ResourceManager.GetString("feActivationLicensingActivate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The product has been activated..
        /// </summary>
        internal static string feActivationLicensingActivated {
            get {
                return ResourceManager.GetString("feActivationLicensingActivated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  activated successfully..
        /// </summary>
        internal static string feActivationLicensingActivatedSuccessfully {
            get {
                return ResourceManager.GetString("feActivationLicensingActivatedSuccessfully", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Activation failed..
        /// </summary>
        internal static string feActivationLicensingActivationFailed {
            get {
                return ResourceManager.GetString("feActivationLicensingActivationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The activation file is not valid: .
        /// </summary>
        internal static string feActivationLicensingActivationFileIsNotValid {
            get {
                return ResourceManager.GetString("feActivationLicensingActivationFileIsNotValid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All permissions allowed..
        /// </summary>
        internal static string feActivationLicensingAllPermissionsAllowed {
            get {
                return ResourceManager.GetString("feActivationLicensingAllPermissionsAllowed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An application error occurred. .
        /// </summary>
        internal static string feActivationLicensingApplictionError {
            get {
                return ResourceManager.GetString("feActivationLicensingApplictionError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Command-line access only..
        /// </summary>
        internal static string feActivationLicensingCmdAccessOnly {
            get {
                return ResourceManager.GetString("feActivationLicensingCmdAccessOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  configuration is corrupted..
        /// </summary>
        internal static string feActivationLicensingConfigurationWorrupted {
            get {
                return ResourceManager.GetString("feActivationLicensingConfigurationWorrupted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deactivate.
        /// </summary>
        internal static string feActivationLicensingDeactivate {
            get {
                return ResourceManager.GetString("feActivationLicensingDeactivate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deactivate the licence on this computer?.
        /// </summary>
        internal static string feActivationLicensingDeactivateMessage {
            get {
                return ResourceManager.GetString("feActivationLicensingDeactivateMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeactivationRequest_.
        /// </summary>
        internal static string feActivationLicensingDeactivateRequestFile {
            get {
                return ResourceManager.GetString("feActivationLicensingDeactivateRequestFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deactivated.
        /// </summary>
        internal static string feActivationLicensingDeactivated {
            get {
                return ResourceManager.GetString("feActivationLicensingDeactivated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deactivated successfully..
        /// </summary>
        internal static string feActivationLicensingDeactivatedSuccessfully {
            get {
                return ResourceManager.GetString("feActivationLicensingDeactivatedSuccessfully", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deactivation pending.
        /// </summary>
        internal static string feActivationLicensingDeactivationPending {
            get {
                return ResourceManager.GetString("feActivationLicensingDeactivationPending", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter a product key..
        /// </summary>
        internal static string feActivationLicensingEnterProductKey {
            get {
                return ResourceManager.GetString("feActivationLicensingEnterProductKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  has expired..
        /// </summary>
        internal static string feActivationLicensingExpired {
            get {
                return ResourceManager.GetString("feActivationLicensingExpired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The licence expired on {0}..
        /// </summary>
        internal static string feActivationLicensingExpiredOn {
            get {
                return ResourceManager.GetString("feActivationLicensingExpiredOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to activate from the response file: .
        /// </summary>
        internal static string feActivationLicensingFailedToActivateFromRequestFile {
            get {
                return ResourceManager.GetString("feActivationLicensingFailedToActivateFromRequestFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to create the request file: .
        /// </summary>
        internal static string feActivationLicensingFailedToCreateRequestFile {
            get {
                return ResourceManager.GetString("feActivationLicensingFailedToCreateRequestFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The licence has been reset..
        /// </summary>
        internal static string feActivationLicensingHaveBeenReset {
            get {
                return ResourceManager.GetString("feActivationLicensingHaveBeenReset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The licence server could not be reached. {0} days of grace are left..
        /// </summary>
        internal static string feActivationLicensingInternalError {
            get {
                return ResourceManager.GetString("feActivationLicensingInternalError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Licensed until {0}: {1} days left..
        /// </summary>
        internal static string feActivationLicensingLicenseDaysUntilExpiry {
            get {
                return ResourceManager.GetString("feActivationLicensingLicenseDaysUntilExpiry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The licence could not be checked. {0} days of grace are left..
        /// </summary>
        internal static string feActivationLicensingMinimumTimeBetweenSubsequentChecks {
            get {
                return ResourceManager.GetString("feActivationLicensingMinimumTimeBetweenSubsequentChecks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A network error occurred..
        /// </summary>
        internal static string feActivationLicensingNetworkError {
            get {
                return ResourceManager.GetString("feActivationLicensingNetworkError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The licence.
        /// </summary>
        internal static string feActivationLicensingNewActivation {
            get {
                return ResourceManager.GetString("feActivationLicensingNewActivation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No command-line access..
        /// </summary>
        internal static string feActivationLicensingNoCmdAccess {
            get {
                return ResourceManager.GetString("feActivationLicensingNoCmdAccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        internal static string feActivationLicensingNone {
            get {
                return ResourceManager.GetString("feActivationLicensingNone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The product is not activated..
        /// </summary>
        internal static string feActivationLicensingNotActivated {
            get {
                return ResourceManager.GetString("feActivationLicensingNotActivated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The licence is not genuine..
        /// </summary>
        internal static string feActivationLicensingNotGenuine {
            get {
                return ResourceManager.GetString("feActivationLicensingNotGenuine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offline deactivation request.
        /// </summary>
        internal static string feActivationLicensingOfflineDeactivationRequest {
            get {
                return ResourceManager.GetString("feActivationLicensingOfflineDeactivationRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open.
        /// </summary>
        internal static string feActivationLicensingOpen {
            get {
                return ResourceManager.GetString("feActivationLicensingOpen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The product key has been used the maximum number of times. .
        /// </summary>
        internal static string feActivationLicensingProductKeyMaxiumum {
            get {
                return ResourceManager.GetString("feActivationLicensingProductKeyMaxiumum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The product key has been revoked..
        /// </summary>
        internal static string feActivationLicensingPrudctKeyRevoked {
            get {
                return ResourceManager.GetString("feActivationLicensingPrudctKeyRevoked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reporting only..
        /// </summary>
        internal static string feActivationLicensingReportingOnly {
            get {
                return ResourceManager.GetString("feActivationLicensingReportingOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restart the application.
        /// </summary>
        internal static string feActivationLicensingRestartApplication {
            get {
                return ResourceManager.GetString("feActivationLicensingRestartApplication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The licence has been revoked..
        /// </summary>
        internal static string feActivationLicensingRevoked {
            get {
                return ResourceManager.GetString("feActivationLicensingRevoked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ActivationRequest_.
        /// </summary>
        internal static string feActivationLicensingTempFile {
            get {
                return ResourceManager.GetString("feActivationLicensingTempFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The trial licence.
        /// </summary>
        internal static string feActivationLicensingTrialActivation {
            get {
                return ResourceManager.GetString("feActivationLicensingTrialActivation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The licence expires in .
        /// </summary>
        internal static string feActivationLicensingTrialExpiresInYear {
            get {
                return ResourceManager.GetString("feActivationLicensingTrialExpiresInYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The licence expired in {0}: {1} days of grace are left..
        /// </summary>
        internal static string feActivationLicensingTrialExpiresInYearPlusDays {
            get {
                return ResourceManager.GetString("feActivationLicensingTrialExpiresInYearPlusDays", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to reach the licence server. Activate offline instead?.
        /// </summary>
        internal static string feActivationLicensingUnableToLogin {
            get {
                return ResourceManager.GetString("feActivationLicensingUnableToLogin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update.
        /// </summary>
        internal static string feActivationLicensingUpdate {
            get {
                return ResourceManager.GetString("feActivationLicensingUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The activation was not successful: .
        /// </summary>
        internal static string feActivationLicensingWasNotSuccessfull {
            get {
                return ResourceManager.GetString("feActivationLicensingWasNotSuccessfull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The activation was successful..
        /// </summary>
        internal static string feActivationLicensingWasSuccessfull {
            get {
                return ResourceManager.GetString("feActivationLicensingWasSuccessfull", resourceCulture);
            }
        }
    }
}
