// Stand-in for the SharePoint server object model (Microsoft.SharePoint.dll), used by
// Melretro.SharePoint (001): namespace Microsoft.SharePoint.Administration, the farm (SPFarm.Local,
// read once per process from the farm file named by MELRETRO_SP_FARM, see FarmFile.cs), its web
// service and web applications with zones, policies and policy roles, quotas, and SQL servers
// with their databases.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.SharePoint;

namespace Microsoft.SharePoint.Administration
{
    public enum SPUrlZone
    {
        Default = 0,
        Intranet = 1,
        Internet = 2,
        Custom = 3,
        Extranet = 4
    }

    public enum SPPolicyRoleType
    {
        None = 0,
        FullRead = 1,
        FullControl = 2,
        DenyWrite = 3,
        DenyAll = 4
    }

    public sealed class SPFarm
    {
        private static readonly object s_Lock = new object();
        private static SPFarm s_Local;

        internal Guid m_Id;
        internal Version m_BuildVersion = new Version(12, 0, 0, 0);
        internal readonly List<string> m_Administrators = new List<string>();
        internal readonly SPWebService m_WebService = new SPWebService();
        internal readonly List<SPDatabaseServiceInstance> m_SqlServers = new List<SPDatabaseServiceInstance>();

        internal SPFarm() { }

        /// <summary>
        /// The farm of the farm file that MELRETRO_SP_FARM names, read on first use; an empty farm
        /// when the variable is not set. A farm file that cannot be read throws here (and is tried
        /// again on the next use).
        /// </summary>
        public static SPFarm Local
        {
            get
            {
                lock (s_Lock)
                {
                    // SharePoint's SPFarm.Local is null on a server outside a farm; this stub
                    // never gives null and returns an empty farm instead.
                    return s_Local ?? (s_Local = FarmFile.Load(Environment.GetEnvironmentVariable(FarmFile.EnvironmentVariable)));
                }
            }
        }

        public Guid Id => m_Id;
        public Version BuildVersion => m_BuildVersion;

        /// <summary>True when the process's Windows login is one of the farm administrators (case-insensitive).</summary>
        public bool CurrentUserIsAdministrator() => m_Administrators.Exists(a => SiteData.Same(a, Permissions.CurrentLogin));

        internal IEnumerable<SiteData> AllSites() => m_WebService.m_WebApplications.SelectMany(a => a.m_Sites);

        /// <summary>The site collection whose URL is the longest prefix of the URL, on any zone URL of a web application.</summary>
        internal SiteData FindSite(string url, out string path, out SPUrlZone zone)
        {
            if (url != null && !url.StartsWith("/") && Uri.TryCreate(url, UriKind.Absolute, out Uri uri))
            {
                foreach (SPWebApplication app in m_WebService.m_WebApplications)
                {
                    foreach (KeyValuePair<SPUrlZone, Uri> z in app.m_Zones)
                    {
                        if (z.Value.Scheme == uri.Scheme && SiteData.Same(z.Value.Host, uri.Host) && z.Value.Port == uri.Port)
                        {
                            string requestPath = SiteData.PathOf(url);
                            SiteData site = app.m_Sites.Where(s => SiteData.IsUnder(requestPath, s.Path))
                                .OrderByDescending(s => s.Path.Length).FirstOrDefault();
                            if (site != null)
                            {
                                path = requestPath;
                                zone = z.Key;
                                return site;
                            }
                        }
                    }
                }
            }
            throw new FileNotFoundException("The site " + url + " could not be found in the Web application. Verify that you have typed the URL correctly.");
        }

        internal SiteData FindSite(Guid id) =>
            AllSites().FirstOrDefault(s => s.Id == id) ?? throw new FileNotFoundException("The site with the id " + id + " could not be found.");

        /// <summary>A user that some site collection of the farm knows, or a farm administrator; else null.</summary>
        internal SPUser FindKnownUser(string login)
        {
            SPUser user = AllSites().Select(s => s.FindUser(login)).FirstOrDefault(u => u != null);
            if (user == null && m_Administrators.Exists(a => SiteData.Same(a, login)))
            {
                user = new SPUser { LoginName = m_Administrators.Find(a => SiteData.Same(a, login)), Name = login };
            }
            return user;
        }
    }

    public class SPWebService
    {
        internal readonly List<SPWebApplication> m_WebApplications = new List<SPWebApplication>();
        internal readonly List<SPQuotaTemplate> m_QuotaTemplates = new List<SPQuotaTemplate>();
        internal readonly SPUsageSettings m_UsageSettings = new SPUsageSettings();

