using System.Windows.Forms;

namespace Melretro.PointAdmin.QuickLink
{
    public partial class controlQuickAdmin : UserControl
    {
        /// <summary>
        /// Handlers get the clicked link item and whether a new window was asked for.
        /// </summary>
        public delegate void LinkClicked(LinkListViewItem lvi, bool newWindow);
        public delegate void SearchClosed();


    }
}
