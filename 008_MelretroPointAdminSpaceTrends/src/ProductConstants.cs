/*
 * Holds the tool's display names, description, command-line flag, usage text and a SQL Server
 * login-failure message as static fields. Program.Main passes the names, description and flag to
 * ToolStartup.ToolMain, so changing them changes what the shared startup code receives.
 */
namespace Melretro.PointAdmin.SpaceTrends
{
    using Melretro.PointAdmin.Common;
    using static Melretro.PointAdmin.Common.CoreGlobalsSptk;

	/// <summary>
	/// ProductConstants contains values that vary from product to product.
	/// </summary>
	class ProductConstants
	{
        // same for all products:
        public static string shortProductName = "SpaceTrends";

        public static string productName = "Space Trends";

        public static string productDescription  = Description.DescriptionSpaceTrends;

        /// <summary>
        /// Handed to ToolMain with the names.
        /// </summary>
        public static bool  supportsCommandLine = false;

        /// <summary>
        /// Static initializers run in the order the fields are written, so shortProductName must
        /// stay above this line; otherwise it is still null here and the tool name drops out of the
        /// text.
        /// </summary>
        public static string usage = "Syntax:\r\n    " + shortProductName + " /arg1:value /arg2:value"
            + "\r\nParameters:\r\n    /arg1:value    /arg2:value";

        /// <summary>
        /// Message text for SQL Server login failure 18456; nothing in Space Trends refers to it.
        /// </summary>
        public static string Error_18456 = 
            "The attempt to connect to the SQL Server failed with error 18456: " +
            "Login Failed" +
            "\r\n\r\n" +
            " To resolve this error:" +
            "\r\n" +
            "(1) If you are using Windows authentication:" +
            "\r\n" +
            "    (a) Make sure a server login has been created for the current user.\r\n" +
            "(2) If you are using SQL authentication:" +
            "\r\n" +
            "    (a) Make sure the SQL Server login exists" +
            "\r\n" +
            "    (b) Check the spelling of the SQL Server login" +
            "\r\n" +
            "    (c) Check that you are using the correct password\r\n" +
            "(3) Check if the Server login has been marked as Deny access to connect to the database engine.";

	}
}
