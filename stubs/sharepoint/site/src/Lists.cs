// Stands in for SharePoint's own Lists web service (<web>/_vti_bin/Lists.asmx) over the stand-in
// object model (stubs/Microsoft.SharePoint): GetListCollection and GetListItems, in the shapes the
// tools read (see 008 WebDocLibSpaceUsage.cs and 004 wsLists/Lists.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web.Services;
using System.Xml;

namespace Microsoft.SharePoint.SoapServer
{
    [WebService(Namespace = SoapSite.Namespace)]
    [WebServiceBinding(Name = "ListsSoap", Namespace = SoapSite.Namespace)]
    public class Lists : WebService
    {
        private const string RowsetNamespace = "urn:schemas-microsoft-com:rowset";
        private const string RowNamespace = "#RowsetSchema";

        /// <summary>
        /// The lists of the web: &lt;Lists&gt; with one &lt;List ID="{GUID}" Title BaseType
        /// EnableVersioning ... /&gt; per list, compact (no whitespace nodes between them).
        /// </summary>
        [WebMethod]
        public XmlNode GetListCollection()
        {
            SPWeb web = SoapSite.OpenCurrentWeb();
            XmlDocument doc = new XmlDocument();
            XmlElement lists = doc.CreateElement("Lists", SoapSite.Namespace);
            foreach (SPList list in web.Lists)
            {
                XmlElement e = doc.CreateElement("List", SoapSite.Namespace);
                e.SetAttribute("ID", Braced(list.ID));
                e.SetAttribute("Title", list.Title);
                e.SetAttribute("Name", Braced(list.ID));
                // Description is always empty in this stub. SharePoint gives the list's own
                // description here.
                e.SetAttribute("Description", string.Empty);
                e.SetAttribute("DefaultViewUrl", list.DefaultViewUrl);
                e.SetAttribute("WebFullUrl", web.ServerRelativeUrl);
                e.SetAttribute("RootFolder", SoapSite.ServerRelative(web, list.RootFolder.Url));
                e.SetAttribute("BaseType", ((int)list.BaseType).ToString(CultureInfo.InvariantCulture));
                // This stub derives the template from the base type alone, so a list of another
                // template on the same base type (a task list, say) shows 100. SharePoint reports
                // the list's actual template.
                e.SetAttribute("ServerTemplate", ServerTemplate(list.BaseType));
                e.SetAttribute("ItemCount", list.Items.Count.ToString(CultureInfo.InvariantCulture));
                e.SetAttribute("Hidden", list.Hidden ? "True" : "False");
                e.SetAttribute("EnableVersioning", list.EnableVersioning ? "True" : "False");
                e.SetAttribute("ReadSecurity", list.ReadSecurity.ToString(CultureInfo.InvariantCulture));
                e.SetAttribute("WriteSecurity", list.WriteSecurity.ToString(CultureInfo.InvariantCulture));
                lists.AppendChild(e);
            }
            doc.AppendChild(lists);
            return lists;
        }

        /// <summary>
        /// The items of a list (by ID or title): &lt;listitems&gt;&lt;rs:data ItemCount="n"&gt;&lt;z:row
        /// ows_.../&gt;...&lt;/rs:data&gt;&lt;/listitems&gt;. Of the arguments only listName, rowLimit and
        /// the Scope of queryOptions' &lt;ViewAttributes&gt; count: the list's root folder by default,
        /// "Recursive" every file, "RecursiveAll" every file and folder. The CAML query, view and
        /// view fields are not applied: each row has the same fields.
        /// </summary>
        [WebMethod]
        public XmlNode GetListItems(string listName, string viewName, XmlNode query, XmlNode viewFields, string rowLimit,
            XmlNode queryOptions, string webID)
        {
            SPWeb web = SoapSite.OpenCurrentWeb();
            SPList list = FindList(web, listName);

            string scope = ViewScope(queryOptions);
            IEnumerable<SPListItem> items =
                IsScope(scope, "RecursiveAll") ? list.Items.Concat(list.Folders)
                : IsScope(scope, "Recursive") ? list.Items
                : list.Items.Concat(list.Folders).Where(i => i.Url == list.RootFolder.Url + "/" + i.Name);
            items = items.OrderBy(i => i.ID);
            // In this stub, a missing, zero or unparsable rowLimit means no limit at all.
            // SharePoint falls back to the row limit of the list's default view.
            if (int.TryParse(rowLimit, NumberStyles.None, CultureInfo.InvariantCulture, out int limit) && limit > 0)
            {
                items = items.Take(limit);
            }
            List<SPListItem> rows = items.ToList();

            XmlDocument doc = new XmlDocument();
            XmlElement listItems = doc.CreateElement("listitems", SoapSite.Namespace);
            listItems.SetAttribute("xmlns:rs", RowsetNamespace);
            listItems.SetAttribute("xmlns:z", RowNamespace);
            XmlElement data = doc.CreateElement("rs", "data", RowsetNamespace);
            data.SetAttribute("ItemCount", rows.Count.ToString(CultureInfo.InvariantCulture));
            foreach (SPListItem item in rows)
            {
                data.AppendChild(Row(doc, web, list, item));
            }
            listItems.AppendChild(data);
            doc.AppendChild(listItems);
            return listItems;
        }

