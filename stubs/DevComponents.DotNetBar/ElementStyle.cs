// Stand-in for DevComponents.DotNetBar.ElementStyle (DevComponents.DotNetBar2.dll), as far as the
// tools name it: the style class of a control's border.

namespace DevComponents.DotNetBar
{
    /// <summary>
    /// Style of a part of a control; only its class name is kept, nothing is drawn from it.
    /// </summary>
    public class ElementStyle
    {
        public string Class { get; set; }
    }
}
