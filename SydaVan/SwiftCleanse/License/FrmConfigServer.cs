/*
 * A WinForms dialog that shows, edits and tests the floating-licence server settings held by a
 * TurboFloat object, and shows the permissions a lease grants. The constructor makes sure a
 * licence object exists, loads the stored host and port into the text boxes, and derives
 * licenseStatus and the labels from the lease state. The lease button first saves the text-box
 * values through SaveServer and then calls RequestLease, which replaces the licence object and,
 * when permissions come back, records Success. The fields license and licenseStatus are shared by
 * every handler. Callers read them through the public properties once the dialog closes, and the
 * Ok button compares licenseStatus with Unlicensed.
 */
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using SydaVan.Engine.Cleanse;
using SydaVan.Engine.Cleanse.Params;
using SydaVan.SwiftCleanse;
using SydaVan.SwiftCleanse.License;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using wyDay.TF;

namespace SydaVan.SwiftCleanse.License
{
	public class FrmConfigServer : Office2007Form
	{
		/// <summary>
		/// Shown on the lease button. activateText is also compared with the button text to decide
		/// whether a lease is dropped before new settings are saved.
		/// </summary>
		private static string connectionFailedText = "Connection Failed";
		private static string activateText = "Activate";
		/// <summary>
		/// Passed on to the activation dialog and invoked with LicenceType.Activate when that
		/// dialog closes.
		/// </summary>
		public LicenceTypeCallback _licenceTypeChanged;

		/// <summary>
		/// Null until EnsureLicense runs. It is then replaced by each RequestLease and by the
		/// activation dialog's licence.
		/// </summary>
		private CleanseLimeLmLicense license;

		private string messageTitle;

		private ProxySettings proxySettings;

		private IContainer components;

		private GroupPanel gpSelectLimeLmLicense;

		private ButtonX btnOk;

		private ButtonX btnGetLease;

		private LabelX lbLicenseStatus;

		private LabelX lbCompany;

		private TextBox txtPort;

		private TextBox txtServer;

		private LabelX lbLicenseOk;

		private BackgroundWorker backgroundWorker;

		private GroupPanel gpConnectionConfig;

		private GroupPanel gpLicenseAccess;

		private LabelX lbStatus;

		private LabelX lbLicenseDetails;

		private GroupPanel gpFloatLicence;

		private LabelX lbFloatLicDetails;

		private ButtonX btnLimeLmConnectionStatus;

		/// <summary>
		/// Starts as Unlicensed. ResetStatus, ShowPermissions, RequestLease and the activation
		/// dialog rewrite it, and btnOk_Click reads it.
		/// </summary>
		private LicenseStatus licenseStatus = LicenseStatus.Unlicensed;

		public LicenseStatus FloatLicenseStatus
		{
			get
			{
				return this.licenseStatus;
			}
		}

		public CleanseLimeLmLicense LimeLmLicense
		{
			get
			{
				return this.license;
			}
		}

		/// <summary>
		/// Reads the current licence object's permissions, which may be null after a lease request
		/// that returned none.
		/// </summary>
		public CleansePermissions Permissions
		{
			get
			{
				return this.license.Permissions;
			}
		}

