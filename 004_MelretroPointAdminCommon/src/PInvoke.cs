using System;
using System.Runtime.InteropServices;

namespace Melretro.PointAdmin.Common
{
    /// <summary>
    /// The user32 calls used by GuiHelpers. SendMessage is declared Ansi: the messages sent only
    /// carry numbers and pointers, and under Mono the Ansi entry point resolves (to a no-op),
    /// where a Unicode one throws EntryPointNotFoundException.
    /// </summary>
    public static class PInvoke
    {
        /// <summary>
        /// GetScrollInfo bar: the vertical scroll bar.
        /// </summary>
        public const int SB_VERT = 1;

        /// <summary>
        /// ListView message: scroll by (wParam, lParam) pixels.
        /// </summary>
        public const int LVM_SCROLL = 0x1014;

        [DllImport("user32.dll", CharSet = CharSet.Ansi)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Ansi)]
        public static extern IntPtr SendMessageHandleRef(HandleRef hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Returns 0 when the window has no such scroll bar information.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int GetScrollInfo(IntPtr hWnd, int fnBar, ref SCROLLINFO lpsi);

        /// <summary>
        /// Win32 SCROLLINFO; cbSize must be set to its size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SCROLLINFO
        {
            public int cbSize;
            public int fMask;
            public int nMin;
            public int nMax;
            public int nPage;
            public int nPos;
            public int nTrackPos;
        }

        /// <summary>
        /// Win32 TVITEM, in its native field order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct TVITEM
        {
            public int mask;
            public IntPtr hItem;
            public int state;
            public int stateMask;
            public IntPtr pszText;
            public int cchTextMax;
            public int iImage;
            public int iSelectedImage;
            public int cChildren;
            public IntPtr lParam;
        }
    }
}
