using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Melretro.PointAdmin.Common;
using Melretro.PointAdmin.Common.Controls;
using Melretro.PointAdmin.QuickLink;
using Melretro.SqlAdminToolset.Core;
using Xunit;
using static Melretro.PointAdmin.Tests.FormDriver;
using LinkList = DevComponents.DotNetBar.Controls.ListViewEx;
using TabControl = DevComponents.DotNetBar.TabControl;

namespace Melretro.PointAdmin.Tests
{
    /// <summary>
    /// The jobs of QuickLink (005) through its main window and dialogs against the hosted IPSA, with
    /// the link list it ships, and the rules that decide which links a node shows. Links open in a
    /// tab whose (under Mono inert) browser is left alone; a page with links for Add Links is served
    /// by the test itself.
    /// </summary>
    [Collection("SharePoint host")]
    public class QuickLinkTests
    {
        /// <summary>
        /// One name serves both files: the shipped QuickLink3Settings.xml beside the program and
        /// the user's copy that the tests write and read back.
        /// </summary>
        private const string Settings = "QuickLink3";

        private readonly SharePointHost m_Host;
        private readonly string TeamUrl;

        public QuickLinkTests(SharePointHost host)
        {
            m_Host = host;
            TeamUrl = host.SiteUrl + "/sites/team";
            PrivateAppData.Use();
            // These globals are static, so every test sets them again before any form starts.
            CoreGlobals.shortProductName = "QuickLink";
            CoreGlobals.commandLineMode = false;
        }

        #region Jobs

        [Fact]
        public void SelectingASiteCollectionOrSiteShowsItsLinksOnTheTabsThatApply()
        {
            using (QuickLinkMainForm form = StartForm(DefaultLinks() + Farm()))
            {
                controlQuickAdmin links = Field<controlQuickAdmin>(form, "controlQuickAdmin1");
                TreeNodeSpObject tnTeam = Select(form, "Team Site");
                Assert.Equal("Team Site", links.Title);
                Assert.Equal(TeamUrl, Field<TextBox>(form, "txtURL").Text);
                Assert.Equal(new[] { "Site", "Site Collection" }, VisibleTabs(links));
                Assert.Contains("Recycle bin", Texts(links.ListViewSCAdmin));
                Assert.Contains("Site theme", Texts(links.ListViewLookAndFeel));

                tnTeam.Expand();
                Select(form, "Projects");
                Assert.Equal("Projects", links.Title);
                Assert.Equal(new[] { "Site" }, VisibleTabs(links));
                TabControl tabs = Field<TabControl>(links, "tabControl1");
                Assert.Equal("Site", tabs.SelectedTab.Text);
                Assert.True(tabs.SelectedTab.AttachedControl.Visible);
            }
        }

        [Fact]
        public void SearchListsTheLinksThatHoldAWordWhateverTheNode()
        {
            using (QuickLinkMainForm form = StartForm(DefaultLinks() + Farm()))
            {
                controlQuickAdmin links = Field<controlQuickAdmin>(form, "controlQuickAdmin1");
                ExpandablePanel results = Field<ExpandablePanel>(links, "expandablePanel_SearchResults");
                LinkList resultList = Field<LinkList>(links, "listViewEx_SearchResults");
                Select(form, "Team Site");

                Search(form, "recycle backup");
                Assert.True(results.Visible);
                Assert.Equal("Search Results - 'recycle backup'", results.TitleText);
                Assert.Equal(new[] { "Recycle bin", "Perform a backup", "Backup and restore history", "Restore from backup", "Backup and restore job status" },
                    Texts(resultList));
                Assert.Equal(new[] { "Site Collection", "Central Admin" }, resultList.Groups.Cast<ListViewGroup>().Select(g => g.Header));

                Search(form, "nosuchword");
                Assert.Empty(resultList.Items);
                Assert.True(Field<LabelX>(links, "labelX_NoCommandsFound").Visible);

                results.Expanded = false;
                Assert.False(results.Visible);
            }
        }

