// Stand-in for DevComponents.DotNetBar.Controls.TextBoxX (DevComponents.DotNetBar2.dll): a Windows
// Forms TextBox.

using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>
    /// A text box whose border style and watermark text are kept but not drawn.
    /// </summary>
    public class TextBoxX : TextBox
    {
        private readonly ElementStyle m_Border = new ElementStyle();

        public ElementStyle Border
        {
            get { return m_Border; }
        }

        public string WatermarkText { get; set; }
    }
}
