using System;
using System.Windows.Forms;

namespace Melretro.PointAdmin.Common.Controls
{
    public class SubItemEventArgs : EventArgs
    {
        private ListViewItem _item;
        /// <summary>
        /// The constructor always overwrites this -1 default.
        /// </summary>
        private int _subItemIndex = -1;
    
        public SubItemEventArgs(ListViewItem item, int subItem)
        {
            _subItemIndex = subItem;
            _item = item;
        }

        public int SubItem
        {
            get { return _subItemIndex; }
        }

        public ListViewItem Item
        {
            get { return _item; }
        }
    }

    /// <summary>
    /// DisplayText and Cancel are writable, so an event handler can change the final text or the
    /// cancel flag before the raiser reads them back.
    /// </summary>
    public class SubItemEndEditingEventArgs : SubItemEventArgs
    {
        private string _text = string.Empty;
        private bool _cancel = true;
  
        public SubItemEndEditingEventArgs(ListViewItem item, int subItem, string display, bool cancel)
        : base(item, subItem)
        {
            _text = display;
            _cancel = cancel;
        }
    
        public string DisplayText
        {
            get { return _text; }
            set { _text = value; }
        }
    
        public bool Cancel
        {
            get { return _cancel; }
            set { _cancel = value; }
        }
    }
}
