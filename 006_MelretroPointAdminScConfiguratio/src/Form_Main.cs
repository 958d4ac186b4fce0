/*
 * Main window for browsing farms and site collections in a tree, showing one item's configuration,
 * and comparing several site collections side by side. Selecting a tree node loads a property
 * template into compareControl. The form then either shows the snapshot cached in SavedSnapshots
 * or queues a thread-pool job. That job fetches the properties through IpsaRelated.GetIpsaService,
 * builds a Snapshot and posts it back to the UI thread with BeginInvoke. Gathering several site
 * collections runs behind a modal progress dialog, which the worker closes by posting
 * WorkerThreadDone. Snapshots are saved to and reopened from a local database whose connection
 * m_Queries keeps open from OnLoad until Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;
using BBS.TracerX;

using Melretro.PointAdmin.Common;
using Melretro.PointAdmin.Common.BaseForms;
using Melretro.PointAdmin.Common.Controls;
using Melretro.SharePoint.Shared;
using Melretro.SharePoint.Provider;
using Melretro.SqlAdminToolset.Core;

namespace Melretro.PointAdmin.ScConfiguration
{
    /// <summary>
    /// Summary description for Form_Main.
    /// </summary>
    public class Form_Main : BaseMainForm
    {
        #region Constants

        /// <summary>
        /// Each CompareProperty built in GetFullPropSet and SetupCompareControlForFarm gets one of
        /// these strings as its category argument, so editing one relabels every property that uses
        /// it.
        /// </summary>
        const string CAT_SITE_COLL_INFORMATION = "Site Collection Information";
        const string CAT_SITE_COLL_SETTINGS = "Site Collection Settings";
        const string CAT_RECYCLEBIN = "Recycle Bin";
        const string CAT_SECURITY = "Security";
        const string CAT_AUDIT = "Audit Settings";
        const string CAT_QUOTA = "Quota";
        const string CAT_LOCK_STATUS = "Lock Status";
        const string CAT_PORTAL = "Portal";
        const string CAT_USAGE = "Usage";
        const string CAT_USAGE_CFG = "Usage Configuration";
        const string CAT_FARM_INFORMATION = "Farm Information";
        #endregion

        #region Members

        /// <summary>
        /// Passed to both IpsaRelated.GetIpsaService calls, in GetSiteCollectionProps and
        /// GetFarmInfo, so every service request made by this form uses these credentials.
        /// </summary>
        public AlternateCredentials altCreds = new AlternateCredentials();
        #endregion

        #region WinControls
        #region Local variables and constructor
        /// <summary>
        /// Lifecycle: ProgressBar_Initialize creates it, ProgressBar_Show runs it modally, and
        /// ProgressBar_Close hides, closes and nulls it. Between operations it is null, and
        /// ProgressBar_UpdateText does nothing while it is null.
        /// </summary>
        ToolProgressBarDialog _ProgressDialog = null;
        /// <summary>
        /// Owns the database connection that SetupDatabase opens and Dispose releases. It is used
        /// for saving snapshots and is handed to Form_OpenSnapshot for reading them back.
        /// </summary>
        Queries m_Queries = new Queries();
        /// <summary>
        /// OnLoad assigns it before any worker can run. Worker threads call it directly, and
        /// ProgressBar_UpdateText reuses it to marshal itself onto the UI thread.
        /// </summary>
        public DelegateUpdateProgressBar m_DelegateUpdateProgressBarText;
        #endregion
        private IContainer components;
        private System.Windows.Forms.Panel panelMiddle;
        private DevComponents.DotNetBar.Controls.GroupPanel groupResults;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.ImageList imageList1;
        private SiteBrowserUserControl siteBrowser;
        /// <summary>
        /// Becomes true once the user answers Yes to the 25-item warning. From then on
        /// ExcessiveCompareCountCheck stops asking for the rest of the form's lifetime.
        /// </summary>
        private bool _TooManySiteCollectionsWarningAccepted = false;

        #region Constructor
        public Form_Main()
        {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Setup order matters. The site browser must exist before the timer tick loads the tree,
        /// and the update delegate and database must be ready before any gather or save can start.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            AddSiteBrowserControl();
            // Seeds compareControl's snapshot template with the full site-collection property set.
            // Both gather workers later iterate m_TemplateCfgSnapshotCollection to decide which
            // properties go into a snapshot.
            this.compareControl.InitPropertiesSnapshotCollection(GetFullPropSet());
            // Timer ticks are only handled once the message loop runs, so the tree load in
            // tmrStart_Tick happens after OnLoad returns, about 250 ms later per the designer
            // interval.
            this.tmrStart.Enabled = true;
            this.m_DelegateUpdateProgressBarText = this.ProgressBar_UpdateText;
            // Exceptions from creating or opening the database are not caught here, so they
            // propagate out of OnLoad.
            SetupDatabase();
            SetupEventHandlers();

            ExportSetupMenu();
          }

        /// <summary>
        /// Hooks up the compare control's buttons and the tree's context menu; OnLoad calls this
        /// once.
        /// </summary>
        private void SetupEventHandlers()
        {
            this.compareControl.OpenSnapshotClicked += new EventHandler(compareControl_OpenSnapshotClicked);
            this.compareControl.AddToComparisonClicked += new EventHandler(compareControl_AddToComparisonClicked);
            this.compareControl.RefreshClicked += new EventHandler(compareControl_RefreshClicked);
            this.compareControl.SelectedTabIndexMelretro = 0;
            // Lets CompareControl persist a snapshot through this form's m_Queries without holding
            // the database itself.
            this.compareControl.m_SaveSnapshot = new CompareControl.SaveSnapshotDelegate(compareControlSaveSnapshot);
            // Enabled states are recomputed every time the menu opens, so they follow the current
            // selection and cache rather than the state at selection time.
            this.ctxMenuTree.Opening += new CancelEventHandler(ctxMenuTree_Opening);
        }

        /// <summary>
        /// Re-gathers every live snapshot in the comparison. Snapshots whose Live flag is false are
        /// left as they are, and each live one is rebuilt from the tree node stored in its Context.
        /// </summary>
        private void compareControl_RefreshClicked(object sender, EventArgs e)
        {
            using (Log.InfoCall())
            try
            {
                List<TreeNodeSpObject> nodes = new List<TreeNodeSpObject>();
                foreach (Snapshot snap in this.compareControl.AllSnapshots)
                {
                    // only deal with snapshots from live sources
                    if (snap.Live)
                    {
                        // this should be impossible, log accordingly
                        Logging.AssertLog(null != snap.Context,
                                Log, "Context was null {0}", snap.DisplayName);
                        if (null != snap.Context)
                        {
                            if (snap.Context is TreeNodeSpObject)
                            {
                                TreeNodeSpObject node = (snap.Context as TreeNodeSpObject);
                                nodes.Add(node);
                            }
                            else
                            {
                                Logging.AssertLog(Log, 
                                        "Context was not a TreeNodeSpObject {0}",
                                        snap.DisplayName);
                            }
                        }
                    }
                }
                // The wait cursor covers only this handler. The finally block resets it after
                // ProgressBar_Show returns, which is after the worker has closed the dialog.
                Cursor.Current = Cursors.WaitCursor;
                Log.InfoFormat("About to refresh {0} live snapshots", nodes.Count);
                // Queuing before the dialog exists still works. The worker reaches the UI only
                // through Invoke and BeginInvoke, and those calls cannot run until the UI thread
                // pumps messages inside ShowDialog. With an empty list the worker posts
                // WorkerThreadDone at once and the dialog closes straight away.
                ThreadPool.QueueUserWorkItem(this.GetSiteCollectionMultipleShowComparison, nodes);
                
                this.ProgressBar_Initialize(ProductConstants.ProgressGatherData);
                // Blocks in ShowDialog until WorkerThreadDone closes the dialog.
                this.ProgressBar_Show();
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Exception occurred compareControl_RefreshClicked: {0}", ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void ctxMenuTree_Opening(object sender, CancelEventArgs e)
        {
            TreeViewSetCtxMenuEnabled();
        }

        /// <summary>
        /// Sets each tree menu item from the selected node's type and the two snapshot collections.
        /// If nothing is selected, the items keep their previous states.
        /// </summary>
        private void TreeViewSetCtxMenuEnabled()
        {
            using ( Log.InfoCall() )
            try
            {
                if (null != this.siteBrowser.SelectedNode)
                {
                    // Only a farm node can add all of its child site collections at once.
                    this.ctxMnuScAddAllFarm.Enabled = (this.siteBrowser.SelectedObjectType == SpObjectTypesEnum.otFarm);

                    this.ctxMenuScAdmin.Enabled = (this.siteBrowser.SelectedObjectType == SpObjectTypesEnum.otSiteColl);

                    int snapIndex = 0;
                    // Add is enabled for a site collection whose snapshot is cached in
                    // SavedSnapshots but is not yet a live entry in AllSnapshots. For example,
                    // once a cached site collection has been added live, Add turns off while
                    // Refresh stays on.
                    this.ctxMnuScAdd.Enabled = (this.siteBrowser.SelectedObjectType == SpObjectTypesEnum.otSiteColl)
                        && (this.compareControl.SavedSnapshots.ContainsKey(this.siteBrowser.SelectedNode.SpGuid))
                        && (!this.compareControl.AllSnapshots.ContainsLiveSnapshot(this.siteBrowser.SelectedNode.SpGuid,
                            out snapIndex));


                    // bSnapshotSaved is true when this snapshot's key has already been saved,
                    // and the menu item below is enabled only when it is false. The result is one
                    // save per snapshot key per session.
                    bool bSnapshotSaved = false;
                    if (this.compareControl.SavedSnapshots.ContainsKey(this.siteBrowser.SelectedNode.SpGuid))
                    {
                        bSnapshotSaved = this.SnapshotsBeenSaved.Contains(this.compareControl.SavedSnapshots[this.siteBrowser.SelectedNode.SpGuid].MakeKey());
                    }
                    this.ctxMnuScSaveSnapshot.Enabled = (this.siteBrowser.SelectedObjectType == SpObjectTypesEnum.otSiteColl)
                                                        && (this.compareControl.SavedSnapshots.ContainsKey(this.siteBrowser.SelectedNode.SpGuid))
                                                        && (!bSnapshotSaved);

                    bool bEnableRefresh = false;
                    int index = 0;
                    // The || short-circuits, so ContainsLiveSnapshot is only evaluated when the
                    // node has no cached snapshot.
                    bool savedOrLive = this.compareControl.SavedSnapshots.ContainsKey(this.siteBrowser.SelectedNode.SpGuid)
                                        || this.compareControl.AllSnapshots.ContainsLiveSnapshot(this.siteBrowser.SelectedNode.SpGuid, out index);
                    if (this.siteBrowser.SelectedObjectType == SpObjectTypesEnum.otSiteColl)
                    {
                        bEnableRefresh = savedOrLive;
                    }
                    else if (this.siteBrowser.SelectedObjectType == SpObjectTypesEnum.otFarm)
                    {
                        // A farm can be refreshed only after its stats have been cached; farm
                        // stats never appear as live comparison entries.
                        bEnableRefresh = this.compareControl.SavedSnapshots.ContainsKey(this.siteBrowser.SelectedNode.SpGuid);
                    }
                    this.ctxMnuTreeRefresh.Enabled = bEnableRefresh;
                }
            }
            catch (Exception ex)
            {
                Logging.AssertLog(Log, "unexpected condition occurred:"+ex.ToString());
                Log.ErrorFormat("Exception occurred: {0}", ex);
            }
        }

        /// <summary>
        /// Same steps as TreeViewAfterSelected, but passes true so the cached snapshot is ignored
        /// and the data is fetched again.
        /// </summary>
        private void ctxMnuTreeRefresh_Click(object sender, EventArgs e)
        {
            if (this.siteBrowser.SelectedObjectType == SpObjectTypesEnum.otSiteColl)
            {
                SetupCompareControlForSiteColl();
                this.compareControl.CurrentlySelectedSingleGuid(this.siteBrowser.SelectedNode.SpGuid);
                GatherShowConfigurationSingle(true);
            }
            else if (this.siteBrowser.SelectedObjectType == SpObjectTypesEnum.otFarm)
            {
                SetupCompareControlForFarm();
                this.compareControl.CurrentlySelectedSingleGuid(this.siteBrowser.SelectedNode.SpGuid );
                GatherShowFarmStats(true);
            }
        }

        /// <summary>
        /// Lets the user pick site collections from a copy of the tree and gathers them all behind
        /// the progress dialog. This follows the same queue-then-show order as
        /// compareControl_RefreshClicked.
        /// </summary>
        private void compareControl_AddToComparisonClicked(object sender, EventArgs e)
        {
            using (Log.InfoCall())
            try
            {
                Form_AddToComparison dlg = new Form_AddToComparison();
                dlg.tvw.ImageList = this.siteBrowser.imgList;
                dlg.DuplicateTree(this.siteBrowser, this.compareControl);
                DialogResult result = dlg.ShowDialog();
                // Read even when the dialog was cancelled, but the result is only used on OK with
                // at least one selection.
                List<TreeNodeSpObject> SiteCollsToAdd = dlg.GetSelectedSiteCollections();
                if ((DialogResult.OK == result) && SiteCollsToAdd.Count > 0)
                {
                    // Declining the 25-item warning returns false, and nothing is gathered.
                    if (ExcessiveCompareCountCheck(SiteCollsToAdd.Count))
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        ThreadPool.QueueUserWorkItem(this.GetSiteCollectionMultipleShowComparison, SiteCollsToAdd);
                        this.ProgressBar_Initialize(ProductConstants.ProgressGatherData);
                        this.ProgressBar_Show();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Exception occurred compareControl_AddToComparisonClicked: {0}", ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Target of CompareControl's m_SaveSnapshot delegate. Any failure is logged and swallowed,
        /// so the caller gets no signal that the save failed.
        /// </summary>
        private void compareControlSaveSnapshot(Snapshot snap)
        {
            using (Log.InfoCall())
            try
            {
                this.m_Queries.SaveSnapshot(snap);
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Exception occurred compareControlSaveSnapshot: {0}", ex);
            }
        }

        /// <summary>
        /// Returns whether EnsureDatabaseExists reported a new database. The connection stays open
        /// for the life of the form and is released in Dispose.
        /// </summary>
        private bool SetupDatabase()
        {
            bool isNew = false;

            // The database file lives under the application data folder returned for "ScCfg".
            string dbFilename = Path.Combine(Paths.GetAppDataFolder("ScCfg"), ProductConstants.DbFileName);
            // The schema script is an embedded resource of this assembly, used when
            // EnsureDatabaseExists has to create the file.
            string sCreateScript = MelretroResource.GetString(Assembly.GetExecutingAssembly(), "CreateDb.sql");
            isNew = MelretroSqlCeSupport.EnsureDatabaseExists(dbFilename, sCreateScript);
            this.m_Queries.Connection = MelretroSqlCeSupport.GetDatabaseConnection(dbFilename);
            this.m_Queries.Connection.Open();
            return isNew;
         }
        #endregion

        #region Comparison Config
        /// <summary>
        /// Reloads the full site-collection template into the single view. Selection and refresh
        /// call it before every site-collection display, so moving from a farm node restores the
        /// full set.
        /// </summary>
        private void SetupCompareControlForSiteColl()
        {
            this.compareControl.InitProperties(GetFullPropSet());
            return;
        }

        /// <summary>
        /// Builds a fresh template on each call. Each internal name is the key looked up in the
        /// dictionary GetSiteCollectionProps returns, so a misspelt key means that property is
        /// never filled from the service. All keys are distinct, which the snapshot builders rely
        /// on because Dictionary.Add throws on a duplicate.
        /// </summary>
        private static ConfigTemplate GetFullPropSet()
        {
            ConfigTemplate dict = new ConfigTemplate();


            dict.AddCfg(new CompareProperty("Root Web Title", "RootWeb.Name", CAT_SITE_COLL_INFORMATION, EnumPropType.String), false);
            dict.AddCfg(new CompareProperty("Root Web Description", "RootWeb.Description", CAT_SITE_COLL_INFORMATION, EnumPropType.String), false);
            dict.AddCfg(new CompareProperty("Number of sites", "SubWebCount", CAT_SITE_COLL_INFORMATION, EnumPropType.String), false);
            
            dict.AddCfg(new CompareProperty("Web Application", "WebApplication.Name", CAT_SITE_COLL_INFORMATION, EnumPropType.String), true);
            dict.AddCfg(new CompareProperty("Content Database", "ContentDatabase.Name", CAT_SITE_COLL_INFORMATION, EnumPropType.String), true);
            dict.AddCfg(new CompareProperty("Content Database Needs Upgrade", "ContentDatabase.NeedsUpgrade", CAT_SITE_COLL_INFORMATION, EnumPropType.Boolean), true);
            dict.AddCfg(new CompareProperty("Protocol", "Protocol", CAT_SITE_COLL_INFORMATION, EnumPropType.String), true);
            dict.AddCfg(new CompareProperty("URL", "Url", CAT_SITE_COLL_INFORMATION, EnumPropType.String), false);
            dict.AddCfg(new CompareProperty("Zone", "SPUrlZone", CAT_SITE_COLL_INFORMATION, EnumPropType.String), true);
            dict.AddCfg(new CompareProperty("Certification Date", "CertificationDate", CAT_SITE_COLL_INFORMATION, EnumPropType.DateTime), false);
            dict.AddCfg(new CompareProperty("GUID", "ID", CAT_SITE_COLL_INFORMATION, EnumPropType.String), false);

            // These two placeholder keys are filled in by GetSiteCollectionSingleShowConfiguration
            // only when the service does not return them. GetSiteCollectionMultipleShowComparison
            // copies only keys present in the service result.
            dict.AddCfg(new CompareProperty("Data Source", "%DATASOURCE%", CAT_SITE_COLL_INFORMATION, EnumPropType.String),false);// not from scc, but from self gathered...
            dict.AddCfg(new CompareProperty("Date Captured", "%DATECAPTURED%", CAT_SITE_COLL_INFORMATION, EnumPropType.DateTime), false);// not from scc, but from self gathered...

			dict.AddCfg(new CompareProperty("RSS Syndication Enabled", "SyndicationEnabled", CAT_SITE_COLL_SETTINGS, EnumPropType.Boolean), true);
			dict.AddCfg(new CompareProperty("RSS Syndication Enabled (Web Application)", "WebApplication.WebService.SyndicationEnabled", CAT_SITE_COLL_SETTINGS, EnumPropType.Boolean), true);
			dict.AddCfg(new CompareProperty("Allow RSS Feeds", "AllowRSSFeeds", CAT_SITE_COLL_SETTINGS, EnumPropType.Boolean), true);

			dict.AddCfg(new CompareProperty("Recycle Bin Item Count", "RecycleBin.Admin.Count", CAT_RECYCLEBIN, EnumPropType.Number), false);
			dict.AddCfg(new CompareProperty("Web Application Recycle Bin Enabled", "WebApplication.RecycleBinEnabled", CAT_RECYCLEBIN, EnumPropType.String), true);
			dict.AddCfg(new CompareProperty("Primary Administrator", "SiteCollectionAdministratorPrimary", CAT_SECURITY, EnumPropType.String), true);
			dict.AddCfg(new CompareProperty("Secondary Administrator", "SiteCollectionAdministratorSecondary", CAT_SECURITY, EnumPropType.String), true);
			dict.AddCfg(new CompareProperty("Other Administrators", "SiteCollectionAdministratorOthers", CAT_SECURITY, EnumPropType.String), true);
			dict.AddCfg(new CompareProperty("Owner", "Owner", CAT_SECURITY, EnumPropType.String), true);
			dict.AddCfg(new CompareProperty("Secondary Contact", "SecondaryContact", CAT_SECURITY, EnumPropType.String), true);
			dict.AddCfg(new CompareProperty("System Account", "SystemAccount.LoginName", CAT_SECURITY, EnumPropType.String), true);
			dict.AddCfg(new CompareProperty("Allow Unsafe Updates", "AllowUnsafeUpdates", CAT_SECURITY, EnumPropType.Boolean), true);
			dict.AddCfg(new CompareProperty("Locally Cache Audit Configuration", "Audit.UseAuditFlagCache", CAT_SECURITY, EnumPropType.Boolean), true);
			dict.AddCfg(new CompareProperty("Open/View", "Audit.View", CAT_AUDIT, EnumPropType.Boolean), true);
			dict.AddCfg(new CompareProperty("Edit Items", "Audit.Update", CAT_AUDIT, EnumPropType.Boolean), true);
			dict.AddCfg(new CompareProperty("Check In", "Audit.CheckIn", CAT_AUDIT, EnumPropType.Boolean), true);
			dict.AddCfg(new CompareProperty("Check Out", "Audit.CheckOut", CAT_AUDIT, EnumPropType.Boolean), true);
			dict.AddCfg(new CompareProperty("Copy", "Audit.Copy", CAT_AUDIT, EnumPropType.Boolean), true);
			dict.AddCfg(new CompareProperty("Move", "Audit.Move", CAT_AUDIT, EnumPropType.Boolean), true);
			dict.AddCfg(new CompareProperty("Delete", "Audit.Delete", CAT_AUDIT, EnumPropType.Boolean), true);
			dict.AddCfg(new CompareProperty("Child Delete", "Audit.ChildDelete", CAT_AUDIT, EnumPropType.Boolean), true);
			dict.AddCfg(new CompareProperty("Undelete", "Audit.Undelete", CAT_AUDIT, EnumPropType.Boolean), true);
			dict.AddCfg(new CompareProperty("Profile Change", "Audit.ProfileChange", CAT_AUDIT, EnumPropType.Boolean), true);
			dict.AddCfg(new CompareProperty("Schema Change", "Audit.SchemaChange", CAT_AUDIT, EnumPropType.Boolean), true);
			dict.AddCfg(new CompareProperty("Search", "Audit.Search", CAT_AUDIT, EnumPropType.Boolean), true);
			dict.AddCfg(new CompareProperty("Security Change", "Audit.SecurityChange", CAT_AUDIT, EnumPropType.Boolean), true);
			dict.AddCfg(new CompareProperty("Workflow", "Audit.Workflow", CAT_AUDIT, EnumPropType.Boolean), true);
			dict.AddCfg(new CompareProperty("Quota Template", "Quota.Template", CAT_QUOTA, EnumPropType.String), true);
			dict.AddCfg(new CompareProperty("Quota Maximum Disk Space (MB)", "Quota.StorageMaximumLevel", CAT_QUOTA, EnumPropType.Number), true);
			dict.AddCfg(new CompareProperty("Quota Disk Space Warning (MB)", "Quota.StorageWarningLevel", CAT_QUOTA, EnumPropType.Number), true);
			dict.AddCfg(new CompareProperty("Quota Maximum Invited Users", "Quota.InvitedUserMaximumLevel", CAT_QUOTA, EnumPropType.Number), true);
			dict.AddCfg(new CompareProperty("Read-only (blocks additions, updates, and deletions)", "ReadOnly", CAT_LOCK_STATUS, EnumPropType.Boolean), true);
			dict.AddCfg(new CompareProperty("Adding content prevented ", "WriteLocked", CAT_LOCK_STATUS, EnumPropType.Boolean), true);
			dict.AddCfg(new CompareProperty("No Access", "ReadLocked", CAT_LOCK_STATUS, EnumPropType.Boolean), true);
			dict.AddCfg(new CompareProperty("Lock Information", "LockIssue", CAT_LOCK_STATUS, EnumPropType.String), true);
			dict.AddCfg(new CompareProperty("Portal Site Connection", "PortalMember", CAT_PORTAL, EnumPropType.Boolean), true);
			dict.AddCfg(new CompareProperty("Portal Name", "PortalName", CAT_PORTAL, EnumPropType.String), true);
			dict.AddCfg(new CompareProperty("Portal Subscription Url", "PortalSubscriptionUrl", CAT_PORTAL, EnumPropType.String), true);
			dict.AddCfg(new CompareProperty("Portal Url", "PortalUrl", CAT_PORTAL, EnumPropType.String), true);
			dict.AddCfg(new CompareProperty("Usage Enabled", "Usage.Enabled", CAT_USAGE, EnumPropType.Boolean), true);
			dict.AddCfg(new CompareProperty("Usage Bandwidth (MB)", "Usage.Bandwidth", CAT_USAGE, EnumPropType.Number), false);
			dict.AddCfg(new CompareProperty("Usage Discussion Storage (MB)", "Usage.DiscussionStorage", CAT_USAGE, EnumPropType.Number), false);
			dict.AddCfg(new CompareProperty("Usage Hits", "Usage.Hits", CAT_USAGE, EnumPropType.Number), false);
			dict.AddCfg(new CompareProperty("Usage Storage (MB)", "Usage.Storage", CAT_USAGE, EnumPropType.Number), false);
			dict.AddCfg(new CompareProperty("Usage Visits", "Usage.Visits", CAT_USAGE, EnumPropType.Number), false);

			return dict;
        }

        /// <summary>
        /// Farm view template with two keys. They must match the PropInternalName values that
        /// GetFarmInfoJob writes.
        /// </summary>
        private void SetupCompareControlForFarm()
        {
            ConfigTemplate dict = new ConfigTemplate();
            dict.AddCfg(new CompareProperty("Total Site Collections", "Farm.TotalScCount", CAT_FARM_INFORMATION, EnumPropType.Number), false);
            dict.AddCfg(new CompareProperty("Accessible Site Collections", "Farm.VisibleScCount", CAT_FARM_INFORMATION, EnumPropType.Number), false);
            this.compareControl.InitProperties(dict);
        }
     
        void AddProperty(string sKey, CompareProperty cp)
        {
        }
        #endregion
        /// <summary>
        /// Creates the tree, places it in the compare control's scope pane and subscribes to its
        /// selection and reload events; OnLoad calls this before anything touches siteBrowser.
        /// </summary>
        void AddSiteBrowserControl()
        {
            this.siteBrowser = new SiteBrowserUserControl();          
            this.compareControl.AddControlToScopePane(this.siteBrowser);
            this.siteBrowser.TreeviewAfterSelected += new TreeViewEventHandler(TreeViewAfterSelected);
            this.siteBrowser.TreeReloaded += new EventHandler(TreeReloadedHandler);
            // tree will only display site collections
            this.siteBrowser.AllowedSpObjectTypes = SpObjectTypesEnum.otSiteColl;
            
            // Right-clicks on the tree open ctxMenuTree, whose Opening handler sets the enabled
            // states.
            this.siteBrowser.ContextMenuStrip = this.ctxMenuTree;

        }

        void ClearComparison(object sender, EventArgs e)
        {
            this.ClearComparisonList();
        }

        /// <summary>
        /// Empties the comparison list. compareControl_OpenSnapshotClicked calls it before loading
        /// when the user asks to replace existing entries.
        /// </summary>
        private void ClearComparisonList()
        {
            this.compareControl.AllSnapshots.Clear();
        }

        /// <summary>
        /// Asks for confirmation when the comparison would reach 25 or more entries, unless the
        /// user has already agreed once. For example, 20 existing plus 5 new is 25, so the prompt
        /// appears, while 20 plus 4 does not. Answering No returns false and leaves the flag false,
        /// so the next attempt asks again.
        /// </summary>
        bool ExcessiveCompareCountCheck(int additional)
        {
            bool ContinueProcessing = true;
            if ((this.compareControl.AllSnapshots.Count + additional) >= 25 && !_TooManySiteCollectionsWarningAccepted)
            {
                // The Yes result is stored in both the local result and the session flag in a
                // single assignment.
                _TooManySiteCollectionsWarningAccepted = ContinueProcessing = (Messaging.ShowConfirmation(string.Format(ProductConstants.WarningTooManySiteCollections, 25)) == DialogResult.Yes) ? true : false;
            }
            return ContinueProcessing;
        }

        /// <summary>
        /// Gives every column of the comparison list the same width of 35 and copies the list to
        /// the clipboard, passing true as the final flag. The File menu handler does the same with
        /// false.
        /// </summary>
        void ContextMenuItemCopyItems_Click(object sender, EventArgs e)
        {
            int iColumn = 0;
            int[] columnWidths = new int[this.compareControl.lvwComparison.Columns.Count];
            for (; iColumn < columnWidths.Length; iColumn++)
            {
                columnWidths[iColumn] = 35;
            }
            ExportToClipboard.CopyListView(ProductConstants.ClipboardHeader, this.compareControl.lvwComparison, columnWidths, true);
         }

        void ContextMenuItemHeaderCopyToClipboard_Click(object sender, EventArgs e)
        {

        }

        void ClearSnapshotList()
        {

        }

        /// <summary>
        /// Builds an array in on-screen column order by placing each header at its DisplayIndex.
        /// DisplayIndex values run from 0 to Count-1, so every slot gets filled.
        /// </summary>
        private static ColumnHeader[] GetOrderedHeaders(ListView lv)
        {
            ColumnHeader[] headers = new ColumnHeader[lv.Columns.Count];
            foreach (ColumnHeader header in lv.Columns)
            {
                headers[header.DisplayIndex] = header;
            }
            return headers;
        }

        #region P/Invoke code for getting Popup Location
        /// <summary>
        /// Written only by EnumWindowCallBack; it holds screen coordinates, or Rectangle.Empty when
        /// GetWindowRect fails.
        /// </summary>
        private Rectangle _headerRect = new Rectangle();

        /// <summary>
        /// Callback signature for EnumChildWindows. Returning false from the callback stops the
        /// enumeration.
        /// </summary>
        delegate bool EnumWinCallBack(IntPtr hwnd, IntPtr lParam);
        [DllImport("user32.Dll")]
        static extern int EnumChildWindows(IntPtr hWndParent, EnumWinCallBack callBackFunc, IntPtr lParam);
        [DllImport("user32.dll")]
        static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

        /// <summary>
        /// The fields must stay in Win32 RECT order (left, top, right, bottom) because
        /// GetWindowRect fills the struct by layout.
        /// </summary>
        struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        /// <summary>
        /// Records the first child window's rectangle and stops the enumeration by returning false,
        /// so only one child is ever measured.
        /// </summary>
        bool EnumWindowCallBack(IntPtr hwnd, IntPtr lParam)
        {
            RECT r;
            if (!GetWindowRect(hwnd, out r))
            {
                _headerRect = Rectangle.Empty;
            }
            else
            {
                // Converts the edges to a size; for example, Left 100 and Right 300 give a width
                // of 200.
                _headerRect = new Rectangle(r.Left, r.Top, r.Right - r.Left, r.Bottom - r.Top);
            }
            return false;
        }
        #endregion

        #region Progress Bar
        /// <summary>
        /// Does nothing unless ProgressBar_Initialize ran first. The dialog is kept in a local
        /// because ProgressBar_Close nulls the field while ShowDialog is still on the stack.
        /// </summary>
        public void ProgressBar_Show()
        {
            if (null != this._ProgressDialog)
            {
               ToolProgressBarDialog dialog = _ProgressDialog;
               dialog.ShowDialog();
               // ProgressBar_Close has closed the dialog and let go of it
               dialog.Dispose();
            }
        }

        /// <summary>
        /// Runs on the UI thread through WorkerThreadDone and ends the modal loop in
        /// ProgressBar_Show.
        /// </summary>
        public void ProgressBar_Close()
        {
            using (Log.InfoCall())
            try
            {
                if (null != this._ProgressDialog)
                {
                    // A Close() issued from code can arrive as CloseReason.UserClosing, which
                    // _ProgressDialog_FormClosing cancels. Hiding the form first ends ShowDialog
                    // whatever Close does.
                    this._ProgressDialog.TopLevel = false;
                    this._ProgressDialog.Visible = false; 
                    this._ProgressDialog.Close();
                    // Clearing the field hands disposal to ProgressBar_Show and makes later text
                    // updates skip the dialog.
                    this._ProgressDialog = null;
                }
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Exception occurred ProgressBar_Close: {0}", ex);
            }
        }

        
        /// <summary>
        /// Each call replaces the field with a new dialog. Cancel is disabled and its button
        /// hidden, so the dialog can only be closed through ProgressBar_Close.
        /// </summary>
        public void ProgressBar_Initialize(string msg)
        {
            using (Log.InfoCall())
            try
            {
                this._ProgressDialog = new ToolProgressBarDialog();
                this._ProgressDialog.OperationText = msg;
                this._ProgressDialog.CancelEnabled = false; //not enough communication to do cancel yet
                this._ProgressDialog.ProgressCancelEvent += ProgressBar_CancelHandler;
                this._ProgressDialog.FormClosing += _ProgressDialog_FormClosing;
                this._ProgressDialog.CancelButtonVisible = false; //not enough communication to do cancel yet
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Exception occurred ProgressBar_Initialize: {0}", ex);
            }
        }

        private void _ProgressDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            using (Log.InfoCall())
            try
            {
                // Only closes reported as UserClosing are cancelled. This keeps the dialog up
                // until the worker posts WorkerThreadDone.
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    Log.Info("Blocking user from closing progress bar");
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Exception occurred _ProgressDialog_FormClosing: {0}", ex);
            }
        }

        /// <summary>
        /// Callable from any thread. On a worker thread it re-runs itself on the UI thread through
        /// Invoke, which is synchronous, so the worker waits for each update to be drawn.
        /// </summary>
        public void ProgressBar_UpdateText(string opText, string progressText)
        {
            using (Log.InfoCall())
            try
            {
                // The early return stops a worker-thread call from touching the dialog directly
                // after the marshalled call has already done the work.
                if (this.InvokeRequired)
                {
                    this.Invoke(this.m_DelegateUpdateProgressBarText,
                        new object[] { opText, progressText });
                    return;
                }

                if (null != this._ProgressDialog)
                {
                    this._ProgressDialog.OperationText = opText;
                    this._ProgressDialog.ProgressText = progressText;
                    // Forces an immediate repaint so the new text shows without waiting for the
                    // message queue.
                    this._ProgressDialog.Update();
                }
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Exception occurred ProgressBar_UpdateText: {0}", ex);
            }
        }

        /// <summary>
        /// Only changes the dialog's text and disables cancel; nothing here tells the worker to
        /// stop.
        /// </summary>
        public void ProgressBar_CancelHandler(object sender, EventArgs e)
        {
            this._ProgressDialog.OperationText = "Cancelling...";
            this._ProgressDialog.CancelEnabled = false;
        }
        #endregion
        /// <summary>
        /// Disabling the timer first makes this a one-shot tick.
        /// </summary>
        private void tmrStart_Tick(object sender, EventArgs e)
        {
            // force tree to load at startup
            this.tmrStart.Enabled = false;
            this.siteBrowser.LoadTreeviewFromSettings();
        }
        /// <summary>
        /// Reloads the tree with ClearSiteCollCache raised only for this one reload. The
        /// tick-driven startup load runs with the flag false.
        /// </summary>
        protected override void FarmsChanged()
        {
            this.siteBrowser.ClearSiteCollCache = true;
            this.siteBrowser.LoadTreeviewFromSettings();
            this.siteBrowser.ClearSiteCollCache = false;
        }
        // reset on tree change
        void TreeReloadedHandler(object sender, EventArgs e)
        {
            // Cached snapshots are keyed by node GUID and are dropped whenever the tree reloads.
            // SnapshotsBeenSaved is not cleared here, so keys saved earlier still count as saved.
            this.compareControl.SavedSnapshots.Clear();
            this.compareControl.ResetSingleConfig();

        }
        // display information for the item selected in tree
        void TreeViewAfterSelected(object sender, TreeViewEventArgs e)
        {
            using (Log.InfoCall())
            try
            {

                Cursor.Current = Cursors.WaitCursor;
                // The menu states are refreshed first, and the view then follows the node type.
                // Selecting any other node type changes only the menu states.
                this.TreeViewSetCtxMenuEnabled();
                if (this.siteBrowser.SelectedObjectType == SpObjectTypesEnum.otSiteColl)
                {  // Display site collection configuration

                    SetupCompareControlForSiteColl();
                    // Tells the compare control which GUID the single view now shows before the
                    // data arrives.
                    this.compareControl.CurrentlySelectedSingleGuid(this.siteBrowser.SelectedNode.SpGuid);
                    GatherShowConfigurationSingle(false);
                }
                else if (this.siteBrowser.SelectedObjectType == SpObjectTypesEnum.otFarm)
                {
                    // Display farm stats only
                    SetupCompareControlForFarm();
                    this.compareControl.CurrentlySelectedSingleGuid(this.siteBrowser.SelectedNode.SpGuid );
                    GatherShowFarmStats(false);
                }
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Exception occurred TreeViewAfterSelected: {0}", ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Posted with BeginInvoke by the multi-gather worker, on success and on failure alike, so
        /// it always runs on the UI thread and ends the modal progress dialog.
        /// </summary>
        public void WorkerThreadDone()
        {
           using (Log.InfoCall())
            try
            {
                ProgressBar_Close();
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Exception occurred WorkerThreadDone: {0}", ex);
            }
        }

        /// <summary>
        /// Thread-pool job for the single view. For each template property, a value returned by the
        /// service is copied with the template's type, display name and comparability. The two
        /// placeholder keys are filled locally when missing, and any other missing key is left out.
        /// The snapshot is posted back even when the fetch fails.
        /// </summary>
        private void GetSiteCollectionSingleShowConfiguration(object parm)
        {
            TreeNodeSpObject node = parm as TreeNodeSpObject;
            Snapshot snap = new Snapshot();
            string sIpsa = node.IpsaAddress;
            string sScUrl = node.URL;
            Dictionary<string, SiteCollectionProperty> props;

            // On failure the snapshot stays empty, with no context or time, but it is still shown
            // so the view leaves its gathering state.
            if (GetSiteCollectionProps(sIpsa, sScUrl, out props))
            {
               foreach (CompareProperty cfg in this.compareControl.m_TemplateCfgSnapshotCollection.Properties)
                {
                    if (!props.ContainsKey(cfg.PropInternalName))
                    {
                        // Build property not from SharePoint call, but constructed locally by us...
                        
                        bool bAdded = false;
                        // Stays empty unless one of the two placeholder keys below matches.
                        object objData = string.Empty;
                        if (cfg.PropInternalName == "%DATASOURCE%")
                        {
                            // Marks the data as fetched now rather than loaded from the database.
                            objData = "Live";
                            bAdded = true;
                        }
                        else if (cfg.PropInternalName == "%DATECAPTURED%")
                        {
                            objData = CompareControl.GetDateTimeStringForComparison(DateTime.Now);
                            bAdded = true;
                        }
                        if (bAdded)
                        {
                            CompareProperty cp = new CompareProperty();
                            cp.PropInternalName = cfg.PropInternalName;
                            cp.PropValue = objData;
                            cp.IsComparable = cfg.IsComparable;
                            cp.PropType = cfg.PropType;
                            cp.PropDisplayName = cfg.PropDisplayName;
                            // Add this to the dictionary with the config key name....
                            snap.Properties.Add(cp.PropInternalName, cp);
                        }
                        
                    }
                    else
                    {
                        SiteCollectionProperty prop = props[cfg.PropInternalName];
                        CompareProperty cp = new CompareProperty();
                        cp.PropInternalName = prop.Name;
                        
                        cp.PropValue = prop.Value;
                        cp.IsComparable = cfg.IsComparable;
                        cp.PropType = cfg.PropType;
                        cp.PropDisplayName = cfg.PropDisplayName;
                        // Add this to the dictionary with the config key name....
                        snap.Properties.Add(cp.PropInternalName, cp);
                        
                      // The display name falls back to the site collection URL when the root web
                      // title comes back as an ErroredProperty.
                      if(cp.PropInternalName == "RootWeb.Name"){
                            //set the snapshot DisplayName based on Root Web title. 
                          if (cp.PropValue is ErroredProperty)
                          {
                              snap.DisplayName = sScUrl;
                          }
                          else
                          {
                              snap.DisplayName = cp.PropValue.ToString();
                          }
                        }
                        // UniqueId is left unset when the ID property errored.
                        if (cp.PropInternalName == "ID" && !(cp.PropValue is ErroredProperty))
                        {
                            //set the snapshot UniqueID
                            snap.UniqueId = cp.PropValue.ToString();
                        }
                        
                        
                    }
                }
                snap.SnapshotTime = System.DateTime.Now;
                snap.Context = node;

              }
            // Posted to the compare control's thread with true as the second argument; the
            // cached-snapshot paths pass false.
            this.compareControl.BeginInvoke(new CompareControl.ShowSingleConfigDelegate(this.compareControl.ShowSingleConfiguration), snap, true);
        }

       
        /// <summary>
        /// Thread-pool job that gathers several site collections one after another while the
        /// progress dialog is up. Nodes whose fetch fails are skipped, so there can be fewer
        /// snapshots than nodes. Only properties the service returned are copied, and no
        /// placeholder keys are added.
        /// </summary>
        private void GetSiteCollectionMultipleShowComparison(object parm)
        {
            
            using (Log.InfoCall())
             try
                {
               // A null or non-list argument makes the foreach throw, which ends up in the catch
               // below. That still posts WorkerThreadDone, so the modal progress dialog closes.
               List<TreeNodeSpObject> nodesToConfigure = parm as List<TreeNodeSpObject>;

                List<Snapshot> snaps = new List<Snapshot>();
                foreach (TreeNodeSpObject node in nodesToConfigure)
                {
                    Snapshot snap = new Snapshot();
                    snap.Context = node;
                    Dictionary<string, SiteCollectionProperty> props = new Dictionary<string, SiteCollectionProperty>();
                    string sIpsa = node.IpsaAddress;
                    string sScUrl = node.URL;
                    // Runs synchronously through the Invoke inside ProgressBar_UpdateText, so the
                    // dialog shows which site collection is being read before the request starts.
                    this.m_DelegateUpdateProgressBarText.Invoke("Gathering Configuration", string.Format("Site Collection {0}.", node.Text));
                    if (GetSiteCollectionProps(sIpsa, sScUrl, out props))
                    {
                        foreach (CompareProperty cfg in this.compareControl.m_TemplateCfgSnapshotCollection.Properties)
                        {
                            if (props.ContainsKey(cfg.PropInternalName))
                            {
                                SiteCollectionProperty prop = props[cfg.PropInternalName];
                                CompareProperty cp = new CompareProperty();
                                cp.PropInternalName = prop.Name;
                                cp.PropValue = prop.Value;
                                cp.PropType = cfg.PropType;
                                cp.PropDisplayName = cfg.PropDisplayName;
                                // Add this to the dictionary with the config key name....
                                snap.Properties.Add(cp.PropInternalName, cp);
                               
                                
                                if (cp.PropInternalName == "RootWeb.Name")
                                {
                                    //set the snapshot DisplayName based on Root Web title. 
                                    if (cp.PropValue is ErroredProperty)
                                    {
                                        snap.DisplayName = sScUrl;
                                    }
                                    else
                                    {
                                        snap.DisplayName = cp.PropValue.ToString();
                                    }
                                }
                                if (cp.PropInternalName == "ID" && !(cp.PropValue is ErroredProperty))
                                {
                                    //set the snapshot UniqueID
                                    snap.UniqueId = cp.PropValue.ToString();
                                }


                            }
                        }
                        // Only successful nodes reach this point, so SnapshotTime is set only on
                        // snapshots that are kept.
                        snap.SnapshotTime =DateTime.Now;
                    
                        snaps.Add(snap);
                    }
                }
                
               // Refreshes cached single-view results for site collections that were just
               // re-gathered, so selecting one in the tree shows the new data. The cache belongs to
               // the UI thread, so it is changed there.
               this.Invoke(new MethodInvoker(delegate
               {
                   // Only entries whose key equals the new snapshot's UniqueId are replaced;
                   // snapshots without a matching key are not added to the cache.
                   foreach(Snapshot snap in snaps ){

                       if(compareControl.SavedSnapshots.ContainsKey(snap.UniqueId)){
                           compareControl.SavedSnapshots[snap.UniqueId] = snap;
                       }
                   }
               }));
                Log.Info( "About to invoke WorkerThreadDone");
                // Both posts go to the UI thread in order, so the dialog is told to close before
                // the comparison is displayed.
                this.BeginInvoke(new CompareControl.WorkerThreadDoneDelegate(this.WorkerThreadDone));
                Log.Info("About to invoke ShowMultipleComparisons");
                this.compareControl.BeginInvoke(new ShowMultiConfigDelegate(this.compareControl.ShowMultipleComparisons), snaps);
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Exception occurred GetSiteCollectionMultipleShowComparison: {0}", ex);
                // Posting WorkerThreadDone on failure too keeps the modal dialog from staying open
                // forever.
                this.BeginInvoke(new CompareControl.WorkerThreadDoneDelegate(this.WorkerThreadDone));
            }
        }


        // this is the call on the thread... does some ipsa work and then executes a call sending results back to our code on this thread...
        private void GetFarmInfoJob(object parm)
        {
            // Thread-pool job for the farm view. The parameter is an object array holding the farm
            // node and the number of child nodes the tree shows.
            using (Log.InfoCall())
            try
            {
                // parm.node is SpFarm type node from SiteBrowserUserControl -- get selected item from tree view
                object[] parmArray = parm as object[];
                TreeNodeSpObject node = parmArray[0] as TreeNodeSpObject;
                string sIpsa = node.IpsaAddress;
                // For example, with 40 site collections in the service list and 35 child nodes in
                // the tree, the snapshot records 40 as the total and 35 as the accessible count.
                int numShowing = (int) parmArray[1];
                Snapshot snap = new Snapshot();
                snap.UniqueId =node.SpGuid;
                snap.SnapshotTime = System.DateTime.Now;
                SharePointFarmInfo farm = new SharePointFarmInfo();
                // If the fetch fails, the snapshot carries only its GUID and time and is still
                // posted.
                if (GetFarmInfo(sIpsa, out farm))
                {
                    // build a property dictionary that is the same format as the site collection one
                    CompareProperty cp;
                    cp = new CompareProperty();
                    cp.PropInternalName = "Farm.TotalScCount";
                    cp.PropValue = farm.NumberSiteCollectionsTotal;
                    snap.Properties.Add(cp.PropInternalName, cp);
                    cp = new CompareProperty();
                    cp.PropInternalName = "Farm.VisibleScCount";
                    cp.PropValue = numShowing;
                    snap.Properties.Add(cp.PropInternalName, cp);
                    
                }

                // Exceptions before this post are only logged; this path has no progress dialog to
                // close.
                this.compareControl.BeginInvoke(new CompareControl.ShowSingleConfigDelegate(this.compareControl.ShowSingleConfiguration), snap, true);
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Exception occurred GetFarmInfoJob: {0}", ex);
            }
        }
        #region SharePoint calls

        /// <summary>
        /// Shows the cached snapshot synchronously unless a refresh is forced. Otherwise it queues
        /// the single-view job and puts the compare control into its gathering state until that job
        /// posts the result.
        /// </summary>
        private void GatherShowConfigurationSingle(bool bForceRefresh)
        {
            using (Log.InfoCall())
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (!bForceRefresh
                    && this.compareControl.SavedSnapshots.ContainsKey(this.siteBrowser.SelectedNode.SpGuid))
                {
                    this.compareControl.ShowSingleConfiguration( this.compareControl.SavedSnapshots[this.siteBrowser.SelectedNode.SpGuid],false);
                }
                else
                {
                    ThreadPool.QueueUserWorkItem(GetSiteCollectionSingleShowConfiguration, this.siteBrowser.SelectedNode);
                    // Runs right after queuing, on the UI thread; the worker's result arrives
                    // later through BeginInvoke.
                    this.compareControl.ShowGatheringSingle(ProductConstants.ProgressGatherData, this.siteBrowser.SelectedNode.Text);
                }

                
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Exception occurred GatherShowConfigurationSingle: {0}", ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Shared by the two tree context-menu add commands: it applies the 25-item check and then
        /// the queue-then-modal-dialog steps used by the other multi-gather paths.
        /// </summary>
        private void GatherConfigurationsShowComparison(List<TreeNodeSpObject> SiteCollsToAdd)
        {
            using (Log.InfoCall())
            try
            {
                if (ExcessiveCompareCountCheck(SiteCollsToAdd.Count))
                {
                    Cursor.Current = Cursors.WaitCursor;
                    ThreadPool.QueueUserWorkItem(this.GetSiteCollectionMultipleShowComparison, SiteCollsToAdd);
                    this.ProgressBar_Initialize(ProductConstants.ProgressGatherData);
                    this.ProgressBar_Show();
                }
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Exception occurred GatherConfigurationsShowComparison: {0}", ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void GatherShowFarmStats(bool bForceUpdate)
        {
            using (Log.InfoCall())
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    // A forced update skips the cache, just like bForceRefresh in
                    // GatherShowConfigurationSingle.
                    if (this.compareControl.SavedSnapshots.ContainsKey(this.siteBrowser.SelectedNode.SpGuid)
                        && !bForceUpdate)
                    {
                        this.compareControl.ShowSingleConfiguration(this.compareControl.SavedSnapshots[this.siteBrowser.SelectedNode.SpGuid],false);
                    }
                    else
                    {
                        int nNodes = 0;
                       
                        TreeNodeSpObject node = this.siteBrowser.SelectedNode; // farm node
                        if (null != node)
                        {
                            // Counts only the farm node's direct children, meaning the site
                            // collections currently shown under it in the tree.
                            nNodes = node.Nodes.Count;
                        }
                        object[] parm = new object[] { this.siteBrowser.SelectedNode, nNodes };
                        ThreadPool.QueueUserWorkItem(
                          GetFarmInfoJob, parm);
                        this.compareControl.ShowGatheringSingle(ProductConstants.ProgressGatherData, this.siteBrowser.SelectedNode.Text);
                    }
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred GatherShowFarmStats: {0}", ex);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
        }

        /// <summary>
        /// Returns true only when a service was obtained, the reply deserialized and it reported
        /// Success. props is created before the try, so it is never null even on failure.
        /// </summary>
        private bool GetSiteCollectionProps(string sIpsa, string sScUrl, out Dictionary<string, SiteCollectionProperty> props)
        {
            using (Log.InfoCall())
            {
                props = new Dictionary<string, SiteCollectionProperty>();
                bool bSuccess = false;
                try
                {
                    SharePointService service = null;
                    // Failing to get a service leaves bSuccess false without an exception.
                    if (IpsaRelated.GetIpsaService(sIpsa, this.altCreds, out service))
                    {
                        string sSerializedProps = service.GetSiteCollectionProperties(sScUrl);
                        SharePointSiteCollectionProperties spprops = new SharePointSiteCollectionProperties();
                        if (IpsaRelated.DeserializeObject<SharePointSiteCollectionProperties>(sSerializedProps, out spprops))
                        {
                            if (!spprops.Success)
                            {
                                Logging.LogError("{0}  {1}", spprops.ErrorCode, spprops.ErrorMessage);
                            }
                            else
                            {
                                Logging.LogInfo("{0}", spprops.InfoMessage);
                                foreach (SiteCollectionProperty prop in spprops.SiteCollectionProperties)
                                {
                                    // Entries with no name are dropped because they cannot be
                                    // keyed.
                                    if (null != prop.Name)// save locally
                                    {
                                        // A null value becomes an empty string, so the log call
                                        // below and later ToString calls do not throw.
                                        if (null == prop.Value)
                                        {
                                            prop.Value = string.Empty;
                                        }
                                        // A duplicate name makes Dictionary.Add throw. The catch
                                        // then returns false with props holding only the entries
                                        // added before it.
                                        props.Add(prop.Name, prop);
                                        Logging.LogInfo("{0,-40} ==>  {1}", prop.Name, prop.Value.ToString());
                                    }
                                }
                                bSuccess = true;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred GetSiteCollectionProps: {0}", ex);
                }
                return bSuccess;
            }
        }

        /// <summary>
        /// Returns the total number of site collections the service lists for the farm. On failure
        /// farmInfo is a newly constructed default object and the result is false.
        /// </summary>
        bool GetFarmInfo(string sIpsa, out SharePointFarmInfo farmInfo)
        {
            using (Log.InfoCall())
            {
                farmInfo = new SharePointFarmInfo();
                bool bSuccess = false;
                try
                {
                    SharePointService service = null;
                    if (IpsaRelated.GetIpsaService(sIpsa, this.altCreds, out service))
                    {
                        string sSerializedProps = service.EnumerateSiteCollection(false);
                        SharePointSiteCollection spprops = new SharePointSiteCollection();
                        if (IpsaRelated.DeserializeObject<SharePointSiteCollection>(sSerializedProps, out spprops))
                        {
                            // The total is simply the number of entries in the deserialized list.
                            farmInfo.NumberSiteCollectionsTotal = spprops.SharePointSites.Count;
                            Log.InfoFormat("Found {0} total site collections", farmInfo.NumberSiteCollectionsTotal);
                            bSuccess = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred GetFarmInfo: {0}", ex);
                }
                return bSuccess;
            }
        }

        #endregion
        private void ctxMenuScAdmin_Click(object sender, EventArgs e)
        {
           // Appends "/_layouts/settings.aspx" to the selected URL as-is, so a trailing slash on
           // SelectedUrl would produce a doubled slash.
           string sUrl = string.Format(@"{0}/_layouts/settings.aspx",this.siteBrowser.SelectedUrl);
           SafeProcess.ProcessStartSafe(sUrl, string.Empty, true);
        }

        /// <summary>
        /// Adds the selected site collection to the comparison. When the current single-view
        /// snapshot has the same display text as the node, that snapshot is reused without
        /// re-fetching and without the 25-item check.
        /// </summary>
        private void ctxMnuScAdd_Click(object sender, EventArgs e)
        {
            TreeNodeSpObject node = this.siteBrowser.SelectedNode;
            List<TreeNodeSpObject> nodesToConfigure = new List<TreeNodeSpObject>();
            List<Snapshot> snaps = new List<Snapshot>();

            if (node.SpObjectType == SpObjectTypesEnum.otSiteColl)
            {
                nodesToConfigure.Add(node);

                // The match is by display text, not by GUID, so two site collections with the same
                // title would match each other.
                if (this.compareControl.CurrentSnapshot.DisplayName == node.Text)
                {
                    snaps.Add(this.compareControl.CurrentSnapshot);
                    this.compareControl.BeginInvoke(new ShowMultiConfigDelegate(this.compareControl.ShowMultipleComparisons), snaps);
                }
                else
                {
                    // Otherwise the data is fetched fresh behind the progress dialog.
                    this.GatherConfigurationsShowComparison(nodesToConfigure);
                }
            }
        }

        /// <summary>
        /// Gathers every direct child of the selected farm node as one comparison batch.
        /// </summary>
        private void ctxMnuScAddAllFarm_Click(object sender, EventArgs e)
        {
            TreeNodeSpObject node = this.siteBrowser.SelectedNode;
            List<TreeNodeSpObject> nodesToConfigure = new List<TreeNodeSpObject>();
            if (node.SpObjectType == SpObjectTypesEnum.otFarm)
            {
                foreach (TreeNodeSpObject scNode in node.Nodes)
                {
                    nodesToConfigure.Add(scNode);
                }
                this.GatherConfigurationsShowComparison(nodesToConfigure);
            }
        }

        /// <summary>
        /// Loads saved snapshots chosen in Form_OpenSnapshot. Clearing happens before the count
        /// check, so for example 30 existing entries plus 10 opened with clearing checks against 10
        /// and asks nothing.
        /// </summary>
        void compareControl_OpenSnapshotClicked(object sender, EventArgs e)
        {
            Form_OpenSnapshot fOpenSnapshot = new Form_OpenSnapshot(this.m_Queries);
            if (fOpenSnapshot.ShowDialog() == DialogResult.OK)
            {
                if (fOpenSnapshot.clearAllExisting == true)
                {
                    this.ClearComparisonList();
                }
               
                if (ExcessiveCompareCountCheck(fOpenSnapshot.SnapshotsToAdd.Count))
                {
                    // The opened snapshots go straight to the comparison without any fetch or
                    // progress dialog.
                    this.compareControl.BeginInvoke(new ShowMultiConfigDelegate(this.compareControl.ShowMultipleComparisons), fOpenSnapshot.SnapshotsToAdd);

                }
            }
        }

        /// <summary>
        /// Saves the current single-view snapshot and records its key, which turns the Save menu
        /// item off for that key.
        /// </summary>
        private void ctxMnuScSaveSnapshot_Click(object sender, EventArgs e)
        {
            using (Log.InfoCall())
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                this.m_Queries.SaveSnapshot(this.compareControl.CurrentSnapshot);
                // When SaveSnapshot throws, this line is skipped, so the key is not recorded and
                // the menu item stays enabled.
                this.SnapshotsBeenSaved.Add(this.compareControl.CurrentSnapshot.MakeKey());
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Exception occurred ctxMnuScSaveSnapshot_Click: {0}", ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Shows the Export menu and wires its items; OnLoad calls this once.
        /// </summary>
        private void ExportSetupMenu()
        {
            // enable export & update our event handling
            this.menuFileExport.Visible = true;
            this.menuFile.DropDownOpening += menuFile_DropDownOpening;
            this.menuFileExportAsCsv.Click += menuFileExportAsCsv_Click;
            this.menuFileExportAsXml.Click += menuFileExportAsXml_Click;
            // The clipboard item is hidden, but its handler is still attached below.
            this.menuFileExportToClipboard.Visible = false;
            this.menuFileExportToClipboard.Click += menuFileExportToClipboard_Click;
        }

        void menuFile_DropDownOpening(object sender, EventArgs e)
        {
            // Export is enabled only on tab index 1 with at least one snapshot in the comparison.
            // For example, on tab 0, or on tab 1 with an empty list, it is disabled.
            this.menuFileExport.Enabled = ((this.compareControl.SelectedTabIndexMelretro == 1)
                && (this.compareControl.AllSnapshots.Count > 0)) ? true : false;
        }

        /// <summary>
        /// Same column widths as the context-menu copy, but passes false as the final flag.
        /// </summary>
        void menuFileExportToClipboard_Click(object sender, EventArgs e)
        {
            int iColumn = 0;
            int[] columnWidths = new int[this.compareControl.lvwComparison.Columns.Count];
            for (; iColumn < columnWidths.Length; iColumn++)
            {
                columnWidths[iColumn] = 35;
            }
            ExportToClipboard.CopyListView(ProductConstants.ClipboardHeader, this.compareControl.lvwComparison, columnWidths, false);

        }

        /// <summary>
        /// Exports the comparison list view as XML under the product's dataset name, passing true
        /// and "SiteCollection" as the remaining arguments.
        /// </summary>
        void menuFileExportAsXml_Click(object sender, EventArgs e)
        {

            ExportToXML.CopyListView(this.compareControl.lvwComparison,
                                        ProductConstants.CopyComparisonToXmlDataSetName
                                        ,true
                                        , "SiteCollection");
        }

        /// <summary>
        /// Exports the comparison list view as CSV.
        /// </summary>
        void menuFileExportAsCsv_Click(object sender, EventArgs e)
        {
            ExportToCSV.CopyListView(this.compareControl.lvwComparison);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Releases the connection SetupDatabase opened; m_Queries is created by a field
            // initializer, so it is not null here.
            if (disposing && (this.m_Queries.Connection != null))
            {
                this.m_Queries.Connection.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Signature used to post ShowMultipleComparisons to the compare control with a list of
        /// snapshots.
        /// </summary>
        public delegate void ShowMultiConfigDelegate(List<Snapshot> snap);
        /// <summary>
        /// Signature of ProgressBar_UpdateText; m_DelegateUpdateProgressBarText holds an instance
        /// of it.
        /// </summary>
        public delegate void DelegateUpdateProgressBar(string opText, string progressText);
 
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>        
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_Main));
            this.panelMiddle = new System.Windows.Forms.Panel();
            this.groupResults = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.compareControl = new Melretro.PointAdmin.Common.Controls.CompareControl();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.labelBaselineWarning = new DevComponents.DotNetBar.LabelItem();
            this.ContextMenuItemAddDatabaseToComparison = new System.Windows.Forms.ToolStripMenuItem();
            this.ContextMenuItemAddServerToComparison = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuItemAddAllServersToComparison = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.contextMenuItemSetAsBaseline = new System.Windows.Forms.ToolStripMenuItem();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.tmrStart = new System.Windows.Forms.Timer(this.components);
            this.ctxMenuTree = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ctxMnuScAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxMnuScAddAllFarm = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.ctxMnuScSaveSnapshot = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxMnuTreeRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.ctxMenuScAdmin = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxMenuHeader = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ctxMenuHeaderRemoveSnapshot = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxMenuSaveSnapshot = new System.Windows.Forms.ToolStripMenuItem();
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTitle)).BeginInit();
            this.groupResults.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.ctxMenuTree.SuspendLayout();
            this.ctxMenuHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Size = new System.Drawing.Size(842, 52);
            // 
            // labelTitle
            // 
            this.labelTitle.Size = new System.Drawing.Size(319, 52);
            this.labelTitle.Text = "<b><font size=\"+6\"> <font color=\"#fd4703\">Melretro Site Collection Configuration" +
                "</font></font></b>";
            // 
            // labelSubtitle
            // 
            this.labelSubtitle.Location = new System.Drawing.Point(396, -2);
            this.labelSubtitle.Size = new System.Drawing.Size(403, 52);
            this.labelSubtitle.Text = "";
            // 
            // pictureBoxTitle
            // 
            this.pictureBoxTitle.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxTitle.Image")));
            // 
            // panelMiddle
            // 
            this.panelMiddle.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelMiddle.Location = new System.Drawing.Point(0, 76);
            this.panelMiddle.Name = "panelMiddle";
            this.panelMiddle.Padding = new System.Windows.Forms.Padding(6);
            this.panelMiddle.Size = new System.Drawing.Size(842, 1);
            this.panelMiddle.TabIndex = 14;
            // 
            // groupResults
            // 
            this.groupResults.BackColor = System.Drawing.Color.Transparent;
            this.groupResults.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupResults.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupResults.Controls.Add(this.compareControl);
            this.groupResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupResults.IsShadowEnabled = true;
            this.groupResults.Location = new System.Drawing.Point(6, 3);
            this.groupResults.Name = "groupResults";
            this.groupResults.Size = new System.Drawing.Size(830, 631);
            // 
            // 
            // 
            this.groupResults.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupResults.Style.BackColorGradientAngle = 90;
            this.groupResults.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupResults.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupResults.Style.BorderBottomWidth = 1;
            this.groupResults.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupResults.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupResults.Style.BorderLeftWidth = 1;
            this.groupResults.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupResults.Style.BorderRightWidth = 1;
            this.groupResults.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupResults.Style.BorderTopWidth = 1;
            this.groupResults.Style.CornerDiameter = 4;
            this.groupResults.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupResults.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.groupResults.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupResults.TabIndex = 6;
            // 
            // compareControl
            // 
            this.compareControl.AutoSize = true;
            this.compareControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.compareControl.Location = new System.Drawing.Point(0, 0);
            this.compareControl.MessageWhenConfigEmpty = "Please select a site collection on the left to view configuration information.";
            this.compareControl.Name = "compareControl";
            this.compareControl.ObjectsBeingComparedMelretro = "site collections";
            this.compareControl.SelectedTabIndexMelretro = 0;
            this.compareControl.Size = new System.Drawing.Size(824, 625);
            this.compareControl.TabIndex = 0;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "server.png");
            this.imageList1.Images.SetKeyName(1, "data_into.png");
            this.imageList1.Images.SetKeyName(2, "data_certificate.ico");
            this.imageList1.Images.SetKeyName(3, "data_connection.ico");
            this.imageList1.Images.SetKeyName(4, "data_error.png");
            // 
            // labelBaselineWarning
            // 
            this.labelBaselineWarning.Image = ((System.Drawing.Image)(resources.GetObject("labelBaselineWarning.Image")));
            this.labelBaselineWarning.Name = "labelBaselineWarning";
            this.labelBaselineWarning.Text = "No baseline settings found";
            // 
            // ContextMenuItemAddDatabaseToComparison
            // 
            this.ContextMenuItemAddDatabaseToComparison.Name = "ContextMenuItemAddDatabaseToComparison";
            this.ContextMenuItemAddDatabaseToComparison.Size = new System.Drawing.Size(32, 19);
            // 
            // ContextMenuItemAddServerToComparison
            // 
            this.ContextMenuItemAddServerToComparison.Name = "ContextMenuItemAddServerToComparison";
            this.ContextMenuItemAddServerToComparison.Size = new System.Drawing.Size(32, 19);
            // 
            // contextMenuItemAddAllServersToComparison
            // 
            this.contextMenuItemAddAllServersToComparison.Name = "contextMenuItemAddAllServersToComparison";
            this.contextMenuItemAddAllServersToComparison.Size = new System.Drawing.Size(32, 19);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(263, 6);
            // 
            // contextMenuItemSetAsBaseline
            // 
            this.contextMenuItemSetAsBaseline.Name = "contextMenuItemSetAsBaseline";
            this.contextMenuItemSetAsBaseline.Size = new System.Drawing.Size(32, 19);
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.groupResults);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBottom.Location = new System.Drawing.Point(0, 77);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Padding = new System.Windows.Forms.Padding(6, 3, 6, 6);
            this.panelBottom.Size = new System.Drawing.Size(842, 640);
            this.panelBottom.TabIndex = 17;
            // 
            // tmrStart
            // 
            this.tmrStart.Interval = 250;
            this.tmrStart.Tick += new System.EventHandler(this.tmrStart_Tick);
            // 
            // ctxMenuTree
            // 
            this.ctxMenuTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctxMnuScAdd,
            this.ctxMnuScAddAllFarm,
            this.toolStripSeparator2,
            this.ctxMnuScSaveSnapshot,
            this.ctxMnuTreeRefresh,
            this.toolStripSeparator3,
            this.ctxMenuScAdmin});
            this.ctxMenuTree.Name = "ctxMenuTree";
            this.ctxMenuTree.Size = new System.Drawing.Size(302, 126);
            // 
            // ctxMnuScAdd
            // 
            this.ctxMnuScAdd.Name = "ctxMnuScAdd";
            this.ctxMnuScAdd.Size = new System.Drawing.Size(301, 22);
            this.ctxMnuScAdd.Text = "Add Site Collection to Comparison Report";
            this.ctxMnuScAdd.Click += new System.EventHandler(this.ctxMnuScAdd_Click);
            // 
            // ctxMnuScAddAllFarm
            // 
            this.ctxMnuScAddAllFarm.Name = "ctxMnuScAddAllFarm";
            this.ctxMnuScAddAllFarm.Size = new System.Drawing.Size(301, 22);
            this.ctxMnuScAddAllFarm.Text = "Add All Site Collections to Comparison Report";
            this.ctxMnuScAddAllFarm.Click += new System.EventHandler(this.ctxMnuScAddAllFarm_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(298, 6);
            // 
            // ctxMnuScSaveSnapshot
            // 
            this.ctxMnuScSaveSnapshot.Name = "ctxMnuScSaveSnapshot";
            this.ctxMnuScSaveSnapshot.Size = new System.Drawing.Size(301, 22);
            this.ctxMnuScSaveSnapshot.Text = "Save Snapshot";
            this.ctxMnuScSaveSnapshot.Click += new System.EventHandler(this.ctxMnuScSaveSnapshot_Click);
            // 
            // ctxMnuTreeRefresh
            // 
            this.ctxMnuTreeRefresh.Name = "ctxMnuTreeRefresh";
            this.ctxMnuTreeRefresh.Size = new System.Drawing.Size(301, 22);
            this.ctxMnuTreeRefresh.Text = "&Refresh";
            this.ctxMnuTreeRefresh.Click += new System.EventHandler(this.ctxMnuTreeRefresh_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(298, 6);
            // 
            // ctxMenuScAdmin
            // 
            this.ctxMenuScAdmin.Image = ((System.Drawing.Image)(resources.GetObject("ctxMenuScAdmin.Image")));
            this.ctxMenuScAdmin.Name = "ctxMenuScAdmin";
            this.ctxMenuScAdmin.Size = new System.Drawing.Size(301, 22);
            this.ctxMenuScAdmin.Text = "Site Collection Settings";
            this.ctxMenuScAdmin.Click += new System.EventHandler(this.ctxMenuScAdmin_Click);
            // 
            // ctxMenuHeader
            // 
            this.ctxMenuHeader.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctxMenuHeaderRemoveSnapshot,
            this.ctxMenuSaveSnapshot});
            this.ctxMenuHeader.Name = "ctxMenuHeader";
            this.ctxMenuHeader.Size = new System.Drawing.Size(245, 48);
            // 
            // ctxMenuHeaderRemoveSnapshot
            // 
            this.ctxMenuHeaderRemoveSnapshot.Name = "ctxMenuHeaderRemoveSnapshot";
            this.ctxMenuHeaderRemoveSnapshot.Size = new System.Drawing.Size(244, 22);
            this.ctxMenuHeaderRemoveSnapshot.Text = "Remove from Comparison Report";
            // 
            // ctxMenuSaveSnapshot
            // 
            this.ctxMenuSaveSnapshot.Name = "ctxMenuSaveSnapshot";
            this.ctxMenuSaveSnapshot.Size = new System.Drawing.Size(244, 22);
            this.ctxMenuSaveSnapshot.Text = "Save Snapshot";
            // 
            // Form_Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(842, 717);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelMiddle);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(800, 450);
            this.Name = "Form_Main";
            this.Text = "Site Collection Configuration";
            this.Controls.SetChildIndex(this.panelTop, 0);
            this.Controls.SetChildIndex(this.panelMiddle, 0);
            this.Controls.SetChildIndex(this.panelBottom, 0);
            this.panelTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTitle)).EndInit();
            this.groupResults.ResumeLayout(false);
            this.groupResults.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.ctxMenuTree.ResumeLayout(false);
            this.ctxMenuHeader.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.ToolStripMenuItem ContextMenuItemAddDatabaseToComparison;
        private System.Windows.Forms.ToolStripMenuItem ContextMenuItemAddServerToComparison;
        private System.Windows.Forms.ToolStripMenuItem contextMenuItemAddAllServersToComparison;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem contextMenuItemSetAsBaseline;
        private DevComponents.DotNetBar.LabelItem labelBaselineWarning;
        /// <summary>
        /// Hosts the tree in its scope pane and holds the single view, the comparison list,
        /// SavedSnapshots and AllSnapshots that most handlers here read and change.
        /// </summary>
        private CompareControl compareControl;
        /// <summary>
        /// Started in OnLoad and stopped on its first tick, it defers the tree load until the form
        /// is shown.
        /// </summary>
        private System.Windows.Forms.Timer tmrStart;
        private System.Windows.Forms.ContextMenuStrip ctxMenuTree;
        private System.Windows.Forms.ToolStripMenuItem ctxMnuScAdd;
        private System.Windows.Forms.ToolStripMenuItem ctxMnuScAddAllFarm;
        private System.Windows.Forms.ToolStripMenuItem ctxMnuScSaveSnapshot;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem ctxMenuScAdmin;
        private System.Windows.Forms.ContextMenuStrip ctxMenuHeader;
        private System.Windows.Forms.ToolStripMenuItem ctxMenuHeaderRemoveSnapshot;
        private System.Windows.Forms.ToolStripMenuItem ctxMenuSaveSnapshot;
        private System.Windows.Forms.ToolStripMenuItem ctxMnuTreeRefresh;

        /// <summary>
        /// Keys from Snapshot.MakeKey for snapshots saved this session. TreeViewSetCtxMenuEnabled
        /// checks it with a linear Contains, and nothing shown here ever clears it.
        /// </summary>
        private List<string> SnapshotsBeenSaved = new List<string>();

    }
}
