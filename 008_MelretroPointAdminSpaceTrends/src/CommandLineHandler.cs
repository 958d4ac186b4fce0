namespace Melretro.PointAdmin.SpaceTrends
{
    using Melretro.SqlAdminToolset.Core;

    /// <summary>
    /// Space Trends has no command-line mode (ProductConstants.supportsCommandLine is false), so
    /// ToolStartup never asks for this handler; the base's Run is all it has.
    /// </summary>
    class CommandLineHandler : ToolCommandLineHandler
    {
    }
}
