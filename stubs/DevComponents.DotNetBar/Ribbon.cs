// Stand-in for the DotNetBar ribbon (DevComponents.DotNetBar2.dll): RibbonControl with its tabs
// (RibbonTabItem) and panels (RibbonPanel), RibbonBar, and the items they hold (ButtonItem,
// LabelItem, Office2007StartButton, ItemContainer, GalleryContainer), as Windows Forms controls.

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>
    /// What a button shows; the stand-in always shows its image above its text.
    /// </summary>
    public enum eButtonStyle
    {
        ImageAndText
    }

    /// <summary>
    /// Which image list size a button uses; kept only (the designer writes -1, NotSet).
    /// </summary>
    public enum eButtonImageListSelection
    {
        NotSet = -1
    }

    public enum eOrientation
    {
        Horizontal,
        Vertical
    }

    public enum eHorizontalItemsAlignment
    {
        Left,
        Right
    }

    public enum eHotTrackingStyle
    {
        Image
    }

    /// <summary>
    /// Items in order; a bar shows each item's control as it is added.
    /// </summary>
    public class SubItemsCollection : Collection<BaseItem>
    {
        private readonly Action<BaseItem> m_Added;

        internal SubItemsCollection(Action<BaseItem> added)
        {
            m_Added = added;
        }

        public void AddRange(BaseItem[] items)
        {
            foreach (BaseItem item in items)
            {
                Add(item);
            }
        }

        protected override void InsertItem(int index, BaseItem item)
        {
            base.InsertItem(index, item);
            if (m_Added != null)
            {
                m_Added(item);
            }
        }
    }

    /// <summary>
    /// An item of a bar or container. HostControl is the control that shows it on a RibbonBar
    /// (null for items that show nothing there).
    /// </summary>
    public class BaseItem : Component
    {
        private readonly SubItemsCollection m_SubItems = new SubItemsCollection(null);

        public string Name { get; set; }
        public bool BeginGroup { get; set; }
        public bool CanCustomize { get; set; }

        public SubItemsCollection SubItems
        {
            get { return m_SubItems; }
        }

        public virtual string Text { get; set; }

        internal virtual Control HostControl
        {
            get { return null; }
        }
    }

    /// <summary>
    /// A button, shown as a flat Windows Forms button with its image above its text.
    /// </summary>
    public class ButtonItem : BaseItem
    {
        private readonly Button m_Button = new Button();

        public ButtonItem()
        {
            m_Button.FlatStyle = FlatStyle.Flat;
            m_Button.FlatAppearance.BorderSize = 0;
            m_Button.TextImageRelation = TextImageRelation.ImageAboveText;
            m_Button.AutoSize = true;
            m_Button.MinimumSize = new Size(48, 60);
            m_Button.Click += delegate(object sender, EventArgs e)
            {
                if (Click != null)
                {
                    Click(this, e);
                }
            };
        }

        public event EventHandler Click;

        public override string Text
        {
            get { return m_Button.Text; }
            set { m_Button.Text = value; }
        }

        public Image Image
        {
            get { return m_Button.Image; }
            set { m_Button.Image = value; }
        }

        public bool Enabled
        {
            get { return m_Button.Enabled; }
            set { m_Button.Enabled = value; }
        }

        public Image ImageSmall { get; set; }
        public eButtonStyle ButtonStyle { get; set; }
        public eButtonColor ColorTable { get; set; }
        public eButtonImageListSelection ImageListSizeSelection { get; set; }
        public int ImagePaddingHorizontal { get; set; }
        public int ImagePaddingVertical { get; set; }
        public int SubItemsExpandWidth { get; set; }

        internal override Control HostControl
        {
            get { return m_Button; }
        }
    }

    /// <summary>
    /// The round application button of an Office 2007 ribbon; kept, not shown.
    /// </summary>
    public class Office2007StartButton : ButtonItem
    {
        public bool AutoExpandOnClick { get; set; }
        public eHotTrackingStyle HotTrackingStyle { get; set; }
        public bool ShowSubItems { get; set; }
    }

    /// <summary>
    /// A tab of a RibbonControl; its Panel is the RibbonPanel below the tab row.
    /// </summary>
    public class RibbonTabItem : ButtonItem
    {
        public bool Checked { get; set; }
        public RibbonPanel Panel { get; set; }
    }

    /// <summary>
    /// A label with an image before its text.
    /// </summary>
    public class LabelItem : BaseItem
    {
        private readonly Label m_Label = new Label();

        public LabelItem()
        {
            m_Label.ImageAlign = ContentAlignment.MiddleLeft;
            m_Label.TextAlign = ContentAlignment.MiddleRight;
            m_Label.Size = new Size(40, 60);
        }

        public override string Text
        {
            get { return m_Label.Text; }
            set { m_Label.Text = value; }
        }

        public Image Image
        {
            get { return m_Label.Image; }
            set { m_Label.Image = value; }
        }

        public eBorderSide BorderSide { get; set; }
        public eBorderType BorderType { get; set; }
        public int PaddingBottom { get; set; }
        public int PaddingTop { get; set; }
        public bool Stretch { get; set; }

        internal override Control HostControl
        {
            get { return m_Label; }
        }
    }

    /// <summary>
    /// Lays out its SubItems; kept, not shown.
    /// </summary>
    public class ItemContainer : BaseItem
    {
        private readonly ElementStyle m_BackgroundStyle = new ElementStyle();

        public ElementStyle BackgroundStyle
        {
            get { return m_BackgroundStyle; }
        }

        public eOrientation LayoutOrientation { get; set; }
        public eHorizontalItemsAlignment HorizontalItemAlignment { get; set; }
        public Size MinimumSize { get; set; }
        public int ItemSpacing { get; set; }
    }

    public class GalleryContainer : ItemContainer
    {
        public bool EnableGalleryPopup { get; set; }
        public bool MultiLine { get; set; }
        public bool PopupUsesStandardScrollbars { get; set; }
    }

    /// <summary>
    /// A group of a ribbon panel: its items side by side from the left, its Text as caption along
    /// the bottom. Controls added to it keep their places.
    /// </summary>
    public class RibbonBar : Control
    {
        private readonly SubItemsCollection m_Items;

        public RibbonBar()
        {
            m_Items = new SubItemsCollection(ItemAdded);
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public SubItemsCollection Items
        {
            get { return m_Items; }
        }

        public bool AutoOverflowEnabled { get; set; }
        public bool AutoSizeItems { get; set; }
        public string LicenseKey { get; set; }
        public eDotNetBarStyle Style { get; set; }

        private void ItemAdded(BaseItem item)
        {
            if (item.HostControl != null)
            {
                Controls.Add(item.HostControl);
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            int x = 3;
            foreach (BaseItem item in m_Items)
            {
                if (item.HostControl != null)
                {
                    item.HostControl.Location = new Point(x, 2);
                    x += item.HostControl.Width + 2;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle rcCaption = new Rectangle(0, Height - 17, Width - 1, 16);
            e.Graphics.FillRectangle(SystemBrushes.ControlLight, rcCaption);
            e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
            TextRenderer.DrawText(e.Graphics, Text, Font, rcCaption, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }

    /// <summary>
    /// The panel of a ribbon tab, holding RibbonBars.
    /// </summary>
    public class RibbonPanel : PanelEx
    {
    }

    /// <summary>
    /// A ribbon: a row with the captions of its RibbonTabItems, above the panel (docked to fill).
    /// </summary>
    public class RibbonControl : Control
    {
        private const int TabRowHeight = 25;

        private readonly SubItemsCollection m_Items;

        public RibbonControl()
        {
            m_Items = new SubItemsCollection(delegate { Invalidate(); });
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public SubItemsCollection Items
        {
            get { return m_Items; }
        }

        public bool EnableQatPlacement { get; set; }
        public bool KeyTipsEnabled { get; set; }
        public Font KeyTipsFont { get; set; }
        public eDotNetBarStyle Style { get; set; }
        public int TabGroupHeight { get; set; }
        public bool UseCustomizeDialog { get; set; }

        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle rc = base.DisplayRectangle;
                return new Rectangle(rc.X, rc.Y + TabRowHeight, rc.Width, Math.Max(0, rc.Height - TabRowHeight));
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int x = 4;
            foreach (BaseItem item in m_Items)
            {
                Size size = TextRenderer.MeasureText(item.Text, Font);
                Rectangle rc = new Rectangle(x, 3, size.Width + 16, TabRowHeight - 3);
                e.Graphics.FillRectangle(SystemBrushes.Window, rc);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, rc);
                TextRenderer.DrawText(e.Graphics, item.Text, Font, rc, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                x = rc.Right + 2;
            }
        }
    }
}
