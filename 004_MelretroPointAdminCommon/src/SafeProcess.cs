/*
 * Starts external programs in two ways. ProcessStartSafe launches a command or URL through the
 * shell and returns at once. LaunchAndCaptureOutput writes the command into a temporary .cmd
 * script and runs it through cmd.exe in the temp directory. It then polls once a second until the
 * process exits or times out, and reads the redirected output back through ReadTempOutputFile. Its
 * temporary files are handed to Paths.SafeDeleteFile in a finally block.
 */
using System;
using System.Diagnostics;
using System.IO;
using BBS.TracerX;
using Melretro.SqlAdminToolset.Core;

namespace Melretro.PointAdmin.Common
{
    public class SafeProcess
    {
        protected static readonly Logger Log = Logger.GetLogger("SafeProcess");

        public static void ProcessStartSafe(string sCmd, string sArgs, bool bShowError)
        {
            using (Log.InfoCall())
            {
                try
                {
                    ProcessStartInfo startInfo = new ProcessStartInfo(sCmd, sArgs);
                    // On Unix an absolute URL is run through xdg-open instead, with the URL quoted
                    // and sArgs appended after it.
                    if (Environment.OSVersion.Platform == PlatformID.Unix && Uri.IsWellFormedUriString(sCmd, UriKind.Absolute))
                    {
                        // Mono's shell execute no longer hands a URL to the desktop's opener (mono/mono#19836)
                        startInfo = new ProcessStartInfo("xdg-open", "\"" + sCmd + "\" " + sArgs);
                    }
                    startInfo.UseShellExecute = true;
                    startInfo.WindowStyle = ProcessWindowStyle.Minimized;

                    // Disposing the Process object only releases its handle; the started program
                    // keeps running and is not waited for.
                    using (Process p = new Process())
                    {
                        p.StartInfo = startInfo;
                        p.Start();
                    }
                }
                catch (Exception ex)
                {
                    // With bShowError false the exception is dropped without logging.
                    if (bShowError)
                    {
                        Messaging.ShowError(
                            string.Format("An error occurred starting an external program\r\n\r\n{0}", ex));
                    }
                }
            }
        }

        public static bool LaunchAndCaptureOutput(string sPathToExe, string sArgs, 
            int nTimeoutSeconds,  out int nExitCode, out string sCmdOutput)
        {
            using (Log.InfoCall())
            {
                bool success = false;
                string outputFile = string.Empty;
                string runFile = string.Empty;
                // The out values are set before the try, so on timeout or exception the caller
                // gets exit code 0 and empty output; check the return value, not nExitCode.
                sCmdOutput = string.Empty;
                nExitCode = 0;
                try
                {
                    try
                    {
                        Log.InfoFormat("LaunchAndCaptureOutput: \"{0}\" {1}", sPathToExe, sArgs);
                        outputFile = Path.GetTempFileName();
                        string shortOutputFile = Path.GetFileName(outputFile);
                        runFile = Path.GetTempFileName();
                        // Path.GetTempFileName creates an empty .tmp file. Only its base name is
                        // reused here for the .cmd script, so that .tmp file is deleted.
                        string shortRunFileName = Path.GetFileNameWithoutExtension(runFile) + ".cmd";
                        Paths.SafeDeleteFile(runFile);
                        // For example, tmpA1.tmp in the temp directory becomes tmpA1.cmd beside
                        // it.
                        runFile = Path.Combine(Path.GetDirectoryName(runFile), shortRunFileName);
                        // The executable path is quoted but sArgs is inserted as is, so arguments
                        // containing spaces must arrive already quoted. The output file is named
                        // without its directory, which works because the script runs with the temp
                        // directory as its working directory.
                        string cmd = string.Format("\"{0}\" {1} > {2} 2<&1", sPathToExe, sArgs, shortOutputFile);

                        StreamWriter w = new StreamWriter(runFile);
                        w.WriteLine(cmd);
                        w.Close();
                        string processCmd = string.Format("/c \"{0}\"", shortRunFileName);
                        Log.Info("Command is: " + cmd);
                        Log.Info("Batch is: " + processCmd);

                        ProcessStartInfo startInfo = new ProcessStartInfo("cmd.exe", processCmd);
                        startInfo.UseShellExecute = true;
                        startInfo.WorkingDirectory = System.IO.Path.GetTempPath();
                        startInfo.WindowStyle = ProcessWindowStyle.Minimized;
                        Process p = new Process();
                        p.StartInfo = startInfo;

                        DateTime startTime = DateTime.Now;
                        p.Start();
                        // With nTimeoutSeconds of 5, the check after about the fifth or sixth
                        // sleep sees more than 5 seconds elapsed and kills the process. A timeout
                        // of 0 or less kills it after the first sleep unless it has already
                        // exited.
                        do
                        {
                            System.Threading.Thread.Sleep(1000);
                            if (p.HasExited)
                            {
                                Log.Info("Process exited");
                                break;
                            }

                            TimeSpan total = DateTime.Now.Subtract(startTime);
                            Log.Info("\r\nWaiting for command to complete - total minutes waited so far: " + total.TotalMinutes.ToString());
                            if (total.TotalSeconds > nTimeoutSeconds)
                            {
                                Log.Info("Timed out waiting for command to complete - start time " + startTime.ToString());
                                p.Kill();
                                // The pause gives the killed process time to finish exiting, so
                                // the HasExited check below can see it and read its exit code and
                                // partial output.
                                System.Threading.Thread.Sleep(3000);
                                break;
                            }
                        } while (true);

                        if (p.HasExited)
                        {
                            nExitCode = p.ExitCode;
                            Log.Info("Exit code is " + p.ExitCode.ToString());
                            // Only exit code 0 counts as success; the output is read whatever the
                            // code.
                            success = p.ExitCode == 0;
                            sCmdOutput = ReadTempOutputFile(outputFile);
                            Log.Info("Command output is:\r\n\r\n" + sCmdOutput);
                        }
                        else
                        {
                            Log.Info("The process has not exited yet.");

                        }
                        p.Dispose();
                    }
                    catch (Exception ex)
                    {
                        Log.ErrorFormat("Exception occurred: {0}", ex);
                    }
                }
                finally
                {
                    // Both temporary files are passed for deletion even after an exception or
                    // timeout.
                    Paths.SafeDeleteFile(outputFile);
                    Paths.SafeDeleteFile(runFile);
                }

                return success;
            }
        }

        private static string ReadTempOutputFile(string sTempOutputFile)
        {
            try
            {
                System.IO.StreamReader r = new System.IO.StreamReader(sTempOutputFile);
                string sText = r.ReadToEnd();
                r.Close();

                return sText;
            }
            catch (Exception ex)
            {
                // Read failures go to the console rather than the logger, and the caller receives
                // an empty string.
                System.Console.WriteLine("Exception occurred  ReadTempOutputFile: " + ex);
            }

            return string.Empty;
        }
    }
}
