// Stand-in for DevComponents.DotNetBar.ButtonX (DevComponents.DotNetBar2.dll): a Windows Forms
// Button that shows its image before its text.

using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>
    /// A push button. The colour table is kept but not drawn.
    /// </summary>
    public class ButtonX : Button
    {
        public ButtonX()
        {
            TextImageRelation = TextImageRelation.ImageBeforeText;
        }

        public eButtonColor ColorTable { get; set; }
    }
}
