using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BBS.TracerX;
using Melretro.SharePoint.Shared;

namespace Melretro.PointAdmin.Common.Controls
{
    /// <summary>
    /// Tree of the farms of the settings' farm list (see <see cref="IpsaRelated.GetIpsaAddresses"/>),
    /// read from each farm's IPSA: farm, site collections, webs, lists. Site collections are always
    /// shown; webs when AllowedSpObjectTypes has Site, lists when it has their kind
    /// (DocumentLibrary or CustomList). What lies below a site collection or web is read when the
    /// node is first expanded; until then it holds one dummy node.
    /// Every node is a <see cref="TreeNodeSpObject"/> that knows its farm's IPSA address, version
    /// and node (ParentFarm). A site collection node also stands for its root web: the root web's
    /// subwebs and lists hang directly below it.
    /// </summary>
    public partial class SiteBrowserUserControl : UserControl
    {
        protected static readonly Logger Log = Logger.GetLogger("SiteBrowserUserControl");

        public SiteBrowserUserControl()
        {
            InitializeComponent();

            // Placeholder art: a flat square per kind of node, with a margin that keeps the squares
            // of neighbouring nodes apart. "site" is image 4: Site Collection Configuration gives
            // the site collections of its snapshot tree ImageIndex 4.
            AddPlaceholderImage("farm", Color.SteelBlue);
            AddPlaceholderImage("doclib", Color.DarkOrange);
            AddPlaceholderImage("customlist", Color.Goldenrod);
            AddPlaceholderImage("listitem", Color.Gray);
            AddPlaceholderImage("site", Color.SeaGreen);
            AddPlaceholderImage("error", Color.Red);
        }

        #region Events

        /// <summary>
        /// Raised after LoadTreeviewFromSettings built the tree anew.
        /// </summary>
        public event EventHandler TreeReloaded;

        public event TreeViewEventHandler TreeviewAfterChecked;

        public event TreeViewEventHandler TreeviewAfterSelected;

        #endregion

        #region Properties

        /// <summary>
        /// The kinds of node shown below the site collections (flags).
        /// </summary>
        public SpObjectTypesEnum AllowedSpObjectTypes { get; set; }

        /// <summary>
        /// Set by the tools around a reload after the farm list changed. The browser keeps no
        /// cache: every load asks the farms again.
        /// </summary>
        public bool ClearSiteCollCache { get; set; }

        /// <summary>
        /// The farm nodes.
        /// </summary>
        public TreeNodeCollection Nodes
        {
            get { return tvwObjects.Nodes; }
        }

        public TreeNodeSpObject SelectedNode
        {
            get { return tvwObjects.SelectedNode as TreeNodeSpObject; }
        }

        /// <summary>
        /// The kind of the selected node; 0 when none is selected.
        /// </summary>
        public SpObjectTypesEnum SelectedObjectType
        {
            get { return (SelectedNode == null) ? 0 : SelectedNode.SpObjectType; }
        }

        /// <summary>
        /// The selected node's URL; "" for none, a farm or an error.
        /// </summary>
        public string SelectedUrl
        {
            get { return (SelectedNode == null) ? string.Empty : SelectedNode.URL; }
        }

        public string SelectedTitle
        {
            get { return (SelectedNode == null) ? string.Empty : SelectedNode.Text; }
        }

        /// <summary>
        /// The SharePoint build of the selected node's farm, e.g. "12.0.0.6421"; "" when unknown.
        /// </summary>
        public string SelectedSpVersion
        {
            get { return (SelectedNode == null) ? string.Empty : SelectedNode.SpVersion ?? string.Empty; }
        }

        /// <summary>
        /// The tree's context menu: the tools set it on the control.
        /// </summary>
        public override ContextMenuStrip ContextMenuStrip
        {
            get { return tvwObjects.ContextMenuStrip; }
            set { tvwObjects.ContextMenuStrip = value; }
        }

        #endregion

        #region Loading

