using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Melretro.PointAdmin.Common.BaseForms;
using System.Diagnostics;
using BBS.TracerX;
using Melretro.PointAdmin.Common;
using DevComponents.DotNetBar;
using Melretro.PointAdmin.Common.Controls;
using System.Drawing;
using Melretro.SharePoint.WebService.Security;
using System.ComponentModel;
using Melretro.SqlAdminToolset.Core;

namespace Melretro.PointAdmin.WCAW
{
    public partial class MainWCAWForm : BaseMainForm 
    {
        /// <summary>
        /// Static, so every instance writes to the one "WCAW" logger.
        /// </summary>
        protected static readonly Logger Log = Logger.GetLogger("WCAW");
        /// <summary>
        /// Created in the constructor with this form as its owner. Its Results* collections are the
        /// data every evaluation method here reads, and its Abort flag is how Cancel stops a run.
        /// </summary>
        public ThreadedOperations workerThread;

        /// <summary>
        /// Role definitions keyed by the string from ThreadedOperations.GetUniqueKeyForRoleBinding
        /// for a web guid and role name, compared without regard to case; ClearResults empties it
        /// before each run.
        /// </summary>
        public Dictionary<string,SpSecRoleDefinition> LookupRoleDefs = new Dictionary<string, SpSecRoleDefinition>(StringComparer.CurrentCultureIgnoreCase);
        /// <summary>
        /// SharePoint groups of the candidate user keyed by login name, case-insensitive, filled by
        /// LoadSpGroups.
        /// </summary>
        public Dictionary<string, SpSecGroup> LookupSpGroups = new Dictionary<string, SpSecGroup>(StringComparer.CurrentCultureIgnoreCase);
        /// <summary>
        /// Policy roles keyed by Id, rebuilt by LoadPolicyRoleLookupDictionary; LoadWebAppPolicy
        /// resolves each policy's role bindings through it.
        /// </summary>
        public Dictionary<string, SpSecPolicyRole> LookupPolicyLevelDefs = new Dictionary<string, SpSecPolicyRole>(StringComparer.CurrentCultureIgnoreCase);
        /// <summary>
        /// Copy of the login text taken when a run starts. All matching against members, creators
        /// and site administrators uses this copy, so editing the text box during a run changes
        /// nothing.
        /// </summary>
        public string m_CandidateLogin = string.Empty;
        /// <summary>
        /// Set by RenderCommonInfo; when true, GetEffectiveBasePermissions starts from the full
        /// mask instead of the user's assignments.
        /// </summary>
        public bool m_IsSiteCollAdmin;
        public AlternateCredentials altCreds = new AlternateCredentials();
        /// <summary>
        /// ORs of the deny and grant masks of every applying web application policy in the Default
        /// or AllZones zone, rebuilt from zero by LoadWebAppPolicy.
        /// </summary>
        private SpBasePermissionsCopied m_PolicyTotalDenyMask;
        private SpBasePermissionsCopied m_PolicyTotalGrantMask;
        /// <summary>
        /// While false, checking a node in the site browser does not check its ancestors; restored
        /// in a finally block so an exception cannot leave it off.
        /// </summary>
        private bool m_bAutoChecking = true;

        // permission bits that count as modify rights and as read rights
        private const ulong ModifyPermissionsMask = 275960299550;
        /// <summary>
        /// Both masks are only ever ANDed with the effective permissions, and a nonzero result
        /// means at least one of their bits is granted. The modify test runs first, so an object
        /// matching both gets the modify icon.
        /// </summary>
        private const ulong ReadPermissionsMask = 2228289;

        /// <summary>
        /// The startup order matters. Controls must exist before the site browser is configured,
        /// and setting defaults comes before LoadSavedSettings. The worker must be created before
        /// ClearResults, which calls into it.
        /// </summary>
        public MainWCAWForm()
        {
            InitializeComponent();
            InitializeSiteBrowser();

            // The designer leaves index 1 (results) selected; the options tab is shown first, and
            // CommonInfoDoneThreadSafe switches to results once a run reports back.
            tabMainConfiguration.SelectedTabIndex = 0;

            workerThread = new ThreadedOperations(this);

            expandPanelStatus.Visible = false;
            // Matches the whole percentages that UpdateProgressBarThreadSafe writes directly into
            // progBar.Value.
            progBar.Maximum = 100;

            // Each pair keeps exactly one radio of its group on by default: all items rather than
            // unique-only, and list items analysed rather than lists only.
            SetDefaultSavedSetting(radioShowOnlyUniquePerms, false);
            SetDefaultSavedSetting(radioListsOnly, false);
            SetDefaultSavedSetting(radioShowAllItems, true);
            SetDefaultSavedSetting(radioListItemsToo, true); 

            LoadSavedSettings();

            // The change handlers are attached only after loading, so values set by
            // LoadSavedSettings do not raise UserSettingChanged or radio_CheckedChanged; that is
            // why SetRadioEnabled is called once by hand below.
            txtLoginCandidate.TextChanged += new EventHandler(UserSettingChanged);
            radioListItemsToo.CheckedChanged += new EventHandler(radio_CheckedChanged);
            radioListsOnly.CheckedChanged += new EventHandler(radio_CheckedChanged);
            radioShowAllItems.CheckedChanged += new EventHandler(radio_CheckedChanged);
            radioShowOnlyUniquePerms.CheckedChanged += new EventHandler(radio_CheckedChanged);

            // The Select All and Deselect All menu goes on the browser's inner tree, whose
            // SelectedNode the menu handlers act on.
            siteBrowser.tvwObjects.ContextMenuStrip = ctxMenuSiteBrowserTree;

            tvwObjects.DoubleClick += new EventHandler(tvwObjects_DoubleClick);

            SetRadioEnabled();
            ClearResults();
        }

        #region init stuff 

        /// <summary>
        /// Widens the designer's Farm-only setting so sites, lists and document libraries can be
        /// browsed too, and turns on checkboxes, because checked nodes rather than the selected
        /// node are the analysis input read by GetSelectedNodes.
        /// </summary>
        private void InitializeSiteBrowser()
        {
            // configure the farm/web browser control 
            siteBrowser.AllowedSpObjectTypes = SpObjectTypesEnum.Farm | SpObjectTypesEnum.SiteCollection | SpObjectTypesEnum.Site | SpObjectTypesEnum.List | SpObjectTypesEnum.DocumentLibrary;
            siteBrowser.tvwObjects.CheckBoxes = true;

            // The subscriptions come before LoadTreeviewFromSettings, so events raised by that
            // load already reach these handlers.
            this.siteBrowser.TreeReloaded += new System.EventHandler(this.siteBrowser_TreeReloaded);
            this.siteBrowser.TreeviewAfterChecked += new System.Windows.Forms.TreeViewEventHandler(this.siteBrowser_TreeviewAfterChecked);
            this.siteBrowser.TreeviewAfterSelected += new System.Windows.Forms.TreeViewEventHandler(this.siteBrowser_TreeviewAfterSelected);

            // populate the site browser tree view

            this.siteBrowser.LoadTreeviewFromSettings();
        }

        #endregion 

        #region UI events

        /// <summary>
        /// Farm nodes are the roots of siteBrowser.Nodes; GetSelectedNodes never reads a root's own
        /// Checked state, only that of its descendants.
        /// </summary>
        private void siteBrowser_TreeReloaded(object sender, EventArgs e)
        {
            // remove the checkbox on the farm node 
            foreach (TreeNodeSpObject tn in siteBrowser.Nodes)
            {
                GuiHelpers.HideTreeCheckbox(tn);
            }
        }

