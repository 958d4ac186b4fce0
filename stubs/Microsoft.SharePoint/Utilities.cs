// Stand-in for the SharePoint server object model (Microsoft.SharePoint.dll), used by
// Melretro.SharePoint (001): namespace Microsoft.SharePoint.Utilities, principal resolution. The
// stand-in's "directory" is the users of the farm file's site collections (see FarmFile.cs).
using System;
using Microsoft.SharePoint.Administration;

namespace Microsoft.SharePoint.Utilities
{
    [Flags]
    public enum SPPrincipalType
    {
        User = 1,
        SecurityGroup = 4,
        SharePointGroup = 8,
        All = 15
    }

    [Flags]
    public enum SPPrincipalSource
    {
        All = 15
    }

    public class SPPrincipalInfo
    {
        internal SPPrincipalInfo(SPPrincipalType principalType)
        {
            PrincipalType = principalType;
        }

        public SPPrincipalType PrincipalType { get; }
    }

    public static class SPUtility
    {
        /// <summary>
        /// Resolves a name to a SharePoint group of the web's site collection, or to a login that the
        /// site collection (or else any site collection of the farm) knows: a domain group for a user
        /// marked IsDomainGroup, else a user. Null when nothing of the asked types matches.
        /// </summary>
        public static SPPrincipalInfo ResolvePrincipal(SPWeb web, string input, SPPrincipalType scopes, SPPrincipalSource sources,
            SPUserCollection usersContainer, bool inputIsEmailOnly)
        {
            SPPrincipalType type;
            if (web.m_Site.FindGroup(input) != null)
            {
                type = SPPrincipalType.SharePointGroup;
            }
            else
            {
                SPUser user = web.m_Site.FindUser(input) ?? SPFarm.Local.FindKnownUser(input);
                if (user == null)
                {
                    return null;
                }
                type = user.IsDomainGroup ? SPPrincipalType.SecurityGroup : SPPrincipalType.User;
            }
            return (scopes & type) != 0 ? new SPPrincipalInfo(type) : null;
        }
    }
}
