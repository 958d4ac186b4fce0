using System;
using BBS.TracerX;

namespace Melretro.SqlAdminToolset.Core
{
    /// <summary>
    /// Base of a tool's command-line mode. ToolStartup.ToolMain calls Run with the program's
    /// arguments and returns its result as the exit code. A tool overrides ParseArguments and
    /// DoWork, and ShowUsage to add its own usage text after the base's.
    /// </summary>
    public abstract class ToolCommandLineHandler
    {
        protected static readonly Logger Log = Logger.GetLogger("ToolCommandLineHandler");

        protected ToolCommandLineHandler()
        {
        }

        #region ToolCommandLineHandler Methods

        /// <summary>
        /// Parses the arguments; if they are not accepted, shows the usage and returns -1,
        /// otherwise does the work and returns 0.
        /// </summary>
        /// <param name="args">Command line arguments</param>
        /// <returns>Exit code to pass on to the OS</returns>
        public virtual int Run(string[] args)
        {
            using (Log.InfoCall())
            {
                if (!ParseArguments(args))
                {
                    ShowUsage();
                    return -1;
                }

                DoWork();
                return 0;
            }
        }

        /// <summary>
        /// The base knows no options, so it accepts only an empty argument list.
        /// </summary>
        /// <param name="args">Command line arguments</param>
        /// <returns><b>true</b> if the arguments are good</returns>
        protected virtual bool ParseArguments(string[] args)
        {
            return (args == null) || (args.Length == 0);
        }

        /// <summary>
        /// Does the tool's work; the base has none.
        /// </summary>
        protected virtual void DoWork()
        {
        }

        /// <summary>
        /// Prints the tool's name and description, then a blank line.
        /// </summary>
        protected virtual void ShowUsage()
        {
            Console.WriteLine(CoreGlobals.productName);
            if (!string.IsNullOrEmpty(CoreGlobals.productDescription))
            {
                Console.WriteLine(CoreGlobals.productDescription);
            }
            Console.WriteLine();
        }

        #endregion
    }
}
