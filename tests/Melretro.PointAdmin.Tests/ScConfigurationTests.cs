using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Melretro.PointAdmin.Common.Controls;
using Melretro.PointAdmin.ScConfiguration;
using Melretro.SharePoint.Shared;
using Melretro.SqlAdminToolset.Core;
using Xunit;
using static Melretro.PointAdmin.Tests.FormDriver;

namespace Melretro.PointAdmin.Tests
{
    /// <summary>
    /// The jobs of Site Collection Configuration (006) with live configurations, through its main
    /// window and its CompareControl against the hosted IPSA over the sample farm.
    /// </summary>
    [Collection("SharePoint host")]
    public class ScConfigurationTests
    {
        private readonly SharePointHost m_Host;

        public ScConfigurationTests(SharePointHost host)
        {
            m_Host = host;
            // xUnit makes a new instance for each test, so the settings are written again before
            // every test.
            UseTool(host);
        }

        #region Jobs

        [Fact]
        public void StartShowsTheFarmAndItsSiteCollections()
        {
            using (Form_Main form = StartForm())
            {
                SiteBrowserUserControl browser = Field<SiteBrowserUserControl>(form, "siteBrowser");
                Assert.Equal(new[] { "Melretro Portal", "Team Site", "Archive" }, browser.Nodes[0].Nodes.Cast<TreeNode>().Select(tn => tn.Text));
            }
        }

        [Fact]
        public void SelectingASiteCollectionShowsItsConfigurationByCategory()
        {
            using (Form_Main form = StartForm())
            {
                Select(form, "Archive");
                Dictionary<string, ListViewItem> items = Field<ListView>(Compare(form), "lvwSingle").Items.Cast<ListViewItem>().ToDictionary(i => i.Text);
                Assert.Equal("WSS_Content_Archive", items["Content Database"].SubItems[1].Text);
                Assert.Equal("True", items["Read-only (blocks additions, updates, and deletions)"].SubItems[1].Text);
                Assert.Equal("Archived on 2023-12-31", items["Lock Information"].SubItems[1].Text);
                Assert.Equal("Lock Status", items["Lock Information"].Group.Header);
                Assert.Equal("root (root@example.com)", items["Owner"].SubItems[1].Text);
                Assert.Equal("Security", items["Owner"].Group.Header);
            }
        }

        [Fact]
        public void SelectingTheFarmShowsItsTotalAndAccessibleSiteCollections()
        {
            using (Form_Main form = StartForm())
            {
                SiteBrowserUserControl browser = Field<SiteBrowserUserControl>(form, "siteBrowser");
                CompareControl cc = Compare(form);
                TreeNodeSpObject tnFarm = (TreeNodeSpObject)browser.Nodes[0];
                browser.tvwObjects.SelectedNode = tnFarm;
                // The farm's snapshot is saved under the farm node's guid.
                Pump(() => cc.SavedSnapshots.ContainsKey(tnFarm.SpGuid), 20000);

                Assert.Equal(new[] { "Total Site Collections|3", "Accessible Site Collections|3" }, SingleRows(cc));
            }
        }

        [Fact]
        public void RefreshGathersTheSelectedSiteCollectionAgain()
        {
            using (Form_Main form = StartForm())
            {
                Select(form, "Melretro Portal");
                try
                {
                    SetPortalDescription("Refreshed portal");
                    Select(form, "Team Site");
                    // Selecting again shows the saved snapshot without gathering, so the old
                    // description is still expected here.
                    Select(form, "Melretro Portal");
                    Assert.Contains("Root Web Description|Company portal", SingleRows(Compare(form)));

                    // Only the refresh gathers again and picks up the changed description.
                    TreeMenu(form, "ctxMnuTreeRefresh");
                    Pump(() => SingleRows(Compare(form)).Contains("Root Web Description|Refreshed portal"), 20000);
                }
                finally
                {
                    // The hosted farm is shared by the whole collection, so the description goes
                    // back even when an assert fails.
                    SetPortalDescription("Company portal");
                }
            }
        }

