/*
 * Loads admin links from the settings file into memory and files them onto the tab pages of
 * controlQuickAdmin by Type and Group, showing only those that fit the node chosen in siteBrowser.
 * OnLoad prepares the settings file, loads the links and wires the tree and link-click callbacks;
 * tmrStart then fills the tree once. Each tree selection reloads the links when the version
 * changes and always calls ApplyFilter, which rebuilds every list view, the search results and the
 * tab visibility. A clicked link goes through NavigateCommand to LaunchLink, which opens it either
 * in an external process or in a new browser tab. All browser tabs share Panel2 of
 * splitContainer1, and the selected tab decides which one is visible.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using BBS.TracerX;
using System.Threading;
using System.Text.RegularExpressions;

using Melretro.SqlAdminToolset.Core;
using Melretro.PointAdmin.Common;
using Melretro.PointAdmin.Common.Controls;
using Melretro.PointAdmin.Common.BaseForms;

using DevComponents.DotNetBar;

namespace Melretro.PointAdmin.QuickLink
{
	/// <summary>
	/// Main window of the tool. It uses menuFile, panelTop and the other title controls inherited
	/// from BaseMainForm, and overrides its FarmsChanged hook to rebuild the tree.
	/// </summary>
	public class QuickLinkMainForm : BaseMainForm
	{

        public const string TIMES_USED_KEY = "TimesUsed";
        public const string TIMES_USED_FULL_URL_KEY = "FullUrl";
        public const string TIMES_USED_COUNT_KEY = "Count";
        public const string TIMES_USED_MENUPATH_KEY = "MenuPath";

        /// <summary>
        /// Part of the settings file name built in OnLoad. Changing it makes the program open a
        /// different file, so settings saved under the old number are no longer read.
        /// </summary>
        private const int SETTINGS_VER_THIS_RELEASE = 3;

        /// <summary>
        /// The using(Log.InfoCall()) and using(Log.VerboseCall()) blocks below put each method's
        /// run in its own scope in the trace log.
        /// </summary>
        protected static readonly Logger Log = Logger.GetLogger("QuickLinkMainForm");

        /// <summary>
        /// Search words entered by the user. Only buttonX_Go_Click sets it and only SearchClosed
        /// clears it. ApplyFilter builds search results just while it is non-empty.
        /// </summary>
        private string m_searchText = string.Empty;

        /// <summary>
        /// Every link read for the current version. LoadCommandsToMemory replaces the list as a
        /// whole. ApplyFilter adds these same objects, not copies, to the category list views,
        /// which is why it must clear those views before adding them again.
        /// </summary>
        private List<LinkListViewItem> m_AllLinks = new List<LinkListViewItem>();
        /// <summary>
        /// Version of the node last selected in the tree. TreeViewAfterSelected compares against it
        /// so that links are reread from settings only when the version actually changes.
        /// </summary>
        private string m_selectedSpVersion = string.Empty;
        /// <summary>
        /// Browser tabs opened by LaunchLink, in opening order. tabMain_TabItemClose removes
        /// entries. tabList is never stored here, so loops over this list touch only browser tabs.
        /// </summary>
        private List<TabItem> m_TabItems = new List<TabItem>();

        private DateTime m_LastFilterChanged = System.DateTime.Now;
        private IContainer components;

        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ContextMenuStrip ctxMenuList;
        private System.Windows.Forms.ToolStripMenuItem fodler1ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem testToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip ctxTopTen;
        private System.Windows.Forms.Timer tmrStart;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private DevComponents.DotNetBar.RibbonControl ribbon;
        private DevComponents.DotNetBar.RibbonPanel ribbonPanel1;
        private DevComponents.DotNetBar.RibbonBar ribbonBarFilter;
        private DevComponents.DotNetBar.Controls.TextBoxX txtFilterCommand;
        private DevComponents.DotNetBar.RibbonBar ribbonBarAction;
        private DevComponents.DotNetBar.RibbonTabItem ribbonTabItemAlerts;
        private DevComponents.DotNetBar.Office2007StartButton office2007StartButton1;
        private DevComponents.DotNetBar.ItemContainer itemContainer1;
        private DevComponents.DotNetBar.ItemContainer itemContainer2;
        private DevComponents.DotNetBar.ItemContainer itemContainer3;
        private DevComponents.DotNetBar.ButtonItem buttonItem2;
        private DevComponents.DotNetBar.ButtonItem buttonItem3;
        private DevComponents.DotNetBar.ButtonItem buttonItem4;
        private DevComponents.DotNetBar.ButtonItem buttonItem5;
        private DevComponents.DotNetBar.ButtonItem buttonItem6;
        private DevComponents.DotNetBar.ButtonItem buttonItem7;
        private DevComponents.DotNetBar.GalleryContainer galleryContainer1;
        private DevComponents.DotNetBar.LabelItem labelItem8;
        private DevComponents.DotNetBar.ButtonItem buttonItem8;
        private DevComponents.DotNetBar.ButtonItem buttonItem9;
        private DevComponents.DotNetBar.ButtonItem buttonItem10;
        private DevComponents.DotNetBar.ButtonItem buttonItem11;
        private DevComponents.DotNetBar.ItemContainer itemContainer4;
        private DevComponents.DotNetBar.ButtonItem buttonItem12;
        private DevComponents.DotNetBar.ButtonItem buttonItem13;
        private DevComponents.DotNetBar.ButtonItem buttonItem1;
        private DevComponents.DotNetBar.TabStrip tabMain;
        private DevComponents.DotNetBar.TabItem tabList;
        private Melretro.PointAdmin.Common.Controls.SiteBrowserUserControl siteBrowser;
        private System.Windows.Forms.Timer tmrKeyPressFilter;
        private System.Windows.Forms.ListView lvw;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private DevComponents.DotNetBar.ButtonItem btnBack;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox txtURL;
        private System.Windows.Forms.TextBox txtSite;
        private System.Windows.Forms.TextBox txtCommand;
        private DevComponents.DotNetBar.LabelX labelX2;
        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.ButtonItem btnCommands;
        private DevComponents.DotNetBar.ButtonItem btnForward;
        private controlQuickAdmin controlQuickAdmin1;
        private DevComponents.DotNetBar.ButtonX buttonX_Go;
        private DevComponents.DotNetBar.LabelItem labelItem1;
        private DevComponents.DotNetBar.LabelX labelX3;

		#region Windows Form Designer generated code

        /// <summary>
        /// Builds the form and then adds two entries to the inherited File menu. The entries are
        /// appended after InitializeComponent, because the menu and the rest of the form exist only
        /// once that has run.
        /// </summary>
        public QuickLinkMainForm()
		{
			using( Log.InfoCall() )
            {
    			//
    			// Required for Windows Form Designer support
    			//
    			InitializeComponent();

                menuFile.DropDownItems.Add("&Manage Links...", null, new EventHandler(menuFileManageLinks_Click));
                menuFile.DropDownItems.Add("&Configure Sites...", null, new EventHandler(menuFileConfigureSites_Click));
            }
        }

        /// <summary>
        /// Shows the link editor modally. The using block disposes the dialog as soon as it closes,
        /// and only then are the links reread.
        /// </summary>
        private void menuFileManageLinks_Click(object sender, EventArgs e)
        {
            using (LoadUrls dlg = new LoadUrls())
            {
                dlg.ShowDialog(this);
            }
            // OK has saved the list: show it as it now stands (after Cancel it is the same).
            LoadCommandsToMemory();
            // LoadCommandsToMemory refills m_AllLinks and clears lvw only. Without this call the
            // controlQuickAdmin views would keep showing the old item objects.
            ApplyFilter();
        }

        /// <summary>
        /// Shows the site configuration dialog modally. Nothing is reloaded here after it closes.
        /// </summary>
        private void menuFileConfigureSites_Click(object sender, EventArgs e)
        {
            using (ConfigureSites dlg = new ConfigureSites())
            {
                dlg.ShowDialog(this);
            }
        }

		#endregion

        /// <summary>
        /// Order matters here. The settings file must be initialized before LoadCommandsToMemory
        /// reads URLs.Count from AppSettings, and the tree handlers are attached here, before
        /// tmrStart first loads the tree, so the first TreeReloaded event is caught.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Joins the product short name, the release number and "Settings.xml". For example, a
            // short name "Abc" gives "Abc3Settings.xml".
            string settingsFilename = string.Format("{0}{1}Settings.xml",
                                CoreGlobals.shortProductName,
                                QuickLinkMainForm.SETTINGS_VER_THIS_RELEASE.ToString());
            
            AppSettings.InitializeSettingFileInAppDataFolder(settingsFilename, false);

            // If siteBrowser has no selected version yet, LoadAllLinks skips the version test and
            // keeps every entry.
            LoadCommandsToMemory();

            siteBrowser.TreeviewAfterSelected += new TreeViewEventHandler(TreeViewAfterSelected);
            siteBrowser.TreeReloaded += new EventHandler(TreeReloadedHandler);

            // Clicks on links inside controlQuickAdmin arrive at NavigateCommand, and closing its
            // search view clears m_searchText through SearchClosed.
            controlQuickAdmin1.RegisterLinkClickedDelegate(new controlQuickAdmin.LinkClicked(NavigateCommand));
            controlQuickAdmin1.RegisterSearchClosedDelegate(new controlQuickAdmin.SearchClosed(SearchClosed));
        }

        /// <summary>
        /// Only forgets the search words. The results already shown stay until the next
        /// ApplyFilter, which then builds none.
        /// </summary>
        private void SearchClosed()
        {
            m_searchText = string.Empty;
        }

        /// <summary>
        /// Runs after the tree has been (re)loaded. It tries to reselect the node saved under
        /// LastSelectedNode by TreeViewAfterSelected, then refilters and updates the title and
        /// address from whatever node is now selected. It does not reload links, so m_AllLinks
        /// keeps the version it was last loaded for.
        /// </summary>
        private void TreeReloadedHandler(object sender, EventArgs e)
        {
            using (Log.InfoCall())
            {
                siteBrowser.AttemptSetFocus(AppSettings.GetSetting("LastSelectedNode", string.Empty));

                ApplyFilter();
                controlQuickAdmin1.Title = siteBrowser.SelectedTitle;
                txtURL.Text = siteBrowser.SelectedUrl;
            }
        }

        /// <summary>
        /// Reacts to a node being picked in the tree. It refreshes links and views, remembers the
        /// node for the next start and returns the display to the commands list. Any exception is
        /// logged and not shown to the user.
        /// </summary>
        private void TreeViewAfterSelected(object sender, TreeViewEventArgs e)
        {
            using (Log.InfoCall())
            {
                try
                {
                    // Case-insensitive compare. Moving between two nodes with the same version
                    // string keeps m_AllLinks as it is, because LoadAllLinks filters only by
                    // version.
                    if (string.Compare(m_selectedSpVersion, siteBrowser.SelectedSpVersion, true) != 0)
                    {
                        m_selectedSpVersion = siteBrowser.SelectedSpVersion;
                        LoadCommandsToMemory();
                    }

                    // Runs on every selection, even when the version is unchanged, because
                    // IsInObject's choice depends on the selected node's type, title and URL.
                    ApplyFilter();

                    // The URL is saved and the file written at once, so TreeReloadedHandler can
                    // restore this node after a later load.
                    AppSettings.SetValue("LastSelectedNode", siteBrowser.SelectedUrl);
                    AppSettings.SaveSettingsFile();

                    // Brings the commands list to the front after a selection, even if a browser
                    // tab was showing.
                    tabMain.SelectedTab = tabList;
                    controlQuickAdmin1.Title = siteBrowser.SelectedTitle;
                    txtURL.Text = siteBrowser.SelectedUrl;
                }
                catch (Exception ex)
                {
                    Logging.LogError("Exception occurred TreeViewAfterSelected: {0}", ex);
                }
            }
        }

        /// <summary>
        /// Reloads links into memory only. The list views keep their items until ApplyFilter runs.
        /// </summary>
        private void FillList()
        {
            using (Log.InfoCall())
            {
                LoadCommandsToMemory();
            }
        }

        /// <summary>
        /// Rebuilds every link view from m_AllLinks. It first empties all views and the search
        /// results. It then sends each link that IsInObject accepts to the view named by its Type
        /// and Group, copies search matches into the results, and finally shows only the tab pages
        /// that received links.
        /// </summary>
        private void ApplyFilter()
        {
            using (Log.InfoCall())
            {
                try
                {
                    // Splits the search text on single spaces and drops the empty parts that
                    // repeated spaces leave. For example, "site  owner" splits into "site", "",
                    // "owner" and keeps "site" and "owner".
                    List<string> sFilters = new List<string>();
                    if (m_searchText.Length > 0)
                    {
                        string[] sarr = Regex.Split(m_searchText, " ");

                        foreach (string s in sarr)
                        {
                            if (s.Length > 0)
                                sFilters.Add(s);
                        }
                    }


                    lvw.Items.Clear();

                    // Every Clear and Add below runs between this call and EndUpdateListViews at
                    // the end of the loop.
                    controlQuickAdmin1.BeginUpdateListViews();
                    // All category views are emptied before refilling. A ListViewItem can belong
                    // to only one ListView at a time, and the same m_AllLinks objects are about to
                    // be added again.
                    controlQuickAdmin1.ListViewLookAndFeel.Items.Clear();
                    controlQuickAdmin1.ListViewUserAndPermissions.Items.Clear();
                    controlQuickAdmin1.ListViewGalleries.Items.Clear();
                    controlQuickAdmin1.ListViewAdministration.Items.Clear();
                    controlQuickAdmin1.ListViewSiteSearch.Items.Clear();
                    controlQuickAdmin1.ListViewSCAdmin.Items.Clear();
                    controlQuickAdmin1.ListViewSCSearch.Items.Clear();
                    controlQuickAdmin1.ListViewSCCache.Items.Clear();
                    controlQuickAdmin1.ListViewSCUserAndPermissions.Items.Clear();
                    controlQuickAdmin1.ListViewSCVariations.Items.Clear();
                    controlQuickAdmin1.ListViewSCGalleries.Items.Clear();

                    controlQuickAdmin1.ListViewCAOBackupAndRestore.Items.Clear();
                    controlQuickAdmin1.ListViewCAOContentDeployment.Items.Clear();
                    controlQuickAdmin1.ListViewCAODataConfiguration.Items.Clear();
                    controlQuickAdmin1.ListViewCAOGlobalConfiguration.Items.Clear();
                    controlQuickAdmin1.ListViewCAOLoggingAndReporting.Items.Clear();
                    controlQuickAdmin1.ListViewCAOSecurityConfiguration.Items.Clear();
                    controlQuickAdmin1.ListViewCAOTopologyAndServices.Items.Clear();
                    controlQuickAdmin1.ListViewCAOOverview.Items.Clear();
                    controlQuickAdmin1.ListViewCAOUpgradeAndMigration.Items.Clear();

                    controlQuickAdmin1.ListViewCAMOverview.Items.Clear();
                    controlQuickAdmin1.ListViewCAMApplicationSecurity.Items.Clear();
                    controlQuickAdmin1.ListViewCAMExternalServiceConnections.Items.Clear();
                    controlQuickAdmin1.ListViewCAMInfoPathFormsServices.Items.Clear();
                    controlQuickAdmin1.ListViewCAMOfficeSharePointServerSharedServices.Items.Clear();
                    controlQuickAdmin1.ListViewCAMSearch.Items.Clear();
                    controlQuickAdmin1.ListViewCAMSharePointSiteManagement.Items.Clear();
                    controlQuickAdmin1.ListViewCAMSharePointWebApplicationManagement.Items.Clear();
                    controlQuickAdmin1.ListViewCAMWorkflowManagement.Items.Clear();

                    controlQuickAdmin1.ListViewUserProfilesAndMySites.Items.Clear();
                    controlQuickAdmin1.ListViewSearch.Items.Clear();
                    controlQuickAdmin1.ListViewOfficeSharePointUsageReporting.Items.Clear();
                    controlQuickAdmin1.ListViewAudiences.Items.Clear();
                    controlQuickAdmin1.ListViewExcelServicesSettings.Items.Clear();
                    controlQuickAdmin1.ListViewBusinessDataCatalog.Items.Clear();

                    controlQuickAdmin1.ClearSearchResults();


                    // Each flag records whether a tab page got links in this pass. site, sitecoll
                    // and ssp are set for any accepted link of that Type, even with an unknown
                    // Group. ca and cao are set per Group, so a Central Admin link with an unknown
                    // Group sets neither.
                    bool site = false;
                    bool sitecoll = false;
                    bool ca = false;
                    bool cao = false;
                    bool ssp = false;
                    foreach (LinkListViewItem item in m_AllLinks)
                    {
                        item.SetLvItemCommandOnly();

                        // Search results are an extra view. A link is listed there when any search
                        // word matches, independent of whether IsInObject accepts it for the
                        // category views.
                        if (!string.IsNullOrEmpty(m_searchText))
                        {
                            if (IsInSearch(sFilters, item))
                            {
                                // A copy is added because the original may also go into a category
                                // view, and one ListViewItem cannot sit in two ListViews. The link
                                // fields are assigned explicitly so the copy carries them whatever
                                // Clone itself copies.
                                LinkListViewItem newItem = (LinkListViewItem)item.Clone();
                                newItem.Command = item.Command;
                                newItem.Description = item.Description;
                                newItem.Group = item.Group;
                                newItem.Type = item.Type;
                                newItem.Url = item.Url;
                                newItem.SpVersion = item.SpVersion;
                                controlQuickAdmin1.AddSearchResultsItem(newItem);
                            }
                        }

                        // The search words do not narrow the category views. Only the selected
                        // tree node decides what goes into them.
                        bool addIt = IsInObject(item);
                        if (addIt)
                        {

                            // Group is matched in upper case, so "Look and Feel" and "LOOK AND
                            // FEEL" land in the same view. Type, by contrast, is compared exactly,
                            // and a link whose Type matches none of the four names is placed
                            // nowhere.
                            string group = item.Group.ToUpper();
                            if (item.Type == "Site")
                            {
                                // The same scheme holds for every Type below. A Group named
                                // DELETED is silently skipped, and any other unknown Group raises
                                // a warning box, once per such link on every ApplyFilter call.
                                site = true;
                                if (group == "LOOK AND FEEL")
                                {
                                    // Look and Feel
                                    controlQuickAdmin1.ListViewLookAndFeel.Items.Add(item); 
                                }
                                else if (group == "USERS AND PERMISSIONS")
                                {
                                    // User and Permissions - SITE
                                    controlQuickAdmin1.ListViewUserAndPermissions.Items.Add(item); 
                                }
                                else if (group == "SITE ADMINISTRATION")
                                {
                                    controlQuickAdmin1.ListViewAdministration.Items.Add(item); 
                                }
                                else if (group == "GALLERIES")
                                {
                                    controlQuickAdmin1.ListViewGalleries.Items.Add(item); 
                                }
                                else if (group == "SEARCH")
                                {
                                    controlQuickAdmin1.ListViewSiteSearch.Items.Add(item); 
                                }
                                else if (group != "DELETED")
                                    Messaging.ShowWarning(string.Format("Found unsupport Group: '{0}' for command '{1}'", item.Group, item.Command));
                            }
                            else if (item.Type == "Site Collection")
                            {
                                sitecoll = true;
                                if (group == "USERS AND PERMISSIONS")
                                {
                                    controlQuickAdmin1.ListViewSCUserAndPermissions.Items.Add(item); 
                                }
                                else if (group == "SEARCH")
                                {
                                    controlQuickAdmin1.ListViewSCSearch.Items.Add(item); 
                                }
                                else if (group == "ADMINISTRATION")
                                {
                                    controlQuickAdmin1.ListViewSCAdmin.Items.Add(item); 
                                }
                                else if (group == "GALLERIES")
                                {
                                    controlQuickAdmin1.ListViewSCGalleries.Items.Add(item); 
                                }
                                else if (group == "CACHE")
                                {
                                    controlQuickAdmin1.ListViewSCCache.Items.Add(item); 
                                }
                                else if (group == "VARIATIONS")
                                {
                                    controlQuickAdmin1.ListViewSCVariations.Items.Add(item); 
                                }
                                else if (group != "DELETED")
                                    Messaging.ShowWarning(string.Format("Found unsupport Group: '{0}' for command '{1}'", item.Group, item.Command));
                            }
                            else if (item.Type == "Central Admin")
                            {
                                // OVERVIEW is the one Group shown on two pages, management and
                                // operations. It therefore sets both flags and needs its own copy
                                // for the second view.
                                if (group == "OVERVIEW")
                                {
                                    cao = true;
                                    ca = true;
                                    controlQuickAdmin1.ListViewCAMOverview.Items.Add(item); 
                                    // Cloned for the same reason as the search results: the
                                    // original item is already in ListViewCAMOverview.
                                    LinkListViewItem newItem = (LinkListViewItem)item.Clone();
                                    newItem.Command = item.Command;
                                    newItem.Description = item.Description;
                                    newItem.Group = item.Group;
                                    newItem.Type = item.Type;
                                    newItem.Url = item.Url;
                                    newItem.SpVersion = item.SpVersion;
                                    controlQuickAdmin1.ListViewCAOOverview.Items.Add(newItem); 
                                }
                                else if (group == "TOPOLOGY AND SERVICES")
                                {
                                    cao = true;
                                    controlQuickAdmin1.ListViewCAOTopologyAndServices.Items.Add(item); 
                                }
                                else if (group == "SECURITY CONFIGURATION")
                                {
                                    cao = true;
                                    controlQuickAdmin1.ListViewCAOSecurityConfiguration.Items.Add(item); 
                                }
                                else if (group == "LOGGING AND REPORTING")
                                {
                                    cao = true;
                                    controlQuickAdmin1.ListViewCAOLoggingAndReporting.Items.Add(item); 
                                }
                                else if (group == "UPGRADE AND MIGRATION")
                                {
                                    cao = true;
                                    controlQuickAdmin1.ListViewCAOUpgradeAndMigration.Items.Add(item); 
                                }
                                else if (group == "GLOBAL CONFIGURATION")
                                {
                                    cao = true;
                                    controlQuickAdmin1.ListViewCAOGlobalConfiguration.Items.Add(item); 
                                }
                                else if (group == "BACKUP AND RESTORE")
                                {
                                    cao = true;
                                    controlQuickAdmin1.ListViewCAOBackupAndRestore.Items.Add(item); 
                                }
                                else if (group == "DATA CONFIGURATION")
                                {
                                    cao = true;
                                    controlQuickAdmin1.ListViewCAODataConfiguration.Items.Add(item); 
                                }
                                else if (group == "CONTENT DEPLOYMENT")
                                {
                                    cao = true;
                                    controlQuickAdmin1.ListViewCAOContentDeployment.Items.Add(item); 
                                }
                                else if (group == "SHAREPOINT WEB APPLICATION MANAGEMENT")
                                {
                                    ca = true;
                                    controlQuickAdmin1.ListViewCAMSharePointWebApplicationManagement.Items.Add(item); 
                                }
                                else if (group == "SHAREPOINT SITE MANAGEMENT")
                                {
                                    ca = true;
                                    controlQuickAdmin1.ListViewCAMSharePointSiteManagement.Items.Add(item); 
                                }
                                else if (group == "SEARCH")
                                {
                                    ca = true;
                                    controlQuickAdmin1.ListViewCAMSearch.Items.Add(item); 
                                }
                                else if (group == "INFOPATH FORMS SERVICES")
                                {
                                    ca = true;
                                    controlQuickAdmin1.ListViewCAMInfoPathFormsServices.Items.Add(item); 
                                }
                                else if (group == "OFFICE SHAREPOINT SERVER SHARED SERVICES")
                                {
                                    ca = true;
                                    controlQuickAdmin1.ListViewCAMOfficeSharePointServerSharedServices.Items.Add(item); 
                                }
                                else if (group == "APPLICATION SECURITY")
                                {
                                    ca = true;
                                    controlQuickAdmin1.ListViewCAMApplicationSecurity.Items.Add(item); 
                                }
                                else if (group == "EXTERNAL SERVICE CONNECTIONS")
                                {
                                    ca = true;
                                    controlQuickAdmin1.ListViewCAMExternalServiceConnections.Items.Add(item); 
                                }
                                else if (group == "WORKFLOW MANAGEMENT")
                                {
                                    ca = true;
                                    controlQuickAdmin1.ListViewCAMWorkflowManagement.Items.Add(item); 
                                }
                                else if (group != "DELETED")
                                    Messaging.ShowWarning(string.Format("Found unsupport Group: '{0}' for command '{1}'", item.Group, item.Command));
                            }
                            else if (item.Type == "SSP Admin")
                            {
                                // SSP Admin links set the flag before their Group is checked, so
                                // even a DELETED one makes the SSP tab visible.
                                ssp = true;
                                if (group == "USER PROFILES AND MY SITES")
                                {
                                    controlQuickAdmin1.ListViewUserProfilesAndMySites.Items.Add(item); 
                                }
                                else if (group == "SEARCH")
                                {
                                    controlQuickAdmin1.ListViewSearch.Items.Add(item); 
                                }
                                else if (group == "OFFICE SHAREPOINT USAGE REPORTING")
                                {
                                    controlQuickAdmin1.ListViewOfficeSharePointUsageReporting.Items.Add(item); 
                                }
                                else if (group == "AUDIENCES")
                                {
                                    controlQuickAdmin1.ListViewAudiences.Items.Add(item); 
                                }
                                else if (group == "EXCEL SERVICES SETTINGS")
                                {
                                    controlQuickAdmin1.ListViewExcelServicesSettings.Items.Add(item); 
                                }
                                else if (group == "BUSINESS DATA CATALOG")
                                {
                                    controlQuickAdmin1.ListViewBusinessDataCatalog.Items.Add(item); 
                                }
                                else if (group != "DELETED")
                                    Messaging.ShowWarning(string.Format("Found unsupport Group: '{0}' for command '{1}'", item.Group, item.Command));
                            }
                        }
                        // Runs once per link. It reads only tab and browser state, so each pass
                        // gives the same result.
                        SetButtonsEnabled();
                    }
                    controlQuickAdmin1.EndUpdateListViews();
                    // Tab visibility is set from the flags only after the loop, when all five are
                    // final. SetSelectedTabToAVisibleTab is called after all five are assigned.
                    controlQuickAdmin1.SiteCollectionTabVisible = sitecoll;
                    controlQuickAdmin1.CentralAdminManagementTabVisible = ca;
                    controlQuickAdmin1.CentralAdminOperationTabVisible = cao;
                    controlQuickAdmin1.SSPAdminTabVisible = ssp;
                    controlQuickAdmin1.SiteTabVisible = site;
                    controlQuickAdmin1.SetSelectedTabToAVisibleTab();

                    // Passed even when empty, which is the case after SearchClosed or before any
                    // search.
                    controlQuickAdmin1.ShowSearchResults(m_searchText);
                }
                catch (Exception ex)
                {
                    // On an exception the views keep whatever was added up to that point.
                    Log.ErrorFormat("Exception occurred ApplyFilter: {0}", ex);
                }
            }


        }

        /// <summary>
        /// True when any one search word appears in the lower-cased Command, Url and Description,
        /// joined with no separator. A word can therefore match across a field boundary: Command
        /// "Site" and Url "/x.aspx" give "site/x.aspx", which contains "e/x". An empty word list
        /// matches everything. A null field throws, and that link then counts as no match.
        /// </summary>
        private bool IsInSearch(List<string> sFilters, LinkListViewItem lvi)
        {
            using( Log.VerboseCall() )
            { 
                bool isInSearch = false;
                try
                {
                    string s = string.Join(string.Empty, 
                                           new string[]{lvi.Command.ToLower(), lvi.Url.ToLower(), lvi.Description.ToLower()});
                    
                    if (sFilters.Count == 0)
                    {
                        isInSearch = true;
                    }
                    else
                    {
                        foreach (string f in sFilters)
                        {
                            if (s.IndexOf(f.ToLower()) >= 0)
                            {
                                isInSearch = true;
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred IsInSearch: {0}", ex);
                    isInSearch = false;
                }


                return isInSearch;
            }
        }

        /// <summary>
        /// Decides whether a link fits the selected node. A farm accepts every link. A site or web
        /// accepts only Central Admin links if its title contains "central administration".
        /// Otherwise it accepts only SSP Admin links if its URL contains "ssp/admin". Otherwise a
        /// site collection accepts Site and Site Collection links, and a web accepts Site links
        /// only. Any other node type, and any exception, gives false.
        /// </summary>
        private bool IsInObject(LinkListViewItem lvi)
        {
            using (Log.VerboseCall())
            {
                bool addIt = true;
                try
                {
                    bool isSiteColl = false;
                    bool isinCaoMain = false;
                    bool isinSSP = false;
                    bool ismainscreen = false;

                    if (addIt)
                    {
                        SpObjectTypesEnum selectedObjectType = siteBrowser.SelectedObjectType;
                        if (selectedObjectType == SpObjectTypesEnum.SpFarm)
                        {
                            addIt = true;
                        }
                        else
                        {
                            addIt = false;
                            ismainscreen = selectedObjectType == SpObjectTypesEnum.SpWeb ||
                                           selectedObjectType == SpObjectTypesEnum.SpSite;
                            if (ismainscreen)
                            {
                                // The title test comes first. A node whose title names central
                                // administration and whose URL also contains "ssp/admin" is
                                // treated as Central Admin.
                                isinCaoMain = siteBrowser.SelectedTitle.ToLower().IndexOf("central administration") >= 0;
                                isinSSP = siteBrowser.SelectedUrl.ToLower().IndexOf("ssp/admin") >= 0;
                                isSiteColl = selectedObjectType == SpObjectTypesEnum.SpSite;

                                if (isinCaoMain)
                                {
                                    addIt = lvi.Type == "Central Admin";
                                }
                                else if (isinSSP)
                                {
                                    addIt = lvi.Type == "SSP Admin";
                                }
                                else if (isSiteColl)
                                {
                                    addIt = lvi.Type == "Site" || lvi.Type == "Site Collection";
                                }
                                else
                                {
                                    addIt = lvi.Type == "Site";
                                }
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred IsInObject: {0}", ex);
                    addIt = false;
                }
                return addIt;

            }


        }
        /// <summary>
        /// True only when the link both matches the search words and fits the selected node,
        /// checked in that order. Errors count as false.
        /// </summary>
        private bool ShouldAddLink(List<string> sFilters, LinkListViewItem lvi)
        {
            using (Log.VerboseCall())
            {
                bool addIt = false;
                try
                {
                    addIt = IsInSearch(sFilters, lvi);
                    if (addIt)
                    { 
                        addIt = IsInObject(lvi);
                    }

                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred ShouldAddLink: {0}", ex);
                    addIt = false;
                }
                return addIt;

            }
        }

        /// <summary>
        /// Clears the old list before replacing it. Items from it may still sit in
        /// controlQuickAdmin's views until the next ApplyFilter clears them.
        /// </summary>
        public void LoadCommandsToMemory()
        {
            lvw.Items.Clear();
            m_AllLinks.Clear();

            m_AllLinks = LoadAllLinks();
        }

        /// <summary>
        /// Default form, which applies the version test against the tree selection.
        /// </summary>
        public List<LinkListViewItem> LoadAllLinks()
        {
            return LoadAllLinks(true);
        }
        /// <summary>
        /// Reads links numbered 1 to URLs.Count from the settings. With checkSpVersion false, every
        /// entry is kept whatever its version.
        /// </summary>
        public List<LinkListViewItem> LoadAllLinks(bool checkSpVersion)
        {
            List<LinkListViewItem> newList = new List<LinkListViewItem>();

            // A missing count reads as "0", so nothing is loaded. A non-numeric value makes
            // Convert.ToInt32 throw, which this method does not catch.
            int count = Convert.ToInt32(AppSettings.GetSetting("URLs.Count", "0"));

            // The URL's xml starts at 1, not at 0
            for (int i = 1; i <= count; i++)
            {
                string sKey = XmlSettings.MakeKey("URLs", i, "SharePointVersion");
                string spVersion = AppSettings.GetSetting(sKey, string.Empty);
                // An entry with no SharePointVersion is always kept, as is every entry while the
                // tree has no selected version. Otherwise the selected version is parsed, and the
                // entry is kept when its version text contains the major number as a substring.
                // For example, a selection of "3.1" has major 3, so "2,3" is kept, "13" is also
                // kept and "4" is skipped. A selected version that Version cannot parse throws
                // here.
                if (checkSpVersion)
                {
                    if (!string.IsNullOrEmpty(spVersion))
                    {
                        if (!string.IsNullOrEmpty(siteBrowser.SelectedSpVersion))
                        {
                            Version v = new Version(siteBrowser.SelectedSpVersion);
                            if (!spVersion.Contains(v.Major.ToString()))
                            {
                                continue;
                            }
                        }
                    }
                }
                sKey = XmlSettings.MakeKey("URLs", i, "Type");
                string sType = AppSettings.GetSetting(sKey, string.Empty);
                // Entries without a Type are skipped entirely.
                if (sType != string.Empty)
                {
                    sKey = XmlSettings.MakeKey("URLs", i, "Group");
                    string sGroup = AppSettings.GetSetting(sKey, string.Empty);
                    sKey = XmlSettings.MakeKey("URLs", i, "Caption");
                    string sCaption = AppSettings.GetSetting(sKey, string.Empty);

                    sKey = XmlSettings.MakeKey("URLs", i, "URL");
                    string sUrl = AppSettings.GetSetting(sKey, string.Empty);

                    sKey = XmlSettings.MakeKey("URLs", i, "Keywords");
                    string sKeywords = AppSettings.GetSetting(sKey, string.Empty);
                    // Both caption and URL must be non-empty, or the entry is dropped. Keywords
                    // are stored as Description, which IsInSearch searches.
                    if ( (sCaption.Length > 0) && (sUrl.Length > 0) )
                    {
                        LinkListViewItem ni = new LinkListViewItem();
                        ni.Type = sType;
                        ni.Group = sGroup;
                        ni.Command = sCaption;
                        ni.Url = sUrl;
                        ni.Description = sKeywords;
                        ni.SpVersion = spVersion;
                        newList.Add(ni);
                    }
                }
            }
            return newList;
        }

        #region Event Handlers

        private void Form_Main_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
        }

        // Initialize
        private void tmrStart_Tick(object sender, EventArgs e)
        {
            // tmrStart is turned off first, so this 2000 ms timer fires once and the tree loads
            // only after the form has had time to show.
            tmrStart.Enabled = false;

            // Replaces the designer setting of SpWeb alone with both sites and webs.
            siteBrowser.AllowedSpObjectTypes = SpObjectTypesEnum.SpSite | SpObjectTypesEnum.SpWeb;
            siteBrowser.LoadTreeviewFromSettings();
        }

        /// <summary>
        /// All browsers are docked to fill Panel2, one on top of another. On the Commands tab lvw
        /// is shown and every browser is hidden. On a browser tab lvw is hidden and only that tab's
        /// browser is shown, and the address box follows it. SetInfoBar(null) does nothing, so the
        /// address box keeps its last text on the Commands tab.
        /// </summary>
        private void tabMain_SelectedTabChanged(object sender, TabStripTabChangedEventArgs e)
        {
            if (e.NewTab == tabList)
            {
                lvw.Visible = true;
                SetInfoBar(null);

                foreach (TabItem ti in m_TabItems)
                {
                    WebBrowserSpCommand wb = ti.Tag as WebBrowserSpCommand;
                    if (wb != null)
                    {
                        wb.Visible = false;
                    }
                }
            }
            else
            {
                lvw.Visible = false;
                foreach (TabItem ti in m_TabItems)
                {
                    WebBrowserSpCommand wb = ti.Tag as WebBrowserSpCommand;
                    if (wb != null)
                    {
                        wb.Visible = e.NewTab == ti;
                        if (e.NewTab == ti)
                        {
                            SetInfoBar(wb);
                        }
                    }
                }

            }
            SetButtonsEnabled();

        }

        /// <summary>
        /// Copies the given browser's address into txtURL. A null browser leaves the box unchanged.
        /// </summary>
        private void SetInfoBar(WebBrowserSpCommand wb)
        {
            using (Log.InfoCall())
            {
                try
                {
                    if (wb != null)
                    {
                        // Until a page has loaded (under Mono, whose WebBrowser loads nothing, for
                        // good) Url is null: the address is the one the tab was opened with.
                        txtURL.Text = (wb.Url != null) ? wb.Url.AbsoluteUri : wb.OpenedUrl;
                    }
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred SetInfoBar: {0}", ex);
                }
            }
        }

        /// <summary>
        /// False when no tab is selected, when the selected tab has no browser (the Commands tab),
        /// or when reading the state throws.
        /// </summary>
        private bool CanGoBack()
        {
            using (Log.InfoCall())
            {
                bool canGo = false;
                try
                {
                    TabItem ti = tabMain.SelectedTab;
                    if (ti != null)
                    {
                        WebBrowserSpCommand wb = ti.Tag as WebBrowserSpCommand;
                        if (wb != null)
                        {
                            if (wb.CanGoBack)
                            {
                                canGo = true;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred CanGoBack: {0}", ex);
                }
                return canGo;
            }
        }
        /// <summary>
        /// Same checks as CanGoBack, applied to forward history.
        /// </summary>
        private bool CanGoForward()
        {
            using (Log.InfoCall())
            {
                bool canGo = false;
                try
                {
                    TabItem ti = tabMain.SelectedTab;
                    if (ti != null)
                    {
                        WebBrowserSpCommand wb = ti.Tag as WebBrowserSpCommand;
                        if (wb != null)
                        {
                            if (wb.CanGoForward)
                            {
                                canGo = true;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred CanGoForward: {0}", ex);
                }
                return canGo;
            }
        }

        private void lvw_DoubleClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Opens a link against the node selected in the tree, not the node the link came from.
        /// With newWindow it starts an external browser process with the combined address.
        /// Otherwise it adds a closable tab holding a new WebBrowserSpCommand in Panel2 and
        /// navigates it. Any exception is shown in a message box with its full text.
        /// </summary>
        private void LaunchLink(LinkListViewItem lvi, bool newWindow)
        {
            try
            {
                string baseSiteUrl = siteBrowser.SelectedUrl;
                string baseSiteTitle = siteBrowser.SelectedTitle;
                string sCommand = lvi.Command;
                string sUrl = lvi.Url;

                string URL = StringHelper.PathCombine(baseSiteUrl, sUrl);

                if (newWindow)
                {
                    Process p = new Process();
                    p.StartInfo.FileName = "iexplore";
                    p.StartInfo.Arguments = URL;
                    p.StartInfo.CreateNoWindow = false;
                    p.Start();
                }
                else
                {
                    // Close buttons are turned on for the strip but kept off for tabList, so only
                    // browser tabs can be closed.
                    tabList.CloseButtonVisible = false;
                    tabMain.CloseButtonOnTabsVisible = true;
                    tabMain.CloseButtonPosition = eTabCloseButtonPosition.Right;
                    TabItem ti = new TabItem();
                    ti.Text = "Browser";
                    ti.CloseButtonVisible = true;

                    // Detaching before attaching keeps exactly one subscription, although this
                    // code runs on every launch.
                    tabMain.TabItemClose -= new TabStrip.UserActionEventHandler(tabMain_TabItemClose);
                    tabMain.TabItemClose += new TabStrip.UserActionEventHandler(tabMain_TabItemClose);

                    WebBrowserSpCommand wbNew = new WebBrowserSpCommand();

                    wbNew.SiteTitle = baseSiteTitle;
                    wbNew.CommandCaption = sCommand;
                    wbNew.OpenedUrl = URL;
                    wbNew.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(wbNew_DocumentCompleted);
                    splitContainer1.Panel2.Controls.Add(wbNew);

                    wbNew.Dock = DockStyle.Fill;
                    wbNew.BringToFront();

                    // The tab and browser point at each other. Tab changes and Back/Forward go
                    // from tab to browser, and DocumentCompleted goes from browser to tab.
                    ti.Tag = wbNew;
                    wbNew.Tag = ti;
                    tabMain.Tabs.Add(ti);
                    tabMain.SelectedTab = ti;

                    m_TabItems.Add(ti);

                    // Called before Navigate, so the address box shows OpenedUrl while the page
                    // loads.
                    SetInfoBar(wbNew);
                    wbNew.Navigate(URL);


                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }



        }

        // When a browser tab is closed, remove it from the splitcontainer
        private void tabMain_TabItemClose(object sender, TabStripActionEventArgs e)
        {
            // The tab to close is found by hit-testing the current mouse position in tabMain. If
            // the pointer is over no tab, nothing is removed.
            Logging.LogInfo("Closing tab item ");
            Point pointOnScreen = Control.MousePosition;
            Point pointOnDesktop = new Point(pointOnScreen.X, Control.MousePosition.Y);
            Point pointOnClient = tabMain.PointToClient(pointOnDesktop);

            TabItem closingTab = tabMain.HitTest(pointOnClient.X, pointOnClient.Y);

            if (closingTab != null)
            {
                WebBrowserSpCommand wb = closingTab.Tag as WebBrowserSpCommand;
                if (wb != null)
                {
                    // The browser control is taken out of Panel2 before the tab is removed, so it
                    // no longer covers the other browsers, and is released.
                    splitContainer1.Panel2.Controls.Remove(wb);
                    wb.Dispose();
                }

                // Removed from m_TabItems as well, so later tab switches no longer touch this
                // browser.
                m_TabItems.Remove(closingTab);
                tabMain.Tabs.Remove(closingTab);
            }
        }

        /// <summary>
        /// Updates a browser tab after a document finishes loading. The tab text is the page title
        /// cut to 14 characters, so "Site Settings - Home" becomes "Site Settings ". The address
        /// box changes only if this tab is the selected one.
        /// </summary>
        private void wbNew_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            try
            {
                WebBrowserSpCommand wb = sender as WebBrowserSpCommand;
                Log.InfoFormat("wbNew_DocumentCompleted - {0}\r\nOriginal URL: {1}", e.Url.AbsoluteUri, wb.StartUrl);
                TabItem ti = wb.Tag as TabItem;
                if (ti != null)
                {
                    string txt = wb.DocumentTitle;
                    if (txt.Length > 14)
                    {
                        txt = txt.Substring(0, 14);
                    }
                    ti.Text = txt;

                    // StartUrl is set once, from the first completed address that is not a
                    // javascript: URL, and only while it is still the empty string.
                    if ((wb.StartUrl == string.Empty) && (e.Url.AbsoluteUri.ToLower().IndexOf("javascript:") < 0))
                    {
                        wb.StartUrl = e.Url.AbsoluteUri;
                    }
                    if (tabMain.SelectedTab == ti)
                    {
                        SetInfoBar(wb);
                    }
                }
                
                SetButtonsEnabled();
            }
            catch (Exception ex)
            {
                Logging.LogError("Exception occurred wbNew_DocumentCompleted: {0}", ex);
            }
        }

        /// <summary>
        /// Back and Forward are enabled only on a browser tab with history in that direction.
        /// Commands is enabled on any tab other than the Commands list.
        /// </summary>
        private void SetButtonsEnabled()
        {
            btnBack.Enabled = (tabMain.SelectedTab != tabList) && CanGoBack();
            btnForward.Enabled = (tabMain.SelectedTab != tabList) && CanGoForward();
            btnCommands.Enabled = !(tabMain.SelectedTab == tabList);
        }
        private bool FarmSelected()
        {
            return (siteBrowser.SelectedObjectType == SpObjectTypesEnum.SpFarm);
        }
        private void btnNavigate_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Opens a link only when a non-farm node is selected and IsInObject accepts the link for
        /// it. Otherwise it asks the user to pick a suitable node, naming the link's Type. For
        /// example, a "Site Collection" link gives "Please select a Site Collection from the tree
        /// on the left.", and the two admin Types get longer names.
        /// </summary>
        private void NavigateCommand(LinkListViewItem lvi, bool newWindow)
        {
            if (FarmSelected() ||
                !IsInObject(lvi))
            {
                string sNodeKind = lvi.Type;
                switch (lvi.Type)
                {
                    case "Central Admin":
                        sNodeKind = "Central Administration site";
                        break;
                    case "SSP Admin":
                        sNodeKind = "Shared Services (SSP) site";
                        break;
                }
                Messaging.ShowInformation(string.Format("Please select a {0} from the tree on the left.", sNodeKind));
            }
            else
            {

                LaunchLink(lvi, newWindow);
            }
        }

        /// <summary>
        /// Steps the selected browser tab back one page. On the Commands tab nothing happens, and
        /// errors are only logged.
        /// </summary>
        private void btnBack_Click(object sender, System.EventArgs e)
        {
            using (Log.InfoCall())
            {
                try
                {
                    if (tabMain.SelectedTab != tabList)
                    {
                        WebBrowserSpCommand wb = tabMain.SelectedTab.Tag as WebBrowserSpCommand;
                        if (wb != null)
                        {
                            wb.GoBack();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred btnBack_Click: {0}", ex);
                }
            }
        }

        /// <summary>
        /// Mirror of btnBack_Click for forward history.
        /// </summary>
        private void btnForward_Click(object sender, System.EventArgs e)
        {
            using (Log.InfoCall())
            {
                try
                {
                    if (tabMain.SelectedTab != tabList)
                    {
                        WebBrowserSpCommand wb = tabMain.SelectedTab.Tag as WebBrowserSpCommand;
                        if (wb != null)
                        {
                            wb.GoForward();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred btnForward_Click: {0}", ex);
                }
            }
        }


        private void btnCommands_Click(object sender, EventArgs e)
        {
            SelectCommandsTab();
        }

        /// <summary>
        /// Returns to the Commands tab. Errors are logged.
        /// </summary>
        private void SelectCommandsTab()
        {
            using (Log.InfoCall())
            {
                try
                {
                    tabMain.SelectedTab = tabList;
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred: {0}", ex);
                }
            }

        }


        #endregion


        private void QuickLinkMainForm_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        /// <summary>
        /// Rebuilds the tree after the farm list changes. ClearSiteCollCache is on only for this
        /// reload and is reset afterwards, so later loads keep their cache. ApplyFilter then
        /// refilters against the current selection.
        /// </summary>
        protected override void FarmsChanged()
        {
            siteBrowser.ClearSiteCollCache = true;
            siteBrowser.LoadTreeviewFromSettings();
            siteBrowser.ClearSiteCollCache = false;
            ApplyFilter();

        }

        private void lvw_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetButtonsEnabled();
        }

        private void txtFilterCommand_TextChanged(object sender, EventArgs e)
        {

        }

        private void tmrKeyPressFilter_Tick(object sender, EventArgs e)
        {
        }

        private void QuickLinkMainForm_Resize(object sender, EventArgs e)
        {
            using (Log.InfoCall())
            { 
            }
        }

        /// <summary>
        /// Stretches the address box to the panel's right edge, leaving a 10 px margin. For
        /// example, a panel 707 px wide and a box at left 65 give a width of 632.
        /// </summary>
        private void panel1_Resize(object sender, EventArgs e)
        {
            using (Log.InfoCall())
            {
                try
                {
                    int w = panel1.Width - txtURL.Left - 10;
                    txtURL.Size = new Size(w, txtURL.Height);
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred QuickLinkMainForm_Resize: {0}", ex);
                }
            }
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// The search words are taken only here, so typing in txtFilterCommand alone filters
        /// nothing. After filtering, the Commands tab is brought forward so the results can be
        /// seen.
        /// </summary>
        private void buttonX_Go_Click(object sender, EventArgs e)
        {
            m_searchText = txtFilterCommand.Text;
            ApplyFilter();
            SelectCommandsTab();

        }

        private void txtFilterCommand_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the search box acts like the Go button. Handled marks the key as dealt
            // with.
            if (e.KeyCode == Keys.Return)
            {
                buttonX_Go_Click(null, null);
                e.Handled = true;
            }
        }

        /// <summary>
        /// components owns the timers, the image list and the context menus created with it in
        /// InitializeComponent, and they are disposed here with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuickLinkMainForm));
            this.ctxTopTen = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.panelBottom = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.siteBrowser = new Melretro.PointAdmin.Common.Controls.SiteBrowserUserControl();
            this.controlQuickAdmin1 = new Melretro.PointAdmin.QuickLink.controlQuickAdmin();
            this.lvw = new System.Windows.Forms.ListView();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.tabMain = new DevComponents.DotNetBar.TabStrip();
            this.tabList = new DevComponents.DotNetBar.TabItem(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.txtURL = new System.Windows.Forms.TextBox();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.txtSite = new System.Windows.Forms.TextBox();
            this.txtCommand = new System.Windows.Forms.TextBox();
            this.ribbon = new DevComponents.DotNetBar.RibbonControl();
            this.ribbonPanel1 = new DevComponents.DotNetBar.RibbonPanel();
            this.ribbonBarFilter = new DevComponents.DotNetBar.RibbonBar();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.buttonX_Go = new DevComponents.DotNetBar.ButtonX();
            this.txtFilterCommand = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelItem1 = new DevComponents.DotNetBar.LabelItem();
            this.ribbonBarAction = new DevComponents.DotNetBar.RibbonBar();
            this.btnBack = new DevComponents.DotNetBar.ButtonItem();
            this.btnForward = new DevComponents.DotNetBar.ButtonItem();
            this.btnCommands = new DevComponents.DotNetBar.ButtonItem();
            this.ribbonTabItemAlerts = new DevComponents.DotNetBar.RibbonTabItem();
            this.office2007StartButton1 = new DevComponents.DotNetBar.Office2007StartButton();
            this.itemContainer1 = new DevComponents.DotNetBar.ItemContainer();
            this.itemContainer2 = new DevComponents.DotNetBar.ItemContainer();
            this.itemContainer3 = new DevComponents.DotNetBar.ItemContainer();
            this.buttonItem2 = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItem3 = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItem4 = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItem5 = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItem6 = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItem7 = new DevComponents.DotNetBar.ButtonItem();
            this.galleryContainer1 = new DevComponents.DotNetBar.GalleryContainer();
            this.labelItem8 = new DevComponents.DotNetBar.LabelItem();
            this.buttonItem8 = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItem9 = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItem10 = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItem11 = new DevComponents.DotNetBar.ButtonItem();
            this.itemContainer4 = new DevComponents.DotNetBar.ItemContainer();
            this.buttonItem12 = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItem13 = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItem1 = new DevComponents.DotNetBar.ButtonItem();
            this.ctxMenuList = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.fodler1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.testToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.tmrStart = new System.Windows.Forms.Timer(this.components);
            this.tmrKeyPressFilter = new System.Windows.Forms.Timer(this.components);
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTitle)).BeginInit();
            this.panelBottom.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.ribbon.SuspendLayout();
            this.ribbonPanel1.SuspendLayout();
            this.ribbonBarFilter.SuspendLayout();
            this.ctxMenuList.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Size = new System.Drawing.Size(952, 52);
            this.labelTitle.Text = "<b><font size=\"+6\"> <font color=\"#fd4703\">Melretro SharePoint admin toolset</font>" +
    "</font></b>";
            this.labelSubtitle.Text = "";
            this.pictureBoxTitle.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxTitle.Image")));
            // 
            // ctxTopTen
            // 
            this.ctxTopTen.Name = "ctxMenuList";
            this.ctxTopTen.Size = new System.Drawing.Size(61, 4);
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.splitContainer1);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBottom.Location = new System.Drawing.Point(0, 76);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Padding = new System.Windows.Forms.Padding(6, 3, 6, 6);
            this.panelBottom.Size = new System.Drawing.Size(952, 641);
            this.panelBottom.TabIndex = 21;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(6, 3);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.siteBrowser);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.controlQuickAdmin1);
            this.splitContainer1.Panel2.Controls.Add(this.lvw);
            this.splitContainer1.Panel2.Controls.Add(this.tabMain);
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
            this.splitContainer1.Panel2.Controls.Add(this.ribbon);
            this.splitContainer1.Size = new System.Drawing.Size(940, 632);
            this.splitContainer1.SplitterDistance = 229;
            this.splitContainer1.TabIndex = 21;
            // 
            // siteBrowser
            // 
            this.siteBrowser.AllowedSpObjectTypes = Melretro.PointAdmin.Common.Controls.SpObjectTypesEnum.SpWeb;
            this.siteBrowser.ClearSiteCollCache = false;
            this.siteBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.siteBrowser.Location = new System.Drawing.Point(0, 0);
            this.siteBrowser.Name = "siteBrowser";
            this.siteBrowser.Size = new System.Drawing.Size(229, 632);
            this.siteBrowser.TabIndex = 0;
            // 
            // controlQuickAdmin1
            // 
            this.controlQuickAdmin1.BackColor = System.Drawing.Color.Transparent;
            this.controlQuickAdmin1.CentralAdminManagementTabVisible = true;
            this.controlQuickAdmin1.CentralAdminOperationTabVisible = true;
            this.controlQuickAdmin1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.controlQuickAdmin1.Location = new System.Drawing.Point(0, 160);
            this.controlQuickAdmin1.MobileSiteURL = "";
            this.controlQuickAdmin1.Name = "controlQuickAdmin1";
            this.controlQuickAdmin1.SearchResultTitle = "Search Results";
            this.controlQuickAdmin1.SiteCollectionTabVisible = true;
            this.controlQuickAdmin1.SiteTabVisible = true;
            this.controlQuickAdmin1.SiteURL = "";
            this.controlQuickAdmin1.Size = new System.Drawing.Size(707, 472);
            this.controlQuickAdmin1.SSPAdminTabVisible = true;
            this.controlQuickAdmin1.TabIndex = 46;
            this.controlQuickAdmin1.Title = "Central Administration";
            this.controlQuickAdmin1.Version = "";
            // 
            // lvw
            // 
            this.lvw.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6,
            this.columnHeader1});
            this.lvw.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lvw.FullRowSelect = true;
            this.lvw.GridLines = true;
            this.lvw.HideSelection = false;
            this.lvw.Location = new System.Drawing.Point(0, 233);
            this.lvw.Name = "lvw";
            this.lvw.Size = new System.Drawing.Size(706, 130);
            this.lvw.TabIndex = 43;
            this.lvw.UseCompatibleStateImageBehavior = false;
            this.lvw.View = System.Windows.Forms.View.Details;
            this.lvw.DoubleClick += new System.EventHandler(this.lvw_DoubleClick);
            this.lvw.SelectedIndexChanged += new System.EventHandler(this.lvw_SelectedIndexChanged);
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Type";
            this.columnHeader4.Width = 110;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Command";
            this.columnHeader5.Width = 255;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Keywords";
            this.columnHeader6.Width = 235;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "URL";
            this.columnHeader1.Width = 200;
            // 
            // tabMain
            // 
            this.tabMain.AutoSelectAttachedControl = true;
            this.tabMain.CanReorderTabs = false;
            this.tabMain.CloseButtonOnTabsAlwaysDisplayed = false;
            this.tabMain.CloseButtonVisible = false;
            this.tabMain.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabMain.Location = new System.Drawing.Point(0, 135);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedTab = this.tabList;
            this.tabMain.SelectedTabFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.tabMain.Size = new System.Drawing.Size(707, 25);
            this.tabMain.Style = DevComponents.DotNetBar.eTabStripStyle.Office2007Document;
            this.tabMain.TabIndex = 39;
            this.tabMain.TabLayoutType = DevComponents.DotNetBar.eTabLayoutType.FixedWithNavigationBox;
            this.tabMain.Tabs.Add(this.tabList);
            this.tabMain.Text = "tabStrip1";
            this.tabMain.SelectedTabChanged += new DevComponents.DotNetBar.TabStrip.SelectedTabChangedEventHandler(this.tabMain_SelectedTabChanged);
            // 
            // tabList
            // 
            this.tabList.Name = "tabList";
            this.tabList.Text = "Commands";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(215)))), ((int)(((byte)(255)))));
            this.panel1.Controls.Add(this.labelX2);
            this.panel1.Controls.Add(this.txtURL);
            this.panel1.Controls.Add(this.labelX1);
            this.panel1.Controls.Add(this.txtSite);
            this.panel1.Controls.Add(this.txtCommand);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 110);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(707, 25);
            this.panel1.TabIndex = 45;
            this.panel1.Resize += new System.EventHandler(this.panel1_Resize);
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // labelX2
            // 
            this.labelX2.AutoSize = true;
            this.labelX2.BackColor = System.Drawing.Color.Transparent;
            this.labelX2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.labelX2.Location = new System.Drawing.Point(13, 5);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(46, 15);
            this.labelX2.TabIndex = 41;
            this.labelX2.Text = "Address:";
            // 
            // txtURL
            // 
            this.txtURL.Location = new System.Drawing.Point(65, 3);
            this.txtURL.Name = "txtURL";
            this.txtURL.ReadOnly = true;
            this.txtURL.Size = new System.Drawing.Size(635, 20);
            this.txtURL.TabIndex = 4;
            // 
            // labelX1
            // 
            this.labelX1.AutoSize = true;
            this.labelX1.BackColor = System.Drawing.Color.Transparent;
            this.labelX1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.labelX1.Location = new System.Drawing.Point(512, 6);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(25, 15);
            this.labelX1.TabIndex = 40;
            this.labelX1.Text = "Site:";
            this.labelX1.Visible = false;
            // 
            // txtSite
            // 
            this.txtSite.Location = new System.Drawing.Point(552, 5);
            this.txtSite.Name = "txtSite";
            this.txtSite.ReadOnly = true;
            this.txtSite.Size = new System.Drawing.Size(148, 20);
            this.txtSite.TabIndex = 2;
            this.txtSite.Visible = false;
            // 
            // txtCommand
            // 
            this.txtCommand.Location = new System.Drawing.Point(346, 5);
            this.txtCommand.Name = "txtCommand";
            this.txtCommand.ReadOnly = true;
            this.txtCommand.Size = new System.Drawing.Size(148, 20);
            this.txtCommand.TabIndex = 0;
            this.txtCommand.Visible = false;
            // 
            // ribbon
            // 
            this.ribbon.Controls.Add(this.ribbonPanel1);
            this.ribbon.Dock = System.Windows.Forms.DockStyle.Top;
            this.ribbon.EnableQatPlacement = false;
            this.ribbon.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.ribbonTabItemAlerts});
            this.ribbon.KeyTipsEnabled = false;
            this.ribbon.KeyTipsFont = new System.Drawing.Font("Tahoma", 7F);
            this.ribbon.Location = new System.Drawing.Point(0, 0);
            this.ribbon.Name = "ribbon";
            this.ribbon.Padding = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this.ribbon.Size = new System.Drawing.Size(707, 110);
            this.ribbon.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.ribbon.TabGroupHeight = 14;
            this.ribbon.TabIndex = 37;
            this.ribbon.UseCustomizeDialog = false;
            // 
            // ribbonPanel1
            // 
            this.ribbonPanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.ribbonPanel1.Controls.Add(this.ribbonBarFilter);
            this.ribbonPanel1.Controls.Add(this.ribbonBarAction);
            this.ribbonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ribbonPanel1.Location = new System.Drawing.Point(0, 25);
            this.ribbonPanel1.Name = "ribbonPanel1";
            this.ribbonPanel1.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.ribbonPanel1.Size = new System.Drawing.Size(707, 83);
            this.ribbonPanel1.TabIndex = 1;
            // 
            // ribbonBarFilter
            // 
            this.ribbonBarFilter.AutoOverflowEnabled = true;
            this.ribbonBarFilter.AutoSizeItems = false;
            this.ribbonBarFilter.Controls.Add(this.txtFilterCommand);
            this.ribbonBarFilter.Controls.Add(this.labelX3);
            this.ribbonBarFilter.Controls.Add(this.buttonX_Go);
            this.ribbonBarFilter.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.labelItem1});
            this.ribbonBarFilter.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.ribbonBarFilter.Location = new System.Drawing.Point(324, 1);
            this.ribbonBarFilter.MinimumSize = new System.Drawing.Size(230, 60);
            this.ribbonBarFilter.Name = "ribbonBarFilter";
            this.ribbonBarFilter.Size = new System.Drawing.Size(237, 80);
            this.ribbonBarFilter.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.ribbonBarFilter.TabIndex = 2;
            this.ribbonBarFilter.Text = "Search";
            // 
            // labelX3
            // 
            this.labelX3.Location = new System.Drawing.Point(65, 18);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(129, 20);
            this.labelX3.TabIndex = 41;
            this.labelX3.Text = "Command or Keyword:";
            // 
            // buttonX_Go
            // 
            this.buttonX_Go.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX_Go.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.buttonX_Go.Image = ((System.Drawing.Image)(resources.GetObject("buttonX_Go.Image")));
            this.buttonX_Go.Location = new System.Drawing.Point(200, 34);
            this.buttonX_Go.Name = "buttonX_Go";
            this.buttonX_Go.Size = new System.Drawing.Size(24, 24);
            this.buttonX_Go.TabIndex = 40;
            this.buttonX_Go.Click += new System.EventHandler(this.buttonX_Go_Click);
            // 
            // txtFilterCommand
            // 
            this.txtFilterCommand.Border.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtFilterCommand.Border.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtFilterCommand.Border.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtFilterCommand.Border.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtFilterCommand.Border.Class = "TextBoxBorder";
            this.txtFilterCommand.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.txtFilterCommand.Location = new System.Drawing.Point(65, 36);
            this.txtFilterCommand.Name = "txtFilterCommand";
            this.txtFilterCommand.Size = new System.Drawing.Size(129, 20);
            this.txtFilterCommand.TabIndex = 38;
            this.txtFilterCommand.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFilterCommand_KeyDown);
            this.txtFilterCommand.TextChanged += new System.EventHandler(this.txtFilterCommand_TextChanged);
            // 
            // labelItem1
            // 
            this.labelItem1.Image = ((System.Drawing.Image)(resources.GetObject("labelItem1.Image")));
            this.labelItem1.Name = "labelItem1";
            // 
            // ribbonBarAction
            // 
            this.ribbonBarAction.AutoOverflowEnabled = true;
            this.ribbonBarAction.Dock = System.Windows.Forms.DockStyle.Left;
            this.ribbonBarAction.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.btnBack,
            this.btnForward,
            this.btnCommands});
            this.ribbonBarAction.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.ribbonBarAction.Location = new System.Drawing.Point(3, 0);
            this.ribbonBarAction.Name = "ribbonBarAction";
            this.ribbonBarAction.Size = new System.Drawing.Size(321, 80);
            this.ribbonBarAction.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.ribbonBarAction.TabIndex = 0;
            this.ribbonBarAction.Text = "Action";
            // 
            // btnBack
            // 
            this.btnBack.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.btnBack.Image = ((System.Drawing.Image)(resources.GetObject("btnBack.Image")));
            this.btnBack.ImageListSizeSelection = ((DevComponents.DotNetBar.eButtonImageListSelection)(-1));
            this.btnBack.ImagePaddingHorizontal = 8;
            this.btnBack.ImageSmall = ((System.Drawing.Image)(resources.GetObject("btnBack.ImageSmall")));
            this.btnBack.Name = "btnBack";
            this.btnBack.SubItemsExpandWidth = 14;
            this.btnBack.Text = "Back";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnForward
            // 
            this.btnForward.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.btnForward.Image = ((System.Drawing.Image)(resources.GetObject("btnForward.Image")));
            this.btnForward.ImageListSizeSelection = ((DevComponents.DotNetBar.eButtonImageListSelection)(-1));
            this.btnForward.ImagePaddingHorizontal = 8;
            this.btnForward.ImageSmall = ((System.Drawing.Image)(resources.GetObject("btnForward.ImageSmall")));
            this.btnForward.Name = "btnForward";
            this.btnForward.SubItemsExpandWidth = 14;
            this.btnForward.Text = "Forward";
            this.btnForward.Click += new System.EventHandler(this.btnForward_Click);
            // 
            // btnCommands
            // 
            this.btnCommands.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.btnCommands.Image = ((System.Drawing.Image)(resources.GetObject("btnCommands.Image")));
            this.btnCommands.ImageListSizeSelection = ((DevComponents.DotNetBar.eButtonImageListSelection)(-1));
            this.btnCommands.ImagePaddingHorizontal = 8;
            this.btnCommands.ImageSmall = ((System.Drawing.Image)(resources.GetObject("btnCommands.ImageSmall")));
            this.btnCommands.Name = "btnCommands";
            this.btnCommands.SubItemsExpandWidth = 14;
            this.btnCommands.Text = "Commands";
            this.btnCommands.Click += new System.EventHandler(this.btnCommands_Click);
            // 
            // ribbonTabItemAlerts
            // 
            this.ribbonTabItemAlerts.Checked = true;
            this.ribbonTabItemAlerts.ImageListSizeSelection = ((DevComponents.DotNetBar.eButtonImageListSelection)(-1));
            this.ribbonTabItemAlerts.ImagePaddingHorizontal = 8;
            this.ribbonTabItemAlerts.Name = "ribbonTabItemAlerts";
            this.ribbonTabItemAlerts.Panel = this.ribbonPanel1;
            this.ribbonTabItemAlerts.Text = "Quick Admin";
            // 
            // office2007StartButton1
            // 
            this.office2007StartButton1.AutoExpandOnClick = true;
            this.office2007StartButton1.CanCustomize = false;
            this.office2007StartButton1.HotTrackingStyle = DevComponents.DotNetBar.eHotTrackingStyle.Image;
            this.office2007StartButton1.Image = ((System.Drawing.Image)(resources.GetObject("office2007StartButton1.Image")));
            this.office2007StartButton1.ImageListSizeSelection = ((DevComponents.DotNetBar.eButtonImageListSelection)(-1));
            this.office2007StartButton1.ImagePaddingHorizontal = 2;
            this.office2007StartButton1.ImagePaddingVertical = 2;
            this.office2007StartButton1.Name = "office2007StartButton1";
            this.office2007StartButton1.ShowSubItems = false;
            this.office2007StartButton1.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer1});
            this.office2007StartButton1.Text = "&File";
            // 
            // itemContainer1
            // 
            this.itemContainer1.BackgroundStyle.Class = "RibbonFileMenuContainer";
            this.itemContainer1.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainer1.Name = "itemContainer1";
            this.itemContainer1.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer2,
            this.itemContainer4});
            // 
            // itemContainer2
            // 
            this.itemContainer2.BackgroundStyle.Class = "RibbonFileMenuTwoColumnContainer";
            this.itemContainer2.ItemSpacing = 0;
            this.itemContainer2.Name = "itemContainer2";
            this.itemContainer2.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer3,
            this.galleryContainer1});
            // 
            // itemContainer3
            // 
            this.itemContainer3.BackgroundStyle.Class = "RibbonFileMenuColumnOneContainer";
            this.itemContainer3.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainer3.MinimumSize = new System.Drawing.Size(120, 0);
            this.itemContainer3.Name = "itemContainer3";
            this.itemContainer3.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItem2,
            this.buttonItem3,
            this.buttonItem4,
            this.buttonItem5,
            this.buttonItem6,
            this.buttonItem7});
            // 
            // buttonItem2
            // 
            this.buttonItem2.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItem2.Image = ((System.Drawing.Image)(resources.GetObject("buttonItem2.Image")));
            this.buttonItem2.ImageListSizeSelection = ((DevComponents.DotNetBar.eButtonImageListSelection)(-1));
            this.buttonItem2.ImagePaddingHorizontal = 8;
            this.buttonItem2.Name = "buttonItem2";
            this.buttonItem2.SubItemsExpandWidth = 24;
            this.buttonItem2.Text = "&New";
            // 
            // buttonItem3
            // 
            this.buttonItem3.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItem3.Image = ((System.Drawing.Image)(resources.GetObject("buttonItem3.Image")));
            this.buttonItem3.ImageListSizeSelection = ((DevComponents.DotNetBar.eButtonImageListSelection)(-1));
            this.buttonItem3.ImagePaddingHorizontal = 8;
            this.buttonItem3.Name = "buttonItem3";
            this.buttonItem3.SubItemsExpandWidth = 24;
            this.buttonItem3.Text = "&Open...";
            // 
            // buttonItem4
            // 
            this.buttonItem4.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItem4.Image = ((System.Drawing.Image)(resources.GetObject("buttonItem4.Image")));
            this.buttonItem4.ImageListSizeSelection = ((DevComponents.DotNetBar.eButtonImageListSelection)(-1));
            this.buttonItem4.ImagePaddingHorizontal = 8;
            this.buttonItem4.Name = "buttonItem4";
            this.buttonItem4.SubItemsExpandWidth = 24;
            this.buttonItem4.Text = "&Save...";
            // 
            // buttonItem5
            // 
            this.buttonItem5.BeginGroup = true;
            this.buttonItem5.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItem5.Image = ((System.Drawing.Image)(resources.GetObject("buttonItem5.Image")));
            this.buttonItem5.ImageListSizeSelection = ((DevComponents.DotNetBar.eButtonImageListSelection)(-1));
            this.buttonItem5.ImagePaddingHorizontal = 8;
            this.buttonItem5.Name = "buttonItem5";
            this.buttonItem5.SubItemsExpandWidth = 24;
            this.buttonItem5.Text = "S&hare...";
            // 
            // buttonItem6
            // 
            this.buttonItem6.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItem6.Image = ((System.Drawing.Image)(resources.GetObject("buttonItem6.Image")));
            this.buttonItem6.ImageListSizeSelection = ((DevComponents.DotNetBar.eButtonImageListSelection)(-1));
            this.buttonItem6.ImagePaddingHorizontal = 8;
            this.buttonItem6.Name = "buttonItem6";
            this.buttonItem6.SubItemsExpandWidth = 24;
            this.buttonItem6.Text = "&Print...";
            // 
            // buttonItem7
            // 
            this.buttonItem7.BeginGroup = true;
            this.buttonItem7.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItem7.Image = ((System.Drawing.Image)(resources.GetObject("buttonItem7.Image")));
            this.buttonItem7.ImageListSizeSelection = ((DevComponents.DotNetBar.eButtonImageListSelection)(-1));
            this.buttonItem7.ImagePaddingHorizontal = 8;
            this.buttonItem7.Name = "buttonItem7";
            this.buttonItem7.SubItemsExpandWidth = 24;
            this.buttonItem7.Text = "&Close";
            // 
            // galleryContainer1
            // 
            this.galleryContainer1.BackgroundStyle.Class = "RibbonFileMenuColumnTwoContainer";
            this.galleryContainer1.EnableGalleryPopup = false;
            this.galleryContainer1.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.galleryContainer1.MinimumSize = new System.Drawing.Size(180, 240);
            this.galleryContainer1.MultiLine = false;
            this.galleryContainer1.Name = "galleryContainer1";
            this.galleryContainer1.PopupUsesStandardScrollbars = false;
            this.galleryContainer1.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.labelItem8,
            this.buttonItem8,
            this.buttonItem9,
            this.buttonItem10,
            this.buttonItem11});
            // 
            // labelItem8
            // 
            this.labelItem8.BorderSide = DevComponents.DotNetBar.eBorderSide.Bottom;
            this.labelItem8.BorderType = DevComponents.DotNetBar.eBorderType.Etched;
            this.labelItem8.CanCustomize = false;
            this.labelItem8.Name = "labelItem8";
            this.labelItem8.PaddingBottom = 2;
            this.labelItem8.PaddingTop = 2;
            this.labelItem8.Stretch = true;
            this.labelItem8.Text = "Recent Documents";
            // 
            // buttonItem8
            // 
            this.buttonItem8.ImageListSizeSelection = ((DevComponents.DotNetBar.eButtonImageListSelection)(-1));
            this.buttonItem8.ImagePaddingHorizontal = 8;
            this.buttonItem8.Name = "buttonItem8";
            this.buttonItem8.Text = "&1. Short News 5-7.rtf";
            // 
            // buttonItem9
            // 
            this.buttonItem9.ImageListSizeSelection = ((DevComponents.DotNetBar.eButtonImageListSelection)(-1));
            this.buttonItem9.ImagePaddingHorizontal = 8;
            this.buttonItem9.Name = "buttonItem9";
            this.buttonItem9.Text = "&2. Prospect Email.rtf";
            // 
            // buttonItem10
            // 
            this.buttonItem10.ImageListSizeSelection = ((DevComponents.DotNetBar.eButtonImageListSelection)(-1));
            this.buttonItem10.ImagePaddingHorizontal = 8;
            this.buttonItem10.Name = "buttonItem10";
            this.buttonItem10.Text = "&3. Customer Email.rtf";
            // 
            // buttonItem11
            // 
            this.buttonItem11.ImageListSizeSelection = ((DevComponents.DotNetBar.eButtonImageListSelection)(-1));
            this.buttonItem11.ImagePaddingHorizontal = 8;
            this.buttonItem11.Name = "buttonItem11";
            this.buttonItem11.Text = "&4. example.rtf";
            // 
            // itemContainer4
            // 
            this.itemContainer4.BackgroundStyle.Class = "RibbonFileMenuBottomContainer";
            this.itemContainer4.HorizontalItemAlignment = DevComponents.DotNetBar.eHorizontalItemsAlignment.Right;
            this.itemContainer4.Name = "itemContainer4";
            this.itemContainer4.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItem12,
            this.buttonItem13});
            // 
            // buttonItem12
            // 
            this.buttonItem12.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItem12.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.buttonItem12.Image = ((System.Drawing.Image)(resources.GetObject("buttonItem12.Image")));
            this.buttonItem12.ImageListSizeSelection = ((DevComponents.DotNetBar.eButtonImageListSelection)(-1));
            this.buttonItem12.ImagePaddingHorizontal = 8;
            this.buttonItem12.Name = "buttonItem12";
            this.buttonItem12.SubItemsExpandWidth = 24;
            this.buttonItem12.Text = "Opt&ions";
            // 
            // buttonItem13
            // 
            this.buttonItem13.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItem13.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.buttonItem13.Image = ((System.Drawing.Image)(resources.GetObject("buttonItem13.Image")));
            this.buttonItem13.ImageListSizeSelection = ((DevComponents.DotNetBar.eButtonImageListSelection)(-1));
            this.buttonItem13.ImagePaddingHorizontal = 8;
            this.buttonItem13.Name = "buttonItem13";
            this.buttonItem13.SubItemsExpandWidth = 24;
            this.buttonItem13.Text = "E&xit";
            // 
            // buttonItem1
            // 
            this.buttonItem1.ImageListSizeSelection = ((DevComponents.DotNetBar.eButtonImageListSelection)(-1));
            this.buttonItem1.ImagePaddingHorizontal = 8;
            this.buttonItem1.Name = "buttonItem1";
            this.buttonItem1.Text = "buttonItem1";
            // 
            // ctxMenuList
            // 
            this.ctxMenuList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fodler1ToolStripMenuItem});
            this.ctxMenuList.Name = "ctxMenuList";
            this.ctxMenuList.Size = new System.Drawing.Size(134, 26);
            // 
            // fodler1ToolStripMenuItem
            // 
            this.fodler1ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.testToolStripMenuItem});
            this.fodler1ToolStripMenuItem.Name = "fodler1ToolStripMenuItem";
            this.fodler1ToolStripMenuItem.Size = new System.Drawing.Size(133, 22);
            this.fodler1ToolStripMenuItem.Text = "Fodler458";
            // 
            // testToolStripMenuItem
            // 
            this.testToolStripMenuItem.Name = "testToolStripMenuItem";
            this.testToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
            this.testToolStripMenuItem.Text = "test458";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "check2.png");
            this.imageList1.Images.SetKeyName(1, "warning.png");
            this.imageList1.Images.SetKeyName(2, "error.png");
            this.imageList1.Images.SetKeyName(3, "Working.gif");
            this.imageList1.Images.SetKeyName(4, "graph_node.png");
            this.imageList1.Images.SetKeyName(5, "arrow_up_green.png");
            this.imageList1.Images.SetKeyName(6, "arrow_down_blue.png");
            // 
            // tmrStart
            // 
            this.tmrStart.Enabled = true;
            this.tmrStart.Interval = 2000;
            this.tmrStart.Tick += new System.EventHandler(this.tmrStart_Tick);
            // 
            // tmrKeyPressFilter
            // 
            this.tmrKeyPressFilter.Tick += new System.EventHandler(this.tmrKeyPressFilter_Tick);
            // 
            // QuickLinkMainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(952, 717);
            this.Controls.Add(this.panelBottom);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(0, 0);
            this.Name = "QuickLinkMainForm";
            this.Text = "Melretro SharePoint admin toolset (Community Technology Preview)";
            this.Resize += new System.EventHandler(this.QuickLinkMainForm_Resize);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.QuickLinkMainForm_KeyPress);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Form_Main_KeyUp);
            this.Controls.SetChildIndex(this.panelTop, 0);
            this.Controls.SetChildIndex(this.panelBottom, 0);
            this.panelTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTitle)).EndInit();
            this.panelBottom.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ribbon.ResumeLayout(false);
            this.ribbon.PerformLayout();
            this.ribbonPanel1.ResumeLayout(false);
            this.ribbonBarFilter.ResumeLayout(false);
            this.ctxMenuList.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
