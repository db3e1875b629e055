using System.Text;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using DevComponents.AdvTree;
using System.Collections.Generic;
using System;
namespace SydaVan.SwiftBase.Winforms.FileFormatWizard
{
    
    /// <summary>
    /// Encoding Selector Combobox. Consolidated user control by 
    /// driving the change of encoding option from this control alone.
    /// 
    /// </summary>
    public class ucEncodingSelector : UserControl
    {
        #region Events And Delegates
        /// <summary>
        /// Usage:
        /// Add a method that is of delegate type CodingChanging
        /// - attach it to the MyInstance.Changing event.
        /// This "Changing" event will be raised if:
        ///  - A selection is made from the combobox.
        /// 
        /// </summary>
        public delegate void CodingChanging(int newCodepage, bool cancel);          

        /// <summary>
        /// Usage:
        /// Add a method that is of delegate type CodingChanged attach it to the MyInstance.Changed event
        /// This "Changed" event will be raised if:
        ///  - A selection is made from the combobox
        /// </summary>
        public delegate void CodingChanged(EncodingInfo newCoding); 

        #endregion

        #region Fields

        // Contains the full list of supported Encoding data types of this system search cascades through this list
        EncodingInfo[] full = Encoding.GetEncodings();

        /* For a new control - load the encoding lists if not already loaded.
         * If manipulated to another state - then we should
         * NEVER return to "first time"
         */
        bool firstTime = true;

        //Contains the current custom set data types available to this system filters the "Full" list
        private EncodingInfo[] current;

        // Standard Handler delegate // function pointer

        private CodingChanged codingChangedHandler;
        private CodingChanging codingChangingHandler;
        #endregion

        public ucEncodingSelector() {
            InitializeComponent();

        }

        private void LoadSelection() {
            List<int> selectionList = new List<int>();

            if (selectionList.Count == 0) {
                //If no custom selection has been set - default to this.
                selectionList.Add(850);  // Western European languages Dos
                selectionList.Add(852); // Eastern European languages Dos
                selectionList.Add(858);  // Western European languages Dos
                selectionList.Add(1047);  // Open Standards Unix Latin 1 (Adds €  - supersedes 870) 
                selectionList.Add(1200); // UTF 16 Little Endian
                selectionList.Add(1201); // UTF 16 Big Endian
                selectionList.Add(1250); // Windows 3.x, Eastern Europe
                selectionList.Add(1252); // Windows 3.x, West Europe  
                selectionList.Add(12000); // UTF32 Little Endian
                selectionList.Add(12001); // UTF32 Big Endian
                selectionList.Add(65000); //Unicode UTF-7 No Longer Suported
                selectionList.Add(65001); //Unicode UTF-8 
            }
            // sets just the Encoding Types we need from the Encoding.GetEncodings() set.
            List<EncodingInfo> listCurrent = new List<EncodingInfo>();

            foreach (EncodingInfo item in full)
            {
                if (selectionList.IndexOf(item.CodePage) != -1)
                {
                    listCurrent.Add(item);
                }
            }
            // Convert to an Array and store it in current
            current = listCurrent.ToArray();
        }

        // Lazily initialized when the user control is re loaded.
        private void EnsureData() {
            if (firstTime)
            {
                firstTime = false;
                full = Encoding.GetEncodings();
                LoadSelection();
                objDatabaseTypes.DataSource = current;
            }
        }

        void FiltersChanged(object sender, EventArgs e) {
            EnsureData();
        }


        internal void SelectEncoding(Encoding enc) {
            // synchronize the selected bar with the Encoding specified.
            this.EnsureData();

            int index = 0;

            foreach (var itm in objDatabaseTypes.Items)
            {
                if (((EncodingInfo)itm).CodePage == enc.CodePage)
                {
                    objDatabaseTypes.SelectedIndex = index;
                    break;
                }
                index++;
            }


            //  Confirm the right Encoding "enc" was selected.
            //  Trips an error and stops processing if this control
            //  cannot load the Encoding type.
            if (index > objDatabaseTypes.Items.Count - 1)
            {
                throw new ApplicationException(string.Format("Encoding {0} not supported by this system.", enc.CodePage));
            }
        }
        #region Properties
        public CodingChanged Changed {
            get {
                return this.codingChangedHandler;
            }
            set { codingChangedHandler = value; }
        }



