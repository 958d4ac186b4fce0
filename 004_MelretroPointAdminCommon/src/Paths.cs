using System;
using System.IO;
using BBS.TracerX;

namespace Melretro.PointAdmin.Common
{
    /// <summary>
    /// Path handling routines.
    /// </summary>
    public class Paths
    {
        protected static readonly Logger Log = Logger.GetLogger("Paths");

        public Paths()
        {
        }

        /// <summary>
        /// Deletes a file without throwing. A missing file, or an empty path, is skipped quietly;
        /// other failures are only logged.
        /// </summary>
        /// <param name="sPath">the file to delete</param>
        public static void SafeDeleteFile(string sPath)
        {
            try
            {
                if (!string.IsNullOrEmpty(sPath) && File.Exists(sPath))
                {
                    File.Delete(sPath);
                }
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Exception occurred SafeDeleteFile: {0}", ex);
            }
        }

        /// <summary>
        /// Returns the tool's folder &lt;ApplicationData&gt;/Melretro/&lt;sSubFolder&gt;, creating it if
        /// needed. If it cannot be created, the failure is logged and the path is still returned.
        /// </summary>
        /// <param name="sSubFolder">the tool's folder name, e.g. "ScCfg"</param>
        /// <returns>the full path of the folder</returns>
        public static string GetAppDataFolder(string sSubFolder)
        {
            using (Log.InfoCall())
            {
                string sFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    "Melretro", sSubFolder ?? string.Empty);
                try
                {
                    Directory.CreateDirectory(sFolder);
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred GetAppDataFolder {0}: {1}", sFolder, ex);
                }
                return sFolder;
            }
        }
    }
}
