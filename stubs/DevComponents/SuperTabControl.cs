// Stand-in for the DevComponents DotNetBar library (not the real library), written from the callers.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>
    /// A tab control: a strip of tabs (on the left or on top) and one SuperTabControlPanel per tab,
    /// of which only the selected tab's panel is visible. Changing the selection, by a click on the
    /// strip or through SelectedTab / SelectedTabIndex, first raises SelectedTabChanging, which may
    /// cancel it. The handler may itself set SelectedTab; that starts a nested change from the tab
    /// that is still selected.
    /// </summary>
    public class SuperTabControl : Control, ISupportInitialize
    {
        private readonly SuperTabControlBox _controlBox = new SuperTabControlBox();
        private readonly SuperTabItemCollection _tabs;
        private readonly TabStrip _strip;
        private SuperTabItem _selectedTab;
        private int _pendingIndex = -1;
        private bool _initializing;
        private eTabStripAlignment _tabAlignment = eTabStripAlignment.Top;
        private Font _tabFont;
        private Font _selectedTabFont;

        public event EventHandler<SuperTabStripSelectedTabChangingEventArgs> SelectedTabChanging;

        public SuperTabControl()
        {
            _tabs = new SuperTabItemCollection(this);
            _strip = new TabStrip(this);
            Controls.Add(_strip);
        }

        public SuperTabControlBox ControlBox
        {
            get { return _controlBox; }
        }

        public SuperTabItemCollection Tabs
        {
            get { return _tabs; }
        }

        /// <summary>Drag to reorder tabs. Kept; the stand-in's tabs stay in their order.</summary>
        public bool ReorderTabsEnabled { get; set; }

        /// <summary>
        /// The style is stored but never read: this stub draws every tab as a plain bordered
        /// rectangle, unlike DotNetBar, which paints the tabs in the chosen style.
        /// </summary>
        public eSuperTabStyle TabStyle { get; set; }

        public eTabStripAlignment TabAlignment
        {
            get { return _tabAlignment; }
            set
            {
                _tabAlignment = value;
                PerformLayout();
                Invalidate(true);
            }
        }

        public Font TabFont
        {
            get { return _tabFont ?? Font; }
            set
            {
                _tabFont = value;
                PerformLayout();
                _strip.Invalidate();
            }
        }

        public Font SelectedTabFont
        {
            get { return _selectedTabFont ?? TabFont; }
            set
            {
                _selectedTabFont = value;
                PerformLayout();
                _strip.Invalidate();
            }
        }

        public SuperTabItem SelectedTab
        {
            get { return _selectedTab; }
            set { ChangeSelection(value); }
        }

        public int SelectedTabIndex
        {
            get { return _selectedTab == null ? _pendingIndex : _tabs.IndexOf(_selectedTab); }
            set
            {
                if (_initializing || _selectedTab == null)
                {
                    // The designer sets the index before it adds the tabs.
                    _pendingIndex = value;
                    SelectInitialTab();
                    return;
                }
                if (value >= 0 && value < _tabs.Count)
                {
                    ChangeSelection(_tabs[value] as SuperTabItem);
                }
            }
        }

        public void BeginInit()
        {
            _initializing = true;
        }

        public void EndInit()
        {
            _initializing = false;
            SelectInitialTab();
        }

        /// <summary>The area below or beside the tab strip, where the docked panels go.</summary>
        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle r = ClientRectangle;
                if (_tabs == null)
                {
                    // Asked for by the base constructor, before the tabs exist.
                    return r;
                }
                Size strip = StripSize();
                if (_tabAlignment == eTabStripAlignment.Left)
                {
                    return new Rectangle(r.X + strip.Width, r.Y, Math.Max(0, r.Width - strip.Width), r.Height);
                }
                return new Rectangle(r.X, r.Y + strip.Height, r.Width, Math.Max(0, r.Height - strip.Height));
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            if (_strip == null)
            {
                base.OnLayout(levent);
                return;
            }
            Size strip = StripSize();
            _strip.Bounds = _tabAlignment == eTabStripAlignment.Left
                ? new Rectangle(0, 0, strip.Width, ClientSize.Height)
                : new Rectangle(0, 0, ClientSize.Width, strip.Height);
            base.OnLayout(levent);
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // The designer resumes layout without performing it; lay out the shown panel now.
            PerformLayout();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (_strip != null)
            {
                ShowSelectedPanel();
            }
        }

        internal void TabsChanged()
        {
            SelectInitialTab();
            PerformLayout();
            _strip.Invalidate();
        }

        /// <summary>Picks the first selection without raising SelectedTabChanging.</summary>
        private void SelectInitialTab()
        {
            if (_initializing || _selectedTab != null || _tabs.Count == 0)
            {
                return;
            }
            int index = _pendingIndex >= 0 && _pendingIndex < _tabs.Count ? _pendingIndex : 0;
            _selectedTab = _tabs[index] as SuperTabItem;
            ShowSelectedPanel();
        }

        private void ChangeSelection(SuperTabItem tab)
        {
            if (tab == _selectedTab || tab == null)
            {
                return;
            }
            if (_selectedTab != null && !_initializing)
            {
                SuperTabStripSelectedTabChangingEventArgs e = new SuperTabStripSelectedTabChangingEventArgs(_selectedTab, tab);
                SelectedTabChanging?.Invoke(this, e);
                if (e.Cancel)
                {
                    return;
                }
            }
            _selectedTab = tab;
            ShowSelectedPanel();
        }

        private void ShowSelectedPanel()
        {
            foreach (Control control in Controls)
            {
                SuperTabControlPanel panel = control as SuperTabControlPanel;
                if (panel != null)
                {
                    bool selected = _selectedTab != null && (panel.TabItem == _selectedTab || _selectedTab.AttachedControl == panel);
                    panel.Visible = selected;
                }
            }
            _strip.Invalidate();
        }

        private Size StripSize()
        {
            if (_tabAlignment == eTabStripAlignment.Left)
            {
                int width = 40;
                foreach (BaseItem item in _tabs)
                {
                    width = Math.Max(width, TextRenderer.MeasureText(item.Text, SelectedTabFont).Width + 16);
                }
                return new Size(width, 0);
            }
            return new Size(0, SelectedTabFont.Height + 12);
        }

        /// <summary>Bounds of each tab inside the strip.</summary>
        private Rectangle TabBounds(int index)
        {
            if (_tabAlignment == eTabStripAlignment.Left)
            {
                int height = SelectedTabFont.Height + 12;
                return new Rectangle(0, index * height, _strip.Width, height);
            }
            int x = 0;
            for (int i = 0; i < index; i++)
            {
                x += TabWidth(i);
            }
            return new Rectangle(x, 0, TabWidth(index), _strip.Height);
        }

        private int TabWidth(int index)
        {
            return TextRenderer.MeasureText(_tabs[index].Text, SelectedTabFont).Width + 16;
        }

        private sealed class TabStrip : Control
        {
            private readonly SuperTabControl _owner;

            public TabStrip(SuperTabControl owner)
            {
                _owner = owner;
                SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
                TabStop = false;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                Graphics g = e.Graphics;
                g.Clear(SystemColors.Control);
                for (int i = 0; i < _owner._tabs.Count; i++)
                {
                    BaseItem item = _owner._tabs[i];
                    Rectangle r = _owner.TabBounds(i);
                    bool selected = item == _owner._selectedTab;
                    if (selected)
                    {
                        g.FillRectangle(SystemBrushes.Window, r);
                    }
                    g.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
                    TextRenderer.DrawText(g, item.Text, selected ? _owner.SelectedTabFont : _owner.TabFont, r,
                        Enabled ? SystemColors.ControlText : SystemColors.GrayText,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
                }
            }

            protected override void OnMouseClick(MouseEventArgs e)
            {
                base.OnMouseClick(e);
                for (int i = 0; i < _owner._tabs.Count; i++)
                {
                    if (_owner.TabBounds(i).Contains(e.Location))
                    {
                        _owner.ChangeSelection(_owner._tabs[i] as SuperTabItem);
                        return;
                    }
                }
            }
        }
    }

    /// <summary>The tabs of a SuperTabControl.</summary>
    public class SuperTabItemCollection : SubItemsCollection
    {
        private readonly SuperTabControl _owner;

        internal SuperTabItemCollection(SuperTabControl owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, BaseItem item)
        {
            base.InsertItem(index, item);
            SetOwner(item, _owner);
            _owner.TabsChanged();
        }

        protected override void SetItem(int index, BaseItem item)
        {
            SetOwner(this[index], null);
            base.SetItem(index, item);
            SetOwner(item, _owner);
            _owner.TabsChanged();
        }

        protected override void RemoveItem(int index)
        {
            SetOwner(this[index], null);
            base.RemoveItem(index);
            _owner.TabsChanged();
        }

        protected override void ClearItems()
        {
            foreach (BaseItem item in this)
            {
                SetOwner(item, null);
            }
            base.ClearItems();
            _owner.TabsChanged();
        }

        private static void SetOwner(BaseItem item, SuperTabControl owner)
        {
            SuperTabItem tab = item as SuperTabItem;
            if (tab != null)
            {
                tab.Owner = owner;
            }
        }
    }

    /// <summary>The box of buttons at the end of the tab strip. Kept, not shown.</summary>
    public class SuperTabControlBox
    {
        private readonly BaseItem _closeBox = new BaseItem();
        private readonly BaseItem _menuBox = new BaseItem();
        private readonly SubItemsCollection _subItems = new SubItemsCollection();

        internal SuperTabControlBox()
        {
        }

        public string Name { get; set; }

        public BaseItem CloseBox
        {
            get { return _closeBox; }
        }

        public BaseItem MenuBox
        {
            get { return _menuBox; }
        }

        public SubItemsCollection SubItems
        {
            get { return _subItems; }
        }
    }

    /// <summary>A tab of a SuperTabControl; AttachedControl is the panel that it shows.</summary>
    public class SuperTabItem : BaseItem
    {
        internal SuperTabControl Owner { get; set; }

        public Control AttachedControl { get; set; }

        public bool GlobalItem { get; set; }

        internal override void OnTextChanged()
        {
            Owner?.TabsChanged();
        }
    }

    /// <summary>The page area of one tab.</summary>
    public class SuperTabControlPanel : Panel
    {
        public SuperTabItem TabItem { get; set; }
    }

    /// <summary>Data of SelectedTabChanging: the selected tab and the tab about to be selected.</summary>
    public class SuperTabStripSelectedTabChangingEventArgs : CancelEventArgs
    {
        internal SuperTabStripSelectedTabChangingEventArgs(BaseItem oldValue, BaseItem newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public BaseItem OldValue { get; }

        public BaseItem NewValue { get; }
    }
}
