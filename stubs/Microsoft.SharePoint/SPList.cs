// Stand-in for the SharePoint server object model (Microsoft.SharePoint.dll), used by
// Melretro.SharePoint (001): lists and document libraries, their items and folders, default view
// and fields. Items keep the file size and older versions of the farm file (see FarmFile.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;

namespace Microsoft.SharePoint
{
    public enum SPBaseType
    {
        UnspecifiedBaseType = -1,
        GenericList = 0,
        DocumentLibrary = 1,
        Unused = 2,
        DiscussionBoard = 3,
        Survey = 4,
        Issue = 5
    }

    public class SPList : ISecurableObject
    {
        internal SPWeb m_Web;
        internal Guid m_Id;
        internal string m_Title;
        internal SPBaseType m_BaseType;
        internal bool m_Hidden;
        internal bool m_EnableVersioning;
        internal int m_ReadSecurity = 1;
        internal int m_WriteSecurity = 1;
        /// <summary>Web-relative URL of the root folder, e.g. "Shared Documents" or "Lists/Tasks".</summary>
        internal string m_RootFolderUrl;
        internal SPUser m_Author;
        /// <summary>Every item and folder of the list, at any depth.</summary>
        internal readonly List<SPListItem> m_Items = new List<SPListItem>();
        /// <summary>Null when the list inherits its web's role assignments.</summary>
        internal List<SPRoleAssignment> m_RoleAssignments;

        internal SPList() { }

        public Guid ID => m_Id;
        public string Title => m_Title;
        public SPBaseType BaseType => m_BaseType;
        public bool Hidden => m_Hidden;
        public bool EnableVersioning => m_EnableVersioning;
        public int ReadSecurity => m_ReadSecurity;
        public int WriteSecurity => m_WriteSecurity;
        public SPUser Author => m_Author;
        public SPWeb ParentWeb => m_Web;
        public SPFolder RootFolder => new SPFolder(m_RootFolderUrl);
        internal string ServerRelativeRoot => (m_Web.m_Path == "/" ? "" : m_Web.m_Path) + "/" + m_RootFolderUrl;
        /// <summary>Server-relative URL of the "All Items" view.</summary>
        public string DefaultViewUrl => ServerRelativeRoot + (m_BaseType == SPBaseType.DocumentLibrary ? "/Forms/AllItems.aspx" : "/AllItems.aspx");
        public SPView DefaultView => new SPView(DefaultViewUrl);
        public string PropertiesXml => string.Format("<List ID=\"{{{0}}}\" Title=\"{1}\" BaseType=\"{2}\" RootFolder=\"{3}\" EnableVersioning=\"{4}\" Hidden=\"{5}\" ItemCount=\"{6}\" />",
            m_Id.ToString().ToUpperInvariant(), SecurityElement.Escape(m_Title), (int)m_BaseType, SecurityElement.Escape(ServerRelativeRoot),
            m_EnableVersioning ? "TRUE" : "FALSE", m_Hidden ? "TRUE" : "FALSE", m_Items.Count(i => !i.m_IsFolder));

        /// <summary>The list's items (files for a library) at any depth, without the folders.</summary>
        public SPListItemCollection Items => new SPListItemCollection(m_Items.Where(i => !i.m_IsFolder));
        /// <summary>The list's folders at any depth.</summary>
        public SPListItemCollection Folders => new SPListItemCollection(m_Items.Where(i => i.m_IsFolder));

        /// <summary>The item or folder with this ID; throws ArgumentException, as SharePoint does, when there is none.</summary>
        public SPListItem GetItemById(int id) => m_Items.Find(i => i.m_Id == id) ?? throw new ArgumentException("Item does not exist.");

        public bool HasUniqueRoleAssignments => m_RoleAssignments != null;
        public SPRoleAssignmentCollection RoleAssignments =>
            m_RoleAssignments != null ? new SPRoleAssignmentCollection(m_RoleAssignments) : m_Web.RoleAssignments;
        public SPBasePermissions EffectiveBasePermissions => Permissions.Of(Permissions.CurrentLogin, this, m_Web.m_Site);
        public bool DoesUserHavePermissions(SPBasePermissions permissionMask) =>
            Permissions.Has(Permissions.CurrentLogin, this, m_Web.m_Site, permissionMask);
    }

