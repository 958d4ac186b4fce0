// Stand-in for the SharePoint server object model (Microsoft.SharePoint.dll), used by the stand-in
// of SharePoint's own web services (stubs/sharepoint/site): the file of a document-library item,
// its older versions, and adding a file to a library. A file is a view of its SPListItem.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Microsoft.SharePoint
{
    public class SPFile
    {
        private readonly SPListItem m_Item;

        internal SPFile(SPListItem item)
        {
            m_Item = item;
        }

        public string Name => m_Item.m_Name;
        /// <summary>Web-relative URL, e.g. "Shared Documents/Reports/q1.xlsx".</summary>
        public string Url => m_Item.Url;
        public string ServerRelativeUrl => (m_Item.m_List.m_Web.m_Path == "/" ? "" : m_Item.m_List.m_Web.m_Path) + "/" + Url;
        /// <summary>Size in bytes of the current version.</summary>
        public long Length => m_Item.m_Size;
        public SPListItem Item => m_Item;
        public SPUser Author => m_Item.m_Author;
        /// <summary>When the current version was written; MinValue when the farm file does not say.</summary>
        public DateTime TimeLastModified => m_Item.m_Modified;

        /// <summary>
        /// Label of the current version: the major version after the newest older version, e.g.
        /// "3.0" after "1.0" and "2.0", or "1.0" for a file without older versions.
        /// </summary>
        public string UIVersionLabel
        {
            get
            {
                FileVersion last = m_Item.m_Versions.LastOrDefault();
                int major = 0;
                if (last != null && !int.TryParse(last.Label.Split('.')[0], NumberStyles.None, CultureInfo.InvariantCulture, out major))
                {
                    major = m_Item.m_Versions.Count;
                }
                return (major + 1) + ".0";
            }
        }

        /// <summary>The older versions, oldest first.</summary>
        public SPFileVersionCollection Versions => new SPFileVersionCollection(m_Item.m_Versions.Select(v => new SPFileVersion(this, v)));
    }

    /// <summary>An older version of a file.</summary>
    public class SPFileVersion
    {
        private readonly SPFile m_File;
        private readonly FileVersion m_Version;

        internal SPFileVersion(SPFile file, FileVersion version)
        {
            m_File = file;
            m_Version = version;
        }

        public string VersionLabel => m_Version.Label;
        public long Size => m_Version.Size;
        /// <summary>In UTC; MinValue when the farm file does not say.</summary>
        public DateTime Created => m_Version.Created;

        /// <summary>512 * major + minor, as in the version's URL.</summary>
        public int ID
        {
            get
            {
                string[] parts = m_Version.Label.Split('.');
                int.TryParse(parts[0], NumberStyles.None, CultureInfo.InvariantCulture, out int major);
                int minor = 0;
                if (parts.Length > 1)
                {
                    int.TryParse(parts[1], NumberStyles.None, CultureInfo.InvariantCulture, out minor);
                }
                return major * 512 + minor;
            }
        }

        /// <summary>Web-relative URL of the version, e.g. "_vti_history/512/Shared Documents/a.docx".</summary>
        public string Url => "_vti_history/" + ID + "/" + m_File.Url;
    }

    public class SPFileVersionCollection : SPBaseCollection<SPFileVersion>
    {
        internal SPFileVersionCollection(IEnumerable<SPFileVersion> versions) : base(versions) { }
    }

    public class SPFileCollection
    {
        private readonly SPWeb m_Web;

        internal SPFileCollection(SPWeb web)
        {
            m_Web = web;
        }

        /// <summary>
        /// Adds a file (full or server-relative URL) to a document library of the web, into the
        /// library's root or an existing folder of it. An existing file is replaced when overwrite
        /// is set; in a library with versioning its current version becomes an older version.
        /// Throws FileNotFoundException when no list of the web holds the URL, SPException when the
        /// list is no document library, the folder is missing or the file exists without overwrite.
        /// </summary>
        public SPFile Add(string urlOfFile, byte[] file, bool overwrite)
        {
            string path = SiteData.PathOf(urlOfFile);
            SPList list = m_Web.GetList(path);
            if (list.m_BaseType != SPBaseType.DocumentLibrary)
            {
                throw new SPException("The list " + list.m_Title + " is not a document library.");
            }
            string relative = path.Substring(Math.Min(path.Length, list.ServerRelativeRoot.Length)).Trim('/');
            int slash = relative.LastIndexOf('/');
            string name = relative.Substring(slash + 1);
            if (name.Length == 0)
            {
                throw new SPException("The URL " + urlOfFile + " names no file.");
            }

            SPListItem folder = null;
            if (slash > 0)
            {
                string folderUrl = list.m_RootFolderUrl + "/" + relative.Substring(0, slash);
                folder = list.m_Items.Find(i => i.m_IsFolder && SiteData.Same(i.Url, folderUrl))
                    ?? throw new SPException("The folder " + folderUrl + " does not exist.");
            }

            SPListItem item = list.m_Items.Find(i => i.m_Folder == folder && SiteData.Same(i.m_Name, name));
            if (item == null)
            {
                item = new SPListItem { m_List = list, m_Folder = folder, m_Name = name, m_UniqueId = Guid.NewGuid() };
                item.m_Id = list.m_Items.Select(i => i.m_Id).DefaultIfEmpty(0).Max() + 1;
                item.m_Author = m_Web.CurrentUser ?? list.m_Author;
                list.m_Items.Add(item);
            }
            else if (item.m_IsFolder || !overwrite)
            {
                throw new SPException("A file or folder named " + name + " already exists.");
            }
            else if (list.m_EnableVersioning)
            {
                item.m_Versions.Add(new FileVersion { Label = new SPFile(item).UIVersionLabel, Size = item.m_Size, Created = item.m_Modified });
            }
            item.m_Size = file?.Length ?? 0;
            item.m_Modified = DateTime.UtcNow;
            return new SPFile(item);
        }
    }
}
