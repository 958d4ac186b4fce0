// Stand-in for DevComponents.DotNetBar.ElementStyle (DevComponents.DotNetBar2.dll), as far as the
// tools name it: the style class and border lines of a control's border.

namespace DevComponents.DotNetBar
{
    /// <summary>
    /// Style of a part of a control; its class name and border lines are kept, nothing is drawn from them.
    /// </summary>
    public class ElementStyle
    {
        public string Class { get; set; }
        public eStyleBorderType BorderBottom { get; set; }
        public eStyleBorderType BorderLeft { get; set; }
        public eStyleBorderType BorderRight { get; set; }
        public eStyleBorderType BorderTop { get; set; }
    }
}
