using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Melretro.PointAdmin.Common.Controls;
using Melretro.PointAdmin.WCAW;
using Melretro.SharePoint.WebService.Security;
using Melretro.SqlAdminToolset.Core;
using Xunit;
using static Melretro.PointAdmin.Tests.FormDriver;

namespace Melretro.PointAdmin.Tests
{
    /// <summary>
    /// The jobs of the Permissions Analyzer (003) through its main window and ThreadedOperations
    /// against the hosted IPSA, and its effective-permission rules through the window's own methods.
    /// The hosted IPSA cannot resolve a Windows user (no Active Directory under Mono); where a job
    /// needs the analysis to go on, an IpsaProxy answers that one call as the domain would.
    /// </summary>
    [Collection("SharePoint host")]
    public class PermissionsAnalyzerTests
    {
        /// <summary>
        /// This is the user every analysis is for. StartForm and RulesForm both set it.
        /// </summary>
        private const string Alice = "DOMAIN\\alice";

        private readonly SharePointHost m_Host;

        public PermissionsAnalyzerTests(SharePointHost host)
        {
            m_Host = host;
            PrivateAppData.Use();
            // The settings files written by these tests are kept under this name.
            CoreGlobals.shortProductName = "PermissionsAnalyzer";
            CoreGlobals.commandLineMode = false;
        }

        #region Jobs

        [Fact]
        public void CheckingANodeChecksItsAncestorsAndTheMenuSelectsOrDeselectsAllChildren()
        {
            using (MainWCAWForm form = StartForm(m_Host.IpsaUrl))
            {
                SiteBrowserUserControl browser = Field<SiteBrowserUserControl>(form, "siteBrowser");
                TreeNodeSpObject tnTeam = FindNode(browser.Nodes, "Team Site");
                // The site is expanded so that FindNode can reach its child nodes.
                tnTeam.Expand();
                FindNode(tnTeam.Nodes, "Confidential").Checked = true;
                Assert.True(tnTeam.Checked);
                // Checking a node checks ancestors up to Team Site, but the farm node above it
                // stays unchecked.
                Assert.False(tnTeam.Parent.Checked);

                TreeNodeSpObject tnProjects = FindNode(tnTeam.Nodes, "Projects");
                browser.tvwObjects.SelectedNode = tnProjects;
                ContextMenu(form, "ctxMenuSelectAllChildren");
                // These five are Projects and every node below it.
                Assert.True(new[] { "Projects", "Apollo", "Apollo Documents", "Apollo Tasks", "Project Documents" }.All(s => FindNode(tnTeam.Nodes, s).Checked));

                ContextMenu(form, "ctxMenuDeselectAllChildren");
                Assert.False(new[] { "Projects", "Apollo", "Apollo Documents", "Apollo Tasks", "Project Documents" }.Any(s => FindNode(tnTeam.Nodes, s).Checked));
                // Team Site stays checked, because Confidential was ticked earlier and is not
                // below Projects.
                Assert.True(tnTeam.Checked);
            }
        }

        [Fact]
        public void OptionsAndUserAreKeptForTheNextStart()
        {
            using (MainWCAWForm form = StartForm(m_Host.IpsaUrl))
            {
                Field<CheckBoxX>(form, "radioShowOnlyUniquePerms").Checked = true;
                Field<CheckBoxX>(form, "radioListsOnly").Checked = true;
                Field<TextBoxX>(form, "txtLoginCandidate").Text = "DOMAIN\\carol";
                Assert.False(Field<CheckBoxX>(form, "radioShowAllItems").Checked);
                Assert.False(Field<CheckBoxX>(form, "radioListItemsToo").Checked);
                // With lists only, the per-item options are disabled, but they keep their values.
                Assert.False(Field<CheckBoxX>(form, "radioShowOnlyUniquePerms").Enabled);
            }
            // The window is built without StartForm, so it reads the settings that the first
            // window saved on closing.
            using (MainWCAWForm form = new MainWCAWForm())
            {
                Assert.True(Field<CheckBoxX>(form, "radioListsOnly").Checked);
                Assert.False(Field<CheckBoxX>(form, "radioListItemsToo").Checked);
                Assert.True(Field<CheckBoxX>(form, "radioShowOnlyUniquePerms").Checked);
                Assert.False(Field<CheckBoxX>(form, "radioShowAllItems").Checked);
                Assert.False(Field<CheckBoxX>(form, "radioShowAllItems").Enabled);
                Assert.Equal("DOMAIN\\carol", Field<TextBoxX>(form, "txtLoginCandidate").Text);
            }
        }

