// Stand-in for DevComponents.DotNetBar.BalloonTip (DevComponents.DotNetBar2.dll): balloon tips for
// controls, shown by a Windows Forms ToolTip in balloon style.

using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>
    /// Shows a caption and a text in a balloon while the mouse rests on a control.
    /// </summary>
    public class BalloonTip : Component
    {
        private readonly ToolTip m_ToolTip = new ToolTip();
        private readonly Dictionary<Control, string> m_Texts = new Dictionary<Control, string>();
        private readonly Dictionary<Control, string> m_Captions = new Dictionary<Control, string>();
        private int m_nAutoCloseTimeOut;

        public BalloonTip()
        {
            m_ToolTip.IsBalloon = true;
        }

        public eAlertAnimation AlertAnimation { get; set; }

        /// <summary>
        /// How long the balloon stays, in milliseconds. The ToolTip takes at most 32767.
        /// </summary>
        public int AutoCloseTimeOut
        {
            get { return m_nAutoCloseTimeOut; }
            set
            {
                m_nAutoCloseTimeOut = value;
                m_ToolTip.AutoPopDelay = System.Math.Max(0, System.Math.Min(value, short.MaxValue));
            }
        }

        /// <summary>
        /// Kept only; the ToolTip sizes the balloon to its text.
        /// </summary>
        public int DefaultBalloonWidth { get; set; }

        /// <summary>
        /// Kept only; the balloon closes by itself.
        /// </summary>
        public bool ShowCloseButton { get; set; }

        public void SetBalloonText(Control control, string sText)
        {
            m_Texts[control] = sText;
            Update(control);
        }

        public void SetBalloonCaption(Control control, string sCaption)
        {
            m_Captions[control] = sCaption;
            Update(control);
        }

        /// <summary>
        /// The caption goes on the first line, the text below it. A control without text gets no balloon.
        /// </summary>
        private void Update(Control control)
        {
            string sText;
            string sCaption;
            m_Texts.TryGetValue(control, out sText);
            m_Captions.TryGetValue(control, out sCaption);

            if (string.IsNullOrEmpty(sText))
            {
                m_ToolTip.SetToolTip(control, null);
            }
            else if (string.IsNullOrEmpty(sCaption))
            {
                m_ToolTip.SetToolTip(control, sText);
            }
            else
            {
                m_ToolTip.SetToolTip(control, sCaption + "\r\n" + sText);
            }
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
}
