/*
 * Shows a modal prompt with one text box and returns the trimmed text the user enters. The static
 * InputBox helper builds the form, stores the prompt, caption and default value in fields, and
 * shows it. The Load handler then copies those fields into the controls. OK accepts only non-blank
 * text and stores it in InputResponse, while Cancel closes without storing anything. The caller
 * reads InputResponse after ShowDialog returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using SydaVan.SwiftBase.Helpers;

namespace SydaVan.SwiftBase.Winforms.Dialogs
{
    public class InputBoxDialog : Office2007Form
    {
        private Label lblPrompt;
        private Button btnOk;
        private TextBox txtUserResponse;
        private ToolTip toolTip1;
        private Label label1;
        private System.ComponentModel.IContainer components;
        private Button btnCancel;

        private string _formCaption = string.Empty;
        private string _formPrompt = string.Empty;
        private string _inputResponse = string.Empty;
        private string _defaultValue = string.Empty;
        /// <summary>
        /// Null means every character is allowed, because the KeyPress handler returns at once.
        /// </summary>
        private char[] _restrictedCharacters;

        #region Default
        public InputBoxDialog() { InitializeComponent(); }

        /// <summary>
        /// Only fields are set here. They reach the label, caption and text box in InputBox_Load,
        /// so property changes made before ShowDialog still take effect.
        /// </summary>
        public InputBoxDialog(string prompt, string tip, string title, string defaultValue)
        {
            InitializeComponent();
            _formPrompt = prompt;
            _formCaption = title;
            _defaultValue = defaultValue;

            // The tip is attached as a hover tooltip on the prompt label.
            toolTip1.SetToolTip(lblPrompt, tip);
        }

        protected override void Dispose(bool disposing)
        {
            // The components container owns toolTip1, so disposing it also releases the tooltip.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(InputBoxDialog));
            lblPrompt = new Label();
            txtUserResponse = new TextBox();
            btnOk = new Button();
            btnCancel = new Button();
            toolTip1 = new ToolTip(components);
            label1 = new Label();
            SuspendLayout();

            // lblPrompt
            lblPrompt.BackColor = Color.Transparent;
            lblPrompt.Font = new Font(ResourceStrings.GetString(14636), 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblPrompt.Image = (Image)resources.GetObject(ResourceStrings.GetString(14652));
            lblPrompt.ImageAlign = ContentAlignment.MiddleLeft;
            lblPrompt.Location = new Point(34, 0);
            lblPrompt.Name = ResourceStrings.GetString(14496);
            lblPrompt.Size = new Size(360, 67);
            lblPrompt.TabIndex = 3;
            lblPrompt.Text = ResourceStrings.GetString(15237);
            lblPrompt.TextAlign = ContentAlignment.MiddleCenter;

            // txtUserResponse
            txtUserResponse.Location = new Point(3, 91);
            txtUserResponse.Name = ResourceStrings.GetString(15135);
            txtUserResponse.Size = new Size(384, 20);
            txtUserResponse.TabIndex = 0;
            txtUserResponse.KeyPress += new KeyPressEventHandler(TxtUserResponse_KeyPress);

            // btnOk
            btnOk.Location = new Point(312, 126);
            btnOk.Name = ResourceStrings.GetString(15150);
            btnOk.Size = new Size(75, 25);
            btnOk.TabIndex = 4;
            btnOk.Text = ResourceStrings.GetString(627);
            btnOk.UseVisualStyleBackColor = true;
            btnOk.Click += new EventHandler(btnOk_Click);

            // btnCancel
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(221, 126);
            btnCancel.Name = ResourceStrings.GetString(639);
            btnCancel.Size = new Size(75, 25);
            btnCancel.TabIndex = 5;
            btnCancel.Text = ResourceStrings.GetString(1640);
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new EventHandler(btnCancel_Click);

            // label1
            label1.BackColor = Color.Transparent;
            label1.Font = new Font(ResourceStrings.GetString(2502), 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label1.ImageAlign = ContentAlignment.MiddleLeft;
            label1.Location = new Point(0, 0);
            label1.Name = ResourceStrings.GetString(3383);
            label1.Size = new Size(38, 67);
            label1.TabIndex = 6;
            label1.TextAlign = ContentAlignment.MiddleCenter;

            // InputBoxDialog
            AcceptButton = btnOk;
            AutoScaleBaseSize = new Size(5, 13);
            BackColor = SystemColors.Control;
            CancelButton = btnCancel;
            ClientSize = new Size(392, 154);
            Controls.Add(label1);
            Controls.Add(btnCancel);
            Controls.Add(btnOk);
            Controls.Add(txtUserResponse);
            Controls.Add(lblPrompt);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = ResourceStrings.GetString(4043);
            StartPosition = FormStartPosition.CenterScreen;
            Text = ResourceStrings.GetString(4285);
            Load += new EventHandler(InputBox_Load);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        #region Properties
        /// <summary>
        /// A string containing the caption for the form.
        /// </summary>
        public string FormCaption
        {
            get { return _formCaption; }
            set { _formCaption = value; }
        }

        /// <summary>
        /// A string containing the prompt for the form.
        /// </summary>
        public string FormPrompt
        {
            get { return _formPrompt; }
            set { _formPrompt = value; }
        }

        /// <summary>
        /// A string containing the value input by the user to the form's textbox.
        /// </summary>
        public string InputResponse
        {
            get { return _inputResponse; }
            set { _inputResponse = value; }
        }

        /// <summary>
        /// A string containing the default value for the form's textbox.
        /// </summary>
        public string DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }

        /// <summary>
        /// An array containing characters disallowed in the input.
        /// </summary>
        public char[] RestrictedCharacters
        {
            get { return _restrictedCharacters; }
            set { _restrictedCharacters = value; }
        }
        #endregion

        #region Events
        /// <summary>
        /// This runs when the form is first shown. It copies the fields into the controls, which is
        /// why the properties must be set before ShowDialog.
        /// </summary>
        private void InputBox_Load(object sender, EventArgs e)
        {
            // Set the form's values.
            txtUserResponse.Text = _defaultValue;
            lblPrompt.Text = _formPrompt;
            Text = _formCaption;
            // Selecting the whole default text lets the first keystroke replace it.
            txtUserResponse.SelectionStart = 0;
            txtUserResponse.SelectionLength = txtUserResponse.Text.Length;
            txtUserResponse.Focus();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Don't allow blank output to be accepted.
            if (txtUserResponse.Text.Trim() == string.Empty)
            {
                MessageDisplay.AlertError("Entry cannot be empty");
                return;
            }

            // Set the form's output value and close
            _inputResponse = txtUserResponse.Text.Trim();
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// InputResponse is not touched, so after Cancel or Escape the caller gets its previous
        /// value, which is empty for a new form. Because blank OK entries are refused, an empty
        /// result means the user did not accept.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Each typed character is compared with every restricted one. Setting Handled stops the
        /// character from reaching the text box.
        /// </summary>
        private void TxtUserResponse_KeyPress(object sender, KeyPressEventArgs e)
        {
            // If the characters typed are restricted then cancel the keystroke.
            if (RestrictedCharacters == null) return;
            foreach (var ch in RestrictedCharacters)
            {
                if (e.KeyChar != ch) continue;
                e.Handled = true;
                // The beep tells the user the keystroke was refused.
                System.Media.SystemSounds.Beep.Play();
                return;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Display an instance of the form; return its value.
        /// </summary>
        /// <param name="prompt">The prompt to display</param>
        /// <param name="tip">Tooltip for the label.</param>
        /// <param name="title">The form's title.</param>
        /// <param name="defaultValue">The textbox's content by default.</param>
        public static string InputBox(string prompt, string tip, string title, string defaultValue)
        {
            // Create dialog instance.
            var frmInBox = new InputBoxDialog
            {
                FormPrompt = prompt,
                FormCaption = title,
                DefaultValue = defaultValue
            };

            // The tip becomes the tooltip's title here, not a tooltip set on the label as in the
            // four-argument constructor.
            frmInBox.toolTip1.ToolTipTitle = tip;

            // Show dialog.
            frmInBox.ShowDialog();

            // Return value.
            var returnResponse = frmInBox.InputResponse;
            // The response is read into a local before Dispose, and the string stays usable after
            // the form is released.
            frmInBox.Dispose();
            return returnResponse;
        }
        #endregion
    }
}
