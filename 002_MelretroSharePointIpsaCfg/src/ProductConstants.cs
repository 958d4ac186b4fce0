namespace Melretro.SharePoint.IpsaCfg
{
    /// <summary>
    /// ProductConstants contains values that vary from product to product.
    /// </summary>
    class ProductConstants
    {
        public ProductConstants()
        {
        }

        /// <summary>
        /// Also begins the syntax line of usage.
        /// </summary>
        public static string shortProductName = "IpsaCfg";
        public static string productName = "IPSA Configuration";
        public static string productDescription = "Sets up the IIS application pool, web site and virtual directory that host the IPSA management web service.";
        public static bool supportsCommandLine = true;

        /// <summary>
        /// ShowUsage prints this after the base usage. The brackets and the identity list mirror
        /// ParseArguments: /user and /password are needed only for SpecificUser, and
        /// ApplicationPoolIdentity is refused, so it is not offered.
        /// </summary>
        public static string usage = "Syntax:\r\n    " + shortProductName +
        " /pool:name /identity:type [/user:account /password:secret] /site:name /port:number /path:folder /vdir:name" +
        "\r\nParameters:" +
        "\r\n    /pool:name        application pool to create or use" +
        "\r\n    /identity:type    the pool's identity: LocalSystem, LocalService, NetworkService or SpecificUser" +
        "\r\n    /user:account     the pool's account (SpecificUser only)" +
        "\r\n    /password:secret  that account's password (SpecificUser only)" +
        "\r\n    /site:name        web site to create or use" +
        "\r\n    /port:number      the site's HTTP port (binding *:port:)" +
        "\r\n    /path:folder      physical folder of the site and the virtual directory" +
        "\r\n    /vdir:name        virtual directory (application /name) of the IPSA, e.g. IPSA";
    }
}
