// Stand-in for DevComponents.DotNetBar.Controls.GroupPanel (DevComponents.DotNetBar2.dll): a
// Windows Forms Panel that keeps the style settings and draws the border lines they ask for.

using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>
    /// A panel that groups controls. Of its style, only the solid border sides and their widths
    /// are drawn; the colour-scheme, gradient, corner and shadow settings are kept but not drawn.
    /// </summary>
    public class GroupPanel : Panel
    {
        private readonly GroupPanelStyle m_Style = new GroupPanelStyle();

        public GroupPanel()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw, true);
        }

        public Color CanvasColor { get; set; }

        public eDotNetBarStyle ColorSchemeStyle { get; set; }

        public bool IsShadowEnabled { get; set; }

        /// <summary>
        /// The panel's style; its properties are set one by one by the designer code.
        /// </summary>
        public GroupPanelStyle Style
        {
            get { return m_Style; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Rectangle rc = ClientRectangle;
            using (var brush = new SolidBrush(SystemColors.ControlDark))
            {
                if (m_Style.BorderTop == eStyleBorderType.Solid)
                {
                    e.Graphics.FillRectangle(brush, rc.Left, rc.Top, rc.Width, m_Style.BorderTopWidth);
                }
                if (m_Style.BorderBottom == eStyleBorderType.Solid)
                {
                    e.Graphics.FillRectangle(brush, rc.Left, rc.Bottom - m_Style.BorderBottomWidth, rc.Width, m_Style.BorderBottomWidth);
                }
                if (m_Style.BorderLeft == eStyleBorderType.Solid)
                {
                    e.Graphics.FillRectangle(brush, rc.Left, rc.Top, m_Style.BorderLeftWidth, rc.Height);
                }
                if (m_Style.BorderRight == eStyleBorderType.Solid)
                {
                    e.Graphics.FillRectangle(brush, rc.Right - m_Style.BorderRightWidth, rc.Top, m_Style.BorderRightWidth, rc.Height);
                }
            }
        }
    }

    /// <summary>
    /// Style settings of a <see cref="GroupPanel"/>.
    /// </summary>
    public class GroupPanelStyle
    {
        public eColorSchemePart BackColorSchemePart { get; set; }
        public eColorSchemePart BackColor2SchemePart { get; set; }
        public int BackColorGradientAngle { get; set; }

        public eStyleBorderType BorderTop { get; set; }
        public eStyleBorderType BorderBottom { get; set; }
        public eStyleBorderType BorderLeft { get; set; }
        public eStyleBorderType BorderRight { get; set; }
        public int BorderTopWidth { get; set; }
        public int BorderBottomWidth { get; set; }
        public int BorderLeftWidth { get; set; }
        public int BorderRightWidth { get; set; }
        public eColorSchemePart BorderColorSchemePart { get; set; }

        public int CornerDiameter { get; set; }
        public eCornerType CornerType { get; set; }

        public eColorSchemePart TextColorSchemePart { get; set; }
        public eStyleTextAlignment TextLineAlignment { get; set; }
    }
}