		public FrmConfigServer(CleanseLimeLmLicense cysalinLicence, ProxySettings proxySetting, LicenceTypeCallback licenceTypeCallback)
		{
			this.InitializeComponent();
			this._licenceTypeChanged = licenceTypeCallback;
			// Message box title. It is the product name, with the first 15 characters removed only
			// when that prefix equals the literal shown.
			this.messageTitle = (Application.ProductName.Length <= 15 || !Application.ProductName.Substring(0, 15).Equals("SydaVan")) ? Application.ProductName : Application.ProductName.Substring(15);
			this.ResetStatus();
			this.license = cysalinLicence;
			this.proxySettings = proxySetting;
			// The licence is created here when the argument is null, so it is non-null by the
			// checks that follow.
			this.EnsureLicense();
			// The text boxes still hold their designer values here, because LoadServerSettings
			// runs later. The branches below may overwrite this button text.
			if (this.IsServerConfigured())
			{
				this.btnGetLease.Text = FrmConfigServer.activateText;
			}
			else
			{
				this.btnGetLease.Text = FrmConfigServer.connectionFailedText;
			}
			if (this.license != null)
			{
				// A failed lease at startup is reported first. The HasLease check below still
				// decides the final status.
				if (this.license.FailedToGetLease)
				{
					this.btnGetLease.Text = FrmConfigServer.activateText;
					this.lbStatus.Text = "The connection to the licence server failed.";
					this.licenseStatus = LicenseStatus.Unlicensed;
				}
				// TurboFloat is assumed non-null once a licence exists.
				this.LoadServerSettings(this.license.TurboFloat);
				if (this.license.TurboFloat.HasLease())
				{
					this.licenseStatus = LicenseStatus.LeaseObtained;
					this.btnGetLease.Text = FrmConfigServer.activateText;
					this.lbStatus.Text = "The obtained lease from licence server is valid.";
				}
				else
				{
					this.lbStatus.Text = "The periodic checking for lease validity is off.";
					this.licenseStatus = LicenseStatus.Unlicensed;
				}
			}
			// Company and access level are shown only when permissions exist; otherwise both
			// labels are blanked.
			if (this.license != null && this.license.Permissions != null)
			{
				this.ShowPermissions();
				return;
			}
			this.lbFloatLicDetails.Text = "";
			this.lbLicenseDetails.Text = "";
		}

		/// <summary>
		/// Maps the SuperUser and Cmd flags onto one of four access descriptions. Nothing is shown
		/// when permissions are null.
		/// </summary>
		private void ShowAccessLevel()
		{
			if (this.license.Permissions != null)
			{
				if (!this.license.Permissions.SuperUser && !this.license.Permissions.Cmd)
				{
					this.lbLicenseDetails.Text = "Read only access.";
					return;
				}
				if (!this.license.Permissions.SuperUser && this.license.Permissions.Cmd)
				{
					this.lbLicenseDetails.Text = "Command line access (read only).";
					return;
				}
				if (this.license.Permissions.SuperUser && this.license.Permissions.Cmd)
				{
					this.lbLicenseDetails.Text = "Super user and command line access.";
					return;
				}
				if (this.license.Permissions.SuperUser && !this.license.Permissions.Cmd)
				{
					this.lbLicenseDetails.Text = "Super user access.";
					return;
				}
				Trace.WriteLine("User permission not handled!");
			}
		}

		/// <summary>
		/// Sets Success, puts the company name in lbFloatLicDetails and fills the access label. It
		/// is called by the constructor and by RequestLease.
		/// </summary>
		private void ShowPermissions()
		{
			try
			{
				// The status is reset first, so any failure below leaves "Access unknown." and
				// Unlicensed.
				this.ResetStatus();
				if (this.license != null && this.license.Permissions != null)
				{
					// From this line on the status stays Success, even if filling the labels
					// throws.
					this.licenseStatus = LicenseStatus.Success;
					this.lbFloatLicDetails.Text = this.license.Permissions.Company;
					this.ShowAccessLevel();
				}
			}
			catch (Exception exception)
			{
				Trace.WriteLine(string.Concat("Licence permissions could not be shown: ", exception.Message));
			}
		}