        [Fact]
        public void AddAllSiteCollectionsOfAFarmGathersAColumnEach()
        {
            using (Form_Main form = StartForm())
            {
                AddAllOfTheFarm(form);

                CompareControl cc = Compare(form);
                // The add switches to the comparison, the second tab.
                Assert.Equal(1, cc.SelectedTabIndexMelretro);
                Assert.Equal(new[] { "Property", "Melretro Portal", "Team Site", "Archive" }, cc.lvwComparison.Columns.Cast<ColumnHeader>().Select(c => c.Text));
                Assert.Equal(new[] { "WSS_Content_8081", "WSS_Content_Team", "WSS_Content_Archive" }, ComparisonRow(cc, "Content Database"));
                // The two other site collections show DateTime.MinValue in this format.
                Assert.Equal(new[] { "2024-03-01 00:00:00", "0001-01-01 00:00:00", "0001-01-01 00:00:00" }, ComparisonRow(cc, "Certification Date"));
            }
        }

        [Fact]
        public void AddToComparisonAddsTheSiteCollectionsCheckedInItsDialog()
        {
            using (Form_Main form = StartForm())
            {
                CompareControl cc = Compare(form);
                using (AnswerDialogs(dlg =>
                {
                    Form_AddToComparison add = dlg as Form_AddToComparison;
                    // Dialogs other than the add dialog are left unanswered.
                    if (add != null)
                    {
                        foreach (TreeNode tn in add.tvw.Nodes[0].Nodes)
                        {
                            // Columns follow the tree's order, not the order checked here.
                            tn.Checked = (tn.Text == "Archive" || tn.Text == "Team Site");
                        }
                        Click(dlg, "OK");
                    }
                }))
                {
                    Field<ToolStripButton>(cc, "btnAddToComparison").PerformClick();
                    // That is the property column plus the two checked site collections.
                    Pump(() => cc.lvwComparison.Columns.Count == 3, 20000);
                }

                Assert.Equal(new[] { "Property", "Team Site", "Archive" }, cc.lvwComparison.Columns.Cast<ColumnHeader>().Select(c => c.Text));
                Assert.Equal(new[] { "WSS_Content_Team", "WSS_Content_Archive" }, ComparisonRow(cc, "Content Database"));
            }
        }

        [Fact]
        public void RefreshOfTheComparisonGathersItsLiveColumnsAgain()
        {
            using (Form_Main form = StartForm())
            {
                AddAllOfTheFarm(form);
                CompareControl cc = Compare(form);
                try
                {
                    SetPortalDescription("Refreshed portal");
                    Field<ToolStripButton>(cc, "btnRefresh").PerformClick();
                    // The first value column is Melretro Portal.
                    Pump(() => ComparisonRow(cc, "Root Web Description")[0] == "Refreshed portal", 20000);
                    // The refresh replaces the columns rather than adding new ones.
                    Assert.Equal(4, cc.lvwComparison.Columns.Count);
                }
                finally
                {
                    SetPortalDescription("Company portal");
                }
            }
        }

        /// <summary>
        /// A gather of several site collections that fails (here on no list at all) still closes
        /// its modal progress dialog; the timer only ends the wait should it stay open.
        /// </summary>
        [Fact]
        public void AFailedGatherOfSeveralSiteCollectionsClosesItsProgressDialog()
        {
            using (Form_Main form = StartForm())
            using (Timer timer = new Timer())
            {
                bool bStillOpen = false;
                timer.Interval = 20000;
                timer.Tick += (s, e) => { timer.Stop(); bStillOpen = true; form.ProgressBar_Close(); };
                // The timer starts before the modal show, which only returns once the dialog is
                // closed. At 20 seconds it closes the dialog itself and marks the failure.
                timer.Start();
                form.ProgressBar_Initialize("Gathering");
                MethodInfo gather = typeof(Form_Main).GetMethod("GetSiteCollectionMultipleShowComparison", BindingFlags.Instance | BindingFlags.NonPublic);
                // The gather runs off the UI thread, with null as its list, while the progress
                // dialog blocks the UI thread.
                System.Threading.ThreadPool.QueueUserWorkItem(o => gather.Invoke(form, new object[] { null }));
                form.ProgressBar_Show();
                Assert.False(bStillOpen);
            }
        }

        [Fact]
        public void ExportWritesTheComparisonAsCsvAndAsXml()
        {
            // Unique names keep runs from meeting each other's files.
            string sCsv = Path.Combine(PrivateAppData.Folder, Guid.NewGuid().ToString("N") + ".csv");
            string sXml = Path.Combine(PrivateAppData.Folder, Guid.NewGuid().ToString("N") + ".xml");
            using (Form_Main form = StartForm())
            {
                AddAllOfTheFarm(form);
                SaveAs(form, "menuFileExportAsCsv", sCsv);
                SaveAs(form, "menuFileExportAsXml", sXml);
            }

            // The files are read only after the window is disposed.
            string[] lines = File.ReadAllLines(sCsv);
            Assert.Equal("Property,Melretro Portal,Team Site,Archive", lines[0]);
            Assert.Contains("Content Database,WSS_Content_8081,WSS_Content_Team,WSS_Content_Archive", lines);

            XElement[] records = XDocument.Load(sXml).Root.Elements("SiteCollection").ToArray();
            Assert.Equal(new[] { "Melretro Portal", "Team Site", "Archive" }, records.Select(r => (string)r.Element("Name")));
            // Element names are encoded, so the spaced property name is looked up as
            // Content_x0020_Database.
            Assert.Equal("WSS_Content_Team", (string)records[1].Element(System.Xml.XmlConvert.EncodeName("Content Database")));
        }