        internal SPWebService() { }

        /// <summary>The stand-in farm has one web service: it serves content and administration alike.</summary>
        public static SPWebService AdministrationService => SPFarm.Local.m_WebService;

        public SPWebApplicationCollection WebApplications => new SPWebApplicationCollection(m_WebApplications);
        public SPQuotaTemplateCollection QuotaTemplates => new SPQuotaTemplateCollection(m_QuotaTemplates);
        public SPUsageSettings UsageSettings => m_UsageSettings;
    }

    public class SPWebServiceCollection : SPBaseCollection<SPWebService>
    {
        public SPWebServiceCollection(SPFarm farm) : base(new[] { farm.m_WebService }) { }
    }

    public class SPWebApplicationCollection : SPBaseCollection<SPWebApplication>
    {
        internal SPWebApplicationCollection(IEnumerable<SPWebApplication> applications) : base(applications) { }
    }

    public class SPUsageSettings
    {
        internal bool m_UsageProcessingEnabled = true;

        internal SPUsageSettings() { }

        public bool UsageProcessingEnabled => m_UsageProcessingEnabled;
    }

    public class SPFormDigestSettings
    {
        internal SPFormDigestSettings() { }

        public bool Enabled { get; set; } = true;
    }

    public class SPWebApplication
    {
        internal SPWebService m_WebService;
        /// <summary>The address of each zone; the Default zone is always there.</summary>
        internal readonly Dictionary<SPUrlZone, Uri> m_Zones = new Dictionary<SPUrlZone, Uri>();
        internal readonly List<SiteData> m_Sites = new List<SiteData>();
        /// <summary>All policies; those with a zone are that zone's policies.</summary>
        internal readonly List<SPPolicy> m_Policies = new List<SPPolicy>();
        internal readonly List<SPPolicyRole> m_PolicyRoles = new List<SPPolicyRole>();

        internal SPWebApplication() { }

        public string Name { get; set; }
        public string DefaultServerComment { get; internal set; }
        public bool RecycleBinEnabled { get; set; } = true;
        public bool SyndicationEnabled { get; internal set; } = true;
        public SPWebService WebService => m_WebService;
        public SPFormDigestSettings FormDigestSettings { get; } = new SPFormDigestSettings();
        public SPSiteCollection Sites => new SPSiteCollection(m_Sites.Select(s => s.Home));
        /// <summary>The policies for all zones.</summary>
        public SPPolicyCollection Policies => new SPPolicyCollection(m_Policies.Where(p => p.m_Zone == null));
        public SPPolicyCollection ZonePolicies(SPUrlZone zone) => new SPPolicyCollection(m_Policies.Where(p => p.m_Zone == zone));
        public SPPolicyRoleCollection PolicyRoles => new SPPolicyRoleCollection(m_PolicyRoles);

        /// <summary>One IIS site per zone, bound to the port of the zone's address.</summary>
        public Dictionary<SPUrlZone, SPIisSettings> IisSettings =>
            m_Zones.ToDictionary(z => z.Key, z => new SPIisSettings(z.Value.Port));

        /// <summary>The Default zone's address without a trailing slash, e.g. "http://127.0.0.1:8081".</summary>
        internal string BaseUrl => m_Zones[SPUrlZone.Default].GetLeftPart(UriPartial.Authority);
    }

    public class SPSiteCollection : SPBaseCollection<SPSite>
    {
        internal SPSiteCollection(IEnumerable<SPSite> sites) : base(sites) { }
    }

    /// <summary>
    /// Each zone gets a single binding that carries only the port of its address; a real IIS site
    /// can hold several bindings, each with a host header.
    /// </summary>
    public class SPIisSettings
    {
        internal SPIisSettings(int port)
        {
            ServerBindings = new SPServerBindingCollection(new[] { new SPServerBinding(port) });
        }

        public SPServerBindingCollection ServerBindings { get; }
    }

    public class SPServerBindingCollection : SPBaseCollection<SPServerBinding>
    {
        internal SPServerBindingCollection(IEnumerable<SPServerBinding> bindings) : base(bindings) { }
    }

    public class SPServerBinding
    {
        internal SPServerBinding(int port)
        {
            Port = port;
        }

        public int Port { get; }
    }

