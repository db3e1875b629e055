/*
 * Wraps a TurboActivate instance for node-locked activation. One genuine check (ForceRecheck then
 * IsGenuine) runs on first use of IsActivated, IsGenuine, NotGenuine or IsRevoked, and its result
 * is cached in _result; Reverify replaces that result with a fresh recheck. InternetError keeps
 * its own separate cached recheck. Permissions are read from feature values only when the product
 * is activated, and are then cached. Activation by key or response file, deactivation and the
 * request files are passed straight to TurboActivate.
 */
using System;
using wyDay.TurboActivate;
using SydaVan.Engine.Cleanse.Params;

namespace SydaVan.SwiftCleanse.License
{
    public class cysalinLicenseActivate
    {
        private CleansePermissions _permissions = null;

        // cached
        private TurboActivate _ta;
        private bool _isActivated = false;

        private bool _utilityCheckedTaLicense = false;
        private bool _ta1InternetError = false;
        private bool _internetErrorCached = false;
        private bool _activatedOffline;
        /// <summary>
        /// These two constants are passed as the first two arguments to both IsGenuine and
        /// GenuineDays.
        /// </summary>
        private const uint _acitvationDateFlags = 0u;
        private const uint _expirationDateFlags = 7u;

        /// <summary>
        /// Filled by reference on each GraceDaysLeft read.
        /// </summary>
        private bool _InternetErrorGraceDaysLeft;
        private IsGenuineResult _result;

        /// <param name="versionGuid">The guid for this version of the TurboActivate product. Used by the TurboActivate.dat file and for the server.
        /// Get this from the “Dev. Go to the Builds tab, select a version and view its GUID.” on LimeLM</param>
        public cysalinLicenseActivate(string versionGuid, bool activatedOffline, ProxySettings proxySetting)
        {
            // re: this wraps wyDay.TurboActivate and forwards stuff.

            _activatedOffline = activatedOffline;

            _ta = new TurboActivate(versionGuid, null);
            // A null proxy leaves the proxy unchanged.
            this.SetProxy(proxySetting);
        }

        public CleansePermissions Permissions
        {
            get
            {
                if (_permissions != null) return _permissions;

                if (_permissions == null)
                {
                    // Nothing is cached while not activated, so a later read checks again; a null
                    // from GetLicensePermissions is also retried.
                    if (_ta.IsActivated())
                    {
                        _permissions = GetLicensePermissions();
                        return _permissions;
                    }
                }
                return null;
            }
            set => _permissions = value;
        }

        public bool IsActivated
        {
            get
            {
                // After the first check this recomputes from the cached _result only, so it
                // reflects a Reverify but not a new server state.
                CheckIfActivated();
                return _isActivated;
            }
        }