    public class SPListItem : ISecurableObject
    {
        internal SPList m_List;
        /// <summary>The folder the item is in, or null at the list's root.</summary>
        internal SPListItem m_Folder;
        internal int m_Id;
        internal Guid m_UniqueId;
        internal string m_Name;
        internal string m_Title;
        internal bool m_IsFolder;
        internal SPUser m_Author;
        /// <summary>Size in bytes of the current version of the file.</summary>
        internal long m_Size;
        /// <summary>Older versions of the file.</summary>
        internal readonly List<FileVersion> m_Versions = new List<FileVersion>();
        /// <summary>When the current version was written (uploads); MinValue for the farm file's items.</summary>
        internal DateTime m_Modified;
        /// <summary>Null when the item inherits its folder's or list's role assignments.</summary>
        internal List<SPRoleAssignment> m_RoleAssignments;

        internal SPListItem() { }

        public int ID => m_Id;
        public Guid UniqueId => m_UniqueId;
        /// <summary>File or folder name; "{ID}_.000" for an item of a list that is no library.</summary>
        public string Name => m_Name;
        public string Title => m_Title;
        /// <summary>The file name without extension for a file, the name for a folder, else the title.</summary>
        public string DisplayName =>
            m_IsFolder ? m_Name
            : m_List.m_BaseType == SPBaseType.DocumentLibrary ? System.IO.Path.GetFileNameWithoutExtension(m_Name)
            : m_Title;
        /// <summary>Web-relative URL, e.g. "Shared Documents/Reports/q1.xlsx".</summary>
        public string Url => (m_Folder != null ? m_Folder.Url : m_List.m_RootFolderUrl) + "/" + m_Name;
        public SPList ParentList => m_List;
        public SPWeb Web => m_List.m_Web;
        /// <summary>The folder for a folder item, else null.</summary>
        public SPFolder Folder => m_IsFolder ? new SPFolder(Url) : null;
        /// <summary>The file of an item of a document library, else null.</summary>
        public SPFile File => !m_IsFolder && m_List.m_BaseType == SPBaseType.DocumentLibrary ? new SPFile(this) : null;
        public SPFieldCollection Fields => new SPFieldCollection();

        /// <summary>
        /// Field values by title or internal name: "Created By"/"Author" gives "{user id};#{user name}",
        /// "Title" the title. Other fields throw ArgumentException, as unknown ones do in SharePoint.
        /// </summary>
        public object this[string fieldName]
        {
            get
            {
                switch (fieldName)
                {
                    case "Created By":
                    case "Author":
                        return m_Author == null ? null : m_Author.m_Id + ";#" + m_Author.Name;
                    case "Title":
                        return m_Title;
                    default:
                        throw new ArgumentException("Value does not fall within the expected range.");
                }
            }
        }

        public bool HasUniqueRoleAssignments => m_RoleAssignments != null;
        public SPRoleAssignmentCollection RoleAssignments =>
            m_RoleAssignments != null ? new SPRoleAssignmentCollection(m_RoleAssignments)
            : m_Folder != null ? m_Folder.RoleAssignments
            : m_List.RoleAssignments;
        public SPBasePermissions EffectiveBasePermissions => Permissions.Of(Permissions.CurrentLogin, this, m_List.m_Web.m_Site);
        public bool DoesUserHavePermissions(SPBasePermissions permissionMask) =>
            Permissions.Has(Permissions.CurrentLogin, this, m_List.m_Web.m_Site, permissionMask);
    }

    /// <summary>An older version of a file: its label ("1.0"), size in bytes and date.</summary>
    internal sealed class FileVersion
    {
        public string Label;
        public long Size;
        public DateTime Created;
    }

    public class SPFolder
    {
        internal SPFolder(string url)
        {
            Url = url;
        }

        /// <summary>Web-relative URL of the folder.</summary>
        public string Url { get; }
        public string Name => Url.Substring(Url.LastIndexOf('/') + 1);
    }

    public class SPView
    {
        internal SPView(string serverRelativeUrl)
        {
            ServerRelativeUrl = serverRelativeUrl;
        }

        public string ServerRelativeUrl { get; }
    }

    public class SPField
    {
        internal SPField(string title)
        {
            Title = title;
        }

        public string Title { get; }
    }

    /// <summary>The fields every item has in the stand-in: Title and Author ("Created By").</summary>
    public class SPFieldCollection
    {
        internal SPFieldCollection() { }

        public SPField GetFieldByInternalName(string internalName)
        {
            switch (internalName)
            {
                case "Author":
                    return new SPField("Created By");
                case "Title":
                    return new SPField("Title");
                default:
                    throw new ArgumentException("Value does not fall within the expected range.");
            }
        }
    }
}
