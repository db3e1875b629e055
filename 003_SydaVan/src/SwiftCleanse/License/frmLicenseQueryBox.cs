/*
 * A modal dialog that asks for the licence type (Activate or Floating) and writes the choice
 * straight into the shared settings. On OK it opens the matching sub-dialog, FrmConfigServer or
 * frmActivate, and takes back the licence object and status it produced. Then it checks, in order,
 * for revoked, missing permissions and expired past grace, and only a pass invokes the type
 * callback and closes with OK. Within the grace period the licence passes but a warning is shown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SydaVan.Engine.Cleanse.Params;

namespace SydaVan.SwiftCleanse.License
{
    public class frmLicenseQueryBox : Form
    {
        private CleanseLimeLmLicense _limeLMLicense;
        private LicenseStatus _limeLMLicenseStatus;
        private CleanseSystemSettings _systemSettings;
        private string _productName;
        private LicenceTypeCallback _licenceTypeCallback;
        private IContainer components;
        private GroupBox gbLicenceType;
        private RadioButton rbFloating;
        private RadioButton rbActivate;
        private ImageList imageList;
        private Button _btnOk;
        private Button _btnCancel;
        private Label lblLicence;

        public CleanseLimeLmLicense LimeLMLicense => _limeLMLicense;

        public frmLicenseQueryBox()
        {
            InitializeComponent();
        }

        public bool ActivatedOffline
        {
            get
            {
                return _systemSettings.ActivatedOffline;
            }
        }

        public frmLicenseQueryBox(string queryMessage, ref CleanseSystemSettings systemSettings, CleanseLimeLmLicense cysalinLicense, LicenceTypeCallback licenceTypeCallback)
        {
            InitializeComponent();
            _licenceTypeCallback = licenceTypeCallback;
            // If the first command-line argument is longer than 15 characters and starts with
            // "SwiftCleanseCmd", the text after those 15 characters is the product name; for
            // example, "SwiftCleanseCmdX.exe" gives "X.exe". Any other argument, including one of
            // exactly 15 characters, is used whole.
            if (Environment.GetCommandLineArgs()[0].Length > 15)
            {
                if (Environment.GetCommandLineArgs()[0].Substring(0, 15).Equals(@"SwiftCleanseCmd"))
                {
                    _productName = Environment.GetCommandLineArgs()[0].Substring(15);
                }
                else
                {
                    _productName = Environment.GetCommandLineArgs()[0];
                }
            }
            else
            {
                _productName = Environment.GetCommandLineArgs()[0];
            }

            Text = $@"{_productName}: Manage Licence";
            // Later radio-button changes and the ActivatedOffline update write to this settings
            // object.
            _systemSettings = systemSettings;
            _limeLMLicense = cysalinLicense;
            lblLicence.Text = queryMessage;

            // Only Float is preselected here; otherwise the designer defaults stand.
            if (_systemSettings.LicenceType == LicenceType.Float)
            {
                rbActivate.Checked = false;
                rbFloating.Checked = true;
            }
        }

        private void _btnOk_Click(object sender, EventArgs e)
        {
            LicenceType licenceType = LicenceType.Activate;
            if (rbFloating.Checked)
            {
                licenceType = LicenceType.Float;
            }
            // On failure the callback is skipped and the dialog closes with Cancel.
            if (!LicenceAvailable(licenceType))
            {
                DialogResult = DialogResult.Cancel;
            }
            else
            {
                _licenceTypeCallback(this, licenceType);
                DialogResult = DialogResult.OK;
            }

            Close();
        }

        private bool LicenceAvailable(LicenceType licenceTypeCode)
        {
            if (licenceTypeCode == LicenceType.Float)
            {
                FrmConfigServer frmConfigServer = new FrmConfigServer(_limeLMLicense, _systemSettings.LicenceAccessMethod, _licenceTypeCallback);
                frmConfigServer.ShowDialog();
                // The sub-dialog's licence object replaces the one passed in.
                _limeLMLicense = frmConfigServer.LimeLMLicense;
                _limeLMLicenseStatus = frmConfigServer.LimeLMLicenseStatus;
            }
            else
            {
                frmActivate frmActivate = new frmActivate(_limeLMLicense, _systemSettings.LicenceAccessMethod, _licenceTypeCallback)
                {
                    ActivatedOffline = _systemSettings.ActivatedOffline
                };
                frmActivate.ShowDialog();
                _limeLMLicense = frmActivate.LimeLMLicense;
                _limeLMLicense.SetProxy(frmActivate.ProxySetting);
                // An Undefined status from the activate dialog keeps the previous status, whereas
                // the float dialog's status always overwrites it.
                if (frmActivate.LimeLMLicenseStatus != LicenseStatus.Undefined)
                {
                    _limeLMLicenseStatus = frmActivate.LimeLMLicenseStatus;
                }

                if (_systemSettings.ActivatedOffline != frmActivate.ActivatedOffline)
                {
                    _systemSettings.ActivatedOffline = frmActivate.ActivatedOffline;
                }
            }

            // Check order: revoked, no permissions, and expired past grace each fail.
            if (_limeLMLicenseStatus == LicenseStatus.Revoked)
            {
                string caption = _productName;
                MessageBox.Show(Resources.LicenceRevoked, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            if (_limeLMLicense.Permissions == null)
            {
                string caption = _productName;
                MessageBox.Show(Resources.LicenceInvalidText, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            if (_limeLMLicense.Permissions.LicenceExpired)
            {
                string caption = _productName;
                MessageBox.Show(Resources.LicenceExpired + _limeLMLicense.Permissions.Expires.ToString(Resources.DateFormatString) + @".", caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // Inside the grace period DaysLeft is negative but LicenceExpired is false, so the
            // licence passes with a warning; for example, Expires 3 days ago gives about -3 and a
            // grace figure of 4.
            if (_limeLMLicense.Permissions.DaysLeft < 0)
            {
                string caption = _productName;
                MessageBox.Show(string.Format(Resources.LicenceExpiredGracePeriod, _limeLMLicense.Permissions.Expires.ToString(Resources.DateFormatString), _limeLMLicense.Permissions.GracePeriod), caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            return true;
        }

        private void rb_CheckedChanged(object sender, EventArgs e)
        {
            // Wired only to rbActivate, but because the two buttons share a group this also fires
            // when rbActivate is unchecked, which covers the Floating case.
            if (rbActivate.Checked)
            {
                _systemSettings.LicenceType = LicenceType.Activate;
            }
            else if (rbFloating.Checked)
            {
                _systemSettings.LicenceType = LicenceType.Float;
            }
        }

        /// <summary>
        /// Empty; the button's DialogResult of Cancel closes the dialog.
        /// </summary>
        private void _btnCancel_Click(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls; only rbActivate gets a CheckedChanged handler, and OK and Cancel
        /// get Click handlers.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmLicenseQueryBox));
            gbLicenceType = new GroupBox();
            rbFloating = new RadioButton();
            rbActivate = new RadioButton();
            imageList = new ImageList(components);
            _btnOk = new Button();
            _btnCancel = new Button();
            lblLicence = new Label();
            gbLicenceType.SuspendLayout();
            SuspendLayout();
            // 
            // gbLicenceType
            // 
            gbLicenceType.Controls.Add(rbFloating);
            gbLicenceType.Controls.Add(rbActivate);
            gbLicenceType.Location = new Point(35, 61);
            gbLicenceType.Name = "gbLicenceType";
            gbLicenceType.Size = new Size(400, 43);
            gbLicenceType.TabIndex = 0;
            gbLicenceType.TabStop = false;
            gbLicenceType.Text = "Licence Type";
            // 
            // rbFloating
            // 
            rbFloating.AutoSize = true;
            rbFloating.Location = new Point(295, 19);
            rbFloating.Name = "rbFloating";
            rbFloating.Size = new Size(82, 17);
            rbFloating.TabIndex = 1;
            rbFloating.TabStop = true;
            rbFloating.Text = "Floating";
            rbFloating.UseVisualStyleBackColor = true;
            // 
            // rbActivate
            // 
            rbActivate.AutoSize = true;
            rbActivate.Location = new Point(105, 19);
            rbActivate.Name = "rbActivate";
            rbActivate.Size = new Size(153, 17);
            rbActivate.TabIndex = 0;
            rbActivate.TabStop = true;
            rbActivate.Text = "Activate";
            rbActivate.UseVisualStyleBackColor = true;
            rbActivate.CheckedChanged += new EventHandler(rb_CheckedChanged);
            // 
            // imageList
            // 
            imageList.ColorDepth = ColorDepth.Depth8Bit;
            imageList.ImageSize = new Size(16, 16);
            imageList.TransparentColor = Color.Transparent;
            // 
            // _btnOk
            // 
            _btnOk.Location = new Point(137, 137);
            _btnOk.MaximumSize = new Size(75, 23);
            _btnOk.MinimumSize = new Size(75, 23);
            _btnOk.Name = "_btnOk";
            _btnOk.Size = new Size(75, 23);
            _btnOk.TabIndex = 1;
            _btnOk.Text = "OK";
            _btnOk.UseVisualStyleBackColor = true;
            _btnOk.Click += new EventHandler(_btnOk_Click);
            // 
            // _btnCancel
            // 
            _btnCancel.DialogResult = DialogResult.Cancel;
            _btnCancel.Location = new Point(239, 137);
            _btnCancel.MaximumSize = new Size(75, 23);
            _btnCancel.MinimumSize = new Size(75, 23);
            _btnCancel.Name = "_btnCancel";
            _btnCancel.Size = new Size(75, 23);
            _btnCancel.TabIndex = 2;
            _btnCancel.Text = "Cancel";
            _btnCancel.UseVisualStyleBackColor = true;
            _btnCancel.Click += new EventHandler(_btnCancel_Click);
            // 
            // lblLicence
            // 
            lblLicence.AutoEllipsis = true;
            lblLicence.AutoSize = true;
            lblLicence.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblLicence.Location = new Point(32, 20);
            lblLicence.Name = "lblLicence";
            lblLicence.Size = new Size(141, 13);
            lblLicence.TabIndex = 3;
            lblLicence.Text = "Licence";
            // 
            // frmLicenseQueryBox
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(484, 183);
            Controls.Add(lblLicence);
            Controls.Add(_btnCancel);
            Controls.Add(_btnOk);
            Controls.Add(gbLicenceType);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(426, 222);
            Name = "frmLicenseQueryBox";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Manage Licence";
            TopMost = true;
            gbLicenceType.ResumeLayout(false);
            gbLicenceType.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
