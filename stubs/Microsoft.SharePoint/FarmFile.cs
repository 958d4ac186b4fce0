// Stand-in for the SharePoint server object model (Microsoft.SharePoint.dll), used by
// Melretro.SharePoint (001): the loader of the farm file, which SPFarm.Local reads once per process.
//
// The farm file format is described in README.md ("The SharePoint stand-in host").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Microsoft.SharePoint.Administration;

namespace Microsoft.SharePoint
{
    internal static class FarmFile
    {
        internal const string EnvironmentVariable = "MELRETRO_SP_FARM";

        internal static SPFarm Load(string fileName)
        {
            SPFarm farm = new SPFarm();
            if (string.IsNullOrEmpty(fileName))
            {
                return farm;
            }

            XElement x = XDocument.Load(fileName, LoadOptions.SetLineInfo).Root;
            if (x.Name != "Farm")
            {
                throw Fail(x, "the root element must be <Farm>");
            }
            farm.m_Id = Id(x, "farm");
            farm.m_BuildVersion = Parse(x, "BuildVersion", farm.m_BuildVersion, s => new Version(s));
            farm.m_Administrators.AddRange(x.Elements("Administrators").Elements("User").Select(u => Required(u, "Login")));

            SPWebService service = farm.m_WebService;
            service.m_UsageSettings.m_UsageProcessingEnabled = Bool(x, "UsageProcessingEnabled", true);
            foreach (XElement t in x.Elements("QuotaTemplates").Elements("QuotaTemplate"))
            {
                SPQuotaTemplate template = new SPQuotaTemplate { Name = Text(t, "Name", string.Empty), QuotaID = (ushort)Long(t, "Id", 0) };
                SetQuota(template, t);
                service.m_QuotaTemplates.Add(template);
            }

            foreach (XElement s in x.Elements("SqlServer"))
            {
                SPDatabaseServiceInstance server = new SPDatabaseServiceInstance { Name = Required(s, "Name") };
                foreach (XElement d in s.Elements("Database"))
                {
                    server.m_Databases.Add(new SPContentDatabase
                    {
                        Name = Required(d, "Name"),
                        Username = Text(d, "Username"),
                        Password = Text(d, "Password"),
                        Server = server
                    });
                }
                farm.m_SqlServers.Add(server);
            }

            foreach (XElement a in x.Elements("WebApplication"))
            {
                service.m_WebApplications.Add(LoadWebApplication(a, farm));
            }
            return farm;
        }

        private static SPWebApplication LoadWebApplication(XElement x, SPFarm farm)
        {
            SPWebApplication app = new SPWebApplication { m_WebService = farm.m_WebService, Name = Text(x, "Name", string.Empty) };
            app.m_Zones[SPUrlZone.Default] = Address(x);
            foreach (XElement z in x.Elements("Zone"))
            {
                app.m_Zones[Enum(z, "Name", SPUrlZone.Default)] = Address(z);
            }
            app.DefaultServerComment = Text(x, "DefaultServerComment", app.Name);
            app.RecycleBinEnabled = Bool(x, "RecycleBinEnabled", true);
            app.SyndicationEnabled = Bool(x, "SyndicationEnabled", true);

            foreach (XElement r in x.Elements("PolicyRoles").Elements("PolicyRole"))
            {
                app.m_PolicyRoles.Add(new SPPolicyRole
                {
                    Id = Long(r, "Id", app.m_PolicyRoles.Count + 1),
                    Name = Required(r, "Name"),
                    Description = Text(r, "Description", string.Empty),
                    Type = Enum(r, "Type", SPPolicyRoleType.None),
                    GrantRightsMask = Mask(r, "Grant"),
                    DenyRightsMask = Mask(r, "Deny"),
                    IsSiteAdmin = Bool(r, "IsSiteAdmin", false),
                    IsSiteAuditor = Bool(r, "IsSiteAuditor", false)
                });
            }

            foreach (XElement p in x.Elements("Policies").Elements("Policy"))
            {
                SPPolicy policy = new SPPolicy
                {
                    UserName = Required(p, "UserName"),
                    DisplayName = Text(p, "DisplayName", Text(p, "UserName")),
                    IsSystemUser = Bool(p, "IsSystemUser", false)
                };
                if (p.Attribute("Zone") != null)
                {
                    policy.m_Zone = Enum(p, "Zone", SPUrlZone.Default);
                }
                foreach (string name in Names(p, "Roles"))
                {
                    policy.m_Roles.Add(app.m_PolicyRoles.Find(r => SiteData.Same(r.Name, name)) ?? throw Fail(p, "unknown policy role " + name));
                }
                app.m_Policies.Add(policy);
            }

            foreach (XElement s in x.Elements("SiteCollection"))
            {
                app.m_Sites.Add(LoadSite(s, app, farm));
            }
            return app;
        }

