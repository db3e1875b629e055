/*
 * Wraps TurboActivate for machine-bound activation. The constructor sets the proxy. The genuine
 * check runs once and its result is cached for IsActivated, IsGenuine, NotGenuine and IsRevoked.
 * CleansePermissions are built from the activated license's features. Reverify overwrites the
 * cached result with a fresh check, while InternetError keeps its own one-time check. Activation
 * and deactivation, online or through request files, pass straight through to TurboActivate.
 */
using System;
using System.Xml.XPath;

using System.Windows.Forms;
using wyDay.TurboActivate;
using SydaVan.Engine.Cleanse.Params;
using SydaVan.BasicApi;

namespace SydaVan.SwiftCleanse.License
{
    public class cysalinLicenseActivate
    {
        private CleansePermissions _permissions;
        private TurboActivate turboActivate;
        private bool _isActivated;
        /// <summary>
        /// Makes verifyActivation query TurboActivate only once per instance. Nothing here resets
        /// it.
        /// </summary>
        private bool _verified;
        private bool _internetError;
        /// <summary>
        /// Once-only flag for InternetError, kept apart from _verified.
        /// </summary>
        private bool _verificationError;
        private bool _activatedOffline;
        const uint VERSION_FLAGS = 0;
        const uint MAJOR_MATCH_VERSION_FLAGS = 7;
        private bool _trialError;
        private IsGenuineResult _genuineResult;
        public cysalinLicenseActivate(string versionGuid, bool activatedOffline, ProxySettings proxySetting)
        {
            _activatedOffline = activatedOffline;
            this.turboActivate = new TurboActivate(versionGuid);
            SetProxy(proxySetting);
        }
        /// <summary>
        /// Builds and caches permissions only when TurboActivate reports the machine as activated.
        /// Otherwise it returns null without caching, so a read after activation can still succeed.
        /// </summary>
        public CleansePermissions Permissions
        {
            get
            {
                if (_permissions != null) return _permissions;
                
                if (_permissions == null)
                {
                    if (turboActivate.IsActivated())
                    {
                        _permissions = getPermissions();
                        return _permissions;
                    } 
                }
                 
                return null;
            }
            set
            {
                _permissions = value;
            }
        }
        /// <summary>
        /// Counts InternetError as activated, so a machine that is offline at the first check still
        /// reads as activated. Can throw; see CheckIfActivated.
        /// </summary>
        public bool IsActivated
        {
            get
            {
                CheckIfActivated();
                return _isActivated;
            }

        }
        
        /// <summary>
        /// Accepts the same three results as IsActivated; NotGenuine, Revoked and all others give
        /// false.
        /// </summary>
        public bool IsGenuine
        {
            get
            {
                verifyActivation();
                if (_genuineResult == IsGenuineResult.InternetError || _genuineResult == IsGenuineResult.Genuine)
                    return true;
                if (_genuineResult == IsGenuineResult.GenuineFeaturesChanged)
                    return true;
                return false;
            }
        }

        public int GraceDaysLeft
        {
            get
            {
                // _trialError is passed by reference and updated by the library call. The day
                // count is cast to int.
                return (int)turboActivate.GenuineDays(VERSION_FLAGS, MAJOR_MATCH_VERSION_FLAGS, ref _trialError);
            }
        }
        public bool NotGenuine
        {
            get
            {
                verifyActivation();
                return (_genuineResult == IsGenuineResult.NotGenuine);
            }
        }

        /// <summary>
        /// On the first call from any property, the parameterized check result is stored in
        /// _genuineResult. Later calls reuse it until Reverify overwrites it.
        /// </summary>
        void verifyActivation()
        {
            if (!_verified)
            {
                var result = turboActivate.IsGenuine();
                _genuineResult = turboActivate.IsGenuine(VERSION_FLAGS, MAJOR_MATCH_VERSION_FLAGS, true, false);
                 
                _verified = true;
             }
        }
        public bool IsRevoked
        {
            get
            {
                verifyActivation();
                return (_genuineResult == IsGenuineResult.Revoked);
            }
        }
        /// <summary>
        /// Runs its own plain IsGenuine check once and caches it, so it can differ from
        /// _genuineResult.
        /// </summary>
        public bool InternetError
        {
            get
            {
                if (!_verificationError)
                {
                    IsGenuineResult genuineResult = turboActivate.IsGenuine();
                    _internetError = (genuineResult == IsGenuineResult.InternetError);
                    _verificationError = true;
                }
                return _internetError;
            }
        }
        public bool CheckAndSavePKey(string productKey)
        {
            return turboActivate.CheckAndSavePKey(productKey, TA_Flags.TA_SYSTEM);
        }
        public void ActivateKey(string productKey)
        {
            this.turboActivate.Activate(productKey);
        }

