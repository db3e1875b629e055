using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using System.Windows.Forms;

namespace SydaVan.SwiftBase.Winforms.FileFormatWizard
{
    partial class ucMappings
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucMappings));
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new string[] {
            "fred smith",
            "",
            ""}, -1);
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new string[] {
            "Jack Mills Grey Jones",
            "",
            ""}, -1);
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new string[] {
            "Jimmy the B",
            "",
            ""}, -1);
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(new string[] {
            "55 grove road",
            "",
            ""}, -1);
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem(new string[] {
            "swindon piccadilly",
            "",
            ""}, -1);
            System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem(new string[] {
            "airport park services",
            "",
            ""}, -1);
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem(new string[] {
            "burgess hill",
            "",
            ""}, -1);
            System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem(new string[] {
            "cranleigh st john",
            "",
            ""}, -1);
            System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem(new string[] {
            "st botolph without",
            "",
            ""}, -1);
            System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem(new string[] {
            "KX123456",
            "",
            ""}, -1);
            System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem(new string[] {
            "England",
            "",
            ""}, -1);
            System.Windows.Forms.ListViewItem listViewItem12 = new System.Windows.Forms.ListViewItem(new string[] {
            "82 George Street",
            "",
            ""}, -1);
            pnlToolbar = new GroupPanel();
            btnRemoveAll = new ButtonX();
            btnAutoMap = new ButtonX();
            cysalinNavigator = new CYSALINNavigator();
            btnRemoveSelected = new ButtonX();
            btnMapSelected = new ButtonX();
            lblHeader = new LabelX();
            toolbarSplitter = new ExpandableSplitter();
            pnlFields = new GroupPanel();
            spcMapping = new System.Windows.Forms.SplitContainer();
            pnlDataFile = new GroupPanel();
            lvDataFields = new ListViewEx();
            colDataField = new System.Windows.Forms.ColumnHeader();
            colSwiftEquivalent = new System.Windows.Forms.ColumnHeader();
            imageList1 = new System.Windows.Forms.ImageList(components);
            pnlSwiftFields = new GroupPanel();
            lvSwiftFields = new ListViewEx();
            colSwiftField = new System.Windows.Forms.ColumnHeader();
            colDataMapping = new System.Windows.Forms.ColumnHeader();
            pnlToolbar.SuspendLayout();
            pnlFields.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(spcMapping)).BeginInit();
            spcMapping.Panel1.SuspendLayout();
            spcMapping.Panel2.SuspendLayout();
            spcMapping.SuspendLayout();
            pnlDataFile.SuspendLayout();
            pnlSwiftFields.SuspendLayout();
            SuspendLayout();
            // 
            // pnlToolbar
            // 
            pnlToolbar.CanvasColor = System.Drawing.SystemColors.Control;
            pnlToolbar.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            pnlToolbar.Controls.Add(btnRemoveAll);
            pnlToolbar.Controls.Add(btnAutoMap);
            pnlToolbar.Controls.Add(cysalinNavigator);
            pnlToolbar.Controls.Add(btnRemoveSelected);
            pnlToolbar.Controls.Add(btnMapSelected);
            pnlToolbar.Controls.Add(lblHeader);
            pnlToolbar.DisabledBackColor = System.Drawing.Color.Empty;
            pnlToolbar.Dock = System.Windows.Forms.DockStyle.Top;
            pnlToolbar.Location = new System.Drawing.Point(0, 0);
            pnlToolbar.Name = "sgPanToolbar";
            pnlToolbar.Size = new System.Drawing.Size(550, 119);
            // 
            // 
            // 
            pnlToolbar.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            pnlToolbar.Style.BackColorGradientAngle = 90;
            pnlToolbar.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            pnlToolbar.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            pnlToolbar.Style.BorderBottomWidth = 1;
            pnlToolbar.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            pnlToolbar.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            pnlToolbar.Style.BorderLeftWidth = 1;
            pnlToolbar.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            pnlToolbar.Style.BorderRightWidth = 1;
            pnlToolbar.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            pnlToolbar.Style.BorderTopWidth = 1;
            pnlToolbar.Style.CornerDiameter = 4;
            pnlToolbar.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            pnlToolbar.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            pnlToolbar.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            pnlToolbar.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            // 
            // 
            // 
            pnlToolbar.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            pnlToolbar.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            pnlToolbar.TabIndex = 1;
            pnlToolbar.Text = "Data";
            // 
            // btnRemoveAll
            // 
            btnRemoveAll.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            btnRemoveAll.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            btnRemoveAll.Image = global::SydaVan.SwiftBase.Winforms.Properties.Resources.deleteFormat32;
            btnRemoveAll.ImageFixedSize = new System.Drawing.Size(36, 36);
            btnRemoveAll.Location = new System.Drawing.Point(87, 55);
            btnRemoveAll.Name = "ucsAffixRemoveMapping";
            btnRemoveAll.Size = new System.Drawing.Size(36, 36);
            btnRemoveAll.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            btnRemoveAll.TabIndex = 5;
            btnRemoveAll.Tooltip = "Remove the Affix Mapping";
            btnRemoveAll.Click += new System.EventHandler(btnRemoveAll_Click);
            // 
            // btnAutoMap
            // 
            btnAutoMap.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            btnAutoMap.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            btnAutoMap.Image = global::SydaVan.SwiftBase.Winforms.Properties.Resources.deleteFormat322;
            btnAutoMap.ImageFixedSize = new System.Drawing.Size(36, 36);
            btnAutoMap.Location = new System.Drawing.Point(129, 55);
            btnAutoMap.Name = "ucsCompanyAliasRemoveMapping";
            btnAutoMap.Size = new System.Drawing.Size(36, 36);
            btnAutoMap.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            btnAutoMap.TabIndex = 4;
            btnAutoMap.Tooltip = "Remove the Company Alias Mapping";
            btnAutoMap.Click += new System.EventHandler(btnAutoMap_Click);
            // 
            // cysalinNavigator
            // 
            cysalinNavigator.BackColor = System.Drawing.Color.Transparent;
            cysalinNavigator.Location = new System.Drawing.Point(166, 51);
            cysalinNavigator.Name = "ucsCYSALINNavigator1";
            cysalinNavigator.Size = new System.Drawing.Size(375, 44);
            cysalinNavigator.TabIndex = 3;
            cysalinNavigator.Navigated += new NavigatedEventHandler(cysalinNavigator_CYSALINFieldNavigated);
            // 
            // btnRemoveSelected
            // 
            btnRemoveSelected.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            btnRemoveSelected.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            btnRemoveSelected.Image = global::SydaVan.SwiftBase.Winforms.Properties.Resources.deleteFormat;
            btnRemoveSelected.ImageFixedSize = new System.Drawing.Size(36, 36);
            btnRemoveSelected.Location = new System.Drawing.Point(45, 55);
            btnRemoveSelected.Name = "ucsWeightRemoveMapping";
            btnRemoveSelected.Size = new System.Drawing.Size(36, 36);
            btnRemoveSelected.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            btnRemoveSelected.TabIndex = 2;
            btnRemoveSelected.Tooltip = "Remove the Weight Mapping";
            btnRemoveSelected.Click += new System.EventHandler(btnRemoveSelected_Click);
            // 
            // btnMapSelected
            // 
            btnMapSelected.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            btnMapSelected.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            btnMapSelected.Image = global::SydaVan.SwiftBase.Winforms.Properties.Resources.deleteFormat3;
            btnMapSelected.ImageFixedSize = new System.Drawing.Size(36, 36);
            btnMapSelected.Location = new System.Drawing.Point(3, 55);
            btnMapSelected.Name = "ucsDPSRemoveMapping";
            btnMapSelected.Size = new System.Drawing.Size(36, 36);
            btnMapSelected.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            btnMapSelected.TabIndex = 1;
            btnMapSelected.Text = "r";
            btnMapSelected.Tooltip = "Remove the DPS Mapping";
            btnMapSelected.Click += new System.EventHandler(btnMapSelected_Click);
            // 
            // lblHeader
            // 
            lblHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            // 
            // 
            // 
            lblHeader.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            lblHeader.Dock = System.Windows.Forms.DockStyle.Top;
            lblHeader.Location = new System.Drawing.Point(0, 0);
            lblHeader.Name = "lblHeader";
            lblHeader.Size = new System.Drawing.Size(544, 44);
            lblHeader.TabIndex = 0;
            lblHeader.Text = "Map Fields Between Your Data File And Swift";
            lblHeader.TextAlignment = System.Drawing.StringAlignment.Center;
            lblHeader.WordWrap = true;
            // 
            // toolbarSplitter
            // 
            toolbarSplitter.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(147)))), ((int)(((byte)(207)))));
            toolbarSplitter.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            toolbarSplitter.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            toolbarSplitter.Dock = System.Windows.Forms.DockStyle.Top;
            toolbarSplitter.Expandable = false;
            toolbarSplitter.ExpandFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(147)))), ((int)(((byte)(207)))));
            toolbarSplitter.ExpandFillColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            toolbarSplitter.ExpandLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            toolbarSplitter.ExpandLineColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            toolbarSplitter.GripDarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            toolbarSplitter.GripDarkColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            toolbarSplitter.GripLightColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            toolbarSplitter.GripLightColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            toolbarSplitter.HotBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(151)))), ((int)(((byte)(61)))));
            toolbarSplitter.HotBackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(184)))), ((int)(((byte)(94)))));
            toolbarSplitter.HotBackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBackground2;
            toolbarSplitter.HotBackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBackground;
            toolbarSplitter.HotExpandFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(147)))), ((int)(((byte)(207)))));
            toolbarSplitter.HotExpandFillColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            toolbarSplitter.HotExpandLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            toolbarSplitter.HotExpandLineColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            toolbarSplitter.HotGripDarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(147)))), ((int)(((byte)(207)))));
            toolbarSplitter.HotGripDarkColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            toolbarSplitter.HotGripLightColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            toolbarSplitter.HotGripLightColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            toolbarSplitter.Location = new System.Drawing.Point(0, 119);
            toolbarSplitter.Name = "sgpExpandableSplitter1";
            toolbarSplitter.Size = new System.Drawing.Size(550, 6);
            toolbarSplitter.Style = DevComponents.DotNetBar.eSplitterStyle.Office2007;
            toolbarSplitter.TabIndex = 2;
            toolbarSplitter.TabStop = false;
            toolbarSplitter.Visible = false;
            // 
            // pnlFields
            // 
            pnlFields.CanvasColor = System.Drawing.SystemColors.Control;
            pnlFields.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            pnlFields.Controls.Add(spcMapping);
            pnlFields.DisabledBackColor = System.Drawing.Color.Empty;
            pnlFields.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlFields.Location = new System.Drawing.Point(0, 125);
            pnlFields.Name = "gbpFields";
            pnlFields.Size = new System.Drawing.Size(550, 194);
            // 
            // 
            // 
            pnlFields.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            pnlFields.Style.BackColorGradientAngle = 90;
            pnlFields.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            pnlFields.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            pnlFields.Style.BorderBottomWidth = 1;
            pnlFields.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            pnlFields.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            pnlFields.Style.BorderLeftWidth = 1;
            pnlFields.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            pnlFields.Style.BorderRightWidth = 1;
            pnlFields.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            pnlFields.Style.BorderTopWidth = 1;
            pnlFields.Style.CornerDiameter = 4;
            pnlFields.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            pnlFields.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            pnlFields.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            pnlFields.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            // 
            // 
            // 
            pnlFields.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            pnlFields.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            pnlFields.TabIndex = 3;
            // 
            // spcMapping
            // 
            spcMapping.Dock = System.Windows.Forms.DockStyle.Fill;
            spcMapping.Location = new System.Drawing.Point(0, 0);
            spcMapping.Name = "spcMapping";
            // 
            // spcMapping.Panel1
            // 
            spcMapping.Panel1.Controls.Add(pnlDataFile);
            // 
            // spcMapping.Panel2
            // 
            spcMapping.Panel2.Controls.Add(pnlSwiftFields);
            spcMapping.Size = new System.Drawing.Size(544, 188);
            spcMapping.SplitterDistance = 283;
            spcMapping.TabIndex = 5;
            // 
            // pnlDataFile
            // 
            pnlDataFile.CanvasColor = System.Drawing.SystemColors.Control;
            pnlDataFile.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            pnlDataFile.Controls.Add(lvDataFields);
            pnlDataFile.DisabledBackColor = System.Drawing.Color.Empty;
            pnlDataFile.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlDataFile.Location = new System.Drawing.Point(0, 0);
            pnlDataFile.Name = "spnDataFile";
            pnlDataFile.Size = new System.Drawing.Size(283, 188);
            // 
            // 
            // 
            pnlDataFile.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            pnlDataFile.Style.BackColorGradientAngle = 90;
            pnlDataFile.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            pnlDataFile.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            pnlDataFile.Style.BorderBottomWidth = 1;
            pnlDataFile.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            pnlDataFile.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            pnlDataFile.Style.BorderLeftWidth = 1;
            pnlDataFile.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            pnlDataFile.Style.BorderRightWidth = 1;
            pnlDataFile.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            pnlDataFile.Style.BorderTopWidth = 1;
            pnlDataFile.Style.CornerDiameter = 4;
            pnlDataFile.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            pnlDataFile.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            pnlDataFile.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            pnlDataFile.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            // 
            // 
            // 
            pnlDataFile.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            pnlDataFile.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            pnlDataFile.TabIndex = 4;
            pnlDataFile.Text = "Your Source File Fields";
            // 
            // lvDataFields
            // 
            lvDataFields.AllowDrop = true;
            // 
            // 
            // 
            lvDataFields.Border.Class = "";
            lvDataFields.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            lvDataFields.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            colDataField,
            colSwiftEquivalent});
            lvDataFields.DisabledBackColor = System.Drawing.Color.Empty;
            lvDataFields.Dock = System.Windows.Forms.DockStyle.Fill;
            lvDataFields.FullRowSelect = true;
            lvDataFields.HideSelection = false;
            lvDataFields.Location = new System.Drawing.Point(0, 0);
            lvDataFields.MultiSelect = false;
            lvDataFields.Name = "ucATDataFields";
            lvDataFields.Size = new System.Drawing.Size(277, 167);
            lvDataFields.SmallImageList = imageList1;
            lvDataFields.TabIndex = 0;
            lvDataFields.UseCompatibleStateImageBehavior = false;
            lvDataFields.View = System.Windows.Forms.View.Details;
            lvDataFields.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(lvDataFields_ItemDrag);
            lvDataFields.DragDrop += new System.Windows.Forms.DragEventHandler(lvDataFields_DragDrop);
            lvDataFields.DragEnter += new System.Windows.Forms.DragEventHandler(lvDataFields_DragEnter);
            // 
            // colDataField
            // 
            colDataField.Text = "You Data File Column";
            colDataField.Width = 113;
            // 
            // colSwiftEquivalent
            // 
            colSwiftEquivalent.Text = "Swift Equivalent";
            colSwiftEquivalent.Width = 164;
            // 
            // imageList1
            // 
            imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            imageList1.TransparentColor = System.Drawing.Color.Transparent;
            imageList1.Images.SetKeyName(0, "bullet_blue.png");
            imageList1.Images.SetKeyName(1, "bullet_key.png");
            // 
            // pnlSwiftFields
            // 
            pnlSwiftFields.BackColor = System.Drawing.Color.Transparent;
            pnlSwiftFields.CanvasColor = System.Drawing.SystemColors.Control;
            pnlSwiftFields.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            pnlSwiftFields.Controls.Add(lvSwiftFields);
            pnlSwiftFields.DisabledBackColor = System.Drawing.Color.Empty;
            pnlSwiftFields.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlSwiftFields.Location = new System.Drawing.Point(0, 0);
            pnlSwiftFields.Name = "spnSwift";
            pnlSwiftFields.Size = new System.Drawing.Size(257, 188);
            // 
            // 
            // 
            pnlSwiftFields.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            pnlSwiftFields.Style.BackColorGradientAngle = 90;
            pnlSwiftFields.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            pnlSwiftFields.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            pnlSwiftFields.Style.BorderBottomWidth = 1;
            pnlSwiftFields.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            pnlSwiftFields.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            pnlSwiftFields.Style.BorderLeftWidth = 1;
            pnlSwiftFields.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            pnlSwiftFields.Style.BorderRightWidth = 1;
            pnlSwiftFields.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            pnlSwiftFields.Style.BorderTopWidth = 1;
            pnlSwiftFields.Style.CornerDiameter = 4;
            pnlSwiftFields.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            pnlSwiftFields.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            pnlSwiftFields.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            pnlSwiftFields.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            // 
            // 
            // 
            pnlSwiftFields.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            pnlSwiftFields.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            pnlSwiftFields.TabIndex = 4;
            pnlSwiftFields.Text = "Identified Fields";
            // 
            // lvSwiftFields
            // 
            lvSwiftFields.AllowDrop = true;
            // 
            // 
            // 
            lvSwiftFields.Border.Class = "";
            lvSwiftFields.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            lvSwiftFields.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            colSwiftField,
            colDataMapping});
            lvSwiftFields.DisabledBackColor = System.Drawing.Color.Empty;
            lvSwiftFields.Dock = System.Windows.Forms.DockStyle.Fill;
            lvSwiftFields.FullRowSelect = true;
            lvSwiftFields.HideSelection = false;
            lvSwiftFields.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3,
            listViewItem4,
            listViewItem5,
            listViewItem6,
            listViewItem7,
            listViewItem8,
            listViewItem9,
            listViewItem10,
            listViewItem11,
            listViewItem12});
            lvSwiftFields.Location = new System.Drawing.Point(0, 0);
            lvSwiftFields.MultiSelect = false;
            lvSwiftFields.Name = "ucATAssignedFields";
            lvSwiftFields.Size = new System.Drawing.Size(251, 167);
            lvSwiftFields.SmallImageList = imageList1;
            lvSwiftFields.TabIndex = 0;
            lvSwiftFields.UseCompatibleStateImageBehavior = false;
            lvSwiftFields.View = System.Windows.Forms.View.Details;
            lvSwiftFields.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(lvSwiftFields_ItemDrag);
            lvSwiftFields.DragDrop += new System.Windows.Forms.DragEventHandler(lvSwiftFields_DragDrop);
            lvSwiftFields.DragEnter += new System.Windows.Forms.DragEventHandler(lvSwiftFields_DragEnter);
            // 
            // colSwiftField
            // 
            colSwiftField.Text = "Field In Swift";
            colSwiftField.Width = 117;
            // 
            // colDataMapping
            // 
            colDataMapping.Text = "Data Mapping";
            colDataMapping.Width = 110;
            // 
            // ucMappings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(pnlFields);
            this.Controls.Add(toolbarSplitter);
            this.Controls.Add(pnlToolbar);
            this.Name = "ucpControl";
            this.Size = new System.Drawing.Size(550, 319);
            pnlToolbar.ResumeLayout(false);
            pnlFields.ResumeLayout(false);
            spcMapping.Panel1.ResumeLayout(false);
            spcMapping.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(spcMapping)).EndInit();
            spcMapping.ResumeLayout(false);
            pnlDataFile.ResumeLayout(false);
            pnlSwiftFields.ResumeLayout(false);
            ResumeLayout(false);

        }

        #endregion

        private GroupPanel pnlToolbar;
        private CYSALINNavigator cysalinNavigator;
        private ButtonX btnRemoveSelected;
        private ButtonX btnMapSelected;
        private LabelX lblHeader;
        private ExpandableSplitter toolbarSplitter;
        private GroupPanel pnlFields;
        private System.Windows.Forms.SplitContainer spcMapping;
        private GroupPanel pnlDataFile;
        private ListViewEx lvDataFields;
        private System.Windows.Forms.ColumnHeader colDataField;
        private System.Windows.Forms.ColumnHeader colSwiftEquivalent;
        private GroupPanel pnlSwiftFields;
        private ListViewEx lvSwiftFields;
        private System.Windows.Forms.ColumnHeader colSwiftField;
        private System.Windows.Forms.ColumnHeader colDataMapping;
        private System.Windows.Forms.ImageList imageList1;
        private ButtonX btnAutoMap;
        private ButtonX btnRemoveAll;
    }
}
