/*
 * Builds the common frame of a wizard-style main window in code, with virtual members for the
 * derived window to override. Each tool button's click goes through a lambda to a virtual handler,
 * so an override in the derived window is the one that runs. The base handlers are empty except
 * Update, which configures and starts the updater, and Help, which opens HelpFileName. The
 * properties read and write control state directly, so they work only after the constructor has
 * built the controls.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using SydaVan.SwiftCleanse.Properties;
using SydaVan.SwiftCleanse.UpdateHelper;
using wyDay.Controls;

namespace SydaVan.SwiftBase.Winforms.BaseUI
{
    /// <summary>
    /// The shell of a wizard-style main window: a tool strip of job and application buttons at
    /// the top, and Previous, Next and Exit with the service connection status at the bottom. The
    /// derived window puts its pages between the two and handles the buttons.
    /// </summary>
    public class frmSwiftBase : Office2007Form
    {
        protected string _applicationName;
        /// <summary>
        /// Command-line arguments for the updater, set by ConfigureUpdater; until then it is null,
        /// which RunUpdater turns into no arguments.
        /// </summary>
        private string _updaterArguments;

        protected Panel toolStrip1;
        protected ButtonX buttonOpenFullDefinition;
        protected ButtonX buttonSaveForLater;
        protected ButtonX mmSettings;
        protected ButtonX mmDefaultOptions;
        protected ButtonX mmResetToDefaults;
        protected ButtonX mmRegenerateReport;
        protected ButtonX updateApplicationToolStripButton;
        protected ButtonX updateResourcesToolStripButton;
        protected ButtonX mmAbout;
        protected ButtonX helpToolStripButton;
        protected LabelX lblUpdateChannel;
        protected Panel panelButtons;
        protected ButtonX buxPrevious;
        protected ButtonX buxNext;
        protected ButtonX buxExit;
        protected LabelX lblConnectionStatus;
        private ToolTip toolTip;

        public frmSwiftBase()
        {
            InitializeComponent();
        }

        #region Properties

        public bool ShowHelpButton
        {
            get { return helpToolStripButton.Visible; }
            set { helpToolStripButton.Visible = value; }
        }

        public string HelpFileName { get; set; }

        public string NextButtonText
        {
            get { return buxNext.Text; }
            set { buxNext.Text = value; }
        }

        public bool ShowUpdateChannel
        {
            get { return lblUpdateChannel.Visible; }
            set { lblUpdateChannel.Visible = value; }
        }

        public string UpdateChannelText
        {
            get { return lblUpdateChannel.Text; }
            set { lblUpdateChannel.Text = value; }
        }

        /// <summary>
        /// False when the derived window brings its own define-inputs page.
        /// </summary>
        public bool DefaultInputs { get; private set; } = true;

        #endregion

        public void UseDefaultInputs(bool useDefaultInputs)
        {
            DefaultInputs = useDefaultInputs;
        }

        /// <summary>
        /// Everything but the status bar follows the flag, so the connection status stays readable
        /// while the window waits.
        /// </summary>
        public void EnableUserInterface(bool enable)
        {
            // Only the form's direct children are walked, so the controls nested in each panel
            // follow their parent's Enabled.
            foreach (Control control in Controls)
            {
                if (control != panelButtons)
                {
                    control.Enabled = enable;
                }
            }
            // Inside panelButtons only Previous and Next follow the flag, so Exit keeps its state
            // and the user can still leave while the window waits.
            buxPrevious.Enabled = enable;
            buxNext.Enabled = enable;
        }

        /// <summary>
        /// The text is shown on the status bar and the detail as its tooltip.
        /// </summary>
        public void SetConnectionStatus(string status, string detail)
        {
            lblConnectionStatus.Text = status;
            toolTip.SetToolTip(lblConnectionStatus, detail);
        }

        /// <summary>
        /// Downloads a partner file (logo, banner, report template) to targetFile. A failed
        /// download leaves no file behind.
        /// </summary>
        public void GrabLogo(string url, string targetFile)
        {
            // Every exception from the download is swallowed, so the caller learns of a failure
            // only because the file is absent afterwards.
            try
            {
                using (var client = new WebClient())
                {
                    client.DownloadFile(url, targetFile);
                }
            }
            catch (Exception)
            {
                // This removes a partly written file, and it also removes any file that was
                // already at targetFile before the call.
                if (File.Exists(targetFile))
                {
                    File.Delete(targetFile);
                }
            }
        }

        #region Licence and updater members of the derived window

        /// <summary>
        /// These are the defaults for a window that brings no licence or update settings: the
        /// product name, zero days left, no local path, and live updates only.
        /// </summary>
        protected virtual string LicenseApplicationIdentifier() => Application.ProductName;

        protected virtual double LicenseDaysLeft() => 0d;

        protected virtual string LocalUpdatePath() => "";

        protected virtual bool UpdateLocally() => false;

        protected virtual bool UpdateFromBeta() => false;

        protected virtual bool UpdateFromLive() => true;

        protected virtual string GetServerFile() => "";

        protected virtual string GetUpdatePath() => "";

        /// <summary>
        /// This method is not virtual, so ConfigureUpdater always gets OnlyCheck from it.
        /// </summary>
        protected UpdateType GetUpdateType()
        {
            return UpdateType.OnlyCheck;
        }

        /// <summary>
        /// The updater program beside this one only checks when asked for OnlyCheck; otherwise
        /// it opens its window.
        /// </summary>
        protected void ConfigureUpdater()
        {
            // Must run before RunUpdater, which passes this field on as it stands.
            _updaterArguments = GetUpdateType() == UpdateType.OnlyCheck ? UpdateCommandParser.SILENTCHECK : UpdateCommandParser.ShowMessageIfAlreadyRunning;
        }

        protected void RunUpdater()
        {
            // The updater is looked for beside the running program, under the file name kept in
            // the resources; when it isn't there, the click does nothing.
            string updater = Path.Combine(Application.StartupPath, Resources.UpdaterFileName);
            if (File.Exists(updater))
            {
                Process.Start(updater, _updaterArguments ?? "");
            }
        }

        #endregion

        #region Button handlers

        protected virtual void buttonOpenFullDefinition_Click(object sender, EventArgs e)
        {
        }

        protected virtual void buttonSaveForLater_Click(object sender, EventArgs e)
        {
        }

        protected virtual void mmSettings_Click(object sender, EventArgs e)
        {
        }

        protected virtual void mmDefaultOptions_Click(object sender, EventArgs e)
        {
        }

        protected virtual void mmResetToDefaults_Click(object sender, EventArgs e)
        {
        }

        protected virtual void mmRegenerateReport_Click(object sender, EventArgs e)
        {
        }

        protected virtual void updateApplicationToolStripButton_Click(object sender, EventArgs e)
        {
            // The order matters: the arguments are chosen first, then the updater is launched with
            // them.
            ConfigureUpdater();
            RunUpdater();
        }

        protected virtual void updateResourcesToolStripButton_Click(object sender, EventArgs e)
        {
        }

        protected virtual void mmAbout_Click(object sender, EventArgs e)
        {
        }

        protected virtual void helpToolStripButton_Click(object sender, EventArgs e)
        {
            // When no help file is set the click does nothing; the Help button stays hidden until
            // ShowHelpButton turns it on.
            if (!string.IsNullOrEmpty(HelpFileName))
            {
                Process.Start(HelpFileName);
            }
        }

        #endregion

        /// <summary>
        /// Adds one tool button to the top strip, docked left and sized to its text, with its click
        /// routed to the given handler.
        /// </summary>
        private ButtonX AddToolButton(string name, string text, EventHandler click)
        {
            var button = new ButtonX();
            button.Name = name;
            button.Text = text;
            button.AutoSize = true;
            button.Dock = DockStyle.Left;
            button.Click += click;
            toolStrip1.Controls.Add(button);
            // Docked controls stack from the last added, so each new button goes to the right.
            button.BringToFront();
            return button;
        }

        /// <summary>
        /// Creates the frame's controls in code. The top strip shows its buttons from left to right
        /// in the order they are added, and the update-channel label docks right, hidden until
        /// ShowUpdateChannel. In the bottom bar the status label is added first with Fill and the
        /// buttons after it with Dock Right. Docking takes the last-added control first, so Exit
        /// ends up rightmost, then Next, then Previous, and the label fills the space left over.
        /// Layout is suspended during setup and resumed once at the end.
        /// </summary>
        private void InitializeComponent()
        {
            toolTip = new ToolTip();
            toolStrip1 = new Panel();
            lblUpdateChannel = new LabelX();
            panelButtons = new Panel();
            buxPrevious = new ButtonX();
            buxNext = new ButtonX();
            buxExit = new ButtonX();
            lblConnectionStatus = new LabelX();
            toolStrip1.SuspendLayout();
            panelButtons.SuspendLayout();
            SuspendLayout();

            toolStrip1.Dock = DockStyle.Top;
            toolStrip1.Height = 54;
            toolStrip1.Name = "toolStrip1";
            toolStrip1.Padding = new Padding(2, 12, 2, 12);
            buttonOpenFullDefinition = AddToolButton("buttonOpenFullDefinition", "Open", (s, e) => buttonOpenFullDefinition_Click(s, e));
            buttonSaveForLater = AddToolButton("buttonSaveForLater", "Save", (s, e) => buttonSaveForLater_Click(s, e));
            mmSettings = AddToolButton("mmSettings", "Settings", (s, e) => mmSettings_Click(s, e));
            mmDefaultOptions = AddToolButton("mmDefaultOptions", "Defaults", (s, e) => mmDefaultOptions_Click(s, e));
            mmResetToDefaults = AddToolButton("mmResetToDefaults", "Reset", (s, e) => mmResetToDefaults_Click(s, e));
            mmRegenerateReport = AddToolButton("mmRegenerateReport", "Report", (s, e) => mmRegenerateReport_Click(s, e));
            updateApplicationToolStripButton = AddToolButton("updateApplicationToolStripButton", "Update", (s, e) => updateApplicationToolStripButton_Click(s, e));
            updateResourcesToolStripButton = AddToolButton("updateResourcesToolStripButton", "Resources", (s, e) => updateResourcesToolStripButton_Click(s, e));
            mmAbout = AddToolButton("mmAbout", "About", (s, e) => mmAbout_Click(s, e));
            helpToolStripButton = AddToolButton("helpToolStripButton", "Help", (s, e) => helpToolStripButton_Click(s, e));
            helpToolStripButton.Visible = false;

            lblUpdateChannel.Dock = DockStyle.Right;
            lblUpdateChannel.AutoSize = true;
            lblUpdateChannel.Name = "lblUpdateChannel";
            lblUpdateChannel.Visible = false;
            toolStrip1.Controls.Add(lblUpdateChannel);

            panelButtons.Dock = DockStyle.Bottom;
            panelButtons.Height = 28;
            panelButtons.Name = "panelButtons";
            buxExit.Dock = DockStyle.Right;
            buxExit.Name = "buxExit";
            buxExit.Text = "Exit";
            buxNext.Dock = DockStyle.Right;
            buxNext.Name = "buxNext";
            buxNext.Text = Resources.NextButtonText;
            buxPrevious.Dock = DockStyle.Right;
            buxPrevious.Name = "buxPrevious";
            buxPrevious.Text = "Previous";
            lblConnectionStatus.Dock = DockStyle.Fill;
            lblConnectionStatus.Name = "lblConnectionStatus";
            panelButtons.Controls.Add(lblConnectionStatus);
            panelButtons.Controls.Add(buxPrevious);
            panelButtons.Controls.Add(buxNext);
            panelButtons.Controls.Add(buxExit);

            Controls.Add(toolStrip1);
            Controls.Add(panelButtons);
            Name = "frmSwiftBase";
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            panelButtons.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
