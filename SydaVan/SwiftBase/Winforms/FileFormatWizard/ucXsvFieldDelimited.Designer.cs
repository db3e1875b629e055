namespace SydaVan.SwiftBase.Winforms.FileFormatWizard
{
    public partial class ucXsvFieldDelimited
    {
        private System.ComponentModel.IContainer components = null;
        private DevComponents.DotNetBar.Controls.GroupPanel gpOptions;
        private DevComponents.DotNetBar.Controls.TextBoxX txtPreambleRows;
        private DevComponents.DotNetBar.LabelX lblPreambleRows;
        private DevComponents.DotNetBar.Controls.TextBoxX txtOtherDeliimiter;
        private DevComponents.DotNetBar.Controls.CheckBoxX rbOtherDelimiter;
        private DevComponents.DotNetBar.Controls.CheckBoxX radTabDelimiter;
        private DevComponents.DotNetBar.Controls.CheckBoxX radPipeDelimiter;
        private DevComponents.DotNetBar.Controls.CheckBoxX radCommaDelimited;
        private DevComponents.DotNetBar.LabelX lblHeading;
        private DevComponents.DotNetBar.ExpandableSplitter splitterOptions;
        private DevComponents.DotNetBar.Controls.DataGridViewX dgFileStructure;
        private DevComponents.DotNetBar.ButtonX btnScanBackwardsForDelims;
        private DevComponents.DotNetBar.ButtonX btnScanForDelims;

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

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.gpOptions = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.btnScanBackwardsForDelims = new DevComponents.DotNetBar.ButtonX();
            this.btnScanForDelims = new DevComponents.DotNetBar.ButtonX();
            this.txtPreambleRows = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.lblPreambleRows = new DevComponents.DotNetBar.LabelX();
            this.txtOtherDeliimiter = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.rbOtherDelimiter = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.radTabDelimiter = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.radPipeDelimiter = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.radCommaDelimited = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.lblHeading = new DevComponents.DotNetBar.LabelX();
            this.splitterOptions = new DevComponents.DotNetBar.ExpandableSplitter();
            this.dgFileStructure = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.gpOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgFileStructure)).BeginInit();
            this.SuspendLayout();
            // 
            // gpOptions
            // 
            this.gpOptions.CanvasColor = System.Drawing.SystemColors.Control;
            this.gpOptions.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.gpOptions.Controls.Add(this.btnScanBackwardsForDelims);
            this.gpOptions.Controls.Add(this.btnScanForDelims);
            this.gpOptions.Controls.Add(this.txtPreambleRows);
            this.gpOptions.Controls.Add(this.lblPreambleRows);
            this.gpOptions.Controls.Add(this.txtOtherDeliimiter);
            this.gpOptions.Controls.Add(this.rbOtherDelimiter);
            this.gpOptions.Controls.Add(this.radTabDelimiter);
            this.gpOptions.Controls.Add(this.radPipeDelimiter);
            this.gpOptions.Controls.Add(this.radCommaDelimited);
            this.gpOptions.Controls.Add(this.lblHeading);
            this.gpOptions.DisabledBackColor = System.Drawing.Color.Empty;
            this.gpOptions.Dock = System.Windows.Forms.DockStyle.Top;
            this.gpOptions.Location = new System.Drawing.Point(0, 0);
            this.gpOptions.Name = "gpOptions";
            this.gpOptions.Size = new System.Drawing.Size(500, 121);
            this.gpOptions.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.gpOptions.Style.BackColorGradientAngle = 90;
            this.gpOptions.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.gpOptions.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.gpOptions.Style.BorderBottomWidth = 1;
            this.gpOptions.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.gpOptions.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.gpOptions.Style.BorderLeftWidth = 1;
            this.gpOptions.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.gpOptions.Style.BorderRightWidth = 1;
            this.gpOptions.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.gpOptions.Style.BorderTopWidth = 1;
            this.gpOptions.Style.CornerDiameter = 4;
            this.gpOptions.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.gpOptions.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.gpOptions.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.gpOptions.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.gpOptions.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.gpOptions.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.gpOptions.TabIndex = 4;
            this.gpOptions.Text = "";
            // 
            // btnScanBackwardsForDelims
            // 
            this.btnScanBackwardsForDelims.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnScanBackwardsForDelims.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnScanBackwardsForDelims.Location = new System.Drawing.Point(462, 67);
            this.btnScanBackwardsForDelims.Name = "btnScanBackwardsForDelims";
            this.btnScanBackwardsForDelims.Size = new System.Drawing.Size(26, 23);
            this.btnScanBackwardsForDelims.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnScanBackwardsForDelims.TabIndex = 25;
            this.btnScanBackwardsForDelims.Text = "";
            this.btnScanBackwardsForDelims.Tooltip = "";
            this.btnScanBackwardsForDelims.Click += new System.EventHandler(this.btnScanBackwardsForDelims_Click);
            // 
            // btnScanForDelims
            // 
            this.btnScanForDelims.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnScanForDelims.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnScanForDelims.Location = new System.Drawing.Point(430, 67);
            this.btnScanForDelims.Name = "btnScanForDelims";
            this.btnScanForDelims.Size = new System.Drawing.Size(26, 23);
            this.btnScanForDelims.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnScanForDelims.TabIndex = 24;
            this.btnScanForDelims.Text = "";
            this.btnScanForDelims.Tooltip = "";
            this.btnScanForDelims.Click += new System.EventHandler(this.btnScanForDelims_Click);
            // 
            // txtPreambleRows
            // 
            this.txtPreambleRows.Border.Class = "";
            this.txtPreambleRows.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtPreambleRows.Location = new System.Drawing.Point(109, 67);
            this.txtPreambleRows.MaxLength = 1;
            this.txtPreambleRows.Name = "txtPreambleRows";
            this.txtPreambleRows.Size = new System.Drawing.Size(40, 20);
            this.txtPreambleRows.TabIndex = 23;
            this.txtPreambleRows.TextChanged += new System.EventHandler(this.txtPreambleRows_ValueChanged);
            // 
            // lblPreambleRows
            // 
            this.lblPreambleRows.BackColor = System.Drawing.Color.Transparent;
            this.lblPreambleRows.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblPreambleRows.Location = new System.Drawing.Point(42, 67);
            this.lblPreambleRows.Name = "lblPreambleRows";
            this.lblPreambleRows.Size = new System.Drawing.Size(52, 23);
            this.lblPreambleRows.TabIndex = 22;
            this.lblPreambleRows.Text = "";
            // 
            // txtOtherDeliimiter
            // 
            this.txtOtherDeliimiter.Border.Class = "";
            this.txtOtherDeliimiter.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtOtherDeliimiter.Location = new System.Drawing.Point(442, 35);
            this.txtOtherDeliimiter.MaxLength = 1;
            this.txtOtherDeliimiter.Name = "txtOtherDeliimiter";
            this.txtOtherDeliimiter.Size = new System.Drawing.Size(48, 20);
            this.txtOtherDeliimiter.TabIndex = 21;
            this.txtOtherDeliimiter.Leave += new System.EventHandler(this.txtOtherDeliimiter_TextChanged);
            this.txtOtherDeliimiter.TextChanged += new System.EventHandler(this.txtOtherDeliimiter_TextChanged);
            // 
            // rbOtherDelimiter
            // 
            this.rbOtherDelimiter.BackColor = System.Drawing.Color.Transparent;
            this.rbOtherDelimiter.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.rbOtherDelimiter.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.rbOtherDelimiter.Location = new System.Drawing.Point(370, 35);
            this.rbOtherDelimiter.Name = "rbOtherDelimiter";
            this.rbOtherDelimiter.Size = new System.Drawing.Size(62, 23);
            this.rbOtherDelimiter.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.rbOtherDelimiter.TabIndex = 20;
            this.rbOtherDelimiter.Text = "";
            this.rbOtherDelimiter.CheckedChanged += new System.EventHandler(this.rbOtherDelimiter_CheckedChanged);
            // 
            // radTabDelimiter
            // 
            this.radTabDelimiter.BackColor = System.Drawing.Color.Transparent;
            this.radTabDelimiter.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.radTabDelimiter.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.radTabDelimiter.Location = new System.Drawing.Point(260, 38);
            this.radTabDelimiter.Name = "radTabDelimiter";
            this.radTabDelimiter.Size = new System.Drawing.Size(54, 23);
            this.radTabDelimiter.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.radTabDelimiter.TabIndex = 18;
            this.radTabDelimiter.Text = "";
            this.radTabDelimiter.CheckedChanged += new System.EventHandler(this.radTabDelimiter_CheckedChanged);
            // 
            // radPipeDelimiter
            // 
            this.radPipeDelimiter.BackColor = System.Drawing.Color.Transparent;
            this.radPipeDelimiter.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.radPipeDelimiter.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.radPipeDelimiter.Location = new System.Drawing.Point(150, 38);
            this.radPipeDelimiter.Name = "radPipeDelimiter";
            this.radPipeDelimiter.Size = new System.Drawing.Size(54, 23);
            this.radPipeDelimiter.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.radPipeDelimiter.TabIndex = 17;
            this.radPipeDelimiter.Text = "";
            this.radPipeDelimiter.CheckedChanged += new System.EventHandler(this.radPipeDelimiter_CheckedChanged);
            // 
            // radCommaDelimited
            // 
            this.radCommaDelimited.BackColor = System.Drawing.Color.Transparent;
            this.radCommaDelimited.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.radCommaDelimited.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.radCommaDelimited.Location = new System.Drawing.Point(21, 38);
            this.radCommaDelimited.Name = "radCommaDelimited";
            this.radCommaDelimited.Size = new System.Drawing.Size(73, 23);
            this.radCommaDelimited.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.radCommaDelimited.TabIndex = 16;
            this.radCommaDelimited.Text = "";
            this.radCommaDelimited.CheckedChanged += new System.EventHandler(this.radCommaDelimited_CheckedChanged);
            // 
            // lblHeading
            // 
            this.lblHeading.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.lblHeading.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblHeading.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblHeading.Location = new System.Drawing.Point(0, 0);
            this.lblHeading.Name = "lblHeading";
            this.lblHeading.Size = new System.Drawing.Size(494, 23);
            this.lblHeading.TabIndex = 4;
            this.lblHeading.Text = "";
            this.lblHeading.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // splitterOptions
            // 
            this.splitterOptions.BackColor2 = System.Drawing.Color.FromArgb(101, 147, 207);
            this.splitterOptions.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.splitterOptions.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.splitterOptions.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitterOptions.Expandable = false;
            this.splitterOptions.ExpandFillColor = System.Drawing.Color.FromArgb(101, 147, 207);
            this.splitterOptions.ExpandFillColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.splitterOptions.ExpandLineColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.splitterOptions.ExpandLineColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.splitterOptions.GripDarkColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.splitterOptions.GripDarkColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.splitterOptions.GripLightColor = System.Drawing.Color.FromArgb(227, 239, 255);
            this.splitterOptions.GripLightColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.splitterOptions.HotBackColor = System.Drawing.Color.FromArgb(252, 151, 61);
            this.splitterOptions.HotBackColor2 = System.Drawing.Color.FromArgb(255, 184, 94);
            this.splitterOptions.HotBackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBackground2;
            this.splitterOptions.HotBackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBackground;
            this.splitterOptions.HotExpandFillColor = System.Drawing.Color.FromArgb(101, 147, 207);
            this.splitterOptions.HotExpandFillColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.splitterOptions.HotExpandLineColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.splitterOptions.HotExpandLineColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.splitterOptions.HotGripDarkColor = System.Drawing.Color.FromArgb(101, 147, 207);
            this.splitterOptions.HotGripDarkColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.splitterOptions.HotGripLightColor = System.Drawing.Color.FromArgb(227, 239, 255);
            this.splitterOptions.HotGripLightColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.splitterOptions.Location = new System.Drawing.Point(0, 121);
            this.splitterOptions.Name = "splitterOptions";
            this.splitterOptions.Size = new System.Drawing.Size(500, 6);
            this.splitterOptions.Style = DevComponents.DotNetBar.eSplitterStyle.Office2007;
            this.splitterOptions.TabIndex = 5;
            this.splitterOptions.TabStop = false;
            this.splitterOptions.Visible = false;
            // 
            // dgFileStructure
            // 
            this.dgFileStructure.AllowUserToAddRows = false;
            this.dgFileStructure.AllowUserToDeleteRows = false;
            this.dgFileStructure.AllowUserToOrderColumns = true;
            this.dgFileStructure.AllowUserToResizeRows = false;
            this.dgFileStructure.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgFileStructure.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgFileStructure.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgFileStructure.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgFileStructure.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgFileStructure.EnableHeadersVisualStyles = false;
            this.dgFileStructure.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
            this.dgFileStructure.Location = new System.Drawing.Point(0, 127);
            this.dgFileStructure.Name = "dgFileStructure";
            this.dgFileStructure.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgFileStructure.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgFileStructure.Size = new System.Drawing.Size(500, 192);
            this.dgFileStructure.TabIndex = 6;
            this.dgFileStructure.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dgFileStructure_CellPainting);
            // 
            // ucXsvFieldDelimited
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dgFileStructure);
            this.Controls.Add(this.splitterOptions);
            this.Controls.Add(this.gpOptions);
            this.Name = "ucXsvFieldDelimited";
            this.Size = new System.Drawing.Size(500, 319);
            this.Load += new System.EventHandler(this.ucXsvFieldDelimited_Load);
            this.gpOptions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgFileStructure)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
