namespace SydaVan.SwiftBase.Winforms.FileFormatWizard
{
    using DevComponents.DotNetBar.Controls;
    using System.Windows.Forms;
    using SydaVan.SwiftBase.Readers;
    using KBCSV = SydaVan.SwiftBase.Readers.KBCSV;

    public class CysalinNavigatedEventArgs : System.EventArgs {
        long currentRecordNumber; // Counting from 1
        KBCSV.DataRecord row;
        public CysalinNavigatedEventArgs(long recordNumber, KBCSV.DataRecord row) {
            currentRecordNumber = recordNumber;
            this.row = row;
        }

        public KBCSV.DataRecord Row {
            get { return row; }
            set { row = value; }
        }

        public long CurrentRecordNumber {
            get { return currentRecordNumber; }
            set { currentRecordNumber = value; }
        }


    }

    /// <summary>
    /// SydaVan.SwiftBase.Winforms.FileFormatWizard.CYSALINNavigator:
    /// General TextBoxX navigator to view and traverse a SydaVan CYSALIN structured
    /// delimited file object of KBCSV.DataRecords
    /// </summary>
    public class CYSALINNavigator : UserControl {
        private Readers.CysalinDataReader fileReader;
        private KBCSV.DataRecord currentRecord;
        private NavigatedEventHandler navigatedEvent;
        private bool suppressKeyPressEvent = false;

        public CYSALINNavigator() {
            InitializeComponent();

        }

        public void CloseReader() {
            if (fileReader == null) {
                return;
            }
            fileReader.CloseReader();
        }

        public KBCSV.DataRecord CurrentRecord {
            get {
                return currentRecord;
            }
        }

        #region The EventHandlers

        public event NavigatedEventHandler Navigated {
            add {
                navigatedEvent = (NavigatedEventHandler)System.Delegate.Combine(navigatedEvent, value);
            }
            remove {
                navigatedEvent = (NavigatedEventHandler)System.Delegate.Remove(navigatedEvent, value);
            }

        }

        protected virtual void OnNavigatedEvent(CysalinNavigatedEventArgs e) {
            if (navigatedEvent != null) {
                navigatedEvent(this, e);
            }
        }

        #endregion

        public void SetTheFileReader(SydaVan.SwiftBase.Readers.CysalinDataReader textReader) {
            fileReader = textReader;
        }

        public SydaVan.SwiftBase.Readers.CysalinDataReader GetTheFileReader() {
            return fileReader;
        }

        public void OpenDataFileReader(string filePath, string xmlDefinition) {
            fileReader = new CysalinDataReader(filePath, SydaVan.SwiftBase.DataDefinitions.Inputs.AnalyserInputDefinition.FromXmlString(xmlDefinition));
        }



        public void GoFirst() {
            this.btSBtnFwd_Click(null, null);
        }
        #region The event handlers

        /// <summary>
        /// Previous Record
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btSBtnBack_Click(object sender, System.EventArgs e) {

            currentRecord = fileReader.ReadRecordNumber(fileReader.Current() - 1);
            if (currentRecord == null) {
                System.Windows.Forms.MessageBox.Show(Properties.Resources.AtTheStartOfTheFile);
            } else {
                tbRecord.Text = fileReader.Current().ToString();
            }
            OnNavigatedEvent(new CysalinNavigatedEventArgs(fileReader.Current(), currentRecord));
        }

        /// <summary>
        /// Next Record
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btSBtnFwd_Click(object sender, System.EventArgs e) {

            currentRecord = fileReader.ReadNext();
            tbRecord.Text = fileReader.Current().ToString();
            OnNavigatedEvent(new CysalinNavigatedEventArgs(fileReader.Current(), currentRecord));
        }

        /// <summary>
        /// First Record
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btSBtnFirst_Click(object sender, System.EventArgs e) {
            long working = fileReader.Current();

            if (working <= 1) {
                System.Windows.Forms.MessageBox.Show(Properties.Resources.AtTheStartOfTheFile);
                return;
            }
            currentRecord = fileReader.ReadRecordNumber(1);
            if (currentRecord == null) {
                System.Windows.Forms.MessageBox.Show(Properties.Resources.AtTheStartOfTheFile);
                return;

            } else {
                tbRecord.Text = fileReader.Current().ToString();
            }

            OnNavigatedEvent(new CysalinNavigatedEventArgs(fileReader.Current(), currentRecord));

        }

