namespace Melretro.PointAdmin.QuickLink
{
    using Melretro.SqlAdminToolset.Core;

    /// <summary>
    /// Quick Link has no command-line mode (ProductConstants.supportsCommandLine is false), so
    /// ToolStartup never asks for this handler; the base's Run is all it has.
    /// </summary>
    class CommandLineHandler : ToolCommandLineHandler
    {
    }
}
