// Stand-in for DevComponents.DotNetBar.Controls.ProgressBarX (DevComponents.DotNetBar2.dll): a
// Windows Forms ProgressBar that accepts a transparent BackColor.

using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>
    /// A progress bar; a Marquee one runs on while the end of the work is unknown. Its Text and
    /// TextVisible are kept but not drawn.
    /// </summary>
    public class ProgressBarX : ProgressBar
    {
        public ProgressBarX()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        public bool TextVisible { get; set; }

        public eProgressItemType ProgressType
        {
            get { return (Style == ProgressBarStyle.Marquee) ? eProgressItemType.Marquee : eProgressItemType.Standard; }
            set { Style = (value == eProgressItemType.Marquee) ? ProgressBarStyle.Marquee : ProgressBarStyle.Blocks; }
        }
    }
}