        /// <summary>
        /// User entered a record number and pressed the Enter key.
        /// This handles the navigation to that record.
        /// </summary>
        /// <param name="recordNumber"></param>
        /// <returns></returns>
        KBCSV.DataRecord JumpPressed(long recordNumber) {
            currentRecord = fileReader.ReadRecordNumber(recordNumber);
            if (fileReader.Current() != recordNumber) {
                System.Windows.Forms.MessageBox.Show(Properties.Resources.CouldNotFindRecord + fileReader.Current().ToString());
            }
            tbRecord.Text = fileReader.Current().ToString();
            return currentRecord;
        }

        /// <summary>
        /// Last Record
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btSBtnLast_Click(object sender, System.EventArgs e)
        {
            if (fileReader != null)
            {
                currentRecord = fileReader.Last();
                tbRecord.Text = fileReader.Current().ToString();
                OnNavigatedEvent(new CysalinNavigatedEventArgs(fileReader.Current(), currentRecord));
            }
        }

        /// <summary>
        /// Only digits and Backspace are accepted in the record number box.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbRecord_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
            suppressKeyPressEvent = false;
            if ((int)e.KeyCode < 48 || (int)e.KeyCode > 57) {
                if ((int)e.KeyCode < 96 || (int)e.KeyCode > 105) {
                    if (e.KeyCode != Keys.Back) {
                        suppressKeyPressEvent = true;
                    }
                }
            }
            if (ModifierKeys == Keys.Shift) {
                suppressKeyPressEvent = true;
            }
        }

        private void tbRecord_KeyPress(object sender, KeyPressEventArgs e) {
            if (suppressKeyPressEvent) {
                e.Handled = true;
            }
        }

