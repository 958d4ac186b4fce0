// Stand-in for the SharePoint server object model (Microsoft.SharePoint.dll), used by
// Melretro.SharePoint (001): the site collection (SPSite), its audit settings and its recycle bin.
// A site collection's state lives in one SiteData object of the in-memory farm (see FarmFile.cs);
// every SPSite opened on it reads and writes that object.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.SharePoint.Administration;

namespace Microsoft.SharePoint
{
    public class SPSite : IDisposable
    {
        internal readonly SiteData m_Data;
        private readonly string m_RequestPath;
        private readonly SPUrlZone m_Zone;

        /// <summary>
        /// Opens the site collection whose URL is the longest prefix of the given URL (of any zone of
        /// a web application). Throws FileNotFoundException when there is none.
        /// </summary>
        public SPSite(string requestUrl)
        {
            m_Data = SPFarm.Local.FindSite(requestUrl, out m_RequestPath, out m_Zone);
        }

        public SPSite(string requestUrl, SPUserToken userToken) : this(requestUrl) { }

        /// <summary>Opens the site collection with this ID; throws FileNotFoundException when there is none.</summary>
        public SPSite(Guid id)
        {
            m_Data = SPFarm.Local.FindSite(id);
            m_RequestPath = m_Data.Path;
        }

        internal SPSite(SiteData data)
        {
            m_Data = data;
            m_RequestPath = data.Path;
        }

        public Guid ID => m_Data.Id;
        public string Url => m_Data.WebApplication.BaseUrl + (m_Data.Path == "/" ? "" : m_Data.Path);
        public string ServerRelativeUrl => m_Data.Path;
        public SPUrlZone Zone => m_Zone;
        public int Port => m_Data.WebApplication.m_Zones[SPUrlZone.Default].Port;
        public string Protocol => m_Data.WebApplication.m_Zones[SPUrlZone.Default].Scheme + ":";
        public SPWebApplication WebApplication => m_Data.WebApplication;
        public SPWeb RootWeb => m_Data.RootWeb;
        public SPWebCollection AllWebs => new SPWebCollection(m_Data.AllWebs());
        public SPUser Owner => m_Data.Owner;
        public SPUser SecondaryContact => m_Data.SecondaryContact;
        public SPUser SystemAccount => m_Data.SystemAccount;
        public SPAudit Audit => m_Data.Audit;
        public SPQuota Quota => m_Data.Quota;
        public SPContentDatabase ContentDatabase => m_Data.ContentDatabase;
        public SPServiceInstance SearchServiceInstance => m_Data.SearchServiceInstance;
        public DateTime CertificationDate => m_Data.CertificationDate;
        public bool AllowRssFeeds => m_Data.AllowRssFeeds;
        public string PortalName => m_Data.PortalName;
        public string PortalUrl => m_Data.PortalUrl;

        public string LockIssue { get => m_Data.LockIssue; set => m_Data.LockIssue = value; }
        public bool AllowUnsafeUpdates { get => m_Data.AllowUnsafeUpdates; set => m_Data.AllowUnsafeUpdates = value; }
        public bool ReadLocked { get => m_Data.ReadLocked; set => m_Data.ReadLocked = value; }
        public bool ReadOnly { get => m_Data.ReadOnly; set => m_Data.ReadOnly = value; }
        public bool WriteLocked { get => m_Data.WriteLocked; set => m_Data.WriteLocked = value; }
        public bool SyndicationEnabled { get => m_Data.SyndicationEnabled; set => m_Data.SyndicationEnabled = value; }

        /// <summary>Storage is the given figure, or else the size of every file and file version in the site collection.</summary>
        public UsageInfo Usage
        {
            get
            {
                UsageInfo usage = m_Data.Usage;
                if (usage.Storage == 0)
                {
                    usage.Storage = m_Data.AllWebs().SelectMany(w => w.m_Lists).SelectMany(l => l.m_Items)
                        .Sum(i => i.m_Size + i.m_Versions.Sum(v => v.Size));
                }
                return usage;
            }
        }