        /// <summary>
        /// Without Active Directory the service cannot read the user's Windows groups: the run ends
        /// with the tool's own warning, after the steps before it ran in order with progress.
        /// </summary>
        [Fact]
        public void AnalyzeRunsItsStepsAgainstTheServiceUpToTheInvalidWindowsUserWarning()
        {
            // With no Windows groups given, the proxy passes GetWindowsGroupsForUser on to the
            // IPSA, which cannot resolve the user.
            using (IpsaProxy proxy = new IpsaProxy(m_Host.IpsaUrl))
            using (MainWCAWForm form = StartForm(proxy.Url))
            {
                List<string> progress = new List<string>();
                Field<LabelX>(form, "lblProgBar").TextChanged += (s, e) => progress.Add(((Control)s).Text);
                List<string> warnings = new List<string>();
                using (AnswerDialogs(dlg => { warnings.Add(Field<string>(dlg, "msgbox_text")); Click(dlg, "OK"); }))
                {
                    Tick(form, "Team Site");
                    // The calls made while the farm tree loaded are dropped, so that only the
                    // analysis's calls are compared.
                    proxy.Calls.Clear();
                    Analyze(form);
                }

                // These calls come in order, and the run stops after the groups call.
                Assert.Equal(new[] { "CheckConnection", "NumberTrustedDomains", "GetSharePointSiteCollectionAdministrators", "GetWindowsGroupsForUser" }, proxy.Calls);
                Assert.Equal(new[] { "Initializing....", "Discovering trusted domains", "Retrieving Site Collection Administrators", "Retrieving Windows group memberships" }, progress);
                Assert.Equal("Invalid Windows user DOMAIN\\alice.\r\n\r\nError Message: Could not find user DOMAIN\\alice in any domains.", warnings.Single());
                // The warning leaves the window on the configuration tab, with the status panel
                // hidden again.
                Assert.Equal(0, form.tabMainConfiguration.SelectedTabIndex);
                Assert.False(Field<ExpandablePanel>(form, "expandPanelStatus").Visible);
            }
        }

        [Fact]
        public void AnUnreadableSiteAdministratorsAnswerEndsTheRunWithItsWarning()
        {
            using (IpsaProxy proxy = new IpsaProxy(m_Host.IpsaUrl))
            using (MainWCAWForm form = StartForm(proxy.Url))
            {
                // The administrators call gets a result that is not XML, without reaching the
                // IPSA.
                proxy.Unreadable = "GetSharePointSiteCollectionAdministrators";
                List<string> warnings = new List<string>();
                using (AnswerDialogs(dlg => { warnings.Add(Field<string>(dlg, "msgbox_text")); Click(dlg, "OK"); }))
                {
                    Tick(form, "Team Site");
                    Analyze(form);
                }

                Assert.Contains("Failed to read results of site collection administrators.", warnings.Single());
                // The run ends before asking for the user's Windows groups.
                Assert.DoesNotContain("GetWindowsGroupsForUser", proxy.Calls);
            }
        }

        [Fact]
        public void CancelStopsARunningAnalysis()
        {
            using (IpsaProxy proxy = new IpsaProxy(m_Host.IpsaUrl))
            using (MainWCAWForm form = StartForm(proxy.Url))
            {
                List<Form> dialogs = new List<Form>();
                using (AnswerDialogs(dlg => { dialogs.Add(dlg); Click(dlg, "OK"); }))
                {
                    Tick(form, "Team Site");
                    proxy.Calls.Clear();
                    // Reset holds the first forwarded call inside the proxy, so that cancel
                    // arrives while the analysis is waiting on the service.
                    proxy.Open.Reset();
                    Field<ButtonX>(form, "btnAnalyzeSecurity").PerformClick();
                    // This waits until the analysis has reached the proxy.
                    Pump(() => proxy.Calls.Count > 0, 10000);
                    Assert.True(Field<ExpandablePanel>(form, "expandPanelStatus").Visible);

                    Field<ButtonX>(form, "btnCancel").PerformClick();
                    // The held call is released so that the worker can see the cancel and finish.
                    proxy.Open.Set();
                    Pump(() => Field<ButtonX>(form, "btnAnalyzeSecurity").Enabled, 30000);
                    // This gives a late dialog or call time to appear before the asserts.
                    Wait(300);
                }

                // A cancelled run shows no warning and leaves no results.
                Assert.Empty(dialogs);
                Assert.DoesNotContain("GetSharePointSiteCollectionAdministrators", proxy.Calls);
                Assert.Equal(0, form.tabMainConfiguration.SelectedTabIndex);
                Assert.Empty(form.tvwObjects.Nodes);
            }
        }

