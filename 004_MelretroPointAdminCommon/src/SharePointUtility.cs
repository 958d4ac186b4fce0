using Melretro.PointAdmin.Common.Controls;

namespace Melretro.PointAdmin.Common
{
    /// <summary>
    /// Addresses of SharePoint's own pages for the objects of the tools' trees.
    /// </summary>
    public static class SharePointUtility
    {
        /// <summary>
        /// The SharePoint permission page (_layouts/user.aspx) of a site collection, web, list,
        /// folder or item node: the web's page, with "?obj={list},doclib" or ",list" for a list
        /// and "?obj={list},id,LISTITEM" for a folder or item. A list's web is its parent node; an
        /// item node has no URL of its own, so its list is found among its ancestors. "" (never
        /// null) for no node, a farm, or a node whose web is not found.
        /// </summary>
        public static string GetPermUrlSelected(TreeNodeSpObject tn)
        {
            string sObj = string.Empty;
            TreeNodeSpObject tnList = tn;
            while (tnList != null && (tnList.SpObjectType == SpObjectTypesEnum.ListItem || tnList.SpObjectType == SpObjectTypesEnum.FolderItem))
            {
                tnList = tnList.Parent as TreeNodeSpObject;
            }
            if (tnList == null || tnList.SpObjectType == SpObjectTypesEnum.Farm)
            {
                return string.Empty;
            }

            TreeNodeSpObject tnWeb = tnList;
            if (tnList.SpObjectType == SpObjectTypesEnum.DocumentLibrary || tnList.SpObjectType == SpObjectTypesEnum.CustomList)
            {
                if (tn != tnList)
                {
                    sObj = string.Format("?obj=%7B{0}%7D,{1},LISTITEM", tnList.SpGuid, tn.ListItemId);
                }
                else
                {
                    sObj = string.Format("?obj=%7B{0}%7D,{1}", tnList.SpGuid,
                        (tnList.SpObjectType == SpObjectTypesEnum.DocumentLibrary) ? "doclib" : "list");
                }
                tnWeb = tnList.Parent as TreeNodeSpObject;
            }
            if (tnWeb == null || string.IsNullOrEmpty(tnWeb.URL))
            {
                return string.Empty;
            }
            return tnWeb.URL.TrimEnd('/') + "/_layouts/user.aspx" + sObj;
        }
    }
}