        [Fact]
        public void ALinkOpensInABrowserTabThatCommandsLeavesAndItsCloseButtonRemoves()
        {
            using (QuickLinkMainForm form = StartForm(DefaultLinks() + Farm()))
            {
                controlQuickAdmin links = Field<controlQuickAdmin>(form, "controlQuickAdmin1");
                TabStrip tabs = Field<TabStrip>(form, "tabMain");
                Select(form, "Team Site");

                ClickLink(links.ListViewLookAndFeel, "Site theme", MouseButtons.Left);
                Assert.Equal(new[] { "Commands", "Browser" }, tabs.Tabs.Select(t => t.Text));
                Assert.Equal("Browser", tabs.SelectedTab.Text);
                Assert.Equal(TeamUrl + "/_layouts/themeweb.aspx", Field<TextBox>(form, "txtURL").Text);
                Control browser = (Control)tabs.SelectedTab.Tag;
                Assert.True(browser.Visible);
                Assert.False(Field<ButtonItem>(form, "btnBack").Enabled);
                Assert.False(Field<ButtonItem>(form, "btnForward").Enabled);

                NoDialogs(() => AllControls(form).OfType<Button>().Single(b => b.Text == "Commands").PerformClick());
                Assert.Same(Field<TabItem>(form, "tabList"), tabs.SelectedTab);
                Assert.False(browser.Visible);
                Assert.False(Field<ButtonItem>(form, "btnCommands").Enabled);

                // The close button sits at the right end of the tab; the form finds the tab under the pointer.
                int nRight = Enumerable.Range(0, tabs.Width).Last(x => tabs.HitTest(x, 10) == tabs.Tabs[1]);
                Point pt = new Point(nRight - 8, 12);
                // The real cursor is moved as well, because the form looks up the tab from the
                // pointer, not from the event's coordinates.
                Cursor.Position = tabs.PointToScreen(pt);
                NoDialogs(() => Raise(tabs, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, pt.X, pt.Y, 0)));
                Assert.Equal(new[] { "Commands" }, tabs.Tabs.Select(t => t.Text));
                Assert.Null(browser.Parent);
                Assert.True(browser.IsDisposed);
                Assert.Empty(Field<List<TabItem>>(form, "m_TabItems"));
            }
        }

