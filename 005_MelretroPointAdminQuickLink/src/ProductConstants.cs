namespace Melretro.PointAdmin.QuickLink
{
	/// <summary>
	/// ProductConstants contains values that vary from product to product.
	/// </summary>
	class ProductConstants
	{
        // same for all products. QuickLinkMainForm names its settings file after it
        // ("QuickLink3Settings.xml").
        public static string shortProductName = "QuickLink";

        public static string productName = "Quick Link";

        public static string productDescription = "Opens the SharePoint administration pages of a farm, site collection or site";

        /// <summary>
        /// Quick Link has no command-line mode.
        /// </summary>
        public static bool supportsCommandLine = false;
	}
}