        public void ActivationRequestToFile(string filename, string extraData)
        {
            this.turboActivate.ActivationRequestToFile(filename, extraData);
        }

        public void DeactivationRequestToFile(string filename)
        {
            this.turboActivate.DeactivationRequestToFile(filename, false);
        }

        public void ActivateFromFile(string filename)
        {
            this.turboActivate.ActivateFromFile(filename);
        }
        public void Deactivate()
        {
            this.turboActivate.Deactivate(true);
            // Only _isActivated is cleared. The next IsActivated read recomputes the flag from the
            // cached _genuineResult.
            _isActivated = false;
        }
        public IsGenuineResult DoCheck()
        {
           return  this.turboActivate.IsGenuine();
        }
       
        /// <summary>
        /// Any exception from the check is wrapped in a new one with a connection message, so
        /// callers of IsActivated must be ready for it.
        /// </summary>
        public void CheckIfActivated()
        {
            _isActivated = false;
            try
            {
                verifyActivation();
                _isActivated = ((_genuineResult == IsGenuineResult.Genuine) || (_genuineResult == IsGenuineResult.GenuineFeaturesChanged) || (_genuineResult == IsGenuineResult.InternetError));


            }
            catch (Exception ex)
            {
                _isActivated = false;
                 
                throw new Exception("This program was unable to connect to the licensing system\r\n  " + ErrorHandler.ProcessError(ex));
            }
 
        }
        public bool IsFeatureLicensed(string feature)
        {
            // Only the exact value yes counts, and any exception while reading the feature yields
            // false.
            try
            {
                return turboActivate.GetFeatureValue(feature) == "yes" ? true : false;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        /// <summary>
        /// Fills a new object, which the Permissions getter then caches. Any exception is passed to
        /// ErrorHandler and gives null.
        /// </summary>
        private CleansePermissions getPermissions()
        {
            CleansePermissions _permissions = new CleansePermissions();
            try
            {
                _permissions.ProductKey = turboActivate.GetPKey();
                _permissions.Company = turboActivate.GetFeatureValue("company", "");
                _permissions.Expires = DateTimeConverter.ConvertFromXmlDateTime(turboActivate.GetFeatureValue("expires", ""));
                _permissions.Cmd = IsFeatureLicensed("cmd");
                _permissions.SuperUser = IsFeatureLicensed("super_user");
                _permissions.ProductionClientID = turboActivate.GetFeatureValue("production_clientid", "");
                _permissions.ProductionSecret = turboActivate.GetFeatureValue("production_secret", "");
                _permissions.UatClientID = turboActivate.GetFeatureValue("uat_clientid", "");
                _permissions.UatSecret = turboActivate.GetFeatureValue("uat_secret", "");
                _permissions.DevClientID = turboActivate.GetFeatureValue("dev_clientid", "");
                _permissions.DevSecret = turboActivate.GetFeatureValue("dev_secret", "");
                _permissions.Partner = PartnerResolver.GetPartner(turboActivate.GetFeatureValue("Partner", ""));
                 
            }
            catch (Exception ex)
            {
                ErrorHandler.ProcessError(ex);
                return null;
            }

            return _permissions;
        }
        /// <summary>
        /// Uses the plain IsGenuine call and overwrites the cached result that IsRevoked,
        /// NotGenuine and the others read. Only Genuine and GenuineFeaturesChanged count as
        /// success, whereas IsGenuine also accepts InternetError.
        /// </summary>
        public bool Reverify()
        {
            bool success = false;
            try
            {
                  
                this._genuineResult = turboActivate.IsGenuine();
                switch (this._genuineResult)
                {
                    case IsGenuineResult.Genuine:
                    case IsGenuineResult.GenuineFeaturesChanged:
                        
                        success = true;
                        break;
                    default:
                        break;

                }

            }
            catch (Exception ex)
            {
                throw new Exception("This program was unable to connect to the licensing system\r\n  " + ErrorHandler.ProcessError(ex));
            }
            return success;

        }

        /// <summary>
        /// A null settings object leaves the proxy unchanged, and an empty server clears the custom
        /// proxy by passing null. SetCustomProxy is called on the TurboActivate class, not this
        /// instance, so it applies to the whole process.
        /// </summary>
        public void SetProxy(ProxySettings proxy)
        {
            if (proxy == null)
            { 
                return;
            }
            TurboActivate.SetCustomProxy(proxy.Server.IsEmpty() ? null : proxy.LimeLm());

        }
    }

 
}
