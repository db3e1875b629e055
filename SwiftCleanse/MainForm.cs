/*
 * Runs a four-step wizard window for a data-cleansing job and ties it to licensing, web-service
 * credentials and program updates. On Load it resolves the program and data folders, loads the
 * system settings and default options from XML, verifies the licence (the program exits if that
 * fails) and picks the credentials for the configured service end point. On Shown it tests those
 * credentials off the UI thread, may show the restore-settings dialog, starts the optional
 * resource-update check and a repeating service monitor, and arms an hourly licence recheck. Every
 * tab move passes through superTabControl_SelectedTabChanging, which validates the step, copies
 * its values into _userOptions and prepares output fields before a run. _systemSettings, _license,
 * _serviceEndPoint and the two credential fields are shared by most methods, and Load must fill
 * them, in its order, before the later steps read them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Media;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using SydaVan.Engine.Cleanse.Api;
using SydaVan.Engine.Cleanse.Params;
using SydaVan.Engine.Cleanse.Params.Enums;
using SydaVan.IWebSuppressClient;
using SydaVan.IWebSuppressClient.Models;
using SydaVan.SwiftBase.DataDefinitions.Output;
using SydaVan.SwiftBase.Winforms.BaseUI;
using SydaVan.SwiftCleanse.License;
using SydaVan.SwiftCleanse.Properties;
using SydaVan.SwiftCleanse.UpdateHelper;
using SydaVan.WebSuppressClient;
using wyDay.Controls;
using wyDay.TF;
using ButtonX = DevComponents.DotNetBar.ButtonX;
using UpdateType = wyDay.Controls.UpdateType;

namespace SydaVan.SwiftCleanse
{
    /// <summary>
    /// Main form built on frmSwiftBase. toolStrip1, buxNext, NextButtonText, _applicationName,
    /// SetConnectionStatus and EnableUserInterface are inherited from that base form, and the
    /// protected overrides below supply the licence, settings, help and update hooks that it calls.
    /// </summary>
    public class MainForm : frmSwiftBase
    {
        #region MemberData

        /// <summary>
        /// Null until the first VerifyLicense call creates it. Afterwards it supplies the
        /// permissions read across the form: partner, super-user flag, days left and the client id
        /// and secret for each end point. Its lease is dropped when the form closes.
        /// </summary>
        private CleanseLimeLmLicense _license;
        /// <summary>
        /// Path inside _dataFolder, set in MainForm_Load. The settings are written back here after
        /// licence checks, licence-type changes, settings edits and the first launch.
        /// </summary>
        private string _systemSettingsFile;
        /// <summary>
        /// Passed by ref to the licence dialogs, so after such a dialog this field may hold a
        /// different instance than before.
        /// </summary>
        private CleanseSystemSettings _systemSettings;
        /// <summary>
        /// Path inside _dataFolder for the default job options, read in
        /// FillFromPartnerConnectionStringIfNecessary and written by the default-options editor.
        /// </summary>
        private string _defaultOptionsFile;
        /// <summary>
        /// Template for new jobs; PopulateAuxControlsFromCoreSettings clones its Params and Output
        /// into _userOptions so that tab edits never change the template.
        /// </summary>
        private CleanseDefaultOptions _defaultOptions;
        /// <summary>
        /// External updater executable beside the program. It serves the silent resource check, the
        /// follow-up full update and the manual update button.
        /// </summary>
        private string _updaterPath;
        /// <summary>
        /// Set together with _webServicePassword only by SelectEndPointCredentials, from the
        /// licence permissions for the current end point. Both are null while the licence or its
        /// permissions are null.
        /// </summary>
        private string _webServiceUser;
        private string _webServicePassword;
        /// <summary>
        /// Proxy server last applied to _proxy. Comparing it with _systemSettings.Proxy.Server is
        /// how a proxy change is detected in ChangeServiceEndPoint and mmSettings_Click.
        /// </summary>
        private string _proxyAddress;
        private WebProxy _proxy;

        /// <summary>
        /// Copied from the settings on Load. SelectEndPointCredentials can force it back to Live,
        /// so it may differ from _systemSettings.Service.
        /// </summary>
        private ServiceEndPoint _serviceEndPoint;
        private string _credentialStorePath;
        /// <summary>
        /// The tester and the monitor both receive _proxy when they are built, so they are rebuilt
        /// whenever the proxy address changes.
        /// </summary>
        private CredentialTester _credentialTester;
        private ServiceMonitor _serviceMonitor;

        /// <summary>
        /// The job being assembled by the four tabs. It is replaced outright when a job file is
        /// opened and refilled from the defaults by ResetToDefaults.
        /// </summary>
        private UserOptionsCleanse _userOptions;
        /// <summary>
        /// One restore-settings dialog reused for every end-point switch; it is also handed to
        /// LicenseForm. MainForm_Shown uses a separate, fresh instance.
        /// </summary>
        private frmSwiftCoreSettings _coreSettingsForm;
        /// <summary>
        /// Last credential outcome. It starts as Rejected and is shown by the About dialog.
        /// ShowValidationState changes its Outcome in place, while TestCredentialsAsync replaces
        /// the whole object.
        /// </summary>
        private LicenseForm.ValidationResult _validationResult;
        private const string
            CheckForResourceUpdatesSetting = "CheckForResourceUpdates",
            TrueText = "true";
        /// <summary>
        /// Keeps MainForm_Load from running its setup more than once.
        /// </summary>
        private bool _firstLoad;
        private bool _is64BitProcess;
        /// <summary>
        /// _applicationFolder holds the executable; _dataFolder is the writable folder for the
        /// settings, options and credential store, derived from it on Load.
        /// </summary>
        private string _applicationFolder, _dataFolder;
        private const string PartnerAssetsUrl = "https://updates.vendor.example/swiftcleanse/partnerassets/";

        /// <summary>
        /// Written on the resource worker's thread on every exit path of its DoWork, and polled on
        /// the UI thread by resourceUpdateTimer to hide the progress spinner.
        /// </summary>
        private bool _resourceCheckDone;

        /// <summary>
        /// A new source and token are made on each StartMonitoring. StopMonitoring cancels the
        /// current one, which ends the monitor loop at its next one-second wait step.
        /// </summary>
        private CancellationTokenSource _monitorCancellation;
        private CancellationToken _monitorToken;

        /// <summary>
        /// Dataset descriptions and the queue flag from the restore dialog, mirrored into
        /// ucCleanseSpecific. PrepareGenerate uses _datasets to tell address datasets from flag
        /// datasets.
        /// </summary>
        private List<DatasetResponse> _datasets;
        private bool _queueExists;

        /// <summary>
        /// True while a monitor loop is meant to run. It lets StopMonitoring do nothing when idle
        /// and lets StartMonitoringIfStopped avoid starting a second loop.
        /// </summary>
        private bool _monitoring;
        /// <summary>
        /// Ticks once a second while a credential test runs. _blinkState holds the frame shown,
        /// which cycles the connection status so the user sees activity.
        /// </summary>
        private System.Windows.Forms.Timer _blinkTimer;
        private LicenseForm.ValidationResult _blinkState;

        /// <summary>
        /// Designer container; both designer timers are registered in it and disposed with it in
        /// Dispose.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// The tabs are added in the order define inputs, specific, output, generate (indexes 0 to
        /// 3). Next and Previous step the index by one, so this order is the wizard's order.
        /// </summary>
        private SuperTabControl superTabControl;
        private SuperTabControlPanel panelDefineInputs;
        private SuperTabItem tabDefineInputs;
        private SuperTabControlPanel panelGenerate;
        private SuperTabItem tabGenerate;
        private SuperTabControlPanel panelOutput;
        private SuperTabItem tabOutput;
        private SuperTabControlPanel panelSpecific;
        private SuperTabItem tabSpecific;
        private UserControlDedupeGenerate userControlDedupeGenerate;
        private UserControlSuppressOutput userControlSuppressOutput;
        private UcCleanseSpecific ucCleanseSpecific;
        private UserControlDefineInputs userControlDefineInputs;
        private OpenFileDialog openFileDialog;
        /// <summary>
        /// Configured by ConfigureUpdater and started by RunUpdater; its command line is rebuilt
        /// each time.
        /// </summary>
        private AutomaticUpdater automaticUpdater;
        private BackgroundWorker backgroundWorker;
        /// <summary>
        /// Interval of 3,600,000 ms (one hour); enabled only at the end of MainForm_Shown.
        /// </summary>
        private System.Windows.Forms.Timer licenseCheckTimer;
        /// <summary>
        /// Spinner shown while the background resource check runs.
        /// </summary>
        private CircularProgress pbarUpdate;
        /// <summary>
        /// resourceUpdateWorker runs the silent updater check; resourceUpdateTimer polls
        /// _resourceCheckDone at the WinForms default interval of 100 ms because no interval is
        /// set.
        /// </summary>
        private BackgroundWorker resourceUpdateWorker;
        private System.Windows.Forms.Timer resourceUpdateTimer;

        #endregion MemberData

        #region License information

        /// <summary>
        /// The product name identifies the application to the base form's licence display.
        /// </summary>
        protected override string LicenseApplicationIdentifier() => Application.ProductName;

        /// <summary>
        /// Requires VerifyLicense to have set _license and its permissions first.
        /// </summary>
        protected override double LicenseDaysLeft() => _license.Permissions.DaysLeft;

        #endregion License information

        /// <summary>
        /// Sets every settings object to defaults before InitializeComponent so the designer code
        /// and handlers never meet null options. The real values arrive in MainForm_Load.
        /// </summary>
        public MainForm()
        {
            _systemSettings = new CleanseSystemSettings();
            _defaultOptions = new CleanseDefaultOptions();
            _userOptions = new UserOptionsCleanse();
            _coreSettingsForm = new frmSwiftCoreSettings();
            // No credential test has run yet, so the About dialog reports Rejected until one
            // finishes.
            _validationResult = new LicenseForm.ValidationResult { Outcome = LicenseForm.ValidationOutcome.Rejected };
            _firstLoad = true;
            _is64BitProcess = true;
            // The blink timer ticks once a second. Its state starts at ServiceUnavailable, so the
            // first tick shows Accepted (see BlinkTimer_Tick).
            _blinkTimer = new System.Windows.Forms.Timer { Interval = 1000 };
            _blinkState = new LicenseForm.ValidationResult(LicenseForm.ValidationOutcome.ServiceUnavailable);
            InitializeComponent();
            UseDefaultInputs(false);
            userControlDefineInputs.FileFilter = StringTable.LookupString(18809);
        }

        /// <summary>
        /// Loads the system settings after first patching the file on disk, so the added element is
        /// present in what is loaded. With no file, plain defaults are used and nothing is written.
        /// </summary>
        private void FillApplicationParamsFromStartupConnectionStringIfNecessary()
        {
            FillFromSystemSettingsIfNecessary();
            _systemSettings = File.Exists(_systemSettingsFile) ? CleanseSystemSettings.FromXmlFile(_systemSettingsFile) : new CleanseSystemSettings();
        }

        /// <summary>
        /// Makes sure the settings XML has one named child under its root, adding it with a default
        /// text when absent. Nothing happens when the file is missing, has no root element, or
        /// already has the child. A failed save shows a message and startup goes on.
        /// </summary>
        private void FillFromSystemSettingsIfNecessary()
        {
            if (!File.Exists(_systemSettingsFile)) {
                return;
            }

            var document = new XmlDocument();
            document.Load(_systemSettingsFile);
            if (document.DocumentElement == null) {
                return;
            }

            // XmlElement's string indexer returns the first child element with that name, or null
            // if there is none.
            if (document.DocumentElement[StringTable.LookupString(16550)] != null) {
                return;
            }

            var element = document.CreateElement(StringTable.LookupString(16550));
            element.InnerText = StringTable.LookupString(16542);
            if (document.DocumentElement == null) {
                return;
            }

            document.DocumentElement.AppendChild(element);
            try {
                document.Save(_systemSettingsFile);
            } catch {
                MessageBox.Show(StringTable.LookupString(16513), _applicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Loads the default job options from the data folder, or fresh defaults when the file does
        /// not exist.
        /// </summary>
        private void FillFromPartnerConnectionStringIfNecessary()
        {
            _defaultOptions = File.Exists(_defaultOptionsFile) ? CleanseDefaultOptions.FromXmlFile(_defaultOptionsFile) : new CleanseDefaultOptions();
        }

        /// <summary>
        /// Process.GetProcessesByName counts this process too, so more than one match means another
        /// instance is running. Both checks end the process with exit code 18 after the message.
        /// </summary>
        private void AssertDevelopmentEnvironment()
        {
            if (Process.GetProcessesByName(Resources.ProcessName).Length > 1) {
                MessageBox.Show(string.Format(Resources.ApplicationAlreadyRunning, Application.ProductName), _applicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Environment.Exit(18);
            }

            if (Process.GetProcessesByName(Resources.BlockingProcessName).Length != 0) {
                MessageBox.Show(Resources.BlockingProcessRunning, _applicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Environment.Exit(18);
            }
        }

        /// <summary>
        /// Clones Params and Output from the defaults so later tab edits stay in _userOptions,
        /// shows them on the specific and output tabs (with the default match levels), and empties
        /// the input list.
        /// </summary>
        private void PopulateAuxControlsFromCoreSettings()
        {
            _userOptions.Params = _defaultOptions.Params.Clone();
            ucCleanseSpecific.ObjectToDisplay(_userOptions.Params, _defaultOptions.MatchLevels);
            _userOptions.Output = _defaultOptions.Output.Clone();
            userControlSuppressOutput.LoadOutput(_userOptions.Output);
            _userOptions.Inputs.Clear();
        }

        /// <summary>
        /// Runs once. Order matters: folders first, then the instance check, then settings and
        /// options, then the licence (exit on failure), then credentials, the folders handed to the
        /// tabs, the updater, the proxy and the tester and monitor built on it.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            if (!_firstLoad) {
                return;
            }

            _firstLoad = false;
            // The generate tab calls these to pause the service monitor and resume it;
            // StartMonitoringIfStopped keeps a second loop from starting.
            userControlDedupeGenerate.StopMonitorSwiftCore = new ProcedureCallbackType(StopMonitoring);
            userControlDedupeGenerate.StartMonitorSwiftCore = new ProcedureCallbackType(StartMonitoringIfStopped);
            _applicationName = StringTable.LookupString(16462);
            ShowHelpButton = true;
            HelpFileName = StringTable.LookupString(17337);
            Text = Application.ProductName;
            superTabControl.SelectedTab = tabDefineInputs;
            userControlDefineInputs.AllowLookupFiles = true;
            userControlDefineInputs.AllowMultipleFiles = false;
            userControlDefineInputs.ShowFileSummary = true;
            userControlSuppressOutput.ApplicationName = _applicationName;
            ucCleanseSpecific.ApplicationName = _applicationName;
            _is64BitProcess = Environment.Is64BitProcess;
            _applicationFolder = Path.GetDirectoryName(Application.ExecutablePath);
            // The engine finds the licence file and the PDF toolkit in the program's folder.
            CleanseApi.ExePath = _applicationFolder;
            // The data root is the program folder combined with a parent-folder resource, with the
            // program-files folder name replaced by the program-data one. The program folder's own
            // name is then appended, so each installed copy gets its own data folder.
            string dataRoot = _applicationFolder == null
                ? StringTable.LookupString(17324)
                : Path.Combine(_applicationFolder, Resources.DataFolderParent).Replace(Resources.ProgramFilesFolder, Resources.ProgramDataFolder);
            string folderName = new DirectoryInfo(_applicationFolder).Name;
            _dataFolder = Path.Combine(dataRoot, folderName);
            // Directory.CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(_dataFolder);
            // Relative paths used later resolve against the program folder, not the launch folder.
            Directory.SetCurrentDirectory(_applicationFolder);
            AssertDevelopmentEnvironment();
            userControlDedupeGenerate.ApplicationName = _applicationName;
            _systemSettingsFile = Path.Combine(_dataFolder, Resources.SystemSettingsFileName);
            _defaultOptionsFile = Path.Combine(_dataFolder, Resources.DefaultOptionsFileName);
            _updaterPath = Path.Combine(_applicationFolder, Resources.UpdaterFileName);
            // Both files must be loaded before VerifyLicense, which reads the licence type,
            // offline flag and proxy from the settings and saves them.
            FillApplicationParamsFromStartupConnectionStringIfNecessary();
            FillFromPartnerConnectionStringIfNecessary();
            // On failure the rest of setup is skipped; Application.Exit closes the form after this
            // handler returns.
            if (!VerifyLicense(false, false, false)) {
                Application.Exit();
                return;
            }

            // The end point comes from settings, but SelectEndPointCredentials may reset it to
            // Live when the user is not allowed the chosen one.
            _serviceEndPoint = _systemSettings.Service;
            SelectEndPointCredentials();
            userControlDefineInputs.DataFolder = _systemSettings.Directories.DataInput;
            userControlDefineInputs.InputFolder = _systemSettings.Directories.DataInput;
            userControlDefineInputs.ValidateOnLoad = false;
            userControlSuppressOutput.DefaultOutputFolder = _systemSettings.Directories.DataOutput;
            userControlSuppressOutput.ParametersFolder = _systemSettings.Directories.ProjectDefinitions;
            userControlSuppressOutput.DedupeOutput = true;
            userControlDedupeGenerate.ConfigLocation = _dataFolder;
            // Reads _systemSettings.Update, so it must come after the settings are loaded.
            ConfigureUpdater();
            SetTitleForEndPoint(_serviceEndPoint);
            // The proxy is built before the credential tester and service monitor because both
            // take it in their constructors.
            _proxy = _systemSettings.Proxy.HttpClientWebProxy();
            _proxyAddress = _systemSettings.Proxy.Server;
            _credentialStorePath = Path.Combine(_dataFolder, StringTable.LookupString(17305));
            _credentialTester = new CredentialTester(_credentialStorePath, _proxy);
            _serviceMonitor = new ServiceMonitor(_credentialStorePath, _proxy);
            // The engine gets the same end point, credentials and proxy that the tester uses.
            CleanseApi.UpdateHelper(_serviceEndPoint, _webServiceUser, _webServicePassword, _proxy);
        }

        /// <summary>
        /// Chooses the client id and secret for _serviceEndPoint. Dev and UAT need the super-user
        /// permission; without it (including a null licence, where GetValueOrDefault gives false)
        /// the user is warned, the end point drops to Live, production credentials are chosen and
        /// false is returned. Live and any other value take production credentials and return true.
        /// </summary>
        private bool SelectEndPointCredentials()
        {
            CleansePermissions permissions;
            switch (_serviceEndPoint) {
                case ServiceEndPoint.Dev:
                    permissions = _license?.Permissions;
                    if (!(permissions?.SuperUser).GetValueOrDefault()) {
                        MessageBox.Show(StringTable.LookupString(17274), _applicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        _serviceEndPoint = ServiceEndPoint.Live;
                        _webServiceUser = _license?.Permissions?.ProductionClientID;
                        _webServicePassword = _license?.Permissions?.ProductionSecret;
                        return false;
                    }

                    _webServiceUser = _license?.Permissions?.DevClientID;
                    _webServicePassword = _license?.Permissions?.DevSecret;
                    return true;
                case ServiceEndPoint.UAT:
                    permissions = _license?.Permissions;
                    if (!(permissions?.SuperUser).GetValueOrDefault()) {
                        MessageBox.Show(StringTable.LookupString(17202), _applicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        _serviceEndPoint = ServiceEndPoint.Live;
                        _webServiceUser = _license?.Permissions?.ProductionClientID;
                        _webServicePassword = _license?.Permissions?.ProductionSecret;
                        return false;
                    }

                    _webServiceUser = _license?.Permissions?.UatClientID;
                    _webServicePassword = _license?.Permissions?.UatSecret;
                    return true;
            }

            _webServiceUser = _license?.Permissions?.ProductionClientID;
            _webServicePassword = _license?.Permissions?.ProductionSecret;
            return true;
        }

        /// <summary>
        /// Reads the datasets and queue flag from a closed restore dialog and stores them both here
        /// and in ucCleanseSpecific, which shows them on the specific tab.
        /// </summary>
        private void topCoreCloudRestoreQueue_OnCheckIfQueueExists_Callback(IRestoreSettings restoreSettings)
        {
            _datasets = restoreSettings.Datasets;
            ucCleanseSpecific.DataSets = _datasets;
            _queueExists = restoreSettings.QueueExists;
            ucCleanseSpecific.QueueExists = _queueExists;
        }

        /// <summary>
        /// Same as the overload above, for values already in hand.
        /// </summary>
        private void topCoreCloudRestoreQueue_OnCheckIfQueueExists_Callback(List<DatasetResponse> datasets, bool queueExists)
        {
            _datasets = datasets;
            ucCleanseSpecific.DataSets = _datasets;
            _queueExists = queueExists;
            ucCleanseSpecific.QueueExists = _queueExists;
        }

        /// <summary>
        /// Enables or disables the tab control and each ButtonX among toolStrip1's child controls;
        /// other control types are left as they are.
        /// </summary>
        private void btnNext_ExportListOfSuppressionsVisibility(bool aTf)
        {
            superTabControl.Enabled = aTf;
            foreach (var item in toolStrip1.Controls) {
                if (item is ButtonX button) {
                    button.Enabled = aTf;
                }
            }
        }

        /// <summary>
        /// Tries the download up to five times, pausing one second after each failure, and returns
        /// true on the first success. Every exception is swallowed, so five failures give false
        /// after about five seconds of waiting.
        /// </summary>
        private bool TestAuth(string address, string fileName)
        {
            for (var count = 0; count < 5; count++) {
                try {
                    var wc = new WebClient();
                    wc.Proxy = _proxy;
                    wc.DownloadFile(address, fileName);
                    return true;
                } catch {
                    Thread.Sleep(1000);
                }
            }

            return false;
        }

        /// <summary>
        /// Uses the configured image folder, or a string-table path when that setting is null or
        /// empty.
        /// </summary>
        private string GetLogoFolder()
        {
            if (string.IsNullOrEmpty(_systemSettings.Directories.Images)) {
                return StringTable.LookupString(17016);
            }

            return _systemSettings.Directories.Images;
        }

        /// <summary>
        /// Makes sure the logo folder exists; if that fails, the built-in logo is returned. Two
        /// partners get a logo file that is downloaded once when missing and then loaded from disk;
        /// every other partner gets the built-in logo. Image.FromFile throws if the file is still
        /// absent after GrabLogo.
        /// </summary>
        private Image GetPartnerLogo()
        {
            try {
                if (!Directory.Exists(GetLogoFolder())) {
                    Directory.CreateDirectory(GetLogoFolder());
                }
            } catch {
                return Resources.DefaultLogo;
            }

            switch (_license.Permissions.Partner) {
                case Partner.Wellelix:
                    var logo = Path.Combine(GetLogoFolder(), StringTable.LookupString(17594));
                    if (!File.Exists(logo)) {
                        GrabLogo(StringTable.LookupString(27732), logo);
                    }

                    return Image.FromFile(logo);
                case Partner.TorraRio:
                    var torraRioLogo = Path.Combine(GetLogoFolder(), StringTable.LookupString(24813));
                    if (!File.Exists(torraRioLogo)) {
                        GrabLogo(StringTable.LookupString(24650), torraRioLogo);
                    }

                    return Image.FromFile(torraRioLogo);
                case Partner.TheSydaVan:
                    return Resources.DefaultLogo;
            }

            return Resources.DefaultLogo;
        }

        /// <summary>
        /// Same pattern as GetPartnerLogo with banner files, and the same built-in image when no
        /// banner applies.
        /// </summary>
        private Image GetPartnerBanner()
        {
            try {
                if (!Directory.Exists(GetLogoFolder())) {
                    Directory.CreateDirectory(GetLogoFolder());
                }
            } catch {
                return Resources.DefaultLogo;
            }

            switch (_license.Permissions.Partner) {
                case Partner.Wellelix:
                    var banner = Path.Combine(GetLogoFolder(), StringTable.LookupString(25401));
                    if (!File.Exists(banner)) {
                        GrabLogo(StringTable.LookupString(25726), banner);
                    }

                    return Image.FromFile(banner);
                case Partner.TorraRio:
                    var torraRioBanner = Path.Combine(GetLogoFolder(), StringTable.LookupString(26518));
                    if (!File.Exists(torraRioBanner)) {
                        GrabLogo(StringTable.LookupString(26333), torraRioBanner);
                    }

                    return Image.FromFile(torraRioBanner);
                case Partner.TheSydaVan:
                    return Resources.DefaultLogo;
            }

            return Resources.DefaultLogo;
        }

        /// <summary>
        /// The configured Xsl folder wins; when it is null or empty a string-table path is used.
        /// </summary>
        private string GetReportTemplateFolder()
        {
            if (!string.IsNullOrEmpty(_systemSettings.Directories.Xsl)) {
                return _systemSettings.Directories.Xsl;
            }
            return StringTable.LookupString(31370);
        }

        /// <summary>
        /// Downloads the report template for two partners when it is not already in the template
        /// folder; other partners need nothing. Errors from GrabLogo are not caught here.
        /// </summary>
        private void DownloadPartnerReportTemplates()
        {
            switch (_license.Permissions.Partner) {
                case Partner.Wellelix:
                    var template = Path.Combine(GetReportTemplateFolder(), StringTable.LookupString(32607));
                    if (!File.Exists(template)) {
                        GrabLogo(StringTable.LookupString(32438), template);
                    }
                    return;
                case Partner.TorraRio:
                    var torraRioTemplate = Path.Combine(GetReportTemplateFolder(), StringTable.LookupString(28747));
                    if (!File.Exists(torraRioTemplate)) {
                        GrabLogo(StringTable.LookupString(29879), torraRioTemplate);
                    }
                    return;
            }
        }

        /// <summary>
        /// The value stays at 100 and only visibility and animation follow running, so the spinner
        /// is shown as an activity indicator, not a percentage.
        /// </summary>
        private void ShowResourceUpdateProgress(bool running)
        {
            pbarUpdate.Value = 100;
            pbarUpdate.Visible = running;
            pbarUpdate.Enabled = running;
            pbarUpdate.IsRunning = running;
        }

        /// <summary>
        /// Runs on the worker thread. It starts the updater in silent-check mode with the proxy
        /// arguments, waits for it and returns its exit code. A missing updater, a failed start or
        /// any exception gives ExitCode -1 with a message instead. _resourceCheckDone is set on
        /// every path so the poll timer can stop.
        /// </summary>
        private void resourceUpdateWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try {
                var process = new Process();
                process.StartInfo.FileName = _updaterPath;
                if (!File.Exists(_updaterPath)) {
                    e.Result = new UpdateWorkerResult {
                        ExitCode = -1,
                        Message = string.Concat(StringTable.LookupString(1444), _updaterPath, StringTable.LookupString(1510))
                    };
                    _resourceCheckDone = true;
                    return;
                }

                process.StartInfo.Arguments = UpdateCommandParser.SILENTCHECK;
                // Proxy options follow the mode switch, separated by one space.
                process.StartInfo.Arguments = process.StartInfo.Arguments + " " + _systemSettings.Proxy.CommandLine();
                process.EnableRaisingEvents = true;
                if (process.Start()) {
                    process.WaitForExit();
                    e.Result = new UpdateWorkerResult { ExitCode = process.ExitCode };
                } else {
                    e.Result = new UpdateWorkerResult {
                        ExitCode = -1,
                        Message = StringTable.LookupString(475)
                    };
                }

                _resourceCheckDone = true;
            } catch (Exception ex) {
                e.Result = new UpdateWorkerResult {
                    ExitCode = -1,
                    Message = StringTable.LookupString(1473) + ex.Message
                };
                _resourceCheckDone = true;
            }
        }

        /// <summary>
        /// Casting an int to an enum never throws; a value with no named member prints as the
        /// number itself. The catch turns a formatting failure into an empty description.
        /// </summary>
        private string DescribeResourceUpdateResult(int value)
        {
            try {
                return string.Format(StringTable.LookupString(1396), (ResourceUpdateResult)value);
            } catch {
                return "";
            }
        }

        /// <summary>
        /// Runs on the UI thread after DoWork. Exit code 0 needs nothing. Code 3 asks whether to
        /// run the full updater and starts it with only the proxy arguments, without waiting. Any
        /// other code shows the worker's message, or, when there is none, the code and its enum
        /// name; for example -1 with "updater not found" shows that message.
        /// </summary>
        private void resourceUpdateWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var result = (UpdateWorkerResult)e.Result;
            if (result == null) {
                return;
            }

            if (result.ExitCode == 0) {
                return;
            }

            if (result.ExitCode == 3) {
                if (MessageBox.Show(StringTable.LookupString(1371), StringTable.LookupString(1252), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes) {
                    return;
                }

                var process = new Process();
                process.StartInfo.FileName = _updaterPath;
                process.StartInfo.Arguments = _systemSettings.Proxy.CommandLine();
                process.Start();
                return;
            }

            MessageBox.Show(
                !string.IsNullOrEmpty(result.Message)
                    ? result.Message
                    : string.Format(StringTable.LookupString(1565), result.ExitCode, DescribeResourceUpdateResult(result.ExitCode)),
                StringTable.LookupString(1629),
                MessageBoxButtons.OK,
                MessageBoxIcon.Hand);
        }

        /// <summary>
        /// Polls the flag set by the worker; once set, the spinner is hidden and this timer stops
        /// itself.
        /// </summary>
        private void RunStartChecksInBackground(object sender, EventArgs e)
        {
            if (!_resourceCheckDone) {
                return;
            }

            ShowResourceUpdateProgress(false);
            resourceUpdateTimer.Enabled = false;
        }

        /// <summary>
        /// Only when the settings ask for resource checks: shows the spinner, starts the worker and
        /// starts the poll timer that hides the spinner again.
        /// </summary>
        private void DoBackgroundChecksIfAppropriate()
        {
            if (!_systemSettings.CheckForResourceUpdates) {
                return;
            }

            ShowResourceUpdateProgress(true);
            resourceUpdateWorker.RunWorkerAsync();
            resourceUpdateTimer.Enabled = true;
        }

        /// <summary>
        /// Starts the updater without waiting, passing a switch that makes it report when another
        /// updater is already running, plus the proxy options.
        /// </summary>
        protected override void updateResourcesToolStripButton_Click(object sender, EventArgs e)
        {
            var process = new Process();
            process.StartInfo.FileName = _updaterPath;
            process.StartInfo.Arguments = UpdateCommandParser.ShowMessageIfAlreadyRunning;
            process.StartInfo.Arguments = process.StartInfo.Arguments + " " + _systemSettings.Proxy.CommandLine();
            process.Start();
        }

        /// <summary>
        /// Startup order matters here. Credentials are tested first. The restore dialog and the
        /// resource check run only when the test authenticates. Monitoring starts for any outcome
        /// except Rejected (not authenticated). The UI is re-enabled in the
        /// finally block, even when the test throws.
        /// </summary>
        private async void MainForm_Shown(object sender, EventArgs e)
        {
            // The whole UI is disabled and the wait cursor shown while the first credential test
            // and restore dialog run.
            EnableUserInterface(false);
            Application.UseWaitCursor = true;
            LicenseForm.ValidationResult result;
            try {
                try {
                    result = await TestCredentialsAsync();
                    ShowValidationState(result);
                    if (result.Outcome == LicenseForm.ValidationOutcome.Accepted) {
                        var restoreSettings = new frmSwiftCoreSettings();
                        restoreSettings.Service = _serviceEndPoint;
                        restoreSettings.Font = Font;
                        // Centres the dialog over the form and places it just below the toolbar.
                        // With the form's fixed width of 837 and a dialog 500 wide, the offset is
                        // (837 − 500) / 2 = 168.
                        int offset = (Size.Width - restoreSettings.Size.Width) / 2;
                        restoreSettings.Location = new Point(Location.X + offset, Location.Y + toolStrip1.Size.Height);
                        restoreSettings.ShowDialog(this);
                        // The closed dialog supplies the datasets and queue flag for the specific
                        // tab.
                        topCoreCloudRestoreQueue_OnCheckIfQueueExists_Callback(restoreSettings);
                        DoBackgroundChecksIfAppropriate();
                    }
                } finally {
                    EnableUserInterface(true);
                    Application.UseWaitCursor = false;
                }
            } catch {
                result = new LicenseForm.ValidationResult(LicenseForm.ValidationOutcome.Rejected);
                // A proxy hint is appended only when a proxy server is configured.
                string hint = string.IsNullOrEmpty(_systemSettings.Proxy.Server) ? "" : StringTable.LookupString(18788);
                MessageBox.Show(StringTable.LookupString(17968) + hint, StringTable.LookupString(18025), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            // If the catch above ran, result is Rejected, so no monitor is started after a
            // failed test.
            if (result.Outcome != LicenseForm.ValidationOutcome.Rejected) {
                StartMonitoring();
            }

            // FirstLaunch is cleared and saved once; a failed save reports the data folder but
            // does not stop startup.
            if (_systemSettings.FirstLaunch) {
                _systemSettings.FirstLaunch = false;
                try {
                    _systemSettings.ToXmlFile(_systemSettingsFile);
                } catch {
                    MessageBox.Show(StringTable.LookupString(18004) + _dataFolder);
                }
            }

            // These run on every startup outcome: templates, fresh job options, the hourly licence
            // timer, and an update check unless updates are local, where RunUpdater would open a
            // file dialog.
            DownloadPartnerReportTemplates();
            ResetToDefaults();
            licenseCheckTimer.Enabled = true;
            if (!UpdateLocally()) {
                RunUpdater();
            }
        }

        /// <summary>
        /// Live shows the bare application name, Dev and UAT get a fixed suffix, and any other
        /// value gets a separator plus the enum name.
        /// </summary>
        private void SetTitleForEndPoint(ServiceEndPoint endPoint)
        {
            switch (endPoint) {
                case ServiceEndPoint.UAT:
                    Text = _applicationName + StringTable.LookupString(6566);
                    return;
                case ServiceEndPoint.Live:
                    Text = _applicationName;
                    return;
                case ServiceEndPoint.Dev:
                    Text = _applicationName + StringTable.LookupString(6497);
                    return;
                default:
                    Text = string.Concat(_applicationName, StringTable.LookupString(7582), endPoint.ToString());
                    return;
            }
        }

        /// <summary>
        /// Returns at once when neither the end point nor the proxy has changed. If
        /// SelectEndPointCredentials refuses the end point, it has already switched to Live and
        /// production credentials, and nothing else is refreshed. Otherwise the job options reset
        /// to defaults, proxy-bound objects are rebuilt if needed, the engine is repointed and
        /// credentials retested. Being async void, the caller continues as soon as the first await
        /// is reached.
        /// </summary>
        private async void ChangeServiceEndPoint(ServiceEndPoint endPoint)
        {
            // !(a != b) is just a == b: same end point and same proxy address.
            if (endPoint == _serviceEndPoint && !(_proxyAddress != _systemSettings.Proxy.Server)) {
                return;
            }

            _serviceEndPoint = endPoint;
            if (!SelectEndPointCredentials()) {
                return;
            }

            // Lets the specific tab react before the options are reset for the new service.
            ucCleanseSpecific.BeforeSwitchService();
            PopulateAuxControlsFromCoreSettings();
            _coreSettingsForm.Service = endPoint;
            SetTitleForEndPoint(endPoint);
            try {
                // Only a changed proxy rebuilds the tester, the monitor and the licence's proxy,
                // because each keeps the proxy given when it was built.
                if (_systemSettings.Proxy.Server != _proxyAddress) {
                    _proxy = _systemSettings.Proxy.HttpClientWebProxy();
                    _proxyAddress = _systemSettings.Proxy.Server;
                    _credentialTester = new CredentialTester(_credentialStorePath, _proxy);
                    _serviceMonitor = new ServiceMonitor(_credentialStorePath, _proxy);
                    _license.SetProxy(_systemSettings.Proxy);
                }

                CleanseApi.UpdateHelper(_serviceEndPoint, _webServiceUser, _webServicePassword, _proxy);
                var result = await TestCredentialsAsync();
                ShowValidationState(result);
                // Only an accepted test shows the restore dialog and reloads the datasets;
                // ServiceUnavailable still starts monitoring.
                if (result.Outcome == LicenseForm.ValidationOutcome.Accepted) {
                    _coreSettingsForm.ShowDialog();
                    topCoreCloudRestoreQueue_OnCheckIfQueueExists_Callback(_coreSettingsForm);
                }

                if (result.Outcome != LicenseForm.ValidationOutcome.Rejected) {
                    StartMonitoring();
                }
            } catch {
                string hint = string.IsNullOrEmpty(_systemSettings.Proxy.Server) ? "" : StringTable.LookupString(18450);
                MessageBox.Show(StringTable.LookupString(19546) + hint, StringTable.LookupString(21334), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Close raises FormClosing, which may cancel the exit while a cleanse runs or when the
        /// user declines.
        /// </summary>
        private void buxExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void helpToolStripButton_Click(object sender, EventArgs e)
        {
            // The help target string is opened through the shell.
            Process.Start(StringTable.LookupString(7319));
        }

        /// <summary>
        /// Callback from the licence dialogs. The new type and floating flag are applied in memory
        /// first; if saving fails the user is warned, but the change stays in effect until restart.
        /// </summary>
        private void LicenceTypeChanged(object sender, LicenceType licenceType)
        {
            _systemSettings.LmLicenceType = licenceType;
            _license.IsFloating = _systemSettings.LmLicenceType == LicenceType.Float;
            try {
                _systemSettings.ToXmlFile(_systemSettingsFile);
            } catch (Exception) {
                MessageBox.Show(string.Format(StringTable.LookupString(7218), licenceType), StringTable.LookupString(7259), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        protected override void mmAbout_Click(object sender, EventArgs e)
        {
            // Settings go by ref so the dialog can swap the instance; the licence-type callback
            // keeps _license in step with any type change made there.
            var form = new LicenseForm(ref _systemSettings, _coreSettingsForm, _systemSettingsFile, _defaultOptionsFile, _serviceEndPoint, _license, _webServiceUser, _webServicePassword, new LicenceTypeCallback(LicenceTypeChanged));
            form.Icon = Icon;
            // One partner gets a fixed 308×64 logo area; others keep the dialog's default size.
            if (_license.Permissions.Partner == Partner.TheSydaVan) {
                form.LogoSize = new Size(308, 64);
            }

            form.CurrentResult = _validationResult;
            form.ShowDialog();
        }

        /// <summary>
        /// The report is made from the stats file beside the output file, and sits next to the
        /// output file with a changed extension. A null error means success, and the report is
        /// opened.
        /// </summary>
        protected override void mmRegenerateReport_Click(object sender, EventArgs e)
        {
            // The output path is rebuilt from the current output options and the data-output
            // folder and made absolute, so the report lookup does not depend on the current
            // directory.
            string outputFile = Path.GetFullPath(ProcessOutput.OutputFilename(_userOptions.Output, _systemSettings.Directories.DataOutput));
            string reportFile = Path.ChangeExtension(outputFile, StringTable.LookupString(7238));
            // The stats file name is derived from the output file by the engine, and templates
            // come from the Xsl folder.
            string error = CleanseApi.GenerateReport(CleanseApi.XmlStatsFilename(outputFile), _systemSettings.Directories.Xsl, StringTable.LookupString(8125), reportFile);
            if (error == null) {
                Process.Start(reportFile);
                return;
            }

            MessageBox.Show(StringTable.LookupString(4285) + error);
        }

        /// <summary>
        /// Reconfiguring first makes an update-channel change in the settings take effect before
        /// the check.
        /// </summary>
        protected override void updateApplicationToolStripButton_Click(object sender, EventArgs e)
        {
            ConfigureUpdater();
            RunUpdater();
        }

        /// <summary>
        /// The tab-change gate is detached while jumping to the first tab so that the move cannot
        /// be vetoed, and reattached in finally even if the jump throws. A delegate built anew from
        /// the same method and target compares equal, so -= removes the handler added in
        /// InitializeComponent.
        /// </summary>
        private void ResetToDefaults()
        {
            superTabControl.SelectedTabChanging -= new EventHandler<SuperTabStripSelectedTabChangingEventArgs>(superTabControl_SelectedTabChanging);
            try {
                superTabControl.SelectedTabIndex = 0;
                if (NextButtonText != Resources.NextButtonText) {
                    NextButtonText = Resources.NextButtonText;
                }
            } finally {
                superTabControl.SelectedTabChanging += new EventHandler<SuperTabStripSelectedTabChangingEventArgs>(superTabControl_SelectedTabChanging);
            }

            // Then the default options are laid over the user options and the input and output
            // tabs are refreshed from the emptied input list.
            PopulateAuxControlsFromCoreSettings();
            _defaultOptions.CopyOptions(_userOptions);
            userControlDefineInputs.SetInputs(_userOptions.Inputs);
            userControlSuppressOutput.RefreshFields(true, _userOptions.Inputs);
        }

        protected override void mmResetToDefaults_Click(object sender, EventArgs e)
        {
            if (DialogResult.OK == MessageBox.Show(Resources.ResetConfirmation, Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation)) {
                ResetToDefaults();
            }
        }

        /// <summary>
        /// Pushes each part of a loaded job into its tab; no match-level list is passed for the
        /// specific tab.
        /// </summary>
        private void LoadJob(List<InputDataFileCleanse> inputFiles, ApplicationParams applicationParams, Output theOutput)
        {
            userControlDefineInputs.SetInputs(inputFiles);
            ucCleanseSpecific.ObjectToDisplay(applicationParams, null);
            userControlSuppressOutput.LoadOutput(theOutput);
        }

        /// <summary>
        /// Loads a job file, then opens the furthest tab whose checks pass. Even after a failed
        /// load, the tab choice below runs on whatever _userOptions now holds.
        /// </summary>
        protected override void buttonOpenFullDefinition_Click(object sender, EventArgs e)
        {
            openFileDialog.RestoreDirectory = true;
            openFileDialog.Multiselect = false;
            openFileDialog.InitialDirectory = _systemSettings.Directories.ProjectDefinitions;
            openFileDialog.Filter = Resources.JobFileFilter;
            if (DialogResult.OK != openFileDialog.ShowDialog()) {
                return;
            }

            try {
                // The file is checked to be a job file before it is loaded.
                UserOptionsCleanse.Validate(openFileDialog.FileName);
                _userOptions = UserOptionsCleanse.FromXmlFile(openFileDialog.FileName);
                // A null result is reported and replaced by empty options so later code never
                // meets null.
                if (_userOptions == null) {
                    MessageBox.Show(StringTable.LookupString(5465), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    _userOptions = new UserOptionsCleanse();
                    return;
                }

                userControlSuppressOutput.RefreshFields(false, _userOptions.Inputs);
                LoadJob(_userOptions.Inputs, _userOptions.Params, _userOptions.Output);
            } catch (Exception ex) {
                MessageBox.Show(Resources.JobLoadFailed + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            // Counts the checks that pass in order: inputs, specific, output. For example, valid
            // inputs with invalid specific options give index 1 (specific tab); all three valid
            // give 3 (generate), and the generate panel gets the options.
            int tabIndex = 0;
            if (userControlDefineInputs.IsValid()) {
                tabIndex++;
                if (ucCleanseSpecific.DisplayOptionsValid()) {
                    tabIndex++;
                    if (userControlSuppressOutput.ValidateOutput(_userOptions.Output)) {
                        tabIndex++;
                        userControlDedupeGenerate.UserOptions = _userOptions;
                        userControlDedupeGenerate.DisplayOptionsSummary(_userOptions);
                    }
                }
            }

            // The gate is bypassed so the jump can skip tabs; PrepareGenerate still runs, adding
            // any required output fields and passing the options to the generate panel.
            superTabControl.SelectedTabChanging -= new EventHandler<SuperTabStripSelectedTabChangingEventArgs>(superTabControl_SelectedTabChanging);
            try {
                superTabControl.SelectedTabIndex = tabIndex;
                NextButtonText = superTabControl.SelectedTab == tabGenerate ? Resources.RunButtonText : Resources.NextButtonText;
                PrepareGenerate();
            } finally {
                superTabControl.SelectedTabChanging += new EventHandler<SuperTabStripSelectedTabChangingEventArgs>(superTabControl_SelectedTabChanging);
            }
        }

        /// <summary>
        /// Edits the live settings object. Users without super-user rights never see one category.
        /// On OK, an enabled restore queue gets a new id only while its id is still Guid.Empty, so
        /// an id, once made, is kept.
        /// </summary>
        protected override void mmSettings_Click(object sender, EventArgs e)
        {
            var editor = new DefaultsEditor();
            editor.Text = Resources.SystemSettingsTitle;
            editor.SelectedObject = _systemSettings;
            if (_license.Permissions.SuperUser) {
                editor.HiddenCategories = null;
            } else {
                editor.HiddenCategories = new string[] { StringTable.LookupString(5341) };
            }

            if (DialogResult.OK != editor.ShowDialog()) {
                return;
            }

            try {
                if (_systemSettings.RestoreQueue.Enabled && _systemSettings.RestoreQueue.QueueId == Guid.Empty) {
                    _systemSettings.RestoreQueue.QueueId = Guid.NewGuid();
                }

                // A changed service or proxy triggers the switch. It is async void, so the save
                // below runs without waiting for its credential test.
                if (_systemSettings.Service != _serviceEndPoint || _proxyAddress != _systemSettings.Proxy.Server) {
                    ChangeServiceEndPoint(_systemSettings.Service);
                }

                _systemSettings.ToXmlFile(_systemSettingsFile);
            } catch (Exception) {
                MessageBox.Show(string.Format(Resources.SaveSettingsFailed, _systemSettingsFile), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Edits the default options with one category always hidden; on OK they are saved to the
        /// options file and the user told, or warned with the path on failure.
        /// </summary>
        protected override void mmDefaultOptions_Click(object sender, EventArgs e)
        {
            var editor = new DefaultsEditor();
            editor.Text = Resources.DefaultOptionsTitle;
            editor.HiddenCategories = new string[] { StringTable.LookupString(5189) };
            editor.SelectedObject = _defaultOptions;
            if (DialogResult.OK != editor.ShowDialog()) {
                return;
            }

            try {
                CleanseDefaultOptions.ToXmlFile(_defaultOptions, _defaultOptionsFile);
                MessageBox.Show(Resources.DefaultOptionsSaved, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            } catch (Exception) {
                MessageBox.Show(string.Format(Resources.SaveDefaultOptionsFailed, _defaultOptionsFile), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Gives the generate panel the settings only if it has none yet, then lets it write the
        /// job definition.
        /// </summary>
        protected override void buttonSaveForLater_Click(object sender, EventArgs e)
        {
            if (userControlDedupeGenerate.SystemSettings == null) {
                userControlDedupeGenerate.SystemSettings = _systemSettings;
            }

            userControlDedupeGenerate.SaveDefinition(this);
        }

        /// <summary>
        /// On the generate tab this runs the cleanse, after confirmation when
        /// CleanseRunConfirmation is set. On other tabs it moves one step forward through the gate.
        /// A running cleanse only beeps.
        /// </summary>
        private void buxNext_Click(object sender, EventArgs e)
        {
            // Summary rule: on the generate tab this runs the cleanse, after confirmation when
            // CleanseRunConfirmation is set; elsewhere it moves one step forward through the gate;
            // a running cleanse only beeps.
            if (superTabControl.SelectedTab == tabGenerate) {
                if (userControlDedupeGenerate.IsBusy) {
                    SystemSounds.Beep.Play();
                    return;
                }

                // The run's errors are shown in the panel's log as the run ends.
                if (!_systemSettings.CleanseRunConfirmation) {
                    userControlDedupeGenerate.KickOffProcessing();
                } else if (MessageBox.Show(StringTable.LookupString(10605), StringTable.LookupString(10411), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                    userControlDedupeGenerate.KickOffProcessing();
                }
            } else {
                // Changing the index raises SelectedTabChanging, so the gate decides whether the
                // step happens.
                superTabControl.SelectedTabIndex = superTabControl.SelectedTabIndex + 1;
            }
        }

        /// <summary>
        /// The first tab has nowhere back to go, so it beeps; otherwise the index drops by one
        /// through the gate.
        /// </summary>
        private void buxPrevious_Click(object sender, EventArgs e)
        {
            if (superTabControl.SelectedTab == tabDefineInputs) {
                SystemSounds.Beep.Play();
                return;
            }

            superTabControl.SelectedTabIndex = superTabControl.SelectedTabIndex - 1;
        }

        /// <summary>
        /// Saves the output tab into _userOptions.Output and validates it; an invalid output beeps
        /// and returns false. Unless the job is a healthcheck, fields needed by the job are added,
        /// each guarded by a Has check so repeated calls never duplicate them. On success the
        /// options and settings are handed to the generate panel and its summary redrawn.
        /// </summary>
        private bool PrepareGenerate()
        {
            userControlSuppressOutput.SaveOutput(_userOptions.Output);
            if (!userControlSuppressOutput.ValidateOutput(_userOptions.Output)) {
                SystemSounds.Beep.Play();
                return false;
            }

            if (!_userOptions.Params.Healthcheck) {
                // Only a flag job adds the match flag.
                if (_userOptions.Params.JobType == JobType.Flag && !userControlSuppressOutput.HasMatchFlag(_userOptions.Output)) {
                    userControlSuppressOutput.AddMatchFlag(_userOptions.Output);
                }

                // Every non-healthcheck job gets the URN field.
                if (!userControlSuppressOutput.HasUrn(_userOptions.Output)) {
                    userControlSuppressOutput.AddUrn(_userOptions.Output);
                }

                // The selected datasets are split, using the service's dataset descriptions in
                // _datasets, into those of one type that need address output and those of another
                // that need a dataset flag.
                var selectedDatasets = new CleanseDatasets { Datasets = _userOptions.Params.SelectedDatasets().ToList() };
                CleanseDatasets addressDatasets = CleanseApi.ExtractServiceDataSetDescription(selectedDatasets, _datasets, StringTable.LookupString(10882));
                CleanseDatasets flagDatasets = CleanseApi.ExtractServiceDataSetDescription(selectedDatasets, _datasets, StringTable.LookupString(10780));
                if (addressDatasets.Datasets.Any()) {
                    // Field numbers run from 1 up to and including
                    // SystemFields.SwiftAddressFields; any already present is skipped.
                    for (int fieldNumber = 1; fieldNumber <= SystemFields.SwiftAddressFields; fieldNumber++) {
                        if (!userControlSuppressOutput.HasAddressField(_userOptions.Output, fieldNumber)) {
                            userControlSuppressOutput.AddAddressField(_userOptions.Output, fieldNumber);
                        }
                    }
                }

                if (flagDatasets.Datasets.Any() && !userControlSuppressOutput.HasDatasetFlag(_userOptions.Output)) {
                    userControlSuppressOutput.AddDatasetFlag(_userOptions.Output);
                }

                // All the datasets chosen and the relocation (enhancement) datasets are both checked
                // against the same AttributeFields list.
                if (selectedDatasets.Datasets.Any()) {
                    foreach (SystemField field in SystemFields.AttributeFields) {
                        if (field.DataSets != null) {
                            AddFieldForSelectedDatasets(field, selectedDatasets.Datasets);
                        }
                    }
                }

                if (_userOptions.Params.RelocationDatasets.Datasets.Any()) {
                    foreach (SystemField field in SystemFields.AttributeFields) {
                        if (field.DataSets != null) {
                            AddFieldForSelectedDatasets(field, _userOptions.Params.RelocationDatasets.Datasets);
                        }
                    }
                }
            }

            userControlDedupeGenerate.UserOptions = _userOptions;
            userControlDedupeGenerate.SystemSettings = _systemSettings;
            userControlDedupeGenerate.DisplayOptionsSummary(_userOptions);
            return true;
        }

        /// <summary>
        /// Adds the field at most once when any of its dataset codes matches a Code in datasets.
        /// For field.DataSets {"A","B"} with B selected, A finds nothing, B matches, the field is
        /// added and the method returns. A field already in the output is never added again.
        /// </summary>
        private void AddFieldForSelectedDatasets(SystemField field, List<CleanseDataset> datasets)
        {
            string[] datasetNames = field.DataSets;
            for (int index = 0; index < datasetNames.Length; index++) {
                string datasetName = datasetNames[index];
                if (datasets.Find(dataset => dataset.Code == datasetName) != null
                    && !userControlSuppressOutput.HasField(_userOptions.Output, field.FieldName)) {
                    userControlSuppressOutput.AddField(_userOptions.Output, field.FieldName);
                    return;
                }
            }
        }

        /// <summary>
        /// Invalid options beep and return false. On success Params is replaced by a new object
        /// read from the display, so references to the old Params are no longer current.
        /// </summary>
        private bool ValidateSpecificSettings()
        {
            if (!ucCleanseSpecific.DisplayOptionsValid()) {
                SystemSounds.Beep.Play();
                return false;
            }

            _userOptions.Params = ucCleanseSpecific.DisplayToObject();
            return true;
        }

        /// <summary>
        /// Gate for every tab change, whether by click, Next/Previous or index. Leaving the inputs
        /// tab requires valid inputs and pushes them to the specific tab; forward moves then
        /// require valid specific options, and a move to generate also requires PrepareGenerate. A
        /// failed forward check cancels the move and selects the tab that failed.
        /// </summary>
        private void superTabControl_SelectedTabChanging(object sender, SuperTabStripSelectedTabChangingEventArgs e)
        {
            if (userControlDedupeGenerate.IsBusy) {
                SystemSounds.Beep.Play();
                e.Cancel = true;
            }

            // Example: from inputs straight to generate with invalid specific options cancels and
            // selects the specific tab; with valid options but an invalid output it selects the
            // output tab.
            if (e.OldValue == tabDefineInputs) {
                if (!userControlDefineInputs.IsValid()) {
                    SystemSounds.Beep.Play();
                    e.Cancel = true;
                } else {
                    ucCleanseSpecific.UpdateInputs(_userOptions.Inputs, _userOptions.Params);
                    if (e.NewValue == tabOutput) {
                        e.Cancel = !ValidateSpecificSettings();
                        if (e.Cancel) {
                            superTabControl.SelectedTab = tabSpecific;
                        }
                    } else if (e.NewValue == tabGenerate) {
                        e.Cancel = !ValidateSpecificSettings();
                        if (e.Cancel) {
                            superTabControl.SelectedTab = tabSpecific;
                        } else {
                            e.Cancel = !PrepareGenerate();
                            if (e.Cancel) {
                                superTabControl.SelectedTab = tabOutput;
                            }
                        }
                    }
                }
            } else if (e.OldValue == tabSpecific && (e.NewValue == tabOutput || e.NewValue == tabGenerate)) {
                e.Cancel = !ValidateSpecificSettings();
                if (!e.Cancel && e.NewValue == tabGenerate) {
                    e.Cancel = !PrepareGenerate();
                    if (e.Cancel) {
                        superTabControl.SelectedTab = tabOutput;
                    }
                }
            } else if (e.OldValue == tabOutput && e.NewValue == tabGenerate) {
                e.Cancel = !PrepareGenerate();
            } else if (e.OldValue == tabSpecific) {
                if (e.NewValue != tabDefineInputs) {
                    SystemSounds.Beep.Play();
                    e.Cancel = true;
                }
            } else if (e.OldValue == tabOutput) {
                if (!(e.NewValue == tabSpecific || e.NewValue == tabDefineInputs)) {
                    SystemSounds.Beep.Play();
                    e.Cancel = true;
                }
            } else if (e.OldValue == tabGenerate) {
                if (!(e.NewValue == tabSpecific || e.NewValue == tabDefineInputs || e.NewValue == tabOutput)) {
                    SystemSounds.Beep.Play();
                    e.Cancel = true;
                }
            } else {
                SystemSounds.Beep.Play();
                e.Cancel = true;
            }

            if (e.Cancel) {
                return;
            }

            // The Next button reads Run only on the generate tab, and returns to Next when leaving
            // it.
            if (e.NewValue == tabGenerate) {
                buxNext.Text = Resources.RunButtonText;
                return;
            }

            if (e.OldValue == tabGenerate) {
                buxNext.Text = Resources.NextButtonText;
            }
        }

        /// <summary>
        /// Raised when the input list changes: the list is reread and the specific and output tabs
        /// are refreshed with it.
        /// </summary>
        private void userControlDefineInputs_InputsChanged()
        {
            _userOptions.Inputs = userControlDefineInputs.GetInputs();
            ucCleanseSpecific.UpdateInputs(_userOptions.Inputs, _userOptions.Params);
            userControlSuppressOutput.RefreshFields(false, _userOptions.Inputs);
        }

        /// <summary>
        /// Opens the file dialog in the local-update folder; a cancel returns an empty string,
        /// which RunUpdater treats as no file.
        /// </summary>
        protected override string LocalUpdatePath()
        {
            openFileDialog.InitialDirectory = _systemSettings.Directories.LocalUpdate;
            openFileDialog.FileName = "";
            openFileDialog.RestoreDirectory = true;
            openFileDialog.Multiselect = false;
            openFileDialog.Filter = Resources.UpdateFileFilter;
            if (DialogResult.OK != openFileDialog.ShowDialog()) {
                return "";
            }

            return openFileDialog.FileName;
        }

        /// <summary>
        /// Declared with new, so it hides the base method. It always selects only checking for
        /// updates, not installing them automatically.
        /// </summary>
        protected new UpdateType GetUpdateType()
        {
            return UpdateType.OnlyCheck;
        }

        protected override bool UpdateLocally()
        {
            // Local, Beta and Live map to the three update predicates below; the setting decides
            // how ConfigureUpdater and RunUpdater behave.
            return _systemSettings.Update == SydaVan.Engine.Cleanse.Params.Enums.Update.Local;
        }

        protected override bool UpdateFromBeta()
        {
            return _systemSettings.Update == SydaVan.Engine.Cleanse.Params.Enums.Update.Beta;
        }

        protected override bool UpdateFromLive()
        {
            return _systemSettings.Update == SydaVan.Engine.Cleanse.Params.Enums.Update.Live;
        }

        /// <summary>
        /// Beta and the enum's default (zero) value each map to a string-table file; any other
        /// value throws InvalidOperationException. ConfigureUpdater returns early for local
        /// updates, so this is not reached for them.
        /// </summary>
        protected override string GetServerFile()
        {
            if (_systemSettings.Update == SydaVan.Engine.Cleanse.Params.Enums.Update.Beta) {
                return StringTable.LookupString(10876);
            }

            if (_systemSettings.Update == default) {
                return StringTable.LookupString(11679);
            }

            throw new InvalidOperationException(string.Format(StringTable.LookupString(11714), _systemSettings.Update));
        }

        /// <summary>
        /// Same rule as GetServerFile, for the update path.
        /// </summary>
        protected override string GetUpdatePath()
        {
            if (_systemSettings.Update == SydaVan.Engine.Cleanse.Params.Enums.Update.Beta) {
                return StringTable.LookupString(11524);
            }

            if (_systemSettings.Update == default) {
                return StringTable.LookupString(11472);
            }

            throw new InvalidOperationException(string.Format(StringTable.LookupString(11809), _systemSettings.Update));
        }

        /// <summary>
        /// Declared with new; calls made through a frmSwiftBase reference reach the base method,
        /// not this one. Local updates show the channel label and disable the updater. Otherwise
        /// the command line is built from the server file and update path, a proxy switch is
        /// appended when a server is set, and the updater is enabled. Beta also shows its channel
        /// label.
        /// </summary>
        protected new void ConfigureUpdater()
        {
            automaticUpdater.UpdateType = GetUpdateType();
            if (UpdateLocally()) {
                ShowUpdateChannel = true;
                UpdateChannelText = StringTable.LookupString(11896);
                automaticUpdater.Enabled = false;
                return;
            }

            if (UpdateFromBeta()) {
                ShowUpdateChannel = true;
                UpdateChannelText = StringTable.LookupString(9170);
            }

            automaticUpdater.wyUpdateCommandline = string.Concat(new string[] {
                StringTable.LookupString(9156),
                GetServerFile(),
                StringTable.LookupString(9914),
                GetUpdatePath(),
                StringTable.LookupString(52763)
            });
            if (!string.IsNullOrEmpty(_systemSettings.Proxy.Server)) {
                automaticUpdater.wyUpdateCommandline = string.Concat(automaticUpdater.wyUpdateCommandline, StringTable.LookupString(56756), _systemSettings.Proxy.Server);
            }

            automaticUpdater.Enabled = true;
        }

        /// <summary>
        /// Local updates ask for an update file and, if one is chosen, point the updater at it and
        /// its folder before forcing a check; a cancelled dialog does nothing more. Other channels
        /// force a check with the command line from ConfigureUpdater.
        /// </summary>
        protected new void RunUpdater()
        {
            if (UpdateLocally()) {
                automaticUpdater.Enabled = true;
                string updateFile = LocalUpdatePath();
                if (updateFile != "") {
                    string option = StringTable.LookupString(56743);
                    automaticUpdater.wyUpdateCommandline = string.Format(StringTable.LookupString(56726), option, updateFile, Path.GetDirectoryName(updateFile));
                    automaticUpdater.ForceCheckForUpdate();
                    return;
                }
            } else {
                automaticUpdater.ForceCheckForUpdate();
            }
        }

        /// <summary>
        /// Maps an outcome to the status text and image and copies it into _validationResult's
        /// Outcome in place. An outcome outside the three cases throws ArgumentOutOfRangeException.
        /// It is called from the blink timer and from monitor reports.
        /// </summary>
        private void ShowValidationState(LicenseForm.ValidationResult result)
        {
            switch (result.Outcome) {
                case LicenseForm.ValidationOutcome.Rejected:
                    SetConnectionStatus(Resources.StatusNotAuthenticated, StringTable.LookupString(56794));
                    _validationResult.Outcome = LicenseForm.ValidationOutcome.Rejected;
                    break;
                case LicenseForm.ValidationOutcome.ServiceUnavailable:
                    SetConnectionStatus(Resources.StatusUnavailable, StringTable.LookupString(56692));
                    _validationResult.Outcome = LicenseForm.ValidationOutcome.ServiceUnavailable;
                    break;
                case LicenseForm.ValidationOutcome.Accepted:
                    SetConnectionStatus(Resources.StatusAuthenticated, StringTable.LookupString(53666));
                    _validationResult.Outcome = LicenseForm.ValidationOutcome.Accepted;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Progress captures the synchronization context of the thread that creates it, so when
        /// this runs on the UI thread the monitor's reports reach ShowValidationState on that
        /// thread. The token given to Task.Run only stops a loop that has not yet started; the loop
        /// itself watches _monitorToken.
        /// </summary>
        private async void StartMonitoring()
        {
            _monitoring = true;
            var progress = new Progress<LicenseForm.ValidationResult>(ShowValidationState);
            _monitorCancellation = new CancellationTokenSource();
            _monitorToken = _monitorCancellation.Token;
            await Task.Run(() => MonitorServiceAsync(progress), _monitorToken);
        }

        /// <summary>
        /// Each pass checks service availability and, if the service is up, the credentials, then
        /// reports Unavailable, Rejected or Accepted. The loop has no other exit than cancellation
        /// during its wait. An exception is shown, with every inner exception's message appended in
        /// turn, and the next pass starts at once with no wait.
        /// </summary>
        private async Task MonitorServiceAsync(IProgress<LicenseForm.ValidationResult> progress)
        {
            while (true) {
                try {
                    LicenseForm.ValidationResult result;
                    bool available = await Task.Run(() => _serviceMonitor.IsServiceAvailable(_serviceEndPoint));
                    if (!available) {
                        result = new LicenseForm.ValidationResult { Outcome = LicenseForm.ValidationOutcome.ServiceUnavailable };
                    } else {
                        CredentialTesterResult test = await Task.Run<CredentialTesterResult>(RunCredentialTest);
                        if (test.Code != CredentialTesterResultCode.Authenticated) {
                            result = new LicenseForm.ValidationResult { Outcome = LicenseForm.ValidationOutcome.Rejected };
                        } else {
                            result = new LicenseForm.ValidationResult { Outcome = LicenseForm.ValidationOutcome.Accepted };
                        }
                    }

                    progress?.Report(result);

                    // The wait is taken as one-second steps so that cancellation is seen within
                    // about a second. With StatusInterval = 60 the loop sleeps 60 times,
                    // and StopMonitoring ends the loop at the next step. A value of zero or less
                    // skips the wait, and the next check starts at once.
                    for (int elapsed = 0; elapsed < _systemSettings.StatusInterval; elapsed++) {
                        try {
                            await Task.Delay(TimeSpan.FromSeconds(1d), _monitorToken);
                        } catch (TaskCanceledException) {
                            return;
                        }

                        if (_monitorToken.IsCancellationRequested) {
                            return;
                        }
                    }
                } catch (Exception ex) {
                    string message = string.Concat(StringTable.LookupString(18489), ex.Message, StringTable.LookupString(19405));
                    Exception inner = ex.InnerException;
                    while (inner != null) {
                        message = string.Concat(message, StringTable.LookupString(18489), inner.Message, StringTable.LookupString(19405));
                        inner = inner.InnerException;
                    }

                    MessageBox.Show(StringTable.LookupString(19136) + message);
                }
            }
        }

        /// <summary>
        /// Does nothing when no monitor runs; otherwise it clears the flag and cancels the token,
        /// and the loop returns within about a second.
        /// </summary>
        private void StopMonitoring()
        {
            if (!_monitoring) {
                return;
            }

            _monitoring = false;
            _monitorCancellation.Cancel();
        }

        /// <summary>
        /// Used by the generate panel to resume monitoring after a run; the flag keeps an already
        /// running loop from being doubled.
        /// </summary>
        private void StartMonitoringIfStopped()
        {
            if (_monitoring) {
                return;
            }

            StartMonitoring();
        }

        /// <summary>
        /// Each start adds one Tick handler and each stop removes it, so calls must stay paired or
        /// ticks would multiply.
        /// </summary>
        private void StartStatusBlink()
        {
            _blinkTimer.Start();
            _blinkTimer.Tick += new EventHandler(BlinkTimer_Tick);
        }

        private void StopStatusBlink()
        {
            _blinkTimer.Stop();
            _blinkTimer.Tick -= new EventHandler(BlinkTimer_Tick);
        }

        /// <summary>
        /// Cycles the shown state once a second: ServiceUnavailable, then Accepted, then Rejected,
        /// then back. Each frame passes through ShowValidationState, so _validationResult cycles
        /// too until the real result is stored. _blinkState keeps its frame between tests.
        /// </summary>
        private void BlinkTimer_Tick(object sender, EventArgs e)
        {
            if (_blinkState.Outcome == LicenseForm.ValidationOutcome.ServiceUnavailable) {
                _blinkState.Outcome = LicenseForm.ValidationOutcome.Accepted;
                ShowValidationState(_blinkState);
                return;
            }

            if (_blinkState.Outcome == LicenseForm.ValidationOutcome.Accepted) {
                _blinkState.Outcome = LicenseForm.ValidationOutcome.Rejected;
                ShowValidationState(_blinkState);
                return;
            }

            if (_blinkState.Outcome == LicenseForm.ValidationOutcome.Rejected) {
                _blinkState.Outcome = LicenseForm.ValidationOutcome.ServiceUnavailable;
                ShowValidationState(_blinkState);
            }
        }

        /// <summary>
        /// The blink runs only for the length of the test. StopStatusBlink comes before the real
        /// outcome is stored, so the last blink frame never overwrites the result. Any outcome
        /// other than Authenticated is recorded as Rejected.
        /// </summary>
        private async Task<LicenseForm.ValidationResult> TestCredentialsAsync()
        {
            StartStatusBlink();
            // The test runs on the thread pool so that the UI, and the blink timer, stay
            // responsive. If it throws, the blink is still stopped, and callers catch the
            // exception.
            CredentialTesterResult result;
            try {
                result = await Task.Run<CredentialTesterResult>(RunCredentialTest);
            } finally {
                StopStatusBlink();
            }
            // Summary rule: StopStatusBlink comes before the real outcome is stored, so the last
            // blink frame never overwrites it. A new object replaces _validationResult, so an
            // object handed out earlier keeps its old outcome.
            if (result.Code != CredentialTesterResultCode.Authenticated) {
                _validationResult = new LicenseForm.ValidationResult { Outcome = LicenseForm.ValidationOutcome.Rejected };
            } else {
                _validationResult = new LicenseForm.ValidationResult { Outcome = LicenseForm.ValidationOutcome.Accepted };
            }

            return _validationResult;
        }

        /// <summary>
        /// dropLease and deactivate release the current licence before checking. isReCheck (the
        /// hourly timer) keeps the existing floating licence instead of taking a new lease. A
        /// floating licence with a lease and valid permissions returns true at once. Every other
        /// unresolved case shows the licence query box with a reason; OK adopts its licence and
        /// saves the settings, and cancel returns false. Any exception outside the inner catches
        /// shows a message and returns false without saving.
        /// </summary>
        public bool VerifyLicense(bool dropLease, bool deactivate, bool isReCheck)
        {
            bool verified = false;
            string reason = "";
            try {
                if (dropLease) {
                    _license?.DropLease();
                }

                if (deactivate) {
                    _license?.Deactivate();
                }

                if (_systemSettings.LmLicenceType == LicenceType.Float) {
                    try {
                        // Only the first check creates the floating licence and takes a lease from
                        // the licence file in the program folder.
                        if (!isReCheck) {
                            _license = new CleanseLimeLmLicense(true, _systemSettings.ActivatedOffline, _systemSettings.Proxy,
                                Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), StringTable.LookupString(53698)));
                            if (_license == null) {
                                MessageBox.Show(StringTable.LookupString(53630), _applicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return false;
                            }

                            _license.GetLease(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), StringTable.LookupString(53698)));
                        }

                        if (_license == null) {
                            MessageBox.Show(StringTable.LookupString(53630), _applicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return false;
                        }

                        // Without a lease no reason is set here, so the generic floating reason
                        // below is used.
                        if (_license.TurboFloat.HasLease()) {
                            if (_license.Permissions == null) {
                                reason = StringTable.LookupString(53418);
                            } else if (_license.Permissions.LicenceExpired) {
                                reason = StringTable.LookupString(53300);
                            } else if (_license.Permissions.LicenceExpired) {
                                reason = StringTable.LookupString(61295);
                            } else {
                                return true;
                            }
                        }
                    } catch (Exception ex) {
                        // Running out of free leases and internet errors get specific reasons; any
                        // other exception leaves the reason empty and falls back below.
                        string prefix = StringTable.LookupString(61169);
                        if (ex is NoFreeLeasesException) {
                            reason = prefix + StringTable.LookupString(61140);
                        }

                        if (ex is InternetException) {
                            reason = StringTable.LookupString(61027);
                        }
                    }

                    // In this branch the type is Float, so an empty reason becomes the
                    // floating-licence reason.
                    if (reason == "") {
                        if (_license == null) {
                            MessageBox.Show(StringTable.LookupString(53630), _applicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return false;
                        }

                        bool isFloating = _systemSettings.LmLicenceType == LicenceType.Float;
                        if (!isFloating && _license.Permissions != null && !_license.Permissions.Licensed) {
                            reason = StringTable.LookupString(58048);
                        }

                        if (isFloating) {
                            reason = StringTable.LookupString(57865);
                        }
                    }

                    // Settings go by ref so the dialog can change them; the licence-type callback
                    // keeps _license in step.
                    var queryBox = new frmLicenseQueryBox(reason, ref _systemSettings, _license, new LicenceTypeCallback(LicenceTypeChanged));
                    verified = queryBox.ShowDialog() == DialogResult.OK;
                    if (!verified) {
                        MessageBox.Show(StringTable.LookupString(58805), _applicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return false;
                    }

                    _license = queryBox.LimeLMLicense;
                    _systemSettings.ActivatedOffline = queryBox.ActivatedOffline;
                    _systemSettings.ToXmlFile(_systemSettingsFile);
                } else {
                    _license = new CleanseLimeLmLicense(false, _systemSettings.ActivatedOffline, _systemSettings.Proxy,
                        Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), StringTable.LookupString(53698)));
                    if (_license == null) {
                        MessageBox.Show(StringTable.LookupString(64266), _applicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return false;
                    }

                    // A trial whose grace days have run out (GraceDaysLeft below 1) is retried
                    // against the server first; success returns true.
                    if (_license.IsActivated && _license.IsTrial && _license.Activation != null && _license.Activation.GraceDaysLeft < 1) {
                        if (_license.RetryVerification()) {
                            return true;
                        }

                        reason = StringTable.LookupString(64332);
                    } else if (_license.IsRevoked) {
                        reason = StringTable.LookupString(65390);
                    } else if (_license.InternetError && _license.Permissions != null && _license.Activation.GraceDaysLeft > 0d) {
                        try {
                            if (_license.RetryVerification()) {
                                return true;
                            }

                            reason = StringTable.LookupString(65164);
                        } catch (Exception ex) {
                            MessageBox.Show(ex.Message, _applicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return false;
                        }
                    } else if (!_license.IsActivated || _license.Permissions == null || _license.Activation == null || _license.Permissions.LicenceExpired) {
                        reason = _applicationName + StringTable.LookupString(62615);
                    } else if (!_license.IsGenuine) {
                        // A trial that fails the genuine check is retried, then allowed while
                        // grace days remain. Example: GraceDaysLeft 3 shows the warning formatted
                        // with 3 and returns true.
                        if (_license.IsTrial && _license.Activation != null) {
                            if (_license.RetryVerification()) {
                                return true;
                            }

                            int trialDaysLeft = _license.Activation.GraceDaysLeft;
                            if (trialDaysLeft > 0) {
                                reason = string.Format(StringTable.LookupString(35011), trialDaysLeft);
                                MessageBox.Show(reason, _applicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return true;
                            }
                        } else {
                            reason = StringTable.LookupString(34928);
                        }
                    }

                    // Any trial with activation data reaches this check, whatever reason was set
                    // above; with grace days left it warns and returns true.
                    if (_license.IsTrial && _license.Activation != null) {
                        if (_license.RetryVerification()) {
                            return true;
                        }

                        int daysLeft = _license.Activation.GraceDaysLeft;
                        if (daysLeft > 0) {
                            reason = string.Format(StringTable.LookupString(35011), daysLeft);
                            MessageBox.Show(reason, _applicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return true;
                        }
                    }

                    // An activated licence with no reason yet gets its final checks; passing all
                    // three sets verified and skips the query box.
                    if (_license.IsActivated && reason == "") {
                        if (_license.Permissions == null) {
                            reason = StringTable.LookupString(35763);
                        } else if (_license.Permissions.LicenceExpired) {
                            reason = StringTable.LookupString(34163);
                        } else if (!_license.IsGenuine) {
                            reason = StringTable.LookupString(37819);
                        } else {
                            verified = true;
                        }
                    } else if (reason == "") {
                        bool isFloating = _systemSettings.LmLicenceType == LicenceType.Float;
                        if (!isFloating && _license.Permissions != null && !_license.Permissions.Licensed) {
                            reason = StringTable.LookupString(58048);
                        }

                        if (isFloating) {
                            reason = StringTable.LookupString(57865);
                        }
                    }

                    // Same query-box handling as the floating branch.
                    if (!verified) {
                        var queryBox = new frmLicenseQueryBox(reason, ref _systemSettings, _license, new LicenceTypeCallback(LicenceTypeChanged));
                        verified = queryBox.ShowDialog() == DialogResult.OK;
                        if (!verified) {
                            MessageBox.Show(StringTable.LookupString(58805), _applicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return false;
                        }

                        _license = queryBox.LimeLMLicense;
                        _systemSettings.ActivatedOffline = queryBox.ActivatedOffline;
                        _systemSettings.ToXmlFile(_systemSettingsFile);
                    }
                }
            } catch (Exception ex) {
                MessageBox.Show(StringTable.LookupString(37678) + ex.Message, _applicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            // Reached only when verified is true; a query-box cancel returns earlier, so this save
            // always follows a successful check.
            _systemSettings.ToXmlFile(_systemSettingsFile);
            return verified;
        }

        /// <summary>
        /// A running cleanse blocks closing. A user close asks for confirmation when ConfirmExit is
        /// set; other reasons, such as Application.Exit, skip that question. The lease is then
        /// dropped so a floating seat is released.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (userControlDedupeGenerate.IsBusy) {
                MessageBox.Show(
                    string.Concat(StringTable.LookupString(38061), Resources.CleanseInProgress, StringTable.LookupString(38142)),
                    Application.ProductName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                e.Cancel = true;
                return;
            }

            if (e.CloseReason == CloseReason.UserClosing) {
                if (_systemSettings.ConfirmExit && MessageBox.Show(StringTable.LookupString(37974), Application.ProductName, MessageBoxButtons.YesNo) == DialogResult.No) {
                    e.Cancel = true;
                    return;
                }
            }

            var license = _license;
            if (license == null) {
                return;
            }

            license.DropLease();
        }

        /// <summary>
        /// Hourly recheck with isReCheck true. The timer is stopped before the message so no second
        /// tick fires while it is open; an error from the message box is ignored and the program
        /// exits.
        /// </summary>
        private void licenseCheckTimer_Tick(object sender, EventArgs e)
        {
            if (!VerifyLicense(false, false, true)) {
                licenseCheckTimer.Enabled = false;
                try {
                    MessageBox.Show(this, StringTable.LookupString(43817), _applicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                } catch (Exception) {
                }

                Application.Exit();
                return;
            }
        }

        /// <summary>
        /// Attached to the output control's Load event in InitializeComponent; it does nothing.
        /// </summary>
        private void userControlSuppressOutput_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Disposing the designer container disposes the two designer timers registered in it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Beyond control placement it wires the Next, Previous and Exit buttons,
        /// the tab-change gate, the input-change event, the hourly licence timer, the resource
        /// worker and its poll timer, and the form's Load, Shown and FormClosing events. The form
        /// is fixed at 837×653.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(MainForm));
            superTabControl = new SuperTabControl();
            panelDefineInputs = new SuperTabControlPanel();
            userControlDefineInputs = new UserControlDefineInputs();
            tabDefineInputs = new SuperTabItem();
            panelSpecific = new SuperTabControlPanel();
            ucCleanseSpecific = new UcCleanseSpecific();
            tabSpecific = new SuperTabItem();
            panelOutput = new SuperTabControlPanel();
            userControlSuppressOutput = new UserControlSuppressOutput();
            tabOutput = new SuperTabItem();
            panelGenerate = new SuperTabControlPanel();
            userControlDedupeGenerate = new UserControlDedupeGenerate();
            tabGenerate = new SuperTabItem();
            openFileDialog = new OpenFileDialog();
            automaticUpdater = new AutomaticUpdater();
            backgroundWorker = new BackgroundWorker();
            licenseCheckTimer = new System.Windows.Forms.Timer(components);
            pbarUpdate = new CircularProgress();
            resourceUpdateWorker = new BackgroundWorker();
            resourceUpdateTimer = new System.Windows.Forms.Timer(components);
            ((ISupportInitialize)superTabControl).BeginInit();
            superTabControl.SuspendLayout();
            panelDefineInputs.SuspendLayout();
            panelSpecific.SuspendLayout();
            panelOutput.SuspendLayout();
            panelGenerate.SuspendLayout();
            ((ISupportInitialize)automaticUpdater).BeginInit();
            SuspendLayout();

            buxNext.Click += new EventHandler(buxNext_Click);
            buxPrevious.Click += new EventHandler(buxPrevious_Click);
            buxExit.Click += new EventHandler(buxExit_Click);

            superTabControl.ControlBox.CloseBox.Name = "";
            superTabControl.ControlBox.MenuBox.Name = "";
            superTabControl.ControlBox.Name = "";
            superTabControl.ControlBox.SubItems.AddRange(new BaseItem[] {
                superTabControl.ControlBox.MenuBox,
                superTabControl.ControlBox.CloseBox
            });
            superTabControl.Controls.Add(panelDefineInputs);
            superTabControl.Controls.Add(panelSpecific);
            superTabControl.Controls.Add(panelOutput);
            superTabControl.Controls.Add(panelGenerate);
            superTabControl.Location = new Point(0, 54);
            superTabControl.Name = StringTable.LookupString(43681);
            superTabControl.ReorderTabsEnabled = true;
            superTabControl.SelectedTabFont = new Font(StringTable.LookupString(43763), 8.25F, FontStyle.Bold);
            superTabControl.SelectedTabIndex = 0;
            superTabControl.Size = new Size(826, 532);
            superTabControl.TabAlignment = eTabStripAlignment.Left;
            superTabControl.TabFont = new Font(StringTable.LookupString(43763), 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            superTabControl.TabIndex = 8;
            superTabControl.Tabs.AddRange(new BaseItem[] {
                tabDefineInputs,
                tabSpecific,
                tabOutput,
                tabGenerate
            });
            superTabControl.TabStyle = eSuperTabStyle.VisualStudio2008Document;
            superTabControl.Text = StringTable.LookupString(43681);
            superTabControl.SelectedTabChanging += new EventHandler<SuperTabStripSelectedTabChangingEventArgs>(superTabControl_SelectedTabChanging);

            panelDefineInputs.Controls.Add(userControlDefineInputs);
            panelDefineInputs.Dock = DockStyle.Fill;
            panelDefineInputs.Location = new Point(77, 0);
            panelDefineInputs.Name = StringTable.LookupString(43750);
            panelDefineInputs.Size = new Size(749, 532);
            panelDefineInputs.TabIndex = 1;
            panelDefineInputs.TabItem = tabDefineInputs;

            userControlDefineInputs.BackColor = Color.FromArgb(252, 252, 252);
            userControlDefineInputs.CanRemoveInputs = false;
            userControlDefineInputs.DataFolder = StringTable.LookupString(43609);
            userControlDefineInputs.DefaultFolder = StringTable.LookupString(43609);
            userControlDefineInputs.InputFolder = StringTable.LookupString(43609);
            userControlDefineInputs.Location = new Point(0, 0);
            userControlDefineInputs.Name = StringTable.LookupString(41726);
            userControlDefineInputs.Size = new Size(744, 530);
            userControlDefineInputs.TabIndex = 1;
            userControlDefineInputs.ValidateOnLoad = true;
            userControlDefineInputs.InputsChanged += new UserControlDefineInputs.InputsChangedHandler(userControlDefineInputs_InputsChanged);

            tabDefineInputs.AttachedControl = panelDefineInputs;
            tabDefineInputs.GlobalItem = false;
            tabDefineInputs.Name = StringTable.LookupString(47237);
            tabDefineInputs.Text = StringTable.LookupString(41726);

            panelSpecific.Controls.Add(ucCleanseSpecific);
            panelSpecific.Dock = DockStyle.Fill;
            panelSpecific.Location = new Point(80, 0);
            panelSpecific.Name = StringTable.LookupString(47179);
            panelSpecific.Size = new Size(746, 532);
            panelSpecific.TabIndex = 0;
            panelSpecific.TabItem = tabSpecific;

            ucCleanseSpecific.ApplicationName = null;
            ucCleanseSpecific.Dock = DockStyle.Fill;
            ucCleanseSpecific.Location = new Point(0, 0);
            ucCleanseSpecific.Name = StringTable.LookupString(48894);
            ucCleanseSpecific.Size = new Size(746, 532);
            ucCleanseSpecific.TabIndex = 0;

            tabSpecific.AttachedControl = panelSpecific;
            tabSpecific.GlobalItem = false;
            tabSpecific.Name = StringTable.LookupString(48875);
            tabSpecific.Text = StringTable.LookupString(48894);

            panelOutput.Controls.Add(userControlSuppressOutput);
            panelOutput.Dock = DockStyle.Fill;
            panelOutput.Location = new Point(77, 0);
            panelOutput.Name = StringTable.LookupString(46759);
            panelOutput.Size = new Size(749, 532);
            panelOutput.TabIndex = 0;
            panelOutput.TabItem = tabOutput;

            userControlSuppressOutput.DefaultOutputFolder = StringTable.LookupString(46728);
            userControlSuppressOutput.DedupeOutput = false;
            userControlSuppressOutput.Dock = DockStyle.Fill;
            userControlSuppressOutput.FileNameSuffix = "";
            userControlSuppressOutput.Location = new Point(0, 0);
            userControlSuppressOutput.Name = StringTable.LookupString(84913);
            userControlSuppressOutput.ParametersFolder = null;
            userControlSuppressOutput.Size = new Size(749, 532);
            userControlSuppressOutput.TabIndex = 0;
            userControlSuppressOutput.UseDefaultOutput = false;
            userControlSuppressOutput.Load += new EventHandler(userControlSuppressOutput_Load);

            tabOutput.AttachedControl = panelOutput;
            tabOutput.GlobalItem = false;
            tabOutput.Name = StringTable.LookupString(84878);
            tabOutput.Text = StringTable.LookupString(84913);

            panelGenerate.Controls.Add(userControlDedupeGenerate);
            panelGenerate.Dock = DockStyle.Fill;
            panelGenerate.Location = new Point(77, 0);
            panelGenerate.Name = StringTable.LookupString(84974);
            panelGenerate.Size = new Size(749, 532);
            panelGenerate.TabIndex = 0;
            panelGenerate.TabItem = tabGenerate;

            userControlDedupeGenerate.ApplicationName = null;
            userControlDedupeGenerate.ConfigLocation = null;
            userControlDedupeGenerate.Dock = DockStyle.Fill;
            userControlDedupeGenerate.Location = new Point(0, 0);
            userControlDedupeGenerate.Name = StringTable.LookupString(85902);
            userControlDedupeGenerate.Size = new Size(749, 532);
            userControlDedupeGenerate.TabIndex = 0;

            tabGenerate.AttachedControl = panelGenerate;
            tabGenerate.GlobalItem = false;
            tabGenerate.Name = StringTable.LookupString(81998);
            tabGenerate.Text = StringTable.LookupString(85902);

            openFileDialog.FileName = StringTable.LookupString(82896);

            automaticUpdater.ContainerForm = this;
            automaticUpdater.Location = new Point(336, 12);
            automaticUpdater.Name = StringTable.LookupString(82742);
            automaticUpdater.Size = new Size(16, 16);
            automaticUpdater.TabIndex = 9;
            automaticUpdater.wyUpdateCommandline = null;

            licenseCheckTimer.Interval = 3600000;
            licenseCheckTimer.Tick += new EventHandler(licenseCheckTimer_Tick);

            pbarUpdate.BackColor = Color.Transparent;
            pbarUpdate.BackgroundStyle.BackColor = SystemColors.Control;
            pbarUpdate.BackgroundStyle.BorderBottom = eStyleBorderType.Solid;
            pbarUpdate.BackgroundStyle.BorderBottomWidth = 1;
            pbarUpdate.BackgroundStyle.BorderColor = SystemColors.ControlDark;
            pbarUpdate.BackgroundStyle.BorderLeft = eStyleBorderType.Solid;
            pbarUpdate.BackgroundStyle.BorderLeftWidth = 1;
            pbarUpdate.BackgroundStyle.BorderRight = eStyleBorderType.Solid;
            pbarUpdate.BackgroundStyle.BorderRightWidth = 1;
            pbarUpdate.BackgroundStyle.BorderTop = eStyleBorderType.Solid;
            pbarUpdate.BackgroundStyle.BorderTopWidth = 1;
            pbarUpdate.BackgroundStyle.CornerDiameter = 4;
            pbarUpdate.BackgroundStyle.CornerType = eCornerType.Rounded;
            pbarUpdate.BackgroundStyle.PaddingBottom = 2;
            pbarUpdate.BackgroundStyle.PaddingLeft = 2;
            pbarUpdate.BackgroundStyle.PaddingRight = 2;
            pbarUpdate.BackgroundStyle.PaddingTop = 2;
            pbarUpdate.BackgroundStyle.TextAlignment = eStyleTextAlignment.Far;
            pbarUpdate.BackgroundStyle.TextLineAlignment = eStyleTextAlignment.Near;
            pbarUpdate.BackgroundStyle.TextTrimming = eStyleTextTrimming.Word;
            pbarUpdate.Enabled = false;
            pbarUpdate.Location = new Point(303, 12);
            pbarUpdate.Name = StringTable.LookupString(83634);
            pbarUpdate.PieBorderDark = Color.Transparent;
            pbarUpdate.PieBorderLight = Color.Transparent;
            pbarUpdate.ProgressBarType = eCircularProgressType.Dot;
            pbarUpdate.ProgressColor = Color.Green;
            pbarUpdate.ProgressText = StringTable.LookupString(83616);
            pbarUpdate.ProgressTextColor = Color.FromArgb(0, 64, 0);
            pbarUpdate.ProgressTextFormat = StringTable.LookupString(83616);
            pbarUpdate.ProgressTextVisible = true;
            pbarUpdate.Size = new Size(27, 25);
            pbarUpdate.SpokeBorderDark = Color.Green;
            pbarUpdate.Style = eDotNetBarStyle.Office2000;
            pbarUpdate.TabIndex = 10;
            pbarUpdate.Value = 100;
            pbarUpdate.Visible = false;

            resourceUpdateWorker.DoWork += new DoWorkEventHandler(resourceUpdateWorker_DoWork);
            resourceUpdateWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(resourceUpdateWorker_RunWorkerCompleted);

            resourceUpdateTimer.Tick += new EventHandler(RunStartChecksInBackground);

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(821, 614);
            Controls.Add(pbarUpdate);
            Controls.Add(automaticUpdater);
            Controls.Add(superTabControl);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject(StringTable.LookupString(88491));
            MaximumSize = new Size(837, 653);
            MinimumSize = new Size(837, 653);
            Name = StringTable.LookupString(89235);
            StartPosition = FormStartPosition.CenterScreen;
            Text = StringTable.LookupString(89222);
            FormClosing += new FormClosingEventHandler(MainForm_FormClosing);
            Load += new EventHandler(MainForm_Load);
            Shown += new EventHandler(MainForm_Shown);
            Controls.SetChildIndex(superTabControl, 0);
            Controls.SetChildIndex(automaticUpdater, 0);
            Controls.SetChildIndex(pbarUpdate, 0);
            ((ISupportInitialize)superTabControl).EndInit();
            superTabControl.ResumeLayout(false);
            panelDefineInputs.ResumeLayout(false);
            panelSpecific.ResumeLayout(false);
            panelOutput.ResumeLayout(false);
            panelGenerate.ResumeLayout(false);
            ((ISupportInitialize)automaticUpdater).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Reads the end point and credentials when called, so a test always uses the values
        /// current at that moment; it runs on the thread pool when started from Task.Run.
        /// </summary>
        private Task<CredentialTesterResult> RunCredentialTest()
        {
            return _credentialTester.Test(_serviceEndPoint, _webServiceUser, _webServicePassword);
        }

        /// <summary>
        /// Carries the resource worker's result to its completion handler: the updater's exit code,
        /// or -1 with a message when the updater could not run.
        /// </summary>
        internal class UpdateWorkerResult
        {
            internal string Message { get; set; }

            internal int ExitCode { get; set; }
        }
    }
}
