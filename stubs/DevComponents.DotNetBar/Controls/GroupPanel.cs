// Stand-in for DevComponents.DotNetBar.Controls.GroupPanel (DevComponents.DotNetBar2.dll): a
// Windows Forms Panel that keeps the style settings and draws the border lines they ask for, with
// its Text as a caption above the controls.

using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>
    /// A panel that groups controls. Of its style, only the solid border sides and their widths
    /// are drawn; the colour-scheme, gradient, corner and shadow settings are kept but not drawn.
    /// A Text is the caption: it takes a strip at the top, outside the client area, so that the
    /// controls' locations count from below it, as in DotNetBar.
    /// </summary>
    public class GroupPanel : Panel
    {
        private const int WM_NCCALCSIZE = 0x83;
        private const int WM_NCPAINT = 0x85;

        private readonly GroupPanelStyle m_Style = new GroupPanelStyle();

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left, Top, Right, Bottom;
        }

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

        /// <summary>
        /// Height of the caption strip; 0 without a Text.
        /// </summary>
        private int CaptionHeight
        {
            get { return string.IsNullOrEmpty(Text) ? 0 : Font.Height + 4; }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (IsHandleCreated)
            {
                RecreateHandle();
            }
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_NCCALCSIZE && CaptionHeight > 0)
            {
                base.WndProc(ref m);
                // The message's data starts with the client rectangle, whatever its form.
                RECT rc = (RECT)Marshal.PtrToStructure(m.LParam, typeof(RECT));
                rc.Top += CaptionHeight;
                Marshal.StructureToPtr(rc, m.LParam, false);
                return;
            }
            if (m.Msg == WM_NCPAINT && CaptionHeight > 0 && PaintCaption(ref m))
            {
                return;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Draws the caption on the background the panel shows. Mono gives a control's non-client
        /// area to paint only through its XplatUI layer; false where that is not found.
        /// </summary>
        private bool PaintCaption(ref Message m)
        {
            Type xplatui = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
            BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            MethodInfo start = (xplatui == null) ? null : xplatui.GetMethod("PaintEventStart", flags);
            MethodInfo end = (xplatui == null) ? null : xplatui.GetMethod("PaintEventEnd", flags);
            if (start == null || end == null)
            {
                return false;
            }

            object[] args = { m, Handle, false };
            PaintEventArgs pe = (PaintEventArgs)start.Invoke(null, args);
            Control background = this;
            while (background.BackColor.A == 0 && background.Parent != null)
            {
                background = background.Parent;
            }
            Rectangle rcCaption = new Rectangle(0, 0, Width, CaptionHeight);
            using (Brush brush = new SolidBrush(background.BackColor))
            {
                pe.Graphics.FillRectangle(brush, rcCaption);
            }
            rcCaption.X += 4;
            TextRenderer.DrawText(pe.Graphics, Text, Font, rcCaption, ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            m = (Message)args[0];
            end.Invoke(null, new object[] { m, Handle, false, pe });
            return true;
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
        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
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
