// Stand-in for DevComponents.DotNetBar.ExpandablePanel (DevComponents.DotNetBar2.dll): a PanelEx
// under a title bar that folds the panel to its title and back, raising ExpandedChanged.

using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>
    /// Handles <see cref="ExpandablePanel.ExpandedChanged"/>.
    /// </summary>
    public delegate void ExpandChangeEventHandler(object sender, ExpandedChangeEventArgs e);

    /// <summary>
    /// Data of <see cref="ExpandablePanel.ExpandedChanged"/>.
    /// </summary>
    public class ExpandedChangeEventArgs : EventArgs
    {
        public ExpandedChangeEventArgs(bool bNewExpandedValue)
        {
            NewExpandedValue = bNewExpandedValue;
        }

        public bool NewExpandedValue { get; private set; }
    }

    /// <summary>
    /// A panel with a title bar of TitleHeight pixels; its controls are laid out below the title.
    /// A click on the title (with ExpandOnTitleClick) or on the title's button (ExpandButtonVisible)
    /// folds or unfolds it. Folding an undocked panel shrinks it to its title and unfolding gives
    /// its height back; a docked panel is sized by its parent, whose owner resizes it on
    /// ExpandedChanged.
    /// </summary>
    public class ExpandablePanel : PanelEx
    {
        private readonly ItemStyle m_TitleStyle = new ItemStyle();
        private string m_sTitleText = string.Empty;
        private int m_nTitleHeight = 26;
        private bool m_bExpanded = true;
        private int m_nExpandedHeight;

        public ExpandablePanel()
        {
            ExpandButtonVisible = true;
        }

        /// <summary>
        /// Raised whenever Expanded changes, by a click or by code.
        /// </summary>
        public event ExpandChangeEventHandler ExpandedChanged;

        public bool ExpandButtonVisible { get; set; }

        public bool ExpandOnTitleClick { get; set; }

        public ItemStyle TitleStyle
        {
            get { return m_TitleStyle; }
        }

        public string TitleText
        {
            get { return m_sTitleText; }
            set
            {
                m_sTitleText = value ?? string.Empty;
                Invalidate();
            }
        }

        public int TitleHeight
        {
            get { return m_nTitleHeight; }
            set
            {
                m_nTitleHeight = value;
                PerformLayout();
                Invalidate();
            }
        }

        public bool Expanded
        {
            get { return m_bExpanded; }
            set
            {
                if (m_bExpanded == value)
                {
                    return;
                }
                m_bExpanded = value;
                if (Dock == DockStyle.None)
                {
                    if (!value)
                    {
                        m_nExpandedHeight = Height;
                    }
                    Height = value ? m_nExpandedHeight : m_nTitleHeight;
                }
                Invalidate();
                if (ExpandedChanged != null)
                {
                    ExpandedChanged(this, new ExpandedChangeEventArgs(value));
                }
            }
        }

        /// <summary>
        /// The area below the title, where docked controls go.
        /// </summary>
        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle rc = base.DisplayRectangle;
                return new Rectangle(rc.X, rc.Y + m_nTitleHeight, rc.Width, Math.Max(0, rc.Height - m_nTitleHeight));
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Rectangle rcTitle = new Rectangle(0, 0, Width - 1, m_nTitleHeight - 1);
            e.Graphics.FillRectangle(SystemBrushes.ControlLight, rcTitle);
            e.Graphics.DrawRectangle(SystemPens.ControlDark, rcTitle);
            Rectangle rcText = new Rectangle(m_TitleStyle.MarginLeft, 0, Width - m_TitleStyle.MarginLeft - m_nTitleHeight, m_nTitleHeight);
            TextRenderer.DrawText(e.Graphics, m_sTitleText, Font, rcText, ForeColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);

            if (ExpandButtonVisible)
            {
                // A small triangle: pointing up while expanded (click to fold), down while folded.
                int x = Width - m_nTitleHeight / 2;
                int y = m_nTitleHeight / 2;
                Point[] arrow = m_bExpanded
                    ? new[] { new Point(x - 5, y + 3), new Point(x + 5, y + 3), new Point(x, y - 3) }
                    : new[] { new Point(x - 5, y - 3), new Point(x + 5, y - 3), new Point(x, y + 3) };
                e.Graphics.FillPolygon(SystemBrushes.ControlText, arrow);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);

            bool bOnButton = ExpandButtonVisible && e.X >= Width - m_nTitleHeight;
            if (e.Y < m_nTitleHeight && (ExpandOnTitleClick || bOnButton))
            {
                Expanded = !Expanded;
            }
        }
    }
}
