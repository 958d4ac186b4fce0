namespace Melretro.PointAdmin.SpaceTrends
{
    using System;
    using System.Windows.Forms;
    using Melretro.SqlAdminToolset.Core;


	// GUI mode:          SpaceTrends.exe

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
				// Visual styles and text rendering must be set before the first form is created,
				// which is why they precede the Main_Form construction.
				System.Windows.Forms.Application.EnableVisualStyles();
				System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
                TheForm = new Main_Form();
                result = TheForm;
            }
            else
            {
                // Command-line path; the object type returned differs from the GUI path, so
                // callers must not assume a Form.
                result = new CommandLineHandler();
            }

            return result;
        }

	} // end of class Program

} // end of namespace Melretro.PointAdmin.SpaceTrends
