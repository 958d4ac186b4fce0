using System;
using System.Collections.Generic;
using System.Linq;

using BBS.TracerX;
using Melretro.SqlAdminToolset.Core;
using Microsoft.Web.Administration;

namespace Melretro.SharePoint.IpsaCfg
{
    /// <summary>
    /// IpsaCfg's command line: creates the IPSA's application pool, web site and virtual directory
    /// where they are missing, recycles the pool and prints what now exists.
    /// </summary>
    public class CommandLineHandler : ToolCommandLineHandler
    {
        protected static new readonly Logger Log = Logger.GetLogger("IpsaCfg.CommandLineHandler");

        #region Fields

        /// <summary>
        /// Any name outside these two lists makes ParseArguments reject the whole command line.
        /// Keep both lists in step with ProductConstants.usage.
        /// </summary>
        private static readonly string[] m_RequiredArguments = { "pool", "identity", "site", "port", "path", "vdir" };
        private static readonly string[] m_OptionalArguments = { "user", "password" };

        private IpsaWebApplicationData m_Data;
        private bool m_bFailed;

        #endregion

        public CommandLineHandler()
        {
        }

        #region ToolCommandLineHandler Methods

        /// <summary>
        /// As the base: the usage and -1 for missing or invalid arguments, else the work and 0;
        /// 1 when the work failed.
        /// </summary>
        public override int Run(string[] args)
        {
            int nResult = base.Run(args);
            // Only a 0 from the base becomes 1 after DoWork has failed; the usage result of -1
            // passes through unchanged.
            return (nResult == 0 && m_bFailed) ? 1 : nResult;
        }

        /// <summary>
        /// Takes /name:value arguments (names ignore case). All of ProductConstants.usage's are
        /// needed, except /user and /password, which only a SpecificUser identity needs.
        /// </summary>
        protected override bool ParseArguments(string[] args)
        {
            using (Log.InfoCall())
            {
                // Case is ignored, so /Pool:a and /pool:b are one key, and a name given twice
                // keeps its last value.
                Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (string sArg in args)
                {
                    // The first colon splits name from value, so a value may hold colons:
                    // "/path:C:\web" gives name "path" and value "C:\web".
                    int nColon = sArg.IndexOf(':');
                    // One argument without a leading slash or a colon rejects them all.
                    if (!sArg.StartsWith("/") || nColon < 0)
                    {
                        return false;
                    }
                    // Values may be empty here; only required ones are refused when empty. "/:x"
                    // gives an empty name, which neither list holds.
                    values[sArg.Substring(1, nColon - 1)] = sArg.Substring(nColon + 1);
                }

                ProcessModelIdentityType identity;
                int nPort;
                // The checks short-circuit in this order, so values["identity"] and values["port"]
                // are read only once every required key is known to be present. IsDefined is
                // needed because Enum.TryParse also accepts numeric strings. For SpecificUser,
                // /user and /password must be given but may be empty.
                if (values.Keys.Except(m_RequiredArguments.Concat(m_OptionalArguments), StringComparer.OrdinalIgnoreCase).Any()
                    || m_RequiredArguments.Any(s => !values.ContainsKey(s) || values[s].Length == 0)
                    || !Enum.TryParse(values["identity"], true, out identity) || !Enum.IsDefined(typeof(ProcessModelIdentityType), identity)
                    || identity == ProcessModelIdentityType.ApplicationPoolIdentity
                    || (identity == ProcessModelIdentityType.SpecificUser && (!values.ContainsKey("user") || !values.ContainsKey("password")))
                    || !int.TryParse(values["port"], out nPort) || nPort < 1 || nPort > 65535)
                {
                    return false;
                }

                m_Data = new IpsaWebApplicationData();
                m_Data.ApplicationPool = new ApplicationPoolData();
                m_Data.ApplicationPool.AppPoolName = values["pool"];
                m_Data.ApplicationPool.AppPoolIdentityType = (int)identity;
                // An absent /user or /password gives null. If given with another identity, both
                // are still stored.
                m_Data.ApplicationPool.AppPoolUser = values.ContainsKey("user") ? values["user"] : null;
                m_Data.ApplicationPool.AppPoolPassword = values.ContainsKey("password") ? values["password"] : null;
                m_Data.WebSite = new WebSiteData();
                m_Data.WebSite.SiteName = values["site"];
                m_Data.WebSite.SitePort = nPort;
                m_Data.WebSite.SitePath = values["path"];
                m_Data.VirtualDirectory = values["vdir"];
                Log.InfoFormat("Pool {0} ({1}), site {2} on port {3} at {4}, virtual directory {5}", values["pool"], identity,
                    values["site"], nPort, values["path"], values["vdir"]);
                return true;
            }
        }

