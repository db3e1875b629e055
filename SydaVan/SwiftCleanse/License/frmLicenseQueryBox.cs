using System; 
using System.Xml.XPath;
 

using System.ComponentModel;

using System.Windows.Forms;

using SydaVan.SwiftCleanse.UpdateHelper;
using SydaVan.Engine.Cleanse.Params;

namespace SydaVan.SwiftCleanse.License
{
    public partial class frmLicenseQueryBox : Form
    {
 
        /// <summary>
        /// Replaced by the license object the child form hands back, so LimeLMLicense returns the
        /// final object after the dialog closes.
        /// </summary>
        CleanseLimeLmLicense _cleanseLimeLmLicense;
        /// <summary>
        /// Kept between calls; it changes only when a child form supplies a status.
        /// </summary>
        LicenseStatus _floatLicenseStatus;
        CleanseSystemSettings _cleanseLimeLmSystemSettings;
        string _titleBar;
        LicenceTypeCallback _licenceTypeCallback;

        public CleanseLimeLmLicense LimeLMLicense
        {
            get { return _cleanseLimeLmLicense; }
        }
        public frmLicenseQueryBox()
        {
            InitializeComponent();
        }
        public bool ActivatedOffline
        {
            get { return _cleanseLimeLmSystemSettings.ActivatedOffline; }
        }
        /// <summary>
        /// Pre-selects Float when the settings already say so; otherwise the designer's default
        /// selection stays.
        /// </summary>
        public frmLicenseQueryBox(string queryMessage, ref CleanseSystemSettings systemSettings, CleanseLimeLmLicense cysalinLicense, LicenceTypeCallback licenceTypeCallback)
        {
            InitializeComponent();
            _licenceTypeCallback = licenceTypeCallback;

            if (Application.ProductName.Length > 15)
                _titleBar = Application.ProductName.Substring(0, 15) == "LimeLM" ? Application.ProductName.Substring(15) : Application.ProductName;
            else
                _titleBar = Application.ProductName;

            // _titleBar is also the caption of every message box this dialog shows.
            this.Text = _titleBar + "LimeLMProducts";

            _cleanseLimeLmSystemSettings = systemSettings;
            _cleanseLimeLmLicense = cysalinLicense;
            lblMessageTextBox.Text = queryMessage;

            if (_cleanseLimeLmSystemSettings.LmLicenceType == LicenceType.Float)
            {
                rbActivate.Checked = false;
                rbFloat.Checked = true;
            }


          

        }

        /// <summary>
        /// The callback runs only after the license passes the checks. Any failure closes the
        /// dialog with Cancel.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            LicenceType licenceType = LicenceType.Activate;
            if (rbFloat.Checked)
                licenceType = LicenceType.Float;

            if (!doActivationOrFloat(licenceType))
            {
                DialogResult = DialogResult.Cancel;
            }
            else
            {
                _licenceTypeCallback(this, licenceType);
                DialogResult = DialogResult.OK;
            }

            this.Close();
        }
        bool doActivationOrFloat(LicenceType licenceType)
        {
            
            if (licenceType == LicenceType.Float)
            {
                // FrmConfigServer may replace the license object, so the object and the float
                // status are read back after it closes.
                var frmConfig = new FrmConfigServer(_cleanseLimeLmLicense, _cleanseLimeLmSystemSettings.Proxy, _licenceTypeCallback);
                frmConfig.ShowDialog();
                _cleanseLimeLmLicense = frmConfig.LimeLmLicense;
                _floatLicenseStatus = frmConfig.FloatLicenseStatus;
            }
            else
            {
                var frmActivate = new frmActivate(_cleanseLimeLmLicense, _cleanseLimeLmSystemSettings.Proxy, _licenceTypeCallback)
                { ActivatedOffline = _cleanseLimeLmSystemSettings.ActivatedOffline };
                frmActivate.ShowDialog();
                _cleanseLimeLmLicense = frmActivate.LimeLmLicense;
                // Copies frmActivate's permissions into the license so that the checks below see
                // them.
                _cleanseLimeLmLicense.Permissions  = frmActivate.Permissions;
                // Undefined means frmActivate set no status, so the previous status is kept.
                if (frmActivate.ActivateLicenseStatus != LicenseStatus.Undefined)
                    _floatLicenseStatus = frmActivate.ActivateLicenseStatus;
               
                
                if (_cleanseLimeLmSystemSettings.ActivatedOffline != frmActivate.ActivatedOffline)
                    _cleanseLimeLmSystemSettings.ActivatedOffline = frmActivate.ActivatedOffline;
            }

            // The revoked status is checked before the permissions, so a revoked license is
            // rejected even when permissions were read.
            if (_floatLicenseStatus == LicenseStatus.Revoked)
            {
                MessageBox.Show("License Status", _titleBar, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            // Null means the back end could not read the license or the machine is not activated.
            if (_cleanseLimeLmLicense.Permissions == null)
            {
                MessageBox.Show("License is missing or invalid\r\n\r\nThis program will not run until the program is able to connect to the licence server, or until you get valid license,", 
                _titleBar, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            // True only after Expires plus the seven grace days.
            if (_cleanseLimeLmLicense.Permissions.LicenceExpired)
            {
                MessageBox.Show("License has expired\r\n\r\nExpiration Date: " + _cleanseLimeLmLicense.Permissions.Expires.ToShortDateString() + "\r\n\r\nPlease contact your software development provider.",
                _titleBar, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;

            }
            // Reached only within seven days after Expires. For example, Expires 3 days ago gives
            // DaysLeft of about -3, LicenceExpired false and GracePeriod 4. The message is shown,
            // but the method still returns true.
            if (_cleanseLimeLmLicense.Permissions.DaysLeft < 0)
            {
                MessageBox.Show(string.Format("License has expired and is running on a grace period.  There are {1} days left before the license expires completely.  Please contact your software development provider.", _cleanseLimeLmLicense.Permissions.Expires.ToShortDateString(), _cleanseLimeLmLicense.Permissions.GracePeriod),
                _titleBar, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            }
            return true;
        }
        /// <summary>
        /// Wired only to rbActivate, but both buttons share one group, so clicking rbFloat also
        /// fires it. The choice goes into the settings at once, even if the dialog is then
        /// cancelled.
        /// </summary>
        private void rbActivate_CheckedChanged(object sender, EventArgs e)
        {

            if (rbActivate.Checked == true)
                _cleanseLimeLmSystemSettings.LmLicenceType = LicenceType.Activate;
            else if (rbFloat.Checked == true)
                _cleanseLimeLmSystemSettings.LmLicenceType = LicenceType.Float;
        }

        /// <summary>
        /// Closing on Cancel comes from the button's DialogResult, which the designer sets, not
        /// from this handler.
        /// </summary>
        private void btConfigServer_Click(object sender, EventArgs e)
        {

        }
    }
}
