using System;
using System.IO;

namespace Melretro.PointAdmin.Tests
{
    /// <summary>
    /// Points ApplicationData (under Mono: $XDG_CONFIG_HOME) at a private folder, so that the
    /// settings files and logs of the tests stay out of the user's.
    /// </summary>
    public static class PrivateAppData
    {
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "melretro-test-appdata-" + Guid.NewGuid().ToString("N"));

        static PrivateAppData()
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Folder);
        }

        /// <summary>
        /// Makes sure the redirection is in place.
        /// </summary>
        public static void Use()
        {
        }

        /// <summary>
        /// The full path of a tool's settings file, e.g. for "SpaceTrends".
        /// </summary>
        public static string SettingsFile(string sShortProductName)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Melretro", sShortProductName + "Settings.xml");
        }

        /// <summary>
        /// Writes a tool's settings file by hand, as the README describes it: the Setting elements.
        /// </summary>
        public static void WriteSettings(string sShortProductName, string sSettings)
        {
            string sFile = SettingsFile(sShortProductName);
            Directory.CreateDirectory(Path.GetDirectoryName(sFile));
            File.WriteAllText(sFile, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<Settings>\n" + sSettings + "</Settings>\n");
        }
    }
}
