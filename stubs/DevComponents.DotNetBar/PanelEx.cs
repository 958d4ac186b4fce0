// Stand-in for DevComponents.DotNetBar.PanelEx and its ItemStyle (DevComponents.DotNetBar2.dll):
// a Windows Forms Panel that keeps the style settings.

using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>
    /// A panel whose colour-scheme, gradient and border settings are kept but not drawn.
    /// </summary>
    public class PanelEx : Panel
    {
        private readonly ItemStyle m_Style = new ItemStyle();

        public PanelEx()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw, true);
        }

        public Color CanvasColor { get; set; }

        public eDotNetBarStyle ColorSchemeStyle { get; set; }

        /// <summary>
        /// The panel's style; its properties are set one by one by the designer code.
        /// </summary>
        public ItemStyle Style
        {
            get { return m_Style; }
        }
    }

    /// <summary>
    /// Style settings of a <see cref="PanelEx"/> or of an <see cref="ExpandablePanel"/>'s title.
    /// </summary>
    public class ItemStyle
    {
        private readonly ItemStyleColor m_BackColor1 = new ItemStyleColor();
        private readonly ItemStyleColor m_BackColor2 = new ItemStyleColor();
        private readonly ItemStyleColor m_BorderColor = new ItemStyleColor();
        private readonly ItemStyleColor m_ForeColor = new ItemStyleColor();

        public StringAlignment Alignment { get; set; }
        public ItemStyleColor BackColor1 { get { return m_BackColor1; } }
        public ItemStyleColor BackColor2 { get { return m_BackColor2; } }
        public ItemStyleColor BorderColor { get { return m_BorderColor; } }
        public ItemStyleColor ForeColor { get { return m_ForeColor; } }
        public eBorderType Border { get; set; }
        public eBorderSide BorderSide { get; set; }
        public int GradientAngle { get; set; }

        /// <summary>
        /// Space left of the text, in pixels.
        /// </summary>
        public int MarginLeft { get; set; }
    }

    /// <summary>
    /// A colour of an <see cref="ItemStyle"/>: a fixed colour or a part of the colour scheme.
    /// </summary>
    public class ItemStyleColor
    {
        public eColorSchemePart ColorSchemePart { get; set; }
        public Color Color { get; set; }
    }
}