        /// <summary>
        /// Creates what is missing, in the order each needs the one before: pool, site, virtual
        /// directory. Then recycles the pool and prints what exists. A failure is shown and makes
        /// Run return 1.
        /// </summary>
        protected override void DoWork()
        {
            using (Log.InfoCall())
            {
                try
                {
                    IpsaConfiguration ipsaConfiguration = new IpsaConfiguration();
                    string sPool = m_Data.ApplicationPool.AppPoolName;
                    string sSite = m_Data.WebSite.SiteName;

                    // An existing pool or site is left as it is; /identity and /port are not
                    // compared with it.
                    if (ipsaConfiguration.AppPoolExists(sPool))
                    {
                        Console.WriteLine("Application pool {0} already exists.", sPool);
                    }
                    else
                    {
                        Console.WriteLine("Creating application pool {0}.", sPool);
                        ipsaConfiguration.ConfigureAppPool(m_Data);
                    }

                    if (ipsaConfiguration.WebSiteExists(sSite))
                    {
                        Console.WriteLine("Web site {0} already exists.", sSite);
                    }
                    else
                    {
                        Console.WriteLine("Creating web site {0} on port {1}.", sSite, m_Data.WebSite.SitePort);
                        ipsaConfiguration.ConfigureWebSite(m_Data);
                    }

                    if (ipsaConfiguration.VirtualDirectoryExists(m_Data))
                    {
                        Console.WriteLine("Virtual directory /{0} already exists.", m_Data.VirtualDirectory);
                    }
                    else
                    {
                        Console.WriteLine("Creating virtual directory /{0}.", m_Data.VirtualDirectory);
                        ipsaConfiguration.ConfigureVirtualDirectory(m_Data);
                    }

                    Console.WriteLine("Recycling application pool {0}.", sPool);
                    // The pool is recycled even when nothing was created.
                    ipsaConfiguration.RecycleAppPool(sPool);

                    ShowWhatExists(ipsaConfiguration);
                }
                catch (Exception ex)
                {
                    // The first failure skips every later step, ShowWhatExists included, and what
                    // was already created stays.
                    m_bFailed = true;
                    // Shows the inner exception when there is one, under the outer message.
                    Messaging.ShowException(ex.Message, ex.InnerException ?? ex);
                }
            }
        }

        protected override void ShowUsage()
        {
            base.ShowUsage();
            Console.WriteLine(ProductConstants.usage);
            Console.WriteLine();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Prints the pool, the site and the virtual directory as IIS now has them.
        /// </summary>
        private void ShowWhatExists(IpsaConfiguration ipsaConfiguration)
        {
            string sPool = m_Data.ApplicationPool.AppPoolName;
            WebSiteData site = ipsaConfiguration.GetWebSite(m_Data.WebSite);

            Console.WriteLine("Now in IIS:");
            // GetAppPool is called only after AppPoolExists has confirmed the pool.
            Console.WriteLine("    application pool {0}: {1}", sPool, ipsaConfiguration.AppPoolExists(sPool)
                ? "identity " + ipsaConfiguration.GetAppPool(sPool).AppPoolIdentityType : "missing");
            // A null SiteName from GetWebSite is shown as missing.
            Console.WriteLine("    web site {0}: {1}", m_Data.WebSite.SiteName, (site.SiteName != null)
                ? string.Format("id {0}, port {1}, {2}", site.SiteId, site.SitePort, site.SiteUrl) : "missing");
            Console.WriteLine("    virtual directory /{0}: {1}", m_Data.VirtualDirectory,
                ipsaConfiguration.VirtualDirectoryExists(m_Data) ? "exists" : "missing");
        }

        #endregion
    }
}
