using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BBS.TracerX;

using Melretro.PointAdmin.Common.Controls;
using Melretro.SqlAdminToolset.Core;

namespace Melretro.PointAdmin.ScConfiguration
{
    /// <summary>
    /// The saved snapshots, by farm and site collection. Open reads the snapshots checked
    /// (checking a farm or site collection checks all below it) into SnapshotsToAdd; Delete
    /// removes the snapshot selected, or all snapshots of the site collection selected.
    /// </summary>
    public partial class Form_OpenSnapshot : Form
    {
        protected static readonly Logger Log = Logger.GetLogger("Form_OpenSnapshot");

        private readonly Queries m_Queries;

        /// <summary>
        /// Whether the comparison is to be cleared before the snapshots are added.
        /// </summary>
        public bool clearAllExisting;

        /// <summary>
        /// The snapshots read by Open.
        /// </summary>
        public List<Snapshot> SnapshotsToAdd = new List<Snapshot>();

        public Form_OpenSnapshot(Queries queries)
        {
            InitializeComponent();
            m_Queries = queries;

            // Placeholder art in the site browser's order: Queries gives site collection nodes
            // image 4, farm nodes the key "farm" and snapshot nodes the key "site".
            AddPlaceholderImage("farm", Color.SteelBlue);
            AddPlaceholderImage("doclib", Color.DarkOrange);
            AddPlaceholderImage("customlist", Color.Goldenrod);
            AddPlaceholderImage("listitem", Color.Gray);
            AddPlaceholderImage("site", Color.SeaGreen);

            m_Queries.PopulateSnapshotTree(tvw);
            tvw.ExpandAll();
            UpdateDeleteButton();
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            using (Log.InfoCall())
            {
                clearAllExisting = chkClearExisting.Checked;
                foreach (TreeNode tnFarm in tvw.Nodes)
                {
                    foreach (TreeNode tnSite in tnFarm.Nodes)
                    {
                        foreach (TreeNode tnSnapshot in tnSite.Nodes)
                        {
                            if (tnSnapshot.Checked)
                            {
                                m_Queries.GetSnapshots(SnapshotsToAdd, (int)tnSnapshot.Tag);
                            }
                        }
                    }
                }
                Log.InfoFormat("Opened {0} snapshots", SnapshotsToAdd.Count);
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            using (Log.InfoCall())
            {
                TreeNodeSpObject tn = tvw.SelectedNode as TreeNodeSpObject;
                if (tn == null)
                {
                    return;
                }
                if (tn.SpObjectType == SpObjectTypesEnum.Snapshot)
                {
                    if (Messaging.ShowConfirmation(string.Format("Delete the snapshot of {0} taken {1}?", tn.Parent.Text, tn.Text)) == DialogResult.Yes)
                    {
                        m_Queries.DeleteSnapshot((int)tn.Tag);
                        m_Queries.PopulateSnapshotTree(tvw);
                    }
                }
                else if (tn.SpObjectType == SpObjectTypesEnum.SiteCollection)
                {
                    if (Messaging.ShowConfirmation(string.Format("Delete all snapshots of {0}?", tn.Text)) == DialogResult.Yes)
                    {
                        m_Queries.DeleteSnapshotsForSiteCollection((int)tn.Tag);
                        m_Queries.PopulateSnapshotTree(tvw);
                    }
                }
                tvw.ExpandAll();
                UpdateDeleteButton();
            }
        }

        private void tvw_AfterSelect(object sender, TreeViewEventArgs e)
        {
            UpdateDeleteButton();
        }

        private void tvw_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // A farm or site collection passes its check on; the checks it sets come back here
            // with Unknown and pass it on further down.
            foreach (TreeNode tn in e.Node.Nodes)
            {
                tn.Checked = e.Node.Checked;
            }
        }

        /// <summary>
        /// Delete applies to a snapshot or a site collection.
        /// </summary>
        private void UpdateDeleteButton()
        {
            TreeNodeSpObject tn = tvw.SelectedNode as TreeNodeSpObject;
            btnDelete.Enabled = (tn != null) && (tn.SpObjectType == SpObjectTypesEnum.Snapshot || tn.SpObjectType == SpObjectTypesEnum.SiteCollection);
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
    }
}
