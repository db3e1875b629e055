using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using DevComponents.DotNetBar;
using SydaVan.Engine.Cleanse.Params;
using SydaVan.IWebSuppressClient;
using SydaVan.SwiftCleanse;
using SydaVan.SwiftCleanse.License;
using SydaVan.WebSuppressClient;

internal partial class LicenseForm : Office2007Form
{
    // Fields

    private ServiceEndPoint _eServer;
    private CleanseSystemSettings _oSettings;
    private CleanseLimeLmLicense _oLicence;


    private string _strClientId;
    private string _strClientPassword;
    private LicenseStatus _eStatus;
    private LicenceTypeCallback _pPartitionsProcessed_Callback;

    // Constants
    private const int frmWidth_Small = 300;

    private CredentialTester _oTester;
    private frmSwiftCoreSettings _oCoreSettings;
    private ValidationResult _oCurrentResult;

    /// <summary>
    /// If set this dictates to let the user know what is going on.
    /// </summary>
    public Image LogoImage
    {
        set
        {
            picWorking.Image = value;
            // value must be a Bitmap, or the cast throws InvalidCastException.
            this.Icon = System.Drawing.Icon.FromHandle(((Bitmap)value).GetHicon());
        }
    }


    public Size LogoSize
    {
        set
        {
            picWorking.Size = value;
            // Keeps the picture's right edge at x = 505. The designer's width of 216 gives x =
            // 289.
            picWorking.Location = new Point(505 - value.Width, picWorking.Location.Y);

            // The server group is narrowed to frmWidth_Small when the picture is taller than the
            // group. Otherwise it takes the credentials group's width.
            if (picWorking.Size.Height > gpServerFiles.Height)
            {
                gpServerFiles.Size = new Size(frmWidth_Small, gpServerFiles.Size.Height);
            }
            else
            {
                gpServerFiles.Size = new Size(gpCCredentialsCorrect.Size.Width, gpServerFiles.Size.Height);
            }
        }
    }

    public CredentialTester CredentialTester
    {
        get { return _oTester; }
        set { _oTester = value; }
    }

    public frmSwiftCoreSettings CoreSettings
    {
        get { return _oCoreSettings; }
        set { _oCoreSettings = value; }
    }

    public string FirstInfoText
    {
        get
        {
            return txtClientId.Text;
        }
        set
        {
            txtClientId.Text = value;
        }
    }

    public string SecondInfoText
    {
        get
        {
            return txtClientPassword.Text;
        }
        set
        {
            txtClientPassword.Text = value;
        }
    }

    public ServiceEndPoint ServiceEndPoint
    {
        get
        {
            return _eServer;
        }
        set
        {
            _eServer = value;
            // The window title follows the endpoint. Any value not listed falls back to a generic
            // title.
            switch (_eServer)
            {
                case ServiceEndPoint.Live:
                    this.Text = StringTable.LookupString(19867);
                    break;
                case ServiceEndPoint.UAT:
                    this.Text = StringTable.LookupString(19735);
                    break;
                case ServiceEndPoint.Dev:
                    this.Text = StringTable.LookupString(19813);
                    break;
                default:
                    this.Text = StringTable.LookupString(19806);
                    break;
            }

            // CoreSettings may be null when this setter runs, so it is only updated when present.
            if (CoreSettings != null)
            {
                CoreSettings.Service = _eServer;
            }
        }
    }

    /// <summary>
    /// Returns the file's last write time as text, or "Unknown" if reading it throws. A missing
    /// file returns a placeholder date rather than throwing, so it does not reach the fallback.
    /// </summary>
    public static string DecryptOrFallback(string fileName)
    {
        try
        {
            return System.IO.File.GetLastWriteTime(fileName).ToString();
        }
        catch (Exception)
        {
            return "Unknown";
        }
    }

