using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BBS.TracerX;

namespace Melretro.PointAdmin.Common
{
    /// <summary>
    /// Main helper functions for use in GUI elements
    /// </summary>
    public class GuiHelpers
    {
        protected static readonly Logger Log = Logger.GetLogger("GuiHelpers");

        public const Int32 MAX_LENGTH = 64000;

        /// <summary>
        /// Writes a string to the status window, protecting against the window seeing to have been destroyed
        /// </summary>
        /// <param name="txt">the text box to write to</param>
        /// <param name="s">the string to write</param>
        /// <param name="args">any parameters the string may have</param>
        public static void Status(TextBox txt, string s, params object[] args)
        {
            try
            {
                // A null or disposed box only logs and returns, so the line is never written to
                // the Log or to Trace.
                if ((null == txt) || txt.Disposing || txt.IsDisposed)
                {
                    Log.InfoFormat("Status called but status window was disposed");
                    return;
                }

                var statusLine = s;
                // String.Format runs only when arguments are given, so a message without arguments
                // may contain literal braces. Any exception here is caught below and traced, and
                // the line is lost.
                if (args.Length > 0)
                    statusLine = String.Format(s, args);

                Log.Info(statusLine);

                // Once the box holds more than MAX_LENGTH characters, the first 32000 are dropped.
                // At 64001 characters, 32001 remain, so the box stays bounded while keeping the
                // newest lines.
                if (txt.Text.Length > MAX_LENGTH)
                {
                    txt.Text = txt.Text.Substring(32000);
                }

                var toWrite = String.Format("{0}: {1} ", DateTime.Now.ToLocalTime(), statusLine);
                txt.Text = txt.Text + "\r\n" + toWrite;
                // Sends WM_VSCROLL (0x115) with code 7, which is SB_BOTTOM, so the newest line is
                // visible. It has to run after the text is assigned, because setting Text resets
                // the scroll position.
                PInvoke.SendMessage(txt.Handle, 0x115, (IntPtr)7, IntPtr.Zero);

                System.Diagnostics.Trace.WriteLine(toWrite);
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.WriteLine("Exception occurred: " + exc);
            }

        }


        /// <summary>
        /// Scrolls the listview to see the top of the group passed in
        /// </summary>
        /// <param name="lvg"></param>
        public static void ScrollToGroup(ListViewGroup lvg)
        {
            if (lvg.Items.Count > 0)
            {
                // The 60-pixel offset leaves room above the first item so the group header stays
                // visible. A group with no items is not scrolled.
                ScrollV(lvg.Items[0].Position.Y - 60, lvg.ListView);
            }
        }

        /// <summary>
        /// Scrolls the listview to see the item passed in
        /// </summary>
        /// <param name="lvi"></param>
        public static void ScrollToItem(ListViewItem lvi)
        {
            ScrollV(lvi.Position.Y - 60, lvi.ListView);
        }


        private static void ScrollV(int scrollPos, ListView lv)
        {
            Log.InfoFormat("LVI to be scrolled to is currently at position {0}", scrollPos);
            
            // retrieve the current scroll position to understand how MUCH you need to scroll
            int scrollLV = 0;
            var si = new PInvoke.SCROLLINFO();
            si.cbSize = Marshal.SizeOf(si);
            si.fMask = 0x17;   // SIF_RANGE | SIF_PAGE | SIF_POS | SIF_TRACKPOS: those are the parameters we want to retrieve

            // A return of zero means the list has no vertical scroll bar information, and the
            // target value is used in its place.
            if (PInvoke.GetScrollInfo(lv.Handle, PInvoke.SB_VERT, ref si) == 0)
            {
                scrollLV = scrollPos;
            }
            else
            {
                scrollLV = si.nPos;
                Log.InfoFormat("LV scroll position before is {0}", scrollLV);
            }


            Log.InfoFormat("LV scroll distance Y is {0}", scrollPos);
            // LVM_SCROLL scrolls by a relative amount, and the item's position is already relative
            // to the current view, so it is passed straight through. The scroll position read
            // above is only used in the log.
            PInvoke.SendMessageHandleRef(new HandleRef(null, lv.Handle), PInvoke.LVM_SCROLL, IntPtr.Zero, (IntPtr)scrollPos);
        }

        /// <summary>
        /// Attempts to position the form in the center of the window that calls it.
        /// 
        /// If this for some reason fails, will simply not move the window in any way.
        /// </summary>
        /// <param name="form">the form TO move</param>
        /// <param name="containerForm">the form to CALCULATE position size AND LOCATION from see move to</param>
        public static void CenterFormTo(Form form, Form containerForm)
        {
            using (Log.InfoCall())
            {
                try
                {
                    var containerFormRect = containerForm.Bounds;
                    var x = containerFormRect.Left + containerFormRect.Width / 2;
                    var y = containerFormRect.Top + containerFormRect.Height / 2;

                    // need to adjust "center" cursor size as the top left corner of these two windows
                    x -= form.Width / 2;
                    y -= form.Height / 2;

                    Log.InfoFormat("Setting form position to X:{0}  Y:{1}", x.ToString(), y.ToString());
                    form.Location = new Point(x, y);
                }
                catch (Exception fail)
                {
                    Log.ErrorFormat("Exception occurred CenterFormTo: {0}", fail);
                }
            }
        }

        public static void HideTreeCheckbox(TreeNode tn)
        {
            using (Log.InfoCall())
            {
                try
                {
                    // Hide checkbox
                    var tvItem = new PInvoke.TVITEM();
                    tvItem.hItem = tn.Handle;
                    tvItem.mask = 0x0008;           // TVIF_STATE
                    tvItem.stateMask = 0xF000;      // TVIS_STATEIMAGEMASK
                    // A state of zero under the state-image mask clears the check image, which
                    // removes the checkbox for this node only.
                    tvItem.state = 0;
                    // The TVITEM struct is copied into unmanaged memory so the message can carry a
                    // pointer to it. The finally block frees that memory even if the send fails.
                    var tvItemPtr = Marshal.AllocHGlobal(Marshal.SizeOf(tvItem));
                    try
                    {
                        Marshal.StructureToPtr(tvItem, tvItemPtr, false);
                        PInvoke.SendMessage(tn.TreeView.Handle, 0x113F, IntPtr.Zero, tvItemPtr);   // TVM_SETITEMW
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(tvItemPtr);
                    }
                }
                catch (Exception fail)
                {
                    Log.ErrorFormat("Exception occurred HideTreeCheckbox: {0}", fail);
                }
            }
        }
    }
}
