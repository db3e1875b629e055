using System.Xml.XPath;


using System.Windows.Forms;
using System.ComponentModel;


using SydaVan.SwiftCleanse.UpdateHelper;
namespace SydaVan.SwiftCleanse.License
{
    partial class frmLicenseQueryBox
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLicenseQueryBox));
            this.groupFloat = new System.Windows.Forms.GroupBox();
            this.rbFloat = new System.Windows.Forms.RadioButton();
            this.rbActivate = new System.Windows.Forms.RadioButton();
            this.imgLageTwo = new System.Windows.Forms.ImageList(this.components);
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblMessageTextBox = new System.Windows.Forms.Label();
            this.groupFloat.SuspendLayout();
            this.SuspendLayout();
            this.groupFloat.Controls.Add(this.rbFloat);
            this.groupFloat.Controls.Add(this.rbActivate);
            this.groupFloat.Location = new System.Drawing.Point(35, 61);
            this.groupFloat.Name = "groupFloat";
            this.groupFloat.Size = new System.Drawing.Size(400, 43);
            this.groupFloat.TabIndex = 0;
            this.groupFloat.TabStop = false;
            this.groupFloat.Text = "Source";
            this.rbFloat.AutoSize = true;
            this.rbFloat.Location = new System.Drawing.Point(295, 19);
            this.rbFloat.Name = "rbFloat";
            this.rbFloat.Size = new System.Drawing.Size(82, 17);
            this.rbFloat.TabIndex = 1;
            this.rbFloat.TabStop = true;
            this.rbFloat.Text = "Float License";
            this.rbFloat.UseVisualStyleBackColor = true;
            this.rbActivate.AutoSize = true;
            this.rbActivate.Location = new System.Drawing.Point(105, 19);
            this.rbActivate.Name = "rbActivate";
            this.rbActivate.Size = new System.Drawing.Size(153, 17);
            this.rbActivate.TabIndex = 0;
            this.rbActivate.TabStop = true;
            this.rbActivate.Text = "Activate on this PC";
            this.rbActivate.UseVisualStyleBackColor = true;
            this.rbActivate.CheckedChanged += new System.EventHandler(this.rbActivate_CheckedChanged);
            this.imgLageTwo.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imgLageTwo.ImageSize = new System.Drawing.Size(16, 16);
            this.imgLageTwo.TransparentColor = System.Drawing.Color.Transparent;
            this.btnOk.Location = new System.Drawing.Point(137, 137);
            this.btnOk.MaximumSize = new System.Drawing.Size(75, 23);
            this.btnOk.MinimumSize = new System.Drawing.Size(75, 23);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(239, 137);
            this.btnCancel.MaximumSize = new System.Drawing.Size(75, 23);
            this.btnCancel.MinimumSize = new System.Drawing.Size(75, 23);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btConfigServer_Click);
            this.lblMessageTextBox.AutoEllipsis = true;
            this.lblMessageTextBox.AutoSize = true;
            this.lblMessageTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMessageTextBox.Location = new System.Drawing.Point(32, 20);
            this.lblMessageTextBox.Name = "lblMessageTextBox";
            this.lblMessageTextBox.Size = new System.Drawing.Size(141, 13);
            this.lblMessageTextBox.TabIndex = 3;
            this.lblMessageTextBox.Text = "Please activate this product.";
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 183);
            this.Controls.Add(this.lblMessageTextBox);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.groupFloat);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(426, 222);
            this.Name = "frmLicenseQueryBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Configure Server";
            this.TopMost = true;
            this.groupFloat.ResumeLayout(false);
            this.groupFloat.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
 
        }

        #endregion
 

        private GroupBox groupFloat;
        private RadioButton rbFloat;
        private RadioButton rbActivate;
        private ImageList imgLageTwo;
        private Button btnOk;
        private Button btnCancel;
        private Label lblMessageTextBox;


       
    }
}