        [Fact]
        public void OpenInNewWindowHandsTheFullUrlToTheBrowser()
        {
            string sLog = Path.Combine(PrivateAppData.Folder, "quicklink-browser.log");
            string sPath = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("MELRETRO_BROWSER_LOG", sLog);
            // The stub browser found first on PATH writes the URL it was given into the file named
            // by MELRETRO_BROWSER_LOG. The ':' separator is the Unix one.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(m_Host.RepoRoot, "stubs/bin") + ":" + sPath);
            try
            {
                using (QuickLinkMainForm form = StartForm(DefaultLinks() + Farm()))
                {
                    controlQuickAdmin links = Field<controlQuickAdmin>(form, "controlQuickAdmin1");
                    Select(form, "Team Site");
                    ClickLink(links.ListViewSCAdmin, "Recycle bin", MouseButtons.Right);
                    ContextMenuStrip menu = Field<ContextMenuStrip>(links, "contextMenuStrip_Link");
                    Assert.True(menu.Visible);
                    NoDialogs(() => menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "Open in new window").PerformClick());
                    // The browser runs as a separate process, so the test waits up to 10 s for the
                    // log to appear.
                    Pump(() => File.Exists(sLog), 10000);
                }
                // Trim drops the line end that follows the URL in the log.
                Assert.Equal(TeamUrl + "/_layouts/AdminRecycleBin.aspx", File.ReadAllText(sLog).Trim());
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", sPath);
            }
        }

        /// <summary>
        /// A user without settings gets the shipped link list, and the farm from the Farms dialog.
        /// </summary>
        [Fact]
        public void AFirstStartGetsTheShippedLinksAndFarmsReloadsTheTree()
        {
            // Without a settings file, StartForm(null) writes none, and the program must copy the
            // shipped one.
            File.Delete(PrivateAppData.SettingsFile(Settings));
            using (QuickLinkMainForm form = StartForm(null))
            {
                Assert.Equal(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Settings + "Settings.xml")),
                    File.ReadAllText(PrivateAppData.SettingsFile(Settings)));
                SiteBrowserUserControl browser = Field<SiteBrowserUserControl>(form, "siteBrowser");
                // The shipped list names no farm, so the tree stays empty until the Farms dialog
                // adds one.
                Assert.Empty(browser.Nodes);

                WithDialogs(() => Field<ToolStripMenuItem>(form, "menuFileFarms").PerformClick(), dlg =>
                {
                    dlg.Controls.OfType<TextBox>().Single().Text = m_Host.IpsaUrl;
                    Click(dlg, "OK");
                });
                Assert.Equal(new[] { "Melretro Portal", "Team Site", "Archive" }, browser.Nodes[0].Nodes.Cast<TreeNode>().Select(tn => tn.Text));
            }
        }

        [Fact]
        public void ManageLinksEditsTheListAndOkShowsItInTheMainWindow()
        {
            // URLs.Count must match the number of links written, here 3.
            string sLinks = Link(1, "Site", "Look and Feel", "Theme", "_layouts/themeweb.aspx") + Link(2, "Site", "Look and Feel", "Old", "_layouts/old.aspx")
                + Link(3, "Site Collection", "Administration", "Recycle bin", "_layouts/AdminRecycleBin.aspx") + Setting("URLs.Count", "3");
            using (QuickLinkMainForm form = StartForm(sLinks + Farm()))
            {
                controlQuickAdmin links = Field<controlQuickAdmin>(form, "controlQuickAdmin1");
                Select(form, "Team Site");
                WithDialogs(() => Menu(form, "Manage Links...").PerformClick(), dlg =>
                {
                    if (dlg is LoadUrls)
                    {
                        // The edits run from the dialog's own loop, so that the confirmation
                        // Delete asks for reaches the else branch and is answered Yes.
                        Later(dlg, () => EditLinks((LoadUrls)dlg));
                    }
                    else
                    {
                        Click(dlg, "Yes");
                    }
                });

                XmlSettings saved = ReadSettings();
                Assert.Equal("3", saved.GetSetting("URLs.Count", ""));
                // The order follows the edits: Recycle bin was dragged onto the first row, ahead
                // of Site theme and the new link.
                Assert.Equal(new[] { "Recycle bin", "Site theme", "New page" }, Enumerable.Range(1, 3).Select(i => saved.GetSetting("URLs." + i + ".Caption", "")));
                Assert.Equal(new[] { "Site", "Search", "_layouts/new.aspx", "12" },
                    new[] { "Type", "Group", "URL", "SharePointVersion" }.Select(s => saved.GetSetting("URLs.3." + s, "")));
                // Old was deleted and Theme renamed, so Look and Feel holds only Site theme.
                Assert.Equal(new[] { "Site theme" }, Texts(links.ListViewLookAndFeel));
                Assert.Equal(new[] { "New page" }, Texts(links.ListViewSiteSearch));
            }
        }

        /// <summary>
        /// In the list Theme, Old (Site), Recycle bin (Site Collection): Theme's caption is edited in
        /// place, a new Site link is filled in, Old is deleted, the new link is moved up to the other
        /// Site link and Recycle bin is dragged onto the first row.
        /// </summary>
        private static void EditLinks(LoadUrls dlg)
        {
            Melretro.PointAdmin.Common.Controls.ListViewEx lvw = Field<Melretro.PointAdmin.Common.Controls.ListViewEx>(dlg, "lvw");
            // Column 1 holds the caption. Columns 0, 3, 4 and 5 hold Type, URL, Group and
            // SharePointVersion, matching the keys saved.
            EditCell(dlg, lvw, 0, 1, "Site theme");

            Click(dlg, "New URL");
            // New URL appends a row after the three links, so the new link is row 3.
            EditCell(dlg, lvw, 3, 0, "Site");
            EditCell(dlg, lvw, 3, 1, "New page");
            EditCell(dlg, lvw, 3, 3, "_layouts/new.aspx");
            EditCell(dlg, lvw, 3, 4, "Search");
            EditCell(dlg, lvw, 3, 5, "12");

            // Old is row 1. Once it is deleted, the new link moves to row 2, and Move lifts it
            // above Recycle bin.
            SelectOnly(lvw, 1);
            Click(dlg, "Delete");
            SelectOnly(lvw, 2);
            Click(dlg, "Move");
            Assert.Equal(new[] { "Site theme", "New page", "Recycle bin" }, lvw.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));

            // After the move, Recycle bin is row 2.
            SelectOnly(lvw, 2);
            // DragEventArgs carries screen coordinates. The point lies 10 and 4 pixels inside the
            // first row.
            Point ptDrop = lvw.PointToScreen(new Point(lvw.Items[0].Bounds.X + 10, lvw.Items[0].Bounds.Y + 4));
            Raise(lvw, "OnDragDrop", new DragEventArgs(new DataObject(lvw.SelectedItems), 0, ptDrop.X, ptDrop.Y, DragDropEffects.Move, DragDropEffects.Move));
            Click(dlg, "OK");
        }

        [Fact]
        public void AddLinksReadsTheLinksOfAPageThatAsksForCredentials()
        {
            using (LinksPage page = new LinksPage("alice", "secret"))
            using (QuickLinkMainForm form = StartForm(Link(1, "Site", "Galleries", "Site columns", "_layouts/mngfield.aspx") + Setting("URLs.Count", "1") + Farm()))
            {
                List<string[]> rows = null;
                WithDialogs(() => Menu(form, "Manage Links...").PerformClick(), dlg =>
                {
                    GetCredentials credentials = dlg as GetCredentials;
                    if (dlg is LoadUrls)
                    {
                        Later(dlg, () =>
                        {
                            Field<Control>(dlg, "txtType").Text = "Site";
                            // page.Url ends in '/', so the page sits under the /Docs site.
                            Field<Control>(dlg, "txtURLPage").Text = page.Url + "Docs/_layouts/settings.aspx";
                            Click(dlg, "Add Links");
                            // Skip(1) passes over the Site columns link that was already there.
                            rows = Field<ListView>(dlg, "lvw").Items.Cast<ListViewItem>().Skip(1)
                                .Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToList();
                            // a page address of scheme and host only: no site, so only the absolute link holds "//"
                            Field<Control>(dlg, "txtURLPage").Text = page.Url.TrimEnd('/');
                            // Of the page's links, only the absolute one holds "//", so this adds
                            // one row.
                            Click(dlg, "Add Links");
                            Click(dlg, "OK");
                        });
                    }
                    else if (credentials != null)
                    {
                        credentials.txtUser.Text = "alice";
                        credentials.txtPassword.Text = "secret";
                        Click(dlg, "OK");
                    }
                    else
                    {
                        Click(dlg, "OK");
                    }
                });

                // The first request goes without credentials and gets the 401. Only after the
                // credentials dialog does the last one carry alice:secret.
                Assert.Equal("anonymous", page.Requests.First());
                Assert.Equal("alice:secret", page.Requests.Last());
                // Only the links under the page's /Docs site are taken, with the site cut off.
                // /Other and #top are left out. The columns are Type|Caption||URL|Group|Version,
                // and Group and Version stay empty.
                Assert.Equal(new[] { "Site|People and groups||/_layouts/people.aspx||", "Site|Advanced permissions||/_layouts/user.aspx||",
                    "Site|Site settings||/_layouts/settings.aspx||" }, rows.Select(r => string.Join("|", r)));
                XmlSettings saved = ReadSettings();
                // 1 existing link + 3 from the first page + 1 from the second = 5.
                Assert.Equal("5", saved.GetSetting("URLs.Count", ""));
                // Link 3 is Advanced permissions: Site columns, People and groups, then Advanced
                // permissions.
                Assert.Equal("/_layouts/user.aspx", saved.GetSetting("URLs.3.URL", ""));
            }
        }

        [Fact]
        public void ConfigureSitesKeepsSitesInFoldersAndOkSavesThem()
        {
            // A Path is the backslash-separated folder chain, with the site name last.
            string sSites = Setting("Site.Count", "2") + Setting("Site.1.URL", m_Host.SiteUrl) + Setting("Site.1.Path", "Sites\\Portal")
                + Setting("Site.2.URL", m_Host.SiteUrl + "/old") + Setting("Site.2.Path", "Sites\\Old");
            using (QuickLinkMainForm form = StartForm(DefaultLinks() + Farm() + sSites))
            {
                WithDialogs(() => Menu(form, "Configure Sites...").PerformClick(), dlg =>
                {
                    if (dlg is ConfigureSites)
                    {
                        Later(dlg, () => EditSites(dlg));
                    }
                    else if (dlg is SpObjectBrowser)
                    {
                        SiteBrowserUserControl browser = dlg.Controls.OfType<SiteBrowserUserControl>().Single();
                        browser.tvwObjects.SelectedNode = FindNode(browser.Nodes, "Team Site");
                        Click(dlg, "OK");
                    }
                    else
                    {
                        Click(dlg, "Yes");
                    }
                });

                XmlSettings saved = ReadSettings();
                Assert.Equal("2", saved.GetSetting("Site.Count", ""));
                // Portal now lies in the new folder, Old is gone and Team Site is under Site
                // Collections, so two sites remain.
                Assert.Equal(new[] { "Sites\\Team folder\\Portal", m_Host.SiteUrl, "Site Collections\\Team Site", TeamUrl },
                    new[] { "1.Path", "1.URL", "2.Path", "2.URL" }.Select(s => saved.GetSetting("Site." + s, "")));
            }
        }

        /// <summary>
        /// Adds Team Site under Site Collections, a folder "Team folder" under Sites, drags Portal
        /// into it and deletes Old.
        /// </summary>
        private static void EditSites(Form dlg)
        {
            TreeView tvw = Field<TreeView>(dlg, "tvw");
            // Root 0 is the Sites folder. Root 1 is Site Collections, where Add site puts the site
            // picked in SpObjectBrowser.
            Assert.Equal(new[] { "Portal", "Old" }, tvw.Nodes[0].Nodes.Cast<TreeNode>().Select(tn => tn.Text));

            tvw.SelectedNode = tvw.Nodes[1];
            Click(dlg, "Add site...");

            tvw.SelectedNode = tvw.Nodes[0];
            Click(dlg, "Add folder...");
            // The new folder becomes the third child after Portal and Old, and it opens in label
            // edit.
            TreeNode tnFolder = tvw.Nodes[0].Nodes[2];
            EndLabelEdit(tvw, tnFolder, "Team folder");

            TreeNode tnPortal = tvw.Nodes[0].Nodes[0];
            Point ptDrop = tvw.PointToScreen(new Point(tnFolder.Bounds.X + 4, tnFolder.Bounds.Y + 4));
            Raise(tvw, "OnDragDrop", new DragEventArgs(new DataObject(tnPortal), 0, ptDrop.X, ptDrop.Y, DragDropEffects.Move, DragDropEffects.Move));

            // With Portal moved into the folder, Old is the first child.
            tvw.SelectedNode = tvw.Nodes[0].Nodes[0];
            Assert.Equal("Old", tvw.SelectedNode.Text);
            // Delete... asks first, and the confirmation is answered Yes.
            Click(dlg, "Delete...");
            Click(dlg, "OK");
        }

        #endregion

        #region Rules

        /// <summary>
        /// A farm shows every kind of link; a Central Administration site only its links, on both of
        /// its tabs, the Overview ones twice; an SSP administration site only SSP links.
        /// </summary>
        [Fact]
        public void TheKindOfNodeDecidesWhichTabsShowLinks()
        {
            using (QuickLinkMainForm form = StartForm(DefaultLinks() + Farm()))
            {
                controlQuickAdmin links = Field<controlQuickAdmin>(form, "controlQuickAdmin1");
                SiteBrowserUserControl browser = Field<SiteBrowserUserControl>(form, "siteBrowser");
                TreeNodeSpObject tnFarm = (TreeNodeSpObject)browser.Nodes[0];
                NoDialogs(() => browser.tvwObjects.SelectedNode = tnFarm);
                // A farm shows every link tab: 5.
                Assert.Equal(5, VisibleTabs(links).Length);

                // The node is added by hand. Its title and URL alone must make it count as Central
                // Administration.
                NoDialogs(() => browser.tvwObjects.SelectedNode = AddSiteCollection(tnFarm, "SharePoint Central Administration v3", m_Host.SiteUrl + "/ca"));
                Assert.Equal(new[] { "Central Admin - Application Management", "Central Admin - Operations" }, VisibleTabs(links));
                Assert.Equal(Texts(links.ListViewCAMOverview), Texts(links.ListViewCAOOverview));
                Assert.Contains("Servers in farm", Texts(links.ListViewCAOTopologyAndServices));

                NoDialogs(() => browser.tvwObjects.SelectedNode = AddSiteCollection(tnFarm, "Shared Services", m_Host.SiteUrl + "/ssp/admin"));
                Assert.Equal(new[] { "SSP Admin" }, VisibleTabs(links));
                Assert.Contains("Audiences", Texts(links.ListViewAudiences));
            }
        }

        [Fact]
        public void ASiteOrFolderNameMustBeNonBlankWithoutABackslash()
        {
            Assert.True(AddSite.IsValidText("Team folder"));
            Assert.False(AddSite.IsValidText(null));
            Assert.False(AddSite.IsValidText("  "));
            Assert.False(AddSite.IsValidText("Team\\folder"));
        }

        /// <summary>
        /// With the columns reordered, a double click finds the column under the pointer; the
        /// editor lies over that cell (cells are added to a short row), Escape keeps the text and
        /// Enter takes the editor's.
        /// </summary>
        [Fact]
        public void AListViewExCellIsEditedInPlaceInTheColumnUnderThePointer()
        {
            using (Form form = new Form())
            {
                Melretro.PointAdmin.Common.Controls.ListViewEx lvw = new Melretro.PointAdmin.Common.Controls.ListViewEx();
                TextBox editor = new TextBox();
                editor.Visible = false;
                lvw.View = View.Details;
                lvw.DoubleClickActivation = true;
                lvw.FullRowSelect = true;
                lvw.Dock = DockStyle.Fill;
                foreach (string s in new[] { "A", "B", "C" })
                {
                    lvw.Columns.Add(s, 100);
                }
                // Column C is shown first, so the display order is C, A, B. With widths of 100,
                // x=50 lies in C (index 2) and x=150 in A (index 0).
                lvw.Columns[2].DisplayIndex = 0;
                lvw.Items.Add("a1");
                List<int> clicked = new List<int>();
                lvw.SubItemClicked += (sender, e) => clicked.Add(e.SubItem);
                form.Controls.Add(editor);
                form.Controls.Add(lvw);
                form.Show();
                Wait(200);

                Rectangle rcRow = lvw.Items[0].Bounds;
                // A single click reports no subitem, because DoubleClickActivation is set. Only
                // the two double clicks fill clicked.
                Raise(lvw, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, rcRow.X + 50, rcRow.Y + 4, 0));
                Raise(lvw, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, rcRow.X + 50, rcRow.Y + 4, 0));
                Raise(lvw, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, rcRow.X + 150, rcRow.Y + 4, 0));
                Assert.Equal(new[] { 2, 0 }, clicked);

                lvw.StartEditing(editor, lvw.Items[0], 2);
                // The row had one subitem. StartEditing pads it to the edited column, giving 3.
                Assert.Equal(3, lvw.Items[0].SubItems.Count);
                Assert.True(editor.Visible);
                // Column 2 is displayed first, so the editor starts at the row's left edge,
                // converted to form coordinates and 100 wide.
                Assert.Equal(new Rectangle(form.PointToClient(lvw.PointToScreen(rcRow.Location)), new Size(100, editor.Height)), editor.Bounds);
                editor.Text = "dropped";
                Raise(editor, "OnKeyPress", new KeyPressEventArgs((char)Keys.Escape));
                Assert.False(editor.Visible);
                // Escape drops "dropped", and the padded cell stays empty.
                Assert.Equal("", lvw.Items[0].SubItems[2].Text);

                lvw.StartEditing(editor, lvw.Items[0], 1);
                // Column B is displayed third, so it starts 200 pixels in.
                Assert.Equal(new Rectangle(form.PointToClient(lvw.PointToScreen(new Point(rcRow.X + 200, rcRow.Y))), new Size(100, editor.Height)), editor.Bounds);
                editor.Text = "b1";
                Raise(editor, "OnKeyPress", new KeyPressEventArgs((char)Keys.Return));
                Assert.Equal("b1", lvw.Items[0].SubItems[1].Text);
            }
        }

        #endregion

        #region Settings

        private string Farm()
        {
            return Setting("Farm.Count", "1") + Setting("Farm.1.IPSA", m_Host.IpsaUrl);
        }

        private static string Setting(string sKey, string sValue)
        {
            // The value goes into an XML attribute, so &, <, > and quotes are escaped.
            return string.Format("  <Setting Key=\"{0}\" Value=\"{1}\" />\n", sKey, SecurityElement.Escape(sValue));
        }

        private static string Link(int n, string sType, string sGroup, string sCaption, string sUrl)
        {
            return Setting("URLs." + n + ".Type", sType) + Setting("URLs." + n + ".Group", sGroup) + Setting("URLs." + n + ".Caption", sCaption)
                + Setting("URLs." + n + ".URL", sUrl) + Setting("URLs." + n + ".SharePointVersion", "12");
        }

        /// <summary>
        /// The Setting elements of the link list that QuickLink ships beside its program.
        /// </summary>
        private static string DefaultLinks()
        {
            string sXml = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Settings + "Settings.xml"));
            // Only the Setting elements between <Settings> and </Settings> are kept, so they can
            // be joined with the other Setting strings.
            int nStart = sXml.IndexOf("<Settings>") + "<Settings>".Length;
            return sXml.Substring(nStart, sXml.IndexOf("</Settings>") - nStart);
        }

        private static XmlSettings ReadSettings()
        {
            XmlSettings settings = new XmlSettings();
            settings.InitializeSettingFileInAppDataFolder(Settings + "Settings.xml", false);
            return settings;
        }

        #endregion

        #region Driving the window

        /// <summary>
        /// This holds the first failure raised while answering dialogs, kept until open() returns.
        /// </summary>
        private Exception m_Failure;

        /// <summary>
        /// Runs open(), handing each dialog that shows meanwhile to answer. A step that fails closes
        /// its dialog, and the test fails with it once open() has returned.
        /// </summary>
        private void WithDialogs(Action open, Action<Form> answer)
        {
            m_Failure = null;
            // Leaving the using stops the answering once open() has returned.
            using (AnswerDialogs(dlg => Guard(dlg, () => answer(dlg))))
            {
                open();
            }
            if (m_Failure != null)
            {
                // Rethrown with its original stack trace.
                ExceptionDispatchInfo.Capture(m_Failure).Throw();
            }
        }

        /// <summary>
        /// Runs the action; a message box or dialog that it opens fails the test.
        /// </summary>
        private void NoDialogs(Action action)
        {
            // Throwing here makes Guard close the dialog, so the action returns and the test fails
            // with the message.
            WithDialogs(action, dlg => { throw new InvalidOperationException("Unexpected dialog \"" + dlg.Text + "\""); });
        }

        /// <summary>
        /// Runs the steps from the dialog's own message loop, where the dialogs they open are
        /// answered too.
        /// </summary>
        private void Later(Form dlg, Action steps)
        {
            // BeginInvoke queues the steps. They run once the current handler has returned and the
            // dialog's modal loop is pumping.
            dlg.BeginInvoke(new Action(() => Guard(dlg, steps)));
        }

        private void Guard(Form dlg, Action steps)
        {
            try
            {
                steps();
            }
            catch (Exception ex)
            {
                // Only the first failure is kept. Errors that follow from closing dialogs would
                // hide the cause.
                m_Failure = m_Failure ?? ex;
                // Closing ends the modal loop, so a failure cannot leave the test hanging.
                dlg.Close();
            }
        }

        /// <summary>
        /// Writes the settings (null: none, so the shipped ones are copied), starts the main window
        /// as the program does and waits until it has built its farm tree.
        /// </summary>
        private static QuickLinkMainForm StartForm(string sSettings)
        {
            if (sSettings != null)
            {
                PrivateAppData.WriteSettings(Settings, sSettings);
            }
            // The type is looked up by name. A rename gives null here and a NullReferenceException
            // below.
            MethodInfo factory = typeof(QuickLinkMainForm).Assembly.GetType("Melretro.PointAdmin.QuickLink.Program").GetMethod("InterfaceFactory");
            QuickLinkMainForm form = (QuickLinkMainForm)factory.Invoke(null, new object[] { true });
            form.Show();
            // tmrStart is waited on until it turns off, for up to 15 s.
            Pump(() => !Field<System.Windows.Forms.Timer>(form, "tmrStart").Enabled, 15000);
            return form;
        }

        private TreeNodeSpObject Select(QuickLinkMainForm form, string sNode)
        {
            SiteBrowserUserControl browser = Field<SiteBrowserUserControl>(form, "siteBrowser");
            TreeNodeSpObject tn = FindNode(browser.Nodes, sNode);
            // Selecting runs the form's handlers; a dialog would fail the test.
            NoDialogs(() => browser.tvwObjects.SelectedNode = tn);
            return tn;
        }

        private static TreeNodeSpObject AddSiteCollection(TreeNodeSpObject tnFarm, string sTitle, string sUrl)
        {
            TreeNodeSpObject tn = new TreeNodeSpObject();
            tn.SpObjectType = SpObjectTypesEnum.SiteCollection;
            tn.Text = sTitle;
            tn.URL = sUrl;
            tn.SpVersion = tnFarm.SpVersion;
            tnFarm.Nodes.Add(tn);
            return tn;
        }

        private void Search(QuickLinkMainForm form, string sWords)
        {
            Field<TextBox>(form, "txtFilterCommand").Text = sWords;
            NoDialogs(() => Field<ButtonX>(form, "buttonX_Go").PerformClick());
        }

        private static string[] VisibleTabs(controlQuickAdmin links)
        {
            return Field<TabControl>(links, "tabControl1").Tabs.Where(t => t.Visible).Select(t => t.Text).ToArray();
        }

        private static string[] Texts(ListView list)
        {
            return list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        /// <summary>
        /// Clicks a link as the mouse does: the click selects it, then the list reports the click.
        /// </summary>
        private void ClickLink(LinkList list, string sText, MouseButtons button)
        {
            ListViewItem item = list.Items.Cast<ListViewItem>().Single(i => i.Text == sText);
            item.Selected = true;
            NoDialogs(() => Raise(list, "OnMouseClick", new MouseEventArgs(button, 1, item.Bounds.X + 4, item.Bounds.Y + 4, 0)));
        }

        private static ToolStripItem Menu(QuickLinkMainForm form, string sText)
        {
            // Menu texts carry '&' mnemonics, which are dropped before comparing.
            return Field<ToolStripMenuItem>(form, "menuFile").DropDownItems.Cast<ToolStripItem>().Single(i => i.Text.Replace("&", "") == sText);
        }

        /// <summary>
        /// Double-clicks the cell and types the text into the editor that opens (for the Type column
        /// a drop-down list: the text is picked), ending with Enter.
        /// </summary>
        private static void EditCell(Form dlg, ListView lvw, int nRow, int nColumn, string sText)
        {
            // The x is the row's left edge plus the widths of the earlier columns plus 4; for
            // column 3 that is the widths of columns 0 to 2. This holds only while display order
            // is column order.
            int x = lvw.Items[nRow].Bounds.X + lvw.Columns.Cast<ColumnHeader>().Take(nColumn).Sum(c => c.Width) + 4;
            Raise(lvw, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, x, lvw.Items[nRow].Bounds.Y + 4, 0));
            // Column 0 is edited with the cboType drop-down, every other column with txtEdit.
            Control editor = (nColumn == 0) ? (Control)Field<ComboBox>(dlg, "cboType") : Field<TextBox>(dlg, "txtEdit");
            Assert.True(editor.Visible);
            if (editor is ComboBox)
            {
                ((ComboBox)editor).SelectedItem = sText;
            }
            else
            {
                editor.Text = sText;
            }
            Raise(editor, "OnKeyPress", new KeyPressEventArgs((char)Keys.Return));
            Assert.False(editor.Visible);
            Assert.Equal(sText, lvw.Items[nRow].SubItems[nColumn].Text);
        }

        private static void SelectOnly(ListView lvw, int nRow)
        {
            foreach (ListViewItem item in lvw.Items)
            {
                item.Selected = (item.Index == nRow);
            }
        }

        /// <summary>
        /// Types the label into the tree's edit box of the node and ends the edit as Enter does.
        /// </summary>
        private static void EndLabelEdit(TreeView tvw, TreeNode tn, string sLabel)
        {
            Assert.True(tn.IsEditing);
            // The tree's edit box is the only visible TextBox under it while a label is being
            // edited.
            AllControls(tvw).OfType<TextBox>().Single(t => t.Visible).Text = sLabel;
            // false keeps the typed label, as Enter does.
            tn.EndEdit(false);
            Assert.Equal(sLabel, tn.Text);
        }

        /// <summary>
        /// Calls a control's protected On... method, as Windows Forms does for the input it gets.
        /// </summary>
        private static void Raise(Control control, string sMethod, EventArgs e)
        {
            // The lookup uses the argument's exact type, so e must be of the type the On... method
            // declares, such as MouseEventArgs for OnMouseClick.
            typeof(Control).GetMethod(sMethod, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });
        }

        #endregion

        /// <summary>
        /// A page with links, served on 127.0.0.1, that refuses anonymous requests (401, Basic) and
        /// records who asked.
        /// </summary>
        private class LinksPage : IDisposable
        {
            /// <summary>
            /// The page has two /Docs links, one /Other link, an anchor and one absolute link to a
            /// /Docs page.
            /// </summary>
            private const string Html = "<html><head><title>Site Settings</title></head><body>\n<h1>Site Settings</h1>\n"
                + "<a href=\"/Docs/_layouts/people.aspx\">People and groups</a>\n<a href=\"/Docs/_layouts/user.aspx\">Advanced permissions</a>\n"
                + "<a href=\"/Other/_layouts/x.aspx\">Elsewhere</a> <a href=\"#top\">Top</a>\n"
                + "<a href=\"http://intranet/Docs/_layouts/settings.aspx\">Site settings</a>\n</body></html>";

            private readonly HttpListener m_Listener = new HttpListener();
            private readonly string m_sLogin;
            public readonly List<string> Requests = new List<string>();
            public readonly string Url;

            public LinksPage(string sUser, string sPassword)
            {
                // Port 0 lets the system pick a free port, which the page then takes.
                TcpListener free = new TcpListener(IPAddress.Loopback, 0);
                free.Start();
                Url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
                free.Stop();
                m_sLogin = sUser + ":" + sPassword;
                m_Listener.Prefixes.Add(Url);
                m_Listener.Start();
                new Thread(Serve) { IsBackground = true }.Start();
            }

            private void Serve()
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = m_Listener.GetContext();
                        string sAuth = context.Request.Headers["Authorization"];
                        // A Basic header is "Basic " plus base64 of user:password. Decoded, it
                        // compares directly with m_sLogin, such as "alice:secret".
                        string sWho = (sAuth == null) ? "anonymous" : Encoding.UTF8.GetString(Convert.FromBase64String(sAuth.Substring("Basic ".Length)));
                        // Serve adds from its own thread.
                        lock (Requests)
                        {
                            Requests.Add(sWho);
                        }
                        if (sWho != m_sLogin)
                        {
                            context.Response.StatusCode = 401;
                            // This header makes the client ask for user and password and retry.
                            context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"SharePoint\"");
                        }
                        else
                        {
                            byte[] data = Encoding.UTF8.GetBytes(Html);
                            context.Response.ContentType = "text/html";
                            context.Response.OutputStream.Write(data, 0, data.Length);
                        }
                        // Both branches end their response here.
                        context.Response.Close();
                    }
                }
                catch (Exception)
                {
                    // the listener was stopped
                }
            }

            public void Dispose()
            {
                // Closing the listener makes GetContext throw, which ends Serve through its catch.
                m_Listener.Close();
            }
        }
    }
}
