using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Melretro.SqlAdminToolset.Core;
using Xunit;

namespace Melretro.PointAdmin.Tests
{
    /// <summary>
    /// How the tools start: ToolStartup.ToolMain chooses between the command line and the window.
    /// </summary>
    public class StartupTests
    {
        private class ExitCodeHandler : ToolCommandLineHandler
        {
            public override int Run(string[] args)
            {
                // Two arguments give 42, which shows the handler ran and received all of them.
                return args.Length + 40;
            }
        }

        [Fact]
        public void SiteMonitorStartsAndPrintsItsResults()
        {
            string sExe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SiteMonitor.exe");
            // SiteMonitor.exe lies beside the test binaries and runs under mono. Output is read to
            // the end before the wait.
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + sExe + "\"");
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            using (Process p = Process.Start(psi))
            {
                string sOutput = p.StandardOutput.ReadToEnd();
                // The test fails if the tool has not exited within 60 s.
                Assert.True(p.WaitForExit(60000));
                Assert.Equal(0, p.ExitCode);
                Assert.Contains("results", sOutput);
            }
        }

        [Fact]
        public void CommandLineToolWithArgumentsRunsItsHandler()
        {
            bool? bAskedForGui = null;
            // true marks a command-line tool: with arguments, the factory is asked for a handler
            // with useGUI false.
            int nExit = ToolStartup.ToolMain(new[] { "/a:1", "/b:2" }, "Test Tool", "TestTool", "A tool.", true,
                delegate (bool useGUI) { bAskedForGui = useGUI; return new ExitCodeHandler(); });

            Assert.Equal(false, bAskedForGui);
            Assert.Equal(42, nExit);
            Assert.Equal("TestTool", CoreGlobals.shortProductName);
        }

        [Fact]
        public void WindowedToolIgnoresArgumentsAndRunsItsForm()
        {
            bool? bAskedForGui = null;
            int nExit = ToolStartup.ToolMain(new[] { "/a:1" }, "Test Tool", "TestTool", "A tool.", false,
                delegate (bool useGUI)
                {
                    bAskedForGui = useGUI;
                    Form form = new Form();
                    // The form closes itself once shown, so ToolMain's loop ends and returns 0.
                    form.Shown += delegate { form.Close(); };
                    return form;
                });

            Assert.Equal(true, bAskedForGui);
            Assert.Equal(0, nExit);
        }
    }
}
