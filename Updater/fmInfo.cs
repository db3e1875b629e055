/*
 * Builds a read-only dialog describing one update from a DataGridViewRow handed to the
 * constructor. The constructor stores the row, clears the text box, then appends header facts,
 * optional impact lines, enhancements and known issues in that order, each section reading the
 * shared row field. Optional sections appear only when the row's grid has a column with the
 * matching name. The Done button closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

using SydaVan.SwiftCleanse.Helpers;
using SydaVan.SwiftCleanse.Properties;

namespace SydaVan.SwiftCleanse.Updates
{
    public class fmInfo : Office2007Form
    {
        /// <summary>
        /// Row shared by every Show method; it stays null under the parameterless constructor, so
        /// those methods are only called after the row constructor assigns it.
        /// </summary>
        private DataGridViewRow drv = null;

        private IContainer components = null;

        private RichTextBoxEx richTextBoxEx2;

        private ButtonX buttonX1;

        public fmInfo()
        {
            this.InitializeComponent();
        }

        public fmInfo(DataGridViewRow updateInfo)
        {
            InitializeComponent();

            drv = updateInfo;

            // InitializeComponent loads designer Rtf into the box, so it is cleared before any
            // update text is appended.
            richTextBoxEx2.ClearAllText();

            ShowInfo();

            ShowChanges();

            ShowKnown();

            buttonX1.EnsureButtonVisible();
        }

        private void ShowInfo()
        {
            // The window title and the Version line below both read the file name column.
            this.Text = Utils.NullStrToString(drv.Cells[FileNameColumn].Value);

            richTextBoxEx2.AppendText("Version: " + Utils.NullStrToString(drv.Cells[FileNameColumn].Value));
            richTextBoxEx2.AppendText("Date: " + Utils.NullStrToString(drv.Cells[DateColumn].Value));
            richTextBoxEx2.AppendText("Size: " + Utils.NullStrToString(drv.Cells[SizeColumn].Value));

            // show if no null
            if (drv.DataGridView.Columns.Contains(SystemImpactColumn) && Utils.NullStrToString(drv.Cells[SystemImpactColumn].Value).Trim() != "")
            {
                // System impact needs both the column and a non-blank value, while schema and user
                // impact print whenever their column exists, so a blank schema value still yields
                // "Schema Update Impact: " with nothing after it.
                richTextBoxEx2.AppendText("System Database Impact: " + Utils.NullStrToString(drv.Cells[SystemImpactColumn].Value));
            }
            if (drv.DataGridView.Columns.Contains(SchemaImpactColumn))
            {
                richTextBoxEx2.AppendText("Schema Update Impact: " + Utils.NullStrToString(drv.Cells[SchemaImpactColumn].Value));
            }
            if (drv.DataGridView.Columns.Contains(UserImpactColumn))
            {
                richTextBoxEx2.AppendText("User Database Impact: " + Utils.NullStrToString(drv.Cells[UserImpactColumn].Value));
            }
        }

        private void ShowChanges()
        {

            // Has an Enhancements/Updates section
            if (drv.DataGridView.Columns.Contains(EnhancementsColumn))
            {
                // enhancements are not null string
                if (Utils.NullStrToString(drv.Cells[EnhancementsColumn].Value).Trim() != "")
                {
                    // Entries are pipe-separated: "Faster scan|New UI" gives two check-marked
                    // lines, and "a||b" gives an empty middle entry printed as a bare mark.
                    string[] enhancements = Utils.NullStrToString(drv.Cells[EnhancementsColumn].Value).Split('|');
                    // else no enhancements
                    if (enhancements.Length > 0)
                    {
                        richTextBoxEx2.AppendText(Resources.newEnhancements);

                        // list the enhancements
                        foreach (string s in enhancements)
                        {
                            richTextBoxEx2.AppendText("✔ " + s);
                        }
                    }
                }
            }

        }

        private void ShowKnown()
        {

            // Has an Known Issues section
            if (drv.DataGridView.Columns.Contains(KnownIssuesColumn))
            {
                // known Issues are not null string
                if (Utils.NullStrToString(drv.Cells[KnownIssuesColumn].Value).Trim() != "")
                {
                    // Split returns at least one element, so a non-blank value with no pipe
                    // becomes a single arrow-marked issue.
                    string[] knownIssues = Utils.NullStrToString(drv.Cells[KnownIssuesColumn].Value).Split('|');
                    // else no known Issues
                    if (knownIssues.Length > 0)
                    {
                        richTextBoxEx2.AppendText(Resources.newKnownIssues);

                        // List the Issues
                        foreach (string s in knownIssues)
                        {
                            richTextBoxEx2.AppendText("➠ " + s);
                        }
                    }
                }
            }

            buttonX1.EnsureButtonVisible();
        }

        /// <summary>
        /// These names are matched against the grid's column names by Columns.Contains and Cells,
        /// so they must equal the names the grid was built with.
        /// </summary>
        private static readonly string DateColumn = UpdateInfo.Date;

        private static readonly string SizeColumn = UpdateInfo.Size;

        private static readonly string UserImpactColumn = Resources.impactUser;

        private static readonly string SystemImpactColumn = Resources.impactSystem;

        private static readonly string KnownIssuesColumn = Resources.changesKnown;

        private static readonly string SchemaImpactColumn = Resources.impactSchema;

        private static readonly string EnhancementsColumn = Resources.changesEnhancements;

        private static readonly string FileNameColumn = UpdateInfo.FileName;

        private void buttonX1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The null check covers a form whose designer created no components container.
        /// </summary>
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

        /// <summary>
        /// Lays out a fixed-size dialog centred on its parent, with a read-only, disabled text box
        /// docked to the top and the Done button beneath it.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(fmInfo));
            richTextBoxEx2 = new RichTextBoxEx();
            buttonX1 = new ButtonX();
            SuspendLayout();

            // 
            // richTextBoxEx2
            // 
            richTextBoxEx2.BackColor = Color.White;
            // 
            // 
            // 
            richTextBoxEx2.BackgroundStyle.BackColor = Color.White;
            richTextBoxEx2.BackgroundStyle.CornerType = eCornerType.Square;
            richTextBoxEx2.Dock = DockStyle.Top;
            richTextBoxEx2.Enabled = false;
            richTextBoxEx2.Location = new Point(0, 0);
            richTextBoxEx2.Margin = new Padding(6);
            richTextBoxEx2.Name = "richTextBoxEx2";
            richTextBoxEx2.ReadOnly = true;
            richTextBoxEx2.Rtf = resources.GetString("richTextBoxEx2.Rtf");
            richTextBoxEx2.Size = new Size(371, 343);
            richTextBoxEx2.TabIndex = 0;
            // 
            // buttonX1
            // 
            buttonX1.AccessibleRole = AccessibleRole.PushButton;
            buttonX1.ColorTable = eButtonColor.BlueWithBackground;
            buttonX1.Location = new Point(152, 348);
            buttonX1.Name = "buttonX1";
            buttonX1.Size = new Size(75, 23);
            buttonX1.Style = eDotNetBarStyle.StyleManagerControlled;
            buttonX1.TabIndex = 1;
            buttonX1.Text = "Done";
            buttonX1.Click += new EventHandler(buttonX1_Click);
            // 
            // fmInfo
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(371, 365);
            Controls.Add(buttonX1);
            Controls.Add(richTextBoxEx2);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimumSize = new Size(387, 404);
            Name = "fmInfo";
            StartPosition = FormStartPosition.CenterParent;
            Text = "fmInfo";
            ShowIcon = false;
            ResumeLayout(false);
        }
    }
}
