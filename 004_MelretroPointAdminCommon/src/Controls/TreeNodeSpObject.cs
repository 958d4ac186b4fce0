/*
 * A Windows Forms tree node that holds the identifying data of one object in the administered
 * hierarchy and picks its icon from the object's kind. Assigning SpObjectType sets both image keys
 * from the kind, then stores the value. Child nodes are indexed by name in SubFolders.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Melretro.PointAdmin.Common.Controls
{
    public class TreeNodeSpObject : TreeNode
    {
        public SpObjectTypesEnum SpObjectType
        {
            set
            {
                // Both keys get the same value, so the icon does not change when the node is
                // selected.
                switch (value)
                {
                    case SpObjectTypesEnum.Farm:
                        ImageKey = SelectedImageKey = "farm";
                        break;

                    // Site collections and sites share the "site" icon.
                    case SpObjectTypesEnum.SiteCollection:
                    case SpObjectTypesEnum.Site:
                        ImageKey = SelectedImageKey = "site";
                        break;

                    case SpObjectTypesEnum.DocumentLibrary:
                        ImageKey = SelectedImageKey = "doclib";
                        break;

                    case SpObjectTypesEnum.CustomList:
                        ImageKey = SelectedImageKey = "customlist";
                        break;

                    case SpObjectTypesEnum.ListItem:
                        ImageKey = SelectedImageKey = "listitem";
                        break;

                    case SpObjectTypesEnum.Error:
                        ImageKey = SelectedImageKey = "error";
                        break;

                    // Any kind without its own case falls back to the "site" icon.
                    default:
                        ImageKey = SelectedImageKey = "site";
                        break;
                }

                m_SpObjectType = value;
            }
            get
            {
                return m_SpObjectType;
            }
        }

        /// <summary>
        /// The initializer does not run the setter, so the image keys stay at their TreeNode
        /// defaults until SpObjectType is assigned.
        /// </summary>
        private SpObjectTypesEnum m_SpObjectType = SpObjectTypesEnum.Farm;
        public string URL = string.Empty;
        public string ParentURL = string.Empty;
        public string IpsaAddress = string.Empty;
        /// <summary>
        /// SpGuid and SpVersion have no initializer, so they start as null rather than empty.
        /// </summary>
        public string SpGuid;
        public string SpGuidRootWeb = string.Empty;
        public string SpVersion;
        public string ListItemId = string.Empty;
        public bool HasAddedLists;
        public bool IsAddedToTree;
        public bool IsDummy;
        public Dictionary<string, TreeNodeSpObject> SubFolders;
        public TreeNodeSpObject ParentFarm;

        // case-insensitive lookup of subfolder names
        public TreeNodeSpObject()
        {
            SubFolders = new Dictionary<string, TreeNodeSpObject>(StringComparer.CurrentCultureIgnoreCase);
        }
    }
}
