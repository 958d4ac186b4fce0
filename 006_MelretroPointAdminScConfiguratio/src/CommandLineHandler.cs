namespace Melretro.PointAdmin.ScConfiguration
{
    using System;
    using Melretro.SqlAdminToolset.Core;

    /// <summary>
    /// Command-line entry for the tool, driven through the ToolCommandLineHandler base class.
    /// </summary>
    class CommandLineHandler : ToolCommandLineHandler
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandLineHandler"/> class.
        /// </summary>
        public CommandLineHandler()
            : base()
        {
        }

        #region ToolCommandLineHandler Methods

        /// <summary>
        /// Does all the stuff.
        /// </summary>
        /// <param name="args">Commmand line arguments</param>
        /// <returns>Exit code to pass on to the OS</returns>
        public override int Run(string[] args)
        {
            // Process the command line options.
            if (ParseArguments(args) == false)
            {
                // It all went pear shaped, tell em how it should be done 
                ShowUsage();

                // And return a failure.
                return -1;
            }

            // All good and parsed properly, do the actual function.
            DoWork();

            // Everything is hunky dory for the exit.
            return 0;
        } // Run(string[])

        /// <summary>
        /// Parses the command line arguments.
        /// </summary>
        /// <param name="args">Command line arguments</param>
        /// <returns><b>true</b> if the arguments are good</returns>
        protected override bool ParseArguments(string[] args)
        {
            // Every argument list is accepted, so ShowUsage is never reached from Run.
            return (true);
        } // ParseArguments(string[])

        /// <summary>
        /// Does the actual work.
        /// </summary>
        protected override void DoWork()
        {
            // Prints a fixed line and does not touch the snapshot database.
            Console.WriteLine("results");
        } // DoWork()

        /// <summary>
        /// Displays the application's usage information.
        /// </summary>
        protected override void ShowUsage()
        {
            // The base usage text is printed first, then the product-specific text from
            // ProductConstants.
            base.ShowUsage();

            // Write the stuff in the constants file, now thats laziness...
            Console.WriteLine(ProductConstants.usage);
            // A blank line separates the usage text from whatever the console prints next.
            Console.WriteLine();            
        } // ShowUsage()


        #endregion
    }
}
