using System;
using System.Windows.Forms;
using BBS.TracerX;

namespace Melretro.SqlAdminToolset.Core
{
    /// <summary>
    /// Called by ToolStartup.ToolMain to create the tool's main object: its main form when useGUI
    /// is true, else its <see cref="ToolCommandLineHandler"/>.
    /// </summary>
    public delegate object InterfaceFactoryDelegate(bool useGUI);

    /// <summary>
    /// The common start of every tool. Program.Main hands its arguments and names to ToolMain and
    /// returns its result as the process exit code.
    /// </summary>
    public class ToolStartup
    {
        protected static readonly Logger Log = Logger.GetLogger("ToolStartup");

        public ToolStartup()
        {
        }

        /// <summary>
        /// Records the tool's names in <see cref="CoreGlobals"/>, then asks the factory for the
        /// tool's main object. A tool that supports a command line and got arguments is asked for
        /// its command-line handler (factory(false)); otherwise for its form (factory(true)).
        /// Whatever the factory returns is run: a ToolCommandLineHandler with Run(args), whose
        /// result is returned (Site Monitor returns its handler in both modes); a Form with
        /// Application.Run, returning 0 when it closes. Anything else gives -1.
        /// Nothing here creates a window before the factory runs, so the factory can still call
        /// Application.SetCompatibleTextRenderingDefault.
        /// </summary>
        public static int ToolMain(string[] args, string productName, string shortProductName,
            string productDescription, bool supportsCommandLine, InterfaceFactoryDelegate factory)
        {
            using (Log.InfoCall())
            {
                try
                {
                    string[] sArgs = args ?? new string[0];

                    CoreGlobals.productName = productName ?? string.Empty;
                    CoreGlobals.shortProductName = shortProductName ?? string.Empty;
                    CoreGlobals.productDescription = productDescription ?? string.Empty;

                    bool bCommandLine = supportsCommandLine && sArgs.Length > 0;
                    CoreGlobals.commandLineMode = bCommandLine;
                    Log.InfoFormat("Starting {0} with {1} argument(s), {2}", CoreGlobals.productName, sArgs.Length,
                        bCommandLine ? "command-line mode" : "window mode");

                    object oInterface = factory(!bCommandLine);

                    ToolCommandLineHandler handler = oInterface as ToolCommandLineHandler;
                    if (handler != null)
                    {
                        // A tool without a form runs its handler even when it was asked for the GUI.
                        CoreGlobals.commandLineMode = true;
                        int nExitCode = handler.Run(sArgs);
                        Log.InfoFormat("Command-line handler finished with exit code {0}", nExitCode);
                        return nExitCode;
                    }

                    Form form = oInterface as Form;
                    if (form != null)
                    {
                        Application.Run(form);
                        Log.Info("Main form closed");
                        return 0;
                    }

                    Messaging.ShowError(string.Format("{0} could not start: its interface factory returned {1}.",
                        CoreGlobals.productName, (oInterface == null) ? "nothing" : oInterface.GetType().FullName));
                    return -1;
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred ToolMain: {0}", ex);
                    throw;
                }
            }
        }
    }
}
