namespace Melretro.PointAdmin.ScConfiguration
{
    using System;
    using System.Windows.Forms;
    using Melretro.SqlAdminToolset.Core;


	// GUI mode:          ScConfiguration.exe

	static class Program
	{
        // this gets set to the main form's reference, shortly after it is opened:
		public static Form TheForm;

		[STAThread]
        private static int Main(string[] args)
        {
            // ToolStartup decides between GUI and command-line mode and calls InterfaceFactory
            // back; its result becomes the process exit code.
            return ToolStartup.ToolMain(args,ProductConstants.productName, ProductConstants.shortProductName,
	            ProductConstants.productDescription,ProductConstants.supportsCommandLine,
	            new InterfaceFactoryDelegate(InterfaceFactory));
        }

        public static object InterfaceFactory(bool useGUI)
        {
            object result = null;

            if ( useGUI )
            {
				// Visual styles and text rendering must be set before the first form is created.
				System.Windows.Forms.Application.EnableVisualStyles();
				System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
                TheForm = new Form_Main();
                result = TheForm;
            }
            else
            {
                result = new CommandLineHandler();
            }

            return result;
        }

	} // end of class Program

} // end of namespace Melretro.PointAdmin.ScConfiguration
