namespace Melretro.PointAdmin.ScConfiguration
{
	/// <summary>
	/// ProductConstants contains values that vary from product to product.
	/// </summary>
	class ProductConstants
	{
        // same for all products:
        public static string shortProductName = "ScConfiguration";

        public static string productName = "Site Collection Configuration";

        public static string productDescription = "Shows, compares and keeps snapshots of the configuration of SharePoint site collections";

        /// <summary>
        /// The tool runs only with its window: arguments are ignored, and the usage text below is
        /// only a template.
        /// </summary>
        public static bool  supportsCommandLine = false;

        public static string usage = "Syntax:\r\n    " + shortProductName + " /arg1:value /arg2:value"
            + "\r\nParameters:\r\n    /arg1:value    /arg2:value";

        /// <summary>
        /// The snapshot database, in the tool's application data folder (ScCfg).
        /// </summary>
        public static string DbFileName = "ScConfiguration.sdf";

        public static string ProgressGatherData = "Gathering configuration...";

        /// <summary>
        /// {0}: the number of site collections from which on the user is asked.
        /// </summary>
        public static string WarningTooManySiteCollections = "The comparison would hold {0} or more site collections. Gathering and showing that many can take a long time.\r\n\r\nDo you want to continue?";

        public static string ClipboardHeader = "Site Collection Configuration comparison";

        public static string CopyComparisonToXmlDataSetName = "SiteCollectionComparison";
	}
}
