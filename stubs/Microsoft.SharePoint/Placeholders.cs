// Stand-in for the SharePoint server object model (Microsoft.SharePoint.dll), used by
// Melretro.SharePoint (001): namespaces that 001 imports with "using" but takes no type from. One
// empty placeholder type each, so that the namespaces exist.
namespace Microsoft.SharePoint.WebPartPages
{
    /// <summary>Placeholder only; 001 uses nothing from this namespace.</summary>
    public class SPWebPartManager
    {
        private SPWebPartManager() { }
    }
}

namespace Microsoft.SharePoint.WebControls
{
    /// <summary>Placeholder only; 001 uses nothing from this namespace.</summary>
    public class SPControl
    {
        private SPControl() { }
    }
}