    /// <summary>
    /// Fields and CoreSettings are set before the ServiceEndPoint setter runs, so that setter can
    /// pass the endpoint on to CoreSettings. oLicence must not be null, because its Permissions are
    /// read below.
    /// </summary>
    public LicenseForm(ref CleanseSystemSettings oSettings, frmSwiftCoreSettings oCoreSettings, string strFirstInfo, string strSecondInfo, ServiceEndPoint eServer, CleanseLimeLmLicense oLicence, string strClientId, string strClientPassword, LicenceTypeCallback pPartitionsProcessed_Callback)
    {
        _strClientId = strClientId;
        _strClientPassword = strClientPassword;
        _oLicence = oLicence;
        _oSettings = oSettings;
        CoreSettings = oCoreSettings;
        InitializeComponent();
        _pPartitionsProcessed_Callback = pPartitionsProcessed_Callback;

        // This title is replaced when ServiceEndPoint is assigned further down, so the
        // endpoint-specific title is the one shown.
        this.Text = string.Format(StringTable.LookupString(19656), this.AssemblyTitle);
        lblUserName.Text = string.Format(StringTable.LookupString(19510), this.AssemblyVersion);
        lblPassword.Text = string.Format(StringTable.LookupString(19490), this.AssemblyCompany, DateTime.Now.Year);
        lblEndpoint.Text = this.AssemblyProduct;

        FirstInfoText = strFirstInfo;
        SecondInfoText = strSecondInfo;
        ServiceEndPoint = eServer;

        // Null Permissions mean there is no licence; otherwise expiry details are shown.
        if (_oLicence.Permissions == null)
        {
            DisplayNoLicence();
        }
        else
        {
            DisplayLicenceDetails();
        }
    }

    #region Implement Visual Properties

    /// <summary>
    /// Uses the first title attribute, and falls back to the executable name when there is none or
    /// it is empty.
    /// </summary>
    public string AssemblyTitle
    {
        get
        {
            // Get all Title attributes on this assembly
            object[] attributes = typeof(Program).Assembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
            // If there is at least one Title attribute
            if (attributes.Length > 0)
            {
                // Select the first one
                AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
                // If it is not an empty string, return it
                if (titleAttribute.Title != "")
                    return titleAttribute.Title;
            }
            // If there was no Title attribute, or if the Title attribute was the empty string, return the .exe name
            return System.IO.Path.GetFileNameWithoutExtension(typeof(Program).Assembly.CodeBase);
        }
    }

    public string AssemblyVersion
    {
        get
        {
            return typeof(Program).Assembly.GetName().Version.ToString();
        }
    }

    public string AssemblyDescription
    {
        get
        {
            // Get all Description attributes on this assembly
            object[] attributes = typeof(Program).Assembly.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
            // If there aren't any Description attributes, return an empty string
            if (attributes.Length == 0)
                return "";
            // If there is a Description attribute, return its value
            return ((AssemblyDescriptionAttribute)attributes[0]).Description;
        }
    }

    public string AssemblyProduct
    {
        get
        {
            // Get all Product attributes on this assembly
            object[] attributes = typeof(Program).Assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
            // If there aren't any Product attributes, return an empty string
            if (attributes.Length == 0)
                return "";
            // If there is a Product attribute, return its value
            return ((AssemblyProductAttribute)attributes[0]).Product;
        }
    }

    public string AssemblyCopyright
    {
        get
        {
            // Get all Copyright attributes on this assembly
            object[] attributes = typeof(Program).Assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
            // If there aren't any Copyright attributes, return an empty string
            if (attributes.Length == 0)
                return "";
            // If there is a Copyright attribute, return its value
            return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
        }
    }

    public string AssemblyCompany
    {
        get
        {
            // Get all Company attributes on this assembly
            object[] attributes = typeof(Program).Assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
            // If there aren't any Company attributes, return an empty string
            if (attributes.Length == 0)
                return "";
            // If there is a Company attribute, return its value
            return ((AssemblyCompanyAttribute)attributes[0]).Company;
        }
    }
    #endregion

