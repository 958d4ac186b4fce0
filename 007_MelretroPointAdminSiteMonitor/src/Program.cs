using System;
using Melretro.SqlAdminToolset.Core;

namespace Melretro.PointAdmin.SiteMonitor
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            return ToolStartup.ToolMain(args, ProductConstants.productName,
                ProductConstants.shortProductName, ProductConstants.productDescription,
                ProductConstants.supportsCommandLine, InterfaceFactory);
        }

        /// <summary>
        /// The callback that <see cref="ToolStartup.ToolMain" /> calls to create our "main class".
        /// Site Monitor has no main form, so both modes get the command-line handler.
        /// </summary>
        public static object InterfaceFactory(bool useGUI)
        {
            return new CommandLineHandler();
        }
    }
}
