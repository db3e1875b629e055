// Stand-in for the DevComponents DotNetBar library (not the real library), written from the callers.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public delegate void WizardCancelPageChangeEventHandler(object sender, WizardCancelPageChangeEventArgs e);

    /// <summary>
    /// A wizard: shows one of its WizardPages at a time, with a header (title and description of
    /// an interior page) above it and Back, Next, Finish, Cancel and Help buttons below it.
    /// Back and Next move through WizardPages in their order: WizardPageChanging is raised first
    /// (cancelable), then the new page's BeforePageDisplayed (cancelable). Finish and Help raise
    /// FinishButtonClick and HelpButtonClick; Cancel closes the form with DialogResult.Cancel.
    /// Removing the page that is shown shows the first page.
    /// </summary>
    public class Wizard : UserControl
    {
        private const int FooterHeight = 46;
        private const int HeaderHeight = 60;

        private readonly WizardPageCollection _pages;
        private readonly ElementStyle _headerStyle = new ElementStyle();
        private readonly ElementStyle _footerStyle = new ElementStyle();
        private readonly Panel _header = new Panel();
        private readonly Label _headerTitle = new Label();
        private readonly Label _headerDescription = new Label();
        private readonly Panel _footer = new Panel();
        private readonly Button _backButton = new Button();
        private readonly Button _nextButton = new Button();
        private readonly Button _finishButton = new Button();
        private readonly Button _cancelButton = new Button();
        private readonly Button _helpButton = new Button();
        private WizardPage _selectedPage;
        private int _headerDescriptionIndent = 7;

        public event CancelEventHandler FinishButtonClick;
        public event CancelEventHandler HelpButtonClick;
        public event WizardCancelPageChangeEventHandler WizardPageChanging;

        public Wizard()
        {
            _pages = new WizardPageCollection(this);

            _header.Visible = false;
            _header.BackColor = SystemColors.Window;
            _headerTitle.AutoSize = false;
            _headerTitle.Font = new Font(Font, FontStyle.Bold);
            _headerDescription.AutoSize = false;
            _header.Controls.Add(_headerTitle);
            _header.Controls.Add(_headerDescription);

            _backButton.Text = "< Back";
            _nextButton.Text = "Next >";
            _finishButton.Text = "Finish";
            _cancelButton.Text = "Cancel";
            _helpButton.Text = "Help";
            _backButton.Click += (s, e) => Step(-1);
            _nextButton.Click += (s, e) => Step(+1);
            _finishButton.Click += (s, e) => FinishButtonClick?.Invoke(this, new CancelEventArgs());
            _helpButton.Click += (s, e) => HelpButtonClick?.Invoke(this, new CancelEventArgs());
            _cancelButton.Click += (s, e) => CloseForm();
            _footer.Controls.AddRange(new Control[] { _helpButton, _backButton, _nextButton, _finishButton, _cancelButton });
            _footer.TabIndex = 1;

            Controls.Add(_header);
            Controls.Add(_footer);
            UpdateButtons();
        }

        public WizardPageCollection WizardPages
        {
            get { return _pages; }
        }

        /// <summary>Position of the shown page in WizardPages, or -1.</summary>
        public int SelectedPageIndex
        {
            get { return _selectedPage == null ? -1 : _pages.IndexOf(_selectedPage); }
        }

        public string BackButtonText
        {
            get { return _backButton.Text; }
            set { _backButton.Text = value; }
        }

        public int FinishButtonTabIndex
        {
            get { return _finishButton.TabIndex; }
            set { _finishButton.TabIndex = value; }
        }

        /// <summary>With FinishAndNext, Enter on the form presses Next, or Finish on the last page.</summary>
        public eWizardFormAcceptButton FormAcceptButton { get; set; }

        public ElementStyle HeaderStyle
        {
            get { return _headerStyle; }
        }

        public ElementStyle FooterStyle
        {
            get { return _footerStyle; }
        }

        public Font HeaderCaptionFont
        {
            get { return _headerTitle.Font; }
            set { _headerTitle.Font = value; }
        }

        public Font HeaderDescriptionFont
        {
            get { return _headerDescription.Font; }
            set { _headerDescription.Font = value; }
        }

        public int HeaderDescriptionIndent
        {
            get { return _headerDescriptionIndent; }
            set
            {
                _headerDescriptionIndent = value;
                PerformLayout();
            }
        }

        public string LicenseKey { get; set; }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (_pages == null)
            {
                return;
            }
            Size client = ClientSize;
            bool header = _selectedPage != null && _selectedPage.InteriorPage;
            int top = header ? HeaderHeight : 0;

            _header.Visible = header;
            _header.SetBounds(0, 0, client.Width, HeaderHeight);
            _headerTitle.SetBounds(8, 6, Math.Max(0, client.Width - 16), _headerTitle.Font.Height + 4);
            _headerDescription.SetBounds(8 + _headerDescriptionIndent, _headerTitle.Bottom + 2,
                Math.Max(0, client.Width - 16 - _headerDescriptionIndent), Math.Max(0, HeaderHeight - _headerTitle.Bottom - 4));

            _footer.SetBounds(0, Math.Max(0, client.Height - FooterHeight), client.Width, FooterHeight);
            int y = (FooterHeight - 23) / 2;
            int x = client.Width - 8;
            foreach (Button button in new[] { _cancelButton, _finishButton, _nextButton, _backButton })
            {
                x -= 75;
                button.SetBounds(x, y, 75, 23);
                x -= button == _finishButton ? 12 : 4;
            }
            _helpButton.SetBounds(8, y, 75, 23);

            foreach (WizardPage page in _pages)
            {
                page.SetBounds(0, top, client.Width, Math.Max(0, client.Height - FooterHeight - top));
            }
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            UpdateButtons();
        }

        internal void PagesChanged(WizardPage removed)
        {
            if (_selectedPage == null || removed == _selectedPage || !_pages.Contains(_selectedPage))
            {
                ShowPage(_pages.Count > 0 ? _pages[0] : null);
            }
            else
            {
                UpdateButtons();
            }
        }

        private void Step(int step)
        {
            int index = SelectedPageIndex + step;
            if (_selectedPage == null || index < 0 || index >= _pages.Count)
            {
                return;
            }
            WizardPage oldPage = _selectedPage;
            WizardPage newPage = _pages[index];

            WizardCancelPageChangeEventArgs e = new WizardCancelPageChangeEventArgs(oldPage, newPage);
            WizardPageChanging?.Invoke(this, e);
            if (e.Cancel)
            {
                return;
            }
            e = new WizardCancelPageChangeEventArgs(oldPage, newPage);
            newPage.RaiseBeforePageDisplayed(e);
            if (e.Cancel)
            {
                return;
            }
            ShowPage(newPage);
        }

        private void ShowPage(WizardPage page)
        {
            _selectedPage = page;
            foreach (WizardPage p in _pages)
            {
                p.Visible = p == page;
            }
            if (page != null)
            {
                _headerTitle.Text = page.PageTitle;
                _headerDescription.Text = page.PageDescription;
                if (!page.Style.BackColor.IsEmpty)
                {
                    page.BackColor = page.Style.BackColor;
                }
            }
            ApplyStyles();
            UpdateButtons();
            PerformLayout();
        }

        /// <summary>
        /// Only BackColor is taken from HeaderStyle and FooterStyle, as ShowPage also does with a
        /// page's Style; other ElementStyle settings, such as a second colour for a gradient, have
        /// no effect in this stub, unlike DotNetBar, which draws them.
        /// </summary>
        private void ApplyStyles()
        {
            if (!_headerStyle.BackColor.IsEmpty)
            {
                _header.BackColor = _headerStyle.BackColor;
            }
            if (!_footerStyle.BackColor.IsEmpty)
            {
                _footer.BackColor = _footerStyle.BackColor;
            }
        }

        private void UpdateButtons()
        {
            int index = SelectedPageIndex;
            bool last = index == _pages.Count - 1;
            _backButton.Enabled = index > 0;
            _nextButton.Enabled = index >= 0 && !last;
            _finishButton.Enabled = index >= 0 && last;

            Form form = FindForm();
            if (form != null && FormAcceptButton == eWizardFormAcceptButton.FinishAndNext)
            {
                form.AcceptButton = last ? _finishButton : _nextButton;
            }
        }

        private void CloseForm()
        {
            Form form = FindForm();
            if (form != null)
            {
                form.DialogResult = DialogResult.Cancel;
                form.Close();
            }
        }
    }

    /// <summary>The pages of a Wizard, in the order Back and Next go through them.</summary>
    public class WizardPageCollection : Collection<WizardPage>
    {
        private readonly Wizard _owner;

        internal WizardPageCollection(Wizard owner)
        {
            _owner = owner;
        }

        public void AddRange(IEnumerable<WizardPage> pages)
        {
            foreach (WizardPage page in pages)
            {
                Add(page);
            }
        }

        protected override void InsertItem(int index, WizardPage item)
        {
            base.InsertItem(index, item);
            item.Visible = false;
            _owner.Controls.Add(item);
            _owner.PagesChanged(null);
        }

        protected override void SetItem(int index, WizardPage item)
        {
            WizardPage old = this[index];
            _owner.Controls.Remove(old);
            base.SetItem(index, item);
            item.Visible = false;
            _owner.Controls.Add(item);
            _owner.PagesChanged(old);
        }

        protected override void RemoveItem(int index)
        {
            WizardPage old = this[index];
            base.RemoveItem(index);
            _owner.Controls.Remove(old);
            _owner.PagesChanged(old);
        }

        protected override void ClearItems()
        {
            foreach (WizardPage page in this)
            {
                _owner.Controls.Remove(page);
            }
            base.ClearItems();
            _owner.PagesChanged(null);
        }
    }

    /// <summary>One page of a Wizard. An interior page shows PageTitle and PageDescription in the wizard's header.</summary>
    public class WizardPage : Panel
    {
        private readonly ElementStyle _style = new ElementStyle();
        private readonly ElementStyle _styleMouseDown = new ElementStyle();
        private readonly ElementStyle _styleMouseOver = new ElementStyle();

        public event WizardCancelPageChangeEventHandler BeforePageDisplayed;

        public bool AntiAlias { get; set; }

        public bool InteriorPage { get; set; } = true;

        public string PageTitle { get; set; }

        public string PageDescription { get; set; }

        public ElementStyle Style
        {
            get { return _style; }
        }

        public ElementStyle StyleMouseDown
        {
            get { return _styleMouseDown; }
        }

        public ElementStyle StyleMouseOver
        {
            get { return _styleMouseOver; }
        }

        internal void RaiseBeforePageDisplayed(WizardCancelPageChangeEventArgs e)
        {
            BeforePageDisplayed?.Invoke(this, e);
        }
    }

    /// <summary>Data of a page change: the page shown and the page about to be shown.</summary>
    public class WizardCancelPageChangeEventArgs : CancelEventArgs
    {
        internal WizardCancelPageChangeEventArgs(WizardPage oldPage, WizardPage newPage)
        {
            OldPage = oldPage;
            NewPage = newPage;
        }

        public WizardPage OldPage { get; }

        public WizardPage NewPage { get; }
    }
}
