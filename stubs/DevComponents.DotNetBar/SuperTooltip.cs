// Stand-in for DevComponents.DotNetBar.SuperTooltip and SuperTooltipInfo (DevComponents.DotNetBar2.dll):
// a header and body tooltip per control, shown by a Windows Forms ToolTip.

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>
    /// Shows a tooltip with a header line and a body while the mouse rests on a control.
    /// </summary>
    public class SuperTooltip : Component
    {
        private readonly ToolTip m_ToolTip = new ToolTip();

        public SuperTooltip()
        {
        }

        /// <summary>
        /// Kept only; the stand-in needs no licence.
        /// </summary>
        public string LicenseKey { get; set; }

        /// <summary>
        /// Kept only; the ToolTip sizes itself to its text.
        /// </summary>
        public Size MinimumTooltipSize { get; set; }

        /// <summary>
        /// Gives the control its tooltip: the header, a line break, then the body. A null info,
        /// or one with neither header nor body, removes it.
        /// </summary>
        public void SetSuperTooltip(Control control, SuperTooltipInfo info)
        {
            string sText = null;
            if (info != null)
            {
                if (string.IsNullOrEmpty(info.HeaderText))
                {
                    sText = info.BodyText;
                }
                else if (string.IsNullOrEmpty(info.BodyText))
                {
                    sText = info.HeaderText;
                }
                else
                {
                    sText = info.HeaderText + "\r\n" + info.BodyText;
                }
            }
            m_ToolTip.SetToolTip(control, string.IsNullOrEmpty(sText) ? null : sText);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_ToolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// The texts of one control's <see cref="SuperTooltip"/>.
    /// </summary>
    public class SuperTooltipInfo
    {
        public SuperTooltipInfo()
        {
        }

        public string HeaderText { get; set; }

        public string BodyText { get; set; }
    }
}
