/*
 * A dialog for licensing that works on a CleanseLimeLmLicense wrapper and its TurboActivate
 * LmLicense. The user can enter a product key and activate online, test the current activation,
 * deactivate, or do offline activation by saving request and deactivation files and loading a
 * response file. Button captions double as state: the activate and deactivate click handlers
 * compare the current caption with resource strings to decide which action to run. showLicense
 * refreshes every label from CleansePermissions after each operation. writeToUser lazily rebuilds
 * the wrapper before file and deactivation calls. The outcome builds up in mLicenseStatus, which
 * is read through ActivateLicenseStatus.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using SydaVan.Engine.Cleanse.Params;
#pragma warning disable CS8600
#pragma warning disable CS8602
#pragma warning disable CS8604

namespace SydaVan.SwiftCleanse.License
{

    /// <summary>
    /// Modal activation dialog built on the DotNetBar Office2007Form. The license wrapper and the
    /// resulting status are exposed through the public properties below.
    /// </summary>
    public class frmActivate : Office2007Form
    {
        private LicenceTypeCallback LicenseTypeCallback;
        /// <summary>
        /// The current license wrapper. It is replaced by writeToUser when missing, by
        /// activateLicense when LmLicense is null, and unconditionally by buttonTest_Click and
        /// saveDeactivationFile, so any reference taken from LimeLmLicense can go stale after those
        /// calls.
        /// </summary>
        private CleanseLimeLmLicense mcLimeLmLicense;

        private const string cActivate = "Activate";
        private const string cDeactivate = "Deactivate";
        private const string cSaveRequestFile = "Save Request File";
        private const string cNotActivated = "Not Activated";
        private const string cActivationFailed = "Activation failed";
        private const string cSaveDeactivationFile = "Save Deactivation File";
        private const string cOfflineActivation = "Offline Activation";

        /// <summary>
        /// Set only in the constructor when a time-limited license has less than one day left
        /// (DaysLeft of 0 or below). It makes Cancel ask for confirmation and remove a file even
        /// when mLicenseStatus is not Unlicensed.
        /// </summary>
        private bool mbRevokeLicense;
        /// <summary>
        /// Set to true by activateOfflineFile and cleared by updateMyLicense and deactivateButton.
        /// showLicense reads it to choose the status text and the offline Activated rule, and
        /// writeToUser passes it to SwiftCleanseLicense.
        /// </summary>
        private bool mbOffline;
        /// <summary>
        /// Forwarded to every wrapper this form constructs, so online activation and validation go
        /// through the same proxy.
        /// </summary>
        private ProxySettings mProxySettings;

        private IContainer components;
        private ButtonX buttonCancel;
        private OpenFileDialog openLicenseFileDialog;
        private SaveFileDialog saveRequestFileDialog;
        private GroupBox groupBoxKey;
        private LabelX labelKey;
        private TextBox mbPKeyText;
        private GroupBox groupBoxActivation;
        private ButtonX buttonTest;
        private ButtonX mButtonActivate;
        private GroupBox mLabelGroupBox;
        private ButtonX buttonActivateOfflineFile;
        private ButtonX mButtonDeactivate;
        private GroupBox groupBoxPKey;
        private GroupBox groupBoxStatus;
        private LabelX mLabelDate;
        private LabelX mLabelStatus;
        private LabelX mLabelPkey;
        private GroupBox groupBoxReleaseInfo;
        private LabelX mLabelReleaseInfo;
        private LinkLabel linkLabelSupport;
        private LabelX labelInfo;

        #region Public Properties

        /// <summary>
        /// Returns the product name with its first 15 characters removed when the name is longer
        /// than 15 and those characters equal the compared literal. Otherwise it returns the name
        /// unchanged.
        /// </summary>
        public string AppName
        {
            get
            {
                if (msAppName.Length > 15)
                {
                    if (msAppName.Substring(0, 15) == "SydaVan")
                    {
                        return msAppName.Substring(15);
                    }
                }
                return msAppName;
            }
        } //get

        public CleansePermissions Permissions
        {
            // Forwards to the wrapper's permissions. showLicense treats a null value here as
            // unlicensed.
            get { return LimeLmLicense.CleansePermissions; }
        } //get

        public CleanseLimeLmLicense LimeLmLicense
        {
            get { return mcLimeLmLicense; }
        }

        public LicenseStatus ActivateLicenseStatus
        {
            get { return mLicenseStatus; }
        }
        #endregion

        /// <summary>
        /// The dialog's result. It starts as Unlicensed and moves to Activated, MaxActivationsUsed
        /// or Revoked depending on which operation last succeeded or failed.
        /// </summary>
        private LicenseStatus mLicenseStatus = LicenseStatus.Unlicensed;
        private string msAppName = Application.ProductName;

        /// <summary>
        /// Only builds the controls. No license wrapper or proxy settings are assigned, so
        /// mcLimeLmLicense stays null until writeToUser or another constructor supplies one.
        /// </summary>
        public frmActivate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting the flag immediately calls showLicense, because the status label, the test
        /// button and the Activated decision all depend on mbOffline.
        /// </summary>
        public bool ActivatedOffline
        {
            set
            {
                mbOffline = value;
                showLicense();
            }
            get
            {
                return mbOffline;
            }
        }

        /// <summary>
        /// InitializeComponent must run first, because every later step writes to controls.
        /// writeToUser then replaces a missing wrapper or LmLicense before IsLicensed is read. A
        /// licensed but time-limited license with DaysLeft below 1 (for example 0) is downgraded to
        /// Unlicensed and flagged for revocation on Cancel. Any exception falls back to cleared
        /// labels and the default activate caption.
        /// </summary>
        public frmActivate(CleanseLimeLmLicense cysalinLmLicense, ProxySettings proxySetting, LicenceTypeCallback licenceTypeCallback)
        {
            this.LicenseTypeCallback = licenceTypeCallback;

            try
            {
                InitializeComponent();

                Text = Text + ResourceStrings.GetString(30447);
                mcLimeLmLicense = cysalinLmLicense;
                mProxySettings = proxySetting;

                writeToUser();

                if (mcLimeLmLicense.IsLicensed)
                {
                    mButtonActivate.Text = "OK";
                    mLicenseStatus = LicenseStatus.Activated;
                    mButtonDeactivate.Text = "&Deactivate";

                    if (mcLimeLmLicense.isTimeLimited() && mcLimeLmLicense.LmLicense.DaysLeft < 1)
                    {
                        mLicenseStatus = LicenseStatus.Unlicensed;
                        mbRevokeLicense = true;
                    }
                }
                else
                {
                    setExpirationDate();
                    mButtonActivate.Text = ResourceStrings.GetString(31863);

                    mLabelStatus.Text = cNotActivated;
                    mLabelPkey.Text = cNotActivated;
                    mButtonActivate.Text = ResourceStrings.GetString(31863);
                    mButtonDeactivate.Text = "&Save Request File";
                }
                // Runs for both branches. When permissions exist it overwrites the captions and
                // labels set just above, so the branch captions only survive when
                // CleansePermissions is null.
                showLicense();
            }
            catch
            {
                setExpirationDate();
                mButtonActivate.Text = ResourceStrings.GetString(31863);
            }
        }

        /// <summary>
        /// Chooses the action by the button's caption. When it matches the resource string the
        /// click deactivates (with confirmation); any other caption attempts activation with the
        /// key in the text box.
        /// </summary>
        private void buttonActivate_Click(object sender, EventArgs e)
        {
            if (mButtonActivate.Text == ResourceStrings.GetString(17259))
            {
                deactivateButton(false);
                return;
            }
            activateLicense(false);
        }

        /// <summary>
        /// An empty key box shows a message and returns with no status change. Otherwise the key is
        /// checked and saved, and Activate is called only when CheckAndSavePKey returns true. If
        /// the license is still not licensed, Validate is tried once more before reporting failure.
        /// A failure here updates the status label but leaves mLicenseStatus as it was. The two
        /// TurboActivate key exceptions map to MaxActivationsUsed and Revoked; any other exception
        /// only shows a message.
        /// </summary>
        private void activateLicense(bool savelicense)
        {
            try
            {
                if (mbPKeyText.Text != "")
                {
                    // Covers a wrapper that exists but has no LmLicense. A fresh online wrapper is
                    // created so CheckAndSavePKey has a TurboActivate instance to call.
                    if (mcLimeLmLicense.LmLicense == null)
                    {
                        mcLimeLmLicense = new CleanseLimeLmLicense(false, mProxySettings);
                    }
                    if (mcLimeLmLicense.LmLicense.CheckAndSavePKey(mbPKeyText.Text))
                    {
                        mcLimeLmLicense.LmLicense.Activate(CleanseLimeLmLicense.ExtraData());
                    }
                }
                else
                {
                    MessageBox.Show("No license key set.");
                    return;
                }
                if (mcLimeLmLicense.IsLicensed)
                {
                    updateMyLicense(savelicense);
                    return;
                }
                mcLimeLmLicense.Validate();
                if (mcLimeLmLicense.IsLicensed)
                {
                    updateMyLicense(savelicense);
                    return;
                }
                mLabelStatus.Text = ResourceStrings.GetString(16976);
                MessageBox.Show(ResourceStrings.GetString(16976), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (wyDay.TurboActivate.PkeyMaxUsedException ex)
            {
                MessageBox.Show("Activation failed." + Environment.NewLine + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                mLicenseStatus = LicenseStatus.MaxActivationsUsed;
            }
            catch (wyDay.TurboActivate.PkeyRevokedException)
            {
                MessageBox.Show("Your license has been revoked.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                mLicenseStatus = LicenseStatus.Revoked;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Activation failed." + Environment.NewLine + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// abSaveLicense only selects the message prefix. Online activation clears mbOffline before
        /// showLicense so the status reads as online. Expired or deactivated permissions report
        /// through a message and force Unlicensed even if showLicense just set Activated. The
        /// captions at the end are set whether or not permissions exist, overriding those from
        /// showLicense.
        /// </summary>
        private void updateMyLicense(bool abSaveLicense)
        {
            var lsText = ResourceStrings.GetString(16945);
            if (abSaveLicense)
            {
                lsText = ResourceStrings.GetString(17867);
            }

            mbOffline = false;
            if (mcLimeLmLicense.CleansePermissions != null)
            {
                showLicense();

                if (mcLimeLmLicense.CleansePermissions.IsExpired)
                {
                    MessageBox.Show(lsText + ResourceStrings.GetString(18000), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    mLicenseStatus = LicenseStatus.Unlicensed;
                }
                else if (mcLimeLmLicense.CleansePermissions.IsDeactivated)
                {
                    MessageBox.Show(lsText + ResourceStrings.GetString(19086), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    mLicenseStatus = LicenseStatus.Unlicensed;
                }
                else
                {
                    MessageBox.Show(lsText + ResourceStrings.GetString(20296), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            mButtonActivate.Text = ResourceStrings.GetString(21400);
            mButtonDeactivate.Text = ResourceStrings.GetString(21344);
        }

        /// <summary>
        /// Requires non-null CleansePermissions. Case one: expiration is today, so the date and the
        /// whole days of TotalDays (cast to int) are shown. Case two: today is more than 7 days
        /// past expiration, so a prefix plus the date is shown. Case three covers everything else,
        /// including future dates, and shows red text with the days left until expiration plus 7.
        /// For example, expiry on the 1st with today the 4th gives a limit of the 8th and shows 4
        /// days.
        /// </summary>
        private void setLicenseStatus()
        {
            mLabelDate.Visible = true;
            int liTotal = (int)mcLimeLmLicense.CleansePermissions.TotalDays;
            // Only today's date part is used for the equality check below, so the time of day does
            // not affect which case is chosen.
            DateTime ldtDate = DateTime.Now;
            DateTime ldtToday = ldtDate.Date;
            ldtDate = mcLimeLmLicense.CleansePermissions.ExpirationDate;
            if (ldtToday == ldtDate.Date)
            {
                ldtDate = mcLimeLmLicense.CleansePermissions.ExpirationDate;
                mLabelDate.Text = string.Format(ResourceStrings.GetString(21375), ldtDate.ToString("MMM-dd-yyyy"), liTotal);
            }
            else
            {
                ldtDate = DateTime.Now;
                DateTime ldtNow = ldtDate.Date;
                ldtDate = mcLimeLmLicense.CleansePermissions.ExpirationDate.AddDays(7);
                if (ldtNow > ldtDate.Date)
                {
                    ldtDate = mcLimeLmLicense.CleansePermissions.ExpirationDate;
                    mLabelDate.Text = ResourceStrings.GetString(21616) + ldtDate.ToString("MMM-dd-yyyy");
                }
                else
                {
                    DateTime ldtLimit = mcLimeLmLicense.CleansePermissions.ExpirationDate.AddDays(7);
                    ldtDate = DateTime.Now;
                    TimeSpan lsInfo = ldtLimit - ldtDate.Date;
                    mLabelDate.ForeColor = Color.Red;
                    ldtDate = mcLimeLmLicense.CleansePermissions.ExpirationDate;
                    mLabelDate.Text = string.Format(ResourceStrings.GetString(23308), ldtDate.ToString("MMM-dd-yyyy"), lsInfo.Days);
                }
            }
            // Checked last so that a deactivated license replaces whichever date text was chosen
            // above.
            if (mcLimeLmLicense.CleansePermissions.IsDeactivated)
            {
                mLabelDate.Text = ResourceStrings.GetString(24482);
            }
        }

        /// <summary>
        /// Maps the four IsTimeLimited and IsTrial combinations to a fixed key-label text. When
        /// CleansePermissions is null the label is left as it is.
        /// </summary>
        private void setPKey()
        {
            if (mcLimeLmLicense.CleansePermissions != null)
            {
                if (!mcLimeLmLicense.CleansePermissions.IsTimeLimited && !mcLimeLmLicense.CleansePermissions.IsTrial)
                {
                    mLabelPkey.Text = "This software is licensed.";
                }
                else if (!mcLimeLmLicense.CleansePermissions.IsTimeLimited && mcLimeLmLicense.CleansePermissions.IsTrial)
                {
                    mLabelPkey.Text = "Form1 is a trial.";
                }
                else if (mcLimeLmLicense.CleansePermissions.IsTimeLimited && mcLimeLmLicense.CleansePermissions.IsTrial)
                {
                    mLabelPkey.Text = "Form1 is a time limited trial.";
                }
                else if (mcLimeLmLicense.CleansePermissions.IsTimeLimited && !mcLimeLmLicense.CleansePermissions.IsTrial)
                {
                    mLabelPkey.Text = "Form1 is time limited.";
                }
                else
                {
                    MessageBox.Show("Program Error");
                }
            }
        }

        /// <summary>
        /// Clears the display first so no text from a previous license survives. Null permissions
        /// mean Unlicensed. Otherwise it fills the date, release info, key box and captions. Status
        /// becomes Activated when offline and valid, or whenever the license is not a trial. A
        /// trial gets a red warning and keeps its current status. Any exception shows a message and
        /// sets Unlicensed.
        /// </summary>
        private void showLicense()
        {
            try
            {
                setExpirationDate();
                if (mcLimeLmLicense.CleansePermissions == null)
                {
                    mLicenseStatus = LicenseStatus.Unlicensed;
                }
                else
                {
                    mButtonActivate.Text = ResourceStrings.GetString(41565);
                    setLicenseStatus();
                    mLabelReleaseInfo.Text = mcLimeLmLicense.CleansePermissions.ReleaseInfo;
                    setPKey();
                    if (mbOffline)
                    {
                        mLabelStatus.Text = ResourceStrings.GetString(44011);
                        buttonTest.Enabled = false;
                    }
                    else
                    {
                        mLabelStatus.Text = ResourceStrings.GetString(43909);
                        buttonTest.Enabled = true;
                    }
                    mLabelGroupBox.Text = ResourceStrings.GetString(43855);
                    mButtonDeactivate.Text = ResourceStrings.GetString(43896);
                    // Puts the stored key back in the text box, so a later activate or
                    // save-request uses it unless the user edits it.
                    mbPKeyText.Text = mcLimeLmLicense.CleansePermissions.PKey;
                    if (mbOffline && mcLimeLmLicense.IsValid)
                    {
                        mLicenseStatus = LicenseStatus.Activated;
                    }
                    else if (!mcLimeLmLicense.isTrial())
                    {
                        mLicenseStatus = LicenseStatus.Activated;
                    }
                    else
                    {
                        mLabelPkey.Text = ResourceStrings.GetString(43821);
                        mLabelPkey.ForeColor = Color.Red;
                    }
                }
                // Applied after the offline branch above, so the test button's final enabled state
                // follows IsLicensed rather than mbOffline.
                buttonTest.Enabled = mcLimeLmLicense.IsLicensed;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ResourceStrings.GetString(44749) + ex.Message);
                mLicenseStatus = LicenseStatus.Unlicensed;
            }
        }

        /// <summary>
        /// Resets the license display: it hides the date label and leaves the key, release and date
        /// labels empty. It is called before refilling and after a removal or failure.
        /// </summary>
        private void setExpirationDate()
        {
            mLabelDate.Visible = false;
            mLabelPkey.Text = ResourceStrings.GetString(44792);
            mLabelReleaseInfo.Text = "";
            mLabelDate.Text = "";
            mLabelPkey.Text = "";
        }

        /// <summary>
        /// The confirmation runs when revocation is flagged or the status is Unlicensed. Choosing
        /// Cancel in the message box keeps the dialog open, while OK calls
        /// VariousHelperItems.RemoveSairAutoFile before closing. In every other state the dialog
        /// closes directly.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (mbRevokeLicense)
            {
                if (MessageBox.Show(ResourceStrings.GetString(44726), this.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                {
                    return;
                }
                VariousHelperItems.RemoveSairAutoFile();
            }
            else
            {
                if (mLicenseStatus == LicenseStatus.Unlicensed)
                {
                    if (MessageBox.Show(ResourceStrings.GetString(44575), this.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                    {
                        return;
                    }
                    VariousHelperItems.RemoveSairAutoFile();
                }
            }
            Close();
        }

        /// <summary>
        /// abSaveRevoke set to true skips the confirmation prompt. Deactivate runs before any UI
        /// change, so if it throws the labels and status stay as they were and only the error
        /// message appears. On success the display, offline flag and status are reset to the
        /// unlicensed state.
        /// </summary>
        private void deactivateButton(bool abSaveRevoke)
        {
            if (!abSaveRevoke && MessageBox.Show(ResourceStrings.GetString(45652), this.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
            {
                return;
            }

            try
            {
                writeToUser();
                mcLimeLmLicense.Deactivate();
                mbOffline = false;
                mLabelStatus.Text = ResourceStrings.GetString(45594);
                mButtonDeactivate.Text = ResourceStrings.GetString(47458);
                mButtonActivate.Text = ResourceStrings.GetString(33657);
                setExpirationDate();
                mLicenseStatus = LicenseStatus.Unlicensed;
                mLabelGroupBox.Text = ResourceStrings.GetString(34145);
                buttonTest.Enabled = false;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ResourceStrings.GetString(33882) + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Creates a wrapper only when there is none or it lacks an LmLicense. It uses the
        /// executable's directory combined with a resource-named file and the current mbOffline
        /// value. An existing usable wrapper is kept untouched.
        /// </summary>
        private void writeToUser()
        {
            if (mcLimeLmLicense == null || mcLimeLmLicense.LmLicense == null)
            {
                mcLimeLmLicense = CleanseLimeLmLicense.SwiftCleanseLicense(false, mbOffline, mProxySettings, Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), ResourceStrings.GetString(33832)));
            }
        }

        /// <summary>
        /// Always builds a fresh wrapper and validates it, unlike writeToUser. A time-limited
        /// license only shows its remaining days (when positive) and returns early, without
        /// refreshing the display or running the checks below. For other licenses, lbStatus is
        /// captured before showLicense runs, and the checks are tried in priority order. The first
        /// match supplies the failure text.
        /// </summary>
        private void buttonTest_Click(object sender, EventArgs e)
        {
            string ls = "";

            try
            {
                mcLimeLmLicense = CleanseLimeLmLicense.SwiftCleanseLicense(false, mbOffline, mProxySettings, Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), ResourceStrings.GetString(35137)));
                mcLimeLmLicense.Validate();

                var lbStatus = mcLimeLmLicense.IsLicensed;
                if (mcLimeLmLicense.isTimeLimited())
                {
                    int liDaysLeft = mcLimeLmLicense.LmLicense.DaysLeft;
                    if (liDaysLeft > 0)
                    {
                        MessageBox.Show(string.Format(ResourceStrings.GetString(35168), liDaysLeft), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    return;
                }
                showLicense();
                if (mcLimeLmLicense.CannotActivate())
                {
                    ls = ResourceStrings.GetString(37075);
                }
                else if (!lbStatus)
                {
                    ls = ResourceStrings.GetString(37875);
                }
                else if (mcLimeLmLicense.CleansePermissions == null)
                {
                    ls = this.Text + ResourceStrings.GetString(39016);
                }
                else if (mcLimeLmLicense.CleansePermissions.IsExpired)
                {
                    ls = string.Format(ResourceStrings.GetString(39895), mcLimeLmLicense.CleansePermissions.ExpirationDate);
                }
                else if (mcLimeLmLicense.isTrial())
                {
                    ls = "This license is a temporary trial.";
                }
                else if (mcLimeLmLicense.isTimeLimited() && mcLimeLmLicense.LmLicense.DaysLeft < 1)
                {
                    ls = ResourceStrings.GetString(57737);
                }
                else if (!mcLimeLmLicense.IsValid)
                {
                    if (mcLimeLmLicense.isTimeLimited())
                    {
                        int liDaysLeft = mcLimeLmLicense.LmLicense.DaysLeft;
                        if (liDaysLeft > 0)
                        {
                            MessageBox.Show(string.Format(ResourceStrings.GetString(57687), liDaysLeft), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                    else
                    {
                        ls = "License is not valid.";
                    }
                }

                // An empty message means every check passed. Success does not set mLicenseStatus
                // here, so it keeps whatever showLicense decided; failure forces Unlicensed.
                if (ls != "")
                {
                    mLicenseStatus = LicenseStatus.Unlicensed;
                    MessageBox.Show("Activation failed." + Environment.NewLine + ls, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    MessageBox.Show("License is valid.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Error in testing license." + Environment.NewLine + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Only a licensed wrapper whose caption differs from the resource string leads to a
        /// confirmed deactivation file. A null wrapper, an unlicensed one, or a matching caption
        /// all fall through to saving an activation request.
        /// </summary>
        private void buttonDeactivate_Click(object sender, EventArgs e)
        {
            if (mcLimeLmLicense != null)
            {
                if (mcLimeLmLicense.IsLicensed)
                {
                    if (mButtonDeactivate.Text != ResourceStrings.GetString(57512))
                    {
                        if (MessageBox.Show(ResourceStrings.GetString(57423), this.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                        {
                            return;
                        }
                        saveDeactivationFile();
                        return;
                    }
                }
            }

            saveRequestFile();
        }

        /// <summary>
        /// Requires a key in the text box. The suggested file name wraps the key between two
        /// resource strings. After the user confirms, the wrapper is ensured, the key is checked
        /// and saved, and the request is written with ExtraData. An invalid key or a thrown error
        /// shows a message, and cancelling the dialog does nothing.
        /// </summary>
        private void saveRequestFile()
        {
            if (mbPKeyText.Text == "")
            {
                MessageBox.Show(ResourceStrings.GetString(59071));
                return;
            }
            saveRequestFileDialog.FileName = ResourceStrings.GetString(58902) + mbPKeyText.Text + ResourceStrings.GetString(58942);
            if (saveRequestFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    string lsActivationFile = saveRequestFileDialog.FileName;
                    writeToUser();
                    if (mcLimeLmLicense.LmLicense.CheckAndSavePKey(mbPKeyText.Text))
                    {
                        mcLimeLmLicense.LmLicense.ActivationRequestToFile(lsActivationFile, CleanseLimeLmLicense.ExtraData());
                    }
                    else
                    {
                        MessageBox.Show(ResourceStrings.GetString(60863), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ResourceStrings.GetString(63664) + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void saveDeactivationFile()
        {
            // Reads the key from CleansePermissions rather than the text box, so this path depends
            // on the permissions being present.
            saveRequestFileDialog.FileName = ResourceStrings.GetString(63494) + mcLimeLmLicense.CleansePermissions.PKey + ResourceStrings.GetString(63537);
            if (saveRequestFileDialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            try
            {
                string fileToSave = saveRequestFileDialog.FileName;
                mcLimeLmLicense.LmLicense.DeactivationRequestToFile(fileToSave);
                // After the deactivation request is written, the wrapper is rebuilt online
                // (offline false) so showLicense reflects the post-deactivation state. The
                // captions below then override those set by showLicense.
                mcLimeLmLicense = CleanseLimeLmLicense.SwiftCleanseLicense(false, false, mProxySettings, Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), ResourceStrings.GetString(63550)));
                showLicense();
                mButtonActivate.Text = ResourceStrings.GetString(64496);
                mButtonDeactivate.Text = ResourceStrings.GetString(64505);
                mLabelStatus.Text = ResourceStrings.GetString(64395);
                mLabelGroupBox.Text = ResourceStrings.GetString(64409);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ResourceStrings.GetString(64436) + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonActivateOffineFile_Click(object sender, EventArgs e)
        {
            activateOfflineFile();
        }

        /// <summary>
        /// ActivateFromFile runs first. mbOffline is set only after it succeeds, so a thrown read
        /// error leaves the flag unchanged while the catch clears the display. After loading, the
        /// checks run in priority order and the first match becomes the error. An error sets
        /// Unlicensed but keeps mbOffline true. No error refreshes the display through showLicense.
        /// </summary>
        private void activateOfflineFile()
        {
            if (openLicenseFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                var lsFileToOpen = openLicenseFileDialog.FileName;
                try
                {
                    string lsMessage = "";
                    writeToUser();
                    mcLimeLmLicense.LmLicense.ActivateFromFile(lsFileToOpen);
                    mbOffline = true;
                    mButtonActivate.Text = ResourceStrings.GetString(64336);

                    if (mcLimeLmLicense.CannotActivate())
                    {
                        lsMessage = ResourceStrings.GetString(64374);
                    }
                    else if (mcLimeLmLicense.CleansePermissions == null)
                    {
                        lsMessage = this.Text + ResourceStrings.GetString(64264);
                    }
                    else if (mcLimeLmLicense.CleansePermissions.IsExpired)
                    {
                        lsMessage = string.Format(ResourceStrings.GetString(64016), mcLimeLmLicense.CleansePermissions.ExpirationDate);
                    }
                    else if (!mcLimeLmLicense.IsValid)
                    {
                        lsMessage = "License is not activated.";
                    }

                    if (lsMessage != "")
                    {
                        mLicenseStatus = LicenseStatus.Unlicensed;

                        MessageBox.Show("Activation error: " + lsMessage, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        showLicense();
                        MessageBox.Show("Offline request file successfully loaded.", this.Text, MessageBoxButtons.OK);
                    }
                }
                catch (System.Exception ex)
                {
                    setExpirationDate();
                    MessageBox.Show("Error reading license file: " + ex.Message);
                    mLabelStatus.Text = ResourceStrings.GetString(64832);
                }
            }
        }

        /// <summary>
        /// Disposes the designer component container, when one exists, before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a fixed-size 434 by 378 dialog, top-most and centred on its parent.
        /// Most captions come from ResourceStrings, the same source the click handlers compare
        /// captions against. It also wires the four button click handlers.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmActivate));
            this.buttonCancel = new ButtonX();
            this.saveRequestFileDialog = new SaveFileDialog();
            this.openLicenseFileDialog = new OpenFileDialog();
            this.groupBoxKey = new GroupBox();
            this.labelKey = new LabelX();
            this.mbPKeyText = new TextBox();
            this.groupBoxActivation = new GroupBox();
            this.buttonTest = new ButtonX();
            this.mButtonActivate = new ButtonX();
            this.mLabelGroupBox = new GroupBox();
            this.buttonActivateOfflineFile = new ButtonX();
            this.mButtonDeactivate = new ButtonX();
            this.groupBoxPKey = new GroupBox();
            this.mLabelPkey = new LabelX();
            this.groupBoxStatus = new GroupBox();
            this.mLabelStatus = new LabelX();
            this.mLabelDate = new LabelX();
            this.groupBoxReleaseInfo = new GroupBox();
            this.mLabelReleaseInfo = new LabelX();
            this.labelInfo = new LabelX();
            this.linkLabelSupport = new LinkLabel();
            this.groupBoxKey.SuspendLayout();
            this.groupBoxActivation.SuspendLayout();
            this.mLabelGroupBox.SuspendLayout();
            this.groupBoxPKey.SuspendLayout();
            this.groupBoxStatus.SuspendLayout();
            this.groupBoxReleaseInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleRole = AccessibleRole.PushButton;
            this.buttonCancel.ColorTable = eButtonColor.OrangeWithBackground;
            this.buttonCancel.Location = new Point(168, 309);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.Style = eDotNetBarStyle.StyleManagerControlled;
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = ResourceStrings.GetString(64886);
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // saveRequestFileDialog
            // 
            this.saveRequestFileDialog.DefaultExt = ResourceStrings.GetString(64781);
            this.saveRequestFileDialog.FileName = ResourceStrings.GetString(64779);
            this.saveRequestFileDialog.Filter = ResourceStrings.GetString(64809);
            // 
            // openLicenseFileDialog
            // 
            this.openLicenseFileDialog.FileName = ResourceStrings.GetString(64717);
            // 
            // groupBoxKey
            // 
            this.groupBoxKey.Controls.Add(this.linkLabelSupport);
            this.groupBoxKey.Controls.Add(this.labelInfo);
            this.groupBoxKey.Controls.Add(this.labelKey);
            this.groupBoxKey.Controls.Add(this.mbPKeyText);
            this.groupBoxKey.Location = new Point(12, 47);
            this.groupBoxKey.Name = "groupBoxKey";
            this.groupBoxKey.Size = new Size(396, 110);
            this.groupBoxKey.TabIndex = 65;
            this.groupBoxKey.TabStop = false;
            this.groupBoxKey.Text = ResourceStrings.GetString(64748);
            // 
            // labelKey
            // 
            this.labelKey.BackgroundStyle.CornerType = eCornerType.Square;
            this.labelKey.Location = new Point(8, 14);
            this.labelKey.Name = "labelKey";
            this.labelKey.Size = new Size(382, 23);
            this.labelKey.TabIndex = 4;
            this.labelKey.Text = ResourceStrings.GetString(64664);
            // 
            // mbPKeyText
            // 
            this.mbPKeyText.Location = new Point(8, 40);
            this.mbPKeyText.Name = "mbPKeyText";
            this.mbPKeyText.Size = new Size(382, 20);
            this.mbPKeyText.TabIndex = 3;
            // 
            // groupBoxActivation
            // 
            this.groupBoxActivation.Controls.Add(this.buttonTest);
            this.groupBoxActivation.Controls.Add(this.mButtonActivate);
            this.groupBoxActivation.Location = new Point(12, 163);
            this.groupBoxActivation.Name = "groupBoxActivation";
            this.groupBoxActivation.Size = new Size(148, 48);
            this.groupBoxActivation.TabIndex = 66;
            this.groupBoxActivation.TabStop = false;
            this.groupBoxActivation.Text = ResourceStrings.GetString(65502);
            // 
            // buttonTest
            // 
            this.buttonTest.AccessibleRole = AccessibleRole.PushButton;
            this.buttonTest.ColorTable = eButtonColor.OrangeWithBackground;
            this.buttonTest.Location = new Point(76, 19);
            this.buttonTest.Name = "buttonTest";
            this.buttonTest.PopupSide = ePopupSide.Top;
            this.buttonTest.Size = new Size(66, 23);
            this.buttonTest.Style = eDotNetBarStyle.StyleManagerControlled;
            this.buttonTest.TabIndex = 63;
            this.buttonTest.Text = ResourceStrings.GetString(65445);
            this.buttonTest.Click += new EventHandler(this.buttonTest_Click);
            // 
            // mButtonActivate
            // 
            this.mButtonActivate.AccessibleRole = AccessibleRole.PushButton;
            this.mButtonActivate.ColorTable = eButtonColor.OrangeWithBackground;
            this.mButtonActivate.Location = new Point(6, 19);
            this.mButtonActivate.Name = "mButtonActivate";
            this.mButtonActivate.Size = new Size(66, 23);
            this.mButtonActivate.Style = eDotNetBarStyle.StyleManagerControlled;
            this.mButtonActivate.TabIndex = 62;
            this.mButtonActivate.Text = ResourceStrings.GetString(65468);
            this.mButtonActivate.Click += new EventHandler(this.buttonActivate_Click);
            // 
            // mLabelGroupBox
            // 
            this.mLabelGroupBox.Controls.Add(this.buttonActivateOfflineFile);
            this.mLabelGroupBox.Controls.Add(this.mButtonDeactivate);
            this.mLabelGroupBox.Location = new Point(164, 163);
            this.mLabelGroupBox.Name = "mLabelGroupBox";
            this.mLabelGroupBox.Size = new Size(244, 48);
            this.mLabelGroupBox.TabIndex = 67;
            this.mLabelGroupBox.TabStop = false;
            this.mLabelGroupBox.Text = ResourceStrings.GetString(65381);
            // 
            // buttonActivateOfflineFile
            // 
            this.buttonActivateOfflineFile.AccessibleRole = AccessibleRole.PushButton;
            this.buttonActivateOfflineFile.ColorTable = eButtonColor.OrangeWithBackground;
            this.buttonActivateOfflineFile.Location = new Point(124, 19);
            this.buttonActivateOfflineFile.Name = "buttonActivateOfflineFile";
            this.buttonActivateOfflineFile.ShowSubItems = false;
            this.buttonActivateOfflineFile.Size = new Size(114, 23);
            this.buttonActivateOfflineFile.Style = eDotNetBarStyle.StyleManagerControlled;
            this.buttonActivateOfflineFile.TabIndex = 63;
            this.buttonActivateOfflineFile.Text = ResourceStrings.GetString(65294);
            this.buttonActivateOfflineFile.Click += new EventHandler(this.buttonActivateOffineFile_Click);
            // 
            // mButtonDeactivate
            // 
            this.mButtonDeactivate.AccessibleRole = AccessibleRole.PushButton;
            this.mButtonDeactivate.ColorTable = eButtonColor.OrangeWithBackground;
            this.mButtonDeactivate.Location = new Point(6, 19);
            this.mButtonDeactivate.Name = "mButtonDeactivate";
            this.mButtonDeactivate.Size = new Size(114, 23);
            this.mButtonDeactivate.Style = eDotNetBarStyle.StyleManagerControlled;
            this.mButtonDeactivate.TabIndex = 62;
            this.mButtonDeactivate.Text = ResourceStrings.GetString(65339);
            this.mButtonDeactivate.Click += new EventHandler(this.buttonDeactivate_Click);
            // 
            // groupBoxPKey
            // 
            this.groupBoxPKey.Controls.Add(this.mLabelPkey);
            this.groupBoxPKey.Location = new Point(12, 215);
            this.groupBoxPKey.Name = "groupBoxPKey";
            this.groupBoxPKey.Size = new Size(396, 40);
            this.groupBoxPKey.TabIndex = 68;
            this.groupBoxPKey.TabStop = false;
            this.groupBoxPKey.Text = ResourceStrings.GetString(65247);
            // 
            // mLabelPkey
            // 
            this.mLabelPkey.AutoSize = true;
            this.mLabelPkey.BackgroundStyle.CornerType = eCornerType.Square;
            this.mLabelPkey.Location = new Point(9, 19);
            this.mLabelPkey.Name = "mLabelPkey";
            this.mLabelPkey.Size = new Size(68, 15);
            this.mLabelPkey.TabIndex = 55;
            this.mLabelPkey.Text = ResourceStrings.GetString(65210);
            // 
            // groupBoxStatus
            // 
            this.groupBoxStatus.Controls.Add(this.mLabelStatus);
            this.groupBoxStatus.Controls.Add(this.mLabelDate);
            this.groupBoxStatus.Location = new Point(12, 3);
            this.groupBoxStatus.Name = "groupBoxStatus";
            this.groupBoxStatus.Size = new Size(396, 40);
            this.groupBoxStatus.TabIndex = 69;
            this.groupBoxStatus.TabStop = false;
            this.groupBoxStatus.Text = ResourceStrings.GetString(65039);
            // 
            // mLabelStatus
            // 
            this.mLabelStatus.AutoSize = true;
            this.mLabelStatus.BackgroundStyle.CornerType = eCornerType.Square;
            this.mLabelStatus.Location = new Point(9, 19);
            this.mLabelStatus.Name = "mLabelStatus";
            this.mLabelStatus.Size = new Size(45, 15);
            this.mLabelStatus.TabIndex = 55;
            this.mLabelStatus.Text = "mLabelStatus";
            // 
            // mLabelDate
            // 
            this.mLabelDate.AutoSize = true;
            this.mLabelDate.BackgroundStyle.CornerType = eCornerType.Square;
            this.mLabelDate.Location = new Point(115, 19);
            this.mLabelDate.Name = "mLabelDate";
            this.mLabelDate.Size = new Size(50, 15);
            this.mLabelDate.TabIndex = 54;
            this.mLabelDate.Text = "mLabelDate";
            // 
            // groupBoxReleaseInfo
            // 
            this.groupBoxReleaseInfo.Controls.Add(this.mLabelReleaseInfo);
            this.groupBoxReleaseInfo.Location = new Point(12, 259);
            this.groupBoxReleaseInfo.Name = "groupBoxReleaseInfo";
            this.groupBoxReleaseInfo.Size = new Size(396, 40);
            this.groupBoxReleaseInfo.TabIndex = 70;
            this.groupBoxReleaseInfo.TabStop = false;
            this.groupBoxReleaseInfo.Text = ResourceStrings.GetString(49543);
            // 
            // mLabelReleaseInfo
            // 
            this.mLabelReleaseInfo.AutoSize = true;
            this.mLabelReleaseInfo.BackgroundStyle.CornerType = eCornerType.Square;
            this.mLabelReleaseInfo.Location = new Point(9, 19);
            this.mLabelReleaseInfo.Name = "mLabelReleaseInfo";
            this.mLabelReleaseInfo.Size = new Size(50, 15);
            this.mLabelReleaseInfo.TabIndex = 55;
            this.mLabelReleaseInfo.Text = ResourceStrings.GetString(49477);
            // 
            // labelInfo
            // 
            this.labelInfo.BackgroundStyle.CornerType = eCornerType.Square;
            this.labelInfo.Location = new Point(8, 66);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new Size(382, 22);
            this.labelInfo.TabIndex = 5;
            this.labelInfo.Text = ResourceStrings.GetString(50042);
            // 
            // linkLabelSupport
            // 
            this.linkLabelSupport.AutoSize = true;
            this.linkLabelSupport.BackColor = Color.Transparent;
            this.linkLabelSupport.Location = new Point(6, 85);
            this.linkLabelSupport.Name = "linkLabelSupport";
            this.linkLabelSupport.Size = new Size(164, 13);
            this.linkLabelSupport.TabIndex = 55;
            this.linkLabelSupport.TabStop = true;
            this.linkLabelSupport.Text = ResourceStrings.GetString(49887);
            // 
            // frmActivate
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(418, 339);
            this.Controls.Add(this.groupBoxReleaseInfo);
            this.Controls.Add(this.groupBoxStatus);
            this.Controls.Add(this.groupBoxPKey);
            this.Controls.Add(this.groupBoxKey);
            this.Controls.Add(this.mLabelGroupBox);
            this.Controls.Add(this.groupBoxActivation);
            this.Controls.Add(this.buttonCancel);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MaximumSize = new Size(434, 378);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(434, 378);
            this.Name = "frmActivate";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterParent;
            this.TopMost = true;
            this.groupBoxKey.ResumeLayout(false);
            this.groupBoxKey.PerformLayout();
            this.groupBoxActivation.ResumeLayout(false);
            this.mLabelGroupBox.ResumeLayout(false);
            this.groupBoxPKey.ResumeLayout(false);
            this.groupBoxPKey.PerformLayout();
            this.groupBoxStatus.ResumeLayout(false);
            this.groupBoxStatus.PerformLayout();
            this.groupBoxReleaseInfo.ResumeLayout(false);
            this.groupBoxReleaseInfo.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