        private void tbRecord_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
            if (e.KeyValue == 13) {
                long counter;
                if (!long.TryParse(tbRecord.Text, out counter)) {
                    return;
                }
                currentRecord = JumpPressed(counter);
                OnNavigatedEvent(new CysalinNavigatedEventArgs(fileReader.Current(), currentRecord));
            }

        }

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

        #region The Designer Code


        private TextBoxX tbRecord;
        private DevComponents.DotNetBar.LabelX lbRecords;
        private DevComponents.DotNetBar.ButtonX btSBtnBack;
        private DevComponents.DotNetBar.ButtonX btSBtnFwd;
        private DevComponents.DotNetBar.ButtonX btSBtnFirst;
        private DevComponents.DotNetBar.ButtonX btSBtnLast;

        private System.ComponentModel.IContainer components = null;  // Any components created by the designer.

        private void InitializeComponent() {
            this.tbRecord = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.lbRecords = new DevComponents.DotNetBar.LabelX();
            this.btSBtnBack = new DevComponents.DotNetBar.ButtonX();
            this.btSBtnFwd = new DevComponents.DotNetBar.ButtonX();
            this.btSBtnFirst = new DevComponents.DotNetBar.ButtonX();
            this.btSBtnLast = new DevComponents.DotNetBar.ButtonX();
            this.SuspendLayout();
            // 
            // tbRecord
            // 
            // 
            // 
            // 
            this.tbRecord.Border.Class = "TextBoxBorder";
            this.tbRecord.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.tbRecord.Location = new System.Drawing.Point(278, 11);
            this.tbRecord.Name = "tbRecord";
            this.tbRecord.PreventEnterBeep = true;
            this.tbRecord.Size = new System.Drawing.Size(86, 20);
            this.tbRecord.TabIndex = 5;
            this.tbRecord.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbRecord_KeyDown);
            this.tbRecord.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbRecord_KeyPress);
            this.tbRecord.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbRecord_KeyUp);
            // 
            // lbRecords
            // 
            // 
            // 
            // 
            this.lbRecords.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lbRecords.Location = new System.Drawing.Point(230, 11);
            this.lbRecords.Name = "lbRecords";
            this.lbRecords.Size = new System.Drawing.Size(42, 23);
            this.lbRecords.TabIndex = 4;
            this.lbRecords.Text = "Record";
            // 
            // btSBtnBack
            // 
            this.btSBtnBack.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btSBtnBack.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btSBtnBack.Image = global::SydaVan.SwiftBase.Winforms.Images.ResourceImages.GetImage(global::SydaVan.SwiftBase.Winforms.Images.AvailableImages.MoveLeft32);
            this.btSBtnBack.ImageFixedSize = new System.Drawing.Size(36, 36);
            this.btSBtnBack.Location = new System.Drawing.Point(171, 3);
            this.btSBtnBack.Name = "btSBtnBack";
            this.btSBtnBack.Size = new System.Drawing.Size(36, 36);
            this.btSBtnBack.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btSBtnBack.TabIndex = 3;
            this.btSBtnBack.Tooltip = "Previous Record";
            this.btSBtnBack.Click += new System.EventHandler(this.btSBtnBack_Click);
            // 
            // btSBtnFwd
            // 
            this.btSBtnFwd.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btSBtnFwd.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btSBtnFwd.Image = global::SydaVan.SwiftBase.Winforms.Images.ResourceImages.GetImage(global::SydaVan.SwiftBase.Winforms.Images.AvailableImages.MoveRight32);
            this.btSBtnFwd.ImageFixedSize = new System.Drawing.Size(36, 36);
            this.btSBtnFwd.Location = new System.Drawing.Point(119, 3);
            this.btSBtnFwd.Name = "btSBtnFwd";
            this.btSBtnFwd.Size = new System.Drawing.Size(36, 36);
            this.btSBtnFwd.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btSBtnFwd.TabIndex = 2;
            this.btSBtnFwd.Tooltip = "Next Record";
            this.btSBtnFwd.Click += new System.EventHandler(this.btSBtnFwd_Click);
            // 
            // btSBtnFirst
            // 
            this.btSBtnFirst.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btSBtnFirst.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btSBtnFirst.Image = global::SydaVan.SwiftBase.Winforms.Images.ResourceImages.GetImage(global::SydaVan.SwiftBase.Winforms.Images.AvailableImages.first32);
            this.btSBtnFirst.ImageFixedSize = new System.Drawing.Size(36, 36);
            this.btSBtnFirst.Location = new System.Drawing.Point(65, 3);
            this.btSBtnFirst.Name = "btSBtnFirst";
            this.btSBtnFirst.Size = new System.Drawing.Size(36, 36);
            this.btSBtnFirst.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btSBtnFirst.TabIndex = 1;
            this.btSBtnFirst.Tooltip = "First Record";
            this.btSBtnFirst.Click += new System.EventHandler(this.btSBtnFirst_Click);
            // 
            // btSBtnLast
            // 
            this.btSBtnLast.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btSBtnLast.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btSBtnLast.Image = global::SydaVan.SwiftBase.Winforms.Images.ResourceImages.GetImage(global::SydaVan.SwiftBase.Winforms.Images.AvailableImages.last32);
            this.btSBtnLast.ImageFixedSize = new System.Drawing.Size(36, 36);
            this.btSBtnLast.Location = new System.Drawing.Point(12, 3);
            this.btSBtnLast.Name = "btSBtnLast";
            this.btSBtnLast.Size = new System.Drawing.Size(36, 36);
            this.btSBtnLast.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btSBtnLast.TabIndex = 0;
            this.btSBtnLast.Tooltip = "Last Record";
            this.btSBtnLast.Click += new System.EventHandler(this.btSBtnLast_Click);
            // 
            // CYSALINNavigator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tbRecord);
            this.Controls.Add(this.lbRecords);
            this.Controls.Add(this.btSBtnBack);
            this.Controls.Add(this.btSBtnFwd);
            this.Controls.Add(this.btSBtnFirst);
            this.Controls.Add(this.btSBtnLast);
            this.Name = "CYSALINNavigator";
            this.Size = new System.Drawing.Size(378, 44);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