        private static SiteData LoadSite(XElement x, SPWebApplication app, SPFarm farm)
        {
            SiteData site = new SiteData { WebApplication = app, Path = Required(x, "Url") };
            if (!site.Path.StartsWith("/"))
            {
                throw Fail(x, "Url must be server-relative, such as / or /sites/team");
            }
            site.Path = SiteData.PathOf(site.Path);
            site.Id = Id(x, "site:" + app.BaseUrl + site.Path);
            site.Home = new SPSite(site);

            foreach (XElement u in x.Elements("Users").Elements("User"))
            {
                site.AddUser(Required(u, "Login"), Text(u, "Name"), Text(u, "Email"), Bool(u, "IsDomainGroup", false), (int)Long(u, "Id", 0));
            }
            site.Administrators.AddRange(x.Elements("Administrators").Elements("User").Select(u => site.User(Required(u, "Login"))));
            site.Owner = site.User(Text(x, "Owner"));
            site.SecondaryContact = site.User(Text(x, "SecondaryContact"));
            foreach (XElement g in x.Elements("Groups").Elements("Group"))
            {
                SPGroup group = new SPGroup { Name = Required(g, "Name"), m_Id = site.NextId() };
                site.Groups.Add(group);
                group.m_Users.AddRange(g.Elements("User").Select(u => site.User(Required(u, "Login"))));
            }

            string database = Text(x, "ContentDatabase", "WSS_Content");
            site.ContentDatabase = farm.m_SqlServers.SelectMany(s => s.m_Databases).OfType<SPContentDatabase>()
                .FirstOrDefault(d => SiteData.Same(d.Name, database)) ?? new SPContentDatabase { Name = database };
            if (x.Attribute("SearchService") != null)
            {
                site.SearchServiceInstance = new SPServiceInstance { Name = Text(x, "SearchService") };
            }
            site.Audit.AuditFlags = Enum(x, "AuditFlags", SPAuditMaskType.None);
            site.Audit.UseAuditFlagCache = Bool(x, "UseAuditFlagCache", false);
            site.Usage = new SPSite.UsageInfo
            {
                Storage = Long(x, "Storage", 0),
                Bandwidth = Long(x, "Bandwidth", 0),
                DiscussionStorage = Long(x, "DiscussionStorage", 0),
                Hits = Long(x, "Hits", 0),
                Visits = Long(x, "Visits", 0)
            };
            site.ReadOnly = Bool(x, "ReadOnly", false);
            site.ReadLocked = Bool(x, "ReadLocked", false);
            site.WriteLocked = Bool(x, "WriteLocked", false);
            site.LockIssue = Text(x, "LockIssue", string.Empty);
            site.SyndicationEnabled = Bool(x, "SyndicationEnabled", true);
            site.AllowRssFeeds = Bool(x, "AllowRssFeeds", true);
            site.PortalName = Text(x, "PortalName", string.Empty);
            site.PortalUrl = Text(x, "PortalUrl", string.Empty);
            site.CertificationDate = Date(x, "CertificationDate", DateTime.MinValue, DateTimeStyles.None);

            XElement q = x.Element("Quota");
            if (q != null)
            {
                ushort id = (ushort)Long(q, "Template", 0);
                SPQuotaTemplate template = farm.m_WebService.m_QuotaTemplates.Find(t => t.QuotaID == id);
                if (id != 0 && template == null)
                {
                    throw Fail(q, "unknown quota template " + id);
                }
                site.Quota.QuotaID = id;
                if (template != null)
                {
                    site.Quota.StorageMaximumLevel = template.StorageMaximumLevel;
                    site.Quota.StorageWarningLevel = template.StorageWarningLevel;
                    site.Quota.InvitedUserMaximumLevel = template.InvitedUserMaximumLevel;
                }
                SetQuota(site.Quota, q);
            }

            foreach (XElement i in x.Elements("RecycleBin").Elements("Item"))
            {
                site.RecycleBin.Add(new SPRecycleBinItem
                {
                    Title = Required(i, "Title"),
                    DeletedDate = Date(i, "Deleted", DateTime.UtcNow, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal),
                    m_State = Parse(i, "Stage", SPRecycleBinItemState.FirstStageRecycleBin,
                        s => (SPRecycleBinItemState)System.Enum.Parse(typeof(SPRecycleBinItemState), s + "StageRecycleBin", true)),
                    ID = Id(i, site.Id + "/recyclebin/" + site.RecycleBin.Count)
                });
            }

            List<XElement> webs = x.Elements("Web").ToList();
            if (webs.Count != 1)
            {
                throw Fail(x, "a site collection holds exactly one <Web>, its root web");
            }
            site.RootWeb = LoadWeb(webs[0], site, null);
            return site;
        }

