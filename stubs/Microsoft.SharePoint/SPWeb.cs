// Stand-in for the SharePoint server object model (Microsoft.SharePoint.dll), used by
// Melretro.SharePoint (001): the web (SPWeb). Each SPWeb is the farm's own in-memory object
// (see FarmFile.cs), so changes show in later reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.SharePoint.Administration;

namespace Microsoft.SharePoint
{
    public class SPWeb : IDisposable, ISecurableObject
    {
        internal SiteData m_Site;
        internal SPWeb m_Parent;
        internal Guid m_Id;
        internal string m_Path;
        internal string m_Title = string.Empty;
        internal SPUser m_Author;
        internal bool m_PortalMember;
        internal string m_PortalSubscriptionUrl = string.Empty;
        internal readonly List<SPWeb> m_Webs = new List<SPWeb>();
        internal readonly List<SPList> m_Lists = new List<SPList>();
        internal readonly List<SPAlert> m_Alerts = new List<SPAlert>();
        /// <summary>Null when the web inherits its parent's role definitions.</summary>
        internal List<SPRoleDefinition> m_RoleDefinitions;
        /// <summary>Null when the web inherits its parent's role assignments.</summary>
        internal List<SPRoleAssignment> m_RoleAssignments;

        internal SPWeb() { }

        public Guid ID => m_Id;
        public string Title => m_Title;
        public string Description { get; set; } = string.Empty;
        public string Url => m_Site.WebApplication.BaseUrl + (m_Path == "/" ? "" : m_Path);
        public string ServerRelativeUrl => m_Path;
        public bool IsRootWeb => m_Parent == null;
        /// <summary>Null for the root web.</summary>
        public SPWeb ParentWeb => m_Parent;
        public SPSite Site => m_Site.Home;
        public SPUser Author => m_Author;
        public bool PortalMember => m_PortalMember;
        public string PortalSubscriptionUrl => m_PortalSubscriptionUrl;
        public bool AllowUnsafeUpdates { get; set; }
        public SPWebCollection Webs => new SPWebCollection(m_Webs);
        public SPListCollection Lists => new SPListCollection(m_Lists);
        /// <summary>Adds files to the web's document libraries (see SPFileCollection.Add).</summary>
        public SPFileCollection Files => new SPFileCollection(this);
        public SPAlertCollection Alerts => new SPAlertCollection(m_Alerts);
        public SPGroupCollection SiteGroups => new SPGroupCollection(m_Site.Groups);
        public SPUserCollection SiteAdministrators => new SPUserCollection(m_Site.Administrators);
        public SPUserCollection AllUsers => new SPUserCollection(m_Site.Users);
        /// <summary>The site collection's user for the process's Windows login, or null.</summary>
        public SPUser CurrentUser => m_Site.FindUser(Permissions.CurrentLogin);

        public bool HasUniqueRoleDefinitions => m_RoleDefinitions != null;
        public SPRoleDefinitionCollection RoleDefinitions => new SPRoleDefinitionCollection(EffectiveRoleDefinitions);
        internal List<SPRoleDefinition> EffectiveRoleDefinitions => m_RoleDefinitions ?? m_Parent.EffectiveRoleDefinitions;

        public bool HasUniqueRoleAssignments => m_RoleAssignments != null;
        public SPRoleAssignmentCollection RoleAssignments =>
            m_RoleAssignments != null ? new SPRoleAssignmentCollection(m_RoleAssignments) : m_Parent.RoleAssignments;
        public SPBasePermissions EffectiveBasePermissions => Permissions.Of(Permissions.CurrentLogin, this, m_Site);
        public bool DoesUserHavePermissions(SPBasePermissions permissionMask) =>
            Permissions.Has(Permissions.CurrentLogin, this, m_Site, permissionMask);
        public bool DoesUserHavePermissions(string login, SPBasePermissions permissionMask) =>
            Permissions.Has(login, this, m_Site, permissionMask);

        /// <summary>
        /// The list of this web whose root folder URL is the longest prefix of the given (full or
        /// server-relative) URL, so a list URL or one of its view URLs. Throws FileNotFoundException
        /// when there is none.
        /// </summary>
        public SPList GetList(string strUrl)
        {
            string path = SiteData.PathOf(strUrl);
            return m_Lists.Where(l => SiteData.IsUnder(path, l.ServerRelativeRoot)).OrderByDescending(l => l.ServerRelativeRoot.Length)
                .FirstOrDefault() ?? throw new FileNotFoundException("The list " + strUrl + " was not found in " + Url + ".");
        }

        /// <summary>
        /// The site collection's user with this login. A login that another site collection of the
        /// farm knows (or a farm administrator) is added first; any other login throws SPException.
        /// </summary>
        public SPUser EnsureUser(string logonName)
        {
            SPUser user = m_Site.FindUser(logonName);
            if (user == null)
            {
                SPUser known = SPFarm.Local.FindKnownUser(logonName) ?? throw new SPException("The user does not exist or is not unique.");
                user = m_Site.AddUser(known.LoginName, known.Name, known.Email, known.IsDomainGroup, 0);
            }
            return user;
        }

        /// <summary>Changes are made on the in-memory farm's web itself; there is nothing to commit.</summary>
        public void Update() { }

        /// <summary>The web stays in the in-memory farm; there is nothing to release.</summary>
        public void Dispose() { }
    }
}
