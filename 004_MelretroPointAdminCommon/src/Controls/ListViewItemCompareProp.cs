/*
 * A list row built from its cell texts that also records whether its property is comparable.
 */
using System.Windows.Forms;

namespace Melretro.PointAdmin.Common.Controls
{
    public class ListViewItemCompareProp : ListViewItem
    {
        public bool IsComparable;

        public ListViewItemCompareProp(string[] subItems) : base(subItems)
        {

        }
    }
}
