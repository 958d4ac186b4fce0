// Stand-in for the DotNetBar tab controls (DevComponents.DotNetBar2.dll): TabStrip (a row of tabs
// that raises events), TabControl (a TabStrip over panels, showing the selected tab's panel),
// TabItem and TabControlPanel.

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>
    /// Look of a tab row; kept, not drawn.
    /// </summary>
    public enum eTabStripStyle
    {
        Office2007Document
    }

    /// <summary>
    /// How tabs are sized; kept, not drawn (FixedTabSize sets a fixed width).
    /// </summary>
    public enum eTabLayoutType
    {
        FixedWithNavigationBox
    }

    /// <summary>
    /// Where a tab's close button sits; the stand-in draws it on the right.
    /// </summary>
    public enum eTabCloseButtonPosition
    {
        Right
    }

    /// <summary>
    /// What started a change: code, the mouse or the keyboard.
    /// </summary>
    public enum eEventSource
    {
        Code,
        Mouse,
        Keyboard
    }

    public class TabStripTabChangedEventArgs : EventArgs
    {
        public TabStripTabChangedEventArgs(TabItem oldTab, TabItem newTab, eEventSource source)
        {
            OldTab = oldTab;
            NewTab = newTab;
            EventSource = source;
        }

        public TabItem OldTab { get; private set; }
        public TabItem NewTab { get; private set; }
        public eEventSource EventSource { get; private set; }
    }

    /// <summary>
    /// Cancel keeps the old tab selected.
    /// </summary>
    public class TabStripTabChangingEventArgs : TabStripTabChangedEventArgs
    {
        public TabStripTabChangingEventArgs(TabItem oldTab, TabItem newTab, eEventSource source)
            : base(oldTab, newTab, source)
        {
        }

        public bool Cancel { get; set; }
    }

    /// <summary>
    /// Data of TabItemClose; Cancel keeps the tab.
    /// </summary>
    public class TabStripActionEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// One tab. AttachedControl is the control it shows (a TabControlPanel in a TabControl).
    /// </summary>
    public class TabItem : Component
    {
        private string m_sText = string.Empty;
        private bool m_bVisible = true;

        public TabItem()
        {
            CloseButtonVisible = true;
        }

        public TabItem(IContainer container) : this()
        {
            container.Add(this);
        }

        public string Name { get; set; }
        public object Tag { get; set; }
        public Image Image { get; set; }
        public Control AttachedControl { get; set; }

        /// <summary>
        /// Whether this tab shows a close button while its strip's CloseButtonOnTabsVisible is on.
        /// </summary>
        public bool CloseButtonVisible { get; set; }

        /// <summary>
        /// The strip the tab was added to.
        /// </summary>
        public TabStrip Parent { get; internal set; }

        public string Text
        {
            get { return m_sText; }
            set
            {
                m_sText = value ?? string.Empty;
                Refresh();
            }
        }

        /// <summary>
        /// A hidden tab keeps its place but takes no room in the row.
        /// </summary>
        public bool Visible
        {
            get { return m_bVisible; }
            set
            {
                m_bVisible = value;
                Refresh();
            }
        }

        private void Refresh()
        {
            if (Parent != null)
            {
                Parent.Invalidate();
            }
        }
    }

    /// <summary>
    /// The tabs of a TabStrip, in order.
    /// </summary>
    public class TabsCollection : Collection<TabItem>
    {
        private readonly TabStrip m_Owner;

        internal TabsCollection(TabStrip owner)
        {
            m_Owner = owner;
        }

        protected override void InsertItem(int index, TabItem item)
        {
            base.InsertItem(index, item);
            item.Parent = m_Owner;
            m_Owner.TabAdded();
        }

        protected override void RemoveItem(int index)
        {
            TabItem item = this[index];
            base.RemoveItem(index);
            item.Parent = null;
            m_Owner.TabRemoved(item, index);
        }
    }

    /// <summary>
    /// A row of tabs, each as wide as its text (or FixedTabSize.Width), the selected one in
    /// SelectedTabFont. A click selects a tab or, on its close button, raises TabItemClose.
    /// SelectedTabChanged is raised whenever the selection changes: by a click, by code, or because
    /// the first tab was added or the selected one removed. With AutoSelectAttachedControl the
    /// selected tab's AttachedControl is shown and brought to front, the other tabs' are hidden.
    /// </summary>
    public class TabStrip : Control
    {
        private const int CloseButtonWidth = 14;

        private readonly TabsCollection m_Tabs;
        private TabItem m_SelectedTab;
        private int m_nPendingSelectedIndex = -1;

        public delegate void SelectedTabChangedEventHandler(object sender, TabStripTabChangedEventArgs e);
        public delegate void SelectedTabChangingEventHandler(object sender, TabStripTabChangingEventArgs e);
        public delegate void UserActionEventHandler(object sender, TabStripActionEventArgs e);

        public TabStrip()
        {
            m_Tabs = new TabsCollection(this);
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw |
                     ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            Height = 25;
        }

        public event SelectedTabChangingEventHandler SelectedTabChanging;
        public event SelectedTabChangedEventHandler SelectedTabChanged;
        public event UserActionEventHandler TabItemClose;

        public TabsCollection Tabs
        {
            get { return m_Tabs; }
        }

        public bool AutoSelectAttachedControl { get; set; }
        public bool CanReorderTabs { get; set; }
        public bool CloseButtonOnTabsAlwaysDisplayed { get; set; }
        public bool CloseButtonOnTabsVisible { get; set; }
        public bool CloseButtonVisible { get; set; }
        public eTabCloseButtonPosition CloseButtonPosition { get; set; }
        public Font SelectedTabFont { get; set; }
        public eTabStripStyle Style { get; set; }
        public eTabLayoutType TabLayoutType { get; set; }
        public Size FixedTabSize { get; set; }

        public TabItem SelectedTab
        {
            get { return m_SelectedTab; }
            set { Select(value, eEventSource.Code); }
        }

        /// <summary>
        /// An index set before its tab is added is applied when that tab comes.
        /// </summary>
        public int SelectedTabIndex
        {
            get { return (m_SelectedTab == null) ? -1 : m_Tabs.IndexOf(m_SelectedTab); }
            set
            {
                m_nPendingSelectedIndex = value;
                if (value >= 0 && value < m_Tabs.Count)
                {
                    m_nPendingSelectedIndex = -1;
                    Select(m_Tabs[value], eEventSource.Code);
                }
            }
        }

        /// <summary>
        /// The visible tab at that point of the strip (client coordinates), or null.
        /// </summary>
        public TabItem HitTest(int x, int y)
        {
            if (y < 0 || y >= Height)
            {
                return null;
            }
            foreach (TabItem tab in m_Tabs)
            {
                Rectangle rc = GetTabBounds(tab);
                if (rc.Width > 0 && x >= rc.Left && x < rc.Right)
                {
                    return tab;
                }
            }
            return null;
        }

        internal void TabAdded()
        {
            if (m_nPendingSelectedIndex >= 0 && m_nPendingSelectedIndex < m_Tabs.Count)
            {
                SelectedTabIndex = m_nPendingSelectedIndex;
            }
            else if (m_SelectedTab == null)
            {
                Select(m_Tabs[0], eEventSource.Code);
            }
            Invalidate();
        }

        internal void TabRemoved(TabItem tab, int index)
        {
            if (tab == m_SelectedTab)
            {
                m_SelectedTab = null;
                Select((m_Tabs.Count == 0) ? null : m_Tabs[Math.Max(0, index - 1)], eEventSource.Code);
            }
            Invalidate();
        }

        private void Select(TabItem tab, eEventSource source)
        {
            if (tab == m_SelectedTab)
            {
                return;
            }
            TabItem oldTab = m_SelectedTab;
            TabStripTabChangingEventArgs changing = new TabStripTabChangingEventArgs(oldTab, tab, source);
            if (SelectedTabChanging != null)
            {
                SelectedTabChanging(this, changing);
            }
            if (changing.Cancel)
            {
                return;
            }
            m_SelectedTab = tab;
            if (AutoSelectAttachedControl)
            {
                foreach (TabItem other in m_Tabs)
                {
                    if (other.AttachedControl != null)
                    {
                        other.AttachedControl.Visible = (other == tab);
                    }
                }
                if (tab != null && tab.AttachedControl != null)
                {
                    tab.AttachedControl.BringToFront();
                }
            }
            Invalidate();
            if (SelectedTabChanged != null)
            {
                SelectedTabChanged(this, new TabStripTabChangedEventArgs(oldTab, tab, source));
            }
        }

        private bool HasCloseButton(TabItem tab)
        {
            return CloseButtonOnTabsVisible && tab.CloseButtonVisible;
        }

        /// <summary>
        /// Empty for a hidden tab.
        /// </summary>
        private Rectangle GetTabBounds(TabItem target)
        {
            int x = 0;
            foreach (TabItem tab in m_Tabs)
            {
                if (!tab.Visible)
                {
                    continue;
                }
                Font font = (tab == m_SelectedTab && SelectedTabFont != null) ? SelectedTabFont : Font;
                int nWidth = (FixedTabSize.Width > 0) ? FixedTabSize.Width
                    : TextRenderer.MeasureText(tab.Text, font).Width + 16 + (HasCloseButton(tab) ? CloseButtonWidth : 0);
                if (tab == target)
                {
                    return new Rectangle(x, 0, nWidth, Height);
                }
                x += nWidth;
            }
            return Rectangle.Empty;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, Height - 1, Width, Height - 1);
            foreach (TabItem tab in m_Tabs)
            {
                Rectangle rc = GetTabBounds(tab);
                if (rc.Width == 0)
                {
                    continue;
                }
                bool bSelected = (tab == m_SelectedTab);
                Rectangle rcTab = new Rectangle(rc.X, rc.Y + 2, rc.Width - 2, rc.Height - 3);
                e.Graphics.FillRectangle(bSelected ? SystemBrushes.Window : SystemBrushes.ControlLight, rcTab);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, rcTab);
                Rectangle rcText = new Rectangle(rcTab.X, rcTab.Y, rcTab.Width - (HasCloseButton(tab) ? CloseButtonWidth : 0), rcTab.Height);
                TextRenderer.DrawText(e.Graphics, tab.Text, (bSelected && SelectedTabFont != null) ? SelectedTabFont : Font, rcText,
                    ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                if (HasCloseButton(tab))
                {
                    int cx = rcTab.Right - CloseButtonWidth / 2 - 2;
                    int cy = rcTab.Top + rcTab.Height / 2;
                    e.Graphics.DrawLine(SystemPens.ControlText, cx - 3, cy - 3, cx + 3, cy + 3);
                    e.Graphics.DrawLine(SystemPens.ControlText, cx - 3, cy + 3, cx + 3, cy - 3);
                }
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            TabItem tab = HitTest(e.X, e.Y);
            if (tab == null)
            {
                return;
            }
            if (HasCloseButton(tab) && e.X >= GetTabBounds(tab).Right - CloseButtonWidth - 4)
            {
                TabStripActionEventArgs args = new TabStripActionEventArgs();
                if (TabItemClose != null)
                {
                    TabItemClose(this, args);
                }
                if (!args.Cancel && m_Tabs.Contains(tab))
                {
                    m_Tabs.Remove(tab);
                }
            }
            else
            {
                Select(tab, eEventSource.Mouse);
            }
        }
    }

    /// <summary>
    /// A TabStrip on top of the tabs' panels (TabControlPanel, added to Controls and docked to
    /// fill). Only the selected tab's panel is shown: a panel of another tab that is made visible
    /// is hidden again.
    /// </summary>
    public class TabControl : Control, ISupportInitialize
    {
        private readonly TabStrip m_Strip = new TabStrip();

        public TabControl()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            m_Strip.Dock = DockStyle.Top;
            m_Strip.Height = 26;
            m_Strip.AutoSelectAttachedControl = true;
            m_Strip.SelectedTabChanging += delegate(object sender, TabStripTabChangingEventArgs e)
            {
                if (SelectedTabChanging != null)
                {
                    SelectedTabChanging(this, e);
                }
            };
            m_Strip.SelectedTabChanged += delegate(object sender, TabStripTabChangedEventArgs e)
            {
                if (SelectedTabChanged != null)
                {
                    SelectedTabChanged(this, e);
                }
            };
            Controls.Add(m_Strip);
        }

        public event TabStrip.SelectedTabChangingEventHandler SelectedTabChanging;
        public event TabStrip.SelectedTabChangedEventHandler SelectedTabChanged;

        public TabsCollection Tabs { get { return m_Strip.Tabs; } }
        public TabItem SelectedTab { get { return m_Strip.SelectedTab; } set { m_Strip.SelectedTab = value; } }
        public int SelectedTabIndex { get { return m_Strip.SelectedTabIndex; } set { m_Strip.SelectedTabIndex = value; } }
        public Font SelectedTabFont { get { return m_Strip.SelectedTabFont; } set { m_Strip.SelectedTabFont = value; } }
        public Size FixedTabSize { get { return m_Strip.FixedTabSize; } set { m_Strip.FixedTabSize = value; } }
        public bool CanReorderTabs { get; set; }
        public bool CloseButtonOnTabsAlwaysDisplayed { get; set; }
        public eTabLayoutType TabLayoutType { get; set; }
        public eTabStripStyle Style { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control != m_Strip)
            {
                // Docked last, the strip keeps its row above the panels that fill the rest.
                m_Strip.SendToBack();
                e.Control.VisibleChanged += Panel_VisibleChanged;
            }
        }

        private void Panel_VisibleChanged(object sender, EventArgs e)
        {
            Control panel = (Control)sender;
            if (panel.Visible && SelectedTab != null && SelectedTab.AttachedControl != panel)
            {
                panel.Visible = false;
            }
        }
    }

    /// <summary>
    /// The page of a TabControl's tab.
    /// </summary>
    public class TabControlPanel : PanelEx
    {
        public TabItem TabItem { get; set; }
    }
}
