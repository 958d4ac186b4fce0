/*
 * Holds one harvested link, its address and the text shown for it.
 */
namespace Melretro.PointAdmin.QuickLink
{
    public class Link
    {
        public string URL;
        public string Caption;

        public Link(string sURL, string sCaption)
        {
            URL = sURL;
            Caption = sCaption;
        }
    }
}