    private void linkDataSource_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        linkDataSource.LinkVisited = true;
        // The link text is appended to a fixed prefix to form what Process.Start opens.
        Process.Start(StringTable.LookupString(19538) + linkDataSource.Text);
    }

    private void btnResetWaitTimeMinutes_Click(object sender, EventArgs e)
    {
        // The previous cursor is saved and put back in finally, so an XML or clipboard failure
        // does not leave the wait cursor showing.
        Cursor oPreviousCursor = this.Cursor;
        this.Cursor = Cursors.WaitCursor;
        try
        {
            XmlDocument oDoc = new XmlDocument();
            XmlElement xeRoot = (XmlElement)oDoc.AppendChild(oDoc.CreateElement(StringTable.LookupString(16434)));

            XmlNode xnBody = oDoc.CreateElement(StringTable.LookupString(22411));
            xeRoot.AppendChild(xnBody);

            XmlNode xnServer = oDoc.CreateElement(StringTable.LookupString(22515));
            xnBody.AppendChild(xnServer);

            XmlNode xnServerHeader = oDoc.CreateElement(StringTable.LookupString(22464));
            xnServer.AppendChild(xnServerHeader);

            XmlNode xnVersion = oDoc.CreateElement(StringTable.LookupString(22472));
            xnVersion.InnerText = lblUserName.Text;
            xnServer.AppendChild(xnVersion);

            XmlNode xnLicence = oDoc.CreateElement(StringTable.LookupString(26762));
            xnLicence.InnerText = lblCredentialsClient.Text;
            xnServer.AppendChild(xnLicence);

            XmlNode xnServerFooter = oDoc.CreateElement(StringTable.LookupString(26832));
            xnServer.AppendChild(xnServerFooter);

            XmlNode xnInfo = oDoc.CreateElement(StringTable.LookupString(28635));
            xnBody.AppendChild(xnInfo);

            XmlNode xnFirstInfo = oDoc.CreateElement(StringTable.LookupString(25392));
            xnFirstInfo.InnerText = this.FirstInfoText;
            xnInfo.AppendChild(xnFirstInfo);

            XmlNode xnSecondInfo = oDoc.CreateElement(StringTable.LookupString(31938));
            xnSecondInfo.InnerText = this.SecondInfoText;
            xnInfo.AppendChild(xnSecondInfo);

            XmlNode xnInfoList = oDoc.CreateElement(StringTable.LookupString(32569));
            xnInfo.AppendChild(xnInfoList);

            XmlNode xnInfoItem = oDoc.CreateElement(StringTable.LookupString(32535));
            xnInfoList.AppendChild(xnInfoItem);

            XmlNode xnExtra = oDoc.CreateElement(StringTable.LookupString(32264));
            xnBody.AppendChild(xnExtra);

            XmlNode xnExtraItem = oDoc.CreateElement(StringTable.LookupString(32535));
            xnExtra.AppendChild(xnExtraItem);

            XmlNode xnFirstFooter = oDoc.CreateElement(StringTable.LookupString(29477));
            xnBody.AppendChild(xnFirstFooter);

            XmlNode xnSecondFooter = oDoc.CreateElement(StringTable.LookupString(29462));
            xnBody.AppendChild(xnSecondFooter);

            XmlDocument oSourceDoc = new XmlDocument();
            // FirstInfoText and SecondInfoText name the two settings files, each of well-formed XML
            // with a root element, or Load throws. Nothing here catches that; the finally block only
            // restores the cursor and the clipboard is left untouched.
            oSourceDoc.Load(this.FirstInfoText);
            // Imported documents go under the root, after the body, so the copied XML holds the
            // built skeleton first and then both settings documents.
            XmlNode xnFirstImport = oDoc.ImportNode(oSourceDoc.DocumentElement, true);
            xeRoot.AppendChild(xnFirstImport);

            // Reloading oSourceDoc does not affect the node imported above, because ImportNode
            // made a deep copy owned by oDoc.
            oSourceDoc.Load(this.SecondInfoText);
            XmlNode xnSecondImport = oDoc.ImportNode(oSourceDoc.DocumentElement, true);
            xeRoot.AppendChild(xnSecondImport);

            // Clipboard calls need the UI (STA) thread, which a click handler runs on.
            Clipboard.Clear();
            Clipboard.SetText(oDoc.OuterXml);
        }
        finally
        {
            this.Cursor = oPreviousCursor;
        }
    }

    private void linkHelp_Click(object sender, EventArgs e)
    {
        Process.Start(StringTable.LookupString(29348));
    }

    private void btnShowSysSettings_Click(object sender, EventArgs e)
    {
        // Activation licences go through activation, with the offline flag; all other types go
        // through server configuration. After either dialog closes, its licence info and status
        // are copied back whatever way it was closed, so cancelling can clear the licence.
        if (_oSettings.LmLicenceType == LicenceType.Activate)
        {
            frmActivate oActivate = new frmActivate(_oLicence, _oSettings.Proxy, _pPartitionsProcessed_Callback);
            oActivate.ActivatedOffline = _oSettings.ActivatedOffline;
            oActivate.ShowDialog();
            _oSettings.ActivatedOffline = oActivate.ActivatedOffline;
            _oLicence.Permissions = oActivate.Permissions;
            _eStatus = oActivate.ActivateLicenseStatus;
        }
        else
        {
            FrmConfigServer oConfigServer = new FrmConfigServer(_oLicence, _oSettings.Proxy, _pPartitionsProcessed_Callback);
            oConfigServer.ShowDialog();
            _oLicence.Permissions = oConfigServer.Permissions;
            _eStatus = oConfigServer.FloatLicenseStatus;
        }

        // Refreshes the display from whatever Permissions the dialog left behind.
        if (_oLicence.Permissions == null)
        {
            DisplayNoLicence();
        }
        else
        {
            DisplayLicenceDetails();
        }
    }

    private void DisplayLicenceDetails()
    {
        lblCredentialsStatus.Text = StringTable.LookupString(29392);
        lblCredentialsClient.Text = _oLicence.Permissions.ToString();

        // Before the expiry date the normal expiry text and numeric status are shown. On the
        // expiry day itself the comparison is false, so that day falls through to the grace-period
        // branch below.
        if (DateTime.Now.Date < _oLicence.Permissions.Expires.Date)
        {
            lblCredentialsServer.Text = string.Format(StringTable.LookupString(30258), _oLicence.Permissions.Expires.ToString(StringTable.LookupString(2556)), (int)_eStatus);
            return;
        }

        // More than 7 days past expiry, the expired text is appended to whatever the label already
        // holds rather than replacing it.
        if (DateTime.Now.Date > _oLicence.Permissions.Expires.AddDays(7).Date)
        {
            lblCredentialsServer.Text = lblCredentialsServer.Text + StringTable.LookupString(2893) + _oLicence.Permissions.Expires.ToString(StringTable.LookupString(2556));
            return;
        }

        // Days left in a 7-day grace period after expiry. For example, with expiry on the 10th and
        // today the 12th, 17 minus 12 gives 5 days.
        TimeSpan tsRemaining = _oLicence.Permissions.Expires.AddDays(7) - DateTime.Now.Date;
        // Within the grace period the label turns red. The other branches never reset ForeColor,
        // so it stays red once set.
        lblCredentialsServer.ForeColor = Color.Red;
        lblCredentialsServer.Text = StringTable.LookupString(2893)
            + _oLicence.Permissions.Expires.ToString(StringTable.LookupString(2556))
            + StringTable.LookupString(2576)
            + tsRemaining.Days.ToString()
            + StringTable.LookupString(4059);
    }

    private void DisplayNoLicence()
    {
    }

    /// <summary>
    /// The check runs on the thread pool. Any code other than Authenticated counts as Rejected, so
    /// this method never produces Expired.
    /// </summary>
    private async Task<ValidationResult> ValidateCredentialsAsync()
    {
        CredentialTesterResult oTestResult = await Task.Run<CredentialTesterResult>(new Func<Task<CredentialTesterResult>>(CredentialCheckAsync));

        ValidationResult oResult;
        if (oTestResult.Code != CredentialTesterResultCode.Authenticated)
        {
            oResult = new ValidationResult();
            oResult.Outcome = ValidationOutcome.Rejected;
        }
        else
        {
            oResult = new ValidationResult();
            oResult.Outcome = ValidationOutcome.Accepted;
        }

        return oResult;
    }

    public ValidationResult CurrentResult
    {
        get { return _oCurrentResult; }
        set { _oCurrentResult = value; }
    }

    private async Task<CredentialTesterResult> CredentialCheckAsync()
    {
        // Uses the id and password given to the constructor, not the text shown in the client
        // settings labels.
        return await this.CredentialTester.Test(_eServer, _strClientId, _strClientPassword);
    }

    /// <summary>
    /// The numbers run from worst to best outcome; ServiceUnavailable, added last, says nothing of
    /// the credentials.
    /// </summary>
    public enum ValidationOutcome
    {
        Rejected = 0,
        Expired = 1,
        Accepted = 2,
        // Set by the main window when the service itself can't be reached.
        ServiceUnavailable = 3,

    }
    public class ValidationResult
    {
        public ValidationResult()
            : base()
        {
        }

        public ValidationResult(ValidationOutcome eOutcome)
        {
            this.Outcome = eOutcome;
        }


        ValidationOutcome _eOutcome;
        public ValidationOutcome Outcome
        {
            get { return _eOutcome; }
            set { _eOutcome = value; }
        }
    }

    /// <summary>
    /// CurrentResult must be assigned before this button is clicked, and CoreSettings must be set
    /// for the Accepted case to open it. An outcome outside the three listed does nothing.
    /// </summary>
    private void btnRetry_Click(object sender, EventArgs e)
    {
        switch (CurrentResult.Outcome)
        {
            case ValidationOutcome.Rejected:
                {
                    MessageBox.Show(StringTable.LookupString(3804), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    break;
                }

            case ValidationOutcome.Expired:
                {
                    MessageBox.Show(StringTable.LookupString(7787), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    break;
                }

            case ValidationOutcome.Accepted:
                {
                    CoreSettings.ShowDialog();
                    break;
                }

        }
    }
}
