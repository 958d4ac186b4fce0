namespace Melretro.PointAdmin.SiteMonitor
{
    /// <summary>
    /// ProductConstants contains values that vary from product to product.
    /// </summary>
    class ProductConstants
    {
        public ProductConstants()
        {
        }

        public static string shortProductName = "SiteMonitor";
        public static string productName = "Site Monitor";
        public static string productDescription = "Checks that SharePoint document libraries accept, return and delete a test file.";
        public static bool supportsCommandLine = true;

        /// <summary>
        /// Static initializers run in textual order, so shortProductName must stay declared above
        /// this line; otherwise it would still be null here.
        /// </summary>
        public static string usage = "Syntax:\r\n    " + shortProductName + " /arg1:value /arg2:value" +
        "\r\nParameters:\r\n    /arg1:value    /arg2:value";
    }
}