        private void m_NadaFilter_CheckedChanged(object sender, System.EventArgs e) {
            if (m_NadaFilter.Checked == true)
            {

                this.objDatabaseTypes.DataSource = full;
            }
            else
            {
                this.objDatabaseTypes.DataSource = current;
            }
        }


        private void objDatabaseTypes_SelectedIndexChanged(object sender, System.EventArgs e) {
            if (codingChangedHandler != null)
            {
                EncodingInfo database = (EncodingInfo)objDatabaseTypes.SelectedItem;
                codingChangedHandler(database);
            }
        }

        
        System.ComponentModel.IContainer components = null;  // Any components created by the designer.

        public CodingChanging Changing {
            get { return this.codingChangingHandler; }
            set { codingChangingHandler = value; }
        }

        private void advTreeCodePages_AfterCheck(object sender, AdvTreeNodeCancelEventArgs e)
        {
            if (e.Node != null)
            {
                if (codingChangingHandler != null)
                {
                    bool cancel = false;
                    try
                    {
                        int codepage = Convert.ToInt32(e.Node.Nodes[0].Text);
                        codingChangingHandler(codepage, cancel);
                        if (cancel)
                        {
                            e.Cancel = true;
                        }
                    }
                    catch
                    {
                        // Page Selection cancelled: invalid selection.
                    }
                }
            }

        }


        protected override void Dispose(bool disposing) {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code


        private CheckBoxX m_NadaFilter;
        private ComboBoxEx objDatabaseTypes;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.m_NadaFilter = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.objDatabaseTypes = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.SuspendLayout();
            //
            // m_NadaFilter
            //
            // 
            // 
            // 
            this.m_NadaFilter.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_NadaFilter.Location = new System.Drawing.Point(407, 2);
            this.m_NadaFilter.Name = "m_NadaFilter";
            this.m_NadaFilter.Size = new System.Drawing.Size(40, 23);
            this.m_NadaFilter.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_NadaFilter.TabIndex = 8;
            this.m_NadaFilter.Text = "All";
            this.m_NadaFilter.CheckedChanged += new System.EventHandler(this.m_NadaFilter_CheckedChanged);
            //
            // objDatabaseTypes
            //
            this.objDatabaseTypes.DisplayMember = "DisplayName";
            this.objDatabaseTypes.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.objDatabaseTypes.DropDownColumns = "";
            this.objDatabaseTypes.DropDownColumnsHeaders = "";
            this.objDatabaseTypes.DropDownHeight = 250;
            this.objDatabaseTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.objDatabaseTypes.FormattingEnabled = true;
            this.objDatabaseTypes.IntegralHeight = false;
            this.objDatabaseTypes.ItemHeight = 14;
            this.objDatabaseTypes.Location = new System.Drawing.Point(4, 3);
            this.objDatabaseTypes.Name = "objDatabaseTypes";
            this.objDatabaseTypes.Size = new System.Drawing.Size(394, 20);
            this.objDatabaseTypes.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.objDatabaseTypes.TabIndex = 7;
            this.objDatabaseTypes.ValueMember = "DisplayName";



            this.objDatabaseTypes.SelectedIndexChanged += new System.EventHandler(this.objDatabaseTypes_SelectedIndexChanged);
            //
            // ucEncodingSelector Control
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;


            this.Controls.Add(this.m_NadaFilter);
            this.Controls.Add(this.objDatabaseTypes);
            this.Name = "ucEncodingSelector";
            this.Size = new System.Drawing.Size(450, 26);
            this.Load += new System.EventHandler(this.FiltersChanged);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
