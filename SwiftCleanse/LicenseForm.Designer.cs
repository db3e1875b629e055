using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;

internal partial class LicenseForm
{
    private System.ComponentModel.IContainer components;

    //Form overrides dispose to clean up the component list.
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


    //NOTE: The following procedure is required by the Windows Form Designer
    //It can be modified using the Windows Form Designer.  
    //Do not modify it using the code editor.
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseForm));
        this.lblUserName = new LabelX();
        this.lblPassword = new LabelX();
        this.lblEndpoint = new LabelX();
        this.btnCancel = new ButtonX();
        this.gpServerFiles = new GroupBox();
        this.linkDataSource = new LinkLabel();
        this.lblDataSource = new LabelX();
        this.lblConnected = new LabelX();
        this.lblFile = new LabelX();
        this.lblDataSourceSplit = new LabelX();
        this.lblFileParams = new LabelX();
        this.gpCCredentialsCorrect = new GroupBox();
        this.btnChange = new ButtonX();
        this.btnShowSysSettings = new ButtonX();
        this.lblCredentialsServer = new LabelX();
        this.lblCredentialsClient = new LabelX();
        this.lblCredentialsStatus = new LabelX();
        this.gpClientParams = new GroupBox();
        this.txtClientId = new LabelX();
        this.txtClientPassword = new LabelX();
        this.btnResetWaitTimeMinutes = new ButtonX();
        this.picWorking = new PictureBox();
        this.grpFootnote = new GroupBox();
        this.linkHelp = new LinkLabel();
        this.HelpProvider1 = new HelpProvider();
        this.gpServerFiles.SuspendLayout();
        this.gpCCredentialsCorrect.SuspendLayout();
        this.gpClientParams.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this.picWorking).BeginInit();
        this.grpFootnote.SuspendLayout();
        this.SuspendLayout();
        // 
        // lblUserName
        // 
        this.lblUserName.AutoSize = true;
        this.lblUserName.BackgroundStyle.CornerType = eCornerType.Square;
        this.lblUserName.Location = new System.Drawing.Point(12, 9);
        this.lblUserName.Name = "lblUserName";
        this.lblUserName.Size = new System.Drawing.Size(63, 15);
        this.lblUserName.TabIndex = 33;
        this.lblUserName.Text = "lblUserName";
        // 
        // lblPassword
        // 
        this.lblPassword.AutoSize = true;
        this.lblPassword.BackgroundStyle.CornerType = eCornerType.Square;
        this.lblPassword.Location = new System.Drawing.Point(12, 30);
        this.lblPassword.Name = "lblPassword";
        this.lblPassword.Size = new System.Drawing.Size(73, 15);
        this.lblPassword.TabIndex = 34;
        this.lblPassword.Text = "lblPassword";
        // 
        // lblEndpoint
        // 
        this.lblEndpoint.AutoSize = true;
        this.lblEndpoint.BackgroundStyle.CornerType = eCornerType.Square;
        this.lblEndpoint.Location = new System.Drawing.Point(12, 51);
        this.lblEndpoint.Name = "lblEndpoint";
        this.lblEndpoint.Size = new System.Drawing.Size(102, 15);
        this.lblEndpoint.TabIndex = 35;
        this.lblEndpoint.Text = "lblEndpoint";
        // 
        // btnCancel
        // 
        this.btnCancel.AccessibleRole = AccessibleRole.PushButton;
        this.btnCancel.ColorTable = eButtonColor.OrangeWithBackground;
        this.btnCancel.DialogResult = DialogResult.OK;
        this.btnCancel.Location = new System.Drawing.Point(430, 360);
        this.btnCancel.Name = "btnCancel";
        this.btnCancel.Size = new System.Drawing.Size(75, 21);
        this.btnCancel.Style = eDotNetBarStyle.StyleManagerControlled;
        this.btnCancel.TabIndex = 60;
        this.btnCancel.Text = "&Close";
        // 
        // gpServerFiles
        // 
        this.gpServerFiles.Controls.Add(this.linkDataSource);
        this.gpServerFiles.Controls.Add(this.lblDataSource);
        this.gpServerFiles.Controls.Add(this.lblConnected);
        this.gpServerFiles.Controls.Add(this.lblFile);
        this.gpServerFiles.Controls.Add(this.lblDataSourceSplit);
        this.gpServerFiles.Controls.Add(this.lblFileParams);
        this.gpServerFiles.Location = new System.Drawing.Point(0, 70);
        this.gpServerFiles.Name = "gpServerFiles";
        this.gpServerFiles.Size = new System.Drawing.Size(280, 76);
        this.gpServerFiles.TabIndex = 50;
        this.gpServerFiles.TabStop = false;
        this.gpServerFiles.Text = "Server Settings";
        // 
        // linkDataSource
        // 
        this.linkDataSource.AutoSize = true;
        this.linkDataSource.Location = new System.Drawing.Point(103, 19);
        this.linkDataSource.Name = "linkDataSource";
        this.linkDataSource.Size = new System.Drawing.Size(173, 13);
        this.linkDataSource.TabIndex = 53;
        this.linkDataSource.TabStop = true;
        this.linkDataSource.Text = "linkDataSource";
        this.linkDataSource.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkDataSource_LinkClicked);
        // 
        // lblDataSource
        // 
        this.lblDataSource.AutoSize = true;
        this.lblDataSource.BackgroundStyle.CornerType = eCornerType.Square;
        this.lblDataSource.Location = new System.Drawing.Point(107, 58);
        this.lblDataSource.Name = "lblDataSource";
        this.lblDataSource.Size = new System.Drawing.Size(76, 15);
        this.lblDataSource.TabIndex = 52;
        this.lblDataSource.Text = "lblDataSource";
        // 
        // lblConnected
        // 
        this.lblConnected.AutoSize = true;
        this.lblConnected.BackgroundStyle.CornerType = eCornerType.Square;
        this.lblConnected.Location = new System.Drawing.Point(107, 38);
        this.lblConnected.Name = "lblConnected";
        this.lblConnected.Size = new System.Drawing.Size(76, 15);
        this.lblConnected.TabIndex = 51;
        this.lblConnected.Text = "lblConnected";
        // 
        // lblFile
        // 
        this.lblFile.AutoSize = true;
        this.lblFile.BackgroundStyle.CornerType = eCornerType.Square;
        this.lblFile.Location = new System.Drawing.Point(11, 57);
        this.lblFile.Name = "lblFile";
        this.lblFile.Size = new System.Drawing.Size(48, 15);
        this.lblFile.TabIndex = 49;
        this.lblFile.Text = "File:";
        // 
        // lblDataSourceSplit
        // 
        this.lblDataSourceSplit.AutoSize = true;
        this.lblDataSourceSplit.BackgroundStyle.CornerType = eCornerType.Square;
        this.lblDataSourceSplit.Location = new System.Drawing.Point(11, 38);
        this.lblDataSourceSplit.Name = "lblDataSourceSplit";
        this.lblDataSourceSplit.Size = new System.Drawing.Size(59, 15);
        this.lblDataSourceSplit.TabIndex = 48;
        this.lblDataSourceSplit.Text = "Connected:";
        // 
        // lblFileParams
        // 
        this.lblFileParams.AutoSize = true;
        this.lblFileParams.BackgroundStyle.CornerType = eCornerType.Square;
        this.lblFileParams.Location = new System.Drawing.Point(11, 19);
        this.lblFileParams.Name = "lblFileParams";
        this.lblFileParams.Size = new System.Drawing.Size(72, 15);
        this.lblFileParams.TabIndex = 47;
        this.lblFileParams.Text = "Data Source:";
        // 
        // gpCCredentialsCorrect
        // 
        this.gpCCredentialsCorrect.Controls.Add(this.btnChange);
        this.gpCCredentialsCorrect.Controls.Add(this.btnShowSysSettings);
        this.gpCCredentialsCorrect.Controls.Add(this.lblCredentialsServer);
        this.gpCCredentialsCorrect.Controls.Add(this.lblCredentialsClient);
        this.gpCCredentialsCorrect.Controls.Add(this.lblCredentialsStatus);
        this.gpCCredentialsCorrect.Location = new System.Drawing.Point(0, 154);
        this.gpCCredentialsCorrect.Name = "gpCCredentialsCorrect";
        this.gpCCredentialsCorrect.Size = new System.Drawing.Size(505, 77);
        this.gpCCredentialsCorrect.TabIndex = 51;
        this.gpCCredentialsCorrect.TabStop = false;
        this.gpCCredentialsCorrect.Text = "Credentials";
        // 
        // btnChange
        // 
        this.btnChange.AccessibleRole = AccessibleRole.PushButton;
        this.btnChange.ColorTable = eButtonColor.OrangeWithBackground;
        this.btnChange.Location = new System.Drawing.Point(418, 45);
        this.btnChange.Name = "btnChange";
        this.btnChange.Size = new System.Drawing.Size(75, 23);
        this.btnChange.Style = eDotNetBarStyle.StyleManagerControlled;
        this.btnChange.TabIndex = 59;
        this.btnChange.Text = "Change";
        this.btnChange.Tooltip = "Identify yourself";
        this.btnChange.Click += new System.EventHandler(this.btnRetry_Click);
        // 
        // btnShowSysSettings
        // 
        this.btnShowSysSettings.AccessibleRole = AccessibleRole.PushButton;
        this.btnShowSysSettings.ColorTable = eButtonColor.OrangeWithBackground;
        this.btnShowSysSettings.Location = new System.Drawing.Point(418, 16);
        this.btnShowSysSettings.Name = StringTable.LookupString(55988);
        this.btnShowSysSettings.Size = new System.Drawing.Size(75, 23);
        this.btnShowSysSettings.Style = eDotNetBarStyle.StyleManagerControlled;
        this.btnShowSysSettings.TabIndex = 56;
        this.btnShowSysSettings.Text = StringTable.LookupString(56327);
        this.btnShowSysSettings.Click += new System.EventHandler(this.btnShowSysSettings_Click);
        // 
        // lblCredentialsServer
        // 
        this.lblCredentialsServer.AutoSize = true;
        this.lblCredentialsServer.BackgroundStyle.CornerType = eCornerType.Square;
        this.lblCredentialsServer.Location = new System.Drawing.Point(11, 55);
        this.lblCredentialsServer.Name = "lblCredentialsServer";
        this.lblCredentialsServer.Size = new System.Drawing.Size(50, 15);
        this.lblCredentialsServer.TabIndex = 53;
        this.lblCredentialsServer.Text = "lblCredentialsServer";
        // 
        // lblCredentialsClient
        // 
        this.lblCredentialsClient.AutoSize = true;
        this.lblCredentialsClient.BackgroundStyle.CornerType = eCornerType.Square;
        this.lblCredentialsClient.Location = new System.Drawing.Point(12, 34);
        this.lblCredentialsClient.Name = "lblCredentialsClient";
        this.lblCredentialsClient.Size = new System.Drawing.Size(52, 15);
        this.lblCredentialsClient.TabIndex = 51;
        this.lblCredentialsClient.Text = "lblCredentialsClient";
        // 
        // lblCredentialsStatus
        // 
        this.lblCredentialsStatus.AutoSize = true;
        this.lblCredentialsStatus.BackgroundStyle.CornerType = eCornerType.Square;
        this.lblCredentialsStatus.Location = new System.Drawing.Point(11, 16);
        this.lblCredentialsStatus.Name = StringTable.LookupString(56427);
        this.lblCredentialsStatus.Size = new System.Drawing.Size(52, 15);
        this.lblCredentialsStatus.TabIndex = 50;
        this.lblCredentialsStatus.Text = StringTable.LookupString(56427);
        // 
        // gpClientParams
        // 
        this.gpClientParams.Controls.Add(this.txtClientId);
        this.gpClientParams.Controls.Add(this.txtClientPassword);
        this.gpClientParams.Location = new System.Drawing.Point(0, 237);
        this.gpClientParams.Name = "gpClientParams";
        this.gpClientParams.Size = new System.Drawing.Size(505, 62);
        this.gpClientParams.TabIndex = 53;
        this.gpClientParams.TabStop = false;
        this.gpClientParams.Text = "Client Settings";
        // 
        // txtClientId
        // 
        this.txtClientId.AutoSize = true;
        this.txtClientId.BackgroundStyle.CornerType = eCornerType.Square;
        this.txtClientId.Location = new System.Drawing.Point(12, 41);
        this.txtClientId.Name = "txtClientId";
        this.txtClientId.Size = new System.Drawing.Size(101, 15);
        this.txtClientId.TabIndex = 43;
        this.txtClientId.Text = "txtClientId";
        // 
        // txtClientPassword
        // 
        this.txtClientPassword.AutoSize = true;
        this.txtClientPassword.BackgroundStyle.CornerType = eCornerType.Square;
        this.txtClientPassword.Location = new System.Drawing.Point(12, 19);
        this.txtClientPassword.Name = "txtClientPassword";
        this.txtClientPassword.Size = new System.Drawing.Size(102, 15);
        this.txtClientPassword.TabIndex = 42;
        this.txtClientPassword.Text = "txtClientPassword";
        // 
        // btnResetWaitTimeMinutes
        // 
        this.btnResetWaitTimeMinutes.AccessibleRole = AccessibleRole.PushButton;
        this.btnResetWaitTimeMinutes.ColorTable = eButtonColor.OrangeWithBackground;
        this.btnResetWaitTimeMinutes.Location = new System.Drawing.Point(172, 360);
        this.btnResetWaitTimeMinutes.Name = "btnResetWaitTimeMinutes";
        this.btnResetWaitTimeMinutes.Size = new System.Drawing.Size(181, 21);
        this.btnResetWaitTimeMinutes.Style = eDotNetBarStyle.StyleManagerControlled;
        this.btnResetWaitTimeMinutes.TabIndex = 59;
        this.btnResetWaitTimeMinutes.Text = "Reset and Recheck";
        this.btnResetWaitTimeMinutes.Click += new System.EventHandler(this.btnResetWaitTimeMinutes_Click);
        // 
        // picWorking
        // 
        this.picWorking.BackgroundImage = global::SydaVan.SwiftCleanse.Properties.Resources.Computer___16_02_02___64x64x32;
        this.picWorking.Image = null;
        this.picWorking.Location = new System.Drawing.Point(289, 8);
        this.picWorking.Name = "picWorking";
        this.picWorking.Size = new System.Drawing.Size(216, 140);
        this.picWorking.SizeMode = PictureBoxSizeMode.StretchImage;
        this.picWorking.TabIndex = 26;
        this.picWorking.TabStop = false;
        // 
        // grpFootnote
        // 
        this.grpFootnote.Controls.Add(this.linkHelp);
        this.grpFootnote.Location = new System.Drawing.Point(0, 305);
        this.grpFootnote.Name = "grpFootnote";
        this.grpFootnote.Size = new System.Drawing.Size(505, 38);
        this.grpFootnote.TabIndex = 55;
        this.grpFootnote.TabStop = false;
        this.grpFootnote.Text = StringTable.LookupString(60726);
        // 
        // linkHelp
        // 
        this.linkHelp.AutoSize = true;
        this.linkHelp.Location = new System.Drawing.Point(7, 16);
        this.linkHelp.Name = "linkHelp";
        this.linkHelp.Size = new System.Drawing.Size(91, 13);
        this.linkHelp.TabIndex = 0;
        this.linkHelp.TabStop = true;
        this.linkHelp.Text = "Need some help?";
        this.linkHelp.Click += new System.EventHandler(this.linkHelp_Click);
        // 
        // HelpProvider1
        // 
        this.HelpProvider1.HelpNamespace = "SC_Help.chm";
        // 
        // LicenseForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(511, 387);
        this.ControlBox = false;
        this.Controls.Add(this.gpClientParams);
        this.Controls.Add(this.grpFootnote);
        this.Controls.Add(this.btnResetWaitTimeMinutes);
        this.Controls.Add(this.gpCCredentialsCorrect);
        this.Controls.Add(this.gpServerFiles);
        this.Controls.Add(this.btnCancel);
        this.Controls.Add(this.lblEndpoint);
        this.Controls.Add(this.lblPassword);
        this.Controls.Add(this.lblUserName);
        this.Controls.Add(this.picWorking);
        this.DoubleBuffered = true;
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.MaximizeBox = false;
        this.MaximumSize = new System.Drawing.Size(527, 426);
        this.MinimizeBox = false;
        this.MinimumSize = new System.Drawing.Size(527, 426);
        this.Name = "frmDisplayServerLicenceParams";
        this.Padding = new System.Windows.Forms.Padding(9);
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.CenterParent;
        this.Text = "Server and Licence Status";
        this.gpServerFiles.ResumeLayout(false);
        this.gpServerFiles.PerformLayout();
        this.gpCCredentialsCorrect.ResumeLayout(false);
        this.gpCCredentialsCorrect.PerformLayout();
        this.gpClientParams.ResumeLayout(false);
        this.gpClientParams.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)this.picWorking).EndInit();
        this.grpFootnote.ResumeLayout(false);
        this.grpFootnote.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private LabelX lblCredentialsClient;
    private LabelX lblCredentialsServer;
    private LabelX lblCredentialsStatus;
    private ButtonX btnChange;
    private LabelX lblDataSourceSplit;
    private LabelX lblFileParams;
    private LabelX lblDataSource;
    private LabelX lblConnected;
    private LabelX lblFile;
    private LabelX txtClientId;
    private LabelX txtClientPassword;
    private LabelX lblPassword;
    private LabelX lblEndpoint;
    private LabelX lblUserName;
    private PictureBox picWorking;
    private GroupBox gpServerFiles;
    private GroupBox gpCCredentialsCorrect;
    private GroupBox gpClientParams;
    private LinkLabel linkDataSource;
    private ButtonX btnCancel;
    private ButtonX btnShowSysSettings;
    private ButtonX btnResetWaitTimeMinutes;
    private GroupBox grpFootnote;
    private LinkLabel linkHelp;
    private HelpProvider HelpProvider1;
}
