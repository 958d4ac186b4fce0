using System.Windows.Forms;

namespace Melretro.PointAdmin.Common
{
    public class TransPanel : Panel
    {
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams parms = base.CreateParams;
                // With this extended style, windows beneath the panel are painted first, so they
                // show through it.
                parms.ExStyle |= 0x20; //WS_EX_TRANSPARENT
                return parms;
            }
        }

        /// <summary>
        /// Leaving this empty skips the base background fill, which would otherwise cover what
        /// shows through.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // nulling OnPaintBackground prevents it from drawing the panel 
            //   background, i.e. make it transparent
        }
    }
}