        public bool IsGenuine
        {
            get
            {
                UtilityCheckLicense();
                // An internet error and a features-changed result both count as genuine here.
                if (_result == IsGenuineResult.InternetError || _result == IsGenuineResult.GenuineFeaturesChanged || _result == IsGenuineResult.Genuine)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// The library's day count is cast to int.
        /// </summary>
        public int GraceDaysLeft => (int)_ta.GenuineDays(_acitvationDateFlags, _expirationDateFlags, ref _InternetErrorGraceDaysLeft);

        public bool NotGenuine
        {
            get
            {
                UtilityCheckLicense();
                return _result == IsGenuineResult.NotGenuine;
            }
        }

        private void UtilityCheckLicense()
        {
            if (!_utilityCheckedTaLicense)
            {
                _ta.ForceRecheck();
                _result = _ta.IsGenuine(_acitvationDateFlags, _expirationDateFlags, true, false);
                // The flag is set only after IsGenuine returns, so an exception makes the next
                // caller try again.
                _utilityCheckedTaLicense = true;
            }
        }

        public bool IsRevoked
        {
            get
            {
                UtilityCheckLicense();
                return _result == IsGenuineResult.Revoked;
            }
        }

        // until the next ForceRecheck(), this will return the same result
        public bool InternetError
        {
            get
            {
                if (!_internetErrorCached)
                {
                    // Independent of _result: this recheck does not update the result that
                    // IsGenuine and IsRevoked read.
                    IsGenuineResult result = _ta.ForceRecheck();
                    _ta1InternetError = result == IsGenuineResult.InternetError;
                    _internetErrorCached = true;
                }

                return _ta1InternetError;
            }
        }

        public bool CheckAndSavePKey(string productKey)
        {
            // Uses the TA_SYSTEM flag.
            return _ta.CheckAndSavePKey(productKey, TA_Flags.TA_SYSTEM);
        }

        /// <summary>
        ///     Activates this product with the given product key.
        /// </summary>
        /// <param name="productKey">The product key to use when activating.</param>
        public void ActivateKey(string productKey)
        {
            _ta.ActivateKey(productKey);
        }

        public void ActivationRequestToFile(string filename, string extraData)
        {
            _ta.ActivationRequestToFile(filename, extraData);
        }

        public void DeactivationRequestToFile(string filename)
        {
            _ta.DeactivationRequestToFile(filename, false);
        }

        /// <summary>
        ///     Activates this product with an activation response file.  Can also be used with v1/v2 response files.
        /// </summary>
        /// <param name="filename">The full pathname to the response file.</param>
        public void ActivateFromFile(string filename)
        {
            _ta.ActivateFromFile(filename);
        }

        public void Deactivate()
        {
            _ta.Deactivate(true);
            // Resets only the cached flag; _result and _permissions are untouched here.
            _isActivated = false;
        }

        /// <summary>
        ///     The method forces a recheck of whether you're genuine or not, and returns the up-to-date result.
        /// </summary>
        /// <returns>Returns an up-to-date result based on whether you're genuine or not.</returns>
        public IsGenuineResult DoCheck()
        {
            // The result is returned but not stored in _result.
            return _ta.ForceRecheck();
        }

        public void CheckIfActivated()
        {
            _isActivated = false;
            try
            {
                UtilityCheckLicense();
                // The same three results as IsGenuine count as activated.
                _isActivated = _result == IsGenuineResult.Genuine || _result == IsGenuineResult.GenuineFeaturesChanged ||
                               _result == IsGenuineResult.InternetError;
            }
            catch (Exception ex)
            {
                _isActivated = false;
                // Any failure is rethrown as an ApplicationError CleanseException that carries the
                // reported text.
                throw new CleanseException(CleanseErrorType.ApplicationError + " " + ex.ReportException());
            }
        }

        public bool IsFeatureLicensed(string feature)
        {
            try
            {
                // Only an exact "yes" counts, unlike the float client's "True"; a lookup that
                // throws gives false.
                return _ta.GetFeatureValue(feature) == "yes";
            }
            catch
            {
                return false;
            }
        }

        private CleansePermissions GetLicensePermissions()
        {
            CleansePermissions permissions = new CleansePermissions();
            try
            {
                // Feature names come from resources, except Partner, which is a literal.
                permissions.ProductKey = _ta.GetPKey();
                permissions.Company = _ta.GetFeatureValue(Resources.CysalinCompany, "");
                // An empty or unparsable Expires value throws, and the catch returns null.
                permissions.Expires = DateTime.Parse(_ta.GetFeatureValue(Resources.CysalinExpires, ""));
                permissions.Licensed = IsFeatureLicensed(Resources.CysalinLicensed);
                permissions.SuperUser = IsFeatureLicensed(Resources.CysalinSuperUser);
                permissions.ProductionClientID = _ta.GetFeatureValue(Resources.CysalinProductionClientID, "");
                permissions.ProductionSecret = _ta.GetFeatureValue(Resources.CysalinProductionSecret, "");
                permissions.UatClientID = _ta.GetFeatureValue(Resources.CysalinUatClientID, "");
                permissions.UatSecret = _ta.GetFeatureValue(Resources.CysalinUatSecret, "");
                permissions.DevClientID = _ta.GetFeatureValue(Resources.CysalinDevClientID, "");
                permissions.DevSecret = _ta.GetFeatureValue(Resources.CysalinDevSecret, "");
                permissions.Partner = _ta.GetFeatureValue("Partner", "").ToPartner();
            }
            catch (Exception ex)
            {
                ex.ReportException();
                return null;
            }

            return permissions;
        }

        public bool Reverify()
        {
            bool result = false;

            try
            {
                // Updates the shared _result, so NotGenuine, IsRevoked and IsGenuine see the fresh
                // answer.
                _result = _ta.ForceRecheck();
                switch (_result)
                {
                    case IsGenuineResult.Genuine:
                    case IsGenuineResult.GenuineFeaturesChanged:
                        result = true;
                        break;
                    // Here an internet error counts as a failure, although IsGenuine treats the
                    // same result as genuine.
                    case IsGenuineResult.InternetError:
                    case IsGenuineResult.NotGenuine:
                    case IsGenuineResult.Revoked:
                        result = false;
                        break;
                    default:
                        result = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including ones thrown by ForceRecheck, becomes a
                // LicenseAccessError.
                throw new CleanseException(CleanseErrorType.LicenseAccessError + @" " + ex.ReportException());
            }

            return result;
        }

        public void SetProxy(ProxySettings proxy)
        {
            if (proxy == null) return;
            // The setting is static and process-wide; an empty ProxyServer clears it by passing
            // null, otherwise ProxyUrl is used.
            TurboActivate.SetProxy(string.IsNullOrEmpty(proxy.ProxyServer) ? null : proxy.ProxyUrl);
        }
    }
}
