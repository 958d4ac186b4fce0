using System.Windows.Forms;

namespace Melretro.PointAdmin.QuickLink
{
    /// <summary>
    /// A node of the Configure Sites tree: a folder, or a site with its URL (shown as its tooltip).
    /// Folders show the "folder" image of the tree's image list, sites the "site" image.
    /// </summary>
    public class SiteNode : TreeNode
    {
        private readonly bool m_bIsFolder;
        private string m_sURL = string.Empty;

        public SiteNode(bool bIsFolder)
        {
            m_bIsFolder = bIsFolder;
            ImageKey = SelectedImageKey = bIsFolder ? "folder" : "site";
        }

        public bool IsFolder
        {
            get { return m_bIsFolder; }
        }

        public string URL
        {
            get { return m_sURL; }
            set { m_sURL = ToolTipText = value ?? string.Empty; }
        }

        /// <summary>
        /// Whether the node is one of the tree's top-level folders; false for null.
        /// </summary>
        public static bool IsRootNode(SiteNode sn)
        {
            return sn != null && sn.Parent == null;
        }

        /// <summary>
        /// Whether snDestination is snDragged or lies below it, where a drop would move a node into
        /// itself; false when either is null.
        /// </summary>
        public static bool IsChildNode(SiteNode snDragged, SiteNode snDestination)
        {
            for (TreeNode tn = snDestination; tn != null && snDragged != null; tn = tn.Parent)
            {
                if (tn == snDragged)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
