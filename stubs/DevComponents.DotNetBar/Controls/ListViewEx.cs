// Stand-in for DevComponents.DotNetBar.Controls.ListViewEx (DevComponents.DotNetBar2.dll): a
// Windows Forms ListView.

using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>
    /// A list view whose border style is kept but not drawn.
    /// </summary>
    public class ListViewEx : ListView
    {
        private readonly ElementStyle m_Border = new ElementStyle();

        public ElementStyle Border
        {
            get { return m_Border; }
        }
    }
}
