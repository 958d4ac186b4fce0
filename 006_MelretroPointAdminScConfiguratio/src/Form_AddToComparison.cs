using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BBS.TracerX;

using Melretro.PointAdmin.Common.Controls;

namespace Melretro.PointAdmin.ScConfiguration
{
    /// <summary>
    /// Lets the user check the site collections to add to the comparison, in a copy of the site
    /// browser's farms and site collections. Checking a farm checks all its site collections.
    /// </summary>
    public partial class Form_AddToComparison : Form
    {
        protected static readonly Logger Log = Logger.GetLogger("Form_AddToComparison");

        public Form_AddToComparison()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Copies the farm and site collection nodes of the browser; each copy of a site collection
        /// holds the browser's node in its Tag. Site collections whose live configuration the
        /// comparison shows already are greyed.
        /// </summary>
        public void DuplicateTree(SiteBrowserUserControl siteBrowser, CompareControl compareControl)
        {
            using (Log.InfoCall())
            {
                tvw.BeginUpdate();
                foreach (TreeNodeSpObject tnFarm in siteBrowser.Nodes)
                {
                    TreeNode tnFarmCopy = tvw.Nodes.Add(tnFarm.Text);
                    tnFarmCopy.ImageKey = tnFarmCopy.SelectedImageKey = tnFarm.ImageKey;
                    foreach (TreeNodeSpObject tnSite in tnFarm.Nodes)
                    {
                        if (tnSite.SpObjectType == SpObjectTypesEnum.SiteCollection)
                        {
                            TreeNode tnSiteCopy = tnFarmCopy.Nodes.Add(tnSite.Text);
                            tnSiteCopy.ImageKey = tnSiteCopy.SelectedImageKey = tnSite.ImageKey;
                            tnSiteCopy.ToolTipText = tnSite.URL;
                            tnSiteCopy.Tag = tnSite;
                            int nIndex;
                            if (compareControl.AllSnapshots.ContainsLiveSnapshot(tnSite.SpGuid, out nIndex))
                            {
                                tnSiteCopy.ForeColor = SystemColors.GrayText;
                            }
                        }
                    }
                    tnFarmCopy.Expand();
                }
                tvw.EndUpdate();
            }
        }

        /// <summary>
        /// The browser's nodes of the site collections checked; empty when none is (also after Cancel).
        /// </summary>
        public List<TreeNodeSpObject> GetSelectedSiteCollections()
        {
            List<TreeNodeSpObject> nodes = new List<TreeNodeSpObject>();
            foreach (TreeNode tnFarm in tvw.Nodes)
            {
                foreach (TreeNode tnSite in tnFarm.Nodes)
                {
                    if (tnSite.Checked)
                    {
                        nodes.Add((TreeNodeSpObject)tnSite.Tag);
                    }
                }
            }
            return nodes;
        }

        private void tvw_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // A farm passes its check on; the checks it sets come back here with Unknown.
            if (e.Action != TreeViewAction.Unknown)
            {
                foreach (TreeNode tn in e.Node.Nodes)
                {
                    tn.Checked = e.Node.Checked;
                }
            }
        }
    }
}
