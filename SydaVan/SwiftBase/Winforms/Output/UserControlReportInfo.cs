/*
 * Edits the template, report and output file names of an output Project in three text boxes.
 * ObjectToDisplay copies a project's names into the boxes, or clears them for null, and
 * DisplayToObject writes the boxes back, each value read through Utility.Trim. DefaultFilename
 * builds a combined name from the boxes that are not empty. A shared KeyPress handler stops
 * characters listed in InvalidFileChars from being typed into any of the boxes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SydaVan.SwiftBase.Helpers;

namespace SydaVan.SwiftBase.Winforms.Output
{
    public class UserControlReportInfo : UserControl
    {
        /// <summary>
        /// Characters rejected while typing: backslash, double quote, slash, colon, asterisk,
        /// question mark, angle brackets, pipe, caret, percent and period.
        /// </summary>
        public static char[] InvalidFileChars = "\\\"\"/:*?<>|^%.".ToCharArray();

        private System.ComponentModel.IContainer components = null;
        private DevComponents.DotNetBar.Controls.GroupPanel groupPanelReport;
        private DevComponents.DotNetBar.LabelX lblHeader;
        private DevComponents.DotNetBar.Controls.TextBoxX txtOutput;
        private DevComponents.DotNetBar.Controls.TextBoxX txtReport;
        private DevComponents.DotNetBar.Controls.TextBoxX txtTemplate;
        private DevComponents.DotNetBar.LabelX lblOutput;
        private DevComponents.DotNetBar.LabelX lblReport;
        private DevComponents.DotNetBar.LabelX lblTemplate;

        public UserControlReportInfo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Overwrites all three names on the project, empty boxes included. The project must not be
        /// null, because it is used without a check.
        /// </summary>
        public void DisplayToObject(SydaVan.SwiftBase.DataDefinitions.Output.Project project)
        {
            project.TemplateFilename = Utility.Trim(txtTemplate);
            project.ReportFilename = Utility.Trim(txtReport);
            project.OutputFilename = Utility.Trim(txtOutput);
        }

        public void ObjectToDisplay(SydaVan.SwiftBase.DataDefinitions.Output.Project project)
        {
            if (project == null)
            {
                txtTemplate.Text = "";
                txtReport.Text = "";
                txtOutput.Text = "";
                return;
            }
            else
            {
                txtTemplate.Text = project.TemplateFilename;
                txtReport.Text = project.ReportFilename;
                txtOutput.Text = project.OutputFilename;
            }
        }

        public string DefaultFilename()
        {
            // A template name on its own is not enough. If both report and output are empty, the
            // result is an empty string even when a template is filled in.
            if (Utility.IsEqual(Utility.Trim(txtReport), "") && Utility.IsEqual(Utility.Trim(txtOutput), ""))
                return "";

            string result = "";
            // Non-empty names are added in the order template, report, output, with " U " passed
            // to ConcatenateString between neighbours. For template A, an empty report and output
            // C, result becomes A, then ConcatenateString(A, " U ", C).
            if (Utility.IsNotEqual(Utility.Trim(txtTemplate), ""))
                result = Utility.Trim(txtTemplate);
            if (Utility.IsNotEqual(Utility.Trim(txtReport), ""))
            {
                if (Utility.IsNotEqual(result, ""))
                    result = StringManipulation.ConcatenateString(result, " U ", Utility.Trim(txtReport));
                else
                    result = Utility.Trim(txtReport);
            }
            if (Utility.IsNotEqual(Utility.Trim(txtOutput), ""))
            {
                if (Utility.IsNotEqual(result, ""))
                    result = StringManipulation.ConcatenateString(result, " U ", Utility.Trim(txtOutput));
                else
                    result = Utility.Trim(txtOutput);
            }
            return result;
        }

        private void TextBoxX_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Setting Handled stops the text box from inserting the character, and the beep tells
            // the user it was refused. Only typed keys pass through here, so text assigned in
            // ObjectToDisplay is not filtered.
            foreach (char invalidChar in InvalidFileChars)
            {
                if(e.KeyChar==invalidChar)
                {
                    e.Handled = true;
                    System.Media.SystemSounds.Beep.Play();
                    return;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// All three text boxes share TextBoxX_KeyPress, so the character filter applies equally to
        /// each of them.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupPanelReport = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.txtOutput = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.txtReport = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.txtTemplate = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.lblOutput = new DevComponents.DotNetBar.LabelX();
            this.lblReport = new DevComponents.DotNetBar.LabelX();
            this.lblTemplate = new DevComponents.DotNetBar.LabelX();
            this.lblHeader = new DevComponents.DotNetBar.LabelX();
            this.groupPanelReport.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupPanelReport
            // 
            this.groupPanelReport.CanvasColor = System.Drawing.Color.White;
            this.groupPanelReport.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanelReport.Controls.Add(this.txtOutput);
            this.groupPanelReport.Controls.Add(this.txtReport);
            this.groupPanelReport.Controls.Add(this.txtTemplate);
            this.groupPanelReport.Controls.Add(this.lblOutput);
            this.groupPanelReport.Controls.Add(this.lblReport);
            this.groupPanelReport.Controls.Add(this.lblTemplate);
            this.groupPanelReport.Controls.Add(this.lblHeader);
            this.groupPanelReport.DisabledBackColor = System.Drawing.Color.Empty;
            this.groupPanelReport.Location = new System.Drawing.Point(0, 0);
            this.groupPanelReport.Name = "groupPanelReport";
            this.groupPanelReport.Size = new System.Drawing.Size(282, 143);
            this.groupPanelReport.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupPanelReport.Style.BackColorGradientAngle = 90;
            this.groupPanelReport.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupPanelReport.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelReport.Style.BorderBottomWidth = 1;
            this.groupPanelReport.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupPanelReport.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelReport.Style.BorderLeftWidth = 1;
            this.groupPanelReport.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelReport.Style.BorderRightWidth = 1;
            this.groupPanelReport.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelReport.Style.BorderTopWidth = 1;
            this.groupPanelReport.Style.CornerDiameter = 4;
            this.groupPanelReport.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanelReport.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupPanelReport.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupPanelReport.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupPanelReport.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanelReport.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanelReport.TabIndex = 0;
            // 
            // txtOutput
            // 
            this.txtOutput.BackColor = System.Drawing.Color.White;
            this.txtOutput.Border.Class = "TextBoxBorder";
            this.txtOutput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtOutput.ForeColor = System.Drawing.Color.Black;
            this.txtOutput.Location = new System.Drawing.Point(72, 102);
            this.txtOutput.Name = "txtOutput";
            this.txtOutput.Size = new System.Drawing.Size(187, 20);
            this.txtOutput.TabIndex = 26;
            this.txtOutput.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxX_KeyPress);
            // 
            // txtReport
            // 
            this.txtReport.BackColor = System.Drawing.Color.White;
            this.txtReport.Border.Class = "TextBoxBorder";
            this.txtReport.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtReport.ForeColor = System.Drawing.Color.Black;
            this.txtReport.Location = new System.Drawing.Point(72, 70);
            this.txtReport.Name = "txtReport";
            this.txtReport.Size = new System.Drawing.Size(187, 20);
            this.txtReport.TabIndex = 25;
            this.txtReport.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxX_KeyPress);
            // 
            // txtTemplate
            // 
            this.txtTemplate.BackColor = System.Drawing.Color.White;
            this.txtTemplate.Border.Class = "TextBoxBorder";
            this.txtTemplate.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtTemplate.ForeColor = System.Drawing.Color.Black;
            this.txtTemplate.Location = new System.Drawing.Point(73, 39);
            this.txtTemplate.Name = "txtTemplate";
            this.txtTemplate.Size = new System.Drawing.Size(186, 20);
            this.txtTemplate.TabIndex = 24;
            this.txtTemplate.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxX_KeyPress);
            // 
            // lblOutput
            // 
            this.lblOutput.BackColor = System.Drawing.Color.Transparent;
            this.lblOutput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblOutput.Location = new System.Drawing.Point(7, 102);
            this.lblOutput.Name = "lblOutput";
            this.lblOutput.Size = new System.Drawing.Size(59, 23);
            this.lblOutput.TabIndex = 23;
            this.lblOutput.Text = "Output";
            // 
            // lblReport
            // 
            this.lblReport.BackColor = System.Drawing.Color.Transparent;
            this.lblReport.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblReport.Location = new System.Drawing.Point(7, 70);
            this.lblReport.Name = "lblReport";
            this.lblReport.Size = new System.Drawing.Size(59, 23);
            this.lblReport.TabIndex = 22;
            this.lblReport.Text = "Report";
            // 
            // lblTemplate
            // 
            this.lblTemplate.BackColor = System.Drawing.Color.Transparent;
            this.lblTemplate.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblTemplate.Location = new System.Drawing.Point(7, 39);
            this.lblTemplate.Name = "lblTemplate";
            this.lblTemplate.Size = new System.Drawing.Size(59, 23);
            this.lblTemplate.TabIndex = 21;
            this.lblTemplate.Text = "Template";
            // 
            // lblHeader
            // 
            this.lblHeader.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.lblHeader.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblHeader.Location = new System.Drawing.Point(0, 0);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(276, 23);
            this.lblHeader.TabIndex = 13;
            this.lblHeader.Text = "Report Information";
            this.lblHeader.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // UserControlReportInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupPanelReport);
            this.Name = "UserControlReportInfo";
            this.Size = new System.Drawing.Size(282, 143);
            this.groupPanelReport.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