        private static SPWeb LoadWeb(XElement x, SiteData site, SPWeb parent)
        {
            SPWeb web = new SPWeb { m_Site = site, m_Parent = parent };
            web.m_Path = parent == null ? site.Path : SiteData.PathOf((parent.m_Path == "/" ? "" : parent.m_Path) + "/" + Required(x, "Url"));
            web.m_Id = Id(x, site.WebApplication.BaseUrl + web.m_Path);
            web.m_Title = Text(x, "Title", string.Empty);
            web.Description = Text(x, "Description", string.Empty);
            web.m_Author = site.User(Text(x, "Author")) ?? parent?.m_Author ?? site.Owner;
            web.m_PortalMember = Bool(x, "PortalMember", false);
            web.m_PortalSubscriptionUrl = Text(x, "PortalSubscriptionUrl", string.Empty);

            XElement definitions = x.Element("RoleDefinitions");
            if (definitions != null || parent == null)
            {
                web.m_RoleDefinitions = new List<SPRoleDefinition>();
                foreach (XElement d in x.Elements("RoleDefinitions").Elements("RoleDefinition"))
                {
                    web.m_RoleDefinitions.Add(new SPRoleDefinition
                    {
                        Id = (int)Long(d, "Id", 1073741825 + web.m_RoleDefinitions.Count),
                        Name = Required(d, "Name"),
                        Description = Text(d, "Description", string.Empty),
                        Type = Enum(d, "Type", SPRoleType.None),
                        BasePermissions = Mask(d, "Permissions")
                    });
                }
            }
            web.m_RoleAssignments = RoleAssignments(x, web) ?? (parent == null ? new List<SPRoleAssignment>() : null);

            foreach (XElement l in x.Elements("List"))
            {
                web.m_Lists.Add(LoadList(l, web));
            }
            foreach (XElement a in x.Elements("Alerts").Elements("Alert"))
            {
                web.m_Alerts.Add(LoadAlert(a, web));
            }
            foreach (XElement w in x.Elements("Web"))
            {
                web.m_Webs.Add(LoadWeb(w, site, web));
            }
            return web;
        }

        private static SPList LoadList(XElement x, SPWeb web)
        {
            SPList list = new SPList { m_Web = web, m_Title = Required(x, "Title"), m_BaseType = Enum(x, "Type", SPBaseType.GenericList) };
            list.m_RootFolderUrl = Text(x, "Url", list.m_BaseType == SPBaseType.DocumentLibrary ? list.m_Title : "Lists/" + list.m_Title).Trim('/');
            list.m_Id = Id(x, web.Url + "/" + list.m_RootFolderUrl);
            list.m_Hidden = Bool(x, "Hidden", false);
            list.m_EnableVersioning = Bool(x, "Versioning", false);
            list.m_ReadSecurity = (int)Long(x, "ReadSecurity", 1);
            list.m_WriteSecurity = (int)Long(x, "WriteSecurity", 1);
            list.m_Author = web.m_Site.User(Text(x, "Author")) ?? web.m_Author;
            list.m_RoleAssignments = RoleAssignments(x, web);
            LoadItems(x, list, null);
            return list;
        }

