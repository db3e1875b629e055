/*
 * Wraps one of two licence back ends, a floating-lease client (CysalinFloat) or a node-locked
 * activation client (cysalinLicenseActivate), chosen by the isFloating flag at construction. The
 * status properties give fixed answers in floating mode and pass through to the activation client
 * otherwise; an offline activation also turns off the genuine and internet-error results.
 * Permissions and TurboFloat create whichever back end they need on first use through
 * LoadFloatLicense and LoadActivateLicense. GetLease and DropLease only act in floating mode,
 * while Deactivate only acts in activation mode.
 */
using SydaVan.Engine.Cleanse.Params;
using wyDay.TF;

namespace SydaVan.SwiftCleanse.License
{
    public class CleanseLimeLmLicense
    {
        private const string FloatingPassPhrase = @"YOUR_FLOATING_PASSPHRASE";
        private CysalinFloat _cysalinLicenceFloat;
        private cysalinLicenseActivate _cysalinLicenceActivate;
        private bool _isFloating;
        private bool _failedToGetLease;
        private bool _isOffline;
        private bool _activatedOffline;
        private ProxySettings _proxySetting;
        private string _datPath;
        public cysalinLicenseActivate Activation => _cysalinLicenceActivate;

        public bool IsFloating
        {
            get => _isFloating;
            set => _isFloating = value;
        }

        public bool FailedToGetLease
        {
            get => _failedToGetLease;
            set => _failedToGetLease = value;
        }

        /// <summary>
        /// False in floating mode whatever the lease state; otherwise the activation client runs
        /// its genuine check once and reuses that result.
        /// </summary>
        public bool IsActivated => (!_isFloating && _cysalinLicenceActivate.IsActivated);

        public bool IsGenuine
        {
            get
            {
                // Only a non-floating licence that was activated online is asked; floating and
                // offline-activated licences always report genuine.
                if (!_isFloating && IsActivated && _activatedOffline != true) return _cysalinLicenceActivate.IsGenuine;
                
                return true;
            }
        }

        public bool NotGenuine => (!_isFloating && _cysalinLicenceActivate.NotGenuine);

        public bool RetryVerification()
        {
            // Reverify runs only when IsGenuine is false, which means a non-floating,
            // online-activated licence that failed its check; it refreshes the cached result that
            // NotGenuine and IsRevoked read.
            return IsGenuine || _cysalinLicenceActivate.Reverify();
        }

        public bool InternetError
        {
            get
            {
                // Floating and offline-activated licences never report an internet error.
                return !_isFloating && _activatedOffline != true && _cysalinLicenceActivate.InternetError;
            }
        }

        public bool IsRevoked => (!_isFloating && _cysalinLicenceActivate.IsRevoked);

        public wyDay.TF.TurboFloat TurboFloat
        {
            get
            {
                // Creates the float client on demand from the stored dat path, even when this
                // instance was built for activation mode.
                LoadFloatLicense(_datPath);
                return _cysalinLicenceFloat.TurboFloat;
            }
        }

        public void CleanUpFloat()
        {
            // Static call, independent of this instance's lease or mode.
            CysalinLicense.ReleaseFloatLocks();
        }

        public void SetProxy(ProxySettings proxySetting)
        {
            // Passes through to the activation client, which ignores a null proxy and otherwise
            // sets a process-wide proxy.
            _cysalinLicenceActivate.SetProxy(proxySetting);
        }

        public CleanseLimeLmLicense(bool isFloating, bool activatedOffline, ProxySettings proxySetting, string datPath)
        {
            _datPath = datPath;
            _activatedOffline = activatedOffline;
            
            _isFloating = isFloating;
            _proxySetting = proxySetting;

            // Only one back end is created here; the other stays null until a lazy loader needs
            // it.
            if (_isFloating)
                _cysalinLicenceFloat = new CysalinFloat(Constants.CysalinProductGuid, _datPath);
            else
                _cysalinLicenceActivate = new cysalinLicenseActivate(Constants.CysalinProductGuid, activatedOffline, proxySetting);
        }

        /// <summary>
        /// Uses Constants.TbsVersion rather than the product GUID and leaves _datPath and
        /// _activatedOffline at their defaults; the lazy loaders below still use
        /// CysalinProductGuid.
        /// </summary>
        public CleanseLimeLmLicense(bool isFloating, ProxySettings proxySetting)
        {
            _isFloating = isFloating;
            _proxySetting = proxySetting;

            if (_isFloating)
                _cysalinLicenceFloat = new CysalinFloat(Constants.TbsVersion, _datPath);
            else
                _cysalinLicenceActivate = new cysalinLicenseActivate(Constants.TbsVersion, _activatedOffline, proxySetting);
        }

        /// <summary>
        /// A fresh default instance on each read, so changes to it are not kept.
        /// </summary>
        private CleansePermissions DevPermissions => new CleansePermissions();

        public CleansePermissions Permissions
        {
            get
            {
                // When _isOffline is true, no licence client is created or contacted.
                if (_isOffline)
                    return DevPermissions;

                if(_isFloating)
                {
                    // The float client's first Permissions read takes a lease and reads features,
                    // and the result can be null if that fails.
                    LoadFloatLicense(_datPath);
                    return _cysalinLicenceFloat.Permissions;
                }
                else
                {
                    LoadActivateLicense();
                    // Null while the product is not activated.
                    return _cysalinLicenceActivate.Permissions;
                }
            }
            set
            {
                // Assigning null clears the back end's cache, so the next read fetches again.
                if (_isFloating)
                {
                    LoadFloatLicense(_datPath);
                    _cysalinLicenceFloat.Permissions = value;
                }
                else
                {
                    LoadActivateLicense();
                    _cysalinLicenceActivate.Permissions = value;
                }
            }
        }

        /// <summary>
        /// datPath is used only if no float client exists yet; an existing client keeps the path it
        /// was created with.
        /// </summary>
        public void GetLease(string datPath)
        {
            if (_isFloating)
            {
                LoadFloatLicense(datPath);
                // Skips a second lease request when one is already held.
                if (!_cysalinLicenceFloat.TurboFloat.HaveLease)
                {
                    _cysalinLicenceFloat.GetLease();
                }
            }
        }

        public void DropLease()
        {
            // No-op in activation mode or when no float client was ever created.
            if (_isFloating)
            {
                if (_cysalinLicenceFloat != null)
                {
                    // CysalinFloat.TurboFloat may be null after a failed construction, and this
                    // access would then throw.
                    if (_cysalinLicenceFloat.TurboFloat.HaveLease)
                    {
                        _cysalinLicenceFloat.DropLease();
                    }
                }
            }
        }

        public void Deactivate()
        {
            if (!_isFloating)
            {
                _cysalinLicenceActivate.Deactivate();

                // Clearing the cache makes the next Permissions read go back to the activation
                // client, which returns null while not activated.
                _cysalinLicenceActivate.Permissions = null;
            }
        }

        private void LoadFloatLicense(string datPath)
        {
            // Created once; later calls with a different path have no effect.
            if (_cysalinLicenceFloat == null)
                _cysalinLicenceFloat = new CysalinFloat(Constants.CysalinProductGuid, datPath);
        }

        private void LoadActivateLicense()
        {
            if (_cysalinLicenceActivate == null)
                _cysalinLicenceActivate = new cysalinLicenseActivate(Constants.CysalinProductGuid, _activatedOffline, _proxySetting);
        }
    }
}
