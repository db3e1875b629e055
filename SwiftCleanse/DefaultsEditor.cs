/*
 * Shows a settings object in a property grid, with properties in the categories listed in
 * HiddenCategories left out. Setting SelectedObject keeps the real object and gives the grid a
 * wrapping type descriptor in its place. The wrapper reads HiddenCategories from the form each
 * time the grid asks for properties, and it routes every edit back to the real object.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace SydaVan.SwiftCleanse
{
    /// <summary>
    /// A property grid over a settings object (the system settings or the default options). The
    /// grid edits the object itself; the caller saves it when the dialog closes with OK.
    /// Properties of the hidden categories are not shown.
    /// </summary>
    public class DefaultsEditor : Form
    {
        private PropertyGrid propertyGrid;
        private Button btnOK;
        private Button btnCancel;
        private object _selectedObject;

        public DefaultsEditor()
        {
            InitializeComponent();
        }

        public string[] HiddenCategories { get; set; }

        public object SelectedObject
        {
            get { return _selectedObject; }
            set
            {
                _selectedObject = value;
                // A null value clears the grid; any other object is shown only through the filter.
                propertyGrid.SelectedObject = value == null ? null : new CategoryFilter(value, this);
            }
        }

        /// <summary>
        /// Shows the object's properties less those whose category is hidden.
        /// </summary>
        private class CategoryFilter : CustomTypeDescriptor
        {
            private readonly object _instance;
            private readonly DefaultsEditor _editor;

            /// <summary>
            /// Starting from the instance's own descriptor keeps its attributes, converters and
            /// editors; the filter only removes properties.
            /// </summary>
            public CategoryFilter(object instance, DefaultsEditor editor) : base(TypeDescriptor.GetProvider(instance).GetTypeDescriptor(instance))
            {
                _instance = instance;
                _editor = editor;
            }

            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
                // A null list hides nothing.
                string[] hidden = _editor.HiddenCategories ?? new string[0];
                // Matching uses exact string equality, so a category hidden as "Advanced" does not
                // hide "advanced".
                return new PropertyDescriptorCollection(base.GetProperties(attributes).Cast<PropertyDescriptor>().Where(p => !hidden.Contains(p.Category)).ToArray());
            }

            public override PropertyDescriptorCollection GetProperties()
            {
                return GetProperties(null);
            }

            public override object GetPropertyOwner(PropertyDescriptor pd)
            {
                // The grid reads and writes values on this owner, so edits change the real object
                // and not the wrapper.
                return _instance;
            }
        }

        private void InitializeComponent()
        {
            propertyGrid = new PropertyGrid();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();

            propertyGrid.Name = "propertyGrid";
            propertyGrid.Location = new System.Drawing.Point(8, 8);
            propertyGrid.Size = new System.Drawing.Size(464, 400);
            propertyGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            btnOK.Name = "btnOK";
            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(316, 418);
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            btnCancel.Name = "btnCancel";
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(397, 418);
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(480, 450);
            Controls.Add(propertyGrid);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Name = "DefaultsEditor";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }
    }
}