        /// <summary>Both stages of the site collection's recycle bin.</summary>
        public SPRecycleBinItemCollection RecycleBin => new SPRecycleBinItemCollection(m_Data.RecycleBin, m_Data.RecycleBin);

        public SPRecycleBinItemCollection GetRecycleBinItems(SPRecycleBinQuery query)
        {
            IEnumerable<SPRecycleBinItem> items = m_Data.RecycleBin.Where(i => i.m_State == query.ItemState);
            items = query.IsAscending ? items.OrderBy(i => i.DeletedDate) : items.OrderByDescending(i => i.DeletedDate);
            if (query.RowLimit > 0)
            {
                items = items.Take(query.RowLimit);
            }
            return new SPRecycleBinItemCollection(m_Data.RecycleBin, items);
        }

        /// <summary>The web whose URL is the longest prefix of the URL the site was opened with.</summary>
        public SPWeb OpenWeb() => m_Data.BestWeb(m_RequestPath);

        /// <summary>The web whose URL is the longest prefix of the given (server-relative or full) URL.</summary>
        public SPWeb OpenWeb(string strUrl) => m_Data.BestWeb(SiteData.PathOf(strUrl));

        /// <summary>Turns a server-relative URL into a full one on the web application's address.</summary>
        public string MakeFullUrl(string strUrl) => strUrl.StartsWith("/") ? m_Data.WebApplication.BaseUrl + strUrl : strUrl;

        /// <summary>The site collection stays in the in-memory farm; there is nothing to release.</summary>
        public void Dispose() { }

        public struct UsageInfo
        {
            public long Bandwidth;
            public long DiscussionStorage;
            public long Hits;
            public long Storage;
            public long Visits;
        }
    }

    /// <summary>The in-memory state of one site collection of the farm.</summary>
    internal sealed class SiteData
    {
        public SPSite Home;
        public SPWebApplication WebApplication;
        public Guid Id;
        public string Path;
        public SPWeb RootWeb;
        public readonly List<SPUser> Users = new List<SPUser>();
        public readonly List<SPGroup> Groups = new List<SPGroup>();
        public readonly List<SPUser> Administrators = new List<SPUser>();
        public readonly List<SPRecycleBinItem> RecycleBin = new List<SPRecycleBinItem>();
        public SPUser Owner;
        public SPUser SecondaryContact;
        public SPUser SystemAccount = new SPUser { LoginName = @"SHAREPOINT\system", Name = "System Account", m_Id = 1073741823 };
        public SPAudit Audit = new SPAudit();
        public SPQuota Quota = new SPQuota();
        public SPContentDatabase ContentDatabase;
        public SPServiceInstance SearchServiceInstance;
        public SPSite.UsageInfo Usage;
        public DateTime CertificationDate;
        public bool AllowRssFeeds = true;
        public string PortalName = string.Empty;
        public string PortalUrl = string.Empty;
        public string LockIssue = string.Empty;
        public bool AllowUnsafeUpdates;
        public bool ReadLocked;
        public bool ReadOnly;
        public bool WriteLocked;
        public bool SyndicationEnabled = true;

        internal static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        /// <summary>True when the server-relative path is the prefix path or lies below it.</summary>
        internal static bool IsUnder(string path, string prefix) =>
            prefix == "/" || Same(path, prefix) || path.StartsWith(prefix + "/", StringComparison.OrdinalIgnoreCase);

        /// <summary>The unescaped server-relative path of a full or server-relative URL, without a trailing slash.</summary>
        internal static string PathOf(string url)
        {
            string path = url ?? "/";
            if (!path.StartsWith("/") && Uri.TryCreate(path, UriKind.Absolute, out Uri uri))
            {
                path = Uri.UnescapeDataString(uri.AbsolutePath);
            }
            path = "/" + path.Trim('/');
            return path;
        }

