using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Melretro.PointAdmin.Common.Controls
{
    public delegate void SubItemEventHandler(object sender, SubItemEventArgs e);

    /// <summary>
    /// A details list view whose cells can be edited in place. A click on a cell (a double click
    /// with DoubleClickActivation) raises SubItemClicked with the row and the column's index; the
    /// handler calls StartEditing with the control to edit it in, which is laid over the cell.
    /// Enter or leaving the editor ends the edit and keeps the text, Escape drops it.
    /// Columns are found in their display order, so reordered columns are hit right.
    /// </summary>
    public class ListViewEx : ListView
    {
        private Control m_Editor;
        private ListViewItem m_EditItem;
        private int m_nEditSubItem;

        public event SubItemEventHandler SubItemClicked;

        public bool DoubleClickActivation { get; set; }

        /// <summary>
        /// Shows the editor over the cell with the cell's text. The editor belongs to the form, not
        /// to the list; a row with fewer cells gets empty ones up to this one.
        /// </summary>
        public void StartEditing(Control editor, ListViewItem item, int subItem)
        {
            EndEditing(true);
            while (item.SubItems.Count <= subItem)
            {
                item.SubItems.Add(string.Empty);
            }
            Rectangle rcCell = GetCellBounds(item, subItem);
            editor.Bounds = editor.Parent.RectangleToClient(RectangleToScreen(rcCell));
            // Set before the edit counts as started: a combo box that raises its change event here
            // must not end it.
            editor.Text = item.SubItems[subItem].Text;
            m_Editor = editor;
            m_EditItem = item;
            m_nEditSubItem = subItem;
            editor.Leave += Editor_Leave;
            editor.KeyPress += Editor_KeyPress;
            editor.Visible = true;
            editor.BringToFront();
            editor.Focus();
        }

        /// <summary>
        /// Hides the editor; with acceptChanges its text goes into the cell. Nothing happens while
        /// no edit is running.
        /// </summary>
        public void EndEditing(bool acceptChanges)
        {
            Control editor = m_Editor;
            if (editor == null)
            {
                return;
            }
            m_Editor = null;
            editor.Leave -= Editor_Leave;
            editor.KeyPress -= Editor_KeyPress;
            if (acceptChanges)
            {
                m_EditItem.SubItems[m_nEditSubItem].Text = editor.Text;
            }
            editor.Visible = false;
        }

        private void Editor_Leave(object sender, EventArgs e)
        {
            EndEditing(true);
        }

        private void Editor_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Return || e.KeyChar == (char)Keys.Escape)
            {
                EndEditing(e.KeyChar == (char)Keys.Return);
                e.Handled = true;
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (!DoubleClickActivation)
            {
                RaiseSubItemClicked(e.Location);
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (DoubleClickActivation)
            {
                RaiseSubItemClicked(e.Location);
            }
        }

        private void RaiseSubItemClicked(Point pt)
        {
            ListViewItem item = GetItemAt(pt.X, pt.Y);
            if (item == null || SubItemClicked == null)
            {
                return;
            }
            foreach (ColumnHeader column in Columns)
            {
                if (GetCellBounds(item, column.Index).Contains(pt))
                {
                    SubItemClicked(this, new SubItemEventArgs(item, column.Index));
                    return;
                }
            }
        }

        /// <summary>
        /// The cell of that column in the row, in the list's coordinates.
        /// </summary>
        private Rectangle GetCellBounds(ListViewItem item, int subItem)
        {
            Rectangle rcRow = item.Bounds;
            int nLeft = rcRow.Left + Columns.Cast<ColumnHeader>().Where(c => c.DisplayIndex < Columns[subItem].DisplayIndex).Sum(c => c.Width);
            return new Rectangle(nLeft, rcRow.Top, Columns[subItem].Width, rcRow.Height);
        }
    }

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