        [Fact]
        public void SelectingAResultShowsItsAccessAndWhetherItInherits()
        {
            // The proxy answers the groups call with Domain Users, so the analysis can go past the
            // Windows groups step.
            using (IpsaProxy proxy = new IpsaProxy(m_Host.IpsaUrl, "DOMAIN\\Domain Users"))
            using (MainWCAWForm form = StartForm(proxy.Url))
            {
                Tick(form, "Shared Documents", "Confidential");
                Analyze(form);
                Assert.Equal(1, form.tabMainConfiguration.SelectedTabIndex);
                Assert.Equal("readonlyaccess", Result(form, "Team Site").ImageKey);
                Assert.Equal("noaccess", Result(form, "Specs").ImageKey);

                form.tvwObjects.SelectedNode = Result(form, "Shared Documents");
                Assert.Same(Field<PictureBox>(form, "pbLargeReadOnlyAccess").Image, Field<PictureBox>(form, "pbAccess").Image);
                Assert.Equal("This user has Read Only permissions on the selected object.", Field<LabelX>(form, "lblAccess").Text);
                // Shared Documents inherits its permissions, so the inherit label shows.
                // Confidential does not inherit, so the label is hidden there.
                Assert.True(Field<LabelX>(form, "lblInheritLabel").Visible);
                Assert.False(Field<LabelX>(form, "lblNotOwner").Visible);

                form.tvwObjects.SelectedNode = Result(form, "Confidential");
                Assert.Same(Field<PictureBox>(form, "pbLargeNoAccess").Image, Field<PictureBox>(form, "pbAccess").Image);
                Assert.Equal("This user has No Access permissions on the selected object.", Field<LabelX>(form, "lblAccess").Text);
                Assert.False(Field<LabelX>(form, "lblInheritLabel").Visible);
                Assert.True(Field<ButtonX>(form, "btnDetails").Enabled);
            }
        }

