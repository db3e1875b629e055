// Stand-in for the DevComponents DotNetBar library (not the real library), written from the callers.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace DevComponents.DotNetBar
{
    /// <summary>An item that lives inside a DotNetBar control (a tab, a list entry, a box button).</summary>
    public class BaseItem : Component
    {
        private string _text = "";

        public string Name { get; set; }

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value ?? "";
                OnTextChanged();
            }
        }

        /// <summary>Lets the control that shows the item repaint when its text changes.</summary>
        internal virtual void OnTextChanged()
        {
        }
    }

    /// <summary>A list of items, as the callers fill it with AddRange.</summary>
    public class SubItemsCollection : Collection<BaseItem>
    {
        internal SubItemsCollection()
        {
        }

        public void AddRange(IEnumerable<BaseItem> items)
        {
            foreach (BaseItem item in items)
            {
                Add(item);
            }
        }
    }
}