        private static XmlElement Row(XmlDocument doc, SPWeb web, SPList list, SPListItem item)
        {
            string id = item.ID.ToString(CultureInfo.InvariantCulture);
            string path = SoapSite.ServerRelative(web, item.Url);
            SPFile file = item.File;
            XmlElement row = doc.CreateElement("z", "row", RowNamespace);
            row.SetAttribute("ows_ID", id);
            row.SetAttribute("ows_ContentType", item.Folder != null ? "Folder" : file != null ? "Document" : "Item");
            row.SetAttribute("ows_FSObjType", id + ";#" + (item.Folder != null ? "1" : "0"));
            if (item.Title != null)
            {
                row.SetAttribute("ows_Title", item.Title);
            }
            row.SetAttribute("ows_FileLeafRef", id + ";#" + item.Name);
            row.SetAttribute("ows_FileRef", id + ";#" + path.TrimStart('/'));
            row.SetAttribute("ows_FilenameNoLink", item.Name);
            row.SetAttribute("ows_EncodedAbsUrl", SoapSite.EncodedAbsoluteUrl(web, path));
            row.SetAttribute("ows_UniqueId", id + ";#" + Braced(item.UniqueId));
            if (item["Author"] is string author)
            {
                row.SetAttribute("ows_Author", author);
            }
            if (file != null)
            {
                string size = file.Length.ToString(CultureInfo.InvariantCulture);
                row.SetAttribute("ows_FileSizeDisplay", size);
                row.SetAttribute("ows_File_x0020_Size", id + ";#" + size);
                row.SetAttribute("ows__UIVersionString", file.UIVersionLabel);
                if (file.TimeLastModified != DateTime.MinValue)
                {
                    row.SetAttribute("ows_Modified", SoapSite.Date(file.TimeLastModified));
                }
            }
            return row;
        }

        /// <summary>The list with this ID (with or without braces) or title; a SOAP fault when the web has none.</summary>
        private static SPList FindList(SPWeb web, string listName)
        {
            string name = (listName ?? string.Empty).Trim();
            SPList list = Guid.TryParse(name.Trim('{', '}'), out Guid id) ? web.Lists[id] : null;
            return list ?? web.Lists.FirstOrDefault(l => string.Equals(l.Title, name, StringComparison.OrdinalIgnoreCase))
                ?? throw SoapSite.Fault("List does not exist. The list " + listName + " is not in " + web.Url + ".");
        }

        /// <summary>The Scope attribute of &lt;ViewAttributes&gt; in the query options (the node or its wrapper), else null.</summary>
        private static string ViewScope(XmlNode queryOptions)
        {
            XmlElement attributes = queryOptions?.SelectSingleNode("descendant-or-self::*[local-name()='ViewAttributes']") as XmlElement;
            return attributes?.GetAttribute("Scope");
        }

        private static bool IsScope(string scope, string name) => string.Equals(scope, name, StringComparison.OrdinalIgnoreCase);

        private static string Braced(Guid id) => "{" + id.ToString().ToUpperInvariant() + "}";

        private static string ServerTemplate(SPBaseType type)
        {
            switch (type)
            {
                case SPBaseType.DocumentLibrary:
                    return "101";
                case SPBaseType.Survey:
                    return "102";
                case SPBaseType.DiscussionBoard:
                    return "108";
                case SPBaseType.Issue:
                    return "1100";
                default:
                    return "100";
            }
        }
    }
}
