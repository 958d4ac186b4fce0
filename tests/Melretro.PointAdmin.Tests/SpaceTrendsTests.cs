using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Melretro.PointAdmin.Common;
using Melretro.PointAdmin.Common.BaseForms;
using Melretro.PointAdmin.Common.Controls;
using Melretro.PointAdmin.SpaceTrends;
using Melretro.SqlAdminToolset.Core;
using Xunit;
using ZedGraph;
using static Melretro.PointAdmin.Tests.FormDriver;

namespace Melretro.PointAdmin.Tests
{
    /// <summary>
    /// The jobs of Space Trends (008), done through its main window against the hosted IPSA: the
    /// window is shown, its buttons are clicked and its dialogs answered as a user would.
    /// </summary>
    [Collection("SharePoint host")]
    public class SpaceTrendsTests
    {
        private readonly SharePointHost m_Host;
        private readonly string PortalUrl;
        private readonly string TeamUrl;

        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts from its own settings
        /// file. commandLineMode false makes the tools behave as windowed.
        /// </summary>
        public SpaceTrendsTests(SharePointHost host)
        {
            m_Host = host;
            PortalUrl = host.SiteUrl;
            TeamUrl = host.SiteUrl + "/sites/team";
            PrivateAppData.Use();
            CoreGlobals.shortProductName = "SpaceTrends";
            CoreGlobals.commandLineMode = false;
        }

        [Fact]
        public void StartShowsTheTrackedSitesAndTheChartOfTheSelectedOne()
        {
            WriteSettings(Farm() + TeamSite() + Snapshots(TeamUrl, 1, 2, 3));
            using (Main_Form form = StartForm())
            {
                ListView lvw = Field<ListView>(form, "lvwSites");
                // The columns are the name, "Y" for AllSubsites True, and Site.1.UsageMB.
                Assert.Equal(new[] { "Team Site", "Y", "3" }, lvw.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Take(3).Select(s => s.Text));
                Assert.Equal(new double[] { 1, 2, 3 }, ChartValues(form));
            }
        }

        [Fact]
        public void AddSiteTakesTheWebPickedInTheFarmTree()
        {
            WriteSettings(Farm());
            using (Main_Form form = StartForm())
            {
                // Every dialog shown while the block runs is answered here. The site browser picks
                // Projects under Team Site; any other dialog is a question and gets Yes.
                using (AnswerDialogs(dlg =>
                {
                    if (dlg is SpObjectBrowser)
                    {
                        SiteBrowserUserControl browser = dlg.Controls.OfType<SiteBrowserUserControl>().Single();
                        TreeNodeSpObject tnTeam = FindNode(browser.Nodes, "Team Site");
                        browser.ExpandAllSubNodes(tnTeam);
                        browser.tvwObjects.SelectedNode = FindNode(tnTeam.Nodes, "Projects");
                        Click(dlg, "OK");
                    }
                    else
                    {
                        Click(dlg, "Yes");
                    }
                }))
                {
                    Field<ButtonX>(form, "btnAddSite").PerformClick();
                }

                XmlSettings saved = ReadSettings();
                Assert.Equal("1", saved.GetSetting("Site.Count", ""));
                Assert.Equal("Projects", saved.GetSetting("Site.1.Friendly", ""));
                // The node is shown as "Projects", but the URL is saved as "/projects".
                Assert.Equal(TeamUrl + "/projects", saved.GetSetting("Site.1.URL", ""));
                Assert.Equal("True", saved.GetSetting("Site.1.AllSubsites", ""));
            }
        }

        [Fact]
        public void DeleteSiteRemovesItAndItsSnapshots()
        {
            WriteSettings(Farm() + TeamSite() + Site(2, "Melretro Portal", PortalUrl) + Snapshots(TeamUrl, 1, 2) + Snapshots(PortalUrl, 5));
            using (Main_Form form = StartForm())
            {
                using (AnswerDialogs(dlg => Click(dlg, "Yes")))
                {
                    // Delete acts on the selected site, which after start is the first one, Team
                    // Site.
                    Field<ButtonX>(form, "btnDeleteSite").PerformClick();
                }

                Assert.Equal(new[] { "Melretro Portal" }, Field<ListView>(form, "lvwSites").Items.Cast<ListViewItem>().Select(i => i.Text));
                XmlSettings saved = ReadSettings();
                // The remaining site moves up to number 1 and number 2 is emptied. Only the
                // deleted site's snapshots go.
                Assert.Equal(PortalUrl, saved.GetSetting("Site.1.URL", ""));
                Assert.Equal("", saved.GetSetting("Site.2.URL", ""));
                Assert.Equal("", saved.GetSetting("Snapshot." + TeamUrl + ".Count", ""));
                Assert.Equal("", saved.GetSetting("Snapshot." + TeamUrl + ".1.UsageMB", ""));
                Assert.Equal("1", saved.GetSetting("Snapshot." + PortalUrl + ".Count", ""));
            }
        }

