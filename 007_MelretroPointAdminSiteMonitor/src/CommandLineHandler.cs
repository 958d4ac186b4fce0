/*
 * Command-line entry for the site monitor tool: Run checks the arguments, prints usage and returns
 * -1 when they are rejected, and otherwise runs the work step and returns 0.
 */
using System;

using BBS.TracerX;
using Melretro.PointAdmin.Common;
using Melretro.SqlAdminToolset.Core;

namespace Melretro.PointAdmin.SiteMonitor
{
    class CommandLineHandler : ToolCommandLineHandler
    {
        public CommandLineHandler()
        {

        }

        public override int Run(string[] args)
        {
            if (!this.ParseArguments(args))
            {
                this.ShowUsage();
                return -1;
            }
            this.DoWork();

            return 0;
        }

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
            // The base class's usage text comes first, then the product-specific usage text, then
            // a blank separator line.
            base.ShowUsage();
            Console.WriteLine( ProductConstants.usage);
            Console.WriteLine();
        }
    }
}