        [Fact]
        public void SiteCollectionSettingsOpensTheSettingsPageOfTheSite()
        {
            string sLog = Path.Combine(PrivateAppData.Folder, "browser-" + Guid.NewGuid().ToString("N") + ".log");
            string sPath = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("MELRETRO_BROWSER_LOG", sLog);
            // The stubs directory goes first on PATH, so its commands are found before any others
            // of the same name. The separator is the Unix one.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(m_Host.RepoRoot, "stubs/bin") + ":" + sPath);
            try
            {
                using (Form_Main form = StartForm())
                {
                    Select(form, "Team Site");
                    TreeMenu(form, "ctxMenuScAdmin");
                    // The log file appears once the settings page has been opened through a
                    // command found on PATH.
                    Pump(() => File.Exists(sLog), 10000);
                }
                // The settings page lies under _layouts of the selected site collection's URL.
                Assert.Equal(m_Host.SiteUrl + "/sites/team/_layouts/settings.aspx", File.ReadAllText(sLog).Trim());
            }
            finally
            {
                // PATH goes back so later tests don't find the stubs first.
                Environment.SetEnvironmentVariable("PATH", sPath);
            }
        }

        #endregion

        #region Rules

        /// <summary>
        /// An add that brings the comparison to 25 columns asks first; No adds nothing.
        /// </summary>
        [Fact]
        public void AddingUpTo25ColumnsAsksFirst()
        {
            using (Form_Main form = StartForm())
            {
                CompareControl cc = Compare(form);
                // These 22 snapshots plus the farm's 3 make 25, which brings the question.
                for (int n = 0; n < 22; n++)
                {
                    Snapshot snap = new Snapshot();
                    snap.UniqueId = "other" + n;
                    cc.AllSnapshots.AddSnapshot(snap);
                }
                SiteBrowserUserControl browser = Field<SiteBrowserUserControl>(form, "siteBrowser");
                browser.tvwObjects.SelectedNode = browser.Nodes[0];
                int nAsked = 0;
                using (AnswerDialogs(dlg => { nAsked++; Click(dlg, "No"); }))
                {
                    TreeMenu(form, "ctxMnuScAddAllFarm");
                    // The question must come exactly once.
                    Pump(() => nAsked == 1, 5000);
                    // The wait gives an add that followed the No time to show up in the count
                    // below.
                    Wait(500);
                }
                Assert.Equal(22, cc.AllSnapshots.Count);
            }
        }

        #endregion

        #region Driving the window

        /// <summary>
        /// The tool's settings with the hosted IPSA as its farm.
        /// </summary>
        internal static void UseTool(SharePointHost host)
        {
            PrivateAppData.Use();
            // This is the same name as the settings written below.
            CoreGlobals.shortProductName = "ScConfiguration";
            CoreGlobals.commandLineMode = false;
            // The settings are written before any window is made, naming a single farm reached
            // through the hosted IPSA.
            PrivateAppData.WriteSettings("ScConfiguration", "  <Setting Key=\"Farm.Count\" Value=\"1\" />\n"
                + "  <Setting Key=\"Farm.1.IPSA\" Value=\"" + host.IpsaUrl + "\" />\n");
        }

        /// <summary>
        /// Shows a new main window and waits until its tree has the farm's site collections.
        /// </summary>
        internal static Form_Main StartForm()
        {
            Form_Main form = new Form_Main();
            form.Show();
            SiteBrowserUserControl browser = Field<SiteBrowserUserControl>(form, "siteBrowser");
            // The tree fills in the background. The farm node alone is not enough; its site
            // collections must be there too.
            Pump(() => browser.Nodes.Count > 0 && browser.Nodes[0].Nodes.Count > 0, 20000);
            return form;
        }

        internal static CompareControl Compare(Form_Main form)
        {
            return Field<CompareControl>(form, "compareControl");
        }

