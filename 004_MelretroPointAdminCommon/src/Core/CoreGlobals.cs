namespace Melretro.SqlAdminToolset.Core
{
    /// <summary>
    /// What ToolStartup.ToolMain was told about the running tool. The fields stay empty (and
    /// commandLineMode false) when a tool does not start through ToolMain.
    /// </summary>
    public class CoreGlobals
    {
        public CoreGlobals()
        {
        }

        /// <summary>
        /// Display name, e.g. "Space Trends".
        /// </summary>
        public static string productName = string.Empty;

        /// <summary>
        /// Name without spaces, used in file names, e.g. "SpaceTrends".
        /// </summary>
        public static string shortProductName = string.Empty;

        /// <summary>
        /// One-line description, printed with the usage text.
        /// </summary>
        public static string productDescription = string.Empty;

        /// <summary>
        /// True while the tool runs as a command-line handler rather than with a window, so
        /// <see cref="Messaging"/> writes to the console instead of showing message boxes.
        /// </summary>
        public static bool commandLineMode;
    }
}
