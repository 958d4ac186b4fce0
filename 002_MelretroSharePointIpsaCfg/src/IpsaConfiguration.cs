using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Security.Principal;
using System.Security.AccessControl;
using System.DirectoryServices;
using System.IO;
using System.Management;
using Melretro.PointAdmin.Common;
using Melretro.SqlAdminToolset.Core;
using Microsoft.Web.Administration;
using System.Text.RegularExpressions; 


namespace Melretro.SharePoint.IpsaCfg
{
    /// <summary>
    /// Holds no IIS connection between calls: every method opens its own DirectoryEntry or
    /// ServerManager, so changes one method commits are only seen by later calls that open a fresh
    /// view.
    /// </summary>
    class IpsaConfiguration
    {
        /// <summary>
        /// Shared by every instance and by the static StartWebsite_IIS6; each public method wraps
        /// its body in Log.InfoCall() so entry and exit are traced.
        /// </summary>
        protected static readonly BBS.TracerX.Logger Log = BBS.TracerX.Logger.GetLogger("IpsaConfiguration");
        /// <summary>
        /// Set once by the constructor and never changed; it selects the ServerManager route (true)
        /// or the ADSI metabase route (false) in every dispatching method.
        /// </summary>
        bool m_IIS7 = false;
        
        // constructor
        public IpsaConfiguration()
        {
            // determine if this is a Server 2008 OS platform
            m_IIS7 = (Environment.OSVersion.Version.Major >= 6);

            // Major version 6 or higher takes the IIS 7 route; for example, 6.1 gives true and 5.2
            // gives false.
            Log.InfoFormat("Is Server 2008 {0}", m_IIS7);
        }


        // configure an app pool for the new website
        public void ConfigureAppPool(IpsaWebApplicationData ipsaConfigurationData)
        {
            // Same dispatch pattern as ConfigureWebSite and ConfigureVirtualDirectory: m_IIS7
            // selects the ServerManager implementation, otherwise the ADSI one.
            if (m_IIS7)
                ConfigureAppPool_IIS7(ipsaConfigurationData);
            else
                ConfigureAppPool_IIS6(ipsaConfigurationData);
        }
        