        /// <summary>
        /// The sizes are those of the sample farm: Team Charter.docx is 35840 bytes with three older
        /// versions (30720, 33792, 34816); all files of /sites/team and its subwebs, with their
        /// versions, make 3219456 bytes, 3 whole MB. The test host's configuration has no
        /// LargeSiteSize, so every site counts as large and the question whether to go on is
        /// answered Yes.
        /// </summary>
        [Fact]
        public void SnapshotNowSumsTheLibrariesOfTheSiteAndItsSubsitesAndRecordsIt()
        {
            // One earlier snapshot exists, so the new one must be saved as number 2.
            WriteSettings(Farm() + Site(1, "Team Site", TeamUrl) + Setting("Site.1.AllSubsites", "True") + Snapshots(TeamUrl, 1));
            using (Main_Form form = StartForm())
            {
                using (AnswerDialogs(dlg => Click(dlg, "Yes")))
                {
                    Field<ButtonX>(form, "btnStart").PerformClick();
                }
                // The snapshot runs in the background. The test pumps messages for up to 60 s
                // until the second snapshot is saved.
                Pump(() => ReadSettings().GetSetting("Snapshot." + TeamUrl + ".Count", "") == "2", 60000);

                string sStatus = form.txtStatus.Text;
                Assert.Contains("Processing site => Apollo", sStatus);
                // 135,168 = 35840 + 30720 + 33792 + 34816, the current file plus its three older
                // versions, which makes the 4 revisions.
                Assert.Contains("Size:  135,168  Revisions: 4 Document Library: Shared Documents Filename: Team Charter.docx", sStatus);
                // 3219456 bytes / 1048576 is about 3.07, saved as the whole MB 3.
                Assert.Equal("3", ReadSettings().GetSetting("Snapshot." + TeamUrl + ".2.UsageMB", ""));
                Assert.Equal("3", ReadSettings().GetSetting("Site.1.UsageMB", ""));
                Assert.NotEqual("Never", Field<ListView>(form, "lvwSites").Items[0].SubItems[3].Text);
                // The slider's maximum follows the number of snapshots.
                Assert.Equal(2, Field<Slider>(form, "slider1").Maximum);
            }
        }

