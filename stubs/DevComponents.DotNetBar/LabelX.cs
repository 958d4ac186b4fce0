// Stand-in for DevComponents.DotNetBar.LabelX (DevComponents.DotNetBar2.dll): a Windows Forms
// Label that shows its text without the DotNetBar markup tags (<b>, <font ...>, <br/>, ...).

using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>
    /// A label whose text may hold markup. The tags are dropped, &lt;br/&gt; becomes a line break and
    /// entities such as &amp;amp; are decoded, so Text returns the plain text that is shown.
    /// </summary>
    public class LabelX : Label
    {
        private static readonly Regex m_LineBreak = new Regex(@"<br\s*/?>", RegexOptions.IgnoreCase);
        private static readonly Regex m_Tag = new Regex(@"</?[a-zA-Z][^<>]*>");

        public LabelX()
        {
            // The tools give labels a transparent BackColor, which Windows Forms refuses unless
            // the control says it supports it.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        /// <summary>
        /// Kept only: a label that does not size itself wraps its text anyway.
        /// </summary>
        public bool WordWrap { get; set; }

        public override string Text
        {
            get { return base.Text; }
            set { base.Text = StripMarkup(value); }
        }

        /// <summary>
        /// "&lt;b&gt;Space&lt;/b&gt; Trends&lt;br/&gt;x" gives "Space Trends" and "x" on two lines.
        /// </summary>
        private static string StripMarkup(string sText)
        {
            if (string.IsNullOrEmpty(sText))
            {
                return sText;
            }
            string sPlain = m_LineBreak.Replace(sText, "\r\n");
            sPlain = m_Tag.Replace(sPlain, string.Empty);
            return WebUtility.HtmlDecode(sPlain);
        }
    }
}