        /// <summary>
        /// Selects the site collection in the tree and waits until its configuration is shown.
        /// </summary>
        internal static TreeNodeSpObject Select(Form_Main form, string sSiteCollection)
        {
            SiteBrowserUserControl browser = Field<SiteBrowserUserControl>(form, "siteBrowser");
            CompareControl cc = Compare(form);
            TreeNodeSpObject tn = FindNode(browser.Nodes, sSiteCollection);
            browser.tvwObjects.SelectedNode = tn;
            // Both conditions are needed. On a second selection the snapshot is already saved, so
            // only its becoming current shows that the new selection is on screen.
            Pump(() => cc.SavedSnapshots.ContainsKey(tn.SpGuid) && cc.CurrentSnapshot == cc.SavedSnapshots[tn.SpGuid], 20000);
            return tn;
        }

        /// <summary>
        /// Clicks an item of the tree's context menu, enabled as when the menu opens.
        /// </summary>
        internal static void TreeMenu(Form_Main form, string sItem)
        {
            // The menu is never opened here, so its items are enabled as opening it would.
            // PerformClick does nothing on a disabled item, hence the assert before it.
            form.GetType().GetMethod("TreeViewSetCtxMenuEnabled", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
            ToolStripMenuItem item = Field<ToolStripMenuItem>(form, sItem);
            Assert.True(item.Enabled, sItem);
            item.PerformClick();
        }

        /// <summary>
        /// "Add All Site Collections to Comparison Report" of the farm node; waits for the columns.
        /// </summary>
        internal static void AddAllOfTheFarm(Form_Main form)
        {
            SiteBrowserUserControl browser = Field<SiteBrowserUserControl>(form, "siteBrowser");
            CompareControl cc = Compare(form);
            // The sample farm has three site collections, and the comparison has one column more
            // than it has snapshots, for the property names. Starting from none, that is 3
            // snapshots and 4 columns.
            int nColumns = cc.AllSnapshots.Count + 3;
            browser.tvwObjects.SelectedNode = browser.Nodes[0];
            TreeMenu(form, "ctxMnuScAddAllFarm");
            Pump(() => cc.AllSnapshots.Count == nColumns && cc.lvwComparison.Columns.Count == nColumns + 1, 20000);
        }

        /// <summary>
        /// The first tab's rows as "property|value".
        /// </summary>
        internal static string[] SingleRows(CompareControl cc)
        {
            // SubItems[1] is the value column.
            return Field<ListView>(cc, "lvwSingle").Items.Cast<ListViewItem>().Select(i => i.Text + "|" + i.SubItems[1].Text).ToArray();
        }

        /// <summary>
        /// A property's values in the comparison, a column each.
        /// </summary>
        internal static string[] ComparisonRow(CompareControl cc, string sProperty)
        {
            // Single throws if the property is missing or listed twice.
            ListViewItem item = cc.lvwComparison.Items.Cast<ListViewItem>().Single(i => i.Text == sProperty);
            // The first subitem is the property's name.
            return item.SubItems.Cast<ListViewItem.ListViewSubItem>().Skip(1).Select(s => s.Text).ToArray();
        }

        /// <summary>
        /// Clicks the File > Export item and saves to the file in the file dialog.
        /// </summary>
        private static void SaveAs(Form_Main form, string sMenuItem, string sFile)
        {
            using (AnswerDialogs(dlg =>
            {
                // Mono's file dialog: the file name box is the combo box still empty
                AllControls(dlg).First(c => c.GetType() == typeof(ComboBox) && c.Text.Length == 0).Text = sFile;
                // The handler answers the dialog while the click below is still running.
                Click(dlg, "Save");
            }))
            {
                Field<ToolStripMenuItem>(form, sMenuItem).PerformClick();
            }
            Assert.True(File.Exists(sFile), sFile);
        }

        private void SetPortalDescription(string sDescription)
        {
            // The properties are read through the client and written through the test client. Only
            // the description differs from what was read.
            SharePointSiteCollectionProperties props = SharePointHost.Read<SharePointSiteCollectionProperties>(m_Host.Client().GetSiteCollectionProperties(m_Host.SiteUrl));
            props.PropertyBag["RootWeb.Description"] = sDescription;
            PropertiesUpdateResult result = SharePointHost.Read<PropertiesUpdateResult>(m_Host.TestClient().UpdateSiteCollectionProperties(SharePointHost.Serialize(props)));
            Assert.True(result.Success, result.ErrorFull);
        }

        #endregion
    }
}