        private void btnAnalyzeSecurity_Click(object sender, EventArgs e)
        {
            using (Logger.CallEnder ender = Log.InfoCall())
            {
                try
                {
                    // get selected nodes from the tree and start the threaded operation

                    List<TreeNodeSpObject> selNodes = GetSelectedNodes();
                    // The first site collection found; every later node's site collection is
                    // compared with it by reference.
                    TreeNodeSpObject tnParentSC = null;
                    bool bValidInputs = true;

                    if (selNodes.Count == 0)
                    {
                        Messaging.ShowError("Please select one or more SharePoint objects within a site collection.");
                        return;
                    }

                    if (!ValidateUser())
                    {
                        bValidInputs = false;
                    }
                    else
                    {
                        //  all objects must be in the same site collection

                        foreach (TreeNodeSpObject tnCheckInSameSc in selNodes)
                        {
                            TreeNodeSpObject tnParent = null;

                            // A node whose upward walk finds no site collection is left out of the
                            // comparison rather than rejected.
                            if (GetParentSiteCollection(tnCheckInSameSc, out tnParent))
                            {
                                if (tnParentSC == null)
                                {
                                    tnParentSC = tnParent;
                                }
                                else
                                {
                                    // Example: a list in one site collection followed by a site in
                                    // another yields two different parent nodes, so the warning
                                    // shows and the loop stops with bValidInputs false.
                                    if (tnParentSC != tnParent)
                                    {
                                        Messaging.ShowWarning("Only objects within a single site collection can be selected.");
                                        bValidInputs = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    if (bValidInputs)
                    {
                        PrepareThreadedOperation(selNodes);
                    }
                }
                catch (Exception ex)
                {
                    Messaging.ShowError("An error was encountered validating inputs\r\n\r\n." + ex.Message);
                    Log.ErrorFormat("Exception occurred: {0}", ex);
                }
            }
        }

        /// <summary>
        /// Only the number of backslash-separated parts is checked. "EXAMPLE\jdoe" gives 2 parts
        /// and passes, while "jdoe" gives 1 and "A\b\c" gives 3, and both fail. "\jdoe" splits into
        /// an empty domain and "jdoe" and still passes.
        /// </summary>
        private bool ValidateUser()
        {
            bool bValid = false;

            Log.InfoFormat("Login is {0}", txtLoginCandidate.Text);

            // look for DOMAIN\\loginname format 

            string[] parts = txtLoginCandidate.Text.Split('\\');
            if (parts.Length != 2)
            {
                Messaging.ShowError("Please enter a user name in the format DOMAIN\\USER.");
            }
            else
            {
                bValid = true;
            }

            return bValid; 
        }

        /// <summary>
        /// Resets both the visible results tree and the worker's stored results, so a new run
        /// cannot mix its nodes with an earlier one. Details and Edit stay disabled until
        /// tvwObjects_AfterSelect enables them for a selected node.
        /// </summary>
        private void ClearResults()
        {
            tvwObjects.Nodes.Clear();
            // Mono keeps a selected node below the top level after Clear
            tvwObjects.SelectedNode = null;
            btnDetails.Enabled = btnEditSecurity.Enabled = false;
            workerThread.ClearResults();
            // LookupPolicyLevelDefs is not cleared here because LoadPolicyRoleLookupDictionary
            // clears it itself.
            LookupSpGroups.Clear();
            LookupRoleDefs.Clear();
        }

        /// <summary>
        /// Clears earlier results and takes the login snapshot before StartAnalysis, because the
        /// callbacks on this form compare against m_CandidateLogin. The status panel with progress
        /// and Cancel appears after the run is started, and WorkerThreadDone hides it and enables
        /// Start Analysis again.
        /// </summary>
        private void PrepareThreadedOperation(List<TreeNodeSpObject> selNodes)
        {
            ClearResults();
            btnAnalyzeSecurity.Enabled = false;

            Cursor = Cursors.WaitCursor;   

            if (workerThread.ThreadRunning)
            {
                Messaging.ShowWarning("Security analysis is in progress");
                return;
            }

            // Caps the list items handed to the worker. The "Max.ListItemsToProcess" setting is
            // parsed by ConvertSafe.ToInt32 with 2000 as the fallback and 1 to int.MaxValue as the
            // bounds, so a missing setting yields 2000.
            int maxListItemsToProcess = ConvertSafe.ToInt32(AppSettings.GetSetting("Max.ListItemsToProcess", "2000"), 2000, 1, int.MaxValue);
            m_CandidateLogin = txtLoginCandidate.Text;

            // The arguments are the checked nodes, whether list items are analysed, whether only
            // uniquely permissioned items are shown, the item cap, and the login.
            workerThread.StartAnalysis(selNodes, radioListItemsToo.Checked, radioShowOnlyUniquePerms.Checked, maxListItemsToProcess, txtLoginCandidate.Text);
            expandPanelStatus.Visible = true;
        }

        // utility fn called from worker thread completed

        public void WorkerThreadDone(object parm)
        {
            // Undoes what PrepareThreadedOperation set up: hides the status panel, enables Start
            // Analysis and restores the cursor. It touches controls with no InvokeRequired check,
            // so it has to be called on the UI thread.
            expandPanelStatus.Visible = false;
            btnAnalyzeSecurity.Enabled = true;

            Cursor = Cursors.Default;
        }

        public delegate void ShowWarningDelegate(string sMsg);

        /// <summary>
        /// Callable from the worker thread. Off the UI thread it re-posts itself with BeginInvoke
        /// and returns at once, so the worker does not wait for the user to close the message box.
        /// </summary>
        public void ShowWarning(string sMsg)
        {
            using (Logger.CallEnder ender = Log.InfoCall())
            {
                try
                {
                    if (InvokeRequired)
                    {
                        BeginInvoke(new ShowWarningDelegate(ShowWarning), new object[] { sMsg });
                    }
                    else
                    {
                        this.Cursor = Cursors.Default;
                        Messaging.ShowWarning(sMsg); 
                    }
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred: {0}", ex);
                }
            }
        }

        public delegate void CommonInfoDone();

        /// <summary>
        /// Callable from the worker once the run's policies, policy roles, groups and site
        /// administrators are in workerThread. On the UI thread it renders them unless Cancel has
        /// set Abort, then brings the results tab forward.
        /// </summary>
        public void CommonInfoDoneThreadSafe()
        {
            using (Logger.CallEnder ender = Log.InfoCall())
            {
                try
                {
                    if (InvokeRequired)
                    {
                        BeginInvoke(new CommonInfoDone(CommonInfoDoneThreadSafe));
                    }
                    else
                    {
                        if (!workerThread.Abort)
                        {
                            // Must run before result nodes get their icons, because it sets the
                            // policy masks and m_IsSiteCollAdmin that GetEffectiveBasePermissions
                            // uses.
                            RenderCommonInfo();
                            tabMainConfiguration.SelectedTabIndex = 1;
                        }
                        this.Cursor = Cursors.Default;
                    }
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred: {0}", ex);
                }
            }
        }

        public delegate void UpdateProgressBar(int nPercent,string sMsg);
        /// <summary>
        /// Marshals to the UI thread in the same way as ShowWarning. nPercentDone is written
        /// unchanged to progBar.Value, whose Maximum is 100, and also shown as text, so 45 becomes
        /// "45%"; sMessage replaces the label beside the bar.
        /// </summary>
        public void UpdateProgressBarThreadSafe(int nPercentDone, string sMessage)
        {
            using (Logger.CallEnder ender = Log.InfoCall())
            {
                try
                {
                    if (InvokeRequired)
                    {
                        BeginInvoke(new UpdateProgressBar(UpdateProgressBarThreadSafe), new object[] { nPercentDone, sMessage });
                    }
                    else
                    {
                        progBar.Value = nPercentDone;
                        progBar.Text = string.Format("{0}%",nPercentDone);
                        lblProgBar.Text = sMessage;
                    }
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred: {0}", ex);
                }
            }
        }

        /// <summary>
        /// Chooses the icon key for one result node. It first finds the governing assignments: the
        /// node's own, or those of its nearest non-inheriting ancestor when it inherits and lists
        /// none. It then marks which of them apply to the user and totals their role definitions.
        /// Next it combines them with administrator status and policy, and finally applies
        /// item-level owner rules to the node's own record. It returns "noaccess" when the node has
        /// no record, when GetActualRoleAssignments fails, or when no tested bit is set.
        /// </summary>
        private string ImageKeyForEffectivePermissions(TreeNodeSpObject tn)
        {
            string sImageKey = "noaccess";

            if (!workerThread.ResultsNodesAndRoleAssignments.ContainsKey(tn.SpGuid))
            {
                Logging.AssertLog(Log, "unexpected condition occurred");
            }
            else
            {
                SpSecRoleAssignments raActual = new SpSecRoleAssignments();
                bool bInherits = false;

                // get actually assigned role assignments, 
                // or parent role assignments if inheriting 

                if (GetActualRoleAssignments(tn, out raActual, out bInherits))
                {
                    // This marks AppliesToUser and TotalPermissions on raActual itself, which may
                    // be an ancestor's record shared with other nodes.
                    EvaluateApplicabilityAndTotalPermissionsGranted(raActual);

                    // evaluate effective permissions

                    SpSecBasePermissions bp = GetEffectiveBasePermissions(raActual);

                    //  evaluate ListLevel Read/Write security

                    SpSecRoleAssignments raResults = workerThread.ResultsNodesAndRoleAssignments[tn.SpGuid].RoleAssignments;
                    
                    // Uses the node's own record, not raActual, because the item-level settings
                    // and the blocked flags belong to this node even when its assignments come
                    // from a parent.
                    EvaluateReadSecurityWriteSecurity(tn, ref raResults, ref bp);
 
                    // set image according to rights 

                    raResults.CalculatedEffectiveBasePermissions = bp; 

                    // The permissions are stored on the node's record before the icon is chosen;
                    // EvaluateReadSecurityWriteSecurity reads a list's stored value when that
                    // list's items arrive. The tests run from strongest down: AlmostFullControl
                    // wins even if reading was blocked, then a blocked read means no access, then
                    // modify, then read.
                    if (bp.AlmostFullControl)
                    {
                        sImageKey = "fullaccess";
                    }
                    else if (raResults.ReadSecurityWasBlocked)
                    {
                        sImageKey = "noaccess";
                    }
                    else
                    {
                        // Example: permissions that meet ModifyPermissionsMask on an item where
                        // WriteSecurityWasBlocked is true, as with an own-items rule on someone
                        // else's item, skip to the read test and, given a read bit, yield
                        // "readonlyaccess".
                        if ((bp.Value & ModifyPermissionsMask) != 0 && raResults.WriteSecurityWasBlocked == false)
                        {
                            Log.InfoFormat("The user has modify rights to the object: {0}", bp.ToString());
                            sImageKey = "modifyaccess";
                        }
                        else
                        {
                            if ((bp.Value & ReadPermissionsMask) != 0)
                            {
                                Log.InfoFormat("The user has read rights to the object: {0}", bp.ToString());
                                sImageKey = "readonlyaccess";
                            }
                        }
                    }
                }
            }
            Log.InfoFormat("The user has {0} rights to the object: {1}", sImageKey, tn.Text);
            return sImageKey;
        }

        /// <summary>
        /// Applies a list's item-level own-items settings to a list item or folder. It narrows bp
        /// in place and sets blocked flags on RA that the icon choice and the not-owner label read.
        /// Items of document libraries, and users with ManageLists on the parent list, are left
        /// untouched. Any exception, such as a missing parent list record, is logged and leaves bp
        /// as changed so far.
        /// </summary>
        private void EvaluateReadSecurityWriteSecurity(TreeNodeSpObject tn, ref SpSecRoleAssignments RA,  ref SpSecBasePermissions bp)
        {
            using (Logger.CallEnder ender = Log.InfoCall())
            {
                try
                {
                    // item-level read security

                    if (tn.SpObjectType == SpObjectTypesEnum.ListItem || tn.SpObjectType == SpObjectTypesEnum.FolderItem) 
                    {
                        // Item-level owner rules are applied only when the item's list is not a
                        // document library. The parent list's calculated permissions are read here,
                        // so the list node must already have had its icon computed, because that is
                        // where CalculatedEffectiveBasePermissions gets set. Adding list nodes
                        // before their items keeps this order.
                        if (RA.BaseType != (int)Melretro.SharePoint.Shared.SpListBaseType.DocumentLibrary)
                        {
                            SpSecRoleAssignments raListParent = workerThread.ResultsNodesAndRoleAssignments[RA.ParentListId].RoleAssignments;

                            if (raListParent.CalculatedEffectiveBasePermissions.ManageLists)
                            {
                                Log.InfoFormat("User has manage ManageLists permission on this list item's ({0}) list,  so item-level (owner) permission settings will not be evaluated", tn.Text); 
                            }
                            else
                            {
                                Log.InfoFormat("User has does not have ManageLists permission on this list item's ({0}) list,  so item-level (owner) permission settings will not be evaluated", tn.Text);
                                // Example: with ReadSecurity 2 and WriteSecurity 4 and the
                                // candidate as creator, reading stays allowed. The WriteSecurity 4
                                // branch below still blocks editing for everyone, including the
                                // creator, and sets WriteSecurityAllUsersWasBlocked.
                                if (RA.ReadSecurity == 1 && RA.WriteSecurity == 1)  // 1 = All users on read, 1 = all users on write
                                {
                                    // all users can read all items, so why bother checking creator's login (this saves a call to the web service)
                                }
                                else                                    // edit item only security is defined so check login
                                {
                                    // The creator is compared with the login snapshot ignoring
                                    // case, so the same account typed in a different letter case
                                    // still counts as the owner.
                                    bool bIsCreator = string.Compare(m_CandidateLogin, RA.Creator, true) == 0;
                                    Log.InfoFormat("The result of the candidate {0} being owner of {1} ({2}) is {3}", m_CandidateLogin, tn.Text, RA.Creator, bIsCreator);
                                    if (RA.ReadSecurity == 2)    // this user is not the creator, so revoke the read grant
                                    {
                                        if (bIsCreator == false)
                                        {
                                            RA.ReadSecurityWasBlocked = true;
                                            bp.Value &= (~((ulong)SpBasePermissionsCopied.ViewListItems));
                                            Log.InfoFormat("View list items perm revoked due to 'Their Own Items' setting on listitem {0}", tn.Text);
                                        }
                                    }
                                    // A value of 2 blocks only non-creators, while 4 is reached
                                    // only when that first condition fails and blocks editing
                                    // whoever created the item.
                                    if (RA.WriteSecurity == 2 && bIsCreator == false)    // this user is not the creator, so revoke the write grant
                                    {
                                        RA.WriteSecurityWasBlocked = true;
                                        bp.Value &= (~((ulong)SpBasePermissionsCopied.EditListItems));
                                        Log.InfoFormat("Edit list items perm revoked due to 'Their Own Items' setting on listitem {0}", tn.Text);
                                    }
                                    else if (RA.WriteSecurity == 4)
                                    {
                                        RA.WriteSecurityWasBlocked = true;
                                        RA.WriteSecurityAllUsersWasBlocked = true;
                                        bp.Value &= (~((ulong)SpBasePermissionsCopied.EditListItems));
                                        Log.InfoFormat("Edit list items perm revoked due to 'Their Own Items' (write no items) setting on listitem {0}", tn.Text);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred: {0}", ex);
                }
            }
           
        }

       
        // utility fn called from worker thread 

        public delegate void AddClonedResultsNodeDelegate(TreeNodeSpObject tnNew, TreeNodeSpObject tnOriginal);

        /// <summary>
        /// Adds a site collection, site or list result node on the UI thread. Site collections
        /// become roots; any other node goes under the node the results dictionary holds for its
        /// original's parent SpGuid. The worker must therefore deliver parents before children, or
        /// the node is logged and dropped. The icon is computed after insertion because
        /// ImageKeyForEffectivePermissions may walk up through the node's Parent.
        /// </summary>
        public void AddClonedResultsNode(TreeNodeSpObject tnNew, TreeNodeSpObject tnOriginal)
        {
            using (Logger.CallEnder ender = Log.InfoCall())
            {
                try
                {
                    if (InvokeRequired)
                    {
                        BeginInvoke(new AddClonedResultsNodeDelegate(AddClonedResultsNode), new object[] { tnNew, tnOriginal });
                    }
                    else
                    {
                        if (tnOriginal.SpObjectType == SpObjectTypesEnum.SiteCollection)
                        {
                            // add the node to the tree 
                            tvwObjects.Nodes.Add(tnNew);
                            tnNew.SelectedImageKey = tnNew.ImageKey = ImageKeyForEffectivePermissions(tnNew);
                        }
                        else
                        {
                            // tnOriginal's parent supplies the key, because tnNew has no parent
                            // until it is added.
                            string parentKey = ((TreeNodeSpObject)tnOriginal.Parent).SpGuid;
                            if (workerThread.ResultsNodesAndRoleAssignments.ContainsKey(parentKey))
                            {
                                TreeNodeSpObject parent = workerThread.ResultsNodesAndRoleAssignments[parentKey].TreeNode;
                                parent.Nodes.Add(tnNew);
                                tnNew.SelectedImageKey = tnNew.ImageKey = ImageKeyForEffectivePermissions(tnNew);
                                parent.Expand();
                            }
                            else
                            {
                                Log.WarnFormat("parent not found  {0}", parentKey);
                            }
                        }

                        // if the selected node is null then set it; this will cause treeviewafterselect to fire  

                        if (tvwObjects.SelectedNode == null)
                        {
                            // Once ClearResults has nulled SelectedNode, the first node added is
                            // selected here, and tvwObjects_AfterSelect fills the results panel
                            // for it.
                            tvwObjects.SelectedNode = tnNew;
                        }
                    }
                }

                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred: {0}", ex);
                }
            }

        }

        // utility fn called from worker thread for list items and folders

        public delegate void AddNewResultsNodeDelegate(TreeNodeSpObject tnNew, string sParentGuid);
        /// <summary>
        /// The UI-thread counterpart of AddClonedResultsNode for list items and folders.
        /// sParentGuid names the list's record, and the new node's own record must already be in
        /// ResultsNodesAndRoleAssignments under tnNew.SpGuid. The node goes under the folder node
        /// chosen by GetFolderNodeForListOrFolderItem, or under the list node itself.
        /// </summary>
        public void AddNewResultsNode(TreeNodeSpObject tnNew, string sParentGuid)
        {
            using (Logger.CallEnder ender = Log.InfoCall())
            {
                try
                {
                    if (InvokeRequired)
                    {
                        BeginInvoke(new AddNewResultsNodeDelegate(AddNewResultsNode), new object[] { tnNew, sParentGuid });
                    }
                    else
                    {
                        if (workerThread.ResultsNodesAndRoleAssignments.ContainsKey(sParentGuid))
                        {
                            NodeAndRoleAssignments nar = workerThread.ResultsNodesAndRoleAssignments[sParentGuid];
                            TreeNodeSpObject tnNodeListParent = nar.TreeNode;

                            NodeAndRoleAssignments narBeingAdded = workerThread.ResultsNodesAndRoleAssignments[tnNew.SpGuid];

                            TreeNodeSpObject tnFolder = GetFolderNodeForListOrFolderItem(narBeingAdded, tnNodeListParent);

                            // add the node to the tree and the node and roleassignment dictionaries 

                            tnFolder.Nodes.Add(tnNew);

                            // Folders are registered in the list node's SubFolders under their
                            // FolderPath, so later items and subfolders whose parent path matches
                            // are placed beneath them; a folder has to arrive before its contents.
                            if (narBeingAdded.RoleAssignments.IsFolder)
                            {
                                tnNodeListParent.SubFolders.Add(narBeingAdded.RoleAssignments.FolderPath, tnNew);
                            }

                            // The icon is set after insertion, since GetActualRoleAssignments may
                            // walk up through tnNew.Parent for an inheriting item.
                            tnNew.SelectedImageKey = tnNew.ImageKey = ImageKeyForEffectivePermissions(tnNew);
                        }
                        else
                        {
                            Logging.AssertLog(Log, "parent not found: {0}", sParentGuid);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred: {0}", ex);
                }
            }

        }

        /// <summary>
        /// Finds the parent node for an item or folder through the list's SubFolders map. For a
        /// folder, the parent key is its own FolderPath passed once through ChopLastPathComponents.
        /// For an item, the key is its FolderPath passed once through ChopLastPathComponents. An
        /// empty path, a key not in SubFolders, or any exception returns the list node.
        /// </summary>
        private TreeNodeSpObject GetFolderNodeForListOrFolderItem(NodeAndRoleAssignments narBeingAdded, TreeNodeSpObject tnNodeListParent)
        {
            TreeNodeSpObject tnParent = tnNodeListParent;

            using (Logger.CallEnder ender = Log.InfoCall())
            {
                try
                {
                    NodeAndRoleAssignments nra = workerThread.ResultsNodesAndRoleAssignments[tnNodeListParent.SpGuid];
                    string sFolderPath = string.Empty;

                    if (narBeingAdded.RoleAssignments.IsFolder)
                    {
                        sFolderPath = narBeingAdded.RoleAssignments.FolderPath;
                        Log.InfoFormat("The folder components of the folder {0} are {1}", 
                            narBeingAdded.RoleAssignments.Title,
                            sFolderPath);
                    }
                    else
                    {
                        sFolderPath = narBeingAdded.RoleAssignments.FolderPath;
                        sFolderPath = StringHelper.ChopLastPathComponents(sFolderPath, 1);
                        Log.InfoFormat("The folder components of the list item {0} are {1}",
                             narBeingAdded.RoleAssignments.Title,                           
                            sFolderPath);
                    }
                
                    // An empty path leaves no folder level to look up, so the list node is kept.
                    if (sFolderPath.Length > 0)
                    {
                        string sFolderPathParent = string.Empty;
                        if (narBeingAdded.RoleAssignments.IsFolder)
                        {
                            sFolderPathParent = StringHelper.ChopLastPathComponents(sFolderPath, 1);
                        }
                        else
                        {
                            sFolderPathParent = sFolderPath;
                        }
                        Log.InfoFormat("The folder path of the parent is {0} for {1}",
                            sFolderPathParent,
                            narBeingAdded.RoleAssignments.Title);

                        if (tnNodeListParent.SubFolders.ContainsKey(sFolderPathParent))
                        {
                            tnParent = tnNodeListParent.SubFolders[sFolderPathParent];
                        }

                        Log.InfoFormat("Returning parent node for {0} as {1}",
                            narBeingAdded.RoleAssignments.Title,
                            tnParent.Text);
                    }
                }

                catch (Exception ex)
                {
                    Logging.AssertLog(Log, "unexpected condition occurred: {0}", ex);
                }
            }

            return tnParent;
        }

        /// <summary>
        /// The order matters: policy roles must be in LookupPolicyLevelDefs before LoadWebAppPolicy
        /// resolves bindings through it. Policy matching goes through AssignmentAppliesToUser and
        /// the worker's group lists, not LookupSpGroups.
        /// </summary>
        private void RenderCommonInfo()
        {
            LoadPolicyRoleLookupDictionary();
            LoadWebAppPolicy();
            LoadSpGroups();
            m_IsSiteCollAdmin = IsSiteCollAdmin(); 

            // top results panel, just the candidate login/user name
            txtResultsUser.Text = m_CandidateLogin;
        }

        /// <summary>
        /// True when any entry of ResultsSiteAdmins.SiteCollAdmins equals the login snapshot
        /// ignoring case, and the first match ends the search. Only the login itself is compared,
        /// not the user's groups.
        /// </summary>
        public bool IsSiteCollAdmin()
        {
            bool bIsAdmin = false;

            foreach (string admin  in workerThread.ResultsSiteAdmins.SiteCollAdmins)
            {
                Log.InfoFormat("Checking site administrator {0} against {1}", admin, m_CandidateLogin);
                if (string.Compare(admin, m_CandidateLogin, true) == 0)
                {
                    Log.InfoFormat("Found a matching site administrator {0}", admin);
                    bIsAdmin = true; 
                    break; 
                }
            }

            return bIsAdmin; 
        }

        /// <summary>
        /// The cache flag is raised only around this reload and dropped right after, so later
        /// reloads keep cached site collection data.
        /// </summary>
        protected override void FarmsChanged()
        {
            // the reloading of the TVs causes the AfterSelect event to fire; and signals a
            // desire to clear the site coll perms from the cache 

            siteBrowser.ClearSiteCollCache = true;
            siteBrowser.LoadTreeviewFromSettings();
            siteBrowser.ClearSiteCollCache = false;
        }

        #endregion

        #region utili fns

        /// <summary>
        /// Decides whether a principal name refers to the candidate. It checks the login first,
        /// then each Windows group and then each SharePoint group the worker found for the user,
        /// counting only groups with IsMember set. Every comparison ignores case but needs the
        /// whole name, so "example\jdoe" matches "EXAMPLE\jdoe". Groups the worker did not list are
        /// never considered. It is used for both role assignments and web application policies.
        /// </summary>
        public bool AssignmentAppliesToUser(string sPolicyPrincipal)
        {
            bool bAppliesToUser = false;
            
            // check against login name 

            if (string.Compare(sPolicyPrincipal, m_CandidateLogin, true) == 0)
            {
                bAppliesToUser = true;
            }

            // check principal against each group to which user belongs 

            if (!bAppliesToUser)
            {
                foreach (SpSecGroup spgDomainOrADGroup in workerThread.ResultsWindowsGroupsForUser)
                {
                    if (spgDomainOrADGroup.IsMember)
                    {
                        Log.InfoFormat("Comparing principal {0} against user's group {1}", sPolicyPrincipal, spgDomainOrADGroup.LoginName);
                        if (string.Compare(spgDomainOrADGroup.LoginName, sPolicyPrincipal, true)==0)
                        {
                            Log.InfoFormat("Found a group match  {0}", sPolicyPrincipal);
                            bAppliesToUser = true;
                            break;
                        }
                    }
                }
            }

            // check principal against each SharePoint group to which user belongs

            if (!bAppliesToUser)
            {
                foreach (SpSecGroup spSpGrp in workerThread.ResultsSharePointGroupsForUser)
                {
                    if (spSpGrp.IsMember)
                    {
                        Log.InfoFormat("Comparing principal {0} against user's SP group {1}", sPolicyPrincipal, spSpGrp.LoginName);
                        if (string.Compare(spSpGrp.LoginName, sPolicyPrincipal, true) == 0)
                        {
                            Log.InfoFormat("Found an SP group match  {0}", sPolicyPrincipal);
                            bAppliesToUser = true;
                            break;
                        }
                    }
                }
            }
            return bAppliesToUser;
        }

        /// <summary>
        /// For each assignment whose member applies to the user, sets AppliesToUser and sets
        /// TotalPermissions to the OR of its role definitions' base permissions. Definitions are
        /// looked up by web guid plus name, so the same role name in two webs resolves to each
        /// web's own definition. Example: bindings whose definitions hold 0x1 and 0x4 total 0x5. A
        /// missing key is logged and adds nothing, and assignments that do not apply are left as
        /// they were.
        /// </summary>
        private void EvaluateApplicabilityAndTotalPermissionsGranted(SpSecRoleAssignments RA)
        {
            foreach (SpSecRoleAssignment ra in RA.RoleAssignments)
            {
                if (AssignmentAppliesToUser(ra.Member))
                {
                    ra.AppliesToUser = true;

                    SpBasePermissionsCopied totalPermissions = 0;

                    foreach (string sRoleDefName in ra.RoleDefBindings)
                    {
                        string sRoleBindingUniqueKey = ThreadedOperations.GetUniqueKeyForRoleBinding(RA.ParentWebSpGuid, sRoleDefName); 
                        if (LookupRoleDefs.ContainsKey(sRoleBindingUniqueKey))
                        {
                            SpSecRoleDefinition rd = LookupRoleDefs[sRoleBindingUniqueKey];
                            totalPermissions = (SpBasePermissionsCopied)((ulong)totalPermissions | rd.BasePermissions.Value);
                        }
                        else
                        {
                            Logging.AssertLog(Log, "Role Def could not be looked up " + sRoleBindingUniqueKey);
                        }
                    }

                    ra.TotalPermissions = totalPermissions;
                    Log.InfoFormat("Total permissions for RA {0} is {1}", ra.Member, ra.TotalPermissions);
                }
            }
        }

        /// <summary>
        /// The user's effective permissions on an object with these role assignments (its own or
        /// the ones it inherits), once EvaluateApplicabilityAndTotalPermissionsGranted has marked
        /// those that apply: all permissions for a site collection administrator, else the total
        /// of the role assignments that apply to the user. What the web application policies
        /// grant is added, and what they deny is taken away, from an administrator too. A new
        /// object each time, because the caller changes its Value.
        /// </summary>
        private SpSecBasePermissions GetEffectiveBasePermissions(SpSecRoleAssignments RA)
        {
            using (Logger.CallEnder ender = Log.InfoCall())
            {
                SpSecBasePermissions bp = new SpSecBasePermissions();

                if (m_IsSiteCollAdmin)
                {
                    bp.Value = SpSecBasePermissions._FullMask;
                }
                else
                {
                    foreach (SpSecRoleAssignment ra in RA.RoleAssignments)
                    {
                        if (ra.AppliesToUser)
                        {
                            bp.Value |= (ulong)ra.TotalPermissions;
                        }
                    }
                }

                // The grant is ORed in before the deny is masked out, so a bit present in both
                // ends up off. Example: assignments 0b0001, grant 0b0110 and deny 0b0100 give
                // (0b0001 | 0b0110) & ~0b0100 = 0b0011.
                bp.Value |= (ulong)m_PolicyTotalGrantMask;
                bp.Value &= ~(ulong)m_PolicyTotalDenyMask;

                Log.InfoFormat("Effective permissions for {0} (site collection administrator: {1}) are {2}", RA.Title, m_IsSiteCollAdmin, bp.Value);
                return bp;
            }
        }

        /// <summary>
        /// Rebuilds both policy masks from zero. Every bound policy role's deny and grant masks are
        /// ORed in for each policy whose UserName applies to the user and whose zone is Default or
        /// AllZones. Policies in other zones are ignored, though AppliesToUser is still recorded on
        /// them. On an exception the masks keep whatever had been accumulated.
        /// </summary>
        private void LoadWebAppPolicy()
        {
            using (Logger.CallEnder ender = Log.InfoCall())
            {
                try
                {
                    m_PolicyTotalDenyMask = 0;
                    m_PolicyTotalGrantMask = 0;

                    foreach (SpSecPolicy spp in workerThread.ResultsWebAppPolicies.Policies)
                    {
                        spp.AppliesToUser = AssignmentAppliesToUser(spp.UserName);
                        if (spp.AppliesToUser)
                        {
                            // is this excluded for some reason?  currently, we exclude all but default 
                            // and the policies for all zones

                            if (spp.Zone == SpSecUrlZone.Default || spp.Zone == SpSecUrlZone.AllZones)
                            {
                                foreach (string sPolicyRole in spp.PolicyRoleBindings)
                                {
                                    if (LookupPolicyLevelDefs.ContainsKey(sPolicyRole))
                                    {
                                        SpSecPolicyRole policyRole = LookupPolicyLevelDefs[sPolicyRole];
                                        m_PolicyTotalDenyMask = (SpBasePermissionsCopied)((ulong)m_PolicyTotalDenyMask | policyRole.DenyMask.Value);
                                        m_PolicyTotalGrantMask = (SpBasePermissionsCopied)((ulong)m_PolicyTotalGrantMask | policyRole.GrantMask.Value);
                                    }
                                    else
                                    {
                                        Logging.AssertLog(Log, "Failed to lookup policy role binding {0}", sPolicyRole);
                                    }
                                }
                            }
                        }
                    }
                    Log.InfoFormat("Policy Grant mask is {0}\r\nDeny Mask is {1}", m_PolicyTotalGrantMask, m_PolicyTotalDenyMask);
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred: {0}", ex);
                }
            }
            
        }

        /// <summary>
        /// Rebuilt on every render. Dictionary.Add throws on a repeated Id, and with no local catch
        /// that exception reaches CommonInfoDoneThreadSafe's handler. The handler logs it, and the
        /// rest of the render and the tab switch are skipped.
        /// </summary>
        private void LoadPolicyRoleLookupDictionary()
        {
            LookupPolicyLevelDefs.Clear();
            foreach (SpSecPolicyRole spp in workerThread.ResultsPolicyLevels.PolicyRoles)
            {
                LookupPolicyLevelDefs.Add(spp.Id, spp);
            }
        }

        /// <summary>
        /// Fills LookupSpGroups by login name from the worker's SharePoint groups for the user. A
        /// repeated login name makes Add throw, and the catch logs it and adds no further groups.
        /// </summary>
        private void LoadSpGroups()
        {
            using (Logger.CallEnder ender = Log.InfoCall())
            {
                try
                {
                    foreach (SpSecGroup spGrp in workerThread.ResultsSharePointGroupsForUser.Groups)
                    {
                        LookupSpGroups.Add(spGrp.LoginName, spGrp);
                    }
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred: {0}", ex);
                }
            }
          
        }

        // find parent site collection

        public bool GetParentSiteCollection(TreeNodeSpObject tnChild, out TreeNodeSpObject tnOut)
        {
            // Returns the node itself when it is a site collection, otherwise the nearest site
            // collection ancestor. Reaching a node with no TreeNodeSpObject parent, or going past
            // about 5000 steps, gives false with tnOut null; a caught exception also gives false.
            tnOut = null;
            bool bFound = false;

            using (Logger.CallEnder ender = Log.InfoCall())
            {
                try
                {
                    Log.InfoFormat("Finding parent site collection of {0}", tnChild.URL); 

                    if (tnChild.SpObjectType == SpObjectTypesEnum.SiteCollection)
                    {
                        tnOut = tnChild;
                        bFound = true; 
                    }
                    else
                    {
                        // just in case to avoid an infinite loop reaching the top of the tree :-) 

                        int i = 0;
                        TreeNodeSpObject tnParent = tnChild.Parent as TreeNodeSpObject; 

                        while (true)
                        {
                            if (tnParent == null)
                            {
                                break;          // bFound remains false 
                            }

                            if (tnParent.SpObjectType == SpObjectTypesEnum.SiteCollection)
                            {
                                tnOut = tnParent;
                                bFound = true; 
                                break;
                            }

                            tnParent = tnParent.Parent as TreeNodeSpObject; 

                            if (i++ > 5000)     // just in case 
                            {
                                break;
                            }
                        }
                        
                    }
                    if (tnOut != null)
                    {
                        Log.InfoFormat("Found parent site collection {0} {1}", tnOut.Text, tnOut.URL);
                    }
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred: {0}", ex);
                }
            }

            return bFound;
        }

        #endregion 

        /// <summary>
        /// Left empty: the analysis input is the set of checked nodes that GetSelectedNodes reads,
        /// not the selection.
        /// </summary>
        private void siteBrowser_TreeviewAfterSelected(object sender, TreeViewEventArgs e)
        {
        }

        /// <summary>
        /// Checking a node checks every ancestor below the farm, so the selection is closed upward.
        /// Checking a list under a site in a site collection also checks that site and site
        /// collection, but not the farm, whose checkbox is hidden.
        /// </summary>
        private void siteBrowser_TreeviewAfterChecked(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            // This is off while Deselect All runs. Unchecking a node leaves its ancestors as they
            // are.
            if (!m_bAutoChecking || !e.Node.Checked)
            {
                return; 
            }

            TreeNodeSpObject tn  = e.Node as TreeNodeSpObject;
            int nIterations = 0;
            while (true)
            {
                if (nIterations++ > 5000)
                {
                    break;
                }

                if (tn == null)
                {
                    return;
                }

                TreeNodeSpObject tnParent = tn.Parent as TreeNodeSpObject;
                if (tnParent == null)
                {
                    break;
                }

                if (tnParent.SpObjectType == SpObjectTypesEnum.Farm)
                {
                    return;
                }
                
                tnParent.Checked = true; 
                tn = tnParent; 
            }
        }

        private void siteBrowser_TreeviewBeforeChecked(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {

        }

        /// <summary>
        /// Returns every checked node below each farm in post-order, so a node's checked
        /// descendants come before it. Farm nodes themselves are never added. Because AfterChecked
        /// checks ancestors, the list normally also holds each checked object's site and site
        /// collection.
        /// </summary>
        private List<TreeNodeSpObject> GetSelectedNodes()
        {
            // we can't just recurse checked nodes - we have to gather the checked nodes as we go 

            List<TreeNodeSpObject> listSelected = new List<TreeNodeSpObject>();

            foreach (TreeNodeSpObject tn in siteBrowser.Nodes)
            {
                foreach (TreeNodeSpObject tnChild in tn.Nodes)
                {
                    RecurseNodes(listSelected, tnChild);
                    if (tnChild.Checked)
                    {
                        Log.InfoFormat("Found a checked node. {0} {1} {2}", tnChild.SpObjectType, tnChild.Text, tnChild.IsDummy); 
                        listSelected.Add(tnChild);
                    }
                }
            }
            return listSelected;
        }

        private void RecurseNodes(List<TreeNodeSpObject> listSelected,TreeNodeSpObject tnParent)
        {
            foreach (TreeNodeSpObject tnChild in tnParent.Nodes)
            {
                RecurseNodes(listSelected, tnChild);
                if (tnChild.Checked)
                {
                    listSelected.Add(tnChild);
                }
            }
        }
        /// <summary>
        /// Only sets workerThread.Abort, which makes CommonInfoDoneThreadSafe skip rendering; the
        /// status panel stays up until WorkerThreadDone runs.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            using (Logger.CallEnder ender = Log.InfoCall())
            {
                try
                {
                    Log.InfoFormat("Cancel was clicked");
                    workerThread.Abort = true; 
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred: {0}", ex);
                }
            }

        }

        /// <summary>
        /// Finds the assignments that govern a result node. The node's own record is used unless it
        /// is marked Inherited and lists no assignments. In that case the walk climbs the results
        /// tree to the nearest ancestor whose record is not Inherited and uses that record.
        /// bInherits reports the node's own Inherited flag either way. A node with no record
        /// returns false, and raOut stays a new empty record.
        /// </summary>
        private bool GetActualRoleAssignments(TreeNodeSpObject tn, out SpSecRoleAssignments raOut ,out bool bInherits)
        {
            bool bSuccess = false;
            bInherits = false;
            raOut = new SpSecRoleAssignments();

            using (Logger.CallEnder ender = Log.InfoCall())
            {
                try
                {
                    if (!workerThread.ResultsNodesAndRoleAssignments.ContainsKey(tn.SpGuid))
                    {
                        Logging.AssertLog(Log, "Could not find role assignments for node: {0}  {1}", tn.Text, tn.SpGuid);
                    }
                    else
                    {
                        raOut = workerThread.ResultsNodesAndRoleAssignments[tn.SpGuid].RoleAssignments;
                        bInherits = raOut.Inherited;

                        // An inheriting node that still lists assignments keeps its own list.
                        if (raOut.Inherited && raOut.RoleAssignments.Count == 0)
                        {
                            // get parent RA's 

                            TreeNodeSpObject tnParent;
                            
                            TreeNodeSpObject tnChild = tn; 
                            int nIterations = 0;

                            while (true)
                            {
                                tnParent = tnChild.Parent as TreeNodeSpObject;
                                // Every ancestor on the way must have a record, which holds
                                // because parents are added to the results before their children.
                                SpSecRoleAssignments raParent = workerThread.ResultsNodesAndRoleAssignments[tnParent.SpGuid].RoleAssignments;
                                if (!raParent.Inherited)
                                {
                                    Log.InfoFormat("Found a parent to get inherited RAs from {0}", tnParent.Text);
                                    break; 
                                }

                                tnChild = tnParent;
                                if (nIterations++ > 5000)
                                {
                                    Logging.AssertLog(Log, "Sanity check hit: {0}", tn.Text); ;
                                    break; 
                                }
                            }

                            if (tnParent != null)
                            {
                                if (workerThread.ResultsNodesAndRoleAssignments.ContainsKey(tnParent.SpGuid))
                                {
                                    Log.InfoFormat("Using RAs from parent object for empty, inheriting leaf {0}", tn.Text);
                                    raOut = workerThread.ResultsNodesAndRoleAssignments[tnParent.SpGuid].RoleAssignments;
                                }
                                else
                                {
                                    Logging.AssertLog(Log, "unexpected condition occurred: missing RA key {0}", tnParent.Text); 
                                }
                            }
                        }
                        bSuccess = true; 
                    }
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred: {0}", ex);
                }   
            }
            return bSuccess; 
        }

        // go to nodes from workerthread results and get the actual RA's when inheriting, and included computed data
        private bool GetSelectedRoleAssignments(out SpSecRoleAssignments raOut, out bool bInherits, out TreeNodeSpObject tnSelected)
        {
            // Applies GetActualRoleAssignments to the node selected in the results tree, and
            // returns false when nothing is selected.
            bool bSuccess = false;
            raOut = new SpSecRoleAssignments();
            bInherits = false;

            tnSelected = tvwObjects.SelectedNode as TreeNodeSpObject;
            if (tnSelected == null)
            {
                Logging.AssertLog(Log, "unexpected condition occurred:");
            }
            else
            {
                bSuccess = GetActualRoleAssignments(tnSelected, out raOut, out bInherits);
            }

            Log.InfoFormat("Returning role assignments for {0}, count {1}  inherits:{2}",
                tnSelected.Text, raOut.RoleAssignments.Count, bInherits); 
            
            return bSuccess;
        }

        /// <summary>
        /// Fills the Permissions panel for the selected result node from the icon key already
        /// chosen for it, so no permissions are recomputed here. "Full Control" serves as the
        /// description for "fullaccess" and for any key not listed.
        /// </summary>
        private void tvwObjects_AfterSelect(object sender, TreeViewEventArgs e)
        {
            using (Logger.CallEnder ender = Log.InfoCall())
            {
                try
                {
                    bool bIsInherit = false;
                    TreeNodeSpObject tn;

                    SpSecRoleAssignments raActual = new SpSecRoleAssignments();
                    if (GetSelectedRoleAssignments(out raActual, out bIsInherit, out tn))
                    {
                        string desc = "Full Control";

                        if (tn != null)
                        {
                            switch (tn.ImageKey)
                            {
                                case "fullaccess":
                                    pbAccess.Image = pbLargeFullAccess.Image;
                                    break;
                                case "modifyaccess":
                                    desc = "Modify";
                                    pbAccess.Image = pbLargeModifyAccess.Image;
                                    break;
                                case "readonlyaccess":
                                    desc = "Read Only";
                                    pbAccess.Image = pbLargeReadOnlyAccess.Image;
                                    break;
                                case "noaccess":
                                    desc = "No Access";
                                    pbAccess.Image = pbLargeNoAccess.Image;
                                    break;
                            }
                        }

                        lblAccess.Visible = true; 
                        pbAccess.Visible = true;

                        lblInheritLabel.Visible = bIsInherit;
                        pbInherit.Visible = bIsInherit;

                        // Must run before PositionThreeBigIcons, which reads the
                        // m_bSecurityBitsAffecting flag set here.
                        ShowLabelForSecurityBitsEffect(tn); 
                        PositionThreeBigIcons(bIsInherit); 

                        btnDetails.Enabled = btnEditSecurity.Enabled = tn != null;

                        // set label 

                        lblAccess.Text = string.Format("This user has {0} permissions on the selected object.", desc);
                    }
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred: {0}", ex);
                }
            }
        }
        /// <summary>
        /// Whether the not-owner row is shown for the current selection;
        /// ShowLabelForSecurityBitsEffect sets it and PositionThreeBigIcons reads it.
        /// </summary>
        private bool m_bSecurityBitsAffecting; 

        private void ShowLabelForSecurityBitsEffect(TreeNodeSpObject tnSelected)
        {
            using (Logger.CallEnder ender = Log.InfoCall())
            {
                try
                {
                    SpSecRoleAssignments raActual = workerThread.ResultsNodesAndRoleAssignments[tnSelected.SpGuid].RoleAssignments;

                    // Shown when either item-level block was applied to this node's own record by
                    // EvaluateReadSecurityWriteSecurity. A missing record throws into the catch,
                    // which hides the row.
                    m_bSecurityBitsAffecting = pbNotOwner.Visible = lblNotOwner.Visible = raActual.WriteSecurityWasBlocked || raActual.ReadSecurityWasBlocked; 

                    SetSecurityBitsLabel(lblNotOwner, raActual);
                }
                catch (Exception ex)
                {
                    Logging.AssertLog(Log, "unexpected condition occurred: {0}", ex);
                    pbNotOwner.Visible = lblNotOwner.Visible = false;
                }
            }
        }

        /// <summary>
        /// The owner message is the default and is replaced only when reading was not blocked but
        /// editing was blocked for all users, as WriteSecurity 4 does. Example: if read was blocked
        /// and write-all was blocked too, the owner message stays.
        /// </summary>
        public static void SetSecurityBitsLabel(LabelX lbl, SpSecRoleAssignments raActual)
        {
            lbl.Text = "This user has limited access to this item because the user is not the owner of the item.";
            if (!raActual.ReadSecurityWasBlocked && raActual.WriteSecurityAllUsersWasBlocked)
            {
                lbl.Text = "Item-level permissions are blocking edits for all users.";
            }
        }

        /// <summary>
        /// Enables the menu items by node type: Select All on site collections and sites, Deselect
        /// All on farms as well. With no selected node, the items keep their earlier state.
        /// </summary>
        private void ctxMenuSiteBrowserTree_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            using (Logger.CallEnder ender = Log.InfoCall())
            {
                try
                {
                    TreeNodeSpObject tn = siteBrowser.SelectedNode;
                    if (tn == null)
                    {
                        Log.Info("tn is null");
                    }
                    else
                    {
                        Log.InfoFormat("The selected node is {0} {1}", tn.Text, tn.SpObjectType);   

                        ctxMenuSelectAllChildren.Enabled = (tn.SpObjectType == SpObjectTypesEnum.SiteCollection || tn.SpObjectType == SpObjectTypesEnum.Site);
                        ctxMenuDeselectAllChildren.Enabled = (tn.SpObjectType == SpObjectTypesEnum.Farm || tn.SpObjectType == SpObjectTypesEnum.SiteCollection || tn.SpObjectType == SpObjectTypesEnum.Site);
                    }
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred ctxMenuSiteBrowserTree_Opening: {0}", ex);
                }
            }
        }

        private void ctxMenuSelectAllChildren_Click(object sender, EventArgs e)
        {
            using (Logger.CallEnder ender = Log.InfoCall())
            {
                try
                {
                    // Expansion comes first, and RecurseCheckNodes then walks only the children
                    // present in tn.Nodes. Each check raises AfterChecked, which also checks the
                    // selected node's ancestors.
                    siteBrowser.ExpandAllSubNodes(siteBrowser.SelectedNode);

                    TreeNodeSpObject tn = siteBrowser.SelectedNode;
                    if (tn == null)
                    {
                        Log.Info("tn is null");
                    }
                    else
                    {
                        Log.InfoFormat("The selected node is {0}", siteBrowser.SelectedNode.Text);

                        RecurseCheckNodes(tn, true); 
                    }
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred ctxMenuSelectAllChildren_Click: {0}", ex);
                }
            }
        }

        /// <summary>
        /// Sets Checked on the node and every descendant. Farm nodes are skipped but still
        /// descended into, so Deselect All on a farm clears everything below it.
        /// </summary>
        private void RecurseCheckNodes(TreeNodeSpObject tn,bool bCheck)
        {
            if (tn.SpObjectType != SpObjectTypesEnum.Farm)
            {
                tn.Checked = bCheck; 
            }

            foreach (TreeNode tnChild in tn.Nodes)
            {
                RecurseCheckNodes(tnChild as TreeNodeSpObject, bCheck); 
            }
        }

        private void ctxMenuDeselectAllChildren_Click(object sender, EventArgs e)
        {
            using (Logger.CallEnder ender = Log.InfoCall())
            {
                try
                {
                    m_bAutoChecking = false;
                    TreeNodeSpObject tn = siteBrowser.SelectedNode;
                    if (tn == null)
                    {
                        Log.Info("tn is null");
                        Logging.AssertLog(Log, "unexpected condition occurred: not a TreeNodeSpObject ");
                    }
                    else
                    {
                        Log.InfoFormat("The selected node is {0}", siteBrowser.SelectedNode.Text);

                        RecurseCheckNodes(tn,false); 
                    }
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred ctxMenuSelectAllChildren_Click: {0}", ex);
                }
                finally
                {
                    // even if an exception happened 
                    m_bAutoChecking = true;
                }
            }
        }

        /// <summary>
        /// Only logs; the box is read-only and RenderCommonInfo sets its text.
        /// </summary>
        private void txtResultsUser_TextChanged(object sender, EventArgs e)
        {
            using (Logger.CallEnder ender = Log.InfoCall())
            {
                try
                {
                    Log.Info("test:");
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred: {0}", ex);
                }
            }
        }

        private void btnDetails_Click(object sender, EventArgs e)
        {
            DetailsOpen();
        }

        /// <summary>
        /// Opens the details dialog for the selected result node with the same governing
        /// assignments used for its icon; raActual may belong to an ancestor, and bInherits tells
        /// the dialog so. A record with Success false gets a warning with its ErrorMessage instead.
        /// The cursor is restored before the modal dialog opens and again in finally.
        /// </summary>
        private void DetailsOpen()
        {
            using (Logger.CallEnder ender = Log.InfoCall())
            {
                try
                {
                    bool bInherits = false; 
                    this.Cursor = Cursors.WaitCursor; 
                    SpSecRoleAssignments raActual = new SpSecRoleAssignments();

                    TreeNodeSpObject tnSelected; 
                    if (GetSelectedRoleAssignments(out raActual, out bInherits,out tnSelected))
                    {
                        if (!raActual.Success)
                        {
                            Messaging.ShowWarning(string.Format("Could not retrieve role assignments for {0}. Additional error information:\r\n\r\n{1}\r\n\r\nEnsure that you have rights to the selected SharePoint object.", tnSelected.Text, raActual.ErrorMessage));
                        }
                        else
                        {

                            PermDetails dialog = new PermDetails();
                            dialog.workerThread = workerThread;
                            dialog.m_ParentForm = this;
                            dialog.m_PermUrl = SharePointUtility.GetPermUrlSelected(tvwObjects.SelectedNode as TreeNodeSpObject); 
                            dialog.SetupDetails(raActual, tnSelected, bInherits);
                            this.Cursor = Cursors.Default; 
                            dialog.ShowDialog(this);
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.Cursor = Cursors.Default; 
                    Log.ErrorFormat("Exception occurred: {0}", ex);
                }
                finally
                {
                    this.Cursor = Cursors.Default; 
                }
            }
        }

        private void btnEditSecurity_Click(object sender, EventArgs e)
        {
            // Opens the permissions page that GetPermUrlSelected builds for the selected result
            // node.
            string sURL = SharePointUtility.GetPermUrlSelected(tvwObjects.SelectedNode as TreeNodeSpObject); 
            LaunchUrl(sURL); 
        }

        /// <summary>
        /// An empty URL does nothing, and a launch failure is shown to the user rather than thrown.
        /// </summary>
        public void LaunchUrl(string sURL)
        {
            if (sURL.Length > 0)
            {
                try
                {
                    SafeProcess.ProcessStartSafe(sURL, string.Empty, true);
                }
                catch (Exception ex)
                {
                    Messaging.ShowException("Error launching security editor.", ex);
                }
            }
        }

        private void tvwObjects_DoubleClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Moves only the not-owner row. It starts at 93, or 40 lower when the inherit row is
        /// visible, with its label 7 below the icon's top. Example: inheriting gives icon 133 and
        /// label 140, near the designer's 131 and 138. Not inheriting gives 93 and 100, the slot of
        /// the hidden inherit row.
        /// </summary>
        private void PositionThreeBigIcons(bool bInherits)
        {
            using (Logger.CallEnder ender = Log.InfoCall())
            {
                try
                {
                    int nTopPosFirst = 93;
                    int nDiffInTopPosOfLabelToControl = 7;
                   
                    if (bInherits)
                    {
                        nTopPosFirst += 40;
                    }
                  
                    if (m_bSecurityBitsAffecting)
                    {
                       pbNotOwner.Top = nTopPosFirst;
                       lblNotOwner.Top = nTopPosFirst + nDiffInTopPosOfLabelToControl; 
                    }
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred: {0}", ex);
                }
            }
        }

        #region secrules chkbox opts 

        private void radio_CheckedChanged(object sender, EventArgs e)
        {
            SetRadioEnabled();
            UserSettingChanged(sender, e); 
        }

        /// <summary>
        /// The inheritance choice matters only when list items are analysed, so both of its radios
        /// are disabled while "Do not analyze list items" is checked; their checked states are left
        /// as they are.
        /// </summary>
        private void SetRadioEnabled()
        {
            bool bEnable = radioListsOnly.Checked == false;
            radioShowOnlyUniquePerms.Enabled = radioShowAllItems.Enabled = bEnable;
        }

        #endregion



    }   // end class 
}   // end namespace 
