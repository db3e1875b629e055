/*
 * Puts the two licensing modes behind one object: floating licenses through CysalinFloat, which
 * leases from a TurboFloat server, and per-machine activation through cysalinLicenseActivate,
 * which wraps TurboActivate. _isFloating decides which back end each property consults. In
 * floating mode the status properties answer success without contacting anything. The floating
 * wrapper is created lazily by createLimeLm on the first use of TurboFloat, Permissions or
 * GetLease. The activation wrapper is built in the constructor and re-created in Permissions if it
 * is missing.
 */
using System.Xml.XPath;
using System.ComponentModel;

using System.Web;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using SydaVan.Engine.Cleanse.Params;
using wyDay.TurboActivate;

namespace SydaVan.SwiftCleanse.License
{
    public class CleanseLimeLmLicense
    {
        private CysalinFloat _floating;
        private cysalinLicenseActivate _activation;
        /// <summary>
        /// Every status property branches on this flag first, so in floating mode _activation is
        /// never touched.
        /// </summary>
        private bool _isFloating;
        private bool _failedToGetLease;
        /// <summary>
        /// When set, IsGenuine and InternetError report success without asking TurboActivate.
        /// </summary>
        private bool _activatedOffline;
        private bool testMode = false;
        
        public cysalinLicenseActivate Activation
        {
            get { return _activation; }
        }
        public bool IsFloating
        {
            get { return _isFloating; }
            set { _isFloating = value; }
        }
        public bool FailedToGetLease
        {
            get { return _failedToGetLease; }
            set { _failedToGetLease = value; }
        }
        /// <summary>
        /// Always false in floating mode. Otherwise it delegates to a genuine check that
        /// cysalinLicenseActivate runs once and then caches.
        /// </summary>
        public bool IsActivated
        {
            get { return (!_isFloating && _activation.IsActivated); }

        }
        /// <summary>
        /// Returns false only for a non-floating, activated, online license whose genuine check
        /// fails. Floating, offline-activated and not-activated cases all return true.
        /// </summary>
        public bool IsGenuine
        {
            get
            {
                if (_isFloating)
                    return true;
                if (IsActivated)
                {
                    if (_activatedOffline)
                        return true;
                    else
                        return _activation.IsGenuine;
                }
                else
                    return true;
            }
            
        }
        public bool NotGenuine
        {
            get
            {
                if (_isFloating)
                    return false;

                return _activation.NotGenuine;
            }
        }
        /// <summary>
        /// A trial build is named with the trial prefix, which frmActivate takes off the name it
        /// shows.
        /// </summary>
        public bool IsTrial
        {
            get { return Application.ProductName.StartsWith(SydaVan.Engine.Cleanse.Common.CleanseConstants.TRIAL_LICENSE_PREFIX); }
        }
        /// <summary>
        /// Floating mode has nothing to reverify and reports success. Otherwise a fresh check
        /// replaces the cached genuine result.
        /// </summary>
        public bool RetryVerification()
        {
            if (IsFloating)
                return true;
            return _activation.Reverify();
        }
        public bool InternetError
        {
            get
            {
                if (_isFloating)
                    return false;
                else
                    if (_activatedOffline) 
                    return false;
                else
                    return _activation.InternetError;
            }
        }
        public bool IsRevoked
        {
            get
            {
                if (_isFloating)
                    return false;
                 return _activation.IsRevoked;
            }
        }
        /// <summary>
        /// Creates the floating wrapper on demand from _datPath, which only the four-argument
        /// constructor sets.
        /// </summary>
        public wyDay.TF.TurboFloat TurboFloat
        {
            get
            {
                createLimeLm(_datPath);
                return _floating.TurboFloat;
            }
        }
        public void CleanUpFloat()
        {
            // Static library call, so it acts on the TurboFloat library as a whole rather than on
            // this instance's client.
            wyDay.TF.TurboFloat.Cleanup();
        }
        public void SetProxy(ProxySettings proxySetting)
        {
            _activation.SetProxy(proxySetting);
        }