    public class SPPolicy
    {
        internal SPUrlZone? m_Zone;
        internal readonly List<SPPolicyRole> m_Roles = new List<SPPolicyRole>();

        internal SPPolicy() { }

        public string UserName { get; internal set; }
        public string DisplayName { get; internal set; }
        public bool IsSystemUser { get; internal set; }
        public SPPolicyRoleBindingCollection PolicyRoleBindings => new SPPolicyRoleBindingCollection(m_Roles);
    }

    public class SPPolicyRole
    {
        internal SPPolicyRole() { }

        public long Id { get; internal set; }
        public string Name { get; internal set; }
        public string Description { get; internal set; }
        public SPPolicyRoleType Type { get; internal set; }
        public SPBasePermissions GrantRightsMask { get; internal set; }
        public SPBasePermissions DenyRightsMask { get; internal set; }
        public bool IsSiteAdmin { get; internal set; }
        public bool IsSiteAuditor { get; internal set; }
    }

    public class SPPolicyCollection : SPBaseCollection<SPPolicy>
    {
        internal SPPolicyCollection(IEnumerable<SPPolicy> policies) : base(policies) { }
    }

    public class SPPolicyRoleCollection : SPBaseCollection<SPPolicyRole>
    {
        internal SPPolicyRoleCollection(IEnumerable<SPPolicyRole> roles) : base(roles) { }
    }

    public class SPPolicyRoleBindingCollection : SPBaseCollection<SPPolicyRole>
    {
        internal SPPolicyRoleBindingCollection(IEnumerable<SPPolicyRole> roles) : base(roles) { }
    }

    public class SPQuota
    {
        internal SPQuota() { }

        public ushort QuotaID { get; set; }
        /// <summary>Bytes.</summary>
        public long StorageMaximumLevel { get; set; }
        /// <summary>Bytes.</summary>
        public long StorageWarningLevel { get; set; }
        public int InvitedUserMaximumLevel { get; set; }
    }

    public class SPQuotaTemplate : SPQuota
    {
        internal SPQuotaTemplate() { }

        public string Name { get; internal set; }
    }

    public class SPQuotaTemplateCollection : SPBaseCollection<SPQuotaTemplate>
    {
        internal SPQuotaTemplateCollection(IEnumerable<SPQuotaTemplate> templates) : base(templates) { }
    }

    public class SPPersistedObject
    {
        internal SPPersistedObject() { }

        public string Name { get; set; }
        public string DisplayName => Name;
        public override string ToString() => Name;
    }

    public class SPServiceInstance : SPPersistedObject
    {
        internal SPServiceInstance() { }
    }

    /// <summary>A SQL Server instance of the farm; DisplayName is its name as in the farm file.</summary>
    public class SPDatabaseServiceInstance : SPServiceInstance
    {
        internal readonly List<SPDatabase> m_Databases = new List<SPDatabase>();

        internal SPDatabaseServiceInstance() { }

        public SPDatabaseCollection Databases => new SPDatabaseCollection(m_Databases);
    }

    public class SPDatabaseService
    {
        internal readonly List<SPServiceInstance> m_Instances;

        internal SPDatabaseService(IEnumerable<SPServiceInstance> instances)
        {
            m_Instances = instances.ToList();
        }

        public SPServiceInstanceDependencyCollection Instances => new SPServiceInstanceDependencyCollection(m_Instances);
    }

    public class SPDatabaseServiceCollection : SPBaseCollection<SPDatabaseService>
    {
        public SPDatabaseServiceCollection(SPFarm farm) : base(new[] { new SPDatabaseService(farm.m_SqlServers) }) { }
    }

    public class SPServiceInstanceDependencyCollection : SPBaseCollection<SPServiceInstance>
    {
        internal SPServiceInstanceDependencyCollection(IEnumerable<SPServiceInstance> instances) : base(instances) { }
    }

    public class SPDatabase : SPPersistedObject
    {
        internal SPDatabase() { }

        /// <summary>SQL login of a database that uses SQL authentication, else null.</summary>
        public string Username { get; internal set; }
        public string Password { get; internal set; }
        public SPDatabaseServiceInstance Server { get; internal set; }
    }

    public class SPContentDatabase : SPDatabase
    {
        internal SPContentDatabase() { }

        public bool NeedsUpgrade { get; set; }
    }

    public class SPDatabaseCollection : SPBaseCollection<SPDatabase>
    {
        internal SPDatabaseCollection(IEnumerable<SPDatabase> databases) : base(databases) { }
    }
}
