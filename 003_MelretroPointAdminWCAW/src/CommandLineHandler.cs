using System;
using Melretro.SqlAdminToolset.Core;

namespace Melretro.PointAdmin.WCAW
{
    /// <summary>
    /// Command-line entry of the tool. ProductConstants.supportsCommandLine is false, so
    /// ToolStartup asks for it only when the tool is told to run without a window.
    /// </summary>
    class CommandLineHandler : ToolCommandLineHandler
    {
        public CommandLineHandler()
        {
        }

        public override int Run(string[] args)
        {
            if (!ParseArguments(args))
            {
                ShowUsage();
                return -1;
            }
            DoWork();

            return 0;
        }

        /// <summary>
        /// Accepts every argument list, so Run always goes on to DoWork.
        /// </summary>
        protected override bool ParseArguments(string[] args)
        {
            return true;
        }

        protected override void DoWork()
        {
            Console.WriteLine("results");
        }

        protected override void ShowUsage()
        {
            base.ShowUsage();
            Console.WriteLine(ProductConstants.usage);
            Console.WriteLine();
        }
    }
}