        private static void LoadItems(XElement x, SPList list, SPListItem folder)
        {
            foreach (XElement e in x.Elements().Where(e => e.Name == "Item" || e.Name == "Folder"))
            {
                SPListItem item = new SPListItem { m_List = list, m_Folder = folder, m_IsFolder = e.Name == "Folder" };
                item.m_Id = (int)Long(e, "Id", list.m_Items.Select(i => i.m_Id).DefaultIfEmpty(0).Max() + 1);
                item.m_Name = Text(e, "Name");
                if (item.m_Name == null)
                {
                    if (item.m_IsFolder || list.m_BaseType == SPBaseType.DocumentLibrary)
                    {
                        throw Fail(e, "attribute Name is required");
                    }
                    item.m_Name = item.m_Id + "_.000";
                }
                item.m_Title = Text(e, "Title", item.m_IsFolder ? item.m_Name : null);
                item.m_Author = list.m_Web.m_Site.User(Text(e, "Author")) ?? list.m_Author;
                item.m_Size = Long(e, "Size", 0);
                item.m_UniqueId = Id(e, list.m_Id + "/" + item.m_Id);
                foreach (XElement v in e.Elements("Version"))
                {
                    item.m_Versions.Add(new FileVersion
                    {
                        Label = Text(v, "Label", string.Empty),
                        Size = Long(v, "Size", 0),
                        Created = Date(v, "Created", DateTime.MinValue, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal)
                    });
                }
                item.m_RoleAssignments = RoleAssignments(e, list.m_Web);
                list.m_Items.Add(item);
                if (item.m_IsFolder)
                {
                    LoadItems(e, list, item);
                }
            }
        }

        private static SPAlert LoadAlert(XElement x, SPWeb web)
        {
            SPAlert alert = new SPAlert
            {
                ID = Id(x, web.Url + "/alerts/" + web.m_Alerts.Count),
                Title = Text(x, "Title", string.Empty),
                AlertType = Enum(x, "Type", SPAlertType.List),
                Status = Enum(x, "Status", SPAlertStatus.On),
                User = web.m_Site.User(Text(x, "User")),
                EventType = Enum(x, "EventType", SPEventType.All),
                AlertFrequency = Enum(x, "Frequency", SPAlertFrequency.Immediate),
                AlertTime = Date(x, "Time", DateTime.Today, DateTimeStyles.None),
                DynamicRecipient = Text(x, "DynamicRecipient", string.Empty),
                Filter = Text(x, "Filter", string.Empty)
            };
            alert.EventTypeBitmask = (int)alert.EventType;
            string listTitle = Text(x, "List");
            if (listTitle != null)
            {
                alert.List = web.m_Lists.Find(l => SiteData.Same(l.m_Title, listTitle)) ?? throw Fail(x, "unknown list " + listTitle);
            }
            string itemName = Text(x, "Item");
            if (itemName != null)
            {
                alert.Item = alert.List?.m_Items.Find(i => SiteData.Same(i.m_Name, itemName) || SiteData.Same(i.m_Title, itemName))
                    ?? throw Fail(x, "unknown item " + itemName);
            }
            if (x.Attribute("FilterIndex") != null)
            {
                alert.Properties["filterindex"] = Text(x, "FilterIndex");
            }
            return alert;
        }

