namespace Melretro.PointAdmin.Common.Protocols
{
    /// <summary>
    /// Gives the namespace Melretro.PointAdmin.Common.Protocols a type, so the files that import
    /// it (SiteBrowserThreadContainer.cs) compile. Nothing is used from it yet.
    /// </summary>
    public static class ProtocolsNamespace
    {
    }
}
