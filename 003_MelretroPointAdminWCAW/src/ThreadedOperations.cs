/*
 * Runs a SharePoint security analysis for one login on a thread-pool thread and hands the results
 * back to the main form. StartAnalysis queues AnalyzeSecurity, which connects to the site
 * collection's web service and, if trusted domains are reported, first collects foreign domain
 * group names. Next come site admins, the user's Windows and SharePoint groups and the web
 * application policies, then role assignments for each selected node. Results accumulate in the
 * public Results fields and in the form's LookupRoleDefs table, while the form is updated through
 * its thread-safe methods. Abort is polled between steps so a run can stop early.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using BBS.TracerX;
using DevComponents.DotNetBar;
using Melretro.PointAdmin.Common;
using Melretro.SharePoint.WebService.Security;
using Melretro.SharePoint.Shared;
using Melretro.PointAdmin.Common.Controls;

namespace Melretro.PointAdmin.WCAW
{
    public class ThreadedOperations
    {
        /// <summary>
        /// Shared by all instances; calls are wrapped in Log.InfoCall scopes so each method's entry
        /// and exit are traced.
        /// </summary>
        protected static readonly Logger Log = Logger.GetLogger("ThreadedOperations.WCAW");

        #region instance vars and properties

        /// <summary>
        /// The owning form. The worker never touches its controls directly; it goes through
        /// UpdateProgressBarThreadSafe, AddNewResultsNode, AddClonedResultsNode,
        /// CommonInfoDoneThreadSafe, ShowWarning and a BeginInvoke at the end of a run.
        /// </summary>
        private MainWCAWForm ParentForm;

        private bool m_ThreadRunning, m_Abort;
        /// <summary>
        /// Signature used to marshal the completion call onto the form's thread; the argument
        /// carries no data.
        /// </summary>
        public delegate void WorkerThreadDoneDelegate(object parm);


        
        /// <summary>
        /// Each flag has its own lock object, so reading Abort never waits on a ThreadRunning
        /// update.
        /// </summary>
        private object ThreadRunningLock = new Object();
        private object AbortLock = new Object();

        private string m_LoginCandidate = String.Empty;
        /// <summary>
        /// Overwritten from the StartAnalysis arguments at the start of every run; 2000 only
        /// applies before the first run.
        /// </summary>
        private int m_nMaxListItemsToProcess = 2000;
        /// <summary>
        /// Nodes chosen in the form. Index 0 is used to find the site collection, so the list is
        /// expected to be non-empty.
        /// </summary>
        private List<TreeNodeSpObject> m_SelectedNodes = new List<TreeNodeSpObject>();
        

        public SpSecGroups ResultsWindowsGroupsForUser = new SpSecGroups();
        public SpSecGroups ResultsSharePointGroupsForUser = new SpSecGroups();
        /// <summary>
        /// Used as a case-insensitive set of foreign domain group login names; values are always
        /// empty strings. It is cleared at the start of each run and its keys are sent when asking
        /// for the user's Windows groups.
        /// </summary>
        private Dictionary<string, string> ResultsForeignDomainGroups = new Dictionary<string,string>(StringComparer.CurrentCultureIgnoreCase);
        public SpSecPolicyRoles ResultsPolicyLevels = new SpSecPolicyRoles();
        /// <summary>
        /// Keyed by the root web GUID for an SPSite node and by the web GUID for an SPWeb node,
        /// matching the prefix used in the form's LookupRoleDefs keys.
        /// </summary>
        public Dictionary<string, SpSecRoleDefinitions> ResultsRoleDefinitions = new Dictionary<string, SpSecRoleDefinitions>(StringComparer.CurrentCultureIgnoreCase);
        public SpSecPolicies ResultsWebAppPolicies = new SpSecPolicies();
        public SpSecSiteAdministrators ResultsSiteAdmins = new SpSecSiteAdministrators();
        /// <summary>
        /// Keyed by SpGuid with the default case-sensitive comparer. ProcessSingleItem checks it to
        /// skip nodes already analysed and to decide whether a parent still needs processing.
        /// </summary>
        public Dictionary<string, NodeAndRoleAssignments> ResultsNodesAndRoleAssignments = new Dictionary<string, NodeAndRoleAssignments>();

        private bool m_bAnalyzeListItems;
        private bool m_bUniqueListItemsOnly;
        private int m_nProgress;
        /// <summary>
        /// Progress points added before each of the five common-info sections, taking the bar from
        /// 35 to 50.
        /// </summary>
        private int nInterval = 3;
        /// <summary>
        /// Web service client for the selected site collection, set by AnalyzeSelectedSpObjects;
        /// every later call in the run goes through it.
        /// </summary>
        private SharePointService m_wsMelretro;

        /// <summary>
        /// Set true by StartAnalysis before work is queued and false by AnalyzeSecurity once
        /// analysis returns, so a caller can tell whether a run is in flight.
        /// </summary>
        public bool ThreadRunning
        {
            get
            {
                lock (ThreadRunningLock)
                {
                    Trace.WriteLine("ThreadRunning returning: " + m_ThreadRunning.ToString());
                    return m_ThreadRunning;
                }
            }
            set
            {
                lock (ThreadRunningLock)
                {
                    Trace.WriteLine("ThreadRunning set to : " + value.ToString());
                    m_ThreadRunning = value;
                }
            }
        }

        /// <summary>
        /// Set false by StartAnalysis and true by GetCommonInfo when a required read fails. Each
        /// analysis step checks it before starting, and the loops check it after each item or
        /// batch.
        /// </summary>
        public bool Abort
        {
            get
            {
                lock (AbortLock)
                {
                    return m_Abort;
                }
            }
            set
            {
                Log.InfoFormat("Abort set to {0}", value.ToString());
                lock (AbortLock)
                {
                    m_Abort = value;
                }
            }
        }
        #endregion //instance vars and properties

        #region constructors and destructors
        public ThreadedOperations(MainWCAWForm parentForm)
        {
            ParentForm = parentForm;
        }
        #endregion constructors and destructors

        #region instance methods

        /// <summary>
        /// Packs the arguments into one object array because QueueUserWorkItem passes a single
        /// state object. The element order here must match the indexes AnalyzeSecurity reads back.
        /// Flags are reset before queuing, so ThreadRunning is already true when this returns.
        /// </summary>
        internal void StartAnalysis(List<TreeNodeSpObject> listNodes, bool bAnalyzeListItems, bool bUniqueListItemsOnly, int nMaxListItemsToProcess, string sLoginCandidate)
        {
            object[] parms = { listNodes, bAnalyzeListItems, bUniqueListItemsOnly, nMaxListItemsToProcess, sLoginCandidate };
            Abort = false;
            ThreadRunning = true;
            ThreadPool.QueueUserWorkItem(AnalyzeSecurity, parms);
        }


        #endregion instance methods

        #region item analysis methods

        #region main method

        //analyze security method
        private void AnalyzeSecurity(object parm)
        {
            using (Log.InfoCall())
            {
                try
                {
                    // Unpacks in the same order StartAnalysis packed: nodes, list-item flag,
                    // unique-only flag, item limit, login.
                    object[] parms = parm as object[];
                    m_SelectedNodes = parms[0] as List<TreeNodeSpObject>;
                    m_bAnalyzeListItems = Convert.ToBoolean(parms[1]);
                    m_bUniqueListItemsOnly = Convert.ToBoolean(parms[2]);
                    m_nMaxListItemsToProcess = Convert.ToInt32(parms[3]);
                    m_LoginCandidate = parms[4].ToString();

                    AnalyzeSelectedSpObjects();

                    // Cleared only after analysis returns, so when the form receives the
                    // completion call the Results fields are already filled.
                    // AnalyzeSelectedSpObjects handles its own exceptions, so these two steps also
                    // run after a failed or aborted analysis.
                    ThreadRunning = false;
                    // BeginInvoke posts WorkerThreadDone to the form's thread without blocking the
                    // worker; the new object is a placeholder argument.
                    ParentForm.BeginInvoke(new WorkerThreadDoneDelegate(ParentForm.WorkerThreadDone), new Object());
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred: {0}", ex);
                }

            }
        }

       
#endregion

        /// <summary>
        /// Runs the analysis in order: connect, optionally gather foreign domain groups, read
        /// common info, then role assignments per node. The common-info step must come after the
        /// foreign group search because its keys are sent with the Windows group query. If the
        /// parent site collection of the first selected node can't be found, nothing runs and the
        /// run just ends.
        /// </summary>
        private void AnalyzeSelectedSpObjects()
        {
            using (Log.InfoCall())
            {
                try
                {
                    TreeNodeSpObject tnSiteColl;
                    string sMessage;

                    UpdateProgressBar(0, "Initializing....");

                    
                    if ( ParentForm.GetParentSiteCollection(m_SelectedNodes[0], out tnSiteColl) )
                    {
                        // On failure the service message is shown and the run ends without
                        // touching any results.
                        if (!IpsaRelated.GetIpsaServiceWithErrorMsg(tnSiteColl.IpsaAddress, ParentForm.altCreds, out m_wsMelretro, out sMessage))
                        {
                            ParentForm.ShowWarning(sMessage);
                            return;
                        }

                        // Emptied here rather than in ClearResults so that each run starts the
                        // foreign group search from nothing.
                        ResultsForeignDomainGroups.Clear();

                        #region Find foreign domain groups
                        UpdateProgressBar(5, "Discovering trusted domains");

                        //just use the number of trusted domains to determine if can skip the foreign domain group retrieval
                        if (TrustedDomainsExist())
                        {
                            // Sets m_nProgress to 10 before the role-assignment search adds to it;
                            // when no trusts exist both calls are skipped and the bar jumps from 5
                            // to the common-info values.
                            FindForeignDomainGroupsInSpGroupsAndWebAppPolicy(tnSiteColl);
                            FindForeignDomainGroupsInRoleAssignments();
                        }
                        #endregion

                        #region get the selected spitems with role administrators
                        GetCommonInfo(tnSiteColl);
                        GetSelectedRoleAssignments();
                        #endregion
                    }
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred: {0}", ex);
                }

            }
        }

        /// <summary>
        /// Asks the service for a trusted domain count, returned as a serialized GenericResult
        /// whose String1 holds the number. A read or parse failure, or any exception, leaves the
        /// answer false, so foreign group discovery is skipped rather than the run being stopped.
        /// </summary>
        private bool TrustedDomainsExist()
        {
            using (Log.InfoCall())
            {
                bool bTrusts = false;
                try
                {
                    string sResult = m_wsMelretro.NumberTrustedDomains();
                    GenericResult Result = new GenericResult();
                    if (!IpsaRelated.DeserializeObject<GenericResult>(sResult, out Result))
                    {
                        Logging.LogError("TrustedDomainsExist Failed to read num domains");
                    }
                    else
                    {
                        // A non-numeric String1 falls back to 0 here.
                        int nNumDomains = ConvertSafe.ToInt32(Result.String1, 0);
                        Logging.LogInfo("The trusted domain count is {0}", nNumDomains);

                        // Only a count of two or more counts as trusts existing; 0 and 1 both
                        // leave the result false.
                        if (nNumDomains > 1)
                        {
                            bTrusts = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred: {0}", ex);
                }

                return bTrusts;
            }
        }

        /// <summary>
        /// Processes each selected node in list order, filling ResultsNodesAndRoleAssignments and
        /// the results tree. Progress fills the range left above m_nProgress; after common info
        /// that is 100 - 50 = 50 points spread evenly across the nodes.
        /// </summary>
        private void GetSelectedRoleAssignments()
        {
            using (Log.InfoCall())
            {
                try
                {
                    if (Abort)
                    {
                        return;
                    }

                    // Remaining percentage, computed once from the baseline left by GetCommonInfo;
                    // m_nProgress itself is not changed inside the loop.
                    int nDiff = 100 - m_nProgress;
                    int nItemsProcessed = 0;

                    foreach (TreeNodeSpObject tn in m_SelectedNodes)
                    {
                        // The helper returns the incremented count, which must be fed back on the
                        // next pass for the percentage to advance.
                        nItemsProcessed = UpdateProgressBar(nDiff, nItemsProcessed, tn);
                        ProcessSingleItem(tn);

                        // Checked after each node, so an abort still lets the current node, and
                        // any parents it pulled in, finish.
                        if (Abort)
                        {
                            break;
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
        /// Sends the selected nodes to the service in batches of five and merges every foreign
        /// domain group name returned into ResultsForeignDomainGroups. Site and web URLs go in one
        /// array and list URLs in the other. Each batch adds a fixed share of 15 progress points on
        /// top of the 5 added at entry.
        /// </summary>
        private void FindForeignDomainGroupsInRoleAssignments()
        {
            using (Log.InfoCall())
            {
                bool GoOn = true;
                try
                {
                    if (Abort)
                    {
                        return;
                    }

                    m_nProgress += 5;

                    UpdateProgressBar(m_nProgress, "Finding domain groups in role assignments");
                    // Batch size. The loop stops only when a pass finds no nodes left, so N nodes
                    // take N/5 + 1 service calls, rounded down; with 10 nodes the third call goes
                    // out with two empty arrays.
                    int nNumToProcess = 5; //items to process at one transaction
                    int nDiff = 15;
                    // Share of the 15 points per batch. With 10 nodes it is 5 / 10 * 15 = 7.5;
                    // Convert.ToInt32 rounds half to even, so each pass adds 8, giving 23, 31 and
                    // 39 from a start of 15.
                    float nPercent = nNumToProcess / (float)m_SelectedNodes.Count * nDiff;
                    int nItemsProcessed = 0;
                    //n  -Nodes to process
                    //n/5  -checks per call
                    //1 -1 calls to find domains in the site
                    //n/5 +1 calls to ws, each call does a check for each node
                    while (GoOn)
                    {
                        m_nProgress += Convert.ToInt32(nPercent);

                        UpdateProgressBar(m_nProgress, "Finding trusted domain Windows groups");

                        List<string> subsiteUrls = new List<string>();
                        List<string> listUrls = new List<string>();

                        string sResult = string.Empty;
                        for (int i = 0; i < nNumToProcess; i++)
                        {
                            if (nItemsProcessed >= m_SelectedNodes.Count)
                            {
                                GoOn = false;
                                break;
                            }

                            TreeNodeSpObject node = m_SelectedNodes[nItemsProcessed];
                            // SPSite and SPWeb nodes are sent as subsite URLs; every other node
                            // type, lists included, goes into the list URL array.
                            if (node.SpObjectType == SpObjectTypesEnum.SPSite || node.SpObjectType == SpObjectTypesEnum.SPWeb)
                                subsiteUrls.Add(node.URL);
                            else
                                listUrls.Add(node.URL);

                            nItemsProcessed++;
                        }

                        // Passes the negated unique-only flag together with the list-item
                        // settings, so the service can decide which list items to inspect.
                        sResult = m_wsMelretro.GetForeignDomainGroups(subsiteUrls.ToArray(), listUrls.ToArray(), !m_bUniqueListItemsOnly, m_bAnalyzeListItems, m_nMaxListItemsToProcess, m_LoginCandidate);

                        SpSecListDomainGroups listGroups = new SpSecListDomainGroups();
                        // A batch whose result can't be read is logged and skipped; the loop still
                        // moves on to the next batch.
                        if (!IpsaRelated.DeserializeObject< SpSecListDomainGroups> (sResult, out listGroups))
                        {
                            Logging.LogError("FindForeignDomainGroupsInRoleAssignments Failed to read foreign domain group list");
                        }
                        else
                        {

                            foreach (string sLoginName in listGroups.DomainGroups)
                            {
                                // Names are only added when absent; with the case-insensitive
                                // comparer, names differing only in case are stored once.
                                if (!ResultsForeignDomainGroups.ContainsKey(sLoginName))
                                {
                                    ResultsForeignDomainGroups.Add(sLoginName, string.Empty);
                                }
                            }
                        }

                        if (Abort)
                        {
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("FindForeignDomainGroupsInRoleAssignments Exception occurred: {0}", ex);
                }
            }
        }

        /// <summary>
        /// Makes one service call for the whole site collection to collect Windows groups found in
        /// its SharePoint groups and web application policy, and adds the new login names to
        /// ResultsForeignDomainGroups.
        /// </summary>
        private void FindForeignDomainGroupsInSpGroupsAndWebAppPolicy(TreeNodeSpObject tnSiteColl)
        {
            using (Log.InfoCall())
            {
                try
                {
                    if (Abort)
                    {
                        return;
                    }

                    // Fixed starting point for the foreign group stage;
                    // FindForeignDomainGroupsInRoleAssignments then adds to it.
                    m_nProgress = 10;

                    UpdateProgressBar(m_nProgress, "Finding domain groups in web application policies");

                    string sResult = m_wsMelretro.GetWindowsGroupsInSharePointGroupsAndWebAppPolicy(tnSiteColl.URL);

                    SpSecGroups spsecGroups = new SpSecGroups();
                    
                    if (!IpsaRelated.DeserializeObject<SpSecGroups>(sResult, out spsecGroups))
                    {
                        Logging.LogError("FindForeignDomainGroupsInSpGroupsAndWebAppPolicy Failed to read groups list");
                    }
                    else
                    {

                        foreach (SpSecGroup spsecGroup in spsecGroups.Groups)
                        {
                            if (!ResultsForeignDomainGroups.ContainsKey(spsecGroup.LoginName))
                            {
                                Logging.LogInfo("Adding SPGroup or WebAppPol foreign domain group {0} to list of FDGs.", spsecGroup.LoginName);
                                ResultsForeignDomainGroups.Add(spsecGroup.LoginName, string.Empty);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("FindForeignDomainGroupsInSpGroupsAndWebAppPolicy Exception occurred: {0}", ex);
                }
            }
        }

        /// <summary>
        /// Reports per-node progress as baseline plus the completed fraction of nDiff, and returns
        /// the incremented count. With m_nProgress 50, nDiff 50 and 4 nodes, the first call gives 1
        /// / 4 = 0.25, then (int)(12.5) + 50 = 62, and the fourth gives 100.
        /// </summary>
        private int UpdateProgressBar(int nDiff, int nItemsProcessed, TreeNodeSpObject tn)
        {
            using (Log.InfoCall())
            {
                try
                {
                    nItemsProcessed++;
                    double dPercent = (nItemsProcessed) / ((double)m_SelectedNodes.Count);
                    int nPercentDone = (int)(dPercent * nDiff) + m_nProgress;

                    Log.InfoFormat("Updating progress bar to {0}. Items processed {1} out of {2}", nPercentDone, nItemsProcessed, m_SelectedNodes.Count);

                    ParentForm.UpdateProgressBarThreadSafe(nPercentDone, string.Format("Retrieving list {0}", tn.Text));
                }
                catch (Exception ex)
                {
                    // Reporting problems are logged only; the incremented count is still returned
                    // so the caller keeps counting.
                    Logging.AssertLog(Log, "unexpected condition occurred: {0}", ex);
                }
                return nItemsProcessed;
            }
        }

        /// <summary>
        /// Fetches and caches role assignments for one node. Any non-site node first recurses on
        /// its parent when the parent isn't cached yet, so ancestors reach
        /// ResultsNodesAndRoleAssignments and the results tree before their children. The recursion
        /// stops at the SPSite node.
        /// </summary>
        private void ProcessSingleItem(TreeNodeSpObject tn)
        {
            using (Log.InfoCall())
            {
                try
                {
                    if (tn.SpObjectType != SpObjectTypesEnum.SPSite)
                    {
                        TreeNodeSpObject tnParent = tn.Parent as TreeNodeSpObject;

                        if (!ResultsNodesAndRoleAssignments.ContainsKey(tnParent.SpGuid))
                        {
                            ProcessSingleItem(tnParent);
                        }
                    }

                    //The node may already exist because of ProcessSingleItem and missing parent
                    if (tn.SpGuid == null)
                    {
                        Log.InfoFormat("A node with null SpGuid was passed in {0}  {1} {2}", tn.Text, tn.URL, tn.SpObjectType);
                        return;
                    }

                    // Catches nodes already added, either earlier in the list or as a parent
                    // pulled in by the recursion above.
                    if (ResultsNodesAndRoleAssignments.ContainsKey(tn.SpGuid))
                    {
                        Log.InfoFormat("Node already added {0}", tn.Text);
                        return;
                    }

                    // Sites and webs take two calls: role assignments, then role definitions,
                    // which are read only when the assignments came back with Success true.
                    if (tn.SpObjectType == SpObjectTypesEnum.SPSite || tn.SpObjectType == SpObjectTypesEnum.SPWeb)
                    {
                        string sReturn = m_wsMelretro.GetSharePointSubsiteRoleAssignments(tn.URL);

                        SpSecRoleAssignments RA = new SpSecRoleAssignments();
                        
                        if (!IpsaRelated.DeserializeObject< SpSecRoleAssignments>(sReturn, out RA))
                        {
                            Logging.LogError("Failed to read role assigments");
                        }
                        else if (RA.Success == true)
                        {
                            sReturn = m_wsMelretro.GetSharePointRoleDefsForSite(tn.URL);
                            SpSecRoleDefinitions RoleDefs = new SpSecRoleDefinitions();
                            
                            if (!IpsaRelated.DeserializeObject<SpSecRoleDefinitions>(sReturn, out RoleDefs))
                            {
                                Logging.LogError("Failed to read role definitions");
                            }
                            else
                            {
                                // A site collection's definitions are filed under its root web
                                // GUID, so they share a key with the root web. Dictionary.Add
                                // throws on a key already present; the outer catch logs it, and
                                // the node is then not cached.
                                string sUniqueKey = (tn.SpObjectType == SpObjectTypesEnum.SPSite) ? tn.SpGuidRootWeb : tn.SpGuid;
                                ResultsRoleDefinitions.Add(sUniqueKey, RoleDefs);
                                AddRoleDefsToLookup(RoleDefs, sUniqueKey);
                            }
                        }

                        // Runs whatever the read results were, so the node is cached even when RA
                        // is the fresh empty object or reports a failure.
                        ProcessNodeToCacheAndGui(tn, RA);
                    }
                    else
                    {
                        //This item returns the list and all list items
                        string sList = m_wsMelretro.GetSharePointListAndListItemsRoleAssignments(tn.URL, !m_bUniqueListItemsOnly, m_bAnalyzeListItems, m_nMaxListItemsToProcess);
                        
                        SpSecListRoleAssignments ListRAs = new SpSecListRoleAssignments();
                        
                        // Unlike the site branch, an unreadable list result returns early and the
                        // node is neither cached nor shown.
                        if (!IpsaRelated.DeserializeObject<SpSecListRoleAssignments>(sList, out ListRAs))
                        {
                            Logging.LogError("Failed to read list/item role assigments");
                            return;
                        }

                        // Copies the outer error onto the list's own assignment object, so the
                        // cached list node carries the failure text.
                        if (!ListRAs.Success)
                        {
                            ListRAs.ListRoleAssignments .Success = false;
                            ListRAs.ListRoleAssignments.ErrorMessage = ListRAs.ErrorMessage;
                            ListRAs.ListRoleAssignments.ErrorFull = ListRAs.ErrorFull;
                            Log.ErrorFormat("Failed to get list and role assignments for {0}\r\n\t{1}", tn.URL, ListRAs.ListRoleAssignments.ErrorFull);
                        }

                        ProcessNodeToCacheAndGui(tn, ListRAs.ListRoleAssignments);


                        //These are the role assignments for the items in the list
                        foreach (SpSecRoleAssignments RA in ListRAs.ListItemRoleAssignments)
                        {
                            // Each returned list item or folder becomes a new node under the list,
                            // identified by the list's SpGuid.
                            ProcessNewNodeToCacheAndGui(RA, tn.SpGuid);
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
        /// Copies a web's role definitions into the form's LookupRoleDefs under keys built by
        /// GetUniqueKeyForRoleBinding. A key already present is kept and the new definition
        /// skipped, so the first definition stored for a key wins.
        /// </summary>
        private void AddRoleDefsToLookup(SpSecRoleDefinitions roleDefs, string sWebSpGuid)
        {
            using(Log.InfoCall())
            {
                try
                {
                    Log.InfoFormat("About to cache role definitions for SPWeb {0}", sWebSpGuid);
                    foreach (SpSecRoleDefinition def in roleDefs)
                    {
                        string sKey = GetUniqueKeyForRoleBinding(sWebSpGuid, def.Id);
                        
                        if (ParentForm.LookupRoleDefs.ContainsKey(sKey))
                        {
                            Log.InfoFormat("Lookup table already has roleDef {0} {1}", def.Name, sKey);
                            continue;
                        }
                        Log.InfoFormat("  Adding role def {0} ({1})", def.Name, sKey);
                        ParentForm.LookupRoleDefs.Add(sKey, def);
                    }
                }
                catch (Exception ex)
                {
                    Logging.AssertLog(Log, "unexpected condition occurred AddRoleDefsToLookup: {0}", ex);

                }
            }
        }




        /// <summary>
        /// Joins the two parts with a dot; for example, web "W1" and binding "5" give "W1.5".
        /// </summary>
        public static string GetUniqueKeyForRoleBinding(string sWebSpGuid, string sBindingId)
        {
            return string.Format("{0}.{1}", sWebSpGuid, sBindingId);
        }

        /// <summary>
        /// Builds a results node from a list-item or folder assignment result and adds it both to
        /// ResultsNodesAndRoleAssignments, keyed by the item's Id, and to the form's tree under the
        /// parent GUID. If the Id is already cached, Add throws, the exception is logged and the
        /// form isn't updated.
        /// </summary>
        private void ProcessNewNodeToCacheAndGui(SpSecRoleAssignments RA, string sParentGuid)
        {
            using (Log.InfoCall())
            {
                try
                {
                    TreeNodeSpObject tn = new TreeNodeSpObject();
                    tn.Text = RA.Title;
                    tn.SpGuid = RA.Id;
                    tn.ListItemId = RA.ListItemId;
                    // Only an IsFolder value of true makes a folder; false leaves the node typed
                    // as a list item.
                    tn.SpObjectType = RA.IsFolder == true ? SpObjectTypesEnum.SPFolder : SpObjectTypesEnum.SPListItem;
                    NodeAndRoleAssignments nodeRA = new NodeAndRoleAssignments();
                    nodeRA.TreeNode = tn;
                    nodeRA.RoleAssignments = RA;
                    ResultsNodesAndRoleAssignments.Add(tn.SpGuid, nodeRA);

                    ParentForm.AddNewResultsNode(tn, sParentGuid);
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred: {0}", ex);
                }
            }
        }

        /// <summary>
        /// Caches a copy of a selected node rather than the node itself, taking ListItemId from the
        /// result, and passes both the copy and the original to the form. The cache entry is added
        /// before the form call, so a duplicate key throws first and the form is left unchanged.
        /// </summary>
        private void ProcessNodeToCacheAndGui(TreeNodeSpObject tn, SpSecRoleAssignments RA)
        {
            using (Log.InfoCall())
            {
                try
                {
                    TreeNodeSpObject tnNew = new TreeNodeSpObject();
                    tnNew.Text = tn.Text;
                    tnNew.ToolTipText = tn.ToolTipText;
                    tnNew.SpGuid = tn.SpGuid;
                    tnNew.ListItemId = RA.ListItemId;
                    tnNew.SpObjectType = tn.SpObjectType;
                    tnNew.URL = tn.URL;
                    
                    NodeAndRoleAssignments nodeRA = new NodeAndRoleAssignments();
                    nodeRA.TreeNode = tnNew;
                    nodeRA.RoleAssignments = RA;

                    ResultsNodesAndRoleAssignments.Add(tn.SpGuid, nodeRA);
                    
                    ParentForm.AddClonedResultsNode(tnNew, tn);
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred: {0}", ex);
                }
            }
        }

        /// <summary>
        /// Reads the data shared by the whole analysis, in a fixed order: site collection admins,
        /// the user's Windows groups, the user's SharePoint groups, policy levels and policies. The
        /// order matters because the Windows group names, built-in groups included, are the input
        /// to the SharePoint group query. Failed reads are collected into one message shown at the
        /// end.
        /// </summary>
        private void GetCommonInfo(TreeNodeSpObject siteCollNode)
        {
            using (Log.InfoCall())
            {
                try
                {
                    // Fixed baseline for this stage, whatever the foreign group search reached;
                    // five steps of nInterval bring it to 50 for GetSelectedRoleAssignments.
                    m_nProgress = 35;
                    string sMessage = string.Empty;
                    string sResult = string.Empty;
                    List<string> listForeignGroupNames = new List<string>();
                    #region get siteadmins
                    if (!Abort)
                    {
                        m_nProgress += nInterval;
                        UpdateProgressBar(m_nProgress, "Retrieving Site Collection Administrators");
                        ResultsSiteAdmins = new SpSecSiteAdministrators();
                        sResult = m_wsMelretro.GetSharePointSiteCollectionAdministrators(siteCollNode.URL);

                        if (!IpsaRelated.DeserializeObject<SpSecSiteAdministrators>(sResult, out ResultsSiteAdmins))
                        {
                            sMessage += "Failed to read results of site collection administrators.\r\n\r\nCheck that the management service is available.";
                            // Without the admin list nothing later can run: Abort skips every
                            // remaining section and the per-node pass.
                            Abort = true;
                        }
                        else
                        {
                            AppendWarning(ResultsSiteAdmins, ref sMessage, "read site collection administrators");

                            // Success false means the service couldn't read the admins, which is
                            // treated as missing site collection admin rights and stops the run.
                            if (ResultsSiteAdmins.Success == false)
                            {
                                Abort = true;
                                sMessage += "This tool requires site collection administrator authority to perform security analysis.";
                            }

                            Log.InfoFormat("Retrieved {0} Site Collection Administrators", ResultsSiteAdmins.SiteCollAdmins.Count.ToString());
                        }
                    }
                    #endregion


                    #region get windows groups
                    if (!Abort)
                    {
                        m_nProgress += nInterval;
                        UpdateProgressBar(m_nProgress, "Retrieving Windows group memberships");
                        ResultsWindowsGroupsForUser = new SpSecGroups();
                        foreach (string sKey in ResultsForeignDomainGroups.Keys)
                        {
                            listForeignGroupNames.Add(sKey);
                        }

                        // The foreign domain group names are sent with the login so the service
                        // can check membership in them too.
                        sResult = m_wsMelretro.GetWindowsGroupsForUser(m_LoginCandidate, listForeignGroupNames.ToArray());

                        if (!IpsaRelated.DeserializeObject<SpSecGroups>(sResult, out ResultsWindowsGroupsForUser))
                        {
                            sMessage += "Failed to read results of Windows group evaluation.\r\n";
                        }
                        else
                        {
                            // Built-in groups are appended before the Success check, so they are
                            // present even when the group read reported failure.
                            AddBuiltinGroupsToWindowsGroupList();

                            AppendWarning(ResultsWindowsGroupsForUser, ref sMessage, "read Windows groups");

                            if (ResultsWindowsGroupsForUser.Success == false)
                            {
                                // Earlier warnings are dropped and this error is shown on its own,
                                // since an invalid user makes the rest of the run meaningless.
                                sMessage = string.Empty;
                                ParentForm.ShowWarning(string.Format("Invalid Windows user {0}.\r\n\r\nError Message: {1}", m_LoginCandidate, ResultsWindowsGroupsForUser.ErrorMessage));
                                Abort = true;
                            }
                        }

                        Log.InfoFormat("Retrieved {0} Windows Groups", ResultsWindowsGroupsForUser.Groups.Count.ToString());
                    }
                    #endregion


                    #region get sp groups
                    if (!Abort)
                    {
                        m_nProgress += nInterval;
                        UpdateProgressBar(m_nProgress, "Retrieving SharePoint group memberships");
                        List<string> listWindowsGroupNames = new List<string>();
                        foreach (SpSecGroup spsecGroup in ResultsWindowsGroupsForUser.Groups)
                        {
                            listWindowsGroupNames.Add(spsecGroup.LoginName);
                        }
                        sResult = m_wsMelretro.GetSharePointGroupsForUser(m_LoginCandidate, listWindowsGroupNames.ToArray(), siteCollNode.URL);
                        ResultsSharePointGroupsForUser = new SpSecGroups();
                        if (!Melretro.PointAdmin.Common.IpsaRelated.DeserializeObject<SpSecGroups>(sResult, out ResultsSharePointGroupsForUser))
                        {
                            sMessage += "Failed to read results of SharePoint group evaluation.\r\n";
                        }

                        else
                        {
                            AppendWarning(ResultsSharePointGroupsForUser, ref sMessage, "read SharePoint groups.");
                        }
                        Log.InfoFormat("Retrieved {0} SharePoint Groups", ResultsWindowsGroupsForUser.Groups.Count.ToString());
                    }
                    #endregion

                    #region web app policy levels
                    // Policy levels and policies only warn on failure; they never set Abort.
                    if (!Abort)
                    {
                        m_nProgress += nInterval;
                        UpdateProgressBar(m_nProgress, "Retrieving Web Application Policy Levels");
                        ResultsPolicyLevels = new SpSecPolicyRoles();
                        sResult = m_wsMelretro.GetSharePointWebAppPolicyLevels(siteCollNode.URL);

                        if (!Melretro.PointAdmin.Common.IpsaRelated.DeserializeObject<SpSecPolicyRoles>(sResult, out ResultsPolicyLevels))
                        {
                            sMessage += "Failed to read results of web application policy levels.\r\n";
                        }

                        else
                        {
                            AppendWarning(ResultsPolicyLevels, ref sMessage, "read web application policy levels");
                        }
                        Log.InfoFormat("Retrieved {0} Web Application Policies", ResultsWebAppPolicies.Policies.Count.ToString());
                    }
                    #endregion
                    #region web app policies
                    if (!Abort)
                    {
                        m_nProgress += nInterval;
                        UpdateProgressBar(m_nProgress, "Retrieving Web Application Policies");
                        ResultsWebAppPolicies = new SpSecPolicies();
                        sResult = m_wsMelretro.GetSharePointWebAppPolicies(siteCollNode.URL);

                        if (!Melretro.PointAdmin.Common.IpsaRelated.DeserializeObject<SpSecPolicies>(sResult, out ResultsWebAppPolicies))
                        {
                            sMessage += "Failed to read results of web application policy.\r\n";
                        }

                        else
                        {
                            AppendWarning(ResultsWebAppPolicies, ref sMessage, "read web application policies");
                        }
                        Log.InfoFormat("Retrieved {0} Web Application Policies", ResultsWebAppPolicies.Policies.Count.ToString());
                    }
                    #endregion

                    // One combined warning for all sections; when the Windows user was invalid the
                    // message was cleared above, so only that warning appears.
                    if (sMessage.Length > 0)
                    {
                        ParentForm.ShowWarning(sMessage);
                    }

                    // Called even after an abort, so the form is always told this stage has ended.
                    ParentForm.CommonInfoDoneThreadSafe();
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred: {0}", ex);
                }
            }
        }

        /// <summary>
        /// Adds three well-known Windows principals to the user's group list as direct members.
        /// Because this list feeds the SharePoint group query, memberships granted through these
        /// principals are included in the results.
        /// </summary>
        private void AddBuiltinGroupsToWindowsGroupList()
        {
            //add network, authenticated users, and builtin users to the groups list
            string[] listBuiltinGroups = new string[3] { "NT AUTHORITY\\Network", "NT AUTHORITY\\Authenticated Users", @"BUILTIN\Users" };

            foreach (string sGroup in listBuiltinGroups)
            {
                SpSecGroup item = new SpSecGroup();
                item.DirectMember = true;
                item.IsMember = true;
                item.IsSpGroup = false;
                item.LoginName = sGroup;

                ResultsWindowsGroupsForUser.Groups.Add(item);
            }
        }

        /// <summary>
        /// Appends a user-facing line for a failed result and logs the full error; a successful
        /// result leaves the message unchanged. For example, action "read Windows groups" with
        /// error "Access denied" appends "Failed to read Windows groups.", the error indented on
        /// the next line, then a blank line.
        /// </summary>
        private void AppendWarning(GenericResult Result, ref string sWarnMsg, string sAction)
        {
            if (!Result.Success)
            {
                sWarnMsg = sWarnMsg + string.Format("Failed to {0}.\r\n   {1}\r\n\r\n", sAction, Result.ErrorMessage);
                Log.ErrorFormat("Failed to {0}.\r\n   {1}", sAction, Result.ErrorFull);
            }
        }
        #region Utility Thread Functions

        /// <summary>
        /// Overload for fixed stage percentages; the per-node overload above works out the value
        /// from the processed count instead.
        /// </summary>
        private void UpdateProgressBar(int nPercentDone, string sMessage)
        {
            ParentForm.UpdateProgressBarThreadSafe(nPercentDone, sMessage);
        }

        #endregion


        /// <summary>
        /// Empties the result collections in place, keeping the objects themselves, so references
        /// to them stay valid. ResultsForeignDomainGroups is reset at the start of each run
        /// instead, and ResultsSiteAdmins is replaced in GetCommonInfo.
        /// </summary>
        internal void ClearResults()
        {
            using (Log.InfoCall())
            {

                try
                {
                    ResultsNodesAndRoleAssignments.Clear();
                    ResultsPolicyLevels.PolicyRoles.Clear();
                    ResultsRoleDefinitions.Clear();
                    ResultsSharePointGroupsForUser.Groups.Clear();
                    ResultsWebAppPolicies.Policies.Clear();
                    ResultsWindowsGroupsForUser.Groups.Clear();
                }
                catch(Exception ex)
                {
                    Log.ErrorFormat("Exception occurred: {0}", ex);
                }
            }
        }

        #endregion

    }
}
