namespace Melretro.PointAdmin.Core
{
    /// <summary>
    /// Gives the namespace Melretro.PointAdmin.Core a type, so the files that import it
    /// (SiteBrowserThreadContainer.cs, QuickLink) compile. Nothing is used from it yet.
    /// </summary>
    public static class PointAdminCoreNamespace
    {
    }
}