		/// <summary>
		/// Leaves lbFloatLicDetails untouched. Only the status and the access label are reset.
		/// </summary>
		private void ResetStatus()
		{
			this.licenseStatus = LicenseStatus.Unlicensed;
			this.lbLicenseDetails.Text = "Access unknown.";
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			// Closing while unlicensed ends the whole application once the user confirms. Cancel
			// keeps the dialog open.
			if (this.licenseStatus == LicenseStatus.Unlicensed)
			{
				if (MessageBox.Show("Configuration appears incomplete, are you sure you want to exit?", this.messageTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel)
				{
					return;
				}
				// Application.Exit does not return early, so the Close below still runs.
				Application.Exit();
			}
			base.Close();
		}

		/// <summary>
		/// Flow: an early exit when the stored settings are unchanged and a lease is held, then
		/// dropping the lease, validating the text, saving, and a blocking lease request.
		/// </summary>
		private void btnGetLease_Click(object sender, EventArgs e)
		{
			// Clears the red colour that a failed RequestLease leaves on the status label.
			this.lbStatus.ForeColor = Color.Black;
			// This shortcut applies only when the text boxes still match the stored server
			// settings. Editing host or port makes IsServerConfigured false, so a new save and
			// request follow.
			if (this.IsServerConfigured() && this.license.TurboFloat.HasLease())
			{
				this.lbStatus.Text = "You already have a valid lease.";
				return;
			}
			// An existing lease is released before the server settings are overwritten, so a seat
			// is not left held on the old server.
			if (this.license != null && this.btnGetLease.Text.Equals(FrmConfigServer.activateText))
			{
				this.license.DropLease();
			}
			// Only exactly empty text is rejected. Whitespace or a port such as "abc" passes and
			// fails later, inside SaveServer's try.
			if (this.txtServer.Text.Equals(string.Empty))
			{
				MessageBox.Show("A valid machine name has not been specified.", this.messageTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			if (this.txtPort.Text.Equals(string.Empty))
			{
				MessageBox.Show("A valid port number has not been specified.", this.messageTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			try
			{
				base.Cursor = Cursors.WaitCursor;
				// SaveServer needs a licence object, so one is created here if none exists yet.
				this.EnsureLicense();
				string text = this.txtServer.Text;
				// Convert.ToUInt16 throws on non-numeric text or a port above 65535; the catch
				// below reports that as a save failure, and no lease is requested.
				this.license.TurboFloat.SaveServer(text, Convert.ToUInt16(this.txtPort.Text), TF_Flags.TF_SYSTEM);
				this.lbStatus.Text = "The new licence server settings have been stored.";
			}
			catch (Exception exception)
			{
				// The cursor is reset here because this return skips the finally of the second
				// try.
				base.Cursor = Cursors.Default;
				MessageBox.Show(string.Concat("Licence server details could not be saved.\n\n", exception.Message), this.messageTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				this.lbStatus.Text = "The licence server configuration failed!";
				return;
			}
			try
			{
				base.Cursor = Cursors.WaitCursor;
				// RequestLease re-enables Ok on success with permissions or on an exception. When
				// permissions come back null, Ok stays disabled.
				this.btnOk.Enabled = false;
				// The lease is requested on the UI thread, not through backgroundWorker, so the
				// dialog blocks until GetLease returns. RequestLease catches its own exceptions
				// and re-enables Ok.
				this.RequestLease(this, null);
			}
			catch (Exception exception)
			{
				// No free leases is recorded as a status only, with no message box.
				if (exception is NoFreeLeasesException)
				{
					this.licenseStatus = LicenseStatus.NoFreeLeases;
				}
				else
				{
					MessageBox.Show(string.Concat("Could not connect to the licence server.\n\n", exception.Message), this.messageTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					this.lbStatus.Text = "Failed to connect to the licence server.";
				}
			}
			finally
			{
				base.Cursor = Cursors.Default;
			}
		}

		private void EnsureLicense()
		{
			if (this.license == null)
			{
				// Uses the same arguments as RequestLease, so both paths build the licence in the
				// same way.
				this.license = new CleanseLimeLmLicense(true, this.proxySettings);
			}
		}

		/// <summary>
		/// Errors are ignored, so the text boxes keep their current values, such as the designer's
		/// default port.
		/// </summary>
		private void LoadServerSettings(TurboFloat turboFloat)
		{
			try
			{
				string str;
				ushort num;
				turboFloat.GetServer(out str, out num);
				this.txtServer.Text = str;
				// The port is written in plain decimal, for example 16447 becomes "16447". This is
				// the same form IsServerConfigured compares against.
				this.txtPort.Text = num.ToString();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Returns true only when the stored host is non-null and both text boxes equal the stored
		/// host and port as strings. Any exception from GetServer counts as not configured.
		/// </summary>
		private bool IsServerConfigured()
		{
			try
			{
				if (this.license != null && this.license.TurboFloat != null)
				{
					string str;
					ushort num;
					this.license.TurboFloat.GetServer(out str, out num);
					// Example: stored "lic01" and 16447 match the text boxes "lic01" and "16447".
					// The text "016447" does not match, because the port is compared as a string.
					if (str != null && string.Equals(this.txtServer.Text, str) && string.Equals(this.txtPort.Text, num.ToString()))
					{
						return true;
					}
				}
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// The signature matches DoWorkEventHandler, so this is also the backgroundWorker's DoWork
		/// handler. Direct calls pass null arguments.
		/// </summary>
		private void RequestLease(object sender, DoWorkEventArgs e)
		{
			try
			{
				// Each request builds a fresh licence object, so the one passed to the constructor
				// is replaced. Callers should read LimeLmLicense after the dialog closes.
				this.license = new CleanseLimeLmLicense(true, this.proxySettings);
				this.lbStatus.Text = "Requesting a lease from the licence server...";
				// The licence file is read from the executable's folder, not from the working
				// directory.
				this.license.GetLease(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Licence.dat"));
				// Success is set only when permissions came back. A lease without permissions
				// leaves the status unchanged and blanks the labels.
				if (this.license.Permissions != null)
				{
					if (this.license.Permissions != null && this.license.TurboFloat.HasLease())
					{
						this.lbStatus.Text = "The request for lease succeeded.";
					}
					this.ShowPermissions();
					this.btnGetLease.Text = FrmConfigServer.activateText;
					this.licenseStatus = LicenseStatus.Success;
					this.btnOk.Enabled = true;
				}
				else
				{
					this.lbFloatLicDetails.Text = "";
					this.lbLicenseDetails.Text = "";
				}
			}
			catch (Exception exception)
			{
				// Any failure, whether on the connection or in the licence file, ends Unlicensed.
				// The message box is shown, then the red exception text on the status label.
				this.licenseStatus = LicenseStatus.Unlicensed;
				MessageBox.Show(string.Concat("Could not connect to the licence server.\n\n", exception.Message), this.messageTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				this.lbStatus.ForeColor = Color.Red;
				this.lbStatus.Text = exception.Message;
				this.btnOk.Enabled = true;
			}
		}

		/// <summary>
		/// Re-enables Ok after a background lease request completes.
		/// </summary>
		private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			this.btnOk.Enabled = true;
		}

		/// <summary>
		/// Requests a lease only when the current licence object holds none, creating that object
		/// first if needed.
		/// </summary>
		private void RequestLeaseIfNeeded(object sender, EventArgs e)
		{
			this.EnsureLicense();
			// HasLease is read on the licence that EnsureLicense guarantees, so a null licence
			// from the constructor never reaches this call.
			if (!this.license.TurboFloat.HasLease())
			{
				this.RequestLease(this, null);
			}
		}

		private void txtServerSettings_TextChanged(object sender, EventArgs e)
		{
			// Any edit to host or port re-enables the lease button.
			this.btnGetLease.Enabled = true;
		}

		/// <summary>
		/// Switches to per-machine activation: the floating lease is dropped and the licence is
		/// marked non-floating before the activation dialog opens.
		/// </summary>
		private void btnLimeLmConnectionStatus_Click(object sender, EventArgs e)
		{
			bool flag = false;
			// The floating lease is released before the licence object is handed to the activation
			// dialog.
			this.license.DropLease();
			this.license.IsFloating = false;
			// The activation dialog receives the same proxy settings and callback, so it can
			// report licence type changes itself.
			frmActivate frmActivate = new frmActivate(this.license, this.proxySettings, this._licenceTypeChanged)
			{
				ActivatedOffline = flag
			};
			frmActivate.ActivatedOffline = flag;
			// ShowDialog blocks until the activation dialog closes, so the values read afterwards
			// reflect its final state.
			frmActivate.ShowDialog();
			flag = frmActivate.ActivatedOffline;
			// The activation dialog's licence and status replace this form's, whatever that
			// dialog's outcome was.
			this.license = frmActivate.LimeLmLicense;
			this.licenseStatus = frmActivate.ActivateLicenseStatus;
			// The callback always fires with Activate, and this dialog closes even if activation
			// was cancelled.
			this._licenceTypeChanged(this, SydaVan.Engine.Cleanse.Params.LicenceType.Activate);
			base.Close();
		}

		/// <summary>
		/// Owned components are disposed only on explicit disposal, never on the finalizer path
		/// where disposing is false.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds and lays out the controls. It wires both text boxes' TextChanged to one handler,
		/// the three button clicks, and the backgroundWorker's DoWork to RequestLease. txtPort
		/// defaults to "16447". The placeholder texts of lbFloatLicDetails and lbLicenseDetails are
		/// overwritten by the constructor before the dialog shows.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(FrmConfigServer));
			this.gpSelectLimeLmLicense = new GroupPanel();
			this.lbLicenseOk = new LabelX();
			this.lbLicenseStatus = new LabelX();
			this.lbCompany = new LabelX();
			this.btnGetLease = new ButtonX();
			this.txtPort = new TextBox();
			this.txtServer = new TextBox();
			this.btnOk = new ButtonX();
			this.backgroundWorker = new BackgroundWorker();
			this.gpConnectionConfig = new GroupPanel();
			this.lbStatus = new LabelX();
			this.gpLicenseAccess = new GroupPanel();
			this.lbLicenseDetails = new LabelX();
			this.gpFloatLicence = new GroupPanel();
			this.lbFloatLicDetails = new LabelX();
			this.btnLimeLmConnectionStatus = new ButtonX();
			this.gpSelectLimeLmLicense.SuspendLayout();
			this.gpConnectionConfig.SuspendLayout();
			this.gpLicenseAccess.SuspendLayout();
			this.gpFloatLicence.SuspendLayout();
			base.SuspendLayout();
			this.gpSelectLimeLmLicense.BackColor = Color.Transparent;
			this.gpSelectLimeLmLicense.CanvasColor = Color.FromArgb(194, 217, 247);
			this.gpSelectLimeLmLicense.ColorSchemeStyle = eDotNetBarStyle.Office2007;
			this.gpSelectLimeLmLicense.Controls.Add(this.lbLicenseOk);
			this.gpSelectLimeLmLicense.Controls.Add(this.lbLicenseStatus);
			this.gpSelectLimeLmLicense.Controls.Add(this.lbCompany);
			this.gpSelectLimeLmLicense.Controls.Add(this.btnGetLease);
			this.gpSelectLimeLmLicense.Controls.Add(this.txtPort);
			this.gpSelectLimeLmLicense.Controls.Add(this.txtServer);
			this.gpSelectLimeLmLicense.DisabledBackColor = Color.Empty;
			this.gpSelectLimeLmLicense.Location = new System.Drawing.Point(3, 3);
			this.gpSelectLimeLmLicense.Name = "gpSelectLimeLmLicense";
			this.gpSelectLimeLmLicense.Size = new System.Drawing.Size(343, 113);
			this.gpSelectLimeLmLicense.Style.BackColor = Color.Transparent;
			this.gpSelectLimeLmLicense.Style.BackColor2 = Color.Transparent;
			this.gpSelectLimeLmLicense.Style.BackColorGradientAngle = 90;
			this.gpSelectLimeLmLicense.Style.BorderBottom = eStyleBorderType.Solid;
			this.gpSelectLimeLmLicense.Style.BorderBottomWidth = 1;
			this.gpSelectLimeLmLicense.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
			this.gpSelectLimeLmLicense.Style.BorderLeft = eStyleBorderType.Solid;
			this.gpSelectLimeLmLicense.Style.BorderLeftWidth = 1;
			this.gpSelectLimeLmLicense.Style.BorderRight = eStyleBorderType.Solid;
			this.gpSelectLimeLmLicense.Style.BorderRightWidth = 1;
			this.gpSelectLimeLmLicense.Style.BorderTop = eStyleBorderType.Solid;
			this.gpSelectLimeLmLicense.Style.BorderTopWidth = 1;
			this.gpSelectLimeLmLicense.Style.CornerDiameter = 4;
			this.gpSelectLimeLmLicense.Style.CornerType = eCornerType.Rounded;
			this.gpSelectLimeLmLicense.Style.TextColor = Color.Black;
			this.gpSelectLimeLmLicense.Style.TextLineAlignment = eStyleTextAlignment.Near;
			this.gpSelectLimeLmLicense.StyleMouseDown.CornerType = eCornerType.Square;
			this.gpSelectLimeLmLicense.StyleMouseOver.CornerType = eCornerType.Square;
			this.gpSelectLimeLmLicense.TabIndex = 0;
			this.gpSelectLimeLmLicense.Text = "Limelm Licensing";
			this.lbLicenseOk.BackgroundStyle.CornerType = eCornerType.Square;
			this.lbLicenseOk.Location = new System.Drawing.Point(251, 32);
			this.lbLicenseOk.Name = "lbLicenseOk";
			this.lbLicenseOk.Size = new System.Drawing.Size(28, 23);
			this.lbLicenseOk.TabIndex = 13;
			this.lbLicenseOk.Text = "OK";
			this.lbLicenseStatus.BackgroundStyle.CornerType = eCornerType.Square;
			this.lbLicenseStatus.Location = new System.Drawing.Point(14, 29);
			this.lbLicenseStatus.Name = "lbLicenseStatus";
			this.lbLicenseStatus.Size = new System.Drawing.Size(76, 23);
			this.lbLicenseStatus.TabIndex = 12;
			this.lbLicenseStatus.Text = "License status:";
			this.lbCompany.BackgroundStyle.CornerType = eCornerType.Square;
			this.lbCompany.Location = new System.Drawing.Point(14, 3);
			this.lbCompany.Name = "lbCompany";
			this.lbCompany.Size = new System.Drawing.Size(291, 23);
			this.lbCompany.TabIndex = 11;
			this.lbCompany.Text = "Unknown";
			this.btnGetLease.AccessibleRole = AccessibleRole.PushButton;
			this.btnGetLease.ColorTable = eButtonColor.BlueOrb;
			this.btnGetLease.Location = new System.Drawing.Point(99, 66);
			this.btnGetLease.Name = "btnGetLease";
			this.btnGetLease.Size = new System.Drawing.Size(75, 23);
			this.btnGetLease.Style = eDotNetBarStyle.StyleManagerControlled;
			this.btnGetLease.TabIndex = 59;
			this.btnGetLease.Text = "Activate";
			this.btnGetLease.Click += new EventHandler(this.btnGetLease_Click);
			this.txtPort.Location = new System.Drawing.Point(284, 32);
			this.txtPort.Name = "txtPort";
			this.txtPort.Size = new System.Drawing.Size(43, 20);
			this.txtPort.TabIndex = 9;
			this.txtPort.Text = "16447";
			this.txtPort.TextChanged += new EventHandler(this.txtServerSettings_TextChanged);
			this.txtServer.Location = new System.Drawing.Point(99, 32);
			this.txtServer.Name = "txtServer";
			this.txtServer.Size = new System.Drawing.Size(146, 20);
			this.txtServer.TabIndex = 7;
			this.txtServer.TextChanged += new EventHandler(this.txtServerSettings_TextChanged);
			this.btnOk.AccessibleRole = AccessibleRole.PushButton;
			this.btnOk.ColorTable = eButtonColor.BlueOrb;
			this.btnOk.Location = new System.Drawing.Point(190, 280);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.Style = eDotNetBarStyle.StyleManagerControlled;
			this.btnOk.TabIndex = 4;
			this.btnOk.Text = "Ok";
			this.btnOk.Click += new EventHandler(this.btnOk_Click);
			this.backgroundWorker.DoWork += new DoWorkEventHandler(this.RequestLease);
			this.backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
			this.gpConnectionConfig.BackColor = Color.Transparent;
			this.gpConnectionConfig.CanvasColor = Color.FromArgb(194, 217, 247);
			this.gpConnectionConfig.ColorSchemeStyle = eDotNetBarStyle.Office2007;
			this.gpConnectionConfig.Controls.Add(this.lbStatus);
			this.gpConnectionConfig.DisabledBackColor = Color.Empty;
			this.gpConnectionConfig.Location = new System.Drawing.Point(3, 122);
			this.gpConnectionConfig.Name = "gpConnectionConfig";
			this.gpConnectionConfig.Size = new System.Drawing.Size(343, 42);
			this.gpConnectionConfig.Style.BackColor = Color.Transparent;
			this.gpConnectionConfig.Style.BackColor2 = Color.Transparent;
			this.gpConnectionConfig.Style.BackColorGradientAngle = 90;
			this.gpConnectionConfig.Style.BorderBottom = eStyleBorderType.Solid;
			this.gpConnectionConfig.Style.BorderBottomWidth = 1;
			this.gpConnectionConfig.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
			this.gpConnectionConfig.Style.BorderLeft = eStyleBorderType.Solid;
			this.gpConnectionConfig.Style.BorderLeftWidth = 1;
			this.gpConnectionConfig.Style.BorderRight = eStyleBorderType.Solid;
			this.gpConnectionConfig.Style.BorderRightWidth = 1;
			this.gpConnectionConfig.Style.BorderTop = eStyleBorderType.Solid;
			this.gpConnectionConfig.Style.BorderTopWidth = 1;
			this.gpConnectionConfig.Style.CornerDiameter = 4;
			this.gpConnectionConfig.Style.CornerType = eCornerType.Rounded;
			this.gpConnectionConfig.Style.TextColor = Color.Black;
			this.gpConnectionConfig.Style.TextLineAlignment = eStyleTextAlignment.Near;
			this.gpConnectionConfig.StyleMouseDown.CornerType = eCornerType.Square;
			this.gpConnectionConfig.StyleMouseOver.CornerType = eCornerType.Square;
			this.gpConnectionConfig.TabIndex = 63;
			this.gpConnectionConfig.Text = "Floating Licence Connection Status";
			this.lbStatus.BackgroundStyle.CornerType = eCornerType.Square;
			this.lbStatus.Location = new System.Drawing.Point(14, -1);
			this.lbStatus.Name = "lbStatus";
			this.lbStatus.Size = new System.Drawing.Size(304, 23);
			this.lbStatus.TabIndex = 12;
			this.lbStatus.Text = "Recognised and ok!";
			this.gpLicenseAccess.BackColor = Color.Transparent;
			this.gpLicenseAccess.CanvasColor = Color.FromArgb(194, 217, 247);
			this.gpLicenseAccess.ColorSchemeStyle = eDotNetBarStyle.Office2007;
			this.gpLicenseAccess.Controls.Add(this.lbLicenseDetails);
			this.gpLicenseAccess.DisabledBackColor = Color.Empty;
			this.gpLicenseAccess.Location = new System.Drawing.Point(3, 174);
			this.gpLicenseAccess.Name = "gpLicenseAccess";
			this.gpLicenseAccess.Size = new System.Drawing.Size(343, 42);
			this.gpLicenseAccess.Style.BackColor = Color.Transparent;
			this.gpLicenseAccess.Style.BackColor2 = Color.Transparent;
			this.gpLicenseAccess.Style.BackColorGradientAngle = 90;
			this.gpLicenseAccess.Style.BorderBottom = eStyleBorderType.Solid;
			this.gpLicenseAccess.Style.BorderBottomWidth = 1;
			this.gpLicenseAccess.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
			this.gpLicenseAccess.Style.BorderLeft = eStyleBorderType.Solid;
			this.gpLicenseAccess.Style.BorderLeftWidth = 1;
			this.gpLicenseAccess.Style.BorderRight = eStyleBorderType.Solid;
			this.gpLicenseAccess.Style.BorderRightWidth = 1;
			this.gpLicenseAccess.Style.BorderTop = eStyleBorderType.Solid;
			this.gpLicenseAccess.Style.BorderTopWidth = 1;
			this.gpLicenseAccess.Style.CornerDiameter = 4;
			this.gpLicenseAccess.Style.CornerType = eCornerType.Rounded;
			this.gpLicenseAccess.Style.TextColor = Color.Black;
			this.gpLicenseAccess.Style.TextLineAlignment = eStyleTextAlignment.Near;
			this.gpLicenseAccess.StyleMouseDown.CornerType = eCornerType.Square;
			this.gpLicenseAccess.StyleMouseOver.CornerType = eCornerType.Square;
			this.gpLicenseAccess.TabIndex = 64;
			this.gpLicenseAccess.Text = "License information";
			this.lbLicenseDetails.BackgroundStyle.CornerType = eCornerType.Square;
			this.lbLicenseDetails.Location = new System.Drawing.Point(14, -1);
			this.lbLicenseDetails.Name = "lbLicenseDetails";
			this.lbLicenseDetails.Size = new System.Drawing.Size(304, 23);
			this.lbLicenseDetails.TabIndex = 13;
			this.lbLicenseDetails.Text = "This licence is for Read only usage.";
			this.gpFloatLicence.BackColor = Color.Transparent;
			this.gpFloatLicence.CanvasColor = Color.FromArgb(194, 217, 247);
			this.gpFloatLicence.ColorSchemeStyle = eDotNetBarStyle.Office2007;
			this.gpFloatLicence.Controls.Add(this.lbFloatLicDetails);
			this.gpFloatLicence.DisabledBackColor = Color.Empty;
			this.gpFloatLicence.Location = new System.Drawing.Point(3, 222);
			this.gpFloatLicence.Name = "gpFloatLicence";
			this.gpFloatLicence.Size = new System.Drawing.Size(343, 42);
			this.gpFloatLicence.Style.BackColor = Color.Transparent;
			this.gpFloatLicence.Style.BackColor2 = Color.Transparent;
			this.gpFloatLicence.Style.BackColorGradientAngle = 90;
			this.gpFloatLicence.Style.BorderBottom = eStyleBorderType.Solid;
			this.gpFloatLicence.Style.BorderBottomWidth = 1;
			this.gpFloatLicence.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
			this.gpFloatLicence.Style.BorderLeft = eStyleBorderType.Solid;
			this.gpFloatLicence.Style.BorderLeftWidth = 1;
			this.gpFloatLicence.Style.BorderRight = eStyleBorderType.Solid;
			this.gpFloatLicence.Style.BorderRightWidth = 1;
			this.gpFloatLicence.Style.BorderTop = eStyleBorderType.Solid;
			this.gpFloatLicence.Style.BorderTopWidth = 1;
			this.gpFloatLicence.Style.CornerDiameter = 4;
			this.gpFloatLicence.Style.CornerType = eCornerType.Rounded;
			this.gpFloatLicence.Style.TextColor = Color.Black;
			this.gpFloatLicence.Style.TextLineAlignment = eStyleTextAlignment.Near;
			this.gpFloatLicence.StyleMouseDown.CornerType = eCornerType.Square;
			this.gpFloatLicence.StyleMouseOver.CornerType = eCornerType.Square;
			this.gpFloatLicence.TabIndex = 65;
			this.gpFloatLicence.Text = "Float licence";
			this.lbFloatLicDetails.BackgroundStyle.CornerType = eCornerType.Square;
			this.lbFloatLicDetails.Location = new System.Drawing.Point(14, -1);
			this.lbFloatLicDetails.Name = "lbFloatLicDetails";
			this.lbFloatLicDetails.Size = new System.Drawing.Size(304, 23);
			this.lbFloatLicDetails.TabIndex = 13;
			this.lbFloatLicDetails.Text = "XXX This license lasts until XX/XX/XX.";
			this.btnLimeLmConnectionStatus.AccessibleRole = AccessibleRole.PushButton;
			this.btnLimeLmConnectionStatus.ColorTable = eButtonColor.BlueOrb;
			this.btnLimeLmConnectionStatus.Location = new System.Drawing.Point(57, 280);
			this.btnLimeLmConnectionStatus.Name = "btnLimeLmConnectionStatus";
			this.btnLimeLmConnectionStatus.Size = new System.Drawing.Size(114, 23);
			this.btnLimeLmConnectionStatus.Style = eDotNetBarStyle.StyleManagerControlled;
			this.btnLimeLmConnectionStatus.TabIndex = 68;
			this.btnLimeLmConnectionStatus.Text = "Check Licences";
			this.btnLimeLmConnectionStatus.Click += new EventHandler(this.btnLimeLmConnectionStatus_Click);
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(351, 315);
			base.Controls.Add(this.btnLimeLmConnectionStatus);
			base.Controls.Add(this.gpFloatLicence);
			base.Controls.Add(this.btnOk);
			base.Controls.Add(this.gpLicenseAccess);
			base.Controls.Add(this.gpSelectLimeLmLicense);
			base.Controls.Add(this.gpConnectionConfig);
			base.EnableGlass = true;
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.MaximumSize = new System.Drawing.Size(367, 310);
			base.Name = "FrmConfigServer";
			base.ShowInTaskbar = false;
			base.SizeGripStyle = SizeGripStyle.Hide;
			base.StartPosition = FormStartPosition.CenterParent;
			base.Text = "Licensing Configuration";
			base.TopMost = true;
			this.gpSelectLimeLmLicense.ResumeLayout(false);
			this.gpSelectLimeLmLicense.PerformLayout();
			this.gpConnectionConfig.ResumeLayout(false);
			this.gpLicenseAccess.ResumeLayout(false);
			this.gpFloatLicence.ResumeLayout(false);
			base.ShowIcon = false;
			base.ResumeLayout(false);
		}
	}
}