        /// <summary>The element's own role assignments, or null (inherited) when it has no &lt;RoleAssignments&gt;.</summary>
        private static List<SPRoleAssignment> RoleAssignments(XElement owner, SPWeb web)
        {
            XElement x = owner.Element("RoleAssignments");
            if (x == null)
            {
                return null;
            }

            List<SPRoleAssignment> assignments = new List<SPRoleAssignment>();
            foreach (XElement a in x.Elements("RoleAssignment"))
            {
                string member = Required(a, "Member");
                SPPrincipal principal = (SPPrincipal)web.m_Site.FindGroup(member) ?? web.m_Site.User(member);
                List<SPRoleDefinition> bindings = Names(a, "Roles")
                    .Select(n => web.EffectiveRoleDefinitions.Find(d => SiteData.Same(d.Name, n)) ?? throw Fail(a, "unknown role definition " + n))
                    .ToList();
                assignments.Add(new SPRoleAssignment(principal, bindings));
            }
            return assignments;
        }

        private static void SetQuota(SPQuota quota, XElement x)
        {
            quota.StorageMaximumLevel = Long(x, "StorageMaximumLevel", quota.StorageMaximumLevel);
            quota.StorageWarningLevel = Long(x, "StorageWarningLevel", quota.StorageWarningLevel);
            quota.InvitedUserMaximumLevel = (int)Long(x, "InvitedUserMaximumLevel", quota.InvitedUserMaximumLevel);
        }

        private static Uri Address(XElement x) =>
            Parse<Uri>(x, "Url", null, s => new Uri(s, UriKind.Absolute)) ?? throw Fail(x, "attribute Url is required");

        private static string Text(XElement x, string name, string defaultValue = null) => (string)x.Attribute(name) ?? defaultValue;

        private static string Required(XElement x, string name) => Text(x, name) ?? throw Fail(x, "attribute " + name + " is required");

        private static IEnumerable<string> Names(XElement x, string name) =>
            Required(x, name).Split(',').Select(n => n.Trim()).Where(n => n.Length > 0);

        private static bool Bool(XElement x, string name, bool defaultValue) => Parse(x, name, defaultValue, XmlConvert.ToBoolean);

        private static long Long(XElement x, string name, long defaultValue) =>
            Parse(x, name, defaultValue, s => long.Parse(s, CultureInfo.InvariantCulture));

        private static T Enum<T>(XElement x, string name, T defaultValue) where T : struct =>
            Parse(x, name, defaultValue, s => (T)System.Enum.Parse(typeof(T), s, true));

        private static DateTime Date(XElement x, string name, DateTime defaultValue, DateTimeStyles styles) =>
            Parse(x, name, defaultValue, s => DateTime.Parse(s, CultureInfo.InvariantCulture, styles));

        private static Guid Id(XElement x, string key) => Parse(x, "Id", StableGuid(key), s => new Guid(s));

        private static SPBasePermissions Mask(XElement x, string name) =>
            Parse(x, name, SPBasePermissions.EmptyMask, s =>
                s.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? (SPBasePermissions)ulong.Parse(s.Substring(2), NumberStyles.HexNumber)
                : char.IsDigit(s[0]) ? (SPBasePermissions)ulong.Parse(s, CultureInfo.InvariantCulture)
                : (SPBasePermissions)System.Enum.Parse(typeof(SPBasePermissions), s, true));

        /// <summary>The attribute's value read by parse, the default when it is absent; a bad value names the line.</summary>
        private static T Parse<T>(XElement x, string name, T defaultValue, Func<string, T> parse)
        {
            string s = Text(x, name);
            if (s == null)
            {
                return defaultValue;
            }
            try
            {
                return parse(s.Trim());
            }
            catch (Exception ex)
            {
                throw Fail(x, name + "=\"" + s + "\": " + ex.Message);
            }
        }

        /// <summary>A GUID made from a key (an object's URL), so objects without an Id keep theirs from run to run.</summary>
        private static Guid StableGuid(string key)
        {
            // SharePoint gives each object a new GUID when it is created; here an object without
            // an Id attribute gets one hashed from its lower-cased URL, so the same URL always
            // yields the same Id.
            using (MD5 md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(key.ToLowerInvariant())));
            }
        }

        private static FormatException Fail(XElement x, string message)
        {
            IXmlLineInfo line = x;
            return new FormatException("Farm file, line " + line.LineNumber + ", <" + x.Name + ">: " + message);
        }
    }
}