        /// <summary>
        /// Builds the tree anew from the farm list: a node per farm, expanded, with its site
        /// collections. A farm that cannot be read gets an error node that tells why. Raises
        /// TreeReloaded.
        /// </summary>
        public void LoadTreeviewFromSettings()
        {
            using (Log.InfoCall())
            {
                Cursor = Cursors.WaitCursor;
                tvwObjects.BeginUpdate();
                tvwObjects.Nodes.Clear();
                foreach (string sIpsa in IpsaRelated.GetIpsaAddresses())
                {
                    TreeNodeSpObject tnFarm = new TreeNodeSpObject();
                    tnFarm.SpObjectType = SpObjectTypesEnum.Farm;
                    tnFarm.Text = tnFarm.ToolTipText = tnFarm.IpsaAddress = sIpsa;
                    tvwObjects.Nodes.Add(tnFarm);
                    LoadNodes(tnFarm, AddSiteCollections);
                    tnFarm.Expand();
                }
                tvwObjects.EndUpdate();
                Cursor = Cursors.Default;

                if (TreeReloaded != null)
                {
                    TreeReloaded(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Loads everything below the node, at any depth, and expands it.
        /// </summary>
        public void ExpandAllSubNodes(TreeNodeSpObject tn)
        {
            if (tn != null)
            {
                LoadChildren(tn);
                tn.Expand();
                foreach (TreeNodeSpObject tnChild in tn.Nodes)
                {
                    ExpandAllSubNodes(tnChild);
                }
            }
        }

        /// <summary>
        /// Selects the node of that URL (case ignored), loading the site collections and webs on
        /// its way; nothing happens when there is none.
        /// </summary>
        public void AttemptSetFocus(string sUrl)
        {
            TreeNodeSpObject tn = FindNode(tvwObjects.Nodes, sUrl);
            if (tn != null)
            {
                tvwObjects.SelectedNode = tn;
            }
        }

        private TreeNodeSpObject FindNode(TreeNodeCollection nodes, string sUrl)
        {
            foreach (TreeNodeSpObject tn in nodes)
            {
                if (tn.URL.Length > 0 && string.Equals(tn.URL, sUrl, StringComparison.OrdinalIgnoreCase))
                {
                    return tn;
                }
                if (tn.SpObjectType == SpObjectTypesEnum.Farm || (tn.URL.Length > 0 && sUrl.StartsWith(tn.URL + "/", StringComparison.OrdinalIgnoreCase)))
                {
                    LoadChildren(tn);
                    TreeNodeSpObject tnFound = FindNode(tn.Nodes, sUrl);
                    if (tnFound != null)
                    {
                        return tnFound;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces the dummy node of a site collection or web by what lies below it.
        /// </summary>
        private void LoadChildren(TreeNodeSpObject tn)
        {
            TreeNodeSpObject tnDummy = (tn.Nodes.Count > 0) ? tn.Nodes[0] as TreeNodeSpObject : null;
            if (tnDummy != null && tnDummy.IsDummy)
            {
                tnDummy.Remove();
                if (tn.SpObjectType == SpObjectTypesEnum.SiteCollection && (AllowedSpObjectTypes & SpObjectTypesEnum.Site) != 0)
                {
                    LoadNodes(tn, AddWebs);
                }
                if (ListsAllowed)
                {
                    LoadNodes(tn, AddLists);
                }
            }
        }

        /// <summary>
        /// Runs one of the Add methods below for the node; a failure becomes an error node under it.
        /// </summary>
        private void LoadNodes(TreeNodeSpObject tn, Func<TreeNodeSpObject, SharePointService, string> addNodes)
        {
            string sError;
            try
            {
                sError = addNodes(tn, new IpsaWs().GetIpsaWs(tn.IpsaAddress, null));
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Exception occurred loading {0}: {1}", tn.Text, ex);
                sError = ex.Message;
            }
            if (!string.IsNullOrEmpty(sError))
            {
                NewNode(tn, SpObjectTypesEnum.Error, sError, string.Empty, null);
            }
        }

        /// <returns>an error message, or null</returns>
        private string AddSiteCollections(TreeNodeSpObject tnFarm, SharePointService ws)
        {
            SharePointFarm farm;
            if (!IpsaRelated.DeserializeObject<SharePointFarm>(ws.CheckConnection(), out farm) || !farm.Success)
            {
                return "The farm's management service did not answer its connection test. " + ((farm == null) ? string.Empty : farm.ErrorMessage);
            }
            if (!string.IsNullOrEmpty(farm.FarmTitle))
            {
                tnFarm.Text = farm.FarmTitle;
            }
            tnFarm.SpGuid = farm.FarmGuid;
            tnFarm.SpVersion = farm.FarmVersion;

            SharePointSiteCollection sites;
            if (!IpsaRelated.DeserializeObject<SharePointSiteCollection>(ws.EnumerateSiteCollection(true), out sites) || !sites.Success)
            {
                return "The site collections could not be read. " + ((sites == null) ? string.Empty : sites.ErrorMessage);
            }
            foreach (SharePointSite site in sites.SharePointSites)
            {
                TreeNodeSpObject tn = NewNode(tnFarm, SpObjectTypesEnum.SiteCollection, site.Title, site.Url, site.SpGuid);
                tn.SpGuidRootWeb = site.SpGuidRootWeb;
                if ((AllowedSpObjectTypes & SpObjectTypesEnum.Site) != 0 || ListsAllowed)
                {
                    NewNode(tn, SpObjectTypesEnum.Farm, string.Empty, string.Empty, null).IsDummy = true;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds the subwebs of a site collection, each below its parent web.
        /// </summary>
        private string AddWebs(TreeNodeSpObject tnSiteColl, SharePointService ws)
        {
            SharePointWebSiteCollection webs;
            if (!IpsaRelated.DeserializeObject<SharePointWebSiteCollection>(ws.EnumerateWebSites(tnSiteColl.URL), out webs) || webs.ErrorMessage.Length > 0)
            {
                return "The webs could not be read. " + ((webs == null) ? string.Empty : webs.ErrorMessage);
            }
            // Sorted by URL, each web comes after its parent.
            webs.SharePointWebSites.Sort((a, b) => string.CompareOrdinal(a.Url, b.Url));
            Dictionary<string, TreeNodeSpObject> webNodes = new Dictionary<string, TreeNodeSpObject>(StringComparer.OrdinalIgnoreCase);
            webNodes[tnSiteColl.URL] = tnSiteColl;
            foreach (SharePointWebSite web in webs.SharePointWebSites)
            {
                TreeNodeSpObject tnParent;
                if (!string.IsNullOrEmpty(web.ParentUrl) && webNodes.TryGetValue(web.ParentUrl, out tnParent))
                {
                    TreeNodeSpObject tn = NewNode(tnParent, SpObjectTypesEnum.Site, web.Title, web.Url, web.Id);
                    if (ListsAllowed)
                    {
                        NewNode(tn, SpObjectTypesEnum.Farm, string.Empty, string.Empty, null).IsDummy = true;
                    }
                    webNodes[web.Url] = tn;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds the lists of a web (or of a site collection's root web) of the allowed kinds.
        /// </summary>
        private string AddLists(TreeNodeSpObject tnWeb, SharePointService ws)
        {
            SharePointListCollection lists;
            if (!IpsaRelated.DeserializeObject<SharePointListCollection>(ws.EnumerateLists(tnWeb.URL), out lists) || !lists.Success)
            {
                return "The lists could not be read. " + ((lists == null) ? string.Empty : lists.ErrorMessage);
            }
            foreach (SharePointList list in lists.SharePointLists)
            {
                SpObjectTypesEnum type = (list.SpBaseType == SpListBaseType.DocumentLibrary) ? SpObjectTypesEnum.DocumentLibrary : SpObjectTypesEnum.CustomList;
                if ((AllowedSpObjectTypes & type) != 0)
                {
                    NewNode(tnWeb, type, list.Title, list.ListUrl, list.ID);
                }
            }
            tnWeb.HasAddedLists = true;
            return null;
        }

        private bool ListsAllowed
        {
            get { return (AllowedSpObjectTypes & (SpObjectTypesEnum.DocumentLibrary | SpObjectTypesEnum.CustomList)) != 0; }
        }

        /// <summary>
        /// Adds a node below tnParent that takes over its farm's IPSA address, version and node.
        /// </summary>
        private static TreeNodeSpObject NewNode(TreeNodeSpObject tnParent, SpObjectTypesEnum type, string sText, string sUrl, string sGuid)
        {
            TreeNodeSpObject tn = new TreeNodeSpObject();
            tn.SpObjectType = type;
            tn.Text = sText;
            tn.URL = tn.ToolTipText = sUrl;
            tn.SpGuid = sGuid;
            tn.ParentURL = tnParent.URL;
            tn.IpsaAddress = tnParent.IpsaAddress;
            tn.SpVersion = tnParent.SpVersion;
            tn.ParentFarm = tnParent.ParentFarm ?? tnParent;
            tnParent.Nodes.Add(tn);
            return tn;
        }

        private void AddPlaceholderImage(string sKey, Color color)
        {
            Bitmap bmp = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bmp))
            using (Brush brush = new SolidBrush(color))
            {
                g.FillRectangle(brush, 2, 2, 12, 12);
            }
            imgList.Images.Add(sKey, bmp);
        }

        #endregion

        #region Tree events

        private void tvwObjects_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            LoadChildren((TreeNodeSpObject)e.Node);
            Cursor = Cursors.Default;
        }

        private void tvwObjects_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (TreeviewAfterSelected != null)
            {
                TreeviewAfterSelected(this, e);
            }
        }

        private void tvwObjects_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (TreeviewAfterChecked != null)
            {
                TreeviewAfterChecked(this, e);
            }
        }

        /// <summary>
        /// A right click selects the node first, so a context menu acts on the node clicked. It is
        /// done on the press: Mono opens the menu before it reports the node click.
        /// </summary>
        private void tvwObjects_MouseDown(object sender, MouseEventArgs e)
        {
            TreeNode tn = tvwObjects.GetNodeAt(e.Location);
            if (e.Button == MouseButtons.Right && tn != null)
            {
                tvwObjects.SelectedNode = tn;
            }
        }

        #endregion
    }
}
