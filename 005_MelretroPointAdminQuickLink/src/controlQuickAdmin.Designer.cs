namespace Melretro.PointAdmin.QuickLink
{
    partial class controlQuickAdmin : System.Windows.Forms.UserControl
    {
        #region Component Designer generated code

        /// <summary>
        /// Builds the control: the site info box and the search results panel on top, then the tab
        /// control with the five tabs of link groups (each tab two columns of ExpandablePanels, each
        /// holding one link list), and the context menu of a link.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.contextMenuStrip_Link = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem_Open = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_OpenNewWindow = new System.Windows.Forms.ToolStripMenuItem();
            this.expandablePanel3 = new DevComponents.DotNetBar.ExpandablePanel();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.textBox_SiteURL = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.textBox_MobileSiteURL = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.textBox_Version = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.expandablePanel_SearchResults = new DevComponents.DotNetBar.ExpandablePanel();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.listViewEx_SearchResults = new DevComponents.DotNetBar.Controls.ListViewEx();
            this.columnHeader36 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader37 = new System.Windows.Forms.ColumnHeader();
            this.labelX_NoCommandsFound = new DevComponents.DotNetBar.LabelX();
            this.tabControl1 = new DevComponents.DotNetBar.TabControl();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl1)).BeginInit();
            this.SuspendLayout();
            // 
            // contextMenuStrip_Link
            // 
            this.contextMenuStrip_Link.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_Open,
            this.toolStripMenuItem_OpenNewWindow});
            this.contextMenuStrip_Link.Name = "contextMenuStrip_Link";
            this.toolStripMenuItem_Open.Name = "toolStripMenuItem_Open";
            this.toolStripMenuItem_Open.Text = "Open";
            this.toolStripMenuItem_Open.Click += new System.EventHandler(this.toolStripMenuItem_Open_Click);
            this.toolStripMenuItem_OpenNewWindow.Name = "toolStripMenuItem_OpenNewWindow";
            this.toolStripMenuItem_OpenNewWindow.Text = "Open in new window";
            this.toolStripMenuItem_OpenNewWindow.Click += new System.EventHandler(this.toolStripMenuItem_OpenNewWindow_Click);
            // 
            // expandablePanel3: the site info box, titled with the selected node
            // 
            this.expandablePanel3.Controls.Add(this.labelX1);
            this.expandablePanel3.Controls.Add(this.textBox_SiteURL);
            this.expandablePanel3.Controls.Add(this.labelX2);
            this.expandablePanel3.Controls.Add(this.textBox_MobileSiteURL);
            this.expandablePanel3.Controls.Add(this.labelX3);
            this.expandablePanel3.Controls.Add(this.textBox_Version);
            this.expandablePanel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.expandablePanel3.ExpandButtonVisible = false;
            this.expandablePanel3.Name = "expandablePanel3";
            this.expandablePanel3.Size = new System.Drawing.Size(707, 54);
            this.expandablePanel3.TitleStyle.MarginLeft = 4;
            this.expandablePanel3.TitleText = "Central Administration";
            this.labelX1.AutoSize = true;
            this.labelX1.Location = new System.Drawing.Point(6, 31);
            this.labelX1.Name = "labelX1";
            this.labelX1.Text = "URL:";
            this.textBox_SiteURL.Location = new System.Drawing.Point(40, 28);
            this.textBox_SiteURL.Name = "textBox_SiteURL";
            this.textBox_SiteURL.ReadOnly = true;
            this.textBox_SiteURL.Size = new System.Drawing.Size(260, 20);
            this.labelX2.AutoSize = true;
            this.labelX2.Location = new System.Drawing.Point(340, 31);
            this.labelX2.Name = "labelX2";
            this.labelX2.Text = "Mobile URL:";
            this.textBox_MobileSiteURL.Location = new System.Drawing.Point(406, 28);
            this.textBox_MobileSiteURL.Name = "textBox_MobileSiteURL";
            this.textBox_MobileSiteURL.ReadOnly = true;
            this.textBox_MobileSiteURL.Size = new System.Drawing.Size(200, 20);
            this.labelX3.AutoSize = true;
            this.labelX3.Location = new System.Drawing.Point(616, 31);
            this.labelX3.Name = "labelX3";
            this.labelX3.Text = "Version:";
            this.textBox_Version.Location = new System.Drawing.Point(664, 28);
            this.textBox_Version.Name = "textBox_Version";
            this.textBox_Version.ReadOnly = true;
            this.textBox_Version.Size = new System.Drawing.Size(80, 20);
            // 
            // expandablePanel_SearchResults: the links found, grouped by type; folding it closes the search
            // 
            this.expandablePanel_SearchResults.Controls.Add(this.listViewEx_SearchResults);
            this.expandablePanel_SearchResults.Controls.Add(this.labelX_NoCommandsFound);
            this.expandablePanel_SearchResults.Dock = System.Windows.Forms.DockStyle.Top;
            this.expandablePanel_SearchResults.Name = "expandablePanel_SearchResults";
            this.expandablePanel_SearchResults.Size = new System.Drawing.Size(707, 200);
            this.expandablePanel_SearchResults.TitleStyle.MarginLeft = 4;
            this.expandablePanel_SearchResults.ExpandedChanged += new DevComponents.DotNetBar.ExpandChangeEventHandler(this.expandablePanel_SearchResults_ExpandedChanged);
            this.listViewEx_SearchResults.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader36,
            this.columnHeader37});
            this.listViewEx_SearchResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewEx_SearchResults.FullRowSelect = true;
            this.listViewEx_SearchResults.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewEx_SearchResults.Name = "listViewEx_SearchResults";
            this.listViewEx_SearchResults.OwnerDraw = true;
            this.listViewEx_SearchResults.ShowGroups = true;
            this.listViewEx_SearchResults.UseCompatibleStateImageBehavior = false;
            this.listViewEx_SearchResults.View = System.Windows.Forms.View.Details;
            this.listViewEx_SearchResults.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.listViewEx_SearchResults_DrawSubItem);
            this.listViewEx_SearchResults.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listViewEx_MouseClick);
            this.listViewEx_SearchResults.SizeChanged += new System.EventHandler(this.listViewEx_SearchResults_SizeChanged);
            this.columnHeader36.Text = "Link";
            this.columnHeader36.Width = 250;
            this.columnHeader37.Text = "Keywords";
            this.columnHeader37.Width = 300;
            this.labelX_NoCommandsFound.Name = "labelX_NoCommandsFound";
            this.labelX_NoCommandsFound.Text = "No commands found";
            this.labelX_NoCommandsFound.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelX_NoCommandsFound.Visible = false;
            // 
            // tabControl1: a tab per kind of page, each with two columns of link groups
            // 
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedTabFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.tabControl1.SelectedTabChanging += new DevComponents.DotNetBar.TabStrip.SelectedTabChangingEventHandler(this.tabControl1_SelectedTabChanging);
            this.InitializeTab(out this.tabItem_Site, out this.tabControlPanel1, out this.panelEx_Site, out this.tableLayoutPanel1, out this.flowLayoutPanel_SiteLeft, out this.flowLayoutPanel_SiteRight, "Site");
            this.InitializeTab(out this.tabItem_SiteCollection, out this.tabControlPanel2, out this.panelEx_SC, out this.tableLayoutPanel5, out this.flowLayoutPanel_SCLeft, out this.flowLayoutPanel_SCRight, "Site Collection");
            this.InitializeTab(out this.tabItem_CentralAdminManagement, out this.tabControlPanel3, out this.panelEx_CAM, out this.tableLayoutPanel4, out this.flowLayoutPanel_CAMLeft, out this.flowLayoutPanel_CAMRight, "Central Admin - Application Management");
            this.InitializeTab(out this.tabItem_CentralAdminOperation, out this.tabControlPanel5, out this.panelEx_CAO, out this.tableLayoutPanel3, out this.flowLayoutPanel_CAOLeft, out this.flowLayoutPanel_CAORight, "Central Admin - Operations");
            this.InitializeTab(out this.tabItem_SSPAdmin, out this.tabControlPanel4, out this.panelEx_SSP, out this.tableLayoutPanel2, out this.flowLayoutPanel_SSPLeft, out this.flowLayoutPanel_SSPRight, "SSP Admin");
            this.InitializeGroup(out this.expandablePanel1, out this.listViewEx_LookAndFeel, out this.columnHeader1, "Look and Feel", 9, this.flowLayoutPanel_SiteLeft, this.expandablePanel_Site_ExpandedChanged);
            this.InitializeGroup(out this.expandablePanel4, out this.listViewEx_Galleries, out this.columnHeader4, "Galleries", 3, this.flowLayoutPanel_SiteLeft, this.expandablePanel_Site_ExpandedChanged);
            this.InitializeGroup(out this.expandablePanel2, out this.listViewEx_UsersAndPermissions, out this.columnHeader2, "Users and Permissions", 2, this.flowLayoutPanel_SiteRight, this.expandablePanel_Site_ExpandedChanged);
            this.InitializeGroup(out this.expandablePanel_SiteAdmin, out this.listViewEx_Administration, out this.columnHeader3, "Site Administration", 8, this.flowLayoutPanel_SiteRight, this.expandablePanel_Site_ExpandedChanged);
            this.InitializeGroup(out this.expandablePanel13, out this.listViewEx_SiteSearch, out this.columnHeader33, "Search", 2, this.flowLayoutPanel_SiteRight, this.expandablePanel_Site_ExpandedChanged);
            this.InitializeGroup(out this.expandablePanel_SCUsersAndPermissions, out this.listViewEx_SCUserAndPermissions, out this.columnHeader29, "Users and Permissions", 2, this.flowLayoutPanel_SCLeft, this.expandablePanel_SC_ExpandedChanged);
            this.InitializeGroup(out this.expandablePanel_Search, out this.listViewEx_SCSearch, out this.columnHeader27, "Search", 3, this.flowLayoutPanel_SCLeft, this.expandablePanel_SC_ExpandedChanged);
            this.InitializeGroup(out this.expandablePanel5, out this.listViewEx_SCGalleries, out this.columnHeader35, "Galleries", 4, this.flowLayoutPanel_SCLeft, this.expandablePanel_SC_ExpandedChanged);
            this.InitializeGroup(out this.expandablePanel23, out this.listViewEx_SCCache, out this.columnHeader28, "Cache", 3, this.flowLayoutPanel_SCLeft, this.expandablePanel_SC_ExpandedChanged);
            this.InitializeGroup(out this.expandablePanel_SCAdmin, out this.listViewEx_SCAdmin, out this.columnHeader30, "Administration", 9, this.flowLayoutPanel_SCRight, this.expandablePanel_SC_ExpandedChanged);
            this.InitializeGroup(out this.expandablePanel6, out this.listViewEx_SCVariations, out this.columnHeader31, "Variations", 4, this.flowLayoutPanel_SCRight, this.expandablePanel_SC_ExpandedChanged);
            this.InitializeGroup(out this.expandablePanel_CAMOverview, out this.listViewEx_CAMOverview, out this.columnHeader34, "Overview", 3, this.flowLayoutPanel_CAMLeft, this.expandablePanel_CAM_ExpandedChanged);
            this.InitializeGroup(out this.expandablePanel_SharePointWebApplicationManagement, out this.listViewEx_CAMSharePointWebApplicationManagement, out this.columnHeader19, "SharePoint Web Application Management", 8, this.flowLayoutPanel_CAMLeft, this.expandablePanel_CAM_ExpandedChanged);
            this.InitializeGroup(out this.expandablePanel15, out this.listViewEx_CAMSharePointSiteManagement, out this.columnHeader20, "SharePoint Site Management", 7, this.flowLayoutPanel_CAMLeft, this.expandablePanel_CAM_ExpandedChanged);
            this.InitializeGroup(out this.expandablePanel16, out this.listViewEx_CAMSearch, out this.columnHeader21, "Search", 2, this.flowLayoutPanel_CAMLeft, this.expandablePanel_CAM_ExpandedChanged);
            this.InitializeGroup(out this.expandablePanel_OfficeSharePointServerSharedServices, out this.listViewEx_CAMOfficeSharePointServerSharedServices, out this.columnHeader23, "Office SharePoint Server Shared Services", 2, this.flowLayoutPanel_CAMRight, this.expandablePanel_CAM_ExpandedChanged);
            this.InitializeGroup(out this.expandablePanel19, out this.listViewEx_CAMApplicationSecurity, out this.columnHeader24, "Application Security", 5, this.flowLayoutPanel_CAMRight, this.expandablePanel_CAM_ExpandedChanged);
            this.InitializeGroup(out this.expandablePanel20, out this.listViewEx_CAMExternalServiceConnections, out this.columnHeader25, "External Service Connections", 3, this.flowLayoutPanel_CAMRight, this.expandablePanel_CAM_ExpandedChanged);
            this.InitializeGroup(out this.expandablePanel17, out this.listViewEx_CAMInfoPathFormsServices, out this.columnHeader22, "InfoPath Forms Services", 4, this.flowLayoutPanel_CAMRight, this.expandablePanel_CAM_ExpandedChanged);
            this.InitializeGroup(out this.expandablePanel21, out this.listViewEx_CAMWorkflowManagement, out this.columnHeader26, "Workflow Management", 2, this.flowLayoutPanel_CAMRight, this.expandablePanel_CAM_ExpandedChanged);
            this.InitializeGroup(out this.expandablePanel_CAOOverview, out this.listViewEx_CAOOverview, out this.columnHeader32, "Overview", 3, this.flowLayoutPanel_CAOLeft, this.expandablePanel_CAO_ExpandedChanged);
            this.InitializeGroup(out this.expandablePanel_TopologyAndServices, out this.listViewEx_CAOTopologyAndServices, out this.columnHeader11, "Topology and Services", 4, this.flowLayoutPanel_CAOLeft, this.expandablePanel_CAO_ExpandedChanged);
            this.InitializeGroup(out this.expandablePanel7, out this.listViewEx_CAOSecurityConfiguration, out this.columnHeader12, "Security Configuration", 5, this.flowLayoutPanel_CAOLeft, this.expandablePanel_CAO_ExpandedChanged);
            this.InitializeGroup(out this.expandablePanel8, out this.listViewEx_CAOLoggingAndReporting, out this.columnHeader13, "Logging and Reporting", 2, this.flowLayoutPanel_CAOLeft, this.expandablePanel_CAO_ExpandedChanged);
            this.InitializeGroup(out this.expandablePanel12, out this.listViewEx_CAOUpgradeAndMigration, out this.columnHeader17, "Upgrade and Migration", 3, this.flowLayoutPanel_CAOLeft, this.expandablePanel_CAO_ExpandedChanged);
            this.InitializeGroup(out this.expandablePanel_GlobalConfiguration, out this.listViewEx_CAOGlobalConfiguration, out this.columnHeader14, "Global Configuration", 6, this.flowLayoutPanel_CAORight, this.expandablePanel_CAO_ExpandedChanged);
            this.InitializeGroup(out this.expandablePanel10, out this.listViewEx_CAOBackupAndRestore, out this.columnHeader15, "Backup and Restore", 4, this.flowLayoutPanel_CAORight, this.expandablePanel_CAO_ExpandedChanged);
            this.InitializeGroup(out this.expandablePanel11, out this.listViewEx_CAODataConfiguration, out this.columnHeader16, "Data Configuration", 2, this.flowLayoutPanel_CAORight, this.expandablePanel_CAO_ExpandedChanged);
            this.InitializeGroup(out this.expandablePanel_ContentDeployment, out this.listViewEx_CAOContentDeployment, out this.columnHeader18, "Content Deployment", 3, this.flowLayoutPanel_CAORight, this.expandablePanel_CAO_ExpandedChanged);
            this.InitializeGroup(out this.expandablePanel_UserProfilesAndMySites, out this.listViewEx_UserProfilesAndMySites, out this.columnHeader5, "User Profiles and My Sites", 4, this.flowLayoutPanel_SSPLeft, this.expandablePanel_SSP_ExpandedChanged);
            this.InitializeGroup(out this.expandablePanel_SSP_Search, out this.listViewEx_Search, out this.columnHeader6, "Search", 2, this.flowLayoutPanel_SSPLeft, this.expandablePanel_SSP_ExpandedChanged);
            this.InitializeGroup(out this.expandablePanel_OfficeSharePointUsageReporting, out this.listViewEx_OfficeSharePointUsageReporting, out this.columnHeader9, "Office SharePoint Usage Reporting", 2, this.flowLayoutPanel_SSPLeft, this.expandablePanel_SSP_ExpandedChanged);
            this.InitializeGroup(out this.expandablePanel_Audiences, out this.listViewEx_Audiences, out this.columnHeader7, "Audiences", 2, this.flowLayoutPanel_SSPRight, this.expandablePanel_SSP_ExpandedChanged);
            this.InitializeGroup(out this.expandablePanel_ExcelServicesSettings, out this.listViewEx_ExcelServicesSettings, out this.columnHeader8, "Excel Services Settings", 5, this.flowLayoutPanel_SSPRight, this.expandablePanel_SSP_ExpandedChanged);
            this.InitializeGroup(out this.expandablePanel_BusinessDataCatalog, out this.listViewEx_BusinessDataCatalog, out this.columnHeader10, "Business Data Catalog", 3, this.flowLayoutPanel_SSPRight, this.expandablePanel_SSP_ExpandedChanged);
            this.expandablePanel_Site_ExpandedChanged(null, null);
            this.expandablePanel_SC_ExpandedChanged(null, null);
            this.expandablePanel_CAM_ExpandedChanged(null, null);
            this.expandablePanel_CAO_ExpandedChanged(null, null);
            this.expandablePanel_SSP_ExpandedChanged(null, null);
            // 
            // controlQuickAdmin
            // 
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.expandablePanel_SearchResults);
            this.Controls.Add(this.expandablePanel3);
            this.Name = "controlQuickAdmin";
            this.Size = new System.Drawing.Size(707, 472);
            this.Load += new System.EventHandler(this.controlQuickAdmin_Load);
            ((System.ComponentModel.ISupportInitialize)(this.tabControl1)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Adds a tab and its page: a panel (docked to the top, as high as its groups) split into a
        /// left and a right column of groups.
        /// </summary>
        private void InitializeTab(out DevComponents.DotNetBar.TabItem tab, out DevComponents.DotNetBar.TabControlPanel page,
            out DevComponents.DotNetBar.PanelEx panel, out System.Windows.Forms.TableLayoutPanel table,
            out System.Windows.Forms.FlowLayoutPanel left, out System.Windows.Forms.FlowLayoutPanel right, string sText)
        {
            tab = new DevComponents.DotNetBar.TabItem(this.components);
            page = new DevComponents.DotNetBar.TabControlPanel();
            panel = new DevComponents.DotNetBar.PanelEx();
            table = new System.Windows.Forms.TableLayoutPanel();
            left = new System.Windows.Forms.FlowLayoutPanel();
            right = new System.Windows.Forms.FlowLayoutPanel();
            foreach (System.Windows.Forms.FlowLayoutPanel column in new[] { left, right })
            {
                column.Dock = System.Windows.Forms.DockStyle.Fill;
                column.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
                column.Margin = new System.Windows.Forms.Padding(0);
                column.WrapContents = false;
                column.SizeChanged += new System.EventHandler(this.flowLayoutPanel_SizeChanged);
            }
            table.ColumnCount = 2;
            table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            table.Controls.Add(left, 0, 0);
            table.Controls.Add(right, 1, 0);
            table.Dock = System.Windows.Forms.DockStyle.Fill;
            table.RowCount = 1;
            table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            panel.Controls.Add(table);
            panel.Dock = System.Windows.Forms.DockStyle.Top;
            page.AutoScroll = true;
            page.Controls.Add(panel);
            page.Dock = System.Windows.Forms.DockStyle.Fill;
            page.Padding = new System.Windows.Forms.Padding(1);
            page.TabItem = tab;
            tab.AttachedControl = page;
            tab.Text = sText;
            this.tabControl1.Controls.Add(page);
            this.tabControl1.Tabs.Add(tab);
        }

        /// <summary>
        /// Adds a link group to a column: an ExpandablePanel with the title, holding a one-column,
        /// owner-drawn link list with room for nRows links. Folding or unfolding the group runs the
        /// tab's handler, which fits the tab's panel to its groups.
        /// </summary>
        private void InitializeGroup(out DevComponents.DotNetBar.ExpandablePanel group, out DevComponents.DotNetBar.Controls.ListViewEx list,
            out System.Windows.Forms.ColumnHeader column, string sTitle, int nRows, System.Windows.Forms.FlowLayoutPanel flowPanel,
            DevComponents.DotNetBar.ExpandChangeEventHandler expandedChanged)
        {
            column = new System.Windows.Forms.ColumnHeader();
            list = new DevComponents.DotNetBar.Controls.ListViewEx();
            group = new DevComponents.DotNetBar.ExpandablePanel();
            list.Columns.Add(column);
            list.Dock = System.Windows.Forms.DockStyle.Fill;
            list.FullRowSelect = true;
            list.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            list.OwnerDraw = true;
            list.UseCompatibleStateImageBehavior = false;
            list.View = System.Windows.Forms.View.Details;
            list.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.listViewEx_DrawItem);
            list.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listViewEx_MouseClick);
            list.SizeChanged += new System.EventHandler(this.listViewEx_SizeChanged);
            group.Controls.Add(list);
            group.ExpandOnTitleClick = true;
            group.Size = new System.Drawing.Size(340, 32 + 18 * nRows);
            group.TitleStyle.MarginLeft = 4;
            group.TitleText = sTitle;
            group.ExpandedChanged += expandedChanged;
            flowPanel.Controls.Add(group);
        }

        #endregion

        private void expandablePanel_CAM_ExpandedChanged(object sender, DevComponents.DotNetBar.ExpandedChangeEventArgs e)
        {
            int maxBottom = 0;
            foreach (System.Windows.Forms.Control control in flowLayoutPanel_CAMLeft.Controls)
            {
                if (control.Bottom > maxBottom)
                {
                    maxBottom = control.Bottom;
                }
            }
            foreach (System.Windows.Forms.Control control in flowLayoutPanel_CAMRight.Controls)
            {
                if (control.Bottom > maxBottom)
                {
                    maxBottom = control.Bottom;
                }
            }
            this.panelEx_CAM.Height = maxBottom + 8;
        }

        private void expandablePanel_CAO_ExpandedChanged(object sender, DevComponents.DotNetBar.ExpandedChangeEventArgs e)
        {
            int maxBottom = 0;
            foreach (System.Windows.Forms.Control control in flowLayoutPanel_CAOLeft.Controls)
            {
                if (control.Bottom > maxBottom)
                {
                    maxBottom = control.Bottom;
                }
            }
            foreach (System.Windows.Forms.Control control in flowLayoutPanel_CAORight.Controls)
            {
                if (control.Bottom > maxBottom)
                {
                    maxBottom = control.Bottom;
                }
            }
            this.panelEx_CAO.Height = maxBottom + 10;
        }

        private void expandablePanel_SSP_ExpandedChanged(object sender, DevComponents.DotNetBar.ExpandedChangeEventArgs e)
        {
            int maxBottom = 0;
            foreach (System.Windows.Forms.Control control in flowLayoutPanel_SSPLeft.Controls)
            {
                if (control.Bottom > maxBottom)
                {
                    maxBottom = control.Bottom;
                }
            }
            foreach (System.Windows.Forms.Control control in flowLayoutPanel_SSPRight.Controls)
            {
                if (control.Bottom > maxBottom)
                {
                    maxBottom = control.Bottom;
                }
            }
            this.panelEx_SSP.Height = maxBottom + 8;
        }

        private void expandablePanel_SC_ExpandedChanged(object sender, DevComponents.DotNetBar.ExpandedChangeEventArgs e)
        {
            int maxBottom = 0;
            foreach (System.Windows.Forms.Control control in flowLayoutPanel_SCLeft.Controls)
            {
                if (control.Bottom > maxBottom)
                {
                    maxBottom = control.Bottom;
                }
            }
            foreach (System.Windows.Forms.Control control in flowLayoutPanel_SCRight.Controls)
            {
                if (control.Bottom > maxBottom)
                {
                    maxBottom = control.Bottom;
                }
            }
            this.panelEx_SC.Height = maxBottom + 8;
        }

        private void expandablePanel_Site_ExpandedChanged(object sender, DevComponents.DotNetBar.ExpandedChangeEventArgs e)
        {
            int maxBottom = 0;
            foreach (System.Windows.Forms.Control control in flowLayoutPanel_SiteLeft.Controls)
            {
                if (control.Bottom > maxBottom)
                {
                    maxBottom = control.Bottom;
                }
            }
            foreach (System.Windows.Forms.Control control in flowLayoutPanel_SiteRight.Controls)
            {
                if (control.Bottom > maxBottom)
                {
                    maxBottom = control.Bottom;
                }
            }
            this.panelEx_Site.Height = maxBottom + 8;
        }

        private void toolStripMenuItem_Open_Click(object sender, System.EventArgs e)
        {
            this.contextMenuStrip_Link.Close();
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            this.OpenLink((LinkListViewItem)(((System.Windows.Forms.ToolStripMenuItem)sender).Tag), false);
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        private void toolStripMenuItem_OpenNewWindow_Click(object sender, System.EventArgs e)
        {
            this.contextMenuStrip_Link.Close();
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            this.OpenLink((LinkListViewItem)(((System.Windows.Forms.ToolStripMenuItem)sender).Tag), true);
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        private void tabControl1_SelectedTabChanging(object sender, DevComponents.DotNetBar.TabStripTabChangingEventArgs e)
        {
            if ((e.EventSource != DevComponents.DotNetBar.eEventSource.Code))
            {
                this.HideEmptyGroups(e.NewTab.AttachedControl);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void controlQuickAdmin_Load(object sender, System.EventArgs e)
        {
            this.expandablePanel_SearchResults.Expanded = false;
            this.expandablePanel_SearchResults.Visible = false;
            this.tabControl1.Visible = false;
            this.labelX_NoCommandsFound.Visible = false;
            this.tabControl1.SelectedTab = this.tabItem_SiteCollection;
        }

        private void expandablePanel_SearchResults_ExpandedChanged(object sender, DevComponents.DotNetBar.ExpandedChangeEventArgs e)
        {
            if (!e.NewExpandedValue)
            {
                ((DevComponents.DotNetBar.ExpandablePanel)sender).Visible = false;
                if (m_SearchClosedDelegate != null)
                {
                    m_SearchClosedDelegate();
                }
            }
            else
            {
                ((DevComponents.DotNetBar.ExpandablePanel)sender).Visible = true;
            }
        }
    }
}
