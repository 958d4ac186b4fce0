using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Web.Services.Protocols;
using System.Text.RegularExpressions;


namespace Melretro.SharePoint.WebService
{
    /// <summary>
    /// Path handling routines.
    /// </summary>
    public class Paths
    {
        /// <summary>
        /// Safe function not to throw an exception to delete a specified file.
        /// </summary>
        /// <param name="sPath"></param>
        public static void SafeDeleteFile(string sPath)
        {
            try
            {
                // A missing file is skipped quietly; other failures are only logged.
                if (File.Exists(sPath))
                {
                    File.Delete(sPath);
                }
            }
            catch (Exception ex)
            {
                LoggingWs.LogError("Exception occurred SafeDeleteFile: {0}", ex);
            }
        }

        /// <summary>
        /// Gets the EXE path.
        /// </summary>
        /// <returns></returns>
        public static string GetEXEPath()
        {
            // The entry assembly is null when running inside a hosted web service, which makes
            // this throw NullReferenceException.
            DirectoryInfo info = new DirectoryInfo(Assembly.GetEntryAssembly().Location);
            return info.Parent.FullName;
        }

        /// <summary>
        /// Gets the EXE full path.
        /// </summary>
        /// <returns></returns>
        public static string GetEXEFullPath()
        {
            return Assembly.GetEntryAssembly().Location;
        }

        /// <summary>
        /// Gets the EXE path.
        /// </summary>
        /// <returns></returns>
        public static string GetEXEPath(string sSubFilePath)
        {
            DirectoryInfo info = new DirectoryInfo(Assembly.GetEntryAssembly().Location);
            // Joined with a backslash by hand, so a leading separator in the sub path doubles it.
            return string.Format("{0}\\{1}", info.Parent.FullName, sSubFilePath);
        }

        /// <summary>
        /// Creates each folder level of the specified path.
        /// </summary>
        /// <param name="sFolder"></param>
        public static void EnsurePathExists(string sFolder)
        {
            // Parts are rebuilt one level at a time so that every ancestor folder gets created.
            string[] parts = Regex.Split(sFolder, @"\\");

            // Null until the first part, so that empty leading parts (a share's "\\" or a
            // single root "\") still add their separators.
            string sPath = null;

            foreach (string part in parts)
            {
                if (sPath != null)
                    sPath += @"\";


                sPath += part;

                // Skips short prefixes such as a bare drive "C:", which cannot be created.
                if (sPath.Length > 2)
                    SafeCreateFolder(sPath);
            }
        }

        /// <summary>
        /// Safe method to create a folder.
        /// </summary>
        /// <param name="sFolder"></param>
        /// <returns></returns>
        public static bool SafeCreateFolder(string sFolder)
        {
            bool bResult = false;
            try
            {
                Directory.CreateDirectory(sFolder);
                bResult = true;
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine("Exception occurred: " + e);
            }
            return bResult;
        }

        /// <summary>
        /// Deletes a folder but ignores any errors
        /// </summary>
        /// <param name="sFolder">the folder to delete</param>
        /// <returns>true if we were able to delete</returns>
        public static bool SafeDeleteFolder(string sFolder)
        {
            System.Diagnostics.Trace.WriteLine("Safe deleting " + sFolder);
            bool bResult = false;
            try
            {
                // The non-recursive Delete fails when the folder is not empty, and this returns
                // false.
                Directory.Delete(sFolder);
                bResult = true;
            }
            catch (Exception ex)
            {
                LoggingWs.LogInfo("Exception occurred SafeDeleteFolder: {0}", ex);
            }
            return bResult;
        }

        /// <summary>
        /// Safe method to rename a file.
        /// </summary>
        /// <param name="sExistingFile"></param>
        /// <param name="sNewFileName"></param>
        public static void RenameFileSafe(string sExistingFile, string sNewFileName)
        {
            System.Diagnostics.Trace.WriteLine(string.Format("Renaming file {0,-40} to {1}", sExistingFile, sNewFileName));
            try
            {
                File.Move(sExistingFile, sNewFileName);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine("Exception occurred RenameFileSafe: " + e);
            }
        }