        [Fact]
        public void StopLeavesTheSavedSizeAndTimeAlone()
        {
            WriteSettings(Farm() + TeamSite() + Snapshots(TeamUrl, 1, 2, 3));
            using (Main_Form form = StartForm())
            {
                using (AnswerDialogs(dlg => Click(dlg, "Yes")))
                {
                    Field<ButtonX>(form, "btnStart").PerformClick();
                }
                // Stop comes straight after start, before the snapshot can finish.
                Field<ButtonX>(form, "btnStop").PerformClick();
                Pump(() => form.txtStatus.Text.Contains("Snapshot was aborted"), 60000);

                // The next save (here: of the site list) must still store the size and time of before.
                form.GetType().GetMethod("SitesSave", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
                XmlSettings saved = ReadSettings();
                Assert.Equal("3", saved.GetSetting("Snapshot." + TeamUrl + ".Count", ""));
                Assert.Equal("3", saved.GetSetting("Site.1.UsageMB", ""));
                // The last snapshot time is stored as a FILETIME number, so it is compared as that
                // number's text.
                Assert.Equal(SnapshotTime(3).ToString(), saved.GetSetting("Site.1.LastSnapshot", ""));
            }
        }

        [Fact]
        public void TheSliderPicksHowManyRecentSnapshotsAreCharted()
        {
            WriteSettings(Farm() + TeamSite() + Snapshots(TeamUrl, 1, 2, 3, 4));
            using (Main_Form form = StartForm())
            {
                // Value 2 means the two most recent snapshots, here the sizes 3 and 4.
                Field<Slider>(form, "slider1").Value = 2;
                Pump(() => ChartValues(form).Length == 2, 5000);

                Assert.Equal(new double[] { 3, 4 }, ChartValues(form));
                Assert.Equal("2 snapshots", Field<LabelX>(form, "labelX_CountSnapshots").Text);
            }
        }

        [Fact]
        public void TheDetailsPanelFoldsToItsTitleAndOpensAgain()
        {
            WriteSettings(Farm() + TeamSite());
            using (Main_Form form = StartForm())
            {
                ExpandablePanel details = Field<ExpandablePanel>(form, "expandablePanel_Status");
                Assert.False(details.Expanded);
                // Folded means the panel is within 4 pixels of its title's height.
                Assert.InRange(details.Height, details.TitleHeight - 4, details.TitleHeight + 4);

                details.Expanded = true;
                Assert.True(details.Height > 3 * details.TitleHeight);

                details.Expanded = false;
                Assert.InRange(details.Height, details.TitleHeight - 4, details.TitleHeight + 4);
            }
        }

        [Fact]
        public void ClosingSavesAndTheNextStartShowsTheSameSitesAndSnapshots()
        {
            WriteSettings(Farm() + TeamSite() + Snapshots(TeamUrl, 1, 2));
            using (Main_Form form = StartForm())
            {
                // The file is deleted first, so its existence after Close proves that closing
                // wrote it.
                File.Delete(PrivateAppData.SettingsFile("SpaceTrends"));
                form.Close();
            }
            Assert.True(File.Exists(PrivateAppData.SettingsFile("SpaceTrends")));
            using (Main_Form form = StartForm())
            {
                Assert.Equal("Team Site", Field<ListView>(form, "lvwSites").Items[0].Text);
                Assert.Equal(new double[] { 1, 2 }, ChartValues(form));
            }
        }

        [Fact]
        public void FarmsDialogAddsTheIpsaWhoseSitesThenShowInTheSiteBrowser()
        {
            WriteSettings(string.Empty);
            using (Main_Form form = StartForm())
            {
                using (AnswerDialogs(dlg =>
                {
                    // The farms dialog is answered through its only TextBox; a second TextBox
                    // would make Single throw.
                    dlg.Controls.OfType<TextBox>().Single().Text = m_Host.IpsaUrl;
                    Click(dlg, "OK");
                }))
                {
                    Field<ToolStripMenuItem>(form, "menuFileFarms").PerformClick();
                }

                Assert.Equal(m_Host.IpsaUrl, ReadSettings().GetSetting("Farm.1.IPSA", ""));
                using (SpObjectBrowser browser = new SpObjectBrowser(SpObjectTypesEnum.Web, form))
                {
                    browser.Show();
                    SiteBrowserUserControl tree = browser.Controls.OfType<SiteBrowserUserControl>().Single();
                    // These are the top-level webs of the sample farm, in the farm's order.
                    Assert.Equal(new[] { "Melretro Portal", "Team Site", "Archive" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(tn => tn.Text));
                }
            }
        }

        #region Settings

        private string Farm()
        {
            return Setting("Farm.Count", "1") + Setting("Farm.1.IPSA", m_Host.IpsaUrl);
        }

        private string TeamSite()
        {
            // Matches the last of Snapshots(TeamUrl, 1, 2, 3): 3 MB, taken on day 3.
            return Site(1, "Team Site", TeamUrl) + Setting("Site.1.AllSubsites", "True") + Setting("Site.1.UsageMB", "3")
                + Setting("Site.1.LastSnapshot", SnapshotTime(3).ToString());
        }

        /// <summary>
        /// A site as a person may write it: the count, a name and a URL.
        /// </summary>
        private static string Site(int n, string sName, string sUrl)
        {
            // Site.Count is set to n, so sites must be added as 1, 2, … with the highest written
            // last.
            return Setting("Site.Count", n.ToString()) + Setting("Site." + n + ".Friendly", sName) + Setting("Site." + n + ".URL", sUrl);
        }

        /// <summary>
        /// Snapshots of the site with these sizes (MB), one day apart.
        /// </summary>
        private static string Snapshots(string sUrl, params int[] sizes)
        {
            // Snapshots are numbered from 1. Snapshot i has size sizes[i - 1] and was taken on day
            // i.
            string s = Setting("Snapshot." + sUrl + ".Count", sizes.Length.ToString());
            for (int i = 1; i <= sizes.Length; i++)
            {
                s += Setting("Snapshot." + sUrl + "." + i + ".Time", SnapshotTime(i).ToString())
                    + Setting("Snapshot." + sUrl + "." + i + ".UsageMB", sizes[i - 1].ToString());
            }
            return s;
        }

        private static long SnapshotTime(int nDay)
        {
            // nDay must be a valid day of the month, 1 to 31, or the DateTime constructor throws.
            return new DateTime(2024, 3, nDay, 12, 0, 0, DateTimeKind.Utc).ToFileTimeUtc();
        }

        private static string Setting(string sKey, string sValue)
        {
            // Values are inserted without XML escaping.
            return string.Format("  <Setting Key=\"{0}\" Value=\"{1}\" />\n", sKey, sValue);
        }

        /// <summary>
        /// Writes the tool's settings file by hand, as the README describes it.
        /// </summary>
        private static void WriteSettings(string sSettings)
        {
            PrivateAppData.WriteSettings("SpaceTrends", sSettings);
        }

        private static XmlSettings ReadSettings()
        {
            XmlSettings settings = new XmlSettings();
            settings.InitializeSettingFileInAppDataFolder("SpaceTrendsSettings.xml", false);
            return settings;
        }

        #endregion

        #region Driving the window

        /// <summary>
        /// Shows a new main window and waits until it has drawn the chart of its first site.
        /// </summary>
        private static Main_Form StartForm()
        {
            Main_Form form = new Main_Form();
            form.Show();
            // Waits up to 5 s for the selection timer to stop, then another 300 ms.
            Pump(() => !Field<Timer>(form, "tmrSelectionChanged").Enabled, 5000);
            Wait(300);
            return form;
        }

        /// <summary>
        /// The sizes (MB) of the chart's points, oldest first.
        /// </summary>
        private static double[] ChartValues(Main_Form form)
        {
            GraphPane pane = Field<ZedGraphControl>(form, "zed").GraphPane;
            if (pane.CurveList.Count == 0)
            {
                // With no curve the chart counts as empty, so waits on Length can still compare.
                return new double[0];
            }
            IPointList points = pane.CurveList[0].Points;
            return Enumerable.Range(0, points.Count).Select(i => points[i].Y).ToArray();
        }

        #endregion
    }
}
