/*
 * Builds a Windows Forms panel where the user picks datasets for a cleanse job on three category
 * tabs, sets a match level for each one, and arranges the picked datasets in an order list.
 * Assigning DataSets creates one checkbox and one match-level combo per dataset, on the tab chosen
 * by the dataset's service description. Ticking a box places its entry in the order list through
 * AddToOrderList, and unticking removes it. ObjectToDisplay loads saved ApplicationParams into
 * these controls, and DisplayToObject reads them back and hands the list order to
 * CleanseFormBinder. The updatingAllSelect flag, and handlers detached while Checked is set from
 * code, keep the per-box, per-group and master "select all" boxes from adding entries twice or
 * firing each other in loops.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using SydaVan.Engine.Cleanse.Params;
using SydaVan.Engine.Cleanse.Params.Enums;
using SydaVan.IWebSuppressClient.Models;
using SydaVan.IWebSuppressClient.Models.Dataset.Categories;

namespace SydaVan.SwiftCleanse
{
    /// <summary>
    /// State is shared across the panel: dataSets holds the current list, listPanelItems holds the
    /// chosen order, and updatingAllSelect tells the tick handlers when a caller is already doing
    /// the work. Checkboxes are keyed two ways: by Name (the dataset id) for saved settings, and by
    /// Text (the display name) for order-list entries. Where two controls share a key, the first
    /// one found wins.
    /// </summary>
    public class UcCleanseSpecific : UserControl
    {
        const string SELECT_ALL = "Select all";

        /// <summary>
        /// Read once per instance. IsSpecialSet compares dataset ids against these two values when
        /// the match-level combos are built.
        /// </summary>
        string[] lstSpecialSets = { StringTable.LookupString(24335), StringTable.LookupString(21052) };

        /// <summary>
        /// These three group-level "select all" boxes stay null until DataSets is first assigned a
        /// non-null list. The select-all handlers and setters read all three, so ticking the master
        /// box or calling those setters assumes that assignment has already happened.
        /// </summary>
        private DevComponents.DotNetBar.Controls.CheckBoxX chkSelectAllSuppress;
        private DevComponents.DotNetBar.Controls.CheckBoxX chkSelectAllContextual;
        private DevComponents.DotNetBar.Controls.CheckBoxX chkSelectAllIfEmpty;

        public UcCleanseSpecific()
        {
            // Designer setup comes first because it creates the group panels that are cleared
            // next, and the labels and buttons the later setters use.
            InitializeComponent();

            // The designer adds placeholder checkboxes to the groups. They are removed here
            // because the real rows are built when DataSets is set.
            this.grpSelectOnlyIfEmpty.Controls.Clear();
            this.grpSelectOnlyCategories.Controls.Clear();
            this.grpSuppressCategories.Controls.Clear();

            // The delays are in milliseconds: a tooltip appears after 1 s of hovering, stays for 5
            // s, and takes 0.5 s to reappear when the pointer moves to another control. ShowAlways
            // lets it appear even when the parent form is not active.
            toolTip.AutoPopDelay = 5000;
            toolTip.InitialDelay = 1000;
            toolTip.ReshowDelay = 500;
            toolTip.ShowAlways = true;

            // At 500 ms per tick, AggregationTimerFinished flips the label once per tick, so one
            // yellow-and-clear cycle takes one second.
            aggregationTimer.Interval = 500;
        }

        /// <summary>
        /// This is the Windows Forms timer, so its ticks run on the UI thread and the handler may
        /// change the label directly.
        /// </summary>
        private Timer aggregationTimer = new Timer();

        /// <summary>
        /// Used as the caption of every message box this panel shows.
        /// </summary>
        public string ApplicationName { get; set; }

        /// <summary>
        /// Whether the service keeps a queue of earlier work for this client.
        /// </summary>
        public bool QueueExists { get; set; }

        /// <summary>
        /// Compares the name exactly against the two special set names, with no change of case.
        /// </summary>
        private bool IsSpecialSet(string name)
        {
            foreach (string specialSet in lstSpecialSets)
            {
                if (name == specialSet)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Tick handler for aggregationTimer. ShowHierarchyMessage stops the timer and detaches
        /// this handler, so the flashing ends whenever the hierarchy setting is applied.
        /// </summary>
        private void AggregationTimerFinished(object sender, EventArgs e)
        {
            // Each tick flips the label between yellow and transparent, which makes it flash.
            if (lbCreateAggregationSucessTimeout.BackColor == yellowBgClr)
            {
                lbCreateAggregationSucessTimeout.BackColor = Color.Transparent;
                return;
            }

            lbCreateAggregationSucessTimeout.BackColor = yellowBgClr;
        }

        /// <summary>
        /// Starts false without calling ShowHierarchyMessage. Until the property is first set, the
        /// buttons keep the visibility the designer gave them and the message label stays hidden.
        /// </summary>
        private bool canSetDatasetHierarchy = false;
        /// <summary>
        /// Setting this to false shows the hierarchy message and hides the ordering buttons. It
        /// also changes how AddToOrderList places new entries.
        /// </summary>
        public bool CanSetDatasetHierarchy
        {
            get { return canSetDatasetHierarchy; }
            // Only code in the same assembly can change the setting. Each set runs
            // ShowHierarchyMessage with the inverse value, even when the value did not change, and
            // that also stops the timer.
            internal set
            {
                canSetDatasetHierarchy = value;
                this.ShowHierarchyMessage(!value);
            }
        }

        /// <summary>
        /// Clearing DataSets empties all three groups and the order list. The ordering buttons stay
        /// hidden behind the message until the hierarchy setting is applied again.
        /// </summary>
        public void BeforeSwitchService()
        {
            this.DataSets = null;
            // The label's background is not touched here, so it keeps whatever colour the
            // hierarchy message or the flashing last left.
            lbCreateAggregationSucessTimeout.Visible = true;
            lbCreateAggregationSucessTimeout.Text = StringTable.LookupString(19687);
            // The message label sits over the row of move buttons, so the buttons are hidden while
            // it shows.
            btnTop.Visible = false;
            btnBottom.Visible = false;
            btnDown.Visible = false;
            btnUp.Visible = false;
        }

        /// <summary>
        /// One ToolTip serves every checkbox built at runtime. SetToolTip replaces any text already
        /// set for a control, and each rebuild creates new checkbox controls.
        /// </summary>
        ToolTip toolTip = new ToolTip();

        /// <summary>
        /// This is the same colour the designer gives the message label, so the flash toggle's
        /// equality test matches the label's starting background.
        /// </summary>
        Color yellowBgClr = Color.FromArgb(255, 255, 192);

        /// <summary>
        /// Builds one of the three group-level "select all" boxes at the given position in the
        /// given group and returns it so the caller can keep it in a field. All three show the same
        /// looked-up text and are told apart by Name, which is set to one of CleanseFormBinder's
        /// excluded names.
        /// </summary>
        private DevComponents.DotNetBar.Controls.CheckBoxX CreateDatasetCheckbox(DevComponents.DotNetBar.Controls.GroupPanel parent, EventHandler onCheckChild, string title, int xPos, int yPos)
        {
            DevComponents.DotNetBar.Controls.CheckBoxX chkSelectDataset = new DevComponents.DotNetBar.Controls.CheckBoxX();
            chkSelectDataset.Text = StringTable.LookupString(16717);
            chkSelectDataset.Name = title ?? "";

            // The handler is attached before the box is added, but nothing sets Checked here, so
            // it does not fire during creation.
            chkSelectDataset.CheckedChanged += onCheckChild;
            chkSelectDataset.AutoSize = true;
            // Substring(5) needs a title of at least five characters. A null title gets an empty
            // Name above but still throws here.
            toolTip.SetToolTip(chkSelectDataset, StringTable.LookupString(16570) + title.Substring(5) + StringTable.LookupString(16581));
            chkSelectDataset.Location = new System.Drawing.Point(xPos, yPos);

            // Adding the box to the group's Controls makes it visible to the name and text lookups
            // and to AllCheckboxesSelected, which skips it by reference.
            parent.Controls.Add(chkSelectDataset);

            return chkSelectDataset;

        }

        /// <summary>
        /// Builds the match-level combo for one dataset. Its Name is the dataset id, the same key
        /// as the row's checkbox, which is how getDisplayControlByName pairs the two. Nothing is
        /// selected when it is created, so SelectedIndex stays -1 until a value is set.
        /// </summary>
        private DevComponents.DotNetBar.Controls.ComboBoxEx CreateComboMatchLevel(string name)
        {
            DevComponents.DotNetBar.Controls.ComboBoxEx cmbMatchLevel = new DevComponents.DotNetBar.Controls.ComboBoxEx();

            cmbMatchLevel.Name = name ?? "";
            cmbMatchLevel.Size = new System.Drawing.Size(150, 14);

            // DropDownList lets the user pick only the listed values, so no typed level can reach
            // the text that is read back.
            cmbMatchLevel.DropDownStyle = ComboBoxStyle.DropDownList;

            DevComponents.DotNetBar.Controls.ComboBoxEx cmb = cmbMatchLevel;

            // Special sets only offer the Surname match level. Every other dataset gets all
            // MatchLevel values in enum order. A null name is not special. Each level is shown by
            // its description, which is what CleanseFormBinder reads back.
            if (this.IsSpecialSet(name))
            {
                // A special set's combo holds just this one item, so setDisplayComboBoxValue
                // selects it whatever text it searches for: a miss falls back to index 0, which is
                // this item.
                cmb.Items.Add(SydaVan.Engine.Cleanse.Params.Enums.MatchLevel.Surname.ToString());
            }
            else
            {
                foreach (var matchLevel in Enum.GetValues(typeof(SydaVan.Engine.Cleanse.Params.Enums.MatchLevel)))
                {
                    cmb.Items.Add(((SydaVan.Engine.Cleanse.Params.Enums.MatchLevel)matchLevel).GetDescription());
                }
            }
            
            return cmb;
        }

        /// <summary>
        /// Backing store for DataSets. It is null until the first assignment, and GetDatasetIndex
        /// and DisplayToObject read it directly.
        /// </summary>
        private List<DatasetResponse> dataSets;

        /// <summary>
        /// Assigning rebuilds the three tabs, drops order-list entries whose display name is no
        /// longer present, and re-ticks the boxes of datasets still in the list.
        /// </summary>
        public List<DatasetResponse> DataSets
        {
            get
            {
                return dataSets;
            }
            internal set
            {
                // Every assignment rebuilds all three groups from scratch. Null leaves them empty
                // and also clears the order list.
                dataSets = value;

                this.grpSelectOnlyIfEmpty.Controls.Clear();
                this.grpSelectOnlyCategories.Controls.Clear();
                this.grpSuppressCategories.Controls.Clear();

                if (dataSets == null)
                {
                    this.listPanelItems.Items.Clear();
                }
                else
                {
                    // Auto-scroll is turned off while rows are added.
                    this.grpSelectOnlyIfEmpty.AutoScroll = false;
                    this.grpSelectOnlyCategories.AutoScroll = false;
                    this.grpSuppressCategories.AutoScroll = false;

                    // Top margin of the first row inside each group.
                    int intYPos = 5;

                    // The three group-level "select all" boxes are rebuilt on every assignment
                    // because the groups were just cleared, and the fields must point at the new
                    // instances. They go in the first row (y = 5), and dataset rows start 33
                    // pixels lower.
                    this.chkSelectAllSuppress = CreateDatasetCheckbox(this.grpSuppressCategories, ChkSelectAllSuppress_CheckedChanged, CleanseFormBinder.ExcludedNameB, 5, intYPos);
                    this.chkSelectAllContextual = CreateDatasetCheckbox(this.grpSelectOnlyCategories, ChkSelectAllContextual_OnCheckedChanged, CleanseFormBinder.ExcludedNameC, 5, intYPos);
                    this.chkSelectAllIfEmpty = CreateDatasetCheckbox(this.grpSelectOnlyIfEmpty, ChkSelectAllIfEmpty_CheckedChanged, CleanseFormBinder.ExcludedNameA, 5, intYPos);

                    intYPos += 33;

                    // One row counter per group, so each tab's rows are packed from the top
                    // without gaps for datasets placed on other tabs.
                    int intSelectOnlyIfEmptyY = 0;
                    int intSelectOnlyCategoriesY = 0;
                    int intSuppressY = 0;

                    // Rows are created in the order datasets appear in the list. GetDatasetIndex
                    // uses the same order for placement in the order list.
                    foreach (var dataset in dataSets)
                    {
                        // This one dataset name is never offered as a choice.
                        if (dataset.DataSetId != StringTable.LookupString(18395))
                        {
                            // Text and Name carry different keys. Name is the dataset id, used by
                            // saved settings and the paired combo. Text is the display name, used
                            // by the order list and GetDatasetIndex.
                            DevComponents.DotNetBar.Controls.CheckBoxX chkDataset = new DevComponents.DotNetBar.Controls.CheckBoxX();
                            chkDataset.Text = dataset.DataSetDisplayName;
                            chkDataset.Name = dataset.DataSetId;
                            // This handler is attached first, and events run in the order they
                            // were attached. The order list is therefore updated before the group
                            // handler added below syncs the group's "select all" box.
                            chkDataset.CheckedChanged += new EventHandler(this.cbDataset_CheckedChanged);
                            chkDataset.AutoSize = true;
                            // The tooltip shows the dataset id rather than the display name on the
                            // box.
                            toolTip.SetToolTip(chkDataset, chkDataset.Name);

                            // A dataset already in the order list starts ticked. This is how
                            // selections survive a reload of the dataset list; the flag keeps the
                            // tick from adding the entry a second time.
                            if (this.listPanelItems.Items.Cast<object>().FirstOrDefault(item => item.ToString() == chkDataset.Text) != null)
                            {
                                updatingAllSelect = true;
                                // No category handler is attached yet and the box is in no group,
                                // so only cbDataset_CheckedChanged fires, and it returns at once
                                // because the flag is set.
                                chkDataset.Checked = true;
                                updatingAllSelect = false;
                            }

                            // Every dataset gets a combo, but in the final else branch the combo
                            // is never added to a group and is dropped.
                            DevComponents.DotNetBar.Controls.ComboBoxEx mlCmb = CreateComboMatchLevel(dataset.DataSetId);
                            // The category decides the tab, the tick handler and the Tag. The move
                            // buttons and AddToOrderList later compare Tag types, so every dataset
                            // that can reach the order list needs a non-null Tag.
                            if (dataset.DatasetServiceDescription == StringTable.LookupString(18374) || dataset.DatasetServiceDescription == StringTable.LookupString(18380))
                            {
                                chkDataset.CheckedChanged += new EventHandler(this.ChkIfEmptyItem_CheckedChanged);

                                // Each row sits 33 pixels below the one before, starting at 38 (5
                                // + 33), so the third row in a group lands at y = 38 + 2 * 33 =
                                // 104. The match-level combo shares the row at x = 200, and each
                                // group keeps its own row counter.
                                chkDataset.Location = new System.Drawing.Point(5, intYPos + (intSelectOnlyIfEmptyY * 33));
                                // The if-empty and select-only tabs both use
                                // DatasetCategorySuppress. The move buttons therefore treat their
                                // entries as one block, and with hierarchy on, AddToOrderList
                                // appends them to the end. The entry's text colour also comes from
                                // this Tag in CreateListboxItem.
                                chkDataset.Tag = new DatasetCategorySuppress();
                                this.grpSelectOnlyIfEmpty.Controls.Add(chkDataset);
                                mlCmb.Location = new System.Drawing.Point(200, intYPos + (intSelectOnlyIfEmptyY * 33));
                                this.grpSelectOnlyIfEmpty.Controls.Add(mlCmb);
                                intSelectOnlyIfEmptyY++;

                            }
                            else if (dataset.DatasetServiceDescription == StringTable.LookupString(18236))
                            {
                                chkDataset.CheckedChanged += new EventHandler(this.ChkSelectOnlyItem_CheckedChanged);

                                chkDataset.Location = new System.Drawing.Point(5, intYPos + (intSelectOnlyCategoriesY * 33));
                                chkDataset.Tag = new DatasetCategorySuppress();
                                this.grpSelectOnlyCategories.Controls.Add(chkDataset);
                                mlCmb.Location = new System.Drawing.Point(200, intYPos + (intSelectOnlyCategoriesY * 33));
                                this.grpSelectOnlyCategories.Controls.Add(mlCmb);
                                intSelectOnlyCategoriesY++;
                            }
                            else if (dataset.DatasetServiceDescription == StringTable.LookupString(23232) || dataset.DatasetServiceDescription == StringTable.LookupString(23082))
                            {
                                chkDataset.CheckedChanged += new EventHandler(this.ChkSuppressItem_CheckedChanged);

                                chkDataset.Location = new System.Drawing.Point(5, intYPos + (intSuppressY * 33));
                                // The Tag a suppress-tab row gets decides its colour in the order
                                // list and which block it joins. Rows of the two kinds form
                                // separate blocks for the move buttons and for hierarchy
                                // placement.
                                if (dataset.DatasetServiceDescription == StringTable.LookupString(23082))
                                {
                                    chkDataset.Tag = new DatasetCategoryNewOccupier();
                                }
                                else
                                {
                                    chkDataset.Tag = new DatasetCategoryNewAddress();
                                }
                                this.grpSuppressCategories.Controls.Add(chkDataset);
                                mlCmb.Location = new System.Drawing.Point(200, intYPos + (intSuppressY * 33));

                                this.grpSuppressCategories.Controls.Add(mlCmb);
                                intSuppressY++;
                            }
                            else
                            {
                                // Datasets in any other category get no row and are only logged,
                                // so they can never be ticked or ordered.
                                NLog.LogManager.GetCurrentClassLogger().Debug(chkDataset.Text);
                            }
                        }
                    }
                }

                // After a null assignment the list was cleared above, so this block only runs with
                // a non-null dataSets and Find is never called on null.
                if (this.listPanelItems.Items.Count > 0)
                {
                    int i = 0;
                    // The index only advances when nothing was removed, because RemoveAt shifts
                    // the next entry into position i.
                    while (i < this.listPanelItems.Items.Count)
                    {
                        string itemName = this.listPanelItems.Items[i].ToString();
                        // An entry survives if any dataset in the new list has the same display
                        // name, whatever its id.
                        if (this.dataSets.Find(dataset => dataset.DataSetDisplayName == itemName) == null)
                        {
                            this.listPanelItems.Items.RemoveAt(i);
                        }
                        else
                        {
                            i++;
                        }
                    }
                }

            }

        }

        /// <summary>
        /// The timer is stopped and its tick handler removed whenever this is called. With
        /// hierarchy unavailable, the message shows and the ordering buttons are hidden. Otherwise
        /// the message is hidden and the buttons return.
        /// </summary>
        private void ShowHierarchyMessage(bool show)
        {
            // Stopping and detaching happen on both paths, so hiding the message also ends any
            // flashing. Removing a handler that is not attached does nothing.
            aggregationTimer.Stop();
            aggregationTimer.Tick -= new EventHandler(AggregationTimerFinished);

            if (show)
            {
                // Reset to yellow so the message always starts from the highlighted colour,
                // whatever state the flash left it in.
                lbCreateAggregationSucessTimeout.BackColor = yellowBgClr;
                lbCreateAggregationSucessTimeout.Visible = true;
                lbCreateAggregationSucessTimeout.Text = StringTable.LookupString(23825);
                btnTop.Visible = false;
                btnBottom.Visible = false;
                btnDown.Visible = false;
                btnUp.Visible = false;
                return;
            }

            // The label and the buttons share the same area of the panel, so only one of them is
            // shown at a time.
            lbCreateAggregationSucessTimeout.Visible = false;
            btnTop.Visible = true;
            btnBottom.Visible = true;
            btnDown.Visible = true;
            btnUp.Visible = true;
        }

        public void SetText(string value)
        {
            // Sets the caption of the outer group panel.
            this.GroupPanelCleanseType.Text = value;
        }

        /// <summary>
        /// Finds a dataset's match-level combo by its Name, which is the dataset id. A checkbox
        /// with the same Name is skipped because the cast to ComboBoxEx gives null for it.
        /// </summary>
        private DevComponents.DotNetBar.Controls.ComboBoxEx getDisplayControlByName(string name)
        {
            // The groups are searched select-only, then if-empty, then suppress, and the first
            // combo with this name wins. The same order applies to the two checkbox lookups below.
            foreach (Control control in this.grpSelectOnlyCategories.Controls)
            {
                DevComponents.DotNetBar.Controls.ComboBoxEx item = control as DevComponents.DotNetBar.Controls.ComboBoxEx;
                if (item != null && item.Name == name)
                {
                    return item;
                }
            }
            foreach (Control control in this.grpSelectOnlyIfEmpty.Controls)
            {
                DevComponents.DotNetBar.Controls.ComboBoxEx item = control as DevComponents.DotNetBar.Controls.ComboBoxEx;
                if (item != null && item.Name == name)
                {
                    return item;
                }
            }
            foreach (Control control in this.grpSuppressCategories.Controls)
            {
                DevComponents.DotNetBar.Controls.ComboBoxEx item = control as DevComponents.DotNetBar.Controls.ComboBoxEx;
                if (item != null && item.Name == name)
                {
                    return item;
                }
            }

            // Null when no group holds the combo. ObjectToDisplay treats that as an error and
            // throws.
            return null;
        }

        private void setDisplayComboBoxValue(DevComponents.DotNetBar.Controls.ComboBoxEx cb, string matchLevel)
        {
            // Values not found in the list select the first item instead of leaving no selection.
            int index = cb.FindStringExact(matchLevel);
            // FindStringExact ignores case. Example: with items [A, B, C], "c" gives index 2,
            // while "D" gives -1 and selects A. Every combo built here has at least one item, so
            // index 0 always exists.
            cb.SelectedIndex = index != -1 ?  index : 0;
        }

        /// <summary>
        /// Lookup by Name, that is, by dataset id. ObjectToDisplay calls it with each saved
        /// dataset's Code.
        /// </summary>
        private DevComponents.DotNetBar.Controls.CheckBoxX getDisplayCheckBoxControlByName(string name)
        {
            foreach (Control control in this.grpSelectOnlyCategories.Controls)
            {
                DevComponents.DotNetBar.Controls.CheckBoxX item = control as DevComponents.DotNetBar.Controls.CheckBoxX;
                if (item != null && item.Name == name)
                {
                    return item;
                }
            }
            foreach (Control control in this.grpSelectOnlyIfEmpty.Controls)
            {
                DevComponents.DotNetBar.Controls.CheckBoxX item = control as DevComponents.DotNetBar.Controls.CheckBoxX;
                if (item != null && item.Name == name)
                {
                    return item;
                }
            }
            foreach (Control control in this.grpSuppressCategories.Controls)
            {
                DevComponents.DotNetBar.Controls.CheckBoxX item = control as DevComponents.DotNetBar.Controls.CheckBoxX;
                if (item != null && item.Name == name)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// GetSequenceOfChecked uses this to turn an order-list entry back into its checkbox. If
        /// two datasets share a display name, the first box found in group order is returned.
        /// </summary>
        private DevComponents.DotNetBar.Controls.CheckBoxX getDisplayCheckBoxControlByText(string text)
        {
            foreach (Control control in this.grpSelectOnlyCategories.Controls)
            {
                DevComponents.DotNetBar.Controls.CheckBoxX item = control as DevComponents.DotNetBar.Controls.CheckBoxX;
                // Matches on the display text rather than the Name, because order-list entries
                // carry only the text.
                if (item != null && item.Text == text)
                {
                    return item;
                }
            }
            foreach (Control control in this.grpSelectOnlyIfEmpty.Controls)
            {
                DevComponents.DotNetBar.Controls.CheckBoxX item = control as DevComponents.DotNetBar.Controls.CheckBoxX;
                if (item != null && item.Text == text)
                {
                    return item;
                }
            }
            foreach (Control control in this.grpSuppressCategories.Controls)
            {
                DevComponents.DotNetBar.Controls.CheckBoxX item = control as DevComponents.DotNetBar.Controls.CheckBoxX;
                if (item != null && item.Text == text)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Loads saved settings into the panel. DataSets must already be assigned, or no checkbox
        /// will be found for any saved dataset.
        /// </summary>
        public void ObjectToDisplay(ApplicationParams applicationParams, MatchLevelDefaults levelDefaults = null)
        {
            // The combo lists the job types in the enum's order, so the type is set by position.
            this.cmbJobType.SelectedIndex = (int)applicationParams.JobType;
            // Setting these controls from code fires their handlers. The job type selection
            // updates the hits-only box's visibility, and the convert box enables or disables the
            // job type combo.
            this.chkConvertSelected.Checked = applicationParams.Healthcheck;
            // The hits-only option is only kept for Flag jobs. For any other job type it is forced
            // off.
            if (applicationParams.JobType == JobType.Flag)
            {
                this.chkCreateCombinedSummaryFile.Checked = applicationParams.HitsOnly;
            }
            else
            {
                this.chkCreateCombinedSummaryFile.Checked = false;
            }

            // Clear any ticked boxes
            CleanseFormBinder.UncheckAll(grpSelectOnlyIfEmpty);
            CleanseFormBinder.UncheckAll(grpSelectOnlyCategories);
            CleanseFormBinder.UncheckAll(grpSuppressCategories);

            // The boxes are ticked from the saved lists before the order list is cleared below.
            // Anything their tick handlers add at this point is dropped, and the list is rebuilt
            // only from the loop over SelectedDatasets.
            CleanseFormBinder.SyncCheckBoxes(grpSelectOnlyIfEmpty, applicationParams.DeceasedDatasets);
            CleanseFormBinder.SyncCheckBoxes(grpSelectOnlyCategories, applicationParams.MoverDatasets);
            CleanseFormBinder.SyncCheckBoxes(grpSuppressCategories, applicationParams.RelocationDatasets);
            
            // Clear listbox
            this.listPanelItems.Items.Clear();

            //get all relevant settings for this job
            foreach (CleanseDataset settings in applicationParams.SelectedDatasets())
            {
                // The saved Code is compared with checkbox Names, which are dataset ids, using an
                // exact, case-sensitive string match.
                CheckBoxX displayCheckbox = getDisplayCheckBoxControlByName(settings.Code);

                // An unknown saved dataset is reported and skipped, and loading carries on with
                // the rest. A known checkbox without a matching combo is treated as corrupt state
                // and throws.
                if (displayCheckbox == null)
                {
                    // One modal box is shown per unknown dataset, and the loop waits for each one
                    // to close.
                    System.Windows.Forms.MessageBox.Show("Could not get the dataset " + settings.Code + " to display - is this dataset valid?", this.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    // Each entry is placed through AddToOrderList, so its final position follows
                    // the placement rules rather than the order in which it was saved.
                    this.AddToOrderList(displayCheckbox);
                    //get the control the different category is displayed on so we can update the match level
                    ComboBoxEx displayComboBox = getDisplayControlByName(settings.Code);
                    // This check runs after the entry has been added, so when it throws the order
                    // list already holds that entry.
                    if (displayComboBox == null)
                    {
                        throw new ApplicationException("Could not find combobox with match level for " + settings.Code);
                    }

                    //assign the values to the display controls
                    if (levelDefaults == null)
                    {
                        // When defaults are given, the saved per-dataset level is skipped here and
                        // the group-wide values applied after the loop are used instead.
                        this.setDisplayComboBoxValue(displayComboBox, settings.Level.GetDescription());
                    }

                }
            }

            // This runs after the loop so the defaults override whatever the combos held.
            if (levelDefaults != null)
            {
                CleanseFormBinder.ApplyMatchLevel(this.grpSelectOnlyIfEmpty, levelDefaults.DeceasedMatchLevel);
                CleanseFormBinder.ApplyMatchLevel(this.grpSelectOnlyCategories, levelDefaults.MoverMatchLevel);
                CleanseFormBinder.ApplyMatchLevel(this.grpSuppressCategories, levelDefaults.RelocationMatchLevel);
            }

        }

        /// <summary>
        /// Builds the saved sequence as dataset ids, in order-list order. Example: entries shown as
        /// [X, Y] whose boxes are named [x1, y1] give [x1, y1].
        /// </summary>
        private List<string> GetSequenceOfChecked()
        {
            var items = new List<string>();

            foreach (object item in this.listPanelItems.Items)
            {
                // Each order-list entry is mapped back from its display text to the checkbox Name.
                // This relies on every entry matching a checkbox in one of the three groups.
                CheckBoxX cbDataset = this.getDisplayCheckBoxControlByText(item.ToString());

                items.Add(cbDataset.Name);
            }

            return items;
        }

        public ApplicationParams DisplayToObject()
        {
            // A fresh object is built on each call, so its contents come only from what the
            // controls hold now.
            ApplicationParams applicationParams = new ApplicationParams();

            // The job type is read back by position, the combo listing the types in the enum's
            // order.
            applicationParams.JobType = (JobType)this.cmbJobType.SelectedIndex;
            applicationParams.Healthcheck = this.chkConvertSelected.Checked;
            // Matches the load rule: for any job type other than Flag, HitsOnly is saved as false
            // even if the box still holds a tick.
            applicationParams.HitsOnly = (applicationParams.JobType == JobType.Flag) ? this.chkCreateCombinedSummaryFile.Checked : false;

            // The order from the list is handed to each group so the saved datasets keep the
            // user's sequence.
            List<string> sequences = this.GetSequenceOfChecked();

            CleanseFormBinder.ApplyDatasetSelections(this.grpSelectOnlyIfEmpty, applicationParams.DeceasedDatasets, sequences, this.dataSets);
            CleanseFormBinder.ApplyDatasetSelections(this.grpSelectOnlyCategories, applicationParams.MoverDatasets, sequences, this.dataSets);
            CleanseFormBinder.ApplyDatasetSelections(this.grpSuppressCategories, applicationParams.RelocationDatasets, sequences, this.dataSets);

            return applicationParams;
        }

        private void GroupPanelCleanseType_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shows the error message itself, so a caller only needs the returned value.
        /// </summary>
        public bool DisplayOptionsValid()
        {
            // A job needs at least one dataset in the order list to be valid.
            if (this.listPanelItems.Items.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show(StringTable.LookupString(26625), this.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        public void UpdateInputs(List<InputDataFileCleanse> inputs, SydaVan.Engine.Cleanse.Params.ApplicationParams applicationParams)
        {

        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            int newPosition;
            DevComponents.DotNetBar.ListBoxItem item;
            if (this.listPanelItems.SelectedIndex == -1)
            {
                return;
            }
            if (this.listPanelItems.SelectedIndex == 0)
            {
                return;
            }
            newPosition = this.listPanelItems.SelectedIndex - 1;
            // The cast holds because every entry is made by CreateListboxItem, which creates a
            // ListBoxItem.
            item = (DevComponents.DotNetBar.ListBoxItem)this.listPanelItems.SelectedItem;
            // Up moves only within a block of the same Tag type. Entries never jump across a
            // category boundary. Index 0 and no selection were already rejected above.
            if (this.listPanelItems.Items.Count > newPosition && item.Tag.GetType() != ((DevComponents.DotNetBar.ListBoxItem)this.listPanelItems.Items[newPosition]).Tag.GetType())
            {
                return;
            }

            // Removing the item at index k does not shift the entries above it, so newPosition
            // still points at the neighbour it swaps with. Example: types [A, B, B*] become [A,
            // B*, B], and a second click then stops at the A boundary.
            this.listPanelItems.Items.Remove(item);
            this.listPanelItems.Items.Insert(newPosition, item);
            // Keeps the moved entry selected so repeated clicks keep moving the same entry.
            this.listPanelItems.SetSelected(newPosition, true);
        }

        private void btnTop_Click(object sender, EventArgs e)
        {
            DevComponents.DotNetBar.ListBoxItem item;
            int newPosition;

            if (this.listPanelItems.SelectedIndex == -1)
            {
                return;
            }
            if (this.listPanelItems.SelectedIndex == 0)
            {
                return;
            }

            item = (DevComponents.DotNetBar.ListBoxItem)this.listPanelItems.SelectedItem;
            newPosition = this.listPanelItems.SelectedIndex - 1;

            // If the whole run above has the same type, the loop ends at -1 and the item goes to
            // index 0.
            while (newPosition >= 0)
            {
                // Walks upward until it finds an entry of a different Tag type and drops the item
                // just below it. The item moves only to the top of its own type block. For
                // example, with types [A, B, B, B*], B* moves to index 1. Removing the item first
                // does not shift the entries above it.
                if (((DevComponents.DotNetBar.ListBoxItem)this.listPanelItems.Items[newPosition]).Tag.GetType() != item.Tag.GetType())
                {
                    this.listPanelItems.Items.Remove(item);
                    this.listPanelItems.Items.Insert(newPosition + 1, item);
                    this.listPanelItems.SetSelected(newPosition + 1, true);

                    return;
                }
                else
                {
                    newPosition--;
                }
            }

            // Example: types [B, B, B*] put B* at index 0.
            this.listPanelItems.Items.Remove(item);
            this.listPanelItems.Items.Insert(0, item);
            this.listPanelItems.SetSelected(0, true);
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            if (this.listPanelItems.SelectedIndex == -1)
            {
                return;
            }
            // The last entry cannot move down, and an empty list has no selection, so both cases
            // exit here.
            if (this.listPanelItems.SelectedIndex == this.listPanelItems.Items.Count - 1)
            {
                return;
            }
            int newPosition = this.listPanelItems.SelectedIndex + 1;
            DevComponents.DotNetBar.ListBoxItem item = (DevComponents.DotNetBar.ListBoxItem)this.listPanelItems.SelectedItem;
            // Down follows the same rule as Up: the item does not step past an entry of a
            // different Tag type.
            if (this.listPanelItems.Items.Count > newPosition)
            {
                if (item.Tag.GetType() != ((DevComponents.DotNetBar.ListBoxItem)this.listPanelItems.Items[newPosition]).Tag.GetType())
                {
                    return;
                }
            }
            // After the item at k is removed, the entry from k+1 slides to k, so inserting at k+1
            // puts the item just after it. Example: [B*, B, A] becomes [B, B*, A].
            this.listPanelItems.Items.Remove(item);
            this.listPanelItems.Items.Insert(newPosition, item);
            this.listPanelItems.SetSelected(newPosition, true);
        }

        private void btnBottom_Click(object sender, EventArgs e)
        {
            if (this.listPanelItems.SelectedIndex == -1)
            {
                return;
            }
            if (this.listPanelItems.SelectedIndex == this.listPanelItems.Items.Count - 1)
            {
                return;
            }
            DevComponents.DotNetBar.ListBoxItem item = (DevComponents.DotNetBar.ListBoxItem)this.listPanelItems.SelectedItem;
            for (int i = this.listPanelItems.SelectedIndex + 1; i < this.listPanelItems.Items.Count; i++)
            {
                // The item is taken out before inserting, so every later entry shifts up by one.
                // That is why it goes in at i - 1, just before the first entry of another type.
                // For example, with [B*, B, B, A], A is found at i = 3 and B* ends at index 2.
                if (((DevComponents.DotNetBar.ListBoxItem)this.listPanelItems.Items[i]).Tag.GetType() != item.Tag.GetType())
                {
                    this.listPanelItems.Items.Remove(item);
                    this.listPanelItems.Items.Insert(i - 1, item);
                    this.listPanelItems.SetSelected(i - 1, true);
                    return;
                }
            }
            // No entry of another type follows, so the item goes to the very end.
            this.listPanelItems.Items.Remove(item);
            // Example: in [A, B*, B] no entry of another type follows B*, so it ends at index 2,
            // giving [A, B, B*].
            this.listPanelItems.Items.Add(item);
            this.listPanelItems.SetSelected(this.listPanelItems.Items.Count - 1, true);
        }

        /// <summary>
        /// Ticks the box with this Name in the if-empty group and adds its entry. A box with that
        /// Name on another tab is not looked at.
        /// </summary>
        private void SelectLinkedCheckbox(string chkName)
        {
            foreach (Control item in this.grpSelectOnlyIfEmpty.Controls)
            {
                DevComponents.DotNetBar.Controls.CheckBoxX cb = item as DevComponents.DotNetBar.Controls.CheckBoxX;
                if (cb == null)
                {
                    continue;
                }
                // A box that is already ticked is left alone, so its entry is not added a second
                // time.
                if (cb.Name != chkName || cb.Checked)
                {
                    continue;
                }

                // This adds to the order list before ticking. The tick fires
                // cbDataset_CheckedChanged while updatingAllSelect is true, so that handler does
                // not add the entry a second time.
                this.AddToOrderList(cb);
                // Besides cbDataset_CheckedChanged, this tick fires ChkIfEmptyItem_CheckedChanged.
                // That handler does not check the flag and may tick the group's "select all" box
                // and the master box.
                cb.Checked = true;
            }
        }

        /// <summary>
        /// Counterpart of SelectLinkedCheckbox, also limited to the if-empty group.
        /// </summary>
        private void UnselectLinkedCheckbox(string chkName)
        {
            foreach (Control item in this.grpSelectOnlyIfEmpty.Controls)
            {
                DevComponents.DotNetBar.Controls.CheckBoxX cb = item as DevComponents.DotNetBar.Controls.CheckBoxX;
                if (cb == null || cb.Name != chkName)
                {
                    continue;
                }

                // A linked box is only unticked when it has an entry in the order list. A ticked
                // box without one stays ticked.
                object listItem = this.listPanelItems.Items.Cast<object>().FirstOrDefault(folderFile => folderFile.ToString() == cb.Text);
                if (listItem == null)
                {
                    continue;
                }

                this.listPanelItems.Items.Remove(listItem);
                // Unticking fires ChkIfEmptyItem_CheckedChanged, which clears the group's "select
                // all" box, and then the master box, if they were ticked.
                cb.Checked = false;
            }
        }

        private void cbDataset_CheckedChanged(object sender, EventArgs e)
        {
            // Set while a bulk or linked update is running, so the per-box handling below does not
            // repeat work the caller has already done.
            if (updatingAllSelect)
            {
                return;
            }

            DevComponents.DotNetBar.Controls.CheckBoxX clickedCheckBox = sender as DevComponents.DotNetBar.Controls.CheckBoxX;
            if (clickedCheckBox == null)
            {
                // Any sender other than a CheckBoxX is reported as an error.
                throw new ApplicationException(StringTable.LookupString(27978));
            }

            if (!clickedCheckBox.Checked)
            {
                // Only the first entry with the box's text is removed.
                object listItem = this.listPanelItems.Items.Cast<object>().FirstOrDefault(folderFile => folderFile.ToString() == clickedCheckBox.Text);
                if (listItem != null)
                {
                    this.listPanelItems.Items.Remove(listItem);
                }

                // The two linked names are ticked and unticked together. The flag stops the linked
                // box's own change from bouncing back here. The early return still runs the
                // finally block, so the flag is always reset.
                updatingAllSelect = true;
                try
                {
                    if (clickedCheckBox.Name == StringTable.LookupString(27861))
                    {
                        this.UnselectLinkedCheckbox(StringTable.LookupString(27864));
                        return;
                    }
                    if (clickedCheckBox.Name == StringTable.LookupString(27864))
                    {
                        this.UnselectLinkedCheckbox(StringTable.LookupString(27861));
                    }
                }
                finally
                {
                    updatingAllSelect = false;
                }
            }
            else
            {
                // The entry is added while the flag is still clear. The flag is raised only for
                // the linked box handled next, whose own entry is added by SelectLinkedCheckbox.
                this.AddToOrderList(clickedCheckBox);

                updatingAllSelect = true;
                try
                {
                    if (clickedCheckBox.Name == StringTable.LookupString(27861))
                    {
                        this.SelectLinkedCheckbox(StringTable.LookupString(27864));
                        return;
                    }
                    if (clickedCheckBox.Name == StringTable.LookupString(27864))
                    {
                        this.SelectLinkedCheckbox(StringTable.LookupString(27861));
                    }
                }
                finally
                {
                    updatingAllSelect = false;
                }
            }
        }

        /// <summary>
        /// Both categories come from the suppress tab and share the grouped placement in
        /// AddToOrderList.
        /// </summary>
        private bool IsNewAddressOrOccupier(DevComponents.DotNetBar.Controls.CheckBoxX checkBox)
        {
            // A null Tag, or a Tag of any other type, gives false.
            return checkBox.Tag is DatasetCategoryNewOccupier || checkBox.Tag is DatasetCategoryNewAddress;
        }

        /// <summary>
        /// Adds a ticked checkbox to the order list at its place in the sequence. Callers must call
        /// this before setting Checked during bulk updates, because cbDataset_CheckedChanged skips
        /// its own add while updatingAllSelect is set.
        /// </summary>
        private void AddToOrderList(DevComponents.DotNetBar.Controls.CheckBoxX checkBox)
        {
            // Checkboxes with this text never enter the order list.
            if (checkBox.Text == StringTable.LookupString(24800))
            {
                return;
            }

            // The first entry needs no ordering. Returning here also keeps the loops below from
            // running on an empty list.
            if (this.listPanelItems.Items.Count == 0)
            {
                this.listPanelItems.Items.Add(this.CreateListboxItem(checkBox));
                return;
            }

            // With hierarchy enabled, suppress-type entries always go to the end instead of being
            // slotted by dataset order.
            if (this.CanSetDatasetHierarchy && checkBox.Tag is DatasetCategorySuppress)
            {
                this.listPanelItems.Items.Add(this.CreateListboxItem(checkBox));
                return;
            }

            if (this.CanSetDatasetHierarchy && this.IsNewAddressOrOccupier(checkBox))
            {
                // Dataset order follows the position in dataSets, found by display name. A
                // checkbox whose text is not in dataSets cannot be placed and raises an error.
                int currentDataset = this.GetDatasetIndex(checkBox.Text);

                if (currentDataset == -1)
                {
                    throw new ApplicationException(StringTable.LookupString(24690));
                }

                // A new address or occupier entry goes before the first listed dataset that comes
                // later in dataSets. It is then pushed past that run of its own Tag type, so
                // entries of one type stay together. If no later dataset is listed, it is
                // appended.
                for (int i = 0; i < this.listPanelItems.Items.Count; i++)
                {
                    if (this.GetDatasetIndex(this.listPanelItems.Items[i].ToString()) > currentDataset)
                    {
                        // Example with dataSets [P, Q, R, S]: for list [P(address), R(occupier),
                        // S(address)], adding Q(occupier) finds R at i = 1 as the first later
                        // dataset. It skips R because R has the same type, and inserts before S,
                        // giving [P, R, Q, S].
                        for (int y = i; y < this.listPanelItems.Items.Count; y++)
                        {
                            if (((DevComponents.DotNetBar.ListBoxItem)this.listPanelItems.Items[y]).Tag.GetType() != checkBox.Tag.GetType())
                            {
                                this.listPanelItems.Items.Insert(y, this.CreateListboxItem(checkBox));
                                return;
                            }
                        }
                        // Every entry from i onward has the new entry's type, so the entry goes at
                        // the end.
                        this.listPanelItems.Items.Add(this.CreateListboxItem(checkBox));
                        return;
                    }
                }
                // No listed entry comes later in dataSets, so the entry is appended.
                this.listPanelItems.Items.Add(this.CreateListboxItem(checkBox));
                return;
            }

            // Reached when hierarchy is off, or when the Tag is none of the three category types.
            int datasetIndex = this.GetDatasetIndex(checkBox.Text);
            if (datasetIndex == -1)
            {
                throw new ApplicationException(StringTable.LookupString(25933));
            }

            // Default placement keeps the list in dataSets order. For example, with dataSets X, Y,
            // Z and list [X, Z], adding Y (index 1) inserts before Z (index 2), giving [X, Y, Z].
            // Entries whose text is not in dataSets score -1 and are never treated as later.
            for (int i = 0; i < this.listPanelItems.Items.Count; i++)
            {
                if (this.GetDatasetIndex(this.listPanelItems.Items[i].ToString()) > datasetIndex)
                {
                    this.listPanelItems.Items.Insert(i, this.CreateListboxItem(checkBox));
                    return;
                }
            }

            // Nothing in the list comes later in dataSets, so the entry is appended.
            this.listPanelItems.Items.Add(this.CreateListboxItem(checkBox));
        }

        private DevComponents.DotNetBar.ListBoxItem CreateListboxItem(DevComponents.DotNetBar.Controls.CheckBoxX objCreateListboxAggregate)
        {
            var listBoxItem = new DevComponents.DotNetBar.ListBoxItem();
            // The entry's text is the key later compared with checkbox Text when entries are
            // removed, kept on reload or mapped back to ids.
            listBoxItem.Text = objCreateListboxAggregate.Text;
            // The checkbox's Tag is copied so the move buttons can compare entry categories. The
            // text colour marks the category in the list.
            listBoxItem.Tag = objCreateListboxAggregate.Tag;

            if (objCreateListboxAggregate.Tag is DatasetCategorySuppress)
            {
                listBoxItem.TextColor = Color.Firebrick;
            }
            else if (objCreateListboxAggregate.Tag is DatasetCategoryNewAddress)
            {
                listBoxItem.TextColor = Color.DarkGreen;
            }
            else if (objCreateListboxAggregate.Tag is DatasetCategoryNewOccupier)
            {
                listBoxItem.TextColor = Color.DarkBlue;
            }
            // A Tag of any other type, including null, keeps the list's default text colour.
            return listBoxItem;
        }

        /// <summary>
        /// Returns the position by display name, or -1 when the name is not in dataSets. DataSets
        /// must be non-null.
        /// </summary>
        private int GetDatasetIndex(string strDataset)
        {
            // A linear search in list order; with duplicate display names the first index is
            // returned. Example: names [X, Y, Z] give 2 for "Z" and -1 for an unknown name. A null
            // dataSets throws here, so AddToOrderList needs DataSets assigned before it places any
            // entry after the first.
            for (int i = 0; i < dataSets.Count; i++)
            {
                if (dataSets[i].DataSetDisplayName == strDataset)
                {
                    return i;
                }
            }
            return -1;
        }

        private void CheckAllInGroup(Control.ControlCollection controls, DevComponents.DotNetBar.Controls.CheckBoxX selectAll)
        {
            foreach (object item in controls)
            {
                DevComponents.DotNetBar.Controls.CheckBoxX cb = item as DevComponents.DotNetBar.Controls.CheckBoxX;

                // Boxes with this text are never bulk-ticked. The select-all box itself and boxes
                // that are already ticked are skipped, so no duplicate entries reach the order
                // list.
                if (cb != null && cb.Text == StringTable.LookupString(25630))
                {
                    continue;
                }

                if (cb == null || cb == selectAll || cb.Checked)
                {
                    continue;
                }

                // Added explicitly because updatingAllSelect is set by the caller, so
                // cbDataset_CheckedChanged will not add the entry itself.
                this.AddToOrderList(cb);
                // Each tick also runs the group's item handler. Once the last box is ticked, that
                // handler ticks the group's "select all" box, which is already ticked on this
                // path, so only the master box can change.
                cb.Checked = true;
            }
        }

        private void UncheckAllInGroup(Control.ControlCollection controls, DevComponents.DotNetBar.Controls.CheckBoxX selectAll)
        {
            foreach (object item in controls)
            {
                DevComponents.DotNetBar.Controls.CheckBoxX cb = item as DevComponents.DotNetBar.Controls.CheckBoxX;

                // Only boxes that actually have an entry in the order list are unticked. The
                // select-all box and boxes with the excluded text stay as they are.
                if ((cb != null && cb.Text == StringTable.LookupString(31394)) || cb == null || cb == selectAll || !cb.Checked)
                {
                    continue;
                }

                // Matched by display text, and only the first matching entry is removed.
                object listItem = this.listPanelItems.Items.Cast<object>().FirstOrDefault(folderFile => folderFile.ToString() == cb.Text);
                if (listItem == null)
                {
                    continue;
                }

                this.listPanelItems.Items.Remove(listItem);
                // The untick fires the group's item handler. It does nothing here, because the
                // group's "select all" box is already clear on this path.
                cb.Checked = false;
            }
        }

        /// <summary>
        /// Each group's select-all handler calls this with its own sender and that group's
        /// controls.
        /// </summary>
        private void ApplySelectAll(DevComponents.DotNetBar.Controls.CheckBoxX selectAll, Control.ControlCollection controls)
        {
            // The group follows the new state of its own "select all" box.
            if (selectAll.Checked)
            {
                this.CheckAllInGroup(controls, selectAll);
                return;
            }

            this.UncheckAllInGroup(controls, selectAll);
        }

        private void SetSelectAllChecked(bool isChecked)
        {
            // The handler is detached while the master box is set from code, so syncing its tick
            // does not tick or untick all three groups.
            this.chkSelectAll.CheckedChanged -= new EventHandler(this.ChkSelectAll_CheckedChanged);
            try
            {
                this.chkSelectAll.Checked = isChecked;
            }
            finally
            {
                // Reattached in finally, so an exception while setting Checked cannot leave the
                // master box without its handler. Delegates compare by target and method, so the
                // new EventHandler removed above matches the one attached here.
                this.chkSelectAll.CheckedChanged += new EventHandler(this.ChkSelectAll_CheckedChanged);
            }
        }

        /// <summary>
        /// This syncs the if-empty "select all" box without running its group-wide action.
        /// Unticking it always clears the master box. Ticking it sets the master box only when the
        /// other two groups are fully ticked too.
        /// </summary>
        private void SetSelectAllIfEmptyChecked(bool isChecked)
        {
            this.chkSelectAllIfEmpty.CheckedChanged -= new EventHandler(this.ChkSelectAllIfEmpty_CheckedChanged);
            try
            {
                this.chkSelectAllIfEmpty.Checked = isChecked;
            }
            finally
            {
                this.chkSelectAllIfEmpty.CheckedChanged += new EventHandler(this.ChkSelectAllIfEmpty_CheckedChanged);
            }

            if (!isChecked)
            {
                this.SetSelectAllChecked(false);
                return;
            }

            if (this.AllCheckboxesSelected(this.grpSelectOnlyCategories.Controls, this.chkSelectAllContextual) && this.AllCheckboxesSelected(this.grpSuppressCategories.Controls, this.chkSelectAllSuppress))
            {
                this.SetSelectAllChecked(true);
            }
        }

        /// <summary>
        /// Same steps as SetSelectAllIfEmptyChecked, for the select-only group's box: the tick is
        /// set without the group-wide action, and the master box follows.
        /// </summary>
        private void SetSelectAllContextualChecked(bool isChecked)
        {
            this.chkSelectAllContextual.CheckedChanged -= new EventHandler(this.ChkSelectAllContextual_OnCheckedChanged);
            try
            {
                this.chkSelectAllContextual.Checked = isChecked;
            }
            finally
            {
                this.chkSelectAllContextual.CheckedChanged += new EventHandler(this.ChkSelectAllContextual_OnCheckedChanged);
            }

            if (!isChecked)
            {
                this.SetSelectAllChecked(false);
                return;
            }

            if (this.AllCheckboxesSelected(this.grpSelectOnlyIfEmpty.Controls, this.chkSelectAllIfEmpty) && this.AllCheckboxesSelected(this.grpSuppressCategories.Controls, this.chkSelectAllSuppress))
            {
                this.SetSelectAllChecked(true);
            }
        }

        /// <summary>
        /// Same steps again, for the suppress group's box.
        /// </summary>
        private void SetSelectAllSuppressChecked(bool isChecked)
        {
            this.chkSelectAllSuppress.CheckedChanged -= new EventHandler(this.ChkSelectAllSuppress_CheckedChanged);
            try
            {
                this.chkSelectAllSuppress.Checked = isChecked;
                // The suppress group is repainted straight away so the changed tick shows before
                // the master box is updated.
                this.grpSuppressCategories.Refresh();
            }
            finally
            {
                this.chkSelectAllSuppress.CheckedChanged += new EventHandler(this.ChkSelectAllSuppress_CheckedChanged);
            }

            if (!isChecked)
            {
                this.SetSelectAllChecked(false);
                return;
            }

            if (this.AllCheckboxesSelected(this.grpSelectOnlyIfEmpty.Controls, this.chkSelectAllIfEmpty) && this.AllCheckboxesSelected(this.grpSelectOnlyCategories.Controls, this.chkSelectAllContextual))
            {
                this.SetSelectAllChecked(true);
            }
        }

        /// <summary>
        /// A plain flag rather than a count, so a nested handler's finally clears it while an outer
        /// handler is still running. Example: in ChkSelectAll_CheckedChanged, each group handler it
        /// triggers sets and then clears the flag, so the flag is false between those calls.
        /// </summary>
        bool updatingAllSelect;

        /// <summary>
        /// Fires only for user ticks of the master box. The setters detach it when they set the box
        /// from code.
        /// </summary>
        private void ChkSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            // While this runs, each group "select all" set below fires its own handler, and that
            // handler ticks or unticks its whole group.
            updatingAllSelect = true;

            try
            {
                // Each assignment below fires that group's handler, which ticks or unticks the
                // whole group. That handler then syncs the master box through SetSelectAllChecked
                // with this handler detached, so this method is not entered again.
                if (this.chkSelectAll.Checked)
                {
                    if (!this.chkSelectAllContextual.Checked)
                    {
                        this.chkSelectAllContextual.Checked = true;
                    }
                    if (!this.chkSelectAllIfEmpty.Checked)
                    {
                        this.chkSelectAllIfEmpty.Checked = true;
                    }
                    if (!this.chkSelectAllSuppress.Checked)
                    {
                        this.chkSelectAllSuppress.Checked = true;
                    }
                }
                else
                {
                    if (this.chkSelectAllContextual.Checked)
                    {
                        this.chkSelectAllContextual.Checked = false;
                    }
                    if (this.chkSelectAllIfEmpty.Checked)
                    {
                        this.chkSelectAllIfEmpty.Checked = false;
                    }
                    if (this.chkSelectAllSuppress.Checked)
                    {
                        this.chkSelectAllSuppress.Checked = false;
                    }
                }
            }

            finally
            {
                // Cleared in finally, so an exception in a group handler cannot leave
                // cbDataset_CheckedChanged ignoring later user ticks.
                updatingAllSelect = false;
            }
        }

        private void ChkSelectAllIfEmpty_CheckedChanged(object sender, EventArgs e)
        {
            updatingAllSelect = true;

            try
            {
                // The sender is the group's own select-all box, whose tick was just changed by the
                // user or by ChkSelectAll_CheckedChanged.
                DevComponents.DotNetBar.Controls.CheckBoxX cb = sender as DevComponents.DotNetBar.Controls.CheckBoxX;
                if (cb == null)
                {
                    throw new ApplicationException(StringTable.LookupString(31282));
                }

                // Ticks or unticks every dataset box in this group. Then the master box follows:
                // it clears when this group clears, and it sets only when all three groups are
                // complete.
                this.ApplySelectAll(cb, this.grpSelectOnlyIfEmpty.Controls);

                if (!this.chkSelectAllIfEmpty.Checked)
                {
                    this.SetSelectAllChecked(false);
                    return;
                }

                if (this.AllCheckboxesSelected(this.grpSelectOnlyCategories.Controls, this.chkSelectAllContextual) && this.AllCheckboxesSelected(this.grpSuppressCategories.Controls, this.chkSelectAllSuppress))
                {
                    this.SetSelectAllChecked(true);
                }
            }
            finally
            {
                updatingAllSelect = false;
            }
        }

        /// <summary>
        /// Mirror of the if-empty handler for the select-only group. It applies the tick to the
        /// whole group, then clears or sets the master box.
        /// </summary>
        private void ChkSelectAllContextual_OnCheckedChanged(object sender, EventArgs e)
        {
            updatingAllSelect = true;

            try
            {
                DevComponents.DotNetBar.Controls.CheckBoxX cb = sender as DevComponents.DotNetBar.Controls.CheckBoxX;
                if (cb == null)
                {
                    throw new ApplicationException(StringTable.LookupString(31232));
                }

                this.ApplySelectAll(cb, this.grpSelectOnlyCategories.Controls);

                if (!this.chkSelectAllContextual.Checked)
                {
                    this.SetSelectAllChecked(false);
                    return;
                }

                if (this.AllCheckboxesSelected(this.grpSelectOnlyIfEmpty.Controls, this.chkSelectAllIfEmpty) && this.AllCheckboxesSelected(this.grpSuppressCategories.Controls, this.chkSelectAllSuppress))
                {
                    this.SetSelectAllChecked(true);
                }
            }
            finally
            {
                updatingAllSelect = false;
            }
        }

        /// <summary>
        /// Mirror of the if-empty handler for the suppress group.
        /// </summary>
        private void ChkSelectAllSuppress_CheckedChanged(object sender, EventArgs e)
        {
            updatingAllSelect = true;

            try
            {
                DevComponents.DotNetBar.Controls.CheckBoxX cb = sender as DevComponents.DotNetBar.Controls.CheckBoxX;
                if (cb == null)
                {
                    throw new ApplicationException(StringTable.LookupString(31302));
                }

                this.ApplySelectAll(cb, this.grpSuppressCategories.Controls);

                if (!this.chkSelectAllSuppress.Checked)
                {
                    this.SetSelectAllChecked(false);
                    return;
                }

                if (this.AllCheckboxesSelected(this.grpSelectOnlyIfEmpty.Controls, this.chkSelectAllIfEmpty) && this.AllCheckboxesSelected(this.grpSelectOnlyCategories.Controls, this.chkSelectAllContextual))
                {
                    this.SetSelectAllChecked(true);
                }
            }
            finally
            {
                updatingAllSelect = false;
            }

        }

        private bool AllCheckboxesSelected(Control.ControlCollection controls, DevComponents.DotNetBar.Controls.CheckBoxX selectAll)
        {
            // Non-checkbox controls, the group's own "select all" box and boxes with the excluded
            // text are ignored. An empty group counts as fully selected.
            foreach (Control item in controls)
            {
                DevComponents.DotNetBar.Controls.CheckBoxX cb = item as DevComponents.DotNetBar.Controls.CheckBoxX;
                if (cb != null && cb.Text == StringTable.LookupString(31780))
                {
                    continue;
                }
                else if (cb == null || cb == selectAll || cb.Checked)
                {
                    continue;
                }

                // Example: a group with its select-all box and three dataset boxes, two of them
                // ticked, returns false at the unticked one.
                return false;
            }

            return true;
        }

        /// <summary>
        /// These item handlers do not check updatingAllSelect, so they also run during bulk and
        /// linked updates.
        /// </summary>
        private void ChkIfEmptyItem_CheckedChanged(object sender, EventArgs e)
        {
            DevComponents.DotNetBar.Controls.CheckBoxX cb = sender as DevComponents.DotNetBar.Controls.CheckBoxX;
            // The cast comes first, but cb is only used after the type check has passed.
            if (!(sender is DevComponents.DotNetBar.Controls.CheckBoxX))
            {
                throw new ApplicationException(StringTable.LookupString(31871));
            }

            // Unticking one box clears the group's "select all" box. Ticking the last unticked box
            // sets it. The setter avoids re-running the group-wide action.
            if (!cb.Checked)
            {
                if (this.chkSelectAllIfEmpty.Checked)
                {
                    this.SetSelectAllIfEmptyChecked(false);
                    return;
                }
            }
            else if (this.AllCheckboxesSelected(this.grpSelectOnlyIfEmpty.Controls, this.chkSelectAllIfEmpty))
            {
                this.SetSelectAllIfEmptyChecked(true);
            }
        }

        /// <summary>
        /// Same as ChkIfEmptyItem_CheckedChanged, for the select-only group.
        /// </summary>
        private void ChkSelectOnlyItem_CheckedChanged(object sender, EventArgs e)
        {
            DevComponents.DotNetBar.Controls.CheckBoxX cb = sender as DevComponents.DotNetBar.Controls.CheckBoxX;
            if (!(sender is DevComponents.DotNetBar.Controls.CheckBoxX))
            {
                throw new ApplicationException(StringTable.LookupString(32688));
            }

            // Same rule as the if-empty group, applied to the select-only group.
            if (!cb.Checked)
            {
                if (this.chkSelectAllContextual.Checked)
                {
                    this.SetSelectAllContextualChecked(false);
                    return;
                }
            }
            else if (this.AllCheckboxesSelected(this.grpSelectOnlyCategories.Controls, this.chkSelectAllContextual))
            {
                this.SetSelectAllContextualChecked(true);
            }
        }

        /// <summary>
        /// Same rule, for the suppress group. Its setter also repaints the group before updating
        /// the master box.
        /// </summary>
        private void ChkSuppressItem_CheckedChanged(object sender, EventArgs e)
        {
            DevComponents.DotNetBar.Controls.CheckBoxX cb = sender as DevComponents.DotNetBar.Controls.CheckBoxX;
            if (!(sender is DevComponents.DotNetBar.Controls.CheckBoxX))
            {
                throw new ApplicationException(StringTable.LookupString(32651));
            }

            // Same rule as the if-empty group, applied to the suppress group.
            if (!cb.Checked)
            {
                if (this.chkSelectAllSuppress.Checked)
                {
                    this.SetSelectAllSuppressChecked(false);
                    return;
                }
            }
            else if (this.AllCheckboxesSelected(this.grpSuppressCategories.Controls, this.chkSelectAllSuppress))
            {
                this.SetSelectAllSuppressChecked(true);
            }
        }

        private void chkConvertSelected_CheckedChanged(object sender, EventArgs e)
        {
            // Converting selected records disables the job type choice.
            this.cmbJobType.Enabled = !this.chkConvertSelected.Checked;
        }

        private void cmbCmbJobType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The hits-only option is only shown for one job type, matching the Flag rule on load
            // and save.
            this.chkCreateCombinedSummaryFile.Visible = this.cmbJobType.Text == StringTable.LookupString(28879);
        }

        /// <summary>
        /// Disposes the designer container when called with disposing true, then lets the base
        /// class release the control and its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer container disposed in Dispose above.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Builds the fixed layout: three tabs for suppress, select-only and if-empty datasets,
        /// each holding a group panel that the DataSets setter fills. It also builds the order list
        /// with its four move buttons, the job type combo and the master "select all" box. The job
        /// type combo holds two items, so the index-to-JobType casts cover only the enum's first
        /// two values. The message label is placed over the row of move buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.GroupPanelCleanseType = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.superTabControlCategories = new DevComponents.DotNetBar.SuperTabControl();
            this.superTabControlPanelSuppress = new DevComponents.DotNetBar.SuperTabControlPanel();
            this.grpSuppressCategories = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.superTabItemSuppress = new DevComponents.DotNetBar.SuperTabItem();
            this.superTabControlPanelSelectOnly = new DevComponents.DotNetBar.SuperTabControlPanel();
            this.grpSelectOnlyCategories = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.chkSelectOnlyOption1 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.chkSelectOnlyOption2 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.chkSelectOnlyOption3 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.chkSelectOnlyOption4 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.chkSelectOnlyOption5 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.superTabItemSelectOnly = new DevComponents.DotNetBar.SuperTabItem();
            this.superTabControlPanelIfEmpty = new DevComponents.DotNetBar.SuperTabControlPanel();
            this.grpSelectOnlyIfEmpty = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.superTabItemIfEmpty = new DevComponents.DotNetBar.SuperTabItem();
            this.chkCreateCombinedSummaryFile = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.chkConvertSelected = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.chkSelectAll = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.lblCategoriesInfo = new DevComponents.DotNetBar.LabelX();
            this.btnTop = new DevComponents.DotNetBar.ButtonX();
            this.btnUp = new DevComponents.DotNetBar.ButtonX();
            this.btnBottom = new DevComponents.DotNetBar.ButtonX();
            this.btnDown = new DevComponents.DotNetBar.ButtonX();
            this.lblOrderInfo = new DevComponents.DotNetBar.LabelX();
            this.listPanelItems = new DevComponents.DotNetBar.ListBoxAdv();
            this.cmbConvertSelect = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.comboItemConvert1 = new DevComponents.Editors.ComboItem();
            this.comboItemConvert2 = new DevComponents.Editors.ComboItem();
            this.comboItemConvert3 = new DevComponents.Editors.ComboItem();
            this.comboItemConvert4 = new DevComponents.Editors.ComboItem();
            this.comboItemConvert5 = new DevComponents.Editors.ComboItem();
            this.lblConvertSelect = new DevComponents.DotNetBar.LabelX();
            this.lblHeading = new DevComponents.DotNetBar.LabelX();
            this.lblJobType = new DevComponents.DotNetBar.LabelX();
            this.cmbJobType = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.comboItemJobType1 = new DevComponents.Editors.ComboItem();
            this.comboItemJobType2 = new DevComponents.Editors.ComboItem();
            this.lbCreateAggregationSucessTimeout = new DevComponents.DotNetBar.LabelX();
            this.GroupPanelCleanseType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.superTabControlCategories)).BeginInit();
            this.superTabControlCategories.SuspendLayout();
            this.superTabControlPanelSuppress.SuspendLayout();
            this.superTabControlPanelSelectOnly.SuspendLayout();
            this.grpSelectOnlyCategories.SuspendLayout();
            this.superTabControlPanelIfEmpty.SuspendLayout();
            this.SuspendLayout();
            // 
            // GroupPanelCleanseType
            // 
            this.GroupPanelCleanseType.CanvasColor = System.Drawing.SystemColors.Control;
            this.GroupPanelCleanseType.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.GroupPanelCleanseType.Controls.Add(this.superTabControlCategories);
            this.GroupPanelCleanseType.Controls.Add(this.chkCreateCombinedSummaryFile);
            this.GroupPanelCleanseType.Controls.Add(this.chkConvertSelected);
            this.GroupPanelCleanseType.Controls.Add(this.chkSelectAll);
            this.GroupPanelCleanseType.Controls.Add(this.lblCategoriesInfo);
            this.GroupPanelCleanseType.Controls.Add(this.btnTop);
            this.GroupPanelCleanseType.Controls.Add(this.btnUp);
            this.GroupPanelCleanseType.Controls.Add(this.btnBottom);
            this.GroupPanelCleanseType.Controls.Add(this.btnDown);
            this.GroupPanelCleanseType.Controls.Add(this.lblOrderInfo);
            this.GroupPanelCleanseType.Controls.Add(this.listPanelItems);
            this.GroupPanelCleanseType.Controls.Add(this.cmbConvertSelect);
            this.GroupPanelCleanseType.Controls.Add(this.lblConvertSelect);
            this.GroupPanelCleanseType.Controls.Add(this.lblHeading);
            this.GroupPanelCleanseType.Controls.Add(this.lblJobType);
            this.GroupPanelCleanseType.Controls.Add(this.cmbJobType);
            this.GroupPanelCleanseType.Controls.Add(this.lbCreateAggregationSucessTimeout);
            this.GroupPanelCleanseType.DisabledBackColor = System.Drawing.Color.Empty;
            this.GroupPanelCleanseType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GroupPanelCleanseType.Location = new System.Drawing.Point(0, 0);
            this.GroupPanelCleanseType.Name = StringTable.LookupString(28712);
            this.GroupPanelCleanseType.Size = new System.Drawing.Size(742, 532);
            this.GroupPanelCleanseType.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.GroupPanelCleanseType.Style.BackColorGradientAngle = 90;
            this.GroupPanelCleanseType.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.GroupPanelCleanseType.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanelCleanseType.Style.BorderBottomWidth = 1;
            this.GroupPanelCleanseType.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.GroupPanelCleanseType.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanelCleanseType.Style.BorderLeftWidth = 1;
            this.GroupPanelCleanseType.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanelCleanseType.Style.BorderRightWidth = 1;
            this.GroupPanelCleanseType.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanelCleanseType.Style.BorderTopWidth = 1;
            this.GroupPanelCleanseType.Style.CornerDiameter = 4;
            this.GroupPanelCleanseType.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.GroupPanelCleanseType.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.GroupPanelCleanseType.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.GroupPanelCleanseType.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.GroupPanelCleanseType.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.GroupPanelCleanseType.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.GroupPanelCleanseType.TabIndex = 0;
            this.GroupPanelCleanseType.Click += new System.EventHandler(this.GroupPanelCleanseType_Click);
            // 
            // superTabControlCategories
            // 
            this.superTabControlCategories.ControlBox.CloseBox.Name = "";
            this.superTabControlCategories.ControlBox.MenuBox.Name = "";
            this.superTabControlCategories.ControlBox.Name = "";
            this.superTabControlCategories.ControlBox.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.superTabControlCategories.ControlBox.MenuBox,
            this.superTabControlCategories.ControlBox.CloseBox});
            this.superTabControlCategories.Controls.Add(this.superTabControlPanelIfEmpty);
            this.superTabControlCategories.Controls.Add(this.superTabControlPanelSelectOnly);
            this.superTabControlCategories.Controls.Add(this.superTabControlPanelSuppress);
            this.superTabControlCategories.Location = new System.Drawing.Point(3, 165);
            this.superTabControlCategories.Name = StringTable.LookupString(28781);
            this.superTabControlCategories.ReorderTabsEnabled = true;
            this.superTabControlCategories.SelectedTabFont = new System.Drawing.Font(StringTable.LookupString(29795), 8.25F, System.Drawing.FontStyle.Bold);
            this.superTabControlCategories.SelectedTabIndex = 0;
            this.superTabControlCategories.Size = new System.Drawing.Size(475, 358);
            this.superTabControlCategories.TabFont = new System.Drawing.Font(StringTable.LookupString(29795), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.superTabControlCategories.TabIndex = 37;
            this.superTabControlCategories.Tabs.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.superTabItemSuppress,
            this.superTabItemSelectOnly,
            this.superTabItemIfEmpty});
            this.superTabControlCategories.Text = StringTable.LookupString(28781);
            // 
            // superTabControlPanelSuppress
            // 
            this.superTabControlPanelSuppress.Controls.Add(this.grpSuppressCategories);
            this.superTabControlPanelSuppress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.superTabControlPanelSuppress.Location = new System.Drawing.Point(0, 25);
            this.superTabControlPanelSuppress.Name = StringTable.LookupString(30571);
            this.superTabControlPanelSuppress.Size = new System.Drawing.Size(475, 333);
            this.superTabControlPanelSuppress.TabIndex = 1;
            this.superTabControlPanelSuppress.TabItem = this.superTabItemSuppress;
            // 
            // grpSuppressCategories
            // 
            this.grpSuppressCategories.AutoScroll = true;
            this.grpSuppressCategories.AutoScrollMargin = new System.Drawing.Size(20, 0);
            this.grpSuppressCategories.CanvasColor = System.Drawing.SystemColors.Control;
            this.grpSuppressCategories.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.grpSuppressCategories.DisabledBackColor = System.Drawing.Color.Empty;
            this.grpSuppressCategories.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpSuppressCategories.Location = new System.Drawing.Point(0, 0);
            this.grpSuppressCategories.Name = StringTable.LookupString(30557);
            this.grpSuppressCategories.Size = new System.Drawing.Size(475, 333);
            this.grpSuppressCategories.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.grpSuppressCategories.Style.BackColorGradientAngle = 90;
            this.grpSuppressCategories.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.grpSuppressCategories.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grpSuppressCategories.Style.BorderBottomWidth = 1;
            this.grpSuppressCategories.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.grpSuppressCategories.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grpSuppressCategories.Style.BorderLeftWidth = 1;
            this.grpSuppressCategories.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grpSuppressCategories.Style.BorderRightWidth = 1;
            this.grpSuppressCategories.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grpSuppressCategories.Style.BorderTopWidth = 1;
            this.grpSuppressCategories.Style.CornerDiameter = 4;
            this.grpSuppressCategories.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.grpSuppressCategories.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.grpSuppressCategories.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.grpSuppressCategories.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.grpSuppressCategories.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.grpSuppressCategories.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.grpSuppressCategories.TabIndex = 12;
            // 
            // superTabItemSuppress
            // 
            this.superTabItemSuppress.AttachedControl = this.superTabControlPanelSuppress;
            this.superTabItemSuppress.GlobalItem = false;
            this.superTabItemSuppress.Name = StringTable.LookupString(30400);
            this.superTabItemSuppress.Text = StringTable.LookupString(30279);
            // 
            // superTabControlPanelSelectOnly
            // 
            this.superTabControlPanelSelectOnly.Controls.Add(this.grpSelectOnlyCategories);
            this.superTabControlPanelSelectOnly.Dock = System.Windows.Forms.DockStyle.Fill;
            this.superTabControlPanelSelectOnly.Location = new System.Drawing.Point(0, 25);
            this.superTabControlPanelSelectOnly.Name = StringTable.LookupString(2463);
            this.superTabControlPanelSelectOnly.Size = new System.Drawing.Size(475, 333);
            this.superTabControlPanelSelectOnly.TabIndex = 0;
            this.superTabControlPanelSelectOnly.TabItem = this.superTabItemSelectOnly;
            // 
            // grpSelectOnlyCategories
            // 
            this.grpSelectOnlyCategories.AutoScroll = true;
            this.grpSelectOnlyCategories.AutoScrollMargin = new System.Drawing.Size(20, 0);
            this.grpSelectOnlyCategories.CanvasColor = System.Drawing.SystemColors.Control;
            this.grpSelectOnlyCategories.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.grpSelectOnlyCategories.Controls.Add(this.chkSelectOnlyOption1);
            this.grpSelectOnlyCategories.Controls.Add(this.chkSelectOnlyOption2);
            this.grpSelectOnlyCategories.Controls.Add(this.chkSelectOnlyOption3);
            this.grpSelectOnlyCategories.Controls.Add(this.chkSelectOnlyOption4);
            this.grpSelectOnlyCategories.Controls.Add(this.chkSelectOnlyOption5);
            this.grpSelectOnlyCategories.DisabledBackColor = System.Drawing.Color.Empty;
            this.grpSelectOnlyCategories.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpSelectOnlyCategories.Location = new System.Drawing.Point(0, 0);
            this.grpSelectOnlyCategories.Name = StringTable.LookupString(2537);
            this.grpSelectOnlyCategories.Size = new System.Drawing.Size(475, 333);
            this.grpSelectOnlyCategories.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.grpSelectOnlyCategories.Style.BackColorGradientAngle = 90;
            this.grpSelectOnlyCategories.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.grpSelectOnlyCategories.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grpSelectOnlyCategories.Style.BorderBottomWidth = 1;
            this.grpSelectOnlyCategories.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.grpSelectOnlyCategories.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grpSelectOnlyCategories.Style.BorderLeftWidth = 1;
            this.grpSelectOnlyCategories.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grpSelectOnlyCategories.Style.BorderRightWidth = 1;
            this.grpSelectOnlyCategories.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grpSelectOnlyCategories.Style.BorderTopWidth = 1;
            this.grpSelectOnlyCategories.Style.CornerDiameter = 4;
            this.grpSelectOnlyCategories.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.grpSelectOnlyCategories.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.grpSelectOnlyCategories.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.grpSelectOnlyCategories.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.grpSelectOnlyCategories.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.grpSelectOnlyCategories.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.grpSelectOnlyCategories.TabIndex = 13;
            // 
            // chkSelectOnlyOption1
            // 
            this.chkSelectOnlyOption1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.chkSelectOnlyOption1.Location = new System.Drawing.Point(3, 86);
            this.chkSelectOnlyOption1.Name = StringTable.LookupString(2356);
            this.chkSelectOnlyOption1.Size = new System.Drawing.Size(139, 23);
            this.chkSelectOnlyOption1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.chkSelectOnlyOption1.TabIndex = 21;
            this.chkSelectOnlyOption1.Text = StringTable.LookupString(2672);
            // 
            // chkSelectOnlyOption2
            // 
            this.chkSelectOnlyOption2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.chkSelectOnlyOption2.Location = new System.Drawing.Point(3, 127);
            this.chkSelectOnlyOption2.Name = StringTable.LookupString(2666);
            this.chkSelectOnlyOption2.Size = new System.Drawing.Size(139, 23);
            this.chkSelectOnlyOption2.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.chkSelectOnlyOption2.TabIndex = 22;
            this.chkSelectOnlyOption2.Text = StringTable.LookupString(3936);
            // 
            // chkSelectOnlyOption3
            // 
            this.chkSelectOnlyOption3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.chkSelectOnlyOption3.Location = new System.Drawing.Point(3, 209);
            this.chkSelectOnlyOption3.Name = StringTable.LookupString(3731);
            this.chkSelectOnlyOption3.Size = new System.Drawing.Size(139, 23);
            this.chkSelectOnlyOption3.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.chkSelectOnlyOption3.TabIndex = 24;
            this.chkSelectOnlyOption3.Text = StringTable.LookupString(3732);
            // 
            // chkSelectOnlyOption4
            // 
            this.chkSelectOnlyOption4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.chkSelectOnlyOption4.Location = new System.Drawing.Point(3, 168);
            this.chkSelectOnlyOption4.Name = StringTable.LookupString(3713);
            this.chkSelectOnlyOption4.Size = new System.Drawing.Size(139, 23);
            this.chkSelectOnlyOption4.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.chkSelectOnlyOption4.TabIndex = 23;
            this.chkSelectOnlyOption4.Text = StringTable.LookupString(3823);
            // 
            // chkSelectOnlyOption5
            // 
            this.chkSelectOnlyOption5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.chkSelectOnlyOption5.Location = new System.Drawing.Point(200, 43);
            this.chkSelectOnlyOption5.Name = StringTable.LookupString(3803);
            this.chkSelectOnlyOption5.Size = new System.Drawing.Size(139, 23);
            this.chkSelectOnlyOption5.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.chkSelectOnlyOption5.TabIndex = 20;
            this.chkSelectOnlyOption5.Text = StringTable.LookupString(987);
            // 
            // superTabItemSelectOnly
            // 
            this.superTabItemSelectOnly.AttachedControl = this.superTabControlPanelSelectOnly;
            this.superTabItemSelectOnly.GlobalItem = false;
            this.superTabItemSelectOnly.Name = StringTable.LookupString(1608);
            this.superTabItemSelectOnly.Text = StringTable.LookupString(6580);
            // 
            // superTabControlPanelIfEmpty
            // 
            this.superTabControlPanelIfEmpty.Controls.Add(this.grpSelectOnlyIfEmpty);
            this.superTabControlPanelIfEmpty.Dock = System.Windows.Forms.DockStyle.Fill;
            this.superTabControlPanelIfEmpty.Location = new System.Drawing.Point(0, 25);
            this.superTabControlPanelIfEmpty.Name = StringTable.LookupString(6569);
            this.superTabControlPanelIfEmpty.Size = new System.Drawing.Size(475, 333);
            this.superTabControlPanelIfEmpty.TabIndex = 0;
            this.superTabControlPanelIfEmpty.TabItem = this.superTabItemIfEmpty;
            // 
            // grpSelectOnlyIfEmpty
            // 
            this.grpSelectOnlyIfEmpty.AutoScroll = true;
            this.grpSelectOnlyIfEmpty.AutoScrollMargin = new System.Drawing.Size(20, 0);
            this.grpSelectOnlyIfEmpty.CanvasColor = System.Drawing.SystemColors.Control;
            this.grpSelectOnlyIfEmpty.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.grpSelectOnlyIfEmpty.DisabledBackColor = System.Drawing.Color.Empty;
            this.grpSelectOnlyIfEmpty.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpSelectOnlyIfEmpty.Location = new System.Drawing.Point(0, 0);
            this.grpSelectOnlyIfEmpty.Name = StringTable.LookupString(6500);
            this.grpSelectOnlyIfEmpty.Size = new System.Drawing.Size(475, 333);
            this.grpSelectOnlyIfEmpty.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.grpSelectOnlyIfEmpty.Style.BackColorGradientAngle = 90;
            this.grpSelectOnlyIfEmpty.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.grpSelectOnlyIfEmpty.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grpSelectOnlyIfEmpty.Style.BorderBottomWidth = 1;
            this.grpSelectOnlyIfEmpty.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.grpSelectOnlyIfEmpty.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grpSelectOnlyIfEmpty.Style.BorderLeftWidth = 1;
            this.grpSelectOnlyIfEmpty.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grpSelectOnlyIfEmpty.Style.BorderRightWidth = 1;
            this.grpSelectOnlyIfEmpty.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grpSelectOnlyIfEmpty.Style.BorderTopWidth = 1;
            this.grpSelectOnlyIfEmpty.Style.CornerDiameter = 4;
            this.grpSelectOnlyIfEmpty.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.grpSelectOnlyIfEmpty.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.grpSelectOnlyIfEmpty.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.grpSelectOnlyIfEmpty.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.grpSelectOnlyIfEmpty.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.grpSelectOnlyIfEmpty.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.grpSelectOnlyIfEmpty.TabIndex = 14;
            // 
            // superTabItemIfEmpty
            // 
            this.superTabItemIfEmpty.AttachedControl = this.superTabControlPanelIfEmpty;
            this.superTabItemIfEmpty.GlobalItem = false;
            this.superTabItemIfEmpty.Name = StringTable.LookupString(7580);
            this.superTabItemIfEmpty.Text = StringTable.LookupString(7646);
            // 
            // chkCreateCombinedSummaryFile
            // 
            this.chkCreateCombinedSummaryFile.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.chkCreateCombinedSummaryFile.Location = new System.Drawing.Point(411, 46);
            this.chkCreateCombinedSummaryFile.Name = StringTable.LookupString(7631);
            this.chkCreateCombinedSummaryFile.Size = new System.Drawing.Size(100, 23);
            this.chkCreateCombinedSummaryFile.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.chkCreateCombinedSummaryFile.TabIndex = 36;
            this.chkCreateCombinedSummaryFile.Text = StringTable.LookupString(7476);
            // 
            // chkConvertSelected
            // 
            this.chkConvertSelected.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.chkConvertSelected.Location = new System.Drawing.Point(30, 46);
            this.chkConvertSelected.Name = StringTable.LookupString(7498);
            this.chkConvertSelected.Size = new System.Drawing.Size(110, 23);
            this.chkConvertSelected.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.chkConvertSelected.TabIndex = 0;
            this.chkConvertSelected.Text = StringTable.LookupString(7339);
            this.chkConvertSelected.CheckedChanged += new System.EventHandler(this.chkConvertSelected_CheckedChanged);
            // 
            // chkSelectAll
            // 
            this.chkSelectAll.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.chkSelectAll.Location = new System.Drawing.Point(30, 130);
            this.chkSelectAll.Name = StringTable.LookupString(7360);
            this.chkSelectAll.Size = new System.Drawing.Size(110, 23);
            this.chkSelectAll.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.chkSelectAll.TabIndex = 3;
            this.chkSelectAll.Text = StringTable.LookupString(4475);
            this.chkSelectAll.CheckedChanged += new System.EventHandler(this.ChkSelectAll_CheckedChanged);
            // 
            // lblCategoriesInfo
            // 
            this.lblCategoriesInfo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.lblCategoriesInfo.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblCategoriesInfo.Location = new System.Drawing.Point(3, 81);
            this.lblCategoriesInfo.Name = StringTable.LookupString(10646);
            this.lblCategoriesInfo.Size = new System.Drawing.Size(475, 34);
            this.lblCategoriesInfo.TabIndex = 33;
            this.lblCategoriesInfo.Text = StringTable.LookupString(11199);
            this.lblCategoriesInfo.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // btnTop
            // 
            this.btnTop.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnTop.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnTop.Location = new System.Drawing.Point(535, 125);
            this.btnTop.Name = StringTable.LookupString(11445);
            this.btnTop.Size = new System.Drawing.Size(30, 30);
            this.btnTop.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnTop.TabIndex = 7;
            this.btnTop.Text = StringTable.LookupString(11475);
            this.btnTop.Click += new System.EventHandler(this.btnTop_Click);
            // 
            // btnUp
            // 
            this.btnUp.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnUp.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnUp.Location = new System.Drawing.Point(571, 125);
            this.btnUp.Name = StringTable.LookupString(11267);
            this.btnUp.Size = new System.Drawing.Size(30, 30);
            this.btnUp.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnUp.TabIndex = 8;
            this.btnUp.Text = StringTable.LookupString(12262);
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // btnBottom
            // 
            this.btnBottom.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnBottom.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnBottom.Location = new System.Drawing.Point(665, 125);
            this.btnBottom.Name = StringTable.LookupString(12235);
            this.btnBottom.Size = new System.Drawing.Size(30, 30);
            this.btnBottom.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnBottom.TabIndex = 10;
            this.btnBottom.Text = StringTable.LookupString(12072);
            this.btnBottom.Click += new System.EventHandler(this.btnBottom_Click);
            // 
            // btnDown
            // 
            this.btnDown.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnDown.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnDown.Location = new System.Drawing.Point(629, 125);
            this.btnDown.Name = StringTable.LookupString(12077);
            this.btnDown.Size = new System.Drawing.Size(30, 30);
            this.btnDown.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnDown.TabIndex = 9;
            this.btnDown.Text = StringTable.LookupString(12035);
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // lblOrderInfo
            // 
            this.lblOrderInfo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.lblOrderInfo.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblOrderInfo.Location = new System.Drawing.Point(496, 81);
            this.lblOrderInfo.Name = StringTable.LookupString(12044);
            this.lblOrderInfo.Size = new System.Drawing.Size(235, 34);
            this.lblOrderInfo.TabIndex = 28;
            this.lblOrderInfo.Text = StringTable.LookupString(12128);
            this.lblOrderInfo.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // listPanelItems
            // 
            this.listPanelItems.AutoScroll = true;
            this.listPanelItems.BackColor = System.Drawing.SystemColors.Control;
            this.listPanelItems.BackgroundStyle.Class = StringTable.LookupString(12104);
            this.listPanelItems.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.listPanelItems.CheckStateMember = null;
            this.listPanelItems.ContainerControlProcessDialogKey = true;
            this.listPanelItems.DragDropSupport = true;
            this.listPanelItems.LicenseKey = StringTable.LookupString(11966);
            this.listPanelItems.Location = new System.Drawing.Point(496, 165);
            this.listPanelItems.Name = StringTable.LookupString(12024);
            this.listPanelItems.Size = new System.Drawing.Size(235, 358);
            this.listPanelItems.TabIndex = 14;
            this.listPanelItems.Text = StringTable.LookupString(11990);
            // 
            // cmbConvertSelect
            // 
            this.cmbConvertSelect.DisplayMember = StringTable.LookupString(15714);
            this.cmbConvertSelect.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbConvertSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbConvertSelect.FormattingEnabled = true;
            this.cmbConvertSelect.ItemHeight = 14;
            this.cmbConvertSelect.Items.AddRange(new object[] {
            this.comboItemConvert1,
            this.comboItemConvert2,
            this.comboItemConvert3,
            this.comboItemConvert4,
            this.comboItemConvert5});
            this.cmbConvertSelect.Location = new System.Drawing.Point(226, 130);
            this.cmbConvertSelect.Name = StringTable.LookupString(15562);
            this.cmbConvertSelect.Size = new System.Drawing.Size(144, 20);
            this.cmbConvertSelect.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cmbConvertSelect.TabIndex = 2;
            this.cmbConvertSelect.Visible = false;
            // 
            // comboItemConvert1
            // 
            this.comboItemConvert1.Text = StringTable.LookupString(16187);
            // 
            // comboItemConvert2
            // 
            this.comboItemConvert2.Text = StringTable.LookupString(16049);
            // 
            // comboItemConvert3
            // 
            this.comboItemConvert3.Text = StringTable.LookupString(16108);
            // 
            // comboItemConvert4
            // 
            this.comboItemConvert4.Text = StringTable.LookupString(15971);
            // 
            // comboItemConvert5
            // 
            this.comboItemConvert5.Text = StringTable.LookupString(13802);
            // 
            // lblConvertSelect
            // 
            this.lblConvertSelect.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblConvertSelect.Location = new System.Drawing.Point(160, 130);
            this.lblConvertSelect.Name = StringTable.LookupString(13581);
            this.lblConvertSelect.Size = new System.Drawing.Size(60, 23);
            this.lblConvertSelect.TabIndex = 25;
            this.lblConvertSelect.Text = StringTable.LookupString(13501);
            this.lblConvertSelect.TextAlignment = System.Drawing.StringAlignment.Center;
            this.lblConvertSelect.Visible = false;
            // 
            // lblHeading
            // 
            this.lblHeading.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.lblHeading.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblHeading.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblHeading.Location = new System.Drawing.Point(0, 0);
            this.lblHeading.Name = StringTable.LookupString(13516);
            this.lblHeading.Size = new System.Drawing.Size(736, 34);
            this.lblHeading.TabIndex = 19;
            this.lblHeading.Text = StringTable.LookupString(56024);
            this.lblHeading.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // lblJobType
            // 
            this.lblJobType.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblJobType.Location = new System.Drawing.Point(160, 46);
            this.lblJobType.Name = StringTable.LookupString(55922);
            this.lblJobType.Size = new System.Drawing.Size(60, 23);
            this.lblJobType.TabIndex = 11;
            this.lblJobType.Text = StringTable.LookupString(55928);
            this.lblJobType.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // cmbJobType
            // 
            this.cmbJobType.DisplayMember = StringTable.LookupString(15714);
            this.cmbJobType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbJobType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbJobType.FormattingEnabled = true;
            this.cmbJobType.ItemHeight = 14;
            this.cmbJobType.Items.AddRange(new object[] {
            this.comboItemJobType1,
            this.comboItemJobType2});
            this.cmbJobType.Location = new System.Drawing.Point(226, 47);
            this.cmbJobType.Name = StringTable.LookupString(56559);
            this.cmbJobType.Size = new System.Drawing.Size(144, 20);
            this.cmbJobType.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cmbJobType.TabIndex = 1;
            this.cmbJobType.SelectedIndexChanged += new System.EventHandler(this.cmbCmbJobType_SelectedIndexChanged);
            // 
            // comboItemJobType1
            // 
            this.comboItemJobType1.Text = StringTable.LookupString(59509);
            // 
            // comboItemJobType2
            // 
            this.comboItemJobType2.Text = StringTable.LookupString(59481);
            // 
            // lbCreateAggregationSucessTimeout
            // 
            this.lbCreateAggregationSucessTimeout.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.lbCreateAggregationSucessTimeout.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lbCreateAggregationSucessTimeout.Location = new System.Drawing.Point(496, 120);
            this.lbCreateAggregationSucessTimeout.Name = StringTable.LookupString(60337);
            this.lbCreateAggregationSucessTimeout.Size = new System.Drawing.Size(235, 34);
            this.lbCreateAggregationSucessTimeout.TabIndex = 35;
            this.lbCreateAggregationSucessTimeout.Text = StringTable.LookupString(60318);
            this.lbCreateAggregationSucessTimeout.TextAlignment = System.Drawing.StringAlignment.Center;
            this.lbCreateAggregationSucessTimeout.Visible = false;
            // 
            // UcCleanseSpecific
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.GroupPanelCleanseType);
            this.Name = StringTable.LookupString(61207);
            this.Size = new System.Drawing.Size(742, 532);
            this.GroupPanelCleanseType.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.superTabControlCategories)).EndInit();
            this.superTabControlCategories.ResumeLayout(false);
            this.superTabControlPanelSuppress.ResumeLayout(false);
            this.superTabControlPanelSelectOnly.ResumeLayout(false);
            this.grpSelectOnlyCategories.ResumeLayout(false);
            this.superTabControlPanelIfEmpty.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private DevComponents.DotNetBar.Controls.GroupPanel GroupPanelCleanseType;
        private DevComponents.DotNetBar.LabelX lblJobType;
        /// <summary>
        /// Job type selector, read and written by index in ObjectToDisplay and DisplayToObject.
        /// </summary>
        private DevComponents.DotNetBar.Controls.ComboBoxEx cmbJobType;
        private DevComponents.Editors.ComboItem comboItemJobType1;
        private DevComponents.Editors.ComboItem comboItemJobType2;
        private DevComponents.DotNetBar.LabelX lblHeading;
        private DevComponents.DotNetBar.Controls.ComboBoxEx cmbConvertSelect;
        private DevComponents.Editors.ComboItem comboItemConvert3;
        private DevComponents.Editors.ComboItem comboItemConvert4;
        private DevComponents.Editors.ComboItem comboItemConvert2;
        private DevComponents.Editors.ComboItem comboItemConvert5;
        private DevComponents.DotNetBar.LabelX lblConvertSelect;
        /// <summary>
        /// The order list. Each entry is a ListBoxItem whose Text is a dataset's display name and
        /// whose Tag is the category object copied from the checkbox.
        /// </summary>
        private DevComponents.DotNetBar.ListBoxAdv listPanelItems;
        private DevComponents.DotNetBar.LabelX lblOrderInfo;
        private DevComponents.DotNetBar.LabelX lblCategoriesInfo;
        private DevComponents.DotNetBar.ButtonX btnTop;
        private DevComponents.DotNetBar.ButtonX btnUp;
        private DevComponents.DotNetBar.ButtonX btnBottom;
        private DevComponents.DotNetBar.ButtonX btnDown;
        private DevComponents.Editors.ComboItem comboItemConvert1;
        /// <summary>
        /// Master box that ticks or unticks all three groups through their own "select all" boxes.
        /// </summary>
        private DevComponents.DotNetBar.Controls.CheckBoxX chkSelectAll;
        /// <summary>
        /// Shared label for the hierarchy message and the message shown before a service switch. It
        /// sits over the move buttons.
        /// </summary>
        private DevComponents.DotNetBar.LabelX lbCreateAggregationSucessTimeout;
        /// <summary>
        /// Saved as Healthcheck. While it is ticked, the job type combo is disabled.
        /// </summary>
        private DevComponents.DotNetBar.Controls.CheckBoxX chkConvertSelected;
        /// <summary>
        /// Saved as HitsOnly for Flag jobs only, and shown only for one job type.
        /// </summary>
        private DevComponents.DotNetBar.Controls.CheckBoxX chkCreateCombinedSummaryFile;
        private DevComponents.DotNetBar.SuperTabControl superTabControlCategories;
        private DevComponents.DotNetBar.SuperTabControlPanel superTabControlPanelIfEmpty;
        /// <summary>
        /// If-empty group. The DataSets setter fills it with rows whose Tag is
        /// DatasetCategorySuppress.
        /// </summary>
        private DevComponents.DotNetBar.Controls.GroupPanel grpSelectOnlyIfEmpty;
        private DevComponents.DotNetBar.SuperTabItem superTabItemIfEmpty;
        private DevComponents.DotNetBar.SuperTabControlPanel superTabControlPanelSelectOnly;
        /// <summary>
        /// Select-only group. It also receives DatasetCategorySuppress rows, so its entries share a
        /// block with the if-empty ones.
        /// </summary>
        private DevComponents.DotNetBar.Controls.GroupPanel grpSelectOnlyCategories;
        /// <summary>
        /// Placeholder boxes added by the designer. The constructor removes them from the group
        /// before any real rows exist.
        /// </summary>
        private DevComponents.DotNetBar.Controls.CheckBoxX chkSelectOnlyOption1;
        private DevComponents.DotNetBar.Controls.CheckBoxX chkSelectOnlyOption2;
        private DevComponents.DotNetBar.Controls.CheckBoxX chkSelectOnlyOption3;
        private DevComponents.DotNetBar.Controls.CheckBoxX chkSelectOnlyOption4;
        private DevComponents.DotNetBar.Controls.CheckBoxX chkSelectOnlyOption5;
        private DevComponents.DotNetBar.SuperTabItem superTabItemSelectOnly;
        private DevComponents.DotNetBar.SuperTabControlPanel superTabControlPanelSuppress;
        /// <summary>
        /// Suppress group. Its rows carry new-address or new-occupier Tags, which form separate
        /// blocks in the order list.
        /// </summary>
        private DevComponents.DotNetBar.Controls.GroupPanel grpSuppressCategories;
        private DevComponents.DotNetBar.SuperTabItem superTabItemSuppress;
    }
}
