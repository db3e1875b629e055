/*
 * Fetches the datasets a cleansing API offers for one endpoint and shows them in a fixed dialog,
 * sorted into all, incoming and outgoing lists, together with whether the dataset hierarchy can be
 * set. On Load the form clears its lists, starts a flashing wait message and launches two
 * unawaited fetches through CleanseApi. Each fetch reports back through a Progress built on the UI
 * thread, so the Datasets and CanSetDatasetHierarchy setters run there. The two setters share a
 * pair of flags, and whichever runs second stops the flashing and enables Close. Setting Service
 * changes only the window title.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using SydaVan.IWebSuppressClient;
using SydaVan.IWebSuppressClient.Models;
using SydaVan.Engine.Cleanse.Api;

namespace SydaVan.SwiftCleanse
{
    public class frmSwiftCoreSettings : DevComponents.DotNetBar.Office2007Form, IRestoreSettings
    {
        #region Fields

        private ServiceEndPoint _service;
        private const string RetrievingDatasets = "Retrieving DataSets from SwiftCleanse ... Please wait";
        private const string DatasetsRetrieved = "DataSets Retrieved from SwiftCleanse";
        /// <summary>
        /// This is a WinForms timer, so Tick fires on the UI thread and may touch lblMessage
        /// directly; with 1000 ms between ticks the label changes colour once a second.
        /// </summary>
        private readonly Timer _messageAnimate = new Timer { Interval = 1000 };
        /// <summary>
        /// This is the same pale yellow the designer gives lblMessage, so the first tick after Load
        /// turns the label transparent.
        /// </summary>
        private readonly Color _warningColor = Color.FromArgb(255, 255, 192);
        private List<DatasetResponse> _datasets;
        /// <summary>
        /// Marks that the dataset list has arrived; the CanSetDatasetHierarchy setter reads it to
        /// learn whether it is the second result.
        /// </summary>
        private bool _datasetStatusSet;
        private bool _canSetDatasetHierarchy;
        /// <summary>
        /// Marks that the hierarchy capability has been reported; the Datasets setter reads it for
        /// the same reason.
        /// </summary>
        private bool _canSetDatasetHirearchySet;

        #endregion

        #region Constructors

        public frmSwiftCoreSettings() => InitializeComponent();

        #endregion

        #region Properties

        public ServiceEndPoint Service
        {
            get => _service;
            set
            {
                _service = value;
                // For example, UAT gives the title "UAT Available API Datasets", which replaces
                // the designer's plain "Available API Datasets".
                switch (_service)
                {
                    case ServiceEndPoint.Live:
                        Text = "Live Available API Datasets";
                        break;
                    case ServiceEndPoint.UAT:
                        Text = "UAT Available API Datasets";
                        break;
                    case ServiceEndPoint.Dev:
                        Text = "Dev Available API Datasets";
                        break;
                    default:
                        // An unrecognised endpoint value is still shown in the title, so the
                        // dialog never loses its environment label.
                        Text = $"<UNKNOWN> {_service} Available API Datasets";
                        break;
                }
            }
        }

        public List<DatasetResponse> Datasets
        {
            get => _datasets;
            set
            {
                _datasetStatusSet = true;
                // Whichever of Datasets and CanSetDatasetHierarchy is set second calls
                // CapabilitiesRetreived, so the waiting message stops and Close is enabled only
                // once both service calls have reported, in either order.
                if (_canSetDatasetHirearchySet) CapabilitiesRetreived();
                _datasets = value;
                // Exclusion entries are inserted at index 0, so they sit above the suppression
                // entries, and several exclusions end up in reverse arrival order. After a failed
                // fetch the list is empty, so nothing is added, but the flag above still ends the
                // wait.
                foreach (var ds in _datasets)
                {
                    // TP and Status go to the all list, FullMaster to incoming, Suppression to
                    // outgoing; any other type is dropped. Items are added to the existing lists,
                    // so they must be cleared beforehand.
                    if (ds.DatasetServiceDescription == "TP" || ds.DatasetServiceDescription == "Status")
                        lstAllDatasets.Items.Add(ds.DataSetDisplayName);
                    else if (ds.DatasetServiceDescription == "FullMaster")
                        lstIncomingDatasets.Items.Add(ds.DataSetDisplayName);
                    else if (ds.DatasetServiceDescription == "Suppression")
                        lstOutgoingDatasets.Items.Add(ds.DataSetDisplayName);
                    else if (ds.DatasetServiceDescription == "Exclusion")
                        lstOutgoingDatasets.Items.Insert(0, ds.DataSetDisplayName);
                }
            }
        }

        /// <summary>
        /// The service's dataset calls report no queue of earlier work, so there is none to
        /// restore.
        /// </summary>
        public bool QueueExists => false;

        public bool CanSetDatasetHierarchy
        {
            get => _canSetDatasetHierarchy;
            set
            {
                _canSetDatasetHirearchySet = true;
                // Mirror of the check in Datasets: this setter sets its own flag first, then
                // finishes the wait only if the dataset list has already arrived.
                if (_datasetStatusSet) CapabilitiesRetreived();
                _canSetDatasetHierarchy = value;
                // False shows the unavailable text. That includes the default value reported after
                // a failed call.
                lblSelectedDataset.Text = value ? "Set Dataset Hierarchy" : "Dataset Hierarchy setting unavailable";
            }
        }
        
        
        #endregion

        #region Event Methods

        /// <summary>
        /// Both results are posted to the UI thread, so neither setter can run until this handler
        /// returns, after the lists are cleared and the waiting text is set.
        /// </summary>
        private void frmSwiftCoreSettings_Load(object sender, EventArgs e)
        {
            StartMessageAnimation();
            lblMessage.Text = RetrievingDatasets;
            // Close stays disabled until both results arrive.
            ClearDatasets();
            // Both fetches start without awaiting, so they run in parallel and their results can
            // arrive in either order.
            RetrieveDatasets(false);
            RetrieveCapabilities();
        }

        private void StartMessageAnimation()
        {
            _messageAnimate.Start();
            // The handler is attached every time the animation starts and removed when it stops,
            // so a start without a matching stop would double-attach.
            _messageAnimate.Tick += MessageAnimate_Tick;
        }

        /// <summary>
        /// Paired with StartMessageAnimation. It is called only from CapabilitiesRetreived, so the
        /// handler is detached once per completed load.
        /// </summary>
        private void StopMessageAnimation()
        {
            _messageAnimate.Stop();
            _messageAnimate.Tick -= MessageAnimate_Tick;
        }

        /// <summary>
        /// Because this is async void, Load cannot await it, and any failure of the call or the
        /// task has to be handled by the catch below rather than by the caller.
        /// </summary>
        private async void RetrieveCapabilities()
        {
            // Progress is created on the UI thread so the CanSetDatasetHierarchy setter, which
            // touches labels, runs there.
            var progress = new Progress<DatasetOptionsResponse>(options => CanSetDatasetHierarchy = options.CanSetDataSetHierarchy);
            try
            {
                await Task.Run(
                    async () =>
                    {
                        // This awaits on a pool thread; Report only posts the result, so the
                        // setter runs later on the UI thread.
                        var options = await CleanseApi.GetCanSetDataSetHierarchy();
                        ((IProgress<DatasetOptionsResponse>)progress).Report(options);
                    });
            }
            catch (Exception)
            {
                // Report is an explicit interface member of Progress, so a cast is needed. An
                // error response still sets the flag, so Close becomes enabled; its
                // CanSetDatasetHierarchy value is the default.
                IProgress<DatasetOptionsResponse> reporter = progress;
                reporter.Report(new DatasetOptionsResponse());
            }
        }

        /// <summary>
        /// Any failure reports an empty list, so the Datasets setter still runs, sets its flag and
        /// lets Close be enabled.
        /// </summary>
        private async void RetrieveDatasets(bool update)
        {
            // Progress captures the UI synchronization context when it is built here on the UI
            // thread, so the Datasets setter runs on the UI thread even though the fetch runs
            // inside Task.Run.
            var progress = new Progress<List<DatasetResponse>>(datasets => Datasets = datasets);
            try
            {
                await Task.Run(
                    async () =>
                    {
                        var datasets = await CleanseApi.DataLists();
                        ((IProgress<List<DatasetResponse>>)progress).Report(datasets);
                    });
            }
            catch (Exception)
            {
                ((IProgress<List<DatasetResponse>>)progress).Report(new List<DatasetResponse>());
            }
        }

        /// <summary>
        /// The Datasets setter only appends, so the lists are emptied first. Close is disabled
        /// here, and only CapabilitiesRetreived turns it back on.
        /// </summary>
        private void ClearDatasets()
        {
            btnCancel.Enabled = false;
            lstIncomingDatasets.Items.Clear();
            lstAllDatasets.Items.Clear();
            lstOutgoingDatasets.Items.Clear();
            lblSelectedDataset.Text = "Checking Dataset Hierarchy ...";
        }

        /// <summary>
        /// Toggles every second between the warning colour and transparent, which gives the
        /// flashing waiting message.
        /// </summary>
        private void MessageAnimate_Tick(object sender, EventArgs e) => lblMessage.BackColor =
            lblMessage.BackColor == _warningColor
                ? Color.Transparent
                : _warningColor;

        /// <summary>
        /// Stopping the timer before fixing the colour leaves lblMessage steadily pale yellow
        /// instead of caught in either flash state.
        /// </summary>
        private void CapabilitiesRetreived()
        {
            StopMessageAnimation();
            lblMessage.Text = DatasetsRetrieved;
            lblMessage.BackColor = _warningColor;
            btnCancel.Enabled = true;
        }

        #endregion

        /// <summary>
        /// components holds the container-created tmrAnimate; the child controls are disposed
        /// through the form's Controls by base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                components?.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Lays out three 150-pixel list views side by side under pale-yellow headers, a top-docked
        /// message label and a Close button that returns DialogResult.OK. ControlBox is false, so
        /// while Close is disabled the dialog cannot be dismissed until both results arrive. Load
        /// is wired here, and that starts the fetches.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSwiftCoreSettings));
            lstAllDatasets = new DevComponents.DotNetBar.Controls.ListViewEx();
            lblAllDatasets = new DevComponents.DotNetBar.LabelX();
            lblSelectedDataset = new DevComponents.DotNetBar.LabelX();
            lblCanSetDatasetHierarchy = new DevComponents.DotNetBar.LabelX();
            lblIncomingDatsets = new DevComponents.DotNetBar.LabelX();
            lstIncomingDatasets = new DevComponents.DotNetBar.Controls.ListViewEx();
            btnCancel = new DevComponents.DotNetBar.ButtonX();
            tmrAnimate = new Timer(components);
            lblMessage = new DevComponents.DotNetBar.LabelX();
            lblAllOutgoingDatasets = new DevComponents.DotNetBar.LabelX();
            lstOutgoingDatasets = new DevComponents.DotNetBar.Controls.ListViewEx();
            SuspendLayout();
            // lstAllDatasets
            lstAllDatasets.Border.Class = "ListViewBorder";
            lstAllDatasets.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            lstAllDatasets.DisabledBackColor = Color.Empty;
            lstAllDatasets.FullRowSelect = false;
            lstAllDatasets.Location = new Point(12, 65);
            lstAllDatasets.Name = "lstAllDatasets";
            lstAllDatasets.Size = new Size(150, 249);
            lstAllDatasets.TabIndex = 0;
            lstAllDatasets.UseCompatibleStateImageBehavior = false;
            lstAllDatasets.View = View.List;
            // lblAllDatasets
            lblAllDatasets.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            lblAllDatasets.Location = new Point(15, 329);
            lblAllDatasets.Name = "lblAllDatasets";
            lblAllDatasets.Size = new Size(141, 23);
            lblAllDatasets.TabIndex = 1;
            lblAllDatasets.Text = "All Available Datasets";
            // lblSelectedDataset
            lblSelectedDataset.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            lblSelectedDataset.Location = new Point(149, 329);
            lblSelectedDataset.Name = "lblSelectedDataset";
            lblSelectedDataset.Size = new Size(75, 23);
            lblSelectedDataset.TabIndex = 2;
            lblSelectedDataset.Text = "Selected Dataset";
            // lblCanSetDatasetHierarchy
            lblCanSetDatasetHierarchy.BackColor = Color.FromArgb(255, 255, 192);
            lblCanSetDatasetHierarchy.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            lblCanSetDatasetHierarchy.Location = new Point(12, 36);
            lblCanSetDatasetHierarchy.Name = "lblCanSetDatasetHierarchy";
            lblCanSetDatasetHierarchy.Size = new Size(150, 23);
            lblCanSetDatasetHierarchy.TabIndex = 14;
            lblCanSetDatasetHierarchy.Text = "Refresh Datasets First!";
            lblCanSetDatasetHierarchy.TextAlignment = StringAlignment.Center;
            // lblIncomingDatsets
            lblIncomingDatsets.BackColor = Color.FromArgb(255, 255, 192);
            lblIncomingDatsets.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            lblIncomingDatsets.Location = new Point(180, 36);
            lblIncomingDatsets.Name = "lblIncomingDatsets";
            lblIncomingDatsets.Size = new Size(150, 23);
            lblIncomingDatsets.TabIndex = 15;
            lblIncomingDatsets.Text = "Incoming Datasets";
            lblIncomingDatsets.TextAlignment = StringAlignment.Center;
            // lstIncomingDatasets
            lstIncomingDatasets.Border.Class = "ListViewBorder";
            lstIncomingDatasets.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            lstIncomingDatasets.DisabledBackColor = Color.Empty;
            lstIncomingDatasets.FullRowSelect = false;
            lstIncomingDatasets.Location = new Point(180, 65);
            lstIncomingDatasets.Name = "lstIncomingDatasets";
            lstIncomingDatasets.Size = new Size(150, 249);
            lstIncomingDatasets.TabIndex = 16;
            lstIncomingDatasets.UseCompatibleStateImageBehavior = false;
            lstIncomingDatasets.View = View.List;
            // btnCancel
            btnCancel.AccessibleRole = AccessibleRole.PushButton;
            btnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            btnCancel.DialogResult = DialogResult.OK;
            btnCancel.Enabled = false;
            btnCancel.Location = new Point(423, 329);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
            btnCancel.TabIndex = 17;
            btnCancel.Text = "&Close";
            // tmrAnimate
            tmrAnimate.Interval = 500;
            // lblMessage
            lblMessage.BackColor = Color.FromArgb(255, 255, 192);
            lblMessage.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            lblMessage.Dock = DockStyle.Top;
            lblMessage.Location = new Point(0, 0);
            lblMessage.Name = "lblMessage";
            lblMessage.Size = new Size(512, 23);
            lblMessage.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            lblMessage.TabIndex = 18;
            lblMessage.Text = "Hover Over Class Name To Make Selection";
            lblMessage.TextAlignment = StringAlignment.Center;
            // lblAllOutgoingDatasets
            lblAllOutgoingDatasets.BackColor = Color.FromArgb(255, 255, 192);
            lblAllOutgoingDatasets.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            lblAllOutgoingDatasets.Location = new Point(348, 36);
            lblAllOutgoingDatasets.Name = "lblAllOutgoingDatasets";
            lblAllOutgoingDatasets.Size = new Size(150, 23);
            lblAllOutgoingDatasets.TabIndex = 19;
            lblAllOutgoingDatasets.Text = "Outgoing Datasets";
            lblAllOutgoingDatasets.TextAlignment = StringAlignment.Center;
            // lstOutgoingDatasets
            lstOutgoingDatasets.Border.Class = "ListViewBorder";
            lstOutgoingDatasets.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            lstOutgoingDatasets.DisabledBackColor = Color.Empty;
            lstOutgoingDatasets.FullRowSelect = false;
            lstOutgoingDatasets.Location = new Point(348, 65);
            lstOutgoingDatasets.Name = "lstOutgoingDatasets";
            lstOutgoingDatasets.Size = new Size(150, 249);
            lstOutgoingDatasets.TabIndex = 20;
            lstOutgoingDatasets.UseCompatibleStateImageBehavior = false;
            lstOutgoingDatasets.View = View.List;
            // frmSwiftCoreSettings
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(512, 364);
            ControlBox = false;
            Controls.Add(lstOutgoingDatasets);
            Controls.Add(lblAllOutgoingDatasets);
            Controls.Add(lblMessage);
            Controls.Add(btnCancel);
            Controls.Add(lstIncomingDatasets);
            Controls.Add(lblIncomingDatsets);
            Controls.Add(lblCanSetDatasetHierarchy);
            Controls.Add(lblSelectedDataset);
            Controls.Add(lblAllDatasets);
            Controls.Add(lstAllDatasets);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmSwiftCoreSettings";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Available API Datasets";
            Load += frmSwiftCoreSettings_Load;
            ResumeLayout(false);
        }

        #endregion

        #region Controls

        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.Controls.ListViewEx lstAllDatasets;
        private DevComponents.DotNetBar.LabelX lblAllDatasets;
        private DevComponents.DotNetBar.LabelX lblSelectedDataset;
        private DevComponents.DotNetBar.LabelX lblCanSetDatasetHierarchy;
        private DevComponents.DotNetBar.LabelX lblIncomingDatsets;
        private DevComponents.DotNetBar.Controls.ListViewEx lstIncomingDatasets;
        private DevComponents.DotNetBar.ButtonX btnCancel;
        private Timer tmrAnimate;
        private DevComponents.DotNetBar.LabelX lblMessage;
        private DevComponents.DotNetBar.LabelX lblAllOutgoingDatasets;
        private DevComponents.DotNetBar.Controls.ListViewEx lstOutgoingDatasets;

        #endregion
    }
}
