/*
 * Holds the tool's fixed names, description, command-line flag and help texts; Program passes the
 * first four of these to ToolStartup.ToolMain at start-up.
 */
namespace Melretro.PointAdmin.WCAW
{
    class ProductConstants
    {
        public ProductConstants()
        {
        }

        public static string shortProductName = "PermissionsAnalyzer";
        public static string productName = "Permissions Analyzer";
        public static string productDescription = "Report on sites, libraries and items that can be accessed by a specified user.";
        public static bool supportsCommandLine = false;

        /// <summary>
        /// Static initializers run in text order, so shortProductName must stay declared above this
        /// line; the text then begins "Syntax:\r\n    PermissionsAnalyzer /arg1:value /arg2:value".
        /// </summary>
        public static string usage = "Syntax:\r\n    " + shortProductName + " /arg1:value /arg2:value" +
        "\r\nParameters:\r\n    /arg1:value    /arg2:value";

        /// <summary>
        /// This is a verbatim string, so its line breaks and indentation appear in the message
        /// exactly as written.
        /// </summary>
        public static string Error_18456 =
        @"The attempt to connect to the SQL Server failed with error 18456: Login Failed

 To resolve this error:
(1) If you are using Windows authentication:
    (a) Make sure a server login has been created for the current user.
(2) If you are using SQL authentication:
    (a) Make sure the SQL Server login exists
    (b) Check the spelling of the SQL Server login
    (c) Check that you are using the correct password
(3) Check if the Server login has been marked as Deny access to connect to the database engine.";
    }
}
