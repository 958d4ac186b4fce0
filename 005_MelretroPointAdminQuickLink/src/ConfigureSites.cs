/*
 * Lets the user arrange saved site links into a folder tree and saves that tree back to the
 * application's XML settings. On load, four fixed top-level folders are created. Then each
 * numbered Site entry, made of a URL and a backslash-separated path, is read back; missing folders
 * along the path are rebuilt, and a leaf is placed under the last one. Buttons, F2, label editing
 * and drag-and-drop change the tree, with button states recomputed on each selection. OK flattens
 * the tree into numbered entries again, writes Site.Count and saves the file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Melretro.PointAdmin.Common;
using Melretro.PointAdmin.Common.BaseForms;
using DevComponents.DotNetBar;
using Melretro.PointAdmin.Common.Controls;

namespace Melretro.PointAdmin.QuickLink
{
    public class ConfigureSites : Form
    {
        #region Data
        #endregion

        #region Constructors
        /// <summary>
        /// Add site stays disabled until a selection exists; Load selects the first node, and the
        /// AfterSelect it raises runs SetButtons for the first time.
        /// </summary>
        public ConfigureSites()
        {
            InitializeComponent();
            btnAddSite.Enabled = false;
        }
        #endregion

        #region Private methods
        private void btnAddSite_Click(object sender, EventArgs e)
        {
            AddSiteDialog();
        }
        /// <summary>
        /// Needs a selected SiteNode, which SetButtons only allows when it is a folder. The browser
        /// is limited to SpWeb objects. On OK, a non-folder node is created from the chosen URL and
        /// title and appended under the selection.
        /// </summary>
        private void AddSiteDialog()
        {
            SiteNode sn = tvw.SelectedNode as SiteNode;
            if (sn != null)
            {
                SpObjectBrowser browser = new SpObjectBrowser(SpObjectTypesEnum.SpWeb, this);
                DialogResult result = browser.ShowDialog(this);
                if (result == DialogResult.OK)
                {
                    SiteNode snNew = new SiteNode(false);
                    snNew.URL = browser.SelectedUrl;
                    snNew.Text = browser.SelectedTitle;
                    this.AddNode(sn, snNew);
                }
            }
        }

        private void ConfigureSites_Load(object sender, EventArgs e)
        {
            // Cloned so this dialog owns its own Icon instance instead of sharing the main form's.
            Icon = (Icon)Program.TheForm.Icon.Clone();
            LoadTreeView();
            tvw.Focus();
            // Relies on AddRootNodes having created at least one node, so index 0 is the "Sites"
            // folder.
            tvw.SelectedNode = tvw.Nodes[0];
        }
        /// <summary>
        /// Settings keys run from 1 to Site.Count, the same numbering SaveTreeNodesRecursive
        /// writes. Reading stops at the first entry whose URL is empty, even if Count is larger.
        /// </summary>
        private void LoadTreeView()
        {
            AddRootNodes();

            XmlSettings localSettings = BaseMainForm.AppSettings;
            int count = Convert.ToInt32(localSettings.GetSetting("Site.Count","0"));
            for (int i = 1; i <= count; i++)
            {
                string sKey = XmlSettings.MakeKey("Site", i, "URL");
                string site = localSettings.GetSetting(sKey,string.Empty);
                if (site.Length == 0)
                    break;
                sKey = XmlSettings.MakeKey("Site", i, "Path");
                string path = localSettings.GetSetting(sKey,string.Empty);
                SiteNode snParent = GetParentFolderFromPath(path);
                SiteNode sn = new SiteNode(false);
                // The stored path is the node's TreeView FullPath, so its last segment is the
                // site's display text. For "Sites\Work\Intranet" the leaf text is "Intranet".
                string[] parts = Regex.Split(path,@"\\");
                sn.Text = parts[parts.Length-1];
                sn.URL = site;
                AddNode(snParent, sn);
            }

            foreach (TreeNode sn in this.tvw.Nodes)
                sn.Expand();
        }
        /// <summary>
        /// Each new node is a folder (constructor flag true), added at top level. Their order fixes
        /// which one Load selects first.
        /// </summary>
        private void AddRootNodes()
        {
            SiteNode snSites = new SiteNode(true);
            snSites.Text = "Sites";
            AddNode(null, snSites);
            SiteNode snSitesCollections = new SiteNode(true);
            snSitesCollections.Text = "Site Collections";
            AddNode(null, snSitesCollections);
            SiteNode snCentralAdmin = new SiteNode(true);
            snCentralAdmin.Text = "Central Admin";
            AddNode(null, snCentralAdmin);
            SiteNode snSspAdmin = new SiteNode(true);
            snSspAdmin.Text = "SSP Admin";
            AddNode(null, snSspAdmin);
        }
        /// <summary>
        /// A null parent adds the node at top level. Otherwise the parent is expanded so the new
        /// child is visible.
        /// </summary>
        private void AddNode(SiteNode ParentNode, SiteNode NewNode)
        {
            if (ParentNode == null)
            {
                tvw.Nodes.Add(NewNode);
            }
            else
            {
                ParentNode.Nodes.Add(NewNode);
                ParentNode.Expand();
            }
        }

        /// <summary>
        /// Only folders may take children. The same test decides drop targets and whether Add site
        /// or Add folder is enabled.
        /// </summary>
        private bool IsAcceptableDrop(SiteNode sn)
        {
            bool bAcceptable = false;
            if (sn.IsFolder)
                bAcceptable = true;
            return bAcceptable;
        }

        /// <summary>
        /// Walks every path segment except the last, reusing existing folders and creating missing
        /// ones, then returns the deepest. A one-segment path returns null, so the caller adds the
        /// site at top level. Example: "Sites\Work\Intranet" finds "Sites", does not find
        /// "Sites\Work", creates folder "Work" under "Sites" and returns it.
        /// </summary>
        private SiteNode GetParentFolderFromPath(string sPath)
        {
            TreeNodeCollection nc = tvw.Nodes;
            string [] parts = Regex.Split(sPath, @"\\");
            if (parts.Length == 1)
                return null;
            string sName = string.Empty;
            TreeNode tnFound = null;
            for (int i = 0; i < parts.Length-1; i++)
            {
                string sPart = parts[i];
                if (sName.Length > 0)
                    sName = sName+"\\";
                sName += sPart;
                // Matching is against full paths from the root, so a folder named "Work" under two
                // different parents is not confused.
                if (TreeviewFindNode(sName,out tnFound))
                {
                    nc = tnFound.Nodes;
                    continue;
                }
                SiteNode sn = new SiteNode(true);
                sn.Text = sPart;
                nc.Add(sn);
                nc = sn.Nodes;
                tnFound = sn;
            }
            return tnFound as SiteNode;
        }
        /// <summary>
        /// Searches every top-level node depth-first and stops at the first node whose FullPath
        /// equals sPath. If names repeat, the earliest in tree order wins.
        /// </summary>
        private bool TreeviewFindNode(string sPath, out TreeNode tnFound)
        {
            tnFound = null;
            foreach (TreeNode tn in this.tvw.Nodes)
            {
                if (TreeViewRecurseNodes(tn, sPath, out tnFound))
                    break;
            }
            return (tnFound != null);
        }
        /// <summary>
        /// Each call resets tnOut, so after the loop it holds only the match from the child that
        /// succeeded. A subtree without a match leaves it null.
        /// </summary>
        private bool TreeViewRecurseNodes(TreeNode tn, string sPath, out TreeNode tnOut)
        {
            tnOut = null;
            if (tn.FullPath == sPath)
            {
                tnOut = tn;
                return true;
            }
            foreach (TreeNode n in tn.Nodes)
            {
                if (TreeViewRecurseNodes(n, sPath, out tnOut))
                    break;
            }
            return (tnOut != null);
        }
        #endregion

        #region Handlers
        private void tvw_AfterSelect(object sender, TreeViewEventArgs e)
        {
            SetButtons();
        }
        /// <summary>
        /// Add site and Add folder follow IsAcceptableDrop. Delete and Rename are enabled for any
        /// site, and for folders whose FullPath has more than one segment. For example, "Sites"
        /// alone stays locked, while "Sites\Work" does not.
        /// </summary>
        private void SetButtons()
        {
            SiteNode sn = tvw.SelectedNode as SiteNode;
            if (sn != null)
            {
                btnAddSite.Enabled = IsAcceptableDrop(sn);
                btnAddFolder.Enabled = IsAcceptableDrop(sn);
                bool bEnable = false;
                if (sn.IsFolder == false)
                {
                    bEnable = true;
                } 
                else
                {
                    string[] parts = Regex.Split(sn.FullPath, @"\\");
                    if (parts.Length > 1)
                        bEnable = true;
                }
                btnDelete.Enabled = btnRename.Enabled = bEnable;
            }
        }

        /// <summary>
        /// The counter starts at 0 and SaveTreeNodesRecursive increments it before writing, so
        /// entries are numbered from 1 and its final value is the number of sites written.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            XmlSettings localSettings = BaseMainForm.AppSettings;
            int index = 0;
            foreach (TreeNode tn in tvw.Nodes)
            {
                SaveTreeNodesRecursive(tn as SiteNode, ref index);
            }
            localSettings.SetValue("Site.Count", index.ToString());
            localSettings.SaveSettingsFile();
            this.Close();
        }
        /// <summary>
        /// Only non-folder nodes are written, each as a URL plus its FullPath. Folders are not
        /// stored themselves; LoadTreeView rebuilds them from site paths, so a folder with no site
        /// beneath it does not come back.
        /// </summary>
        private void SaveTreeNodesRecursive(SiteNode sn, ref int nIndex)
        {
            if (sn.IsFolder == false)
            {
                nIndex++;
                XmlSettings localSettings = BaseMainForm.AppSettings;
                string sKey = XmlSettings.MakeKey("Site", nIndex, "URL");
                localSettings.SetValue(sKey,sn.URL);
                sKey = XmlSettings.MakeKey("Site", nIndex, "Path");
                localSettings.SetValue(sKey,sn.FullPath);
            }
            else
            {
                foreach (SiteNode sn2 in sn.Nodes)
                {
                    SaveTreeNodesRecursive(sn2, ref nIndex);
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// BeginEdit needs the TreeView's LabelEdit turned on, so it is set before starting the
        /// edit that lets the user name the new folder at once.
        /// </summary>
        private void btnAddFolder_Click(object sender, EventArgs e)
        {
            try
            {
                SiteNode sn = tvw.SelectedNode as SiteNode;
                if (sn == null || sn.IsFolder == false)
                    return;
                SiteNode sn2 = new SiteNode(true);
                sn2.Text = "New Folder";
                AddNode(sn, sn2);
                tvw.LabelEdit = true;
                sn2.BeginEdit();
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Exception occurred: {0}", ex));
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            SiteNode sn = tvw.SelectedNode as SiteNode;
            if (sn == null)
                return;
            // Remove takes the node's whole subtree with it, hence the wording. Top-level folders
            // cannot reach here because SetButtons disables Delete for them.
            DialogResult dr = MessageBox.Show("Are you sure you want to delete this item and all subitems?", 
                "Confirmation", 
                MessageBoxButtons.YesNo, 
                MessageBoxIcon.Question);
            if (dr == DialogResult.Yes)
                sn.Remove();
        }
        private void btnRename_Click(object sender, EventArgs e)
        {
            SiteNode sn = tvw.SelectedNode as SiteNode;
            if (sn == null)
                return;
            sn.BeginEdit();
        }

        private void tvw_KeyUp(object sender, KeyEventArgs e)
        {
            // Follows the Rename button's enabled state, so F2 obeys the same rules as SetButtons.
            if (e.KeyCode == Keys.F2 && btnRename.Enabled)
            {
                SiteNode sn = tvw.SelectedNode as SiteNode;
                if (sn == null)
                    return;
                sn.BeginEdit();
            }
        }

        private void tvw_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Edits start cancelled and are allowed only for sites, or for folders that
            // SiteNode.IsRootNode does not report as roots.
            bool bCancel = true;
            string name = e.Node.Name;
            SiteNode sn = e.Node as SiteNode;
            if (name != null)
            {
                if (sn.IsFolder == false)
                {
                    bCancel = false;
                }
                else
                {
                    if (SiteNode.IsRootNode(sn) == false)
                        bCancel = false;
                }
            }
            e.CancelEdit = bCancel;
        }

        private void tvw_DragDrop(object sender, DragEventArgs e)
        {
            // ItemDrag passes the dragged node itself. WinForms exposes such data under its type's
            // full name, which is the format tested here.
            if (e.Data.GetDataPresent("Melretro.PointAdmin.QuickLink.SiteNode", false))
            {
                // Drag coordinates are in screen space and must be converted before GetNodeAt can
                // hit-test the tree.
                Point pt = ((TreeView)sender).PointToClient(new Point(e.X, e.Y));
                SiteNode snDestination = ((TreeView)sender).GetNodeAt(pt) as SiteNode;
                SiteNode snDragged = e.Data.GetData("Melretro.PointAdmin.QuickLink.SiteNode") as SiteNode;

                // Dropping a node into its own descendant is refused, as judged by
                // SiteNode.IsChildNode.
                if (SiteNode.IsChildNode(snDragged, snDestination))
                    return;

                if (SiteNode.IsRootNode(snDragged) == false)
                {
                    if (snDestination != snDragged)
                    {
                        if ((snDestination != null) &&
                            IsAcceptableDrop(snDestination))
                        {
                            if (snDragged != null)
                            {
                                // The node is removed before it is added, because a TreeNode
                                // cannot belong to two node collections at once.
                                snDragged.Remove();
                                snDestination.Nodes.Add(snDragged);
                                snDestination.Expand();
                            }
                        }
                    }
                }
            }
        }

        private void tvw_ItemDrag(object sender, ItemDragEventArgs e)
        {
            DoDragDrop(e.Item, DragDropEffects.Move);
        }
 
        /// <summary>
        /// Allows Move at once; DragOver then narrows it for each position under the cursor.
        /// </summary>
        private void tvw_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }

        /// <summary>
        /// Shows None over roots, the dragged node's descendants, non-folder nodes and empty space,
        /// in line with the checks DragDrop makes before moving.
        /// </summary>
        private void tvw_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent("Melretro.PointAdmin.QuickLink.SiteNode", false))
            {
                Point pt = ((TreeView)sender).PointToClient(new Point(e.X, e.Y));
                SiteNode snDestination = ((TreeView)sender).GetNodeAt(pt) as SiteNode;
                SiteNode snDragged = e.Data.GetData("Melretro.PointAdmin.QuickLink.SiteNode") as SiteNode;
                if (SiteNode.IsRootNode(snDragged))
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }
                if (SiteNode.IsChildNode(snDragged, snDestination))
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }
                e.Effect = (snDestination != null && IsAcceptableDrop(snDestination)) ? DragDropEffects.Move : DragDropEffects.None;
            }
        }
        private void tvw_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // AddSite.IsValidText decides whether the new label is kept; if it rejects the text,
            // the node keeps its old label.
            if (!AddSite.IsValidText(e.Label))
                e.CancelEdit = true;
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigureSites));
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnCancel = new DevComponents.DotNetBar.ButtonX();
            this.btnOK = new DevComponents.DotNetBar.ButtonX();
            this.tvw = new System.Windows.Forms.TreeView();
            this.imgList = new System.Windows.Forms.ImageList(this.components);
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnRename = new DevComponents.DotNetBar.ButtonX();
            this.btnAddFolder = new DevComponents.DotNetBar.ButtonX();
            this.btnDelete = new DevComponents.DotNetBar.ButtonX();
            this.btnAddSite = new DevComponents.DotNetBar.ButtonX();
            this.panel3 = new System.Windows.Forms.Panel();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 447);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(492, 47);
            this.panel1.TabIndex = 0;
            this.btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.btnCancel.Location = new System.Drawing.Point(130, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(102, 29);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.btnOK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnOK.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.btnOK.Location = new System.Drawing.Point(6, 6);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(102, 29);
            this.btnOK.TabIndex = 9;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // tvw
            // 
            this.tvw.AllowDrop = true;
            this.tvw.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvw.ImageIndex = 0;
            this.tvw.ImageList = this.imgList;
            this.tvw.LabelEdit = true;
            this.tvw.Location = new System.Drawing.Point(0, 138);
            this.tvw.Name = "tvw";
            this.tvw.SelectedImageIndex = 0;
            this.tvw.ShowNodeToolTips = true;
            this.tvw.Size = new System.Drawing.Size(492, 263);
            this.tvw.TabIndex = 1;
            this.tvw.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.tvw_AfterLabelEdit);
            this.tvw.DragDrop += new System.Windows.Forms.DragEventHandler(this.tvw_DragDrop);
            this.tvw.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvw_AfterSelect);
            this.tvw.DragEnter += new System.Windows.Forms.DragEventHandler(this.tvw_DragEnter);
            this.tvw.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tvw_KeyUp);
            this.tvw.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.tvw_BeforeLabelEdit);
            this.tvw.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.tvw_ItemDrag);
            this.tvw.DragOver += new System.Windows.Forms.DragEventHandler(this.tvw_DragOver);
            this.imgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgList.ImageStream")));
            this.imgList.TransparentColor = System.Drawing.Color.Transparent;
            this.imgList.Images.SetKeyName(0, "site");
            this.imgList.Images.SetKeyName(1, "folder");
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnRename);
            this.panel2.Controls.Add(this.btnAddFolder);
            this.panel2.Controls.Add(this.btnDelete);
            this.panel2.Controls.Add(this.btnAddSite);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 401);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(492, 46);
            this.panel2.TabIndex = 17;
            // 
            // btnRename
            // 
            this.btnRename.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnRename.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.btnRename.Location = new System.Drawing.Point(248, 3);
            this.btnRename.Name = "btnRename";
            this.btnRename.Size = new System.Drawing.Size(72, 27);
            this.btnRename.TabIndex = 20;
            this.btnRename.Text = "&Rename";
            this.btnRename.Click += new EventHandler(this.btnRename_Click);
            this.btnAddFolder.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnAddFolder.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.btnAddFolder.Location = new System.Drawing.Point(86, 3);
            this.btnAddFolder.Name = "btnAddFolder";
            this.btnAddFolder.Size = new System.Drawing.Size(78, 27);
            this.btnAddFolder.TabIndex = 19;
            this.btnAddFolder.Text = "Add folder...";
            this.btnAddFolder.Click += new EventHandler(this.btnAddFolder_Click);
            this.btnDelete.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnDelete.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.btnDelete.Location = new System.Drawing.Point(170, 3);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(72, 27);
            this.btnDelete.TabIndex = 18;
            this.btnDelete.Text = "&Delete...";
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            this.btnAddSite.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnAddSite.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.btnAddSite.Location = new System.Drawing.Point(8, 3);
            this.btnAddSite.Name = "btnAddSite";
            this.btnAddSite.Size = new System.Drawing.Size(72, 27);
            this.btnAddSite.TabIndex = 17;
            this.btnAddSite.Text = "Add site...";
            this.btnAddSite.Click += new EventHandler(this.btnAddSite_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.labelX1);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(492, 138);
            this.panel3.TabIndex = 18;
            // 
            // labelX1
            // 
            this.labelX1.Location = new System.Drawing.Point(6, 3);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(482, 135);
            this.labelX1.TabIndex = 4;
            this.labelX1.Text = resources.GetString("labelX1.Text");
            this.labelX1.WordWrap = true;
            // 
            // ConfigureSites
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6.0F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(492, 494);
            this.Controls.Add(this.tvw);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.MinimumSize = new System.Drawing.Size(500, 500);
            this.Name = "ConfigureSites";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Configure Sites";
            this.Load += new EventHandler(this.ConfigureSites_Load);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Holds components such as imgList so that Dispose can release them together.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private DevComponents.DotNetBar.ButtonX btnCancel;
        private DevComponents.DotNetBar.ButtonX btnOK;
        /// <summary>
        /// Holds only SiteNode items; the top level is the four fixed folders from AddRootNodes.
        /// </summary>
        private System.Windows.Forms.TreeView tvw;
        /// <summary>
        /// Image 0 is keyed "site" and image 1 "folder"; the tree uses index 0 by default.
        /// </summary>
        private System.Windows.Forms.ImageList imgList;
        private System.Windows.Forms.Panel panel2;
        private DevComponents.DotNetBar.ButtonX btnRename;
        private DevComponents.DotNetBar.ButtonX btnAddFolder;
        private DevComponents.DotNetBar.ButtonX btnDelete;
        private DevComponents.DotNetBar.ButtonX btnAddSite;
        private System.Windows.Forms.Panel panel3;
        private DevComponents.DotNetBar.LabelX labelX1;
        #endregion
    }
}