        /// <summary>The root web and all webs below it, parents before children.</summary>
        internal List<SPWeb> AllWebs()
        {
            List<SPWeb> webs = new List<SPWeb>();
            AddWebs(RootWeb, webs);
            return webs;
        }

        private static void AddWebs(SPWeb web, List<SPWeb> webs)
        {
            webs.Add(web);
            web.m_Webs.ForEach(w => AddWebs(w, webs));
        }

        internal SPWeb BestWeb(string path) =>
            AllWebs().Where(w => IsUnder(path, w.m_Path)).OrderByDescending(w => w.m_Path.Length).FirstOrDefault() ?? RootWeb;

        internal SPUser FindUser(string login) => Users.Find(u => Same(u.LoginName, login));

        internal SPGroup FindGroup(string name) => Groups.Find(g => Same(g.Name, name));

        /// <summary>The user with this login, added to the site collection's users when it is not there yet.</summary>
        internal SPUser User(string login)
        {
            if (string.IsNullOrEmpty(login))
            {
                return null;
            }
            return FindUser(login) ?? AddUser(login, null, null, false, 0);
        }

        internal SPUser AddUser(string login, string name, string email, bool isDomainGroup, int id)
        {
            SPUser user = new SPUser
            {
                LoginName = login,
                Name = name ?? login.Substring(login.IndexOf('\\') + 1),
                Email = email ?? string.Empty,
                IsDomainGroup = isDomainGroup,
                m_Id = id > 0 ? id : NextId()
            };
            Users.Add(user);
            return user;
        }

        /// <summary>Users and SharePoint groups share one ID sequence, as in SharePoint.</summary>
        internal int NextId() => Users.Cast<SPPrincipal>().Concat(Groups).Select(p => p.m_Id).DefaultIfEmpty(0).Max() + 1;
    }

    [Flags]
    public enum SPAuditMaskType
    {
        None = 0,
        CheckOut = 1,
        CheckIn = 2,
        View = 4,
        Delete = 8,
        Update = 16,
        ProfileChange = 32,
        ChildDelete = 64,
        SchemaChange = 128,
        SecurityChange = 256,
        Undelete = 512,
        Workflow = 1024,
        Copy = 2048,
        Move = 4096,
        Search = 8192,
        All = -1
    }

    public class SPAudit
    {
        internal SPAudit() { }

        public SPAuditMaskType AuditFlags { get; set; }
        public bool UseAuditFlagCache { get; set; }

        /// <summary>The stand-in keeps no audit log: the result is always empty.</summary>
        public SPAuditEntryCollection GetEntries(SPAuditQuery query) => new SPAuditEntryCollection();
    }

    public class SPAuditQuery
    {
        public SPAuditQuery(SPSite site) { }
    }

    /// <summary>An (always empty) audit log; 001 only passes it on.</summary>
    public class SPAuditEntryCollection
    {
        internal SPAuditEntryCollection() { }
    }

    public enum SPRecycleBinItemState
    {
        FirstStageRecycleBin = 1,
        SecondStageRecycleBin = 2
    }

    public enum SPRecycleBinOrderBy
    {
        Default = 0
    }

    public class SPRecycleBinItem
    {
        internal SPRecycleBinItemState m_State;

        internal SPRecycleBinItem() { }

        public Guid ID { get; internal set; }
        public string Title { get; internal set; }
        /// <summary>When the item was deleted, in UTC.</summary>
        public DateTime DeletedDate { get; internal set; }
    }

    /// <summary>Which recycle bin items GetRecycleBinItems returns: one stage, newest first unless IsAscending, at most RowLimit.</summary>
    public class SPRecycleBinQuery
    {
        public SPRecycleBinItemState ItemState { get; set; } = SPRecycleBinItemState.FirstStageRecycleBin;
        public SPRecycleBinOrderBy OrderBy { get; set; }
        public bool IsAscending { get; set; }
        public int RowLimit { get; set; }
    }
}
