// Stand-in for the SharePoint server object model (Microsoft.SharePoint.dll), used by
// Melretro.SharePoint (001): the collection types of namespace Microsoft.SharePoint. Each one is a
// view of a list held by the in-memory farm (see FarmFile.cs), so deletes go through to the farm.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.SharePoint
{
    /// <summary>
    /// Base of the stand-in's collections: a counted, indexed, enumerable view of one of the farm's lists.
    /// </summary>
    public class SPBaseCollection<T> : IEnumerable<T>
    {
        internal readonly List<T> m_Items;

        internal SPBaseCollection(IEnumerable<T> items)
        {
            m_Items = new List<T>(items);
        }

        public int Count => m_Items.Count;

        public T this[int index] => m_Items[index];

        public IEnumerator<T> GetEnumerator() => m_Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class SPWebCollection : SPBaseCollection<SPWeb>
    {
        internal SPWebCollection(IEnumerable<SPWeb> webs) : base(webs) { }
    }

    public class SPListCollection : SPBaseCollection<SPList>
    {
        internal SPListCollection(IEnumerable<SPList> lists) : base(lists) { }

        /// <summary>The list with this ID, or null.</summary>
        public SPList this[Guid id] => m_Items.Find(l => l.ID == id);
    }

    public class SPListItemCollection : SPBaseCollection<SPListItem>
    {
        internal SPListItemCollection(IEnumerable<SPListItem> items) : base(items) { }
    }

    public class SPUserCollection : SPBaseCollection<SPUser>
    {
        internal SPUserCollection(IEnumerable<SPUser> users) : base(users) { }

        /// <summary>The user with this login; throws SPException, as SharePoint does, when there is none.</summary>
        public SPUser this[string loginName] =>
            m_Items.Find(u => SiteData.Same(u.LoginName, loginName)) ?? throw new SPException("User cannot be found.");

        /// <summary>The user with this ID; throws SPException, as SharePoint does, when there is none.</summary>
        public SPUser GetByID(int id) => m_Items.Find(u => u.m_Id == id) ?? throw new SPException("User cannot be found.");
    }

    public class SPGroupCollection : SPBaseCollection<SPGroup>
    {
        internal SPGroupCollection(IEnumerable<SPGroup> groups) : base(groups) { }

        /// <summary>The group with this name; throws SPException, as SharePoint does, when there is none.</summary>
        public SPGroup this[string name] =>
            m_Items.Find(g => SiteData.Same(g.Name, name)) ?? throw new SPException("Group cannot be found.");
    }

    public class SPRoleDefinitionCollection : SPBaseCollection<SPRoleDefinition>
    {
        internal SPRoleDefinitionCollection(IEnumerable<SPRoleDefinition> definitions) : base(definitions) { }
    }

    public class SPRoleDefinitionBindingCollection : SPBaseCollection<SPRoleDefinition>
    {
        internal SPRoleDefinitionBindingCollection(IEnumerable<SPRoleDefinition> definitions) : base(definitions) { }
    }

    public class SPRoleAssignmentCollection : SPBaseCollection<SPRoleAssignment>
    {
        internal SPRoleAssignmentCollection(IEnumerable<SPRoleAssignment> assignments) : base(assignments) { }
    }

    public class SPAlertCollection : SPBaseCollection<SPAlert>
    {
        private readonly List<SPAlert> m_WebAlerts;

        internal SPAlertCollection(List<SPAlert> webAlerts) : base(webAlerts)
        {
            m_WebAlerts = webAlerts;
        }

        /// <summary>The alert with this ID, or null.</summary>
        public SPAlert this[Guid id] => m_Items.Find(a => a.ID == id);

        /// <summary>Deletes the alert from its web; throws SPException when the web has no such alert.</summary>
        public void Delete(Guid id)
        {
            if (m_WebAlerts.RemoveAll(a => a.ID == id) == 0)
            {
                throw new SPException("The alert cannot be found.");
            }
            m_Items.RemoveAll(a => a.ID == id);
        }
    }

    public class SPRecycleBinItemCollection : SPBaseCollection<SPRecycleBinItem>
    {
        private readonly List<SPRecycleBinItem> m_SiteBin;

        internal SPRecycleBinItemCollection(List<SPRecycleBinItem> siteBin, IEnumerable<SPRecycleBinItem> items) : base(items)
        {
            m_SiteBin = siteBin;
        }

        /// <summary>Deletes the items with these IDs from the site collection's recycle bin for good.</summary>
        public void Delete(Guid[] ids)
        {
            m_SiteBin.RemoveAll(i => Array.IndexOf(ids, i.ID) >= 0);
            m_Items.RemoveAll(i => Array.IndexOf(ids, i.ID) >= 0);
        }
    }
}