        /// <summary>
        /// The item inherits from Team Site (its library inherits too), whose role assignments count.
        /// </summary>
        [Fact]
        public void DetailsShowTheRoleAssignmentsAndThePermissionsOfTheNode()
        {
            using (IpsaProxy proxy = new IpsaProxy(m_Host.IpsaUrl, "DOMAIN\\Domain Users"))
            using (MainWCAWForm form = StartForm(proxy.Url))
            {
                Tick(form, "Shared Documents");
                Analyze(form);
                form.tvwObjects.SelectedNode = Result(form, "Team Charter.docx");
                string sObject = null;
                string[] rows = null;
                Dictionary<SpBasePermissionsCopied, bool> checks = null;
                using (AnswerDialogs(dlg =>
                {
                    sObject = Field<LabelX>(dlg, "lblObject").Text;
                    rows = Field<ListView>(dlg, "lvwRoleAssignments").Items.Cast<ListViewItem>()
                        .Select(lvi => string.Join("|", lvi.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray();
                    checks = AllControls(dlg).OfType<ImgCheckboxUserControl>().ToDictionary(c => c.BasePermission, c => c.Checked);
                    Click(dlg, "Close");
                }))
                {
                    Field<ButtonX>(form, "btnDetails").PerformClick();
                }

                Assert.Equal("Team Charter.docx inherits its permissions from a parent object. Its role assignments:", sObject);
                // Only the Read assignment is marked Yes. Accordingly, ViewListItems is checked
                // and EditListItems is not.
                Assert.Contains("Team Visitors|SharePoint group|Read|Yes", rows);
                Assert.Contains("Team Owners|SharePoint group|Full Control|No", rows);
                Assert.True(checks[SpBasePermissionsCopied.ViewListItems]);
                Assert.False(checks[SpBasePermissionsCopied.EditListItems]);
            }
        }

        [Fact]
        public void EditOpensTheSharePointPermissionPageOfTheNode()
        {
            string sLog = Path.Combine(PrivateAppData.Folder, "browser.log");
            string sPath = Environment.GetEnvironmentVariable("PATH");
            // The stub browser found in stubs/bin writes the URL it is given to this file.
            Environment.SetEnvironmentVariable("MELRETRO_BROWSER_LOG", sLog);
            // stubs/bin is put first so that the tool's browser launch finds the stub. The colon
            // is the Unix PATH separator.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(m_Host.RepoRoot, "stubs/bin") + ":" + sPath);
            try
            {
                using (IpsaProxy proxy = new IpsaProxy(m_Host.IpsaUrl, "DOMAIN\\Domain Users"))
                using (MainWCAWForm form = StartForm(proxy.Url))
                {
                    Tick(form, "Confidential");
                    Analyze(form);
                    form.tvwObjects.SelectedNode = Result(form, "Confidential");
                    Field<ButtonX>(form, "btnEditSecurity").PerformClick();
                    // The browser starts outside the tool, so this waits for its log file.
                    Pump(() => File.Exists(sLog), 10000);
                }
                // The list ID appears in braces, encoded as %7B and %7D, followed by ",doclib".
                Assert.Equal(m_Host.SiteUrl + "/sites/team/_layouts/user.aspx?obj=%7B9d1a4e20-6c3b-4f8e-a2d5-0e7b1c9f4b02%7D,doclib",
                    File.ReadAllText(sLog).Trim());
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", sPath);
            }
        }

        [Fact]
        public void FarmsDialogReloadsTheFarmTree()
        {
            // Empty settings mean no farm, so the tree starts empty.
            PrivateAppData.WriteSettings("PermissionsAnalyzer", string.Empty);
            using (MainWCAWForm form = new MainWCAWForm())
            {
                form.Show();
                SiteBrowserUserControl browser = Field<SiteBrowserUserControl>(form, "siteBrowser");
                Assert.Empty(browser.Nodes);
                using (AnswerDialogs(dlg =>
                {
                    // The farms dialog's one text box takes the IPSA URL.
                    dlg.Controls.OfType<TextBox>().Single().Text = m_Host.IpsaUrl;
                    Click(dlg, "OK");
                }))
                {
                    Field<ToolStripMenuItem>(form, "menuFileFarms").PerformClick();
                }

                // These are the site collections of the hosted farm, under the farm node.
                Assert.Equal(new[] { "Melretro Portal", "Team Site", "Archive" }, browser.Nodes[0].Nodes.Cast<TreeNode>().Select(tn => tn.Text));
            }
        }

        #endregion

        #region Effective permissions

        [Fact]
        public void RoleAssignmentsThatApplyToTheUserAndInheritanceGiveTheAccess()
        {
            using (MainWCAWForm form = RulesForm(new SpSecPolicies()))
            {
                // DOMAIN\alice is in Team Visitors but not in Team Members, so only Read applies
                // on the site. The web inherits the site's assignments.
                TreeNodeSpObject tnSite = Add(form, null, SpObjectTypesEnum.SiteCollection, Ras("site", false, "Team Visitors=Read", "Team Members=Contribute"));
                TreeNodeSpObject tnWeb = Add(form, tnSite, SpObjectTypesEnum.Site, Ras("web", true));
                Add(form, tnWeb, SpObjectTypesEnum.DocumentLibrary, Ras("docs", false, "DOMAIN\\Domain Users=Contribute"));
                Add(form, tnSite, SpObjectTypesEnum.DocumentLibrary, Ras("secret", false, "Team Owners=Full Control"));
                // Members are matched without regard to case, so "domain\ALICE" is Alice.
                Add(form, tnSite, SpObjectTypesEnum.CustomList, Ras("mine", false, "domain\\ALICE=Full Control"));

                Assert.Equal("readonlyaccess", ImageKey(form, "site"));
                Assert.Equal("readonlyaccess", ImageKey(form, "web"));
                Assert.Equal("modifyaccess", ImageKey(form, "docs"));
                Assert.Equal("noaccess", ImageKey(form, "secret"));
                Assert.Equal("fullaccess", ImageKey(form, "mine"));
            }
        }

        /// <summary>
        /// Policies for all zones and for the default zone count, those of other zones do not;
        /// a deny wins over every grant, a site collection administrator's too.
        /// </summary>
        [Fact]
        public void PoliciesGrantAndDenyAndASiteAdministratorHasFullControl()
        {
            // FullRead for Domain Users grants read everywhere. DenyWrite in the default zone
            // takes Contribute's extra rights off the docs library. DenyAll on the intranet zone
            // is ignored; if it counted, both nodes would show no access.
            SpSecPolicies policies = Policies(
                Policy("DOMAIN\\Domain Users", SpSecUrlZone.AllZones, "FullRead"),
                Policy(Alice, SpSecUrlZone.Default, "DenyWrite"),
                Policy(Alice, SpSecUrlZone.Intranet, "DenyAll"));
            using (MainWCAWForm form = RulesForm(policies))
            {
                TreeNodeSpObject tnSite = Add(form, null, SpObjectTypesEnum.SiteCollection, Ras("site", false, "Team Owners=Full Control"));
                Add(form, tnSite, SpObjectTypesEnum.DocumentLibrary, Ras("docs", false, "Team Visitors=Contribute"));
                Assert.Equal("readonlyaccess", ImageKey(form, "site"));
                Assert.Equal("readonlyaccess", ImageKey(form, "docs"));
            }
            // A site collection administrator gets full control without any role assignment.
            using (MainWCAWForm form = RulesForm(new SpSecPolicies(), Alice))
            {
                Add(form, null, SpObjectTypesEnum.SiteCollection, Ras("site", false, "Team Owners=Full Control"));
                Assert.Equal("fullaccess", ImageKey(form, "site"));
            }
            // A DenyAll policy for all zones beats the administrator's full control.
            using (MainWCAWForm form = RulesForm(Policies(Policy(Alice, SpSecUrlZone.AllZones, "DenyAll")), Alice))
            {
                Add(form, null, SpObjectTypesEnum.SiteCollection, Ras("site", false, "Team Owners=Full Control"));
                Assert.Equal("noaccess", ImageKey(form, "site"));
            }
        }

        /// <summary>
        /// A list's "read / edit only their own items" settings (2) hide or lock the items of
        /// others, "edit no items" (4) locks every item; ManageLists on the list lifts both. The
        /// selected item shows the row that tells why.
        /// </summary>
        [Fact]
        public void ListReadAndWriteSecurityLimitTheItemsOfOthers()
        {
            using (MainWCAWForm form = RulesForm(new SpSecPolicies()))
            {
                form.Show();
                TreeNodeSpObject tnSite = Add(form, null, SpObjectTypesEnum.SiteCollection, Ras("site", false, "Team Visitors=Contribute"));
                // Visitors have Contribute on the site, and the lists and items inherit it. Items
                // are given as "id:creator".
                AddList(form, tnSite, Ras("own", true), 2, 2, "bobs:DOMAIN\\bob", "alices:" + Alice);
                AddList(form, tnSite, Ras("issues", true), 1, 2, "bobs issue:DOMAIN\\bob");
                AddList(form, tnSite, Ras("locked", true), 1, 4, "alices locked:" + Alice);
                AddList(form, tnSite, Ras("managed", false, "Team Visitors=Design"), 2, 2, "bobs managed:DOMAIN\\bob");

                Assert.Equal("modifyaccess", ImageKey(form, "own"));
                // With read security 2, bob's item is hidden from alice.
                Assert.Equal("noaccess", ImageKey(form, "bobs"));
                Assert.Equal("modifyaccess", ImageKey(form, "alices"));
                // With read security 1 and write security 2, bob's item is readable but not
                // editable.
                Assert.Equal("readonlyaccess", ImageKey(form, "bobs issue"));
                // Write security 4 locks even alice's own item.
                Assert.Equal("readonlyaccess", ImageKey(form, "alices locked"));
                // Design includes ManageLists, which lifts the 2/2 limits.
                Assert.Equal("modifyaccess", ImageKey(form, "bobs managed"));

                form.tvwObjects.SelectedNode = form.workerThread.ResultsNodesAndRoleAssignments["bobs"].TreeNode;
                Assert.True(Field<LabelX>(form, "lblNotOwner").Visible);
                Assert.Equal("This user has limited access to this item because the user is not the owner of the item.", Field<LabelX>(form, "lblNotOwner").Text);
                form.tvwObjects.SelectedNode = form.workerThread.ResultsNodesAndRoleAssignments["alices locked"].TreeNode;
                Assert.Equal("Item-level permissions are blocking edits for all users.", Field<LabelX>(form, "lblNotOwner").Text);
            }
        }

        #endregion

        #region Running the window

        private static string Setting(string sKey, string sValue)
        {
            return string.Format("  <Setting Key=\"{0}\" Value=\"{1}\" />\n", sKey, sValue);
        }

        /// <summary>
        /// Shows a new main window on a farm list of one IPSA, with DOMAIN\alice as the user.
        /// </summary>
        private static MainWCAWForm StartForm(string sIpsaUrl)
        {
            PrivateAppData.WriteSettings("PermissionsAnalyzer", Setting("Farm.Count", "1") + Setting("Farm.1.IPSA", sIpsaUrl)
                + Setting("MainWCAWForm.txtLoginCandidate", Alice));
            MainWCAWForm form = new MainWCAWForm();
            form.Show();
            // This gives the new window time to load its farm tree before the test uses it.
            Wait(200);
            return form;
        }

        /// <summary>
        /// Ticks Team Site or nodes below it by name.
        /// </summary>
        private static void Tick(MainWCAWForm form, params string[] nodes)
        {
            TreeNodeSpObject tnTeam = FindNode(Field<SiteBrowserUserControl>(form, "siteBrowser").Nodes, "Team Site");
            tnTeam.Expand();
            foreach (string sNode in nodes)
            {
                // Names are looked up from Team Site's parent, so Team Site itself can be ticked
                // too.
                FindNode(tnTeam.Parent.Nodes, sNode).Checked = true;
            }
        }

        /// <summary>
        /// Runs the analysis to its end.
        /// </summary>
        private static void Analyze(MainWCAWForm form)
        {
            ButtonX btnAnalyze = Field<ButtonX>(form, "btnAnalyzeSecurity");
            btnAnalyze.PerformClick();
            // The analyze button stays disabled while a run is going, so the run is over once it
            // is enabled again.
            Pump(() => btnAnalyze.Enabled, 30000);
            Wait(200);
        }

        private static TreeNodeSpObject Result(MainWCAWForm form, string sText)
        {
            return FindNode(form.tvwObjects.Nodes, sText);
        }

        /// <summary>
        /// Opens the farm tree's context menu on the selected node and clicks the item.
        /// </summary>
        private static void ContextMenu(MainWCAWForm form, string sItem)
        {
            ContextMenuStrip menu = Field<ContextMenuStrip>(form, "ctxMenuSiteBrowserTree");
            menu.Show(Field<SiteBrowserUserControl>(form, "siteBrowser").tvwObjects, 10, 10);
            Wait(100);
            Field<ToolStripMenuItem>(form, sItem).PerformClick();
            menu.Close();
            Wait(100);
        }

        #endregion

        #region Result data of the service's types

        /// <summary>
        /// These masks are the web's role definitions, each built on the one before it.
        /// </summary>
        private static readonly ulong Read = (ulong)(SpBasePermissionsCopied.ViewListItems | SpBasePermissionsCopied.OpenItems
            | SpBasePermissionsCopied.ViewVersions | SpBasePermissionsCopied.Open | SpBasePermissionsCopied.ViewPages);
        private static readonly ulong Contribute = Read | (ulong)(SpBasePermissionsCopied.AddListItems | SpBasePermissionsCopied.EditListItems
            | SpBasePermissionsCopied.DeleteListItems);
        private static readonly ulong Design = Contribute | (ulong)SpBasePermissionsCopied.ManageLists;

        /// <summary>
        /// A window whose common information is rendered as after GetCommonInfo: DOMAIN\alice, a
        /// member of DOMAIN\Domain Users and of the SharePoint group Team Visitors, the web's role
        /// definitions Read, Contribute, Design and Full Control, three policy levels and the
        /// policies and site collection administrators given.
        /// </summary>
        private static MainWCAWForm RulesForm(SpSecPolicies policies, params string[] siteAdmins)
        {
            // Empty settings mean no farm loads; the results are filled in by hand below.
            PrivateAppData.WriteSettings("PermissionsAnalyzer", string.Empty);
            MainWCAWForm form = new MainWCAWForm();
            form.m_CandidateLogin = Alice;
            ThreadedOperations ops = form.workerThread;
            ops.ResultsWindowsGroupsForUser.Groups.Add(Group("DOMAIN\\Domain Users"));
            ops.ResultsSharePointGroupsForUser.Groups.Add(Group("Team Visitors"));
            ops.ResultsPolicyLevels.PolicyRoles.Add(PolicyRole("FullRead", Read, 0));
            // Contribute & ~Read denies only add, edit and delete, so reading survives DenyWrite.
            ops.ResultsPolicyLevels.PolicyRoles.Add(PolicyRole("DenyWrite", 0, Contribute & ~Read));
            ops.ResultsPolicyLevels.PolicyRoles.Add(PolicyRole("DenyAll", 0, (ulong)SpBasePermissionsCopied.FullMask));
            ops.ResultsWebAppPolicies = policies;
            ops.ResultsSiteAdmins.SiteCollAdmins.AddRange(siteAdmins);
            foreach (KeyValuePair<string, ulong> def in new Dictionary<string, ulong> { { "Read", Read }, { "Contribute", Contribute }, { "Design", Design },
                { "Full Control", (ulong)SpBasePermissionsCopied.FullMask } })
            {
                SpSecRoleDefinition rd = new SpSecRoleDefinition();
                rd.Id = rd.Name = def.Key;
                rd.BasePermissions.Value = def.Value;
                // The key combines "webguid" with the role ID. It matches Ras's ParentWebSpGuid,
                // so assignments find their definitions.
                form.LookupRoleDefs.Add(ThreadedOperations.GetUniqueKeyForRoleBinding("webguid", rd.Id), rd);
            }
            form.CommonInfoDoneThreadSafe();
            return form;
        }

        private static SpSecGroup Group(string sLogin)
        {
            SpSecGroup g = new SpSecGroup();
            g.LoginName = sLogin;
            return g;
        }

        private static SpSecPolicyRole PolicyRole(string sId, ulong nGrant, ulong nDeny)
        {
            SpSecPolicyRole role = new SpSecPolicyRole();
            role.Id = role.Name = sId;
            role.GrantMask.Value = nGrant;
            role.DenyMask.Value = nDeny;
            return role;
        }

        private static SpSecPolicy Policy(string sUser, SpSecUrlZone zone, string sRole)
        {
            SpSecPolicy policy = new SpSecPolicy();
            policy.UserName = sUser;
            policy.Zone = zone;
            policy.PolicyRoleBindings.Add(sRole);
            return policy;
        }

        private static SpSecPolicies Policies(params SpSecPolicy[] policies)
        {
            SpSecPolicies result = new SpSecPolicies();
            result.Policies.AddRange(policies);
            return result;
        }

        /// <summary>
        /// The role assignments of an object of the web: "member=role" each.
        /// </summary>
        private static SpSecRoleAssignments Ras(string sId, bool bInherited, params string[] assignments)
        {
            SpSecRoleAssignments ras = new SpSecRoleAssignments();
            ras.Id = ras.Title = sId;
            ras.Inherited = bInherited;
            // This must match the "webguid" used for the role definitions in RulesForm.
            ras.ParentWebSpGuid = "webguid";
            foreach (string s in assignments)
            {
                SpSecRoleAssignment ra = new SpSecRoleAssignment();
                // For example, "Team Visitors=Read" gives member Team Visitors and role Read.
                ra.Member = s.Split('=')[0];
                ra.RoleDefBindings.Add(s.Split('=')[1]);
                ras.RoleAssignments.Add(ra);
            }
            return ras;
        }

        /// <summary>
        /// Adds the object's role assignments to the results and its node to the result tree, as
        /// ThreadedOperations does; tnParent is its parent in the farm tree.
        /// </summary>
        private static TreeNodeSpObject Add(MainWCAWForm form, TreeNodeSpObject tnParent, SpObjectTypesEnum type, SpSecRoleAssignments ras)
        {
            // Two nodes are made. The farm-tree node is returned and serves as the parent of later
            // objects; the result node is what the window shows and rates.
            TreeNodeSpObject tnOriginal = new TreeNodeSpObject();
            tnOriginal.SpObjectType = type;
            tnOriginal.Text = tnOriginal.SpGuid = ras.Id;
            if (tnParent != null)
            {
                tnParent.Nodes.Add(tnOriginal);
            }
            TreeNodeSpObject tnResult = new TreeNodeSpObject();
            tnResult.SpObjectType = type;
            tnResult.Text = tnResult.SpGuid = ras.Id;
            NodeAndRoleAssignments nar = new NodeAndRoleAssignments();
            nar.TreeNode = tnResult;
            nar.RoleAssignments = ras;
            form.workerThread.ResultsNodesAndRoleAssignments.Add(ras.Id, nar);
            // List items are placed under their list by ParentListId. Every other node is cloned
            // into the place of its farm-tree original.
            if (type == SpObjectTypesEnum.ListItem)
            {
                form.AddNewResultsNode(tnResult, ras.ParentListId);
            }
            else
            {
                form.AddClonedResultsNode(tnResult, tnOriginal);
            }
            return tnOriginal;
        }

        /// <summary>
        /// A custom list with its read and write security and inheriting items ("id:creator").
        /// </summary>
        private static void AddList(MainWCAWForm form, TreeNodeSpObject tnSite, SpSecRoleAssignments ras, int nRead, int nWrite, params string[] items)
        {
            // A base type of 0 makes it a generic list, for which the item-level read and write
            // security apply.
            ras.BaseType = 0;
            ras.ReadSecurity = nRead;
            ras.WriteSecurity = nWrite;
            Add(form, tnSite, SpObjectTypesEnum.CustomList, ras);
            foreach (string sItem in items)
            {
                SpSecRoleAssignments item = Ras(sItem.Split(':')[0], true);
                // Everything after the first colon is the creator, so the login keeps its
                // backslash whole.
                item.Creator = sItem.Substring(sItem.IndexOf(':') + 1);
                item.FolderPath = item.Title;
                item.ParentListId = ras.Id;
                item.BaseType = 0;
                item.ReadSecurity = nRead;
                item.WriteSecurity = nWrite;
                Add(form, null, SpObjectTypesEnum.ListItem, item);
            }
        }

        private static string ImageKey(MainWCAWForm form, string sId)
        {
            return form.workerThread.ResultsNodesAndRoleAssignments[sId].TreeNode.ImageKey;
        }

        #endregion

        /// <summary>
        /// Stands between the tool and the hosted IPSA and records the web methods called. Given
        /// Windows groups, it answers GetWindowsGroupsForUser itself with them, as Active Directory
        /// would; everything else goes on to the IPSA, once Open is set.
        /// </summary>
        private sealed class IpsaProxy : IDisposable
        {
            private readonly HttpListener m_Listener = new HttpListener();
            private readonly string m_sTarget;
            private readonly string[] m_WindowsGroups;

            public readonly string Url;
            public readonly List<string> Calls = new List<string>();
            public readonly ManualResetEvent Open = new ManualResetEvent(true);
            /// <summary>A web method answered with a result that is not XML.</summary>
            public string Unreadable;

            public IpsaProxy(string sTarget, params string[] windowsGroups)
            {
                m_sTarget = sTarget;
                m_WindowsGroups = windowsGroups;
                // Port 0 lets the system pick a free port. The listener is stopped so that
                // HttpListener can bind that port.
                TcpListener free = new TcpListener(IPAddress.Loopback, 0);
                free.Start();
                int nPort = ((IPEndPoint)free.LocalEndpoint).Port;
                free.Stop();
                Url = "http://127.0.0.1:" + nPort + "/SharePointService.asmx";
                // HttpListener prefixes must end with "/".
                m_Listener.Prefixes.Add("http://127.0.0.1:" + nPort + "/");
                m_Listener.Start();
                m_Listener.BeginGetContext(OnRequest, null);
            }

            private void OnRequest(IAsyncResult ar)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = m_Listener.EndGetContext(ar);
                    // The next request is accepted before this one is handled, so a call held on
                    // Open does not block the others.
                    m_Listener.BeginGetContext(OnRequest, null);
                }
                catch (Exception)
                {
                    // EndGetContext throws once Dispose has closed the listener, and that ends the
                    // loop.
                    return;
                }
                string sAction = ctx.Request.Headers["SOAPAction"];
                string sMethod = sAction.Trim('"').Substring(sAction.Trim('"').LastIndexOf('/') + 1);
                // Requests are handled on pool threads, concurrently with each other.
                lock (Calls)
                {
                    Calls.Add(sMethod);
                }
                byte[] answer;
                if (sMethod == "GetWindowsGroupsForUser" && m_WindowsGroups.Length > 0)
                {
                    answer = Encoding.UTF8.GetBytes(WindowsGroupsAnswer());
                }
                else if (sMethod == Unreadable)
                {
                    answer = Encoding.UTF8.GetBytes(Answer(sMethod, "not xml"));
                }
                else
                {
                    // Calls wait here while Open is reset. Dispose sets it so that none stays
                    // blocked.
                    Open.WaitOne();
                    MemoryStream body = new MemoryStream();
                    ctx.Request.InputStream.CopyTo(body);
                    using (WebClient wc = new WebClient())
                    {
                        wc.Headers["SOAPAction"] = sAction;
                        wc.Headers["Content-Type"] = ctx.Request.ContentType;
                        answer = wc.UploadData(m_sTarget, body.ToArray());
                    }
                }
                ctx.Response.ContentType = "text/xml; charset=utf-8";
                ctx.Response.OutputStream.Write(answer, 0, answer.Length);
                ctx.Response.Close();
            }

            private string WindowsGroupsAnswer()
            {
                SpSecGroups groups = new SpSecGroups();
                foreach (string sGroup in m_WindowsGroups)
                {
                    groups.Groups.Add(Group(sGroup));
                }
                MemoryStream xml = new MemoryStream();
                new XmlSerializer(typeof(SpSecGroups)).Serialize(xml, groups);
                // The service's results are XML text inside the Result element, so the serialized
                // groups are escaped into it.
                return Answer("GetWindowsGroupsForUser", Encoding.UTF8.GetString(xml.ToArray()));
            }

            private static string Answer(string sMethod, string sResult)
            {
                return "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                    + "<" + sMethod + "Response xmlns=\"http://tempuri.org/\"><" + sMethod + "Result>"
                    + SecurityElement.Escape(sResult)
                    + "</" + sMethod + "Result></" + sMethod + "Response></soap:Body></soap:Envelope>";
            }

            public void Dispose()
            {
                // Open is set before closing so that a call waiting in OnRequest can finish.
                Open.Set();
                m_Listener.Close();
            }
        }
    }
}
