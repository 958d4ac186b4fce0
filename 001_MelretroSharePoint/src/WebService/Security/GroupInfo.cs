using System;
using System.Collections.Generic;

namespace Melretro.SharePoint.WebService.Security
{
    /// <summary>
    /// One Windows group that a user belongs to, as ActiveDirectoryHelper.GetGroupsForUser collects it:
    /// the group's DOMAIN\sam name, whether the user is a direct member, and the groups (DOMAIN\sam)
    /// through which the membership was found when it is nested.
    /// </summary>
    public class GroupInfo
    {
        private string m_Name = string.Empty;
        private bool m_DirectMember = false;
        /// <summary>
        /// Starts as an empty list, so an entry for a direct membership can still take parent
        /// groups found later, and callers can copy the list without a null check.
        /// </summary>
        private List<string> m_ParentGroups = new List<string>();

        /// <summary>
        /// The group's name in DOMAIN\samAccountName form.
        /// </summary>
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// True when the user is a direct member of the group (memberOf or primary group).
        /// </summary>
        public bool DirectMember
        {
            get { return m_DirectMember; }
            set { m_DirectMember = value; }
        }

        /// <summary>
        /// The groups (DOMAIN\samAccountName) that lead to this group when the membership is nested.
        /// </summary>
        public List<string> ParentGroups
        {
            get { return m_ParentGroups; }
            set { m_ParentGroups = value; }
        }
    }
}
