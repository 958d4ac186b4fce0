/*
 * Presents administration links as a tabbed WinForms user control whose tabs hold expandable
 * panels, each wrapping a DotNetBar ListViewEx of LinkListViewItem entries. A host can fill these
 * lists through the public list view properties between BeginUpdateListViews and
 * EndUpdateListViews, then use the tab visibility properties, HideEmptyGroups and
 * SetSelectedTabToAVisibleTab to decide what is shown. Search is handled separately:
 * ClearSearchResults, then repeated AddSearchResultsItem calls, then ShowSearchResults fill and
 * reveal a grouped results panel. Mouse clicks handled by listViewEx_MouseClick end in OpenLink,
 * which hands the chosen item to the handlers added through RegisterLinkClickedDelegate, so one
 * must be registered before the user clicks a link. The search path and the tab path share the
 * no-commands label, and each docks it to fill the area when it has nothing else to show.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Melretro.PointAdmin.QuickLink
{
    public partial class controlQuickAdmin : UserControl
    {

        #region Variables
        /// <summary>
        /// Multicast delegate that RegisterLinkClickedDelegate extends with +=, so several handlers
        /// can be chained. OpenLink invokes it directly, so it is null, and invoking it throws,
        /// until at least one handler has been registered.
        /// </summary>
        LinkClicked m_LinkClickedDelegate;
        /// <summary>
        /// Holds the handlers added through RegisterSearchClosedDelegate. Like the link delegate,
        /// it starts null and grows by +=.
        /// </summary>
        private SearchClosed m_SearchClosedDelegate;
        private IContainer components;
        private FlowLayoutPanel flowLayoutPanel_SiteLeft;
        private FlowLayoutPanel flowLayoutPanel_SiteRight;
        private DevComponents.DotNetBar.PanelEx panelEx_Site;
        private TableLayoutPanel tableLayoutPanel1;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel1;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel2;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel4;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel_SiteAdmin;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_LookAndFeel;
        private ColumnHeader columnHeader1;
        private ImageList imageList1;
        private DevComponents.DotNetBar.TabControl tabControl1;
        private DevComponents.DotNetBar.TabControlPanel tabControlPanel1;
        private DevComponents.DotNetBar.TabItem tabItem_Site;
        private DevComponents.DotNetBar.TabControlPanel tabControlPanel2;
        private DevComponents.DotNetBar.TabItem tabItem_SiteCollection;
        private DevComponents.DotNetBar.TabControlPanel tabControlPanel4;
        private DevComponents.DotNetBar.TabItem tabItem_SSPAdmin;
        private DevComponents.DotNetBar.TabControlPanel tabControlPanel3;
        private DevComponents.DotNetBar.TabItem tabItem_CentralAdminManagement;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_Galleries;
        private ColumnHeader columnHeader4;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_UsersAndPermissions;
        private ColumnHeader columnHeader2;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_Administration;
        private ColumnHeader columnHeader3;
        private DevComponents.DotNetBar.PanelEx panelEx_SSP;
        private TableLayoutPanel tableLayoutPanel2;
        private FlowLayoutPanel flowLayoutPanel_SSPLeft;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel_UserProfilesAndMySites;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_UserProfilesAndMySites;
        private ColumnHeader columnHeader5;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel_SSP_Search;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_Search;
        private ColumnHeader columnHeader6;
        private FlowLayoutPanel flowLayoutPanel_SSPRight;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel_Audiences;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_Audiences;
        private ColumnHeader columnHeader7;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel_ExcelServicesSettings;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_ExcelServicesSettings;
        private ColumnHeader columnHeader8;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_OfficeSharePointUsageReporting;
        private ColumnHeader columnHeader9;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel_OfficeSharePointUsageReporting;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_BusinessDataCatalog;
        private ColumnHeader columnHeader10;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel_BusinessDataCatalog;
        private DevComponents.DotNetBar.TabControlPanel tabControlPanel5;
        private DevComponents.DotNetBar.TabItem tabItem_CentralAdminOperation;
        private DevComponents.DotNetBar.PanelEx panelEx_CAO;
        private TableLayoutPanel tableLayoutPanel3;
        private FlowLayoutPanel flowLayoutPanel_CAOLeft;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel_TopologyAndServices;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_CAOTopologyAndServices;
        private ColumnHeader columnHeader11;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel7;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_CAOSecurityConfiguration;
        private ColumnHeader columnHeader12;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel8;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_CAOLoggingAndReporting;
        private ColumnHeader columnHeader13;
        private FlowLayoutPanel flowLayoutPanel_CAORight;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel_GlobalConfiguration;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_CAOGlobalConfiguration;
        private ColumnHeader columnHeader14;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel10;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_CAOBackupAndRestore;
        private ColumnHeader columnHeader15;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel11;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_CAODataConfiguration;
        private ColumnHeader columnHeader16;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel12;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_CAOUpgradeAndMigration;
        private ColumnHeader columnHeader17;
        private DevComponents.DotNetBar.PanelEx panelEx_CAM;
        private TableLayoutPanel tableLayoutPanel4;
        private FlowLayoutPanel flowLayoutPanel_CAMLeft;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel_SharePointWebApplicationManagement;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_CAMSharePointWebApplicationManagement;
        private ColumnHeader columnHeader19;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel15;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_CAMSharePointSiteManagement;
        private ColumnHeader columnHeader20;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel16;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_CAMSearch;
        private ColumnHeader columnHeader21;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel17;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_CAMInfoPathFormsServices;
        private ColumnHeader columnHeader22;
        private FlowLayoutPanel flowLayoutPanel_CAMRight;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel_OfficeSharePointServerSharedServices;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_CAMOfficeSharePointServerSharedServices;
        private ColumnHeader columnHeader23;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel19;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_CAMApplicationSecurity;
        private ColumnHeader columnHeader24;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel20;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_CAMExternalServiceConnections;
        private ColumnHeader columnHeader25;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel21;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_CAMWorkflowManagement;
        private ColumnHeader columnHeader26;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel_ContentDeployment;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_CAOContentDeployment;
        private ColumnHeader columnHeader18;
        private DevComponents.DotNetBar.PanelEx panelEx_SC;
        private TableLayoutPanel tableLayoutPanel5;
        private FlowLayoutPanel flowLayoutPanel_SCLeft;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel_Search;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_SCSearch;
        private ColumnHeader columnHeader27;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel23;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_SCCache;
        private ColumnHeader columnHeader28;
        private FlowLayoutPanel flowLayoutPanel_SCRight;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel_SCUsersAndPermissions;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_SCUserAndPermissions;
        private ColumnHeader columnHeader29;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel_SCAdmin;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_SCAdmin;
        private ColumnHeader columnHeader30;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel13;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_SiteSearch;
        private ColumnHeader columnHeader33;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel_CAOOverview;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_CAOOverview;
        private ColumnHeader columnHeader32;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel6;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_SCVariations;
        private ColumnHeader columnHeader31;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel_CAMOverview;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_CAMOverview;
        private ColumnHeader columnHeader34;
        /// <summary>
        /// Context menu shown on right click. Both of its entries get the clicked item in their Tag
        /// before it opens.
        /// </summary>
        private ContextMenuStrip contextMenuStrip_Link;
        private ToolStripMenuItem toolStripMenuItem_Open;
        private ToolStripMenuItem toolStripMenuItem_OpenNewWindow;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel3;
        private DevComponents.DotNetBar.Controls.TextBoxX textBox_Version;
        private DevComponents.DotNetBar.Controls.TextBoxX textBox_MobileSiteURL;
        private DevComponents.DotNetBar.Controls.TextBoxX textBox_SiteURL;
        private DevComponents.DotNetBar.LabelX labelX3;
        private DevComponents.DotNetBar.LabelX labelX2;
        private DevComponents.DotNetBar.LabelX labelX1;
        /// <summary>
        /// Shown and docked to fill both when a search has no hits and when no tab is left visible.
        /// Each of those paths sets its Visible and Dock itself.
        /// </summary>
        private DevComponents.DotNetBar.LabelX labelX_NoCommandsFound;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel5;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_SCGalleries;
        private ColumnHeader columnHeader35;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        /// <summary>
        /// Holds the search results list. It is hidden and collapsed for an empty search string,
        /// and shown and expanded otherwise.
        /// </summary>
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel_SearchResults;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx_SearchResults;
        private ColumnHeader columnHeader36;
        private ColumnHeader columnHeader37;
        #endregion

        public controlQuickAdmin()
        {
            // Creates and lays out every control field. All of them stay null until this returns,
            // so no other member can be used before construction finishes.
            InitializeComponent();
        }

        public void RegisterLinkClickedDelegate(LinkClicked lc)
        {
            // Uses +=, so registering the same handler twice makes it run twice per click. Nothing
            // in this class removes a handler.
            this.m_LinkClickedDelegate += lc;
        }

        public void RegisterSearchClosedDelegate(SearchClosed sc)
        {
            // Adds to the search-closed handlers with +=, so duplicates are kept and each
            // registration runs separately.
            this.m_SearchClosedDelegate += sc;
        }

        private void BeginUpdateListViews(Control parent)
        {
            // Depth-first walk of the control tree. Each ListViewEx found is suspended and its own
            // children are not visited, while any other control with children is searched
            // recursively, so lists are reached however deeply they are nested.
            foreach (Control c in parent.Controls)
            {
                if (c is DevComponents.DotNetBar.Controls.ListViewEx)
                {
                    ((DevComponents.DotNetBar.Controls.ListViewEx)c).BeginUpdate();
                }
                else if (c.Controls.Count > 0)
                {
                    BeginUpdateListViews(c);
                }
            }
        }

        private void EndUpdateListViews(Control parent)
        {
            // Mirrors BeginUpdateListViews over the same tree, so each suspended list gets its
            // matching EndUpdate. ListView counts nested BeginUpdate calls, so a list given a
            // Begin without this End does not repaint.
            foreach (Control c in parent.Controls)
            {
                if (c is DevComponents.DotNetBar.Controls.ListViewEx)
                {
                    ((DevComponents.DotNetBar.Controls.ListViewEx)c).EndUpdate();
                }
                else if (c.Controls.Count > 0)
                {
                    EndUpdateListViews(c);
                }
            }
        }

        public void BeginUpdateListViews()
        {
            // Public entry point that starts the walk at this control. Call it before filling many
            // lists at once, and pair it with EndUpdateListViews.
            BeginUpdateListViews(this);
        }

        public void EndUpdateListViews()
        {
            // Has to follow BeginUpdateListViews; otherwise every list found by the walk stays
            // frozen.
            EndUpdateListViews(this);
        }

        // Search Results
        public void ClearSearchResults()
        {
            // Removes the items but leaves the list's Groups in place. Groups created by earlier
            // AddSearchResultsItem calls are therefore found and reused by the next search.
            listViewEx_SearchResults.Items.Clear();
        }

        public string SearchResultTitle
        {
            get { return expandablePanel_SearchResults.TitleText; }
            set
            {
                // Writes the heading of the results panel. ShowSearchResults overwrites it on
                // every non-empty search.
                expandablePanel_SearchResults.TitleText = value;
            }
        }

        public void ShowSearchResults(string searchString)
        {
            // An empty string means no search: the panel is collapsed and hidden, and the item
            // list is left as it is. A null argument throws here, because Length is read without a
            // check.
            if (searchString.Length == 0)
            {
                expandablePanel_SearchResults.Expanded = false; 
                expandablePanel_SearchResults.Visible = false;
                return;
            }
            
            // show the search results
            this.SearchResultTitle = String.Format("Search Results - '{0}'", searchString);
            // With disk as the search string, the title set above reads Search Results - 'disk'.
            // The panel is then made visible before it is expanded.
            expandablePanel_SearchResults.Visible = true;
            expandablePanel_SearchResults.Expanded = true;
                        
            // Chooses between the list and the no-commands label from the current item count. The
            // AddSearchResultsItem calls for this search therefore have to come before this
            // method.
            if (listViewEx_SearchResults.Items.Count > 0)
            {
                labelX_NoCommandsFound.Visible = false;
                listViewEx_SearchResults.Visible = true;
                // Each of the two columns is sized to its widest content and then widened by 20
                // pixels of padding, so a keyword column measured at 180 pixels ends at 200. This
                // runs only after the items exist, because content width is measured from them.
                listViewEx_SearchResults.AutoResizeColumn(0, ColumnHeaderAutoResizeStyle.ColumnContent);
                listViewEx_SearchResults.AutoResizeColumn(1, ColumnHeaderAutoResizeStyle.ColumnContent);
                listViewEx_SearchResults.Columns[0].Width += 20;
                listViewEx_SearchResults.Columns[1].Width += 20;
            }
            else
            {
                // No hits: the list is hidden and the shared label fills the panel in its place.
                listViewEx_SearchResults.Visible = false;
                this.labelX_NoCommandsFound.Visible = true;
                this.labelX_NoCommandsFound.Dock = DockStyle.Fill;
            }
        }

        public void AddSearchResultsItem(LinkListViewItem lvi)
        {
            // Linear search for a group whose header equals the item's Type. It takes the first
            // match, so all results of one type share one group.
            ListViewGroup theGroup = null;
            foreach(ListViewGroup vg in listViewEx_SearchResults.Groups)
            {
                if (vg.Header == lvi.Type)
                {
                    theGroup = vg;
                    break;
                }
            }

            // The first item of a new type creates its group. For example, two items of type Site
            // and one of type List give two groups, and the second Site item reuses the group the
            // first one created.
            if (theGroup == null)
            {
                theGroup = new ListViewGroup(lvi.Type);
                listViewEx_SearchResults.Groups.Add(theGroup);
            }

            ((ListViewItem)lvi).Group = theGroup;
            // Copies the list's font and color onto the item so it matches the list. Owner drawing
            // later swaps this font to add or remove the underline.
            lvi.Font = listViewEx_SearchResults.Font;
            lvi.ForeColor = listViewEx_SearchResults.ForeColor;
            // Turned off so the grey keyword sub-item keeps its own color instead of taking the
            // item's ForeColor.
            lvi.UseItemStyleForSubItems = false;

            // The second column shows the item's Description after a Keywords: prefix. A
            // Description of quota, storage gives Keywords: quota, storage, and a null Description
            // gives only the prefix.
            ListViewItem.ListViewSubItem subItem = new ListViewItem.ListViewSubItem(lvi, String.Format("Keywords: {0}", lvi.Description));
            subItem.ForeColor = Color.FromArgb(80, 80, 80);
            lvi.SubItems.Add(subItem);
            // Added last, after the group, style and sub-item are set up.
            listViewEx_SearchResults.Items.Add(lvi);
        }

        #region Get ListViewExes
        // Site
        public DevComponents.DotNetBar.Controls.ListViewEx ListViewLookAndFeel
        {
            // Returns the list view instance itself, not a copy, so items a caller adds go
            // straight into the control. Every getter in this region follows the same pattern for
            // its own list.
            get
            {
                return listViewEx_LookAndFeel;
            }
        }

        public DevComponents.DotNetBar.Controls.ListViewEx ListViewUserAndPermissions
        {
            get
            {
                return listViewEx_UsersAndPermissions;
            }
        }

        public DevComponents.DotNetBar.Controls.ListViewEx ListViewAdministration
        {
            get
            {
                return listViewEx_Administration;
            }
        }

        public DevComponents.DotNetBar.Controls.ListViewEx ListViewGalleries
        {
            get
            {
                return listViewEx_Galleries;
            }
        }
        public DevComponents.DotNetBar.Controls.ListViewEx ListViewSiteSearch
        {
            get
            {
                return listViewEx_SiteSearch;
            }
        }

        // Site Collection
        public DevComponents.DotNetBar.Controls.ListViewEx ListViewSCSearch
        {
            get
            {
                // Getters from here to ListViewSCGalleries return the lists whose field names
                // start with listViewEx_SC.
                return listViewEx_SCSearch;
            }
        }
        public DevComponents.DotNetBar.Controls.ListViewEx ListViewSCAdmin
        {
            get
            {
                return listViewEx_SCAdmin;
            }
        }

        public DevComponents.DotNetBar.Controls.ListViewEx ListViewSCUserAndPermissions
        {
            get
            {
                return listViewEx_SCUserAndPermissions;
            }
        }

        public DevComponents.DotNetBar.Controls.ListViewEx ListViewSCCache
        {
            get
            {
                return listViewEx_SCCache;
            }
        }

        public DevComponents.DotNetBar.Controls.ListViewEx ListViewSCVariations
        {
            get
            {
                return listViewEx_SCVariations;
            }
        }

        public DevComponents.DotNetBar.Controls.ListViewEx ListViewSCGalleries
        {
            get
            {
                return listViewEx_SCGalleries;
            }
        }
        // CAO
        public DevComponents.DotNetBar.Controls.ListViewEx ListViewCAOOverview
        {
            get
            {
                // Getters from here to ListViewCAOUpgradeAndMigration return the lists whose field
                // names start with listViewEx_CAO.
                return listViewEx_CAOOverview;
            }
        }
        public DevComponents.DotNetBar.Controls.ListViewEx ListViewCAOBackupAndRestore
        {
            get
            {
                return listViewEx_CAOBackupAndRestore;
            }
        }
        public DevComponents.DotNetBar.Controls.ListViewEx ListViewCAOContentDeployment
        {
            get
            {
                return listViewEx_CAOContentDeployment;
            }
        }
        public DevComponents.DotNetBar.Controls.ListViewEx ListViewCAODataConfiguration
        {
            get
            {
                return listViewEx_CAODataConfiguration;
            }
        }
        public DevComponents.DotNetBar.Controls.ListViewEx ListViewCAOGlobalConfiguration
        {
            get
            {
                return listViewEx_CAOGlobalConfiguration;
            }
        }
        public DevComponents.DotNetBar.Controls.ListViewEx ListViewCAOLoggingAndReporting
        {
            get
            {
                return listViewEx_CAOLoggingAndReporting;
            }
        }
        public DevComponents.DotNetBar.Controls.ListViewEx ListViewCAOSecurityConfiguration
        {
            get
            {
                return listViewEx_CAOSecurityConfiguration;
            }
        }
        public DevComponents.DotNetBar.Controls.ListViewEx ListViewCAOTopologyAndServices
        {
            get
            {
                return listViewEx_CAOTopologyAndServices;
            }
        }
        public DevComponents.DotNetBar.Controls.ListViewEx ListViewCAOUpgradeAndMigration
        {
            get
            {
                return listViewEx_CAOUpgradeAndMigration;
            }
        }            
        // CAM
        public DevComponents.DotNetBar.Controls.ListViewEx ListViewCAMOverview
        {
            get
            {
                // Getters from here to ListViewCAMWorkflowManagement return the lists whose field
                // names start with listViewEx_CAM.
                return listViewEx_CAMOverview;
            }
        }
        public DevComponents.DotNetBar.Controls.ListViewEx ListViewCAMApplicationSecurity
        {
            get
            {
                return listViewEx_CAMApplicationSecurity;
            }
        }

        public DevComponents.DotNetBar.Controls.ListViewEx ListViewCAMExternalServiceConnections
        {
            get
            {
                return listViewEx_CAMExternalServiceConnections;
            }
        }

        public DevComponents.DotNetBar.Controls.ListViewEx ListViewCAMInfoPathFormsServices
        {
            get
            {
                return listViewEx_CAMInfoPathFormsServices;
            }
        }

        public DevComponents.DotNetBar.Controls.ListViewEx ListViewCAMOfficeSharePointServerSharedServices
        {
            get
            {
                return listViewEx_CAMOfficeSharePointServerSharedServices;
            }
        }

        public DevComponents.DotNetBar.Controls.ListViewEx ListViewCAMSearch
        {
            get
            {
                return listViewEx_CAMSearch;
            }
        }

        public DevComponents.DotNetBar.Controls.ListViewEx ListViewCAMSharePointSiteManagement
        {
            get
            {
                return listViewEx_CAMSharePointSiteManagement;
            }
        }

        public DevComponents.DotNetBar.Controls.ListViewEx ListViewCAMSharePointWebApplicationManagement
        {
            get
            {
                return listViewEx_CAMSharePointWebApplicationManagement;
            }
        }
        

        public DevComponents.DotNetBar.Controls.ListViewEx ListViewCAMWorkflowManagement
        {
            get
            {
                return listViewEx_CAMWorkflowManagement;
            }
        }
        
        // SSP
        public DevComponents.DotNetBar.Controls.ListViewEx ListViewAudiences
        {
            get
            {
                // The remaining getters return lists with no prefix. This includes ListViewSearch,
                // which is a different list from ListViewSCSearch, ListViewSiteSearch and
                // ListViewCAMSearch.
                return listViewEx_Audiences;
            }
        }
        public DevComponents.DotNetBar.Controls.ListViewEx ListViewBusinessDataCatalog
        {
            get
            {
                return listViewEx_BusinessDataCatalog;
            }
        }
        public DevComponents.DotNetBar.Controls.ListViewEx ListViewExcelServicesSettings
        {
            get
            {
                return listViewEx_ExcelServicesSettings;
            }
        }
        public DevComponents.DotNetBar.Controls.ListViewEx ListViewSearch
        {
            get
            {
                return listViewEx_Search;
            }
        }
        public DevComponents.DotNetBar.Controls.ListViewEx ListViewUserProfilesAndMySites
        {
            get
            {
                return listViewEx_UserProfilesAndMySites;
            }
        }
        public DevComponents.DotNetBar.Controls.ListViewEx ListViewOfficeSharePointUsageReporting
        {
            get
            {
                return listViewEx_OfficeSharePointUsageReporting;
            }
        }
        #endregion

        #region Settings/Set
        public string SiteURL
        {
            get
            {
                // Passes straight through to the text box with no checking, so callers read
                // whatever the box currently holds.
                return textBox_SiteURL.Text;
            }
            set
            {
                textBox_SiteURL.Text = value;
            }
        }

        public string MobileSiteURL
        {
            get
            {
                return textBox_MobileSiteURL.Text;
            }
            set
            {
                // Writes the mobile URL text box directly. The value is shown as given, and no
                // format check is made.
                textBox_MobileSiteURL.Text = value;
            }
        }
        public string Version
        {
            get
            {
                return textBox_Version.Text;
            }
            set
            {
                // Writes the version text box directly, with no parsing or validation.
                textBox_Version.Text = value;
            }
        }
        public string Title
        {
            get
            {
                // Title maps to the heading of expandablePanel3, not to the control's own Text.
                return this.expandablePanel3.TitleText;
            }
            set
            {
                this.expandablePanel3.TitleText = value;
            }
        }
        #endregion
        
        public void SetSelectedTabToAVisibleTab()
        {
            // Starts true, so a selected tab that is already visible keeps the tab control shown
            // without any search. SelectedTab is dereferenced directly, so a tab has to be
            // selected when this runs.
            bool visible = true;
            if (!this.tabControl1.SelectedTab.Visible)
            {
                visible = false;
                // The hidden tab's panel is hidden too, so its content does not remain on screen
                // under the new selection.
                this.tabControl1.SelectedTab.AttachedControl.Visible = false;
                // Picks the first visible tab in Tabs order and invalidates its panel so it
                // repaints. If no tab is visible, visible stays false. For example, with tabs
                // Site, Site Collection and SSP where only SSP is visible and Site was selected,
                // SSP becomes selected.
                foreach (DevComponents.DotNetBar.TabItem ti in this.tabControl1.Tabs)
                {
                    if (ti.Visible)
                    {
                        ti.AttachedControl.Invalidate();
                        visible = true;
                        this.tabControl1.SelectedTab = ti;
                        break;
                    }
                }
            }

            // Either the tab control fills the area and the label is hidden and undocked, or the
            // reverse. Dock is swapped together with Visible, so the two never both fill the area.
            if (visible)
            {
                labelX_NoCommandsFound.Visible = false;
                labelX_NoCommandsFound.Dock = DockStyle.None;
                this.tabControl1.Visible = true;
                this.tabControl1.Dock = DockStyle.Fill;
            }
            else
            {
                this.labelX_NoCommandsFound.Visible = true;
                this.labelX_NoCommandsFound.Dock = DockStyle.Fill;
                this.tabControl1.Visible = false;
                this.tabControl1.Dock = DockStyle.None;
            }
        }

        #region Main Tabs
        // Tabs
        public bool SiteTabVisible
        {
            get
            {
                return this.tabItem_Site.Visible;
            }
            set
            {
                // The setter hides or shows both the tab header and its attached panel, while the
                // getter reads only the tab item. Hiding the selected tab does not move the
                // selection, so call SetSelectedTabToAVisibleTab afterwards.
                this.tabItem_Site.Visible = value;
                this.tabItem_Site.AttachedControl.Visible = value;
            }
        }

        public bool SiteCollectionTabVisible
        {
            get
            {
                return this.tabItem_SiteCollection.Visible;
            }
            set
            {
                // Same pairing of tab item and attached panel as SiteTabVisible.
                this.tabItem_SiteCollection.Visible = value;
                this.tabItem_SiteCollection.AttachedControl.Visible = value;
            }
        }

        public bool CentralAdminManagementTabVisible
        {
            get
            {
                return this.tabItem_CentralAdminManagement.Visible;
            }
            set
            {
                // Same pairing as SiteTabVisible; the selection is not moved here.
                this.tabItem_CentralAdminManagement.Visible = value;
                tabItem_CentralAdminManagement.AttachedControl.Visible = value;
            }
        }

        public bool CentralAdminOperationTabVisible
        {
            get
            {
                return this.tabItem_CentralAdminOperation.Visible;
            }
            set
            {
                // Same pairing as SiteTabVisible; the selection is not moved here.
                this.tabItem_CentralAdminOperation.Visible = value;
                tabItem_CentralAdminOperation.AttachedControl.Visible = value;
            }
        }

        public bool SSPAdminTabVisible
        {
            get
            {
                return this.tabItem_SSPAdmin.Visible;
            }
            set
            {
                // Same pairing as SiteTabVisible. Follow changes with SetSelectedTabToAVisibleTab.
                this.tabItem_SSPAdmin.Visible = value;
                tabItem_SSPAdmin.AttachedControl.Visible = value;
            }
        }
        #endregion

        #region Empty Groups
        public void HideEmptyGroups()
        {
            foreach (DevComponents.DotNetBar.TabItem thisTab in tabControl1.Tabs)
            {
                // Only tabs that are currently visible are processed, so groups on hidden tabs
                // keep their expanded state. Set tab visibility before calling this.
                if (thisTab.Visible)
                {
                    HideEmptyGroups(thisTab.AttachedControl);
                }
            }
        }
        // recursive
        private void HideEmptyGroups(Control parent)
        {
            // Groups are collapsed, not made invisible: for each list inside an ExpandablePanel,
            // that panel's Expanded is set to whether the list has any items.
            bool hasItems = false;
            Control lvexParent;
            foreach (Control c in parent.Controls)
            {
                if (c is DevComponents.DotNetBar.Controls.ListViewEx)
                {
                    
                    // the parent is the group - make the group hide/visible
                    lvexParent = c.Parent;
                    // Lists whose direct parent is not an ExpandablePanel are left alone. An empty
                    // list gives Expanded false and a list with 3 items gives true, so a group
                    // that gains items later is expanded again on the next call.
                    if (lvexParent is DevComponents.DotNetBar.ExpandablePanel)
                    {
                        if (((DevComponents.DotNetBar.Controls.ListViewEx)c).Items.Count == 0)
                        {                  
                            hasItems = false;
                        }
                        else
                        {
                            hasItems = true;
                        }
                        ((DevComponents.DotNetBar.ExpandablePanel)lvexParent).Expanded = hasItems;
                    }
                }
                else if (c.Controls.Count > 0)
                {
                    // Controls that are not lists but have children are searched recursively. List
                    // views themselves are not entered.
                    HideEmptyGroups(c);
                }
            }
        }

        #endregion
        

        private void listViewEx_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            // Owner-draw handler for the link lists. The cast assumes it is attached only to
            // ListViewEx controls.
            DevComponents.DotNetBar.Controls.ListViewEx lvex = (DevComponents.DotNetBar.Controls.ListViewEx)sender;
            if (lvex.Visible)
            {
                // Hot marks the row under the mouse, which gets an underlined copy of its font so
                // it looks like a hyperlink. The Underline check avoids building a new Font on
                // every repaint in the same state.
                if ((e.State & ListViewItemStates.Hot) == ListViewItemStates.Hot)
                {
                    if (!e.Item.Font.Underline)
                    {
                        Font ft = new Font(e.Item.Font, FontStyle.Underline);
                        e.Item.Font = ft;
                    }
                }
                else 
                {
                    // When the row is no longer hot, the underline is removed. FontStyle.Regular
                    // clears every style, not only the underline, so a bold item font would come
                    // back plain.
                    if (e.Item.Font.Underline)
                    {
                        Font ft = new Font(e.Item.Font, FontStyle.Regular);
                        e.Item.Font = ft;
                    }
                }
            }
           
            // Background and text are drawn in every case, including for an invisible list, where
            // the font is left untouched.
            e.DrawBackground();
            e.DrawText();
        }

        private void listViewEx_SearchResults_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            // Column 0 holds the link title and gets the same hover underline as
            // listViewEx_DrawItem, but reads the state from ItemState.
            if (e.ColumnIndex == 0)
            {
                DevComponents.DotNetBar.Controls.ListViewEx lvex = (DevComponents.DotNetBar.Controls.ListViewEx)sender;
                if (lvex.Visible)
                {
                    if ((e.ItemState & ListViewItemStates.Hot) == ListViewItemStates.Hot)
                    {
                        if (!e.Item.Font.Underline)
                        {
                            Font ft = new Font(e.Item.Font, FontStyle.Underline);
                            e.Item.Font = ft;
                        }
                    }
                    else
                    {
                        if (e.Item.Font.Underline)
                        {
                            Font ft = new Font(e.Item.Font, FontStyle.Regular);
                            e.Item.Font = ft;
                        }
                    }
                }

                e.DrawBackground();
                e.DrawText();
            }

            // Column 1, the keyword text, is drawn as it is, with no hover styling. No other
            // column index is drawn by this handler.
            if (e.ColumnIndex == 1)
            {
                e.DrawBackground();
                e.DrawText();
            }
        }

        private void listViewEx_MouseClick(object sender, MouseEventArgs e)
        {
            // Acts on the first selected item only. The cast throws if a list holds plain
            // ListViewItem entries rather than LinkListViewItem.
            DevComponents.DotNetBar.Controls.ListViewEx lvex = (DevComponents.DotNetBar.Controls.ListViewEx)sender;
            LinkListViewItem lvi = null;
            if (lvex.SelectedItems.Count > 0)
            {
                lvi = (LinkListViewItem)lvex.SelectedItems[0];
                if (lvi != null)
                {
                    // A right click opens the link menu at the click point, with the item stored
                    // in both menu entries' Tag. Any other button opens the link in the same
                    // window.
                    if (e.Button == MouseButtons.Right)
                    {
                        this.toolStripMenuItem_Open.Tag = lvi;
                        this.toolStripMenuItem_OpenNewWindow.Tag = lvi;
                        this.contextMenuStrip_Link.Show(lvex, e.X, e.Y);
                    }
                    else
                    {
                        OpenLink(lvi, false);
                    }
                    // Clears the selection so no highlight remains and the list looks unchanged
                    // after a click.
                    lvi.Selected = false;
                }
            }
        }

        private void OpenLink(LinkListViewItem lvi, bool newWindow)
        {
            // Invokes every registered LinkClicked handler in registration order, passing the item
            // and the window flag. With no handler registered the delegate is null and this throws
            // NullReferenceException.
            this.m_LinkClickedDelegate(lvi, newWindow);
        }



        private void flowLayoutPanel_SizeChanged(object sender, EventArgs e)
        {
            // Keeps undocked children as wide as the flow panel minus 2 pixels, so a panel 300
            // wide gives children 298 wide. Docked children are skipped because docking already
            // sizes them.
            Control flp = (Control)sender;
            foreach (Control c in flp.Controls)
            {
                if (c.Dock == DockStyle.None)
                {
                    c.Width = flp.Width - 2;
                }
            }
        }

        private void listViewEx_SizeChanged(object sender, EventArgs e)
        {
            DevComponents.DotNetBar.Controls.ListViewEx lvex = (DevComponents.DotNetBar.Controls.ListViewEx)sender;
            // Stretches the first column to the list's client width less 8 pixels, so a client
            // width of 250 gives a column of 242.
            lvex.Columns[0].Width = lvex.ClientRectangle.Width - 8;
        }

        private void listViewEx_SearchResults_SizeChanged(object sender, EventArgs e)
        {
 
        }

        /// <summary>
        /// Handler type that receives the clicked item and whether it should open in a new window.
        /// RegisterLinkClickedDelegate accepts handlers of this type.
        /// </summary>
        public delegate void LinkClicked(LinkListViewItem lvi, bool newWindow);
        /// <summary>
        /// Parameterless handler type stored by RegisterSearchClosedDelegate.
        /// </summary>
        public delegate void SearchClosed();
    }
}
