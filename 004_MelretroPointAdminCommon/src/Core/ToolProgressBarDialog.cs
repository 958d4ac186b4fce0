using System;
using System.Windows.Forms;
using BBS.TracerX;

namespace Melretro.SqlAdminToolset.Core
{
    /// <summary>
    /// A small dialog that shows what a long operation is doing: the operation's name, a line of
    /// progress and a running bar. Its Cancel button raises ProgressCancelEvent; whoever runs the
    /// operation decides what cancelling means and closes the dialog.
    /// </summary>
    public partial class ToolProgressBarDialog : Form
    {
        protected static readonly Logger Log = Logger.GetLogger("ToolProgressBarDialog");

        public ToolProgressBarDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raised when the user clicks Cancel.
        /// </summary>
        public event EventHandler ProgressCancelEvent;

        /// <summary>
        /// What is being done, e.g. "Gathering Configuration".
        /// </summary>
        public string OperationText
        {
            get { return lblOperation.Text; }
            set { lblOperation.Text = value; }
        }

        /// <summary>
        /// How far it got, e.g. "Site Collection Team Site.".
        /// </summary>
        public string ProgressText
        {
            get { return lblProgress.Text; }
            set { lblProgress.Text = value; }
        }

        public bool CancelEnabled
        {
            get { return btnCancel.Enabled; }
            set { btnCancel.Enabled = value; }
        }

        public bool CancelButtonVisible
        {
            get { return btnCancel.Visible; }
            set { btnCancel.Visible = value; }
        }

        /// <summary>
        /// A dialog that was hidden is being closed by the code that showed it, not by the user, so
        /// its closing is not offered to FormClosing handlers (which may refuse a close by the
        /// user). Mono closes a hidden modal dialog with CloseReason.UserClosing, and leaves the
        /// dialog's owner disabled when that close is refused.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (Visible)
            {
                base.OnFormClosing(e);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            using (Log.InfoCall())
            {
                if (ProgressCancelEvent != null)
                {
                    ProgressCancelEvent(this, EventArgs.Empty);
                }
            }
        }
    }
}