        string _datPath;
        /// <summary>
        /// Builds only the back end that matches isFloating. The GUID string here differs from the
        /// one used by the two-argument constructor and the lazy creators.
        /// </summary>
        public CleanseLimeLmLicense(bool isFloating, bool activatedOffline, ProxySettings proxySetting, string datPath)
        {
            _datPath = datPath;
            _activatedOffline = activatedOffline;
            _isFloating = isFloating;
            _proxySetting = proxySetting;
            if (_isFloating)
                _floating = new CysalinFloat("YOUR_LIMELM_VERSION_GUID_1", _datPath);
            else
                _activation = new cysalinLicenseActivate("YOUR_LIMELM_VERSION_GUID_1", activatedOffline, proxySetting);
        }
        /// <summary>
        /// _datPath and _activatedOffline keep their defaults, null and false.
        /// </summary>
        public CleanseLimeLmLicense(bool isFloating, ProxySettings proxySetting)
        {

            _isFloating = isFloating;
            _proxySetting = proxySetting;
            if (_isFloating)
                _floating = new CysalinFloat("YOUR_LIMELM_VERSION_GUID_2", _datPath);
            else
                _activation = new cysalinLicenseActivate("YOUR_LIMELM_VERSION_GUID_2", _activatedOffline, proxySetting);  
        }
        private const string SIGNING_KEY = "YOUR_SIGNING_KEY";
        ProxySettings _proxySetting;
        /// <summary>
        /// While testMode is set, Permissions returns a new empty CleansePermissions on every read
        /// and bypasses both back ends.
        /// </summary>
        CleansePermissions testModePermissions
        {
            get
            {
                return new CleansePermissions();
            }
        }
        
        /// <summary>
        /// Each back end caches what it builds. The first read in floating mode requests a lease,
        /// and the first read in activation mode queries TurboActivate. Null comes back when the
        /// back end fails or, in activation mode, when the machine is not activated.
        /// </summary>
        public CleansePermissions Permissions
        { 
            get{
                if (testMode)
                {
                    return testModePermissions;
                }
                if (_isFloating)
                {
                    createLimeLm(_datPath);
                    return _floating.Permissions;
                }
                else
                {
                    createNonFloatingLimeLm();
                    return _activation.Permissions;
                }
            }
            // Overwrites the back end's cache. Deactivate stores null here so that the next read
            // builds the permissions again.
            set
            {
                if (_isFloating)
                {
                    createLimeLm(_datPath);
                    _floating.Permissions = value;
                }
                else
                {
                    createNonFloatingLimeLm();
                    _activation.Permissions = value;
                }
            }
        }
       
        /// <summary>
        /// datPath is used only when the floating wrapper does not exist yet; an existing wrapper
        /// keeps its path. Does nothing in activation mode.
        /// </summary>
        public void GetLease(string datPath)
        { 
            if (_isFloating)
            {
                createLimeLm(datPath); 
                if (!_floating.TurboFloat.HasLease())
                    _floating.GetLease(); 
            }
        }
        public void DropLease()
        {
            if (!_isFloating) return;
            // The null check is needed because _floating is created only on demand.
            // CysalinFloat.DropLease also runs TurboFloat.Cleanup.
            if (_floating != null)
                if (_floating.TurboFloat.HasLease())
                    _floating.DropLease();
        }
        public void Deactivate()
        {
            if (_isFloating) return;
            _activation.Deactivate();
            // Clearing the cache means a later read rebuilds the permissions only if TurboActivate
            // still reports the machine as activated.
            _activation.Permissions = null;
        }
        void createLimeLm(string datPath)
        {
            if (_floating == null)
                _floating = new CysalinFloat("YOUR_LIMELM_VERSION_GUID_2", datPath);
        }
        void createNonFloatingLimeLm()
        {
            if (_activation == null)
                _activation = new cysalinLicenseActivate("YOUR_LIMELM_VERSION_GUID_2", _activatedOffline, _proxySetting);
        }
    }
}
