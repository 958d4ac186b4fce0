// Stand-in for DevComponents.DotNetBar.ExpandableSplitter (DevComponents.DotNetBar2.dll): a Windows
// Forms Splitter (docked left unless told otherwise) that keeps its expand and colour settings.

using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>
    /// A splitter that resizes the control docked before it. The control it would fold
    /// (ExpandableControl), the click actions and the colours are kept but not used.
    /// </summary>
    public class ExpandableSplitter : Splitter
    {
        public Control ExpandableControl { get; set; }
        public bool ExpandActionClick { get; set; }
        public bool ExpandActionDoubleClick { get; set; }

        public Color BackColor2 { get; set; }
        public Color ExpandFillColor { get; set; }
        public Color ExpandLineColor { get; set; }
        public Color GripDarkColor { get; set; }
        public Color GripLightColor { get; set; }
        public Color HotBackColor { get; set; }
        public Color HotBackColor2 { get; set; }
        public Color HotExpandFillColor { get; set; }
        public Color HotExpandLineColor { get; set; }
        public Color HotGripDarkColor { get; set; }
        public Color HotGripLightColor { get; set; }

        public eColorSchemePart BackColorSchemePart { get; set; }
        public eColorSchemePart BackColor2SchemePart { get; set; }
        public eColorSchemePart ExpandFillColorSchemePart { get; set; }
        public eColorSchemePart ExpandLineColorSchemePart { get; set; }
        public eColorSchemePart GripDarkColorSchemePart { get; set; }
        public eColorSchemePart GripLightColorSchemePart { get; set; }
        public eColorSchemePart HotBackColorSchemePart { get; set; }
        public eColorSchemePart HotBackColor2SchemePart { get; set; }
        public eColorSchemePart HotExpandFillColorSchemePart { get; set; }
        public eColorSchemePart HotExpandLineColorSchemePart { get; set; }
        public eColorSchemePart HotGripDarkColorSchemePart { get; set; }
        public eColorSchemePart HotGripLightColorSchemePart { get; set; }
    }
}
