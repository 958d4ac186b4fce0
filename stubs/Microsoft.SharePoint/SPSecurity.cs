// Stand-in for the SharePoint server object model (Microsoft.SharePoint.dll), used by
// Melretro.SharePoint (001): elevation, principals (users, SharePoint groups), role definitions and
// assignments, and the permission mask. Permissions are worked out from the farm file's role
// assignments (see FarmFile.cs).
using System;
using System.Collections.Generic;
using System.Security.Principal;

namespace Microsoft.SharePoint
{
    public static class SPSecurity
    {
        public delegate void CodeToRunElevated();

        public static bool CatchAccessDeniedException { get; set; } = true;

        /// <summary>There is no application pool identity to switch to: the code just runs.</summary>
        public static void RunWithElevatedPrivileges(CodeToRunElevated secureCode)
        {
            secureCode();
        }
    }

    public class SPException : Exception
    {
        public SPException(string message) : base(message) { }
    }

    [Flags]
    public enum SPBasePermissions : ulong
    {
        EmptyMask = 0x0,
        ViewListItems = 0x1,
        AddListItems = 0x2,
        EditListItems = 0x4,
        DeleteListItems = 0x8,
        ApproveItems = 0x10,
        OpenItems = 0x20,
        ViewVersions = 0x40,
        DeleteVersions = 0x80,
        CancelCheckout = 0x100,
        ManagePersonalViews = 0x200,
        ManageLists = 0x800,
        ViewFormPages = 0x1000,
        Open = 0x10000,
        ViewPages = 0x20000,
        AddAndCustomizePages = 0x40000,
        ApplyThemeAndBorder = 0x80000,
        ApplyStyleSheets = 0x100000,
        ViewUsageData = 0x200000,
        CreateSSCSite = 0x400000,
        ManageSubwebs = 0x800000,
        CreateGroups = 0x1000000,
        ManagePermissions = 0x2000000,
        BrowseDirectories = 0x4000000,
        BrowseUserInfo = 0x8000000,
        AddDelPrivateWebParts = 0x10000000,
        UpdatePersonalWebParts = 0x20000000,
        ManageWeb = 0x40000000,
        UseClientIntegration = 0x1000000000,
        UseRemoteAPIs = 0x2000000000,
        ManageAlerts = 0x4000000000,
        CreateAlerts = 0x8000000000,
        EditMyUserInfo = 0x10000000000,
        EnumeratePermissions = 0x4000000000000000,
        FullMask = 0x7FFFFFFFFFFFFFFF
    }

    public enum SPRoleType
    {
        None = 0,
        Guest = 1,
        Reader = 2,
        Contributor = 3,
        WebDesigner = 4,
        Administrator = 5
    }

    /// <summary>A web, list or list item: it has its own role assignments or inherits its parent's.</summary>
    public interface ISecurableObject
    {
        bool HasUniqueRoleAssignments { get; }
        SPRoleAssignmentCollection RoleAssignments { get; }
        SPBasePermissions EffectiveBasePermissions { get; }
        bool DoesUserHavePermissions(SPBasePermissions permissionMask);
    }

    public class SPPrincipal
    {
        internal int m_Id;

        internal SPPrincipal() { }

        public string Name { get; internal set; }
    }

    public class SPUser : SPPrincipal
    {
        internal SPUser() { }

        public string LoginName { get; internal set; }
        public string Email { get; internal set; }
        public bool IsDomainGroup { get; internal set; }
        public SPUserToken UserToken { get; } = new SPUserToken();
    }

    public class SPGroup : SPPrincipal
    {
        internal readonly List<SPUser> m_Users = new List<SPUser>();

        internal SPGroup() { }

        public SPUserCollection Users => new SPUserCollection(m_Users);
    }

    public class SPUserToken
    {
        internal SPUserToken() { }
    }

    public class SPRoleDefinition
    {
        internal SPRoleDefinition() { }

        public int Id { get; internal set; }
        public string Name { get; internal set; }
        public string Description { get; internal set; }
        public SPRoleType Type { get; internal set; }
        public SPBasePermissions BasePermissions { get; internal set; }
    }

    public class SPRoleAssignment
    {
        internal readonly List<SPRoleDefinition> m_Bindings;

        internal SPRoleAssignment(SPPrincipal member, List<SPRoleDefinition> bindings)
        {
            Member = member;
            m_Bindings = bindings;
        }

        public SPPrincipal Member { get; }

        public SPRoleDefinitionBindingCollection RoleDefinitionBindings => new SPRoleDefinitionBindingCollection(m_Bindings);
    }

    /// <summary>How the stand-in works out a login's rights on a securable object.</summary>
    internal static class Permissions
    {
        internal static string CurrentLogin => WindowsIdentity.GetCurrent().Name;

        /// <summary>
        /// A site collection administrator has every right. Anyone else has the rights of the role
        /// definitions bound to the object's (own or inherited) role assignments whose member is the
        /// login itself or a SharePoint group that lists the login.
        /// </summary>
        internal static SPBasePermissions Of(string login, ISecurableObject securable, SiteData site)
        {
            if (site.Administrators.Exists(u => SiteData.Same(u.LoginName, login)))
            {
                return SPBasePermissions.FullMask;
            }

            SPBasePermissions granted = SPBasePermissions.EmptyMask;
            foreach (SPRoleAssignment assignment in securable.RoleAssignments)
            {
                bool applies = assignment.Member is SPUser user
                    ? SiteData.Same(user.LoginName, login)
                    : ((SPGroup)assignment.Member).m_Users.Exists(u => SiteData.Same(u.LoginName, login));
                if (applies)
                {
                    assignment.m_Bindings.ForEach(d => granted |= d.BasePermissions);
                }
            }
            return granted;
        }

        internal static bool Has(string login, ISecurableObject securable, SiteData site, SPBasePermissions mask) =>
            (Of(login, securable, site) & mask) == mask;
    }
}