        // Configure and app pool for the new either a 2003 or 2008
        public void ConfigureAppPool_IIS6(IpsaWebApplicationData ipsaConfigurationData)
        {
            // The whole body runs inside the InfoCall scope, so the log entry covers the rethrown
            // exception paths as well.
            using (Log.InfoCall())
            {
                try
                {
                    string sLocation = "IIS://" + Environment.MachineName + "/W3SVC/AppPools";
                    DirectoryEntry appPool = null;
                    // The container is bound with the pool's own user and password as the ADSI
                    // credentials, so those credentials must be able to write the metabase.
                    DirectoryEntry objWMApp = new DirectoryEntry(sLocation, ipsaConfigurationData.ApplicationPool.AppPoolUser, ipsaConfigurationData.ApplicationPool.AppPoolPassword);

                    // The new pool is created as an IIsApplicationPool child of the AppPools
                    // container; nothing is written until SetInfo and CommitChanges below.
                    Log.Info("Creating application pool: {0}, type {1}", ipsaConfigurationData.ApplicationPool.AppPoolName, ipsaConfigurationData.ApplicationPool.AppPoolIdentityType.ToString());
                    appPool = objWMApp.Children.Add(ipsaConfigurationData.ApplicationPool.AppPoolName, "IIsApplicationPool");

                    // A null or unconvertible identity type falls back to SpecificUser through the
                    // default argument, so in that case the account fields below are written.
                    if (ConvertSafe.ToInt32(ipsaConfigurationData.ApplicationPool.AppPoolIdentityType, (int)ProcessModelIdentityType.SpecificUser) == (int)ProcessModelIdentityType.SpecificUser)
                    {
                        Log.InfoFormat("Setting app pool user/pass for Specific User type app pool {0}", ipsaConfigurationData.ApplicationPool.AppPoolName);
                        // WAMUserName and WAMUserPass are set only for the SpecificUser type;
                        // other identity types leave the pool's account fields untouched.
                        appPool.InvokeSet("WAMUserName", new object[1] { ipsaConfigurationData.ApplicationPool.AppPoolUser });
                        appPool.InvokeSet("WAMUserPass", new object[1] { ipsaConfigurationData.ApplicationPool.AppPoolPassword });
                    }

                    // note that AppPoolIdentityType wants either an Int or object as a value
                    // passing a string will fail
                    appPool.InvokeSet("AppPoolIdentityType", new object[1] { ipsaConfigurationData.ApplicationPool.AppPoolIdentityType });
                    // SetInfo writes the property cache to the metabase, and CommitChanges then
                    // flushes the DirectoryEntry; both run after every property has been set.
                    appPool.Invoke("SetInfo", null);
                    appPool.CommitChanges();
                }
                catch (System.Runtime.InteropServices.COMException Ex)
                {
                    // Only COMException, raised when the metabase cannot be reached or written,
                    // gets the extra hint about IIS and administrator access; both branches keep
                    // the original as InnerException.
                    Log.ErrorFormat("Exception occurred ConfigureAppPool: {0}", Ex.ToString());
                    throw new Exception(string.Format("Error trying to configure application pool {0}.\r\n\r\nPlease verify IIS 6 or greater is installed and running and that you have administrator access", ipsaConfigurationData.ApplicationPool.AppPoolName), Ex);
                }
                catch (Exception Ex)
                {
                    Log.ErrorFormat("Exception occurred ConfigureAppPool: {0}", Ex.ToString());
                    throw new Exception(string.Format("Error trying to configure application pool {0}.", ipsaConfigurationData.ApplicationPool.AppPoolName), Ex);
                }
            }
        }
        // Configure an app pool for Server 2008
        public void ConfigureAppPool_IIS7(IpsaWebApplicationData ipsaConfigurationData)
        {
            using (Log.InfoCall())
            {
                try
                {
                    // Disposing the ServerManager at the end of the using block drops any change
                    // that CommitChanges has not yet written.
                    using (ServerManager serverManager = new ServerManager())
                    {
                        ApplicationPoolCollection appPools = serverManager.ApplicationPools;
                        // The pool is added by name and then fetched back through the indexer, so
                        // the settings below apply to the new entry in this ServerManager.
                        appPools.Add(ipsaConfigurationData.ApplicationPool.AppPoolName);
                        ApplicationPool appPool = appPools[ipsaConfigurationData.ApplicationPool.AppPoolName];
                        // Every pool this creates runs the Classic pipeline on runtime v2.0 and
                        // starts automatically; none of these come from ipsaConfigurationData.
                        appPool.ManagedPipelineMode = ManagedPipelineMode.Classic;
                        appPool.AutoStart = true;
                        appPool.ManagedRuntimeVersion = @"v2.0";

                        // Converts the stored identity type to an int, with SpecificUser as the
                        // fallback, so the chain below can compare it against the
                        // ProcessModelIdentityType values.
                        int aptype = ConvertSafe.ToInt32(ipsaConfigurationData.ApplicationPool.AppPoolIdentityType, (int)ProcessModelIdentityType.SpecificUser);
                        Log.InfoFormat("The app pool type is {0}", aptype);
                        if (aptype == (int)ProcessModelIdentityType.SpecificUser)
                        {
                            // Only SpecificUser copies the user name and password into the process
                            // model; the other branches set the identity type alone.
                            appPool.ProcessModel.IdentityType = ProcessModelIdentityType.SpecificUser;
                            appPool.ProcessModel.UserName = ipsaConfigurationData.ApplicationPool.AppPoolUser;
                            appPool.ProcessModel.Password = ipsaConfigurationData.ApplicationPool.AppPoolPassword;
                        }
                        else if (aptype == (int)ProcessModelIdentityType.LocalSystem)
                        {
                            appPool.ProcessModel.IdentityType = ProcessModelIdentityType.LocalSystem;
                        }
                        else if (aptype == (int)ProcessModelIdentityType.LocalService)
                        {
                            appPool.ProcessModel.IdentityType = ProcessModelIdentityType.LocalService;
                        }
                        else if (aptype == (int)ProcessModelIdentityType.NetworkService)
                        {
                            appPool.ProcessModel.IdentityType = ProcessModelIdentityType.NetworkService;
                        }
                        else
                        {
                            // An unrecognised value is only logged: the pool keeps the identity
                            // ServerManager gave it on creation, and the commit still goes ahead.
                            Log.ErrorFormat("An unexpected app pool type was encountered {0}", aptype);
                        }

                        // recycle the app pool periodically, every 24 hours
                        appPool.Recycling.PeriodicRestart.Time = TimeSpan.FromMinutes(1440d);

                        // One commit writes the new pool, its identity and the recycle time
                        // together.
                        serverManager.CommitChanges();
                    }
                }
                catch (Exception Ex)
                {
                    Log.ErrorFormat("Exception occurred ConfigureAppPool_IIS7: {0}", Ex.ToString());
                    throw new Exception(string.Format("Error trying to configure application pool {0}.", ipsaConfigurationData.ApplicationPool.AppPoolName), Ex);
                }
            }
        }
        // get an app pool from the current configuration
        public ApplicationPoolData GetAppPool(string appPoolName)
        {
            // Returns a fresh ApplicationPoolData; when no pool matches on the metabase route, the
            // object keeps its default field values rather than being null.
            using (Log.InfoCall())
            {
                ApplicationPoolData _ApplicationPool = new ApplicationPoolData();

                try
                {
                    // The metabase route scans every child of AppPools and compares names in lower
                    // case, so "MyPool" matches "mypool".
                    if (!m_IIS7)
                    {
                        string sLocation = "IIS://" + Environment.MachineName + "/W3SVC/AppPools";
                        DirectoryEntry objWMService = new DirectoryEntry(sLocation);

                        foreach (DirectoryEntry appPool in objWMService.Children)
                        {
                            if (appPool.Name.ToLower() == appPoolName.ToLower())
                            {
                                _ApplicationPool.AppPoolName = appPool.Name;
                                // Reads the stored account straight from the metabase properties
                                // and copies the identity type object without converting it.
                                _ApplicationPool.AppPoolUser = appPool.Properties["WAMUserName"].Value.ToString();
                                _ApplicationPool.AppPoolPassword = appPool.Properties["WAMUserPass"].Value.ToString();
                                _ApplicationPool.AppPoolIdentityType = appPool.Properties["AppPoolIdentityType"].Value;
                                break;
                            }
                        }
                    }
                    else
                        GetAppPool_IIS7(appPoolName, _ApplicationPool);

                    // Returned from inside the try, so any exception from either route goes to the
                    // wrapping catch blocks below instead.
                    return _ApplicationPool;
                }
                catch (System.Runtime.InteropServices.COMException Ex)
                {
                    Log.ErrorFormat("Exception occurred GetAppPool: {0}", Ex.ToString());
                    throw new Exception(string.Format("Error getting the application pool for {0}.\r\n\r\nPlease verify IIS 6 or greater is installed and running and that you have administrator access", appPoolName), Ex);
                }
                catch (Exception Ex)
                {
                    Log.ErrorFormat("Exception occurred GetAppPool: {0}", Ex.ToString());
                    throw new Exception(string.Format("Error getting the application pool for {0}.", appPoolName), Ex);
                }
            }
        }
        // Get info for an app pool in IIS 7
        private void GetAppPool_IIS7(string appPoolName, ApplicationPoolData _ApplicationPool)
        {
            // The pool is found through the ServerManager indexer, not the case-insensitive scan
            // used on the metabase route; whatever this throws is wrapped by GetAppPool's catch
            // blocks.
            using (ServerManager serverManager = new ServerManager())
            {
                ApplicationPoolCollection appPools = serverManager.ApplicationPools;
                ApplicationPool appPool = appPools[appPoolName];
                _ApplicationPool.AppPoolName = appPool.Name;
                _ApplicationPool.AppPoolUser = appPool.ProcessModel.UserName;
                _ApplicationPool.AppPoolPassword = appPool.ProcessModel.Password;
                // Stores the ProcessModelIdentityType enum value, whereas the metabase route
                // stores the raw property value.
                _ApplicationPool.AppPoolIdentityType = appPool.ProcessModel.IdentityType;
            }
        } 
        // determine if the specified app pool exists
        public bool AppPoolExists(string appPoolName)
        {
            // Returns true on the first case-insensitive name match and false when no pool
            // matches; failures to reach IIS are rethrown rather than reported as false.
            using (Log.InfoCall())
            {
                // Starts false, so an empty pool list on either route gives false.
                bool _AppPoolExists = false;

                try
                {
                    if (!m_IIS7)
                    {
                        string sLocation = "IIS://" + Environment.MachineName + "/W3SVC/AppPools";
                        DirectoryEntry objWMService = new DirectoryEntry(sLocation);

                        foreach (DirectoryEntry appPool in objWMService.Children)
                        {
                            // Both names are lowered before comparison, so the match ignores case
                            // in the same way as the IIS 7 helper's String.Compare with ignoreCase
                            // true.
                            if (appPool.Name.ToLower() == appPoolName.ToLower())
                            {
                                _AppPoolExists = true;
                                break;
                            }
                        }
                    }
                    else
                        _AppPoolExists = AppPoolExists_IIS7(appPoolName, _AppPoolExists);

                    return _AppPoolExists;
                }
                catch (System.Runtime.InteropServices.COMException Ex)
                {
                    Log.ErrorFormat("Exception occurred AppPoolExists: {0}", Ex.ToString());
                    throw new Exception(string.Format("Could not verify if the application pool {0} exists.\r\n\r\nPlease verify IIS 6 or greater is installed and running and that you have administrator access", appPoolName), Ex);
                }
                catch (Exception Ex)
                {
                    Log.ErrorFormat("Exception occurred AppPoolExists: {0}", Ex.ToString());
                    throw new Exception(string.Format("Could not verify if the application pool {0} exists", appPoolName), Ex);
                }
            }
        }
        // determine if the app pool exists for IIS 7
        private bool AppPoolExists_IIS7(string appPoolName, bool _AppPoolExists)
        {
            // The incoming flag is the starting result; the caller passes false, so the method
            // returns true only when a name matches.
            using (ServerManager serverManager = new ServerManager())
            {
                foreach (ApplicationPool appPool in serverManager.ApplicationPools)
                {
                    Log.InfoFormat("Comparing {0} and {1}", appPool.Name, appPoolName);
                    // String.Compare with ignoreCase true returns 0 for names that differ only in
                    // case, for example "MyPool" and "mypool".
                    if (String.Compare(appPool.Name, appPoolName, true) == 0)
                    {
                        _AppPoolExists = true;
                        break;
                    }
                }
            }
            // Returned after the using block has disposed the ServerManager; the flag is a plain
            // bool, so it does not depend on that object.
            return _AppPoolExists;
        }
        // method to recycle an existing app pool
        public void RecycleAppPool(string appPoolName)
        {
            // Unlike the query methods, failures here are shown to the user and logged but never
            // rethrown, so callers continue after a failed recycle.
            using (Log.InfoCall())
            {
                try
                {
                    if (!m_IIS7)
                    {
                        string sLocation = "IIS://" + Environment.MachineName + "/W3SVC/AppPools";
                        DirectoryEntry objWMService = new DirectoryEntry(sLocation);

                        foreach (DirectoryEntry appPool in objWMService.Children)
                        {
                            if (appPool.Name.ToLower() == appPoolName.ToLower())
                            {
                                Log.InfoFormat("Application pool {0} found, invoking recycle", appPoolName);
                                // Calls the metabase Recycle method with no arguments on the first
                                // pool whose name matches without regard to case; if none matches,
                                // nothing happens.
                                appPool.Invoke("Recycle", new object[0]);
                                break;
                            }
                        }
                    }
                    else
                        RecycleAppPool_IIS7(appPoolName);
                }
                catch (Exception Ex)
                {
                    // Only metabase failures reach this message box, because the IIS 7 helper
                    // catches and logs its own exceptions.
                    MessageBox.Show(string.Format("Could not recycle the application pool {0}.\r\n\r\n{1}", appPoolName, Ex.Message), "Configuration", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Log.ErrorFormat("Exception occurred RecycleAppPool: {0}", Ex.ToString());
                }
            }
        }
        // recycle an existing app pool for IIS 7
        private void RecycleAppPool_IIS7(string appPoolName)
        {
            // Any exception, including one from looking up a pool name that does not exist, is
            // logged here and swallowed, so RecycleAppPool never sees it.
            try
            {
                using (ServerManager serverManager = new ServerManager())
                {
                    // Uses the ServerManager name indexer directly and recycles the running pool;
                    // no CommitChanges is needed because no configuration is changed.
                    serverManager.ApplicationPools[appPoolName].Recycle();
                }
            }
            catch (Exception Ex)
            {

                Log.ErrorFormat("Exception occurred RecycleAppPool: {0}", Ex.ToString());
             }
        }
        // determine if the specified web site exists
        public bool WebSiteExists(string siteName)
        {
            // Matches site names without regard to case and returns false when none matches;
            // connection and COM failures are rethrown, wrapped.
            using (Log.InfoCall())
            {
                bool _WebSiteExists = false;

                try
                {
                    if (!m_IIS7)
                    {
                        // The w3svc node lists sites together with other children, so the loop
                        // below keeps only IIsWebServer entries.
                        DirectoryEntry objWMService = new DirectoryEntry("IIS://" + Environment.MachineName + "/w3svc");

                        foreach (DirectoryEntry webSite in objWMService.Children)
                        {
                            // On the metabase a site's display name is its ServerComment property,
                            // while its entry name is the numeric site ID; this compares the
                            // display name.
                            if (webSite.SchemaClassName == "IIsWebServer" && webSite.Properties["ServerComment"].Value.ToString().ToLower() == siteName.ToLower())
                            {
                                _WebSiteExists = true;
                                break;
                            }
                        }
                    }
                    else
                        _WebSiteExists = WebSiteExists_IIS7(siteName, _WebSiteExists);

                    // Returned inside the try so that failures from either route reach the catch
                    // blocks below.
                    return _WebSiteExists;
                }
                catch (System.Runtime.InteropServices.COMException Ex)
                {
                    Log.ErrorFormat("Exception occurred WebSiteExists: {0}", Ex.ToString());
                    throw new Exception(string.Format("Error occurred verifing if website {0} exists.\r\n\r\nPlease verify IIS 6 or greater is installed and running and that you have administrator access", siteName), Ex);
                }
                catch (Exception Ex)
                {
                    Log.ErrorFormat("Exception occurred WebSiteExists: {0}", Ex.ToString());
                    throw new Exception(string.Format("Error occurred verifing if website {0} exists.", siteName), Ex);
                }
            }
        }
        // determine if the site exists for IIS 7
        private bool WebSiteExists_IIS7(string siteName, bool _WebSiteExists)
        {
            // The caller passes false as the starting value, so true means a site name matched
            // without regard to case.
            using (ServerManager serverManager = new ServerManager())
            {
                foreach (Site webSite in serverManager.Sites)
                {
                    Log.InfoFormat("Comparing {0} and {1}", webSite.Name, siteName);
                    // Compares against Site.Name, the IIS 7 counterpart of the metabase
                    // ServerComment used by WebSiteExists.
                    if (String.Compare(webSite.Name, siteName, true) == 0)
                    {
                        _WebSiteExists = true;
                        break;
                    }
                }
            }
            // Returns the flag after disposal of the ServerManager; it holds no reference into the
            // configuration.
            return _WebSiteExists;
        }
        // determine if the specified virtual directory exists
        public bool VirtualDirectoryExists(IpsaWebApplicationData ipsaConfigurationData)
        {
            // Returns false when the site itself is missing, as well as when the site exists
            // without the named directory.
            using (Log.InfoCall())
            {
                bool _VirtualDirectoryExists = false;

                try
                {
                    if (!m_IIS7)
                    {
                        // Replaces ipsaConfigurationData.WebSite with a fresh lookup, so after
                        // this call the caller's object carries the metabase SiteUrl and SiteId,
                        // and SitePath is carried over from the old value.
                        ipsaConfigurationData.WebSite = GetWebSite(ipsaConfigurationData.WebSite);

                        // An empty SiteUrl means GetWebSite found no matching site, so the search
                        // is skipped and the result stays false.
                        if (ipsaConfigurationData.WebSite.SiteUrl != null && ipsaConfigurationData.WebSite.SiteUrl.Length > 0)
                        {
                            // SiteUrl here is the ADSI path of the site, so appending "/Root"
                            // addresses the site's root virtual directory, whose children are the
                            // virtual directories.
                            DirectoryEntry objWMService = new DirectoryEntry(ipsaConfigurationData.WebSite.SiteUrl + "/Root");

                            foreach (DirectoryEntry virtualDir in objWMService.Children)
                            {
                                // Matches on the AppFriendlyName property, which
                                // ConfigureVirtualDirectory_IIS6 sets to the directory name, and
                                // not on the metabase entry name.
                                if (virtualDir.SchemaClassName == "IIsWebVirtualDir" && virtualDir.Properties["AppFriendlyName"].Value.ToString().ToLower() == ipsaConfigurationData.VirtualDirectory.ToLower())
                                {
                                    _VirtualDirectoryExists = true;
                                    break;
                                }
                            }
                        }
                    }
                    else
                        _VirtualDirectoryExists = VirtDirExists_IIS7(ipsaConfigurationData, _VirtualDirectoryExists);
                    // Returned from inside the try, so exceptions from either route are wrapped by
                    // the catch blocks below.
                    return _VirtualDirectoryExists;
                }
                catch (System.Runtime.InteropServices.COMException Ex)
                {
                    Log.ErrorFormat("Exception occurred VirtualDirectoryExists: {0}", Ex.ToString());
                    throw new Exception(string.Format("Error occurred verifing if the virtual directory {0} exists for website {1}.\r\n\r\nPlease verify IIS 6 or greater is installed and running and that you have administrator access", ipsaConfigurationData.VirtualDirectory, ipsaConfigurationData.WebSite.SiteName), Ex);
                }
                catch (Exception Ex)
                {
                    Log.ErrorFormat("Exception occurred VirtualDirectoryExists: {0}", Ex.ToString());
                    throw new Exception(string.Format("Error occurred verifing if the virtual directory {0} exists for website {1}.", ipsaConfigurationData.VirtualDirectory, ipsaConfigurationData.WebSite.SiteName), Ex);
                }
            }
        }
        // Determine if the specific virtual directory exists
        private bool VirtDirExists_IIS7(IpsaWebApplicationData ipsaConfigurationData, bool _VirtualDirectoryExists)
        {
            // Looks the site up by exact name through the ServerManager indexer and treats a null
            // result as "no directory".
            using (ServerManager serverManager = new ServerManager())
            {
                Site targetSite = serverManager.Sites[ipsaConfigurationData.WebSite.SiteName];
                // first, check to make sure the site exists
                if (targetSite != null)
                {
                    // Every application of the site is visited; the inner loop breaks on a match
                    // and the check after it stops the outer loop.
                    foreach (Microsoft.Web.Administration.Application app in targetSite.Applications)
                    {
                        foreach (VirtualDirectory virtDir in app.VirtualDirectories)
                        {
                            Log.InfoFormat("Comparing application {0} to /{1}", app.Path, ipsaConfigurationData.VirtualDirectory);
                            // The match is on the application path: for VirtualDirectory "svc" it
                            // looks for an application at "/svc", ignoring case, which is the path
                            // ConfigureVirtualDirectory_IIS7 creates. The virtual directory only
                            // supplies the logged physical path.
                            if (String.Compare(app.Path, "/" + ipsaConfigurationData.VirtualDirectory, true) == 0)
                            {
                                Log.InfoFormat("Found the virtual directory {0}", virtDir.PhysicalPath);
                                _VirtualDirectoryExists = true;
                                break;
                            }
                        }
                        // Carries the inner break out of the outer loop.
                        if (_VirtualDirectoryExists)
                            break;
                    }
                }
            }
            // The caller passes false as the starting value, so a missing site or no matching
            // application returns false.
            return _VirtualDirectoryExists;
        }
        // Get the web site object
        public WebSiteData GetWebSite(WebSiteData webSiteData)
        {
            // Always returns a new WebSiteData; when no site matches, its fields stay at their
            // defaults, and VirtualDirectoryExists relies on the empty SiteUrl that results.
            using (Log.InfoCall())
            {
                WebSiteData _WebSiteData = new WebSiteData();

                try
                {
                    if (!m_IIS7)
                    {
                        DirectoryEntry objWMService = new DirectoryEntry("IIS://" + Environment.MachineName + "/w3svc");

                        foreach (DirectoryEntry webSite in objWMService.Children)
                        {
                            // Same IIsWebServer filter and case-insensitive ServerComment match as
                            // WebSiteExists.
                            if (webSite.SchemaClassName == "IIsWebServer" && webSite.Properties["ServerComment"].Value.ToString().ToLower() == webSiteData.SiteName.ToLower())
                            {
                                _WebSiteData.SiteName = webSite.Properties["ServerComment"].Value.ToString();
                                // On the metabase the entry name is the site ID, which later forms
                                // paths such as "/W3SVC/3/Root" for aspnet_regiis.
                                _WebSiteData.SiteId = webSite.Name;
                                // Strips every colon from the ServerBindings value, so a binding
                                // of ":8080:" becomes "8080" and parses as port 8080.
                                _WebSiteData.SitePort = Int32.Parse(webSite.Properties["ServerBindings"].Value.ToString().Replace(":", ""));
                                // On this route SiteUrl holds the ADSI path of the site, which
                                // ConfigureVirtualDirectory_IIS6 and VirtualDirectoryExists use as
                                // a DirectoryEntry path.
                                _WebSiteData.SiteUrl = webSite.Path;
                                // The physical path is not read from IIS; it is copied from the
                                // input so callers keep the value they supplied.
                                _WebSiteData.SitePath = webSiteData.SitePath;
                                break;
                            }
                        }
                    }
                    else
                        GetWebsite_IIS7(webSiteData, _WebSiteData);

                    // Returned from inside the try so that lookup failures on either route are
                    // wrapped by the catch blocks below.
                    return _WebSiteData;
                }
                catch (System.Runtime.InteropServices.COMException Ex)
                {
                    Log.ErrorFormat("Exception occurred GetWebSite: {0}", Ex.ToString());
                    throw new Exception(string.Format("Error occurred trying to get website {0}.\r\n\r\nPlease verify IIS 6 or greater is installed and running and that you have administrator access", webSiteData.SiteName), Ex);
                }
                catch (Exception Ex)
                {
                    Log.ErrorFormat("Exception occurred GetWebSite: {0}", Ex.ToString());
                    throw new Exception(string.Format("Error occurred trying to get website {0}.", webSiteData.SiteName), Ex);
                }
            }
        }
        // Get the website object
        private void GetWebsite_IIS7(WebSiteData webSiteData, WebSiteData _WebSiteData)
        {
            // Fills the caller's output object in place; if no site matches, the object is left
            // unchanged.
            using (ServerManager serverManager = new ServerManager())
            {
                foreach (Site webSite in serverManager.Sites)
                {
                    Log.InfoFormat("Comparing site {0} to target site {1}", webSite.Name, webSiteData.SiteName);
                    if (String.Compare(webSite.Name, webSiteData.SiteName, true) == 0)
                    {
                        Log.InfoFormat("Found a matching site {0}", webSite.Name);
                        _WebSiteData.SiteName = webSite.Name;
                        _WebSiteData.SiteId = webSite.Id;
                        // Only the first binding is used to work out the port, and the first
                        // application is read into a local that nothing uses afterwards.
                        Microsoft.Web.Administration.Binding bi = webSite.Bindings[0];
                        Microsoft.Web.Administration.Application ap = webSite.Applications[0];
                        _WebSiteData.SitePort = GetPortFromBinding(bi.BindingInformation);
                        _WebSiteData.SiteUrl = string.Format("http://{0}:{1}", System.Environment.MachineName, _WebSiteData.SitePort);
                        _WebSiteData.SitePath = webSiteData.SitePath;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Works on IIS 7 binding strings of the form "IP:port:host": "*:8080:" splits on ":" into
        /// "*", "8080" and "", and the second piece gives 8080.
        /// </summary>
        private int GetPortFromBinding(string bindingInfo)
        {
            int port = 0;
            Log.InfoFormat("GetPortFromBinding {0}", bindingInfo);
            try
            {
                String[] sArray = Regex.Split(bindingInfo, ":"); 
                // A binding with fewer than two parts, for example one with no colon, leaves port
                // at 0.
                if (sArray.Length >= 2)
                {
                    // Passes 0 as the fallback argument for a second part that does not convert.
                    port = ConvertSafe.ToInt32(sArray[1], 0);
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, so the caller gets 0 rather than an exception.
                Log.ErrorFormat("Exception: {0}", ex);
            }

            // Returns 0 when no port could be read, and GetWebsite_IIS7 then builds its URL with
            // port 0.
            return port;
        }
        // method to configure a web site
        public void ConfigureWebSite(IpsaWebApplicationData ipsaConfigurationData)
        {
            // Dispatches on m_IIS7 like ConfigureAppPool; on IIS 7, ConfigureAppPool should
            // already have run, because site creation stops when the pool is missing.
            if (m_IIS7)
                ConfigureWebSite_IIS7(ipsaConfigurationData);
            else
                ConfigureWebSite_IIS6(ipsaConfigurationData);
        }
        // configure a web site on Server 2008
        public void ConfigureWebSite_IIS7(IpsaWebApplicationData ipsaConfigurationData)
        {
            // Creates the site, commits it, and then runs separate steps for the root application,
            // authentication and start. Each step opens its own ServerManager or runs appcmd, so
            // each one sees only what has already been committed.
            using (Log.InfoCall())
            {
                try
                {
                    using (ServerManager serverManager = new ServerManager())
                    {
                        Log.InfoFormat("Creating website: {0}  {1}  {2}", ipsaConfigurationData.WebSite.SiteName, ipsaConfigurationData.WebSite.SitePort.ToString(), ipsaConfigurationData.WebSite.SitePath);

                        // An existing site with this name is left untouched and the method returns
                        // without error, so the root directory, authentication and start steps are
                        // skipped as well.
                        Site site = serverManager.Sites[ipsaConfigurationData.WebSite.SiteName];
                        if (site != null)
                        {
                            Log.WarnFormat("Site already exists: {0}", ipsaConfigurationData.WebSite.SiteName);
                            return;
                        }
                        // A missing application pool is only logged and the method returns, so no
                        // site is created and the caller gets no exception.
                        ApplicationPool appPool = serverManager.ApplicationPools[ipsaConfigurationData.ApplicationPool.AppPoolName];
                        if (appPool == null)
                        {
                            Log.ErrorFormat("Application Pool: {0} does not exist.", ipsaConfigurationData.ApplicationPool.AppPoolName);
                            return;
                        }
                        // set the site id to the first available high number
                        long siteId = 0;
                        // Picks one above the highest existing ID: with sites 1, 2 and 5 the loop
                        // ends at 5 and the new site gets 6. With no sites at all the new ID is 1.
                        foreach (Site aSite in serverManager.Sites)
                        {
                            if (aSite.Id > siteId)
                                siteId = aSite.Id;
                        }
                        siteId += 1;
                        Log.InfoFormat("The highest site ID is {0}", siteId);
                        // create the new site
                        site = serverManager.Sites.CreateElement();
                        // The name is written with SetAttributeValue on the element created by the
                        // collection, before the element is added to Sites.
                        site.SetAttributeValue("name", ipsaConfigurationData.WebSite.SiteName);
                        site.Id = siteId;
                        // clear out the bindings added by default
                        site.Bindings.Clear();
                        // binding String looks like "IP:port:hostname" 
                        string IP = @"*";
                        string sHost = string.Empty;
                        // With port 8080 and an empty host the binding is "*:8080:", meaning all
                        // addresses, port 8080 and no host name; GetPortFromBinding reads the port
                        // back from the second part.
                        string binding = string.Format("{0}:{1}{2}:", IP, ipsaConfigurationData.WebSite.SitePort, sHost);
                        Microsoft.Web.Administration.Binding bi = site.Bindings.CreateElement();
                        bi.Protocol = "http";
                        bi.BindingInformation = binding;
                        site.Bindings.Add(bi);
                        serverManager.Sites.Add(site);
                        // The site has to be committed here, because CfgWebsiteRootDir_IIS7 and
                        // StartWebsite_IIS7 look it up by name through new ServerManager instances
                        // and only find committed sites.
                        serverManager.CommitChanges();
                        // Fixed pauses separate the committed steps; each step opens its own
                        // ServerManager or appcmd process against the configuration just written.
                        Thread.Sleep(3000);

                        // now, create the virtual directory for the root website
                        CfgWebsiteRootDir_IIS7(ipsaConfigurationData);
                        // CfgWebsiteRootDir_IIS7 reports its own failures in a message box and
                        // returns normally, so authentication and start still run after a failed
                        // root setup.
                        Thread.Sleep(3000);

                        // configure built in authentication settings
                        CfgAuthentication_IIS7(ipsaConfigurationData);
                        // The authentication step runs appcmd against the committed site and never
                        // throws, so the start is always attempted.
                        Thread.Sleep(3000);

                        // start the web site
                        StartWebsite_IIS7(ipsaConfigurationData);
                    }
                }
                catch (System.Runtime.InteropServices.COMException Ex)
                {
                    // Exceptions raised inside the helpers do not reach these handlers, because
                    // each helper catches its own; only site creation and commit failures are
                    // wrapped here.
                    Log.ErrorFormat("Exception occurred ConfigureWebSite: {0}", Ex.ToString());
                    throw new Exception(string.Format("Error while creating website {0}.\r\n\r\nPlease verify IIS 6 or greater is installed and running and that you have administrator access", ipsaConfigurationData.WebSite.SiteName), Ex);
                }
                catch (Exception Ex)
                {
                    Log.ErrorFormat("Exception occurred ConfigureWebSite: {0}", Ex.ToString());
                    throw new Exception(string.Format("Error while creating website {0}.", ipsaConfigurationData.WebSite.SiteName), Ex);
                }
            }
        }
        // Configure the website authentication
        private void CfgAuthentication_IIS7(IpsaWebApplicationData ipsaConfigurationData)
        {
            // Every failure is logged or shown and swallowed, so ConfigureWebSite_IIS7 always goes
            // on to start the site.
            using (Log.InfoCall())
            {
                try
                {
                    // An empty path means neither inetsrv folder holds appcmd.exe; an error is
                    // shown and no authentication setting is applied.
                    string sAppCmdPath = GetAppCmdPath();
                    if (sAppCmdPath.Length == 0)
                    {
                        Messaging.ShowError("Unable to determine the path to appcmd.exe. Unable to set authentication mode.");
                        return;
                    }
                    // The site name is placed in double quotes on each command line, so embedded
                    // quotes are escaped first.
                    string sSiteName = EscapeQuotes(ipsaConfigurationData.WebSite.SiteName);
                    // Windows authentication is switched on and anonymous, digest and basic
                    // authentication are switched off, each written to applicationHost with
                    // /commit:apphost.
                    LaunchAndLog(sAppCmdPath, string.Format(@"set config ""{0}"" /section:windowsAuthentication /enabled:true /commit:apphost", sSiteName));
                    LaunchAndLog(sAppCmdPath, string.Format(@"set config ""{0}"" /section:anonymousAuthentication /enabled:false /commit:apphost", sSiteName));
                    LaunchAndLog(sAppCmdPath, string.Format(@"set config ""{0}"" /section:digestAuthentication /enabled:false /commit:apphost", sSiteName));
                    LaunchAndLog(sAppCmdPath, string.Format(@"set config ""{0}"" /section:basicAuthentication /enabled:false /commit:apphost", sSiteName));
                    // Allows Read, Script and Execute for handlers and adds SharePointService.asmx
                    // to the default documents, matching the metabase settings made by
                    // CfgWebsiteRootDir_IIS6.
                    LaunchAndLog(sAppCmdPath, string.Format(@"set config ""{0}"" /section:handlers /accessPolicy:Read,Script,Execute /commit:apphost", sSiteName));
                    LaunchAndLog(sAppCmdPath, string.Format(@"set config ""{0}"" /section:defaultDocument /+files.[value='SharePointService.asmx'] /commit:apphost", sSiteName));
                    Log.InfoFormat(@"Note that the next 2 APPCMD commands may fail, depending on how IIS 7 is configured. Errors can be considered benign.");
                    // Removes the Negotiate provider and adds NTLM, the appcmd counterpart of
                    // setting NTAuthenticationProviders to "NTLM" on the metabase route.
                    LaunchAndLog(sAppCmdPath, string.Format(@"set config ""{0}"" /section:windowsAuthentication /-providers.[value='Negotiate'] /commit:apphost", sSiteName));
                    LaunchAndLog(sAppCmdPath, string.Format(@"set config ""{0}"" /section:windowsAuthentication /+providers.[value='NTLM'] /commit:apphost", sSiteName));

                }
                catch (Exception Ex)
                {
                    Log.ErrorFormat("Exception occurred: {0}", Ex);
                }
            }

        }

        // escape double quotes so a value stays within its quoted command line argument
        private static string EscapeQuotes(string value)
        {
            // Null becomes an empty string, and each quote gets a backslash, so My "Site" becomes
            // My \"Site\".
            return (value ?? string.Empty).Replace("\"", "\\\"");
        }

        // launch the specified command and log the results
        private void LaunchAndLog(string sEXEPath, string sArgs)
        {
            // Failures never propagate: a failed run is logged and launched again, and exceptions
            // are logged and swallowed.
            using (Log.InfoCall())
            {
                try
                {
                    string sOutput = string.Empty;
                    int nExitCode = 0;
                    // Runs the command and captures its output and exit code, with 30 passed as
                    // the limit argument.
                    if (!SafeProcess.LaunchAndCaptureOutput(sEXEPath, sArgs, 30, out nExitCode, out sOutput))
                    {
                        Log.WarnFormat("The launch failed. Return code {0}. Output follows:\r\n{1}", nExitCode, sOutput);
                        // After a reported failure the same command is started once more through
                        // ProcessStartSafe, and that second result is not checked.
                        SafeProcess.ProcessStartSafe(sEXEPath, sArgs, false);
                    }
                    else
                    {
                        Log.InfoFormat("The appcmd cmd succeeded.");
                    }
                }
                catch (Exception Ex)
                {
                    Log.ErrorFormat("Exception occurred: {0}", Ex);
                }
            }
        }
        // Get the path to the appcmd.exe utility
        private string GetAppCmdPath()
        {
            // Returns an empty string when appcmd.exe is not found, and CfgAuthentication_IIS7
            // checks for that.
            using (Log.InfoCall())
            {
                string sAppCmdPath = string.Empty;
                try
                {
                    // The parent of the System folder is the Windows folder, so
                    // C:\Windows\System32 gives C:\Windows, and both candidate paths are built
                    // from it.
                    string sParent = Directory.GetParent(Environment.GetFolderPath(Environment.SpecialFolder.System)).FullName;
                    // The SysWow64 copy is tried first, and System32 only if that file does not
                    // exist.
                    sAppCmdPath = string.Format(@"{0}\SysWow64\inetsrv\appcmd.exe", sParent);
                    if (!File.Exists(sAppCmdPath))
                    {
                        sAppCmdPath = string.Format(@"{0}\System32\inetsrv\appcmd.exe", sParent);
                        if (!File.Exists(sAppCmdPath))
                            sAppCmdPath = string.Empty;
                    }
                }
                catch (Exception Ex)
                {
                    Log.ErrorFormat("Exception occurred: {0}", Ex);
                }
                // An exception while building the path returns whatever sAppCmdPath held at that
                // moment, after logging.
                Log.InfoFormat("Returning {0}", sAppCmdPath);
                return sAppCmdPath;
            }
        }
        // Start the new website, once configured
        private void StartWebsite_IIS7(IpsaWebApplicationData ipsaConfigurationData)
        {
            // Errors are logged and swallowed, so a site that fails to start does not fail
            // ConfigureWebSite_IIS7.
            using (Log.InfoCall())
            {
                try
                {
                    using (ServerManager serverManager = new ServerManager())
                    {
                        Log.InfoFormat("Starting new website {0}", ipsaConfigurationData.WebSite.SiteName);
                        // The ServerManager is opened before the pause, and the site is then
                        // looked up by the exact name used at creation.
                        Thread.Sleep(5000);                        
                        Site site = serverManager.Sites[ipsaConfigurationData.WebSite.SiteName];
                        if (site != null)
                        {
                            // Site.Start acts on the running site through this ServerManager and
                            // does not need CommitChanges.
                            site.Start();
                        }
                        else
                        {
                            Log.ErrorFormat("Could not get reference to site {0}", ipsaConfigurationData.WebSite.SiteName);
                        }
                    }
                }
                catch (Exception Ex)
                {
                    Log.ErrorFormat("Exception occurred: {0}", Ex);
                }
            }
        }
        // configure a web site on either 2003 or 2008
        public void ConfigureWebSite_IIS6(IpsaWebApplicationData ipsaConfigurationData)
        {
             // Creates the site with the metabase CreateNewSite method and then configures its
             // root, ASP.NET version and start in that order. The new site ID is written back into
             // ipsaConfigurationData.WebSite.SiteId for later steps.
             using (Log.InfoCall())
            {
                try
                {
                    string sLocation = string.Format("IIS://{0}/w3svc", System.Environment.MachineName);
                    Log.Info("Connecting to {0}", sLocation);

                    DirectoryEntry objWMService = new DirectoryEntry(sLocation);

                    // The w3svc node is expected to have a schema class ending in "Service";
                    // otherwise the failure is only logged and nothing is created.
                    if (!objWMService.SchemaClassName.EndsWith("Service"))
                    {
                        Logging.LogError("Service does not end with Service");
                    }
                    else
                    {
                        Log.InfoFormat(@"Creating website: {0}  {1}  {2}", ipsaConfigurationData.WebSite.SiteName, ipsaConfigurationData.WebSite.SitePort.ToString(), ipsaConfigurationData.WebSite.SitePath);
                        // CreateNewSite takes the display name, an array of bindings and the
                        // physical path; port 8080 gives the single binding ":8080:", meaning all
                        // addresses, port 8080 and no host header.
                        object[] args ={ ipsaConfigurationData.WebSite.SiteName, new object[] { ":" + ipsaConfigurationData.WebSite.SitePort.ToString() + ":" }, ipsaConfigurationData.WebSite.SitePath };

                        // The returned site ID is stored as an object and used both for the
                        // metabase path below and for the aspnet_regiis arguments in
                        // CfgWebsiteSetAspNetVersion_IIS6.
                        ipsaConfigurationData.WebSite.SiteId = objWMService.Invoke("CreateNewSite", args);

                        string webSitePath = string.Format("{0}/{1}", sLocation, ipsaConfigurationData.WebSite.SiteId.ToString());
                        Log.InfoFormat(@"Connecting to new website at {0}", webSitePath);
                        DirectoryEntry webSite = new DirectoryEntry(webSitePath);

                        Log.InfoFormat(@"configuring virtual directory {0}", webSitePath);
                        // The root directory and the ASP.NET version steps each catch their own
                        // errors, so the start is still attempted if either fails.
                        CfgWebsiteRootDir_IIS6(ipsaConfigurationData, webSitePath);
                        CfgWebsiteSetAspNetVersion_IIS6(ipsaConfigurationData);

                        StartWebsite_IIS6(webSitePath, webSite);
                    }
                }
                catch (System.Runtime.InteropServices.COMException Ex)
                {
                    Log.ErrorFormat("Exception occurred ConfigureWebSite: {0}", Ex.ToString());
                    throw new Exception(string.Format("Error while creating website {0}.\r\n\r\nPlease verify IIS 6 or greater is installed and running and that you have administrator access", ipsaConfigurationData.WebSite.SiteName), Ex);
                }
                catch (Exception Ex)
                {
                    Log.ErrorFormat("Exception occurred ConfigureWebSite: {0}", Ex.ToString());
                    throw new Exception(string.Format("Error while creating website {0}.", ipsaConfigurationData.WebSite.SiteName), Ex);
                }
            }
        }
        // method to start a web site
        private static void StartWebsite_IIS6(string sLocation, DirectoryEntry webSite)
        {
            // Invokes the metabase start method on the new site; a failure only shows a warning
            // asking the user to start the site by hand.
            using (Log.InfoCall())
            {
                try
                {
                    Log.InfoFormat("Starting new website at {0}", sLocation);
                    // No arguments are passed; the DirectoryEntry was bound to the new site's path
                    // in ConfigureWebSite_IIS6.
                    webSite.Invoke("start", new object[0]);
                }
                catch (Exception Ex)
                {
                    Log.ErrorFormat("Exception occurred: {0}", Ex);
                    MessageBox.Show(string.Format("An error was encountered starting the management service website. Use 'IIS Manager' to start the management service website.\r\n\r\n{0}", Ex.Message), "Configuration", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }
        // Set the website ASP.NET version
        private void CfgWebsiteSetAspNetVersion_IIS6(IpsaWebApplicationData ipsaConfigurationData)
        {
            // Does nothing when GetRegIISFile reports false; other failures show a warning and are
            // logged, not rethrown.
            using (Log.InfoCall())
            {
                try
                {
                    Log.Info("Setting web site root asp net version");
                    string sASPnetRegIIS = string.Empty;
                    if (GetRegIISFile(out sASPnetRegIIS))
                    {
                        // Create the process
                        Log.InfoFormat("filename is {0}", sASPnetRegIIS);
                        Process proc = new Process();
                        proc.EnableRaisingEvents = false;
                        proc.StartInfo.FileName = sASPnetRegIIS;
                        // With SiteId 3 the arguments are "-s /W3SVC/3/Root", which registers that
                        // ASP.NET version for the site root.
                        proc.StartInfo.Arguments = @"-s /W3SVC/" + ipsaConfigurationData.WebSite.SiteId + @"/Root";
                        Log.InfoFormat("args are {0}", proc.StartInfo.Arguments);
                        proc.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;

                        // Start it
                        proc.Start();
                        // Blocks until aspnet_regiis exits; its exit code is not checked.
                        proc.WaitForExit();
                    }
                }
                catch (Exception Ex)
                {
                    MessageBox.Show(string.Format("Could not set ASP.NET version.\r\n\r\n{0}", Ex.Message), "Configuration", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Log.ErrorFormat("Exception occurred CfgWebsiteSetAspNetVersion_IIS6: {0}", Ex);
                }
            }
        }

        // set virtual directory properties
        private void CfgWebsiteRootDir_IIS6(IpsaWebApplicationData ipsaConfigurationData, string sLocation)
        {
            // Configures the site's Root node in two passes: access and authentication flags
            // first, then the application in the named pool. Each pass is written with its own
            // SetInfo.
            using (Log.InfoCall())
            {
                try
                {
                    DirectoryEntry directory = new DirectoryEntry(sLocation + "/Root");
                    // Writing [0] replaces the first value of each metabase property: script, read
                    // and execute access on, NTLM on, anonymous off.
                    directory.Properties["AccessScript"][0] = true;
                    directory.Properties["AccessRead"][0] = true;
                    directory.Properties["AccessExecute"][0] = true;
                    directory.Properties["AuthNTLM"][0] = true;
                    directory.Properties["AuthAnonymous"][0] = false;
                    // The default document is replaced with SharePointService.asmx alone.
                    directory.Properties["DefaultDoc"][0] = "SharePointService.asmx";
                    Log.Info("About to invoke SetInfo on virtdir");
                    // This first SetInfo writes the access and authentication settings before
                    // AppCreate3 turns the node into an application.
                    directory.Invoke("SetInfo", new object[0]);

                    object[] parameters ={ 0, ipsaConfigurationData.ApplicationPool.AppPoolName, true };
                    // AppCreate3 receives 0, the pool name and true, placing the Root application
                    // in the pool made by ConfigureAppPool.
                    directory.Invoke("AppCreate3", parameters);
                    directory.Properties["AppFriendlyName"][0] = "Root";
                    // The application properties set after AppCreate3 are written only by the
                    // second SetInfo below.
                    directory.Properties["AppIsolated"][0] = "2";
                    directory.Properties["NTAuthenticationProviders"][0] = "NTLM";
                    Log.Info("About to invoke SetInfo on AppPool");
                    directory.Invoke("SetInfo", new object[0]);
                }
                catch (Exception Ex)
                {
                    // Failures are shown and logged but not rethrown, so ConfigureWebSite_IIS6
                    // still sets the ASP.NET version and starts the site.
                    MessageBox.Show(string.Format("Could not set virtual directory properties.\r\n\r\n{0}", Ex.Message), "Configuration", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Log.ErrorFormat("Exception occurred CfgWebsiteRootDir_IIS6: {0}", Ex);
                }
            }
        }
        // configure the root virtual directory for IIS 7
        private void CfgWebsiteRootDir_IIS7(IpsaWebApplicationData ipsaConfigurationData)
        {
            // Adds the "/" application of the site, in the configured pool, with a "/" virtual
            // directory that points at WebSite.SitePath.
            using (Log.InfoCall())
            {
                try
                {
                    using (ServerManager serverManager = new ServerManager())
                    {
                        // The site must already be committed; ConfigureWebSite_IIS7 commits it
                        // before calling this, and a missing site is only logged.
                        Site site = serverManager.Sites[ipsaConfigurationData.WebSite.SiteName];
                        if (site == null)
                        {
                            Log.ErrorFormat("Website not found {0}", ipsaConfigurationData.WebSite.SiteName);
                            return;
                        }
                        Log.Info("Creating virtual directory for site root");
                        Microsoft.Web.Administration.Application app = site.Applications.CreateElement();
                        app.Path = "/";
                        app.ApplicationPoolName = ipsaConfigurationData.ApplicationPool.AppPoolName;
                        Microsoft.Web.Administration.VirtualDirectory virtDir = app.VirtualDirectories.CreateElement();
                        virtDir.Path = "/";
                        virtDir.PhysicalPath = ipsaConfigurationData.WebSite.SitePath;
                        app.VirtualDirectories.Add(virtDir);
                        site.Applications.Add(app);
                        // Commits the root application so the later appcmd and start steps see it.
                        serverManager.CommitChanges();
                    }
                }
                catch (Exception Ex)
                {
                    // Failures are shown and logged, not rethrown, so ConfigureWebSite_IIS7
                    // continues with authentication and start.
                    MessageBox.Show(string.Format("Could not set virtual directory properties.\r\n\r\n{0}", Ex.Message), "Configuration", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Log.ErrorFormat("Exception occurred CfgWebsiteRootDir_IIS6: {0}", Ex);
                }
            }
        }

        //Configure Virtual Director on IIS7
        public void ConfigureVirtualDirectory(IpsaWebApplicationData ipsaConfigurationData)
        {
            // Dispatches on m_IIS7; the metabase route needs WebSite.SiteUrl and SiteId from
            // GetWebSite or ConfigureWebSite_IIS6.
            if (m_IIS7)
                ConfigureVirtualDirectory_IIS7(ipsaConfigurationData);
            else
                ConfigureVirtualDirectory_IIS6(ipsaConfigurationData);
        }
        //Configure Virtual Director on IIS7
        public void ConfigureVirtualDirectory_IIS7(IpsaWebApplicationData ipsaConfigurationData)
        {
            // Creates an application named after VirtualDirectory under the site and then grants
            // folder permissions; errors are wrapped and rethrown.
            using (Log.InfoCall())
            {
                try
                {
                    using (ServerManager serverManager = new ServerManager())
                    {
                        // For VirtualDirectory "svc" the application path is "/svc", the same path
                        // VirtDirExists_IIS7 looks for.
                        string virtDirPath = "/" + ipsaConfigurationData.VirtualDirectory;
                        Site site = serverManager.Sites[ipsaConfigurationData.WebSite.SiteName];
                        // A missing site is only logged and the method returns without creating
                        // anything or setting permissions.
                        if (site == null)
                        {
                            Log.ErrorFormat("Website not found {0}", ipsaConfigurationData.WebSite.SiteName);
                            return;
                        }
                        Log.Info(@"Creating virtual directory: {0}, {1}", ipsaConfigurationData.WebSite.SiteUrl, ipsaConfigurationData.VirtualDirectory);

                        Microsoft.Web.Administration.Application app = site.Applications.CreateElement();
                        app.Path = virtDirPath;
                        app.ApplicationPoolName = ipsaConfigurationData.ApplicationPool.AppPoolName;
                        Microsoft.Web.Administration.VirtualDirectory virtDir = app.VirtualDirectories.CreateElement();
                        virtDir.Path = "/";
                        // The physical path is WebSite.SitePath, the same folder used by the site
                        // root, and the permissions below are granted on that folder.
                        virtDir.PhysicalPath = ipsaConfigurationData.WebSite.SitePath;
                        app.VirtualDirectories.Add(virtDir);
                        site.Applications.Add(app);
                        // The commit runs before the permissions are set, so a permission failure,
                        // which that method only logs, does not undo the application.
                        serverManager.CommitChanges();
                        this.SetVirtualDirectoryPermissions(ipsaConfigurationData);
                    }
                }
                catch (System.Runtime.InteropServices.COMException Ex)
                {
                    Log.ErrorFormat("Exception occurred ConfigureVirtualDirectory: {0}", Ex.ToString());
                    throw new Exception(string.Format("Error occurred trying to configure the virtual directory {0} for website {1}.\r\n\r\nPlease verify IIS 6 or greater is installed and running and that you have administrator access", ipsaConfigurationData.VirtualDirectory, ipsaConfigurationData.WebSite.SiteName), Ex);
                }
                catch (Exception Ex)
                {
                    Log.ErrorFormat("Error occurred ConfigureVirtualDirectory: {0}", Ex.ToString());
                    throw new Exception(string.Format("Error occurred trying to configure the virtual directory {0} for website {1}.", ipsaConfigurationData.VirtualDirectory, ipsaConfigurationData.WebSite.SiteName), Ex);
                }
            }
        }
        // Configure virtual directory on IIS6
        public void ConfigureVirtualDirectory_IIS6(IpsaWebApplicationData ipsaConfigurationData)
        {
            // The order is: create the directory entry, write its flags, make it an application,
            // set folder permissions, and finally register the ASP.NET version.
            using (Log.InfoCall())
            {
                try
                {
                    Log.Info(@"Connecting to {0}", ipsaConfigurationData.WebSite.SiteUrl);
                    DirectoryEntry directory = new DirectoryEntry(ipsaConfigurationData.WebSite.SiteUrl + "/Root");

                    Log.Info(@"Creating virtual directory: {0}, {1}", ipsaConfigurationData.WebSite.SiteUrl, ipsaConfigurationData.VirtualDirectory);
                    // The new IIsWebVirtualDir is named after VirtualDirectory; the same name also
                    // goes into AppFriendlyName, which VirtualDirectoryExists compares.
                    DirectoryEntry virtDir = directory.Children.Add(ipsaConfigurationData.VirtualDirectory, "IIsWebVirtualDir");

                    // Path points the directory at WebSite.SitePath, the folder whose permissions
                    // are set further down.
                    virtDir.Properties["Path"][0] = ipsaConfigurationData.WebSite.SitePath;
                    virtDir.Properties["AppFriendlyName"][0] = ipsaConfigurationData.VirtualDirectory;
                    virtDir.Properties["EnableDirBrowsing"][0] = false;
                    virtDir.Properties["AccessRead"][0] = true;
                    virtDir.Properties["AccessExecute"][0] = true;
                    virtDir.Properties["AccessWrite"][0] = false;
                    virtDir.Properties["AccessScript"][0] = true;
                    virtDir.Properties["AuthNTLM"][0] = true;
                    virtDir.Properties["AuthAnonymous"][0] = false;
                    virtDir.Properties["AspEnableParentPaths"][0] = true;
                    // SetInfo and CommitChanges write these flags before AppCreate3, which needs
                    // the entry to exist in the metabase.
                    virtDir.Invoke("SetInfo", new object[0]);
                    virtDir.CommitChanges();

                    object[] parameters ={ 0, ipsaConfigurationData.ApplicationPool.AppPoolName, true };
                    // Makes the directory an application in the named pool, with the same
                    // arguments used for the site root.
                    virtDir.Invoke("AppCreate3", parameters);
                    virtDir.Properties["AppFriendlyName"][0] = ipsaConfigurationData.VirtualDirectory;
                    virtDir.Properties["AppIsolated"][0] = "2";
                    virtDir.Properties["NTAuthenticationProviders"][0] = "NTLM";
                    Log.Info(@"About to invoke SetInfo on virtual directory: {0}, {1}", ipsaConfigurationData.WebSite.SiteUrl, ipsaConfigurationData.VirtualDirectory);
                    // A second SetInfo writes the application properties set after AppCreate3.
                    virtDir.Invoke("SetInfo", new object[0]);

                    Log.Info(@"setting NTFS permissions");
                    this.SetVirtualDirectoryPermissions(ipsaConfigurationData);

                    // Need to set the aspnet_isapi version here - we don't know the version until now
                    Log.Info(@"setting virtual directory asp.net version");
                    // Uses SiteId, which must hold the site's metabase ID, to build the
                    // aspnet_regiis path for this directory.
                    CfgVirtDirSetAspNetVersion_IIS6(ipsaConfigurationData);
                }
                catch (System.Runtime.InteropServices.COMException Ex)
                {
                    Log.ErrorFormat("Exception occurred ConfigureVirtualDirectory: {0}", Ex.ToString());
                    throw new Exception(string.Format("Error occurred trying to configure the virtual directory {0} for website {1}.\r\n\r\nPlease verify IIS 6 or greater is installed and running and that you have administrator access", ipsaConfigurationData.VirtualDirectory, ipsaConfigurationData.WebSite.SiteName), Ex);
                }
                catch (Exception Ex)
                {
                    Log.ErrorFormat("Error occurred ConfigureVirtualDirectory: {0}", Ex.ToString());
                    throw new Exception(string.Format("Error occurred trying to configure the virtual directory {0} for website {1}.", ipsaConfigurationData.VirtualDirectory, ipsaConfigurationData.WebSite.SiteName), Ex);
                }
            }
        }
        // get the path to the aspnet_regiis utility
        private bool GetRegIISFile(out string sFile)
        {
            // Looks for aspnet_regiis for runtime v2.0.50727 under %windir%, first under Framework
            // and then under Framework64.
            bool bReturn = true;
            sFile = string.Empty;
            using (Log.InfoCall())
            {
                try
                {
                    string sPath = Environment.GetEnvironmentVariable("windir") + "\\Microsoft.NET\\Framework\\v2.0.50727\\aspnet_regiis.exe";
                    Log.InfoFormat("Checking for regiis at {0}", sPath);
                    if (File.Exists(sPath))
                        sFile = sPath;
                    else
                    {
                        sPath = Environment.GetEnvironmentVariable("windir") + "\\Microsoft.NET\\Framework64\\v2.0.50727\\aspnet_regiis.exe";
                        Log.InfoFormat("Checking for regiis at {0}", sPath);
                        if (File.Exists(sPath))
                            sFile = sPath;
                        else
                        {
                            // When neither file exists, false is returned after an error is shown,
                            // and callers then skip running the process.
                            bReturn = false;
                            Messaging.ShowError("Failed to locate aspnet_regiis application. Cannot set ASP.NET version.");
                        }
                    }
                }
                catch (Exception Ex)
                {
                    // An exception is only logged; bReturn keeps the value it had when the
                    // exception occurred.
                    Log.ErrorFormat("Exception occurred: {0}", Ex);
                }
            }
            return bReturn;
        }
        // Configure the .NET version for the virtual directory (IIS 6)
        private void CfgVirtDirSetAspNetVersion_IIS6(IpsaWebApplicationData ipsaConfigurationData)
        {
            // Same flow as CfgWebsiteSetAspNetVersion_IIS6 but targeted at the virtual directory
            // node; failures show a warning and are not rethrown.
            using (Log.InfoCall())
            {
                try
                {
                    Log.Info("Setting virtual directory asp net version");
                    string sASPnetRegIIS = string.Empty;
                    if (GetRegIISFile(out sASPnetRegIIS))
                    {
                        // Create the process
                        Log.InfoFormat("aspnet regiis filename is {0}", sASPnetRegIIS);
                        Process proc = new Process();
                        proc.EnableRaisingEvents = false;
                        proc.StartInfo.FileName = sASPnetRegIIS;
                        // The virtual directory name is appended to the site's Root node, where it
                        // was created. For example, site 3 with "svc" gives "-s /W3SVC/3/Root/svc".
                        proc.StartInfo.Arguments = @"-s /W3SVC/" + ipsaConfigurationData.WebSite.SiteId.ToString() + @"/Root/" + ipsaConfigurationData.VirtualDirectory;
                        Log.InfoFormat("args are {0}", proc.StartInfo.Arguments);
                        proc.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;

                        // Start it
                        proc.Start();
                        // Waits for aspnet_regiis to exit, so the configure call returns only
                        // after registration; the exit code is not inspected.
                        proc.WaitForExit();
                    }
                }
                catch (Exception Ex)
                {
                    MessageBox.Show(string.Format("Could not set asp.net version on virtual directory.\r\n\r\n{0}", Ex.Message), "Configuration", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Log.ErrorFormat("Exception occurred CfgVirtDirSetAspNetVersion_IIS6: {0}", Ex);
                }
            }
        }
        // method to determine if the port number is being used
        public bool IsPortAssigned(int port)
        {
            // Tests a port by connecting to it on the machine's own address: a successful
            // connection or an unexpected socket error counts as assigned, and only a refused
            // connection counts as free.
            using (Log.InfoCall())
            {
                try
                {
                    Log.InfoFormat(@"Checking if port number {0} is assigned", port.ToString());
                    // Starts as true, so any outcome the handlers below do not change reports the
                    // port as in use.
                    bool bAssigned = true;
                    bool bIP6Check = false;

                    string sLocalMachine = System.Environment.MachineName;
                    // Only the first address returned for the machine name is probed. It may be an
                    // IPv6 address.
                    IPAddress ipAddress = Dns.GetHostAddresses(sLocalMachine)[0];

                    try
                    {
                        using (Socket IP4socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                        {
                            // A listener on the port accepts the connection and Connected becomes
                            // true; a closed port raises ConnectionRefused.
                            IP4socket.Connect(ipAddress, port);
                            bAssigned = IP4socket.Connected;
                            IP4socket.Close();
                        }
                    }
                    catch (SocketException SockEx)
                    {
                        // An IPv6 address on an IPv4 socket fails with AddressFamilyNotSupported,
                        // or with NotSupportedException below, and both send the probe to an IPv6
                        // socket.
                        if (SockEx.ErrorCode == (int)System.Net.Sockets.SocketError.AddressFamilyNotSupported)
                        {
                            bIP6Check = true;
                        }
                        else if (SockEx.ErrorCode == (int)System.Net.Sockets.SocketError.ConnectionRefused)
                        {
                            bAssigned = false;
                        }
                        else
                        {
                            // Any other socket error, such as a timeout, is treated as assigned so
                            // that GetNewPort skips the port.
                            bIP6Check = false;
                            bAssigned = true;
                        }
                    }
                    catch (NotSupportedException)
                    {
                        bIP6Check = true;
                    }

                    if (bIP6Check)
                    {
                        try
                        {
                            using (Socket IP6socket = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp))
                            {
                                // The same address is probed again over IPv6; if this connect
                                // succeeds, the port counts as assigned.
                                IP6socket.Connect(ipAddress, port);
                                bAssigned = IP6socket.Connected;
                                IP6socket.Close();
                            }
                        }
                        catch (SocketException SockEx)
                        {
                            // As with IPv4, only a refused connection marks the port as free;
                            // every other socket error marks it as assigned.
                            if (SockEx.ErrorCode == (int)System.Net.Sockets.SocketError.ConnectionRefused)
                            {
                                bAssigned = false;
                            }
                            else
                            {
                                bAssigned = true;
                            }
                        }
                    }

                    Log.InfoFormat(@"Is port {0} assigned: {1}", port.ToString(), bAssigned.ToString());
                    return bAssigned;
                }
                catch (Exception Ex)
                {
                    // A failure outside the socket probes, for example in name resolution, shows a
                    // warning and reports the port as unassigned.
                    Log.ErrorFormat("Exception occurred IsPortAssigned: {0}", Ex.ToString());
                    MessageBox.Show(string.Format(@"Could not verifying if port {0} is open.", port.ToString()), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }
        }
        // method to find an unused port number
        public int GetNewPort(int startingPortNumber)
        {
            // Counts up from the starting port until IsPortAssigned reports one free: starting at
            // 8080 with 8080 in use and 8081 refused, it returns 8081.
            using (Log.InfoCall())
            {
                try
                {
                    Log.InfoFormat(@"Getting new port number starting at: {0}", startingPortNumber.ToString());

                    // IsPortAssigned returns false when its own check fails, so a failing lookup
                    // ends the loop at the current number; the loop has no upper bound.
                    while (IsPortAssigned(startingPortNumber))
                        startingPortNumber++;

                    Log.InfoFormat(@"New port number: {0}", startingPortNumber.ToString());
                    return startingPortNumber;
                }
                catch (Exception Ex)
                {
                    Log.ErrorFormat("Exception occurred GetNewPort: {0}", Ex.ToString());
                    MessageBox.Show(@"Could not find an open port. Please set configure the managment service to an open port number.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // On an exception the value reached so far is returned after the warning,
                    // which may be a port that was not confirmed free.
                    return startingPortNumber;
                }
            }
        }
        
        // method to grant the built-in users group read and execute permissions on the website folder
        private void SetVirtualDirectoryPermissions(IpsaWebApplicationData ipsaConfigurationData)
        {
            // Adds Allow rules for BUILTIN\Users with ReadAndExecute to WebSite.SitePath; errors
            // are logged only, so callers carry on.
            using (Log.InfoCall())
            {
                try
                {
                    Log.InfoFormat("Setting virtual directory permissions for web site: {0}", ipsaConfigurationData.WebSite.SitePath);

                    DirectoryInfo directoryInfo = new DirectoryInfo(ipsaConfigurationData.WebSite.SitePath);
                    DirectorySecurity directorySecurity = directoryInfo.GetAccessControl();

                    SecurityIdentifier domainSid = new SecurityIdentifier("S-1-0-0");
                    // Builds the well-known BUILTIN\Users SID from WellKnownSidType.
                    SecurityIdentifier usersSid = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, domainSid);
                    // Two rules for the same group: one inherited by files (ObjectInherit) and one
                    // by subfolders (ContainerInherit), each with no propagation flags.
                    FileSystemAccessRule entry = new FileSystemAccessRule(usersSid, FileSystemRights.ReadAndExecute, InheritanceFlags.ObjectInherit, PropagationFlags.None, AccessControlType.Allow);
                    FileSystemAccessRule subEntry = new FileSystemAccessRule(usersSid, FileSystemRights.ReadAndExecute, InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Allow);

                    // AddAccessRule adds the rules to the DirectorySecurity object only; nothing
                    // changes on disk until SetAccessControl below.
                    directorySecurity.AddAccessRule(entry);
                    directorySecurity.AddAccessRule(subEntry);

                    // Writes the updated descriptor back to the folder; the folder must exist, or
                    // GetAccessControl above has already thrown into the catch.
                    Directory.SetAccessControl(directoryInfo.FullName, directorySecurity);
                    Log.InfoFormat("Virtual directory permissions set for web site: {0}", ipsaConfigurationData.WebSite.SitePath);
                }
                catch (Exception Ex)
                {
                    // A missing folder or missing rights ends here; the exception is logged and
                    // not passed on to ConfigureVirtualDirectory.
                    Log.ErrorFormat("Exception occurred SetVirtualDirectoryPermissions, {0}", Ex.ToString());
                }
            }
        }
    }
}