        /// <summary>
        /// Tries to write a file to a directory to determine if the selecte directory is writable.
        /// </summary>
        /// <param name="sPath">The folder path to test.</param>
        /// <returns>True if the specified folder is writable.</returns>
        public static bool DirectoryWritable(string sPath)
        {
            bool bWritable = false;
            StreamWriter sw = null;
            try
            {
                if (!Directory.Exists(sPath))
                    Directory.CreateDirectory(sPath);

                string sFileName = Guid.NewGuid().ToString();
                string sFullPath = Path.Combine(sPath, sFileName);
                // Opened with append set to false, so the file is created fresh under a unique
                // Guid name.
                sw = new System.IO.StreamWriter(sFullPath, false);
                sw.Write(" ");
                sw.Close();
                bWritable = true;
                // Writability is decided before deleting, so a delete failure still reports the
                // folder as writable.
                File.Delete(sFullPath);
            }
            catch (Exception) { }
            finally
            {
                if (sw != null)
                {
                    // Closing twice does no harm; this covers the case where Write throws before
                    // the first Close.
                    sw.Close();
                }
            }
            return bWritable;
        }

        /// <summary>
        /// Deletes a folder hierarchy unless a specific file contained within exists, 
        /// ignores any errors not to throw an exception.
        /// </summary>
        /// <param name="sFolder">the folder to delete</param>
        /// <param name="sExceptionFile">a file under folder that if exists to not delete that file</param>
        public static void SafeDeleteFolderExcept(string sFolder, string sExceptionFile)
        {
            RecurseDeleteFolder(sFolder, sExceptionFile);
        }

        /// <summary>
        /// Recursive function to delete a folder hierarchy except a select file.
        /// </summary>
        /// <param name="sFolder"></param>
        /// <param name="sExcept"></param>
        public static void RecurseDeleteFolder(string sFolder, string sExcept)
        {
            try
            {
                List<string> listSubFolders = new List<string>();
                List<string> filesInFolder = GetFilesInFolder(sFolder, true, out listSubFolders);

                foreach (string sFile in filesInFolder)
                {
                    // A case-insensitive full-path match, so the exception file must be given as
                    // the same full path that Directory.GetFiles returns.
                    if (string.Compare(sFile, sExcept, true) != 0)
                    {
                        SafeDeleteFile(sFile);
                    }
                }

                // Walked in reverse because the list has parents before children, so the deepest
                // folders are removed first.
                for (int ind = listSubFolders.Count - 1; ind >= 0; ind--)
                {
                    SafeDeleteFolder(listSubFolders[ind]);
                }

                // Fails quietly when the kept file or a locked item remains, which leaves the
                // folder in place.
                SafeDeleteFolder(sFolder);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine("Exception occurred RecurseDeleteFolder: " + e);
            }
        }


        /// <summary>
        /// Gets a list of files within a sepcific folder hierarchy,
        /// with an out parameter to flag if subfolders COULD be deleted (they may still contain a required file).
        /// </summary>
        /// <param name="sFolder">folder to start search</param>
        /// <param name="bSubfolders">recurse down through subfolders if set to true</param>
        /// <param name="listSubFolders">out param to determine how many folders at this level and beneath you contain</param>
        /// <returns></returns>
        public static List<string> GetFilesInFolder(string sFolder, bool bSubfolders, out List<string> listSubFolders)
        {
            listSubFolders = new List<string>();
            List<string> list = new List<string>();

            RecurseGetFiles(sFolder, ref list, bSubfolders, ref listSubFolders);

            return list;

        }

        /// <summary>
        /// Recursive function to get a list of files in a folder, 
        /// optionally including subfolders.
        /// </summary>
        /// <param name="sFolder">The folder to recurse down into.</param>
        /// <param name="list">The target list to append file names to.</param>
        /// <param name="bRecurse">Indicates if we should recure down through subfolders.</param>
        /// <param name="listSubFolders">An array of subfolders under this folder.</param>
        private static void RecurseGetFiles(string sFolder, ref List<string> list, bool bRecurse, ref List<string> listSubFolders)
        {
            // get all files in folder passed, or the folders beneath it... 
            // decides if we can delete the directory
            string[] files = Directory.GetFiles(sFolder);
            list.AddRange(files);

            // if we are recursing subfolders
            if (bRecurse)
            {
                // Each folder is added before its subfolders are searched, so parents always come
                // before their children in the list.
                listSubFolders.AddRange(Directory.GetDirectories(sFolder));

                foreach (string sSubFolder in Directory.GetDirectories(sFolder))
                {
                    RecurseGetFiles(sSubFolder, ref list, bRecurse, ref listSubFolders);
                }
            }
        }
    }
}
