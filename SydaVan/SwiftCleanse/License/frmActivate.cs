/*
 * Shows a dialog for viewing and changing the application's licence. It can activate a typed key
 * online, re-check an activation, save activation or deactivation request files, and apply an
 * activation file. Every handler works on the shared licence object in _cysalinLmLicense, together
 * with _offlineActivation and _dialogResult. A handler may replace or create the licence object,
 * then calls UpdateUI to redraw the labels from it and set _dialogResult, which the caller reads
 * through ActivateLicenseStatus once the dialog is done. Button captions also act as state: both
 * click handlers compare a caption with BTN_SAVE_REQUEST to choose an action. Closing while the
 * state is trial or unlicensed offers to exit the whole application.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using SydaVan.Engine.Cleanse.Common;
using SydaVan.Engine.Cleanse.Params;
using System.Drawing;
using SydaVan.SwiftCleanse.Common;

namespace SydaVan.SwiftCleanse.License
{
    /// <summary>
    /// Takes its styling from the DotNetBar Office2007Form base. Outside code reaches it only
    /// through the four read-only properties and the read/write ActivatedOffline property.
    /// </summary>
    public class frmActivate : Office2007Form
    {
        #region Member Variables

        private LicenceTypeCallback _licenceTypeCallback;
        /// <summary>
        /// The licence object every handler reads. The constructor, InitialiseLmPKey,
        /// ActivateOnline, Refresh and SaveDeactivationRequest can each swap in a new instance, so
        /// the object held here can differ from the one passed to the constructor.
        /// </summary>
        private CleanseLimeLmLicense _cysalinLmLicense;

        //                                    123456789012345678
        private const string BTN_ACTIVATE = "Activate";
        /// <summary>
        /// Caption the constructor gives btnDeactivate when the licence is not activated. UpdateUI
        /// later replaces it whenever permissions exist.
        /// </summary>
        private const string BTN_DEACTIVATE = "Deactivate";
        /// <summary>
        /// Compared by exact string with the Text of btnActivate and btnDeactivate. Changing a
        /// caption elsewhere therefore changes which action a click runs.
        /// </summary>
        private const string BTN_SAVE_REQUEST = "Save Request File";

        /// <summary>
        /// Written into the status label by the constructor for a licence that is not activated,
        /// and by UpdateUI when the offline flag is false.
        /// </summary>
        private const string TRIAL_NOT_ACTIVATED = "Not Activated";
        /// <summary>
        /// The status text UpdateUI shows whenever _offlineActivation is true and permissions
        /// exist.
        /// </summary>
        private const string TRIAL_ACTIVATION_FAILED = "Activation failed";
        /// <summary>
        /// Set as the btnDeactivate caption after DeactivateOnline succeeds.
        /// </summary>
        private const string TRIAL_DEACTIVATION_FAILED = "Save Deactivation File";

        /// <summary>
        /// Restored as the offline group title by UpdateUI, after DeactivateOnline or
        /// SaveDeactivationRequest changed it.
        /// </summary>
        private const string TITLE_OFFLINE_ACTIVATION = "Offline Activation";

        /// <summary>
        /// Only the constructor sets this, when an activated licence reports an internet error with
        /// no grace days left. Nothing clears it, so every Close click prompts afterwards.
        /// </summary>
        private bool IsTrial;          

        /// <summary>
        /// True after an activation file was applied or ActivatedOffline was set to true. UpdateUI
        /// reads it for the status text and result, and InitialiseLmPKey and Refresh pass it to a
        /// new licence instance.
        /// </summary>
        private bool _offlineActivation;

        /// <summary>
        /// Starts as Unlicensed. It is changed by the constructor, UpdateUI, the activation and
        /// refresh paths and deactivation, and HandleBtnClose reads it to decide whether to prompt.
        /// </summary>
        private LicenseStatus _dialogResult = LicenseStatus.Unlicensed;

        /// <summary>
        /// Passed to every licence instance this class creates, so all of them use the same proxy.
        /// </summary>
        private SydaVan.Engine.Cleanse.Params.ProxySettings _proxySettings;
        private System.ComponentModel.IContainer components;
        private ButtonX btnClose;
        /// <summary>
        /// No filter is set, so any file can be chosen and passed to ActivateFromFile.
        /// </summary>
        private OpenFileDialog openFileDialog1;
        /// <summary>
        /// The designer sets the filter and default extension. Each save path sets FileName just
        /// before showing the dialog.
        /// </summary>
        private SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.GroupBox grpProductKey;
        private LabelX lblProdKey;
        private TextBox txtProdKey;
        private System.Windows.Forms.GroupBox grpActivation;
        private ButtonX btnRefresh;
        private ButtonX btnActivate;
        private System.Windows.Forms.GroupBox grpOfflineActivation;
        private ButtonX btnOpen;
        private ButtonX btnDeactivate;
        private System.Windows.Forms.GroupBox grpPermissions;
        private System.Windows.Forms.GroupBox grpstatus;
        private LabelX lblLicense;
        private LabelX lblActivationStatus;
        private LabelX lblServerResponse;
        private System.Windows.Forms.GroupBox grpLicense;
        private LabelX lblCompany;
        private System.Windows.Forms.LinkLabel lnkWhatsThis;
        private LabelX lblExpDays;
        #endregion
        //-------------------------------------------
        #region Properties

        public string AppName
        {
            // Example: if _appName is the 15-character trial prefix followed by more text, only
            // that trailing text is returned. Both the window title and every message box title
            // use this value.
            get
            {
                // Only names longer than 15 characters are checked. When the first 15 characters
                // equal the trial prefix, the rest is returned. A prefix of any other length never
                // matches, so the name comes back unchanged.
                if (_appName.Length > 15)
                {
                    // The outer length check guarantees at least 16 characters, so Substring(0,
                    // 15) cannot throw and Substring(15) is never empty.
                    if (_appName.Substring(0, 15).Equals(CleanseConstants.TRIAL_LICENSE_PREFIX))
                    {
                        return _appName.Substring(15);
                    }
                }

                return _appName;
            }
        }

        /// <summary>
        /// Returns whatever the current licence instance holds, which can be null. The methods in
        /// this class test for null before reading its members.
        /// </summary>
        public CleansePermissions Permissions
        {
            // Throws if no licence object was set, as happens with the parameterless constructor.
            get { return _cysalinLmLicense.Permissions; }
        }

        /// <summary>
        /// Returns the current instance, which handlers may have replaced. Reading it after the
        /// dialog is done gives the last instance created.
        /// </summary>
        public CleanseLimeLmLicense LimeLmLicense
        {
            get { return _cysalinLmLicense; }
        }

        /// <summary>
        /// The form's own LicenseStatus value. It is separate from Form.DialogResult, which this
        /// class never sets.
        /// </summary>
        public LicenseStatus ActivateLicenseStatus
        {
            get { return _dialogResult; }
        }
        #endregion
        //-------------------------------------------
        private string _appName = CleanseConstants.APP_VERSION;

        /// <summary>
        /// Leaves the licence and proxy settings null, so Permissions, LimeLmLicense and any button
        /// that reaches the licence fail until one is set.
        /// </summary>
        public frmActivate()
        {
            InitializeComponent();
        }

        #region Constructors

        /// <summary>
        /// Lets the caller mark the licence as activated from a file. PostOnlineActivation,
        /// DeactivateOnline and OpenActivationFile also change the underlying flag, without
        /// redrawing.
        /// </summary>
        public bool ActivatedOffline
        {
            get { return _offlineActivation; }
            // Setting the flag redraws at once, so the licence object must already exist.
            set
            {
                _offlineActivation = value;
                UpdateUI();
            }
        }

        /// <summary>
        /// The order of steps matters. The controls must exist before Text and the captions are
        /// set, and the licence must be non-null before IsActivated is read.
        /// </summary>
        public frmActivate(CleanseLimeLmLicense cysalinLmLicense, SydaVan.Engine.Cleanse.Params.ProxySettings proxySetting, LicenceTypeCallback licenceTypeCallback)
        {
            _licenceTypeCallback = licenceTypeCallback;

            try
            {
                InitializeComponent();

                // AppName depends only on _appName, which the field initialiser sets first, so it
                // can be read before the licence is assigned.
                Text = String.Concat(AppName, CleanseTrans.feActivationLicensingActivate);

                // The passed licence can be null or lack an activation object. InitialiseLmPKey,
                // called next, replaces it in either case.
                _cysalinLmLicense = cysalinLmLicense;
                _proxySettings = proxySetting;

                // Must follow the proxy assignment, because a new licence instance made here is
                // built with _proxySettings.
                InitialiseLmPKey();

                if (_cysalinLmLicense.IsActivated)
                {
                    if (_cysalinLmLicense.IsActivated)
                    {
                        btnActivate.Text = CleanseTrans.feActivationLicensingUpdate;
                        // This Activated value is provisional. The grace check below or UpdateUI
                        // can still turn it into Unlicensed.
                        _dialogResult = LicenseStatus.Activated;
                        btnDeactivate.Text = CleanseTrans.feActivationLicensingDeactivate;
                    }
                    else
                    {
                        btnActivate.Text = CleanseTrans.feActivationLicensingUpdate;
                        btnDeactivate.Text = BTN_DEACTIVATE;
                    }

                    // Even an activated licence counts as unlicensed once the server can't be
                    // reached and no grace days remain. IsTrial then makes Close offer to exit the
                    // application.
                    if (_cysalinLmLicense.InternetError && _cysalinLmLicense.Activation.GraceDaysLeft < 1)
                    {
                        _dialogResult = LicenseStatus.Unlicensed;
                        IsTrial = true;
                    }
                }
                else
                {
                    // Blanks the licence labels before the not-activated texts are written into
                    // the status and server labels.
                    UpdateLicenseInfoDefault();
                    btnActivate.Text = CleanseTrans.feActivationLicensingUpdate;
                    lblActivationStatus.Text = TRIAL_NOT_ACTIVATED;
                    lblServerResponse.Text = TRIAL_NOT_ACTIVATED;
                    
                    btnActivate.Text = CleanseTrans.feActivationLicensingUpdate;
                    btnDeactivate.Text = BTN_DEACTIVATE;
                }

                // UpdateUI can overwrite the _dialogResult chosen above.
                UpdateUI();
            }
            catch
            {
                // Any failure during setup still leaves a usable dialog with blank licence fields.
                // _dialogResult keeps whatever value it had when the failure happened.
                UpdateLicenseInfoDefault();
                // The catch does not set IsTrial, so closing prompts only if _dialogResult is
                // still Unlicensed.
                btnActivate.Text = CleanseTrans.feActivationLicensingUpdate;
            }
        }

        /// <summary>
        /// The online button runs the deactivation path when its caption equals the save-request
        /// text. With any other caption it activates the key typed into txtProdKey.
        /// </summary>
        private void HandleBtnActivateClick(object sender, EventArgs e)
        {
            if (btnActivate.Text != BTN_SAVE_REQUEST)
            {
                // false picks the new-activation prefix for the message PostOnlineActivation
                // shows.
                ActivateOnline(false);
            }
            else
            {
                // false makes DeactivateOnline ask the user to confirm before deactivating.
                DeactivateOnline(false);
            }
        }

        /// <summary>
        /// The updatePermissions flag only chooses the message prefix in PostOnlineActivation. The
        /// single call in this class passes false.
        /// </summary>
        private void ActivateOnline(bool updatePermissions)
        {
            try
            {
                // An empty key shows the error text with no title or icon, and the licence object
                // is left untouched.
                if ((txtProdKey.Text != ""))
                {
                    // This path uses the two-argument constructor, so no offline flag or file path
                    // is passed, unlike InitialiseLmPKey.
                    if ((_cysalinLmLicense.Activation == null))
                    {
                        // Replaces an instance that has no activation object before the key is
                        // checked.
                        _cysalinLmLicense = new CleanseLimeLmLicense(false, _proxySettings);
                    }

                    // Activation is attempted only when the key passes the check and is saved.
                    // Otherwise the IsActivated check below decides.
                    if (_cysalinLmLicense.Activation.CheckAndSavePKey(txtProdKey.Text))
                    {
                        // Success is judged afterwards by IsActivated rather than by this call.
                        _cysalinLmLicense.Activation.ActivateKey(CleanseConstants.LIBUUID);
                    }
                    if ((_cysalinLmLicense.IsActivated))
                    {
                        // The return skips both the retry and the error message.
                        PostOnlineActivation(updatePermissions);
                        return;
                    }

                    //  Check again.
                    _cysalinLmLicense.RetryVerification();
                    if ((_cysalinLmLicense.IsActivated))
                    {
                        PostOnlineActivation(updatePermissions);
                        return;
                    }
                    else
                    {
                        // After a second failed check only the status label and a message change.
                        // _dialogResult keeps its previous value.
                        lblActivationStatus.Text = CleanseTrans.feActivationLicensingApplictionError;
                        MessageBox.Show(CleanseTrans.feActivationLicensingApplictionError, AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    MessageBox.Show(CleanseTrans.feActivationLicensingApplictionError);
                }
            }
            catch (wyDay.TurboActivate.PkeyMaxUsedException PkMaxUsed)
            {
                // Uses the same text prefix as the general catch below. The two differ by the
                // appended exception message and by the stored result.
                MessageBox.Show(String.Concat(CleanseTrans.feActivationLicensingProductKeyMaxiumum, PkMaxUsed.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Records why activation failed so the caller can read it from
                // ActivateLicenseStatus.
                _dialogResult = LicenseStatus.MaxActivationsUsed;
            }
            catch (wyDay.TurboActivate.PkeyRevokedException)
            {
                MessageBox.Show(CleanseTrans.feActivationLicensingPrudctKeyRevoked, AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                _dialogResult = LicenseStatus.Revoked;
            }
            catch (Exception ex)
            {
                // Other failures leave _dialogResult as it was.
                MessageBox.Show(String.Concat(CleanseTrans.feActivationLicensingProductKeyMaxiumum, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Reached only after IsActivated is true. It redraws the dialog, reports an expired,
        /// non-genuine or successful licence, and resets both button captions.
        /// </summary>
        private void PostOnlineActivation(bool updatePermissions)
        {
            string update = CleanseTrans.feActivationLicensingNewActivation;
            if (updatePermissions)
            {
                // The trial-activation text replaces the default prefix only when the caller asked
                // for it.
                update = CleanseTrans.feActivationLicensingTrialActivation;
            }

            // Cleared before UpdateUI so the status and Refresh button reflect an online
            // activation.
            _offlineActivation = false;

            // With no permissions no message is shown, and only the button captions below change.
            if (_cysalinLmLicense.Permissions != null)
            {
                // UpdateUI may set _dialogResult to Activated. The first two branches below then
                // override it with Unlicensed.
                UpdateUI();

                if (_cysalinLmLicense.Permissions.LicenceExpired)
                {
                    MessageBox.Show(String.Concat(update, CleanseTrans.feActivationLicensingExpired), AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // An expired or non-genuine licence keeps the dialog result Unlicensed even
                    // though activation itself succeeded.
                    _dialogResult = LicenseStatus.Unlicensed;
                }
                else if (_cysalinLmLicense.Permissions.NotGenuineOrRevoked)
                {
                    MessageBox.Show(String.Concat(update, CleanseTrans.feActivationLicensingNotGenuine), AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    _dialogResult = LicenseStatus.Unlicensed;
                }
                else
                {
                    // The success branch keeps the result UpdateUI chose.
                    MessageBox.Show(String.Concat(update, CleanseTrans.feActivationLicensingActivatedSuccessfully), AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

            // These captions are written even when permissions are null, replacing anything
            // UpdateUI set.
            btnActivate.Text = CleanseTrans.feActivationLicensingUpdate;
            btnDeactivate.Text = CleanseTrans.feActivationLicensingDeactivate;
        }

        /// <summary>
        /// Called only from UpdateUI, after Permissions was found to be non-null.
        /// </summary>
        private void UpdateLicenseInfo()
        {
            // Word wrap is turned on here and off by UpdateLicenseInfoDefault, so long expiry text
            // wraps only while licence details are shown.
            lblLicense.WordWrap = true;
            // The cast drops any fraction, so 12.9 days left shows as 12.
            int daysLeft = (int)_cysalinLmLicense.Permissions.DaysLeft;
            // Three cases, split on calendar dates only: before the expiry date; more than 7 days
            // past it; or inside the 7-day window after it. Example: expiry 1 March and today 4
            // March gives the third case, with 8 March minus 4 March = 4 days left.
            if ((DateTime.Now.Date < _cysalinLmLicense.Permissions.Expires.Date))
            {

                // The format string receives the expiry year and the truncated number of days
                // left.
                lblLicense.Text = String.Format(CleanseTrans.feActivationLicensingLicenseDaysUntilExpiry, 
                                                 _cysalinLmLicense.Permissions.Expires.Year, daysLeft);
            }
            else if ((DateTime.Now.Date > _cysalinLmLicense.Permissions.Expires.AddDays(7).Date))
            {
                // In this branch the label shows only the expiry year, with no day count.
                lblLicense.Text = String.Concat(CleanseTrans.feActivationLicensingTrialExpiresInYear, _cysalinLmLicense.Permissions.Expires.Year);
            }
            else
            {
                // Counts from the expiry plus 7 days back to midnight today. If Expires carries a
                // time of day, dt.Days drops the part day.
                System.TimeSpan dt = _cysalinLmLicense.Permissions.Expires.AddDays(7) - DateTime.Now.Date;
                // Only this branch changes the font, and UpdateLicenseInfoDefault does not change
                // it back, so the new font stays for later texts.
                lblLicense.Font = IconHandling.CreatePoppinsFont();
                lblLicense.Text = String.Format(CleanseTrans.feActivationLicensingTrialExpiresInYearPlusDays, 
                                                _cysalinLmLicense.Permissions.Expires.Year, dt.Days);
            }

            // Runs last so it replaces whichever expiry text was chosen above.
            if (_cysalinLmLicense.Permissions.NotGenuineOrRevoked)
            {
                lblLicense.Text = CleanseTrans.feActivationLicensingNotGenuine;
            }
        }

        /// <summary>
        /// Writes a summary of the licence's access into lblServerResponse. With null permissions
        /// nothing changes, so the label keeps its earlier text.
        /// </summary>
        private void UpdatePermissions()
        {
            if ((_cysalinLmLicense.Permissions != null))
            {
                // The two flags give four combinations, and each branch takes one of them.
                if ((!_cysalinLmLicense.Permissions.SuperUser && !_cysalinLmLicense.Permissions.Cmd))
                {
                    // Neither flag set means reporting-only access.
                    lblServerResponse.Text = CleanseTrans.feActivationLicensingReportingOnly;
                }
                else if ((!_cysalinLmLicense.Permissions.SuperUser && _cysalinLmLicense.Permissions.Cmd))
                {
                    lblServerResponse.Text = CleanseTrans.feActivationLicensingCmdAccessOnly;
                }
                else if ((_cysalinLmLicense.Permissions.SuperUser && _cysalinLmLicense.Permissions.Cmd))
                {
                    lblServerResponse.Text = CleanseTrans.feActivationLicensingAllPermissionsAllowed;
                }
                else if ((_cysalinLmLicense.Permissions.SuperUser && !_cysalinLmLicense.Permissions.Cmd))
                {
                    lblServerResponse.Text = CleanseTrans.feActivationLicensingNoCmdAccess;
                }
                else
                {
                    //  Shouldn't get here...
                    MessageBox.Show(CleanseTrans.feActivationLicensingApplictionError);
                }
            }
        }

        /// <summary>
        /// Central redraw used by the constructor, the ActivatedOffline setter,
        /// PostOnlineActivation, Refresh, SaveDeactivationRequest and OpenActivationFile. It
        /// rereads everything from the current licence object, and a null licence ends in the catch
        /// below.
        /// </summary>
        private void UpdateUI()
        {
            try
            {
                // Clears the labels first, so they stay blank when there are no permissions.
                UpdateLicenseInfoDefault();

                if (_cysalinLmLicense.Permissions != null)
                {
                    // Replaces whichever activate caption the caller set.
                    btnActivate.Text = CleanseTrans.feActivationLicensingUpdate;
                    UpdateLicenseInfo();
                    lblCompany.Text = _cysalinLmLicense.Permissions.Company;
                    UpdatePermissions();

                    // The offline flag chooses the status text and whether Refresh starts enabled.
                    if (_offlineActivation)
                    {
                        lblActivationStatus.Text = TRIAL_ACTIVATION_FAILED;
                        btnRefresh.Enabled = false;
                    }
                    else
                    {
                        lblActivationStatus.Text = TRIAL_NOT_ACTIVATED;
                        btnRefresh.Enabled = true;
                    }

                    // Restores the title that DeactivateOnline and SaveDeactivationRequest change.
                    grpOfflineActivation.Text = TITLE_OFFLINE_ACTIVATION;
                    // Overwrites the caption the constructor chose whenever permissions exist.
                    // This caption is one of those HandleBtnSaveClick compares.
                    btnDeactivate.Text = CleanseTrans.feActivationLicensingOpen;
                    // Copies the licence's key into the text box, replacing anything the user had
                    // typed.
                    txtProdKey.Text = _cysalinLmLicense.Permissions.ProductKey;
                    // An offline activation counts when IsGenuine holds. Otherwise the licence
                    // counts unless NotGenuine is set.
                    if (_offlineActivation == true && _cysalinLmLicense.IsGenuine)
                    {
                        _dialogResult = LicenseStatus.Activated;
                    }
                    else if (_cysalinLmLicense.NotGenuine == false)
                    {
                        _dialogResult = LicenseStatus.Activated;
                    }
                    else
                    {
                        // A NotGenuine licence keeps the previous _dialogResult and shows the
                        // not-genuine text in place of the permissions summary.
                        lblServerResponse.Text = CleanseTrans.feActivationLicensingNotGenuine;
                        lblServerResponse.Font = IconHandling.CreatePoppinsFont();
                    }
                }
                else
                {
                    // Without permissions the licence counts as unlicensed, whatever IsActivated
                    // says.
                    _dialogResult = LicenseStatus.Unlicensed;
                }

                // Runs after the branches above, so its value is the one Refresh keeps.
                btnRefresh.Enabled = _cysalinLmLicense.IsActivated;
            }
            catch (Exception ex)
            {
                // Any failure while redrawing leaves the licence treated as unlicensed.
                MessageBox.Show(String.Concat(CleanseTrans.feActivationLicensingApplictionError, ex.Message));
                _dialogResult = LicenseStatus.Unlicensed;
            }
        }

        /// <summary>
        /// Clears the labels that show licence details. The status label and the button captions
        /// are left unchanged.
        /// </summary>
        private void UpdateLicenseInfoDefault()
        {
            lblLicense.WordWrap = false;
            lblServerResponse.Text = CleanseTrans.feActivationLicensingNone;
            lblCompany.Text = "";
            lblLicense.Text = "";
            // This later assignment is the one that stays, so the server label ends blank.
            lblServerResponse.Text = "";
        }

        /// <summary>
        /// Both prompts use the same text. They differ only in what triggers them: the trial flag,
        /// or an Unlicensed result.
        /// </summary>
        private void HandleBtnClose(object sender, EventArgs e)
        {
            // A trial or unlicensed state asks first. OK exits the whole application and Cancel
            // keeps the dialog open.
            if (IsTrial)
            {
                if (MessageBox.Show(CleanseTrans.feActivationLicensingUnableToLogin, AppName, 
                                    MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                {
                    return;
                }

                // Execution continues past Exit, so the Close call below still runs.
                Application.Exit();
            }
            else if (_dialogResult == LicenseStatus.Unlicensed)
            {
                if (MessageBox.Show(CleanseTrans.feActivationLicensingUnableToLogin, AppName, 
                                    MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                {
                    return;
                }

                Application.Exit();
            }

            // Reached when licensed, or after OK was pressed above.
            Close();
        }

        /// <summary>
        /// Passing true skips the confirmation prompt.
        /// </summary>
        private void DeactivateOnline(bool message)
        {
            if (!message)
            {
                if (MessageBox.Show(CleanseTrans.feActivationLicensingDeactivateMessage, AppName, 
                                    MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                {
                    return;
                }
            }

            try
            {
                // Makes sure a licence instance exists before Deactivate is called on it.
                InitialiseLmPKey();

                // If Deactivate throws, the flag, labels, captions and _dialogResult stay as they
                // were.
                _cysalinLmLicense.Deactivate();
                // Cleared so that a licence created later is not treated as offline.
                _offlineActivation = false;
                lblActivationStatus.Text = CleanseTrans.feActivationLicensingDeactivatedSuccessfully;
                btnDeactivate.Text = TRIAL_DEACTIVATION_FAILED;
                // Resets the activate caption, so the next online click tries activation again.
                btnActivate.Text = CleanseTrans.feActivationLicensingUpdate;

                UpdateLicenseInfoDefault();
                // After deactivation the caller must treat the product as unlicensed.
                _dialogResult = LicenseStatus.Unlicensed;

                // Caption change points the user to the offline deactivation request.
                grpOfflineActivation.Text = CleanseTrans.feActivationLicensingOfflineDeactivationRequest;
                // Refresh stays disabled until UpdateUI runs again and finds the licence
                // activated.
                btnRefresh.Enabled = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Concat(CleanseTrans.feActivationLicensingApplictionError, ex.Message), AppName, 
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Called before any licence member is used in the constructor, DeactivateOnline,
        /// SaveTrialActivationRequest and OpenActivationFile.
        /// </summary>
        private void InitialiseLmPKey()
        {
            // Creates a licence only when none exists or it has no activation object. An existing
            // instance is reused as it is.
            if (_cysalinLmLicense == null || _cysalinLmLicense.Activation == null)
            {                
                // The offline flag is read only here, at creation. Changing _offlineActivation
                // later does not affect an instance that already exists.
                _cysalinLmLicense = new CleanseLimeLmLicense(false, _offlineActivation, _proxySettings, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CleanseConstants.LIBUUID));
            }
        }

        /// <summary>
        /// Rebuilds and re-verifies the licence, redraws the dialog, then reports the first failing
        /// check or success.
        /// </summary>
        private void HandleBtnRefreshClick(object sender, EventArgs e)
        {
            string errorMessage = "";

            try
            {
                // Always starts from a new instance, so any state held by the previous one is
                // dropped before verifying.
                _cysalinLmLicense = new CleanseLimeLmLicense(false, _offlineActivation, _proxySettings, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CleanseConstants.LIBUUID));

                // Verification runs on the new instance before any of its state is read below.
                _cysalinLmLicense.RetryVerification();

                // Captured before UpdateUI runs, so the result reflects the verification just
                // made.
                bool isActivated = _cysalinLmLicense.IsActivated;

                // With no connection the dialog is not redrawn. A warning appears only while grace
                // days remain, and with zero days the method returns silently.
                if (_cysalinLmLicense.InternetError)
                {
                    // Read only when the server could not be reached, so the count refers to the
                    // offline grace period.
                    int graceDays = _cysalinLmLicense.Activation.GraceDaysLeft;

                    if (graceDays > 0)
                    {
                        MessageBox.Show(string.Format(CleanseTrans.feActivationLicensingInternalError, graceDays), 
                                        AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    return;
                }

                // Redraws from the new instance before the checks below. Their outcome can still
                // override the result UpdateUI set.
                UpdateUI();

                // The first reason that matches wins, so revocation is reported ahead of every
                // other problem.
                if (_cysalinLmLicense.IsRevoked)
                {
                    // A revoked licence is reported first, even if it also fails the other checks.
                    errorMessage = CleanseTrans.feActivationLicensingRevoked;
                }
                else if (!isActivated)
                {
                    errorMessage = CleanseTrans.feActivationLicensingNotActivated;
                }
                else if (_cysalinLmLicense.Permissions == null)
                {
                    errorMessage = String.Concat(AppName, CleanseTrans.feActivationLicensingConfigurationWorrupted);
                }
                else if ((_cysalinLmLicense.Permissions.LicenceExpired))
                {
                    errorMessage = string.Format(CleanseTrans.feActivationLicensingExpiredOn, _cysalinLmLicense.Permissions.Expires);
                }
                else if (_cysalinLmLicense.NotGenuine)
                {
                    errorMessage = CleanseTrans.feActivationLicensingNotGenuine;
                }
                else if (_cysalinLmLicense.InternetError && _cysalinLmLicense.Activation.GraceDaysLeft < 1)
                {
                    errorMessage = CleanseTrans.feActivationLicensingNetworkError;
                }
                else if (!_cysalinLmLicense.IsGenuine)
                {
                    if (_cysalinLmLicense.InternetError)
                    {
                        int days = _cysalinLmLicense.Activation.GraceDaysLeft;

                        if (days > 0)
                        {
                            MessageBox.Show(string.Format(CleanseTrans.feActivationLicensingMinimumTimeBetweenSubsequentChecks, days), 
                                            AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                    else
                    {
                        // With a connection, a licence that is not genuine reports the reset text.
                        errorMessage = CleanseTrans.feActivationLicensingHaveBeenReset;
                    }
                }

                // An empty message means every check passed.
                if ((errorMessage != ""))
                {
                    // Only failures change _dialogResult here. On success it keeps the value
                    // UpdateUI set.
                    _dialogResult = LicenseStatus.Unlicensed;
                    MessageBox.Show(String.Concat(CleanseTrans.feActivationLicensingWasNotSuccessfull, errorMessage), AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    MessageBox.Show(CleanseTrans.feActivationLicensingWasSuccessfull, AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                // An exception leaves _dialogResult unchanged and uses a warning icon rather than
                // an error icon.
                MessageBox.Show(String.Concat(CleanseTrans.feActivationLicensingWasNotSuccessfull, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void HandleBtnSaveClick(object sender, EventArgs e)
        {
            // A deactivation request is saved only for an activated licence whose button doesn't
            // show the save-request caption. Every other case saves an activation request.
            if (_cysalinLmLicense != null)
            {
                if ((_cysalinLmLicense.IsActivated))
                {
                    if ((btnDeactivate.Text != BTN_SAVE_REQUEST))
                    {
                        // The user must confirm, since the request is meant to be completed on
                        // another computer.
                        if (MessageBox.Show(CleanseTrans.feActivPromptDiffPC, AppName, 
                                            MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                        {
                            return;
                        }

                        // The return keeps an activation request from also being written.
                        SaveDeactivationRequest();
                        return;
                    }
                }
            }

            // Reached for a null licence, an inactive one, or a save-request caption.
            SaveTrialActivationRequest();
        }

        /// <summary>
        /// Checks the key, asks the user for a path, then writes an activation request file for
        /// that key.
        /// </summary>
        private void SaveTrialActivationRequest()
        {
            // An empty key is rejected before the save dialog opens.
            if ((txtProdKey.Text == ""))
            {
                MessageBox.Show(CleanseTrans.feActivationLicensingEnterProductKey);
                return;
            }

            // The suggested file name includes the key, so each key gets its own request file.
            saveFileDialog1.FileName = string.Concat(CleanseTrans.feActivationLicensingTempFile, txtProdKey.Text, CleanseConstants.REQUEST_EXTENTION);
            // Cancelling the save dialog ends the method with no change.
            if ((saveFileDialog1.ShowDialog(this) == DialogResult.OK))
            {
                try
                {
                    string filePath = saveFileDialog1.FileName;
                    // Makes sure a licence with an activation object exists before
                    // CheckAndSavePKey is called.
                    InitialiseLmPKey();

                    // The request file is written only when the key passes the check and is saved.
                    if (_cysalinLmLicense.Activation.CheckAndSavePKey(txtProdKey.Text))
                    {
                        // Nothing is shown when the file is written successfully.
                        _cysalinLmLicense.Activation.ActivationRequestToFile(filePath, CleanseConstants.LIBUUID);
                    }
                    else
                    {
                        // Reached when the key check fails, and the request file is not written.
                        MessageBox.Show(CleanseTrans.feActivationLicensingApplictionError, AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(String.Concat(CleanseTrans.feActivationLicensingApplictionError, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void SaveDeactivationRequest()
        {
            // Needs Permissions to be set, since the file name includes its product key.
            saveFileDialog1.FileName = string.Concat(CleanseTrans.feActivationLicensingDeactivateRequestFile, _cysalinLmLicense.Permissions.ProductKey, CleanseConstants.REQUEST_EXTENTION);

            // Cancelling keeps the current licence instance and the current labels.
            if ((saveFileDialog1.ShowDialog(this) != DialogResult.OK))
            {
                return;
            }

            try
            {
                string filePath = saveFileDialog1.FileName;
                _cysalinLmLicense.Activation.DeactivationRequestToFile(filePath);
                //  The above sets an internal reference to the product key (when successful)
                //  thus we must start a new instance now
                _cysalinLmLicense = new CleanseLimeLmLicense(false, false, _proxySettings, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CleanseConstants.LIBUUID));
                // UpdateUI runs before the labels below, because it would otherwise overwrite
                // them.
                UpdateUI();
                // Written after UpdateUI so these texts replace what it set.
                lblActivationStatus.Text = CleanseTrans.feActivationLicensingDeactivatedSuccessfully;
                btnDeactivate.Text = CleanseTrans.feActivationLicensingDeactivated;
                // The button caption tells the user the application has to be restarted.
                btnActivate.Text = CleanseTrans.feActivationLicensingRestartApplication;
                // Deactivation finishes only once the saved request is processed, so it is shown
                // as pending.
                grpOfflineActivation.Text = CleanseTrans.feActivationLicensingDeactivationPending;
                return;
            }
            catch (Exception ex)
            {
                // On failure the old licence instance stays and no labels change.
                MessageBox.Show(string.Concat(CleanseTrans.feActivationLicensingFailedToCreateRequestFile, ex.Message), 
                                AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void HandleBtnOpenClick(object sender, EventArgs e)
        {
            OpenActivationFile();
        }

        /// <summary>
        /// Applies a file the user chooses, marks the state as offline, checks the result, and
        /// redraws only when every check passes.
        /// </summary>
        private void OpenActivationFile()
        {
            if ((openFileDialog1.ShowDialog(this) == DialogResult.OK))
            {
                // The path is read only after OK, so cancelling does nothing.
                string filePath = openFileDialog1.FileName;

                try
                {
                    string errorMessage = "";

                    // Makes sure a licence instance exists before the activation file is applied
                    // to it.
                    InitialiseLmPKey();

                    // If this throws, the catch below blanks the labels and _offlineActivation
                    // keeps its earlier value.
                    _cysalinLmLicense.Activation.ActivateFromFile(filePath);

                    // Set before the checks so a later UpdateUI treats the licence as activated
                    // offline.
                    _offlineActivation = true;

                    // Set whether or not the checks below pass.
                    btnActivate.Text = CleanseTrans.feActivationLicensingUpdate;

                    // These checks are in priority order, and the first reason found is the one
                    // reported.
                    if (_cysalinLmLicense.IsRevoked)
                    {
                        // Revocation is checked before permissions, so a revoked file reports that
                        // reason even when permissions are missing.
                        errorMessage = CleanseTrans.feActivationLicensingRevoked;
                    }
                    else if (_cysalinLmLicense.Permissions == null)
                    {
                        //  No permissions - we've been tampered with
                        errorMessage = String.Concat(AppName, CleanseTrans.feActivationLicensingConfigurationWorrupted);
                    }
                    else if (_cysalinLmLicense.Permissions.LicenceExpired)
                    {
                        errorMessage = string.Format(CleanseTrans.feActivationLicensingExpiredOn, _cysalinLmLicense.Permissions.Expires);

                    }
                    else if (!_cysalinLmLicense.IsGenuine)
                    {
                        // The genuine check runs last and only when permissions exist and the
                        // licence has not expired.
                        errorMessage = CleanseTrans.feActivationLicensingNotGenuine;
                    }

                    // An empty message means the file activated a valid licence.
                    if ((errorMessage != ""))
                    {
                        // The dialog is not redrawn on failure, so the labels keep their earlier
                        // content while _offlineActivation stays true.
                        _dialogResult = LicenseStatus.Unlicensed;
                        MessageBox.Show(String.Concat(CleanseTrans.feActivationLicensingActivationFileIsNotValid, errorMessage), AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        // With _offlineActivation now true, UpdateUI shows TRIAL_ACTIVATION_FAILED
                        // as the status and sets Activated when IsGenuine holds.
                        UpdateUI();
                        MessageBox.Show(CleanseTrans.feActivationLicensingActivated, AppName, MessageBoxButtons.OK);
                    }
                }
                catch (Exception ex)
                {
                    // A file that can't be applied clears the shown licence details.
                    UpdateLicenseInfoDefault();
                    // This message has no title or icon, unlike most in this class.
                    MessageBox.Show(String.Concat(CleanseTrans.feActivationLicensingFailedToActivateFromRequestFile, ex.Message));
                    // UpdateLicenseInfoDefault does not touch the status label, so it is set here.
                    lblActivationStatus.Text = CleanseTrans.feActivationLicensingActivationFailed;
                }
            }
        }
        #endregion
        //-------------------------------------------
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose, not during
            // finalisation.
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            // Lets the base form release its own handle and child controls.
            base.Dispose(disposing);
        }

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmActivate));
            this.btnClose = new DevComponents.DotNetBar.ButtonX();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.grpProductKey = new System.Windows.Forms.GroupBox();
            this.lblProdKey = new DevComponents.DotNetBar.LabelX();
            this.txtProdKey = new System.Windows.Forms.TextBox();
            this.grpActivation = new System.Windows.Forms.GroupBox();
            this.btnRefresh = new DevComponents.DotNetBar.ButtonX();
            this.btnActivate = new DevComponents.DotNetBar.ButtonX();
            this.grpOfflineActivation = new System.Windows.Forms.GroupBox();
            this.btnOpen = new DevComponents.DotNetBar.ButtonX();
            this.btnDeactivate = new DevComponents.DotNetBar.ButtonX();
            this.grpPermissions = new System.Windows.Forms.GroupBox();
            this.lblServerResponse = new DevComponents.DotNetBar.LabelX();
            this.grpstatus = new System.Windows.Forms.GroupBox();
            this.lblActivationStatus = new DevComponents.DotNetBar.LabelX();
            this.lblLicense = new DevComponents.DotNetBar.LabelX();
            this.grpLicense = new System.Windows.Forms.GroupBox();
            this.lblCompany = new DevComponents.DotNetBar.LabelX();
            this.lblExpDays = new DevComponents.DotNetBar.LabelX();
            this.lnkWhatsThis = new System.Windows.Forms.LinkLabel();
            this.grpProductKey.SuspendLayout();
            this.grpActivation.SuspendLayout();
            this.grpOfflineActivation.SuspendLayout();
            this.grpPermissions.SuspendLayout();
            this.grpstatus.SuspendLayout();
            this.grpLicense.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnClose.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnClose.Location = new System.Drawing.Point(168, 309);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.HandleBtnClose);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.DefaultExt = "tah";
            this.saveFileDialog1.FileName = "";
            this.saveFileDialog1.Filter = "License Activation(*.tah)|*.tah";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "";
            // 
            // grpProductKey
            // 
            this.grpProductKey.Controls.Add(this.lnkWhatsThis);
            this.grpProductKey.Controls.Add(this.lblExpDays);
            this.grpProductKey.Controls.Add(this.lblProdKey);
            this.grpProductKey.Controls.Add(this.txtProdKey);
            this.grpProductKey.Location = new System.Drawing.Point(12, 47);
            this.grpProductKey.Name = "grpProductKey";
            this.grpProductKey.Size = new System.Drawing.Size(396, 110);
            this.grpProductKey.TabIndex = 65;
            this.grpProductKey.TabStop = false;
            this.grpProductKey.Text = "Product Key";
            // 
            // lblProdKey
            // 
            // 
            // 
            // 
            this.lblProdKey.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblProdKey.Location = new System.Drawing.Point(8, 14);
            this.lblProdKey.Name = "lblProdKey";
            this.lblProdKey.Size = new System.Drawing.Size(382, 23);
            this.lblProdKey.TabIndex = 4;
            this.lblProdKey.Text = "Enter product key : ";
            // 
            // txtProdKey
            // 
            this.txtProdKey.Location = new System.Drawing.Point(8, 40);
            this.txtProdKey.Name = "txtProdKey";
            this.txtProdKey.Size = new System.Drawing.Size(382, 20);
            this.txtProdKey.TabIndex = 3;
            // 
            // grpActivation
            // 
            this.grpActivation.Controls.Add(this.btnRefresh);
            this.grpActivation.Controls.Add(this.btnActivate);
            this.grpActivation.Location = new System.Drawing.Point(12, 163);
            this.grpActivation.Name = "grpActivation";
            this.grpActivation.Size = new System.Drawing.Size(148, 48);
            this.grpActivation.TabIndex = 66;
            this.grpActivation.TabStop = false;
            this.grpActivation.Text = "Online Activation";
            // 
            // btnRefresh
            // 
            this.btnRefresh.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnRefresh.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnRefresh.Location = new System.Drawing.Point(76, 19);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.PopupSide = DevComponents.DotNetBar.ePopupSide.Bottom;
            this.btnRefresh.Size = new System.Drawing.Size(66, 23);
            this.btnRefresh.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnRefresh.TabIndex = 63;
            this.btnRefresh.Text = "&Check Now";
            this.btnRefresh.Click += new System.EventHandler(this.HandleBtnRefreshClick);
            // 
            // btnActivate
            // 
            this.btnActivate.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnActivate.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnActivate.Location = new System.Drawing.Point(6, 19);
            this.btnActivate.Name = "btnActivate";
            this.btnActivate.Size = new System.Drawing.Size(66, 23);
            this.btnActivate.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnActivate.TabIndex = 62;
            this.btnActivate.Text = "Refresh";
            this.btnActivate.Click += new System.EventHandler(this.HandleBtnActivateClick);
            // 
            // grpOfflineActivation
            // 
            this.grpOfflineActivation.Controls.Add(this.btnOpen);
            this.grpOfflineActivation.Controls.Add(this.btnDeactivate);
            this.grpOfflineActivation.Location = new System.Drawing.Point(164, 163);
            this.grpOfflineActivation.Name = "grpOfflineActivation";
            this.grpOfflineActivation.Size = new System.Drawing.Size(244, 48);
            this.grpOfflineActivation.TabIndex = 67;
            this.grpOfflineActivation.TabStop = false;
            this.grpOfflineActivation.Text = "Offline Activation";
            // 
            // btnOpen
            // 
            this.btnOpen.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnOpen.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnOpen.Location = new System.Drawing.Point(124, 19);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.RenderColorTableGradient = false;
            this.btnOpen.Size = new System.Drawing.Size(114, 23);
            this.btnOpen.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnOpen.TabIndex = 63;
            this.btnOpen.Text = "Activate From File";
            this.btnOpen.Click += new System.EventHandler(this.HandleBtnOpenClick);
            // 
            // btnDeactivate
            // 
            this.btnDeactivate.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnDeactivate.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnDeactivate.Location = new System.Drawing.Point(6, 19);
            this.btnDeactivate.Name = "btnDeactivate";
            this.btnDeactivate.Size = new System.Drawing.Size(114, 23);
            this.btnDeactivate.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnDeactivate.TabIndex = 62;
            this.btnDeactivate.Text = "&Save Request File";
            this.btnDeactivate.Click += new System.EventHandler(this.HandleBtnSaveClick);
            // 
            // grpPermissions
            // 
            this.grpPermissions.Controls.Add(this.lblServerResponse);
            this.grpPermissions.Location = new System.Drawing.Point(12, 215);
            this.grpPermissions.Name = "grpPermissions";
            this.grpPermissions.Size = new System.Drawing.Size(396, 40);
            this.grpPermissions.TabIndex = 68;
            this.grpPermissions.TabStop = false;
            this.grpPermissions.Text = "Permissions";
            // 
            // lblServerResponse
            // 
            this.lblServerResponse.AutoSize = true;
            // 
            // 
            // 
            this.lblServerResponse.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblServerResponse.Location = new System.Drawing.Point(9, 19);
            this.lblServerResponse.Name = "lblServerResponse";
            this.lblServerResponse.Size = new System.Drawing.Size(68, 15);
            this.lblServerResponse.TabIndex = 55;
            this.lblServerResponse.Text = "Server Response";
            // 
            // grpstatus
            // 
            this.grpstatus.Controls.Add(this.lblActivationStatus);
            this.grpstatus.Controls.Add(this.lblLicense);
            this.grpstatus.Location = new System.Drawing.Point(12, 3);
            this.grpstatus.Name = "grpstatus";
            this.grpstatus.Size = new System.Drawing.Size(396, 40);
            this.grpstatus.TabIndex = 69;
            this.grpstatus.TabStop = false;
            this.grpstatus.Text = "Status";
            // 
            // lblActivationStatus
            // 
            this.lblActivationStatus.AutoSize = true;
            // 
            // 
            // 
            this.lblActivationStatus.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblActivationStatus.Location = new System.Drawing.Point(9, 19);
            this.lblActivationStatus.Name = "lblActivationStatus";
            this.lblActivationStatus.Size = new System.Drawing.Size(45, 15);
            this.lblActivationStatus.TabIndex = 55;
            this.lblActivationStatus.Text = "lblActivationStatus";
            // 
            // lblLicense
            // 
            this.lblLicense.AutoSize = true;
            // 
            // 
            // 
            this.lblLicense.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblLicense.Location = new System.Drawing.Point(115, 19);
            this.lblLicense.Name = "lblLicense";
            this.lblLicense.Size = new System.Drawing.Size(50, 15);
            this.lblLicense.TabIndex = 54;
            this.lblLicense.Text = "lblLicense";
            // 
            // grpLicense
            // 
            this.grpLicense.Controls.Add(this.lblCompany);
            this.grpLicense.Location = new System.Drawing.Point(12, 259);
            this.grpLicense.Name = "grpLicense";
            this.grpLicense.Size = new System.Drawing.Size(396, 40);
            this.grpLicense.TabIndex = 70;
            this.grpLicense.TabStop = false;
            this.grpLicense.Text = "License";
            // 
            // lblCompany
            // 
            this.lblCompany.AutoSize = true;
            // 
            // 
            // 
            this.lblCompany.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblCompany.Location = new System.Drawing.Point(9, 19);
            this.lblCompany.Name = "lblCompany";
            this.lblCompany.Size = new System.Drawing.Size(50, 15);
            this.lblCompany.TabIndex = 55;
            this.lblCompany.Text = "Activated";
            // 
            // lblExpDays
            // 
            // 
            // 
            // 
            this.lblExpDays.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblExpDays.Location = new System.Drawing.Point(8, 66);
            this.lblExpDays.Name = "lblExpDays";
            this.lblExpDays.Size = new System.Drawing.Size(382, 22);
            this.lblExpDays.TabIndex = 5;
            this.lblExpDays.Text = "Expires : ";
            // 
            // lnkWhatsThis
            // 
            this.lnkWhatsThis.AutoSize = true;
            this.lnkWhatsThis.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lnkWhatsThis.Location = new System.Drawing.Point(6, 85);
            this.lnkWhatsThis.Name = "lnkWhatsThis";
            this.lnkWhatsThis.Size = new System.Drawing.Size(164, 13);
            this.lnkWhatsThis.TabIndex = 55;
            this.lnkWhatsThis.TabStop = true;
            this.lnkWhatsThis.Text = "What\'s this?";
            // 
            // frmActivate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(418, 339);
            this.Controls.Add(this.grpLicense);
            this.Controls.Add(this.grpstatus);
            this.Controls.Add(this.grpPermissions);
            this.Controls.Add(this.grpProductKey);
            this.Controls.Add(this.grpOfflineActivation);
            this.Controls.Add(this.grpActivation);
            this.Controls.Add(this.btnClose);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(434, 378);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(434, 378);
            this.Name = "frmActivate";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.TopMost = true;
            this.grpProductKey.ResumeLayout(false);
            this.grpProductKey.PerformLayout();
            this.grpActivation.ResumeLayout(false);
            this.grpOfflineActivation.ResumeLayout(false);
            this.grpPermissions.ResumeLayout(false);
            this.grpPermissions.PerformLayout();
            this.grpstatus.ResumeLayout(false);
            this.grpstatus.PerformLayout();
            this.grpLicense.ResumeLayout(false);
            this.grpLicense.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
