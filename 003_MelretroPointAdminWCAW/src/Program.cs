using System;
using System.Windows.Forms;
using Melretro.SqlAdminToolset.Core;

namespace Melretro.PointAdmin.WCAW
{
    static class Program
    {
        // A reference to the form that has been created that we may later close.
        public static Form TheForm;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        /// 
        [STAThread]
        static int Main(string[] args)
        {
            return ToolStartup.ToolMain( args, ProductConstants.productName,
                ProductConstants.shortProductName, ProductConstants.productDescription,
                ProductConstants.supportsCommandLine, InterfaceFactory);
        }

        /// <summary>
        /// This is the callback function we provide to the common code in <see cref="ToolStartup.ToolMain" />
        /// to create an instance of our "main class".  This callback allows our specific code to be called
        /// before and after the common code in <see cref="ToolStartup.ToolMain" />
        /// </summary>
        public static object InterfaceFactory(bool useGUI)
        {
            object theObject = null;

            if (useGUI)
            {
                // Both calls must come before the first form is created, or Windows Forms rejects
                // SetCompatibleTextRenderingDefault; constructing MainWCAWForm after them keeps
                // that order.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                TheForm = new MainWCAWForm();
                theObject = TheForm;
            }
            else
            {
                // Without a GUI no form is built, so TheForm stays null.
                theObject = new CommandLineHandler();
            }
            return theObject;
        }
    }
}
