/*
 * Lets the user build and order the list of quick links. Rows come from the main form's
 * LoadAllLinks when the form loads, can be harvested from the anchors of a downloaded web page,
 * added as placeholders, edited in place, deleted, and reordered by dragging or with Move. Nothing
 * is written to the application's XML settings until OK is pressed. Harvesting runs
 * btnFindLinks_Click: it fetches the page through GetWebPage, retrying once with credentials from
 * a dialog, then passes the HTML to GetHrefs and turns each Link into a LinkListViewItem. The
 * saved order is the list view's row order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Net;
using System.Text;
using System.Windows.Forms;

using Majestic12;

namespace Melretro.PointAdmin.QuickLink
{
    public partial class LoadUrls : Form
    {
        public LoadUrls()
        {
            InitializeComponent();
            // These four entries are the only values the Type column's in-place combo offers.
            cboType.Items.AddRange(new object[] { "Site", "Site Collection", "Central Admin", "SSP Admin" });
            cboType.SelectedIndex = 0;
            // The handler is attached after SelectedIndex is set, so the initial selection does
            // not call EndEditing while no edit is open.
            cboType.SelectedIndexChanged += new EventHandler(cboType_SelectedIndexChanged);
        }

        private void cboType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Picking a type ends the in-place edit on the combo through EndEditing(true).
            lvw.EndEditing(true);
        }

        /// <summary>
        /// Returns true and the page text only when the download succeeds; a WebException is traced
        /// and gives false with an empty string, while other exceptions propagate to the caller.
        /// </summary>
        private bool GetWebPage(string sURL, string sUser, string sDomain, string sPW, out string sHTML)
        {
            sHTML = string.Empty;
            bool _retval = false;

            WebClient client = new WebClient();

            try
            {
                // An empty user name leaves Credentials unset, which is how the first, anonymous
                // attempt is made.
                if (sUser.Length > 0)
                {
                    client.Credentials = new NetworkCredential(sUser, sPW, sDomain);
                }

                // The address is read from txtURLPage at call time.
                byte[] data = client.DownloadData(txtURLPage.Text);
                UTF8Encoding utf8 = new UTF8Encoding();
                // The bytes are always decoded as UTF-8, whatever charset the page declares.
                sHTML = utf8.GetString(data);
                _retval = true;
            }
            catch (WebException we)
            {
                Trace.WriteLine(we.ToString());
            }
            finally
            {
                // Disposing in finally releases the client on both success and failure.
                client.Dispose();
            }


            return _retval;
        }

        private void btnFindLinks_Click(object sender, EventArgs e)
        {
            string html;

            // First tries without credentials; only on failure is the credentials dialog shown,
            // and the second attempt is the last.
            if (!GetWebPage(txtURLPage.Text, string.Empty, string.Empty, string.Empty, out html))
            {
                // try again with credentials
                using (Melretro.PointAdmin.Common.GetCredentials form = new Common.GetCredentials())
                {
                    form.ShowDialog();

                    if (!GetWebPage(txtURLPage.Text, form.txtUser.Text, form.txtDomain.Text, form.txtPassword.Text, out html))
                    {
                        MessageBox.Show("Unable to get web page");
                        return;
                    }
                }
            }

            // The raw HTML is kept in the hidden txtHTML box.
            txtHTML.Text = html;

            string[] tokens = System.Text.RegularExpressions.Regex.Split(txtURLPage.Text, "/");
            string host = tokens[2];
            // a page address of scheme and host only names no site
            string site = (tokens.Length > 3) ? tokens[3] : string.Empty;

            // Harvested links are appended after the existing rows, not substituted for them, and
            // each takes its Type from txtType.
            List<Link> hits = GetHrefs(html, site);
            foreach (Link lnk in hits)
            {

                LinkListViewItem lvi = new LinkListViewItem();
                lvi.Type = txtType.Text;
                lvi.Command = lnk.Caption;
                lvi.Url = lnk.URL;
                lvi.SetLvItem();
                lvw.Items.Add(lvi);
            }

        }

        private List<Link> GetHrefs(string sHTML, string sSite)
        {
            List<Link> retVal = new List<Link>();

            // Entities are decoded, so captions and hrefs arrive as plain text rather than HTML
            // escapes.
            HTMLparser p = new HTMLparser();
            p.bKeepRawHTML = false;
            p.bDecodeEntities = true; // we are dealing with HTML
            // HTML specific params
            p.bAutoExtractBetweenTagsOnly = true;
            p.bAutoKeepComments = true;
            p.bAutoKeepScripts = true;
            p.bCompressWhiteSpaceBeforeTag = true;
            p.bAutoMarkClosedTagsWithParamsAsOpen = false; // <table param='blah'> becomes fully open

            p.Init(sHTML);

            // The loop ends at the first closing HTML tag or when the parser runs out of chunks.
            while (true) // we are parsing HTML in a loop
            {
                HTMLchunk oChunk = p.ParseNext();
                if (oChunk == null)
                    break; // end of input without a closing HTML tag
                if ((oChunk.oType == HTMLchunkType.CloseTag) && (oChunk.sTag.ToUpper() == "HTML"))
                    break; // end of HTML file

                if (oChunk.sTag == "a")
                {
                    // An anchor without href is treated as an empty href, which then fails the
                    // length test below.
                    string href = oChunk.GetParamValue("href") ?? string.Empty;
                    bool isValid = true;
                    // With the checkbox on, the href must contain the site segment between
                    // slashes: for site "Docs", "/Docs/_layouts/user.aspx" passes, but
                    // "/Other/page.aspx" does not.
                    if (chkRequireSite.Checked && href.IndexOf("/" + sSite + "/") < 0)
                    {
                        isValid = false;
                    }

                    if (isValid)
                    {
                        string anchor = string.Empty;

                        // This consumes the chunk after the anchor tag. The loop never inspects it
                        // as a tag, and only a text chunk becomes the caption.
                        HTMLchunk oHtml = p.ParseNext();
                        if (oHtml.oType == HTMLchunkType.Text)
                        {
                            anchor = oHtml.oHTML;
                        }
                        // remove odd characters
                        if (anchor.Length > 0)
                        {
                            // A link is kept only when the caption is non-empty and has no tab,
                            // and the href has no "#", no "javascript", and more than one
                            // character, so a bare "/" is dropped.
                            if (anchor.IndexOf("\t") < 0)
                            {
                                if (href.IndexOf("#") < 0)
                                {
                                    if (href.IndexOf("javascript") < 0)
                                    {
                                        if (href.Length > 1)
                                        {
                                            Trace.WriteLine(href + "  " + anchor);
                                            string url = href;
                                            // With the checkbox off, the href is stored exactly as
                                            // found.
                                            if (chkRequireSite.Checked)
                                            {
                                                // Cuts up to the end of the site segment:
                                                // "/Docs/_layouts/user.aspx" or
                                                // "http://host/Docs/_layouts/user.aspx" with site
                                                // "Docs" becomes "/_layouts/user.aspx".
                                                url = href.Substring(href.IndexOf("/" + sSite + "/") + sSite.Length + 1);
                                            }
                                            retVal.Add(new Link(url, anchor));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return retVal;
        }



        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Settings are the application-wide object held by BaseMainForm, so the values written
            // here are shared with the rest of the program.
            PointAdmin.Common.XmlSettings settings = PointAdmin.Common.BaseForms.BaseMainForm.AppSettings;

            // Keys are numbered from 1 by row position; after the loop, index equals the number of
            // rows written.
            int index = 0;
            string sKey;
            string sValue;

            foreach (ListViewItem lvi in lvw.Items)
            {
                index += 1;

                sKey = Common.XmlSettings.MakeKey("URLs", index, "Type");
                // SubItems 1 to 5 follow the column order Caption, Keywords, URL, Group,
                // SharePoint Version, with Type in the item's own text.
                sValue = lvi.Text;
                settings.SetValue(sKey, sValue);

                sKey = Common.XmlSettings.MakeKey("URLs", index, "Caption");
                sValue = lvi.SubItems[1].Text;
                settings.SetValue(sKey, sValue);

                sKey = Common.XmlSettings.MakeKey("URLs", index, "Keywords");
                sValue = lvi.SubItems[2].Text;
                settings.SetValue(sKey, sValue);

                sKey = Common.XmlSettings.MakeKey("URLs", index, "URL");
                sValue = lvi.SubItems[3].Text;
                settings.SetValue(sKey, sValue);

                sKey = Common.XmlSettings.MakeKey("URLs", index, "Group");
                sValue = lvi.SubItems[4].Text;
                settings.SetValue(sKey, sValue);

                sKey = Common.XmlSettings.MakeKey("URLs", index, "SharePointVersion");
                sValue = lvi.SubItems[5].Text;
                settings.SetValue(sKey, sValue);
            }

            // The count is written after the entries and before saving; with no rows it is "0".
            settings.SetValue("URLs.Count", index.ToString());
            settings.SaveSettingsFile();

            Close();
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Walking backwards means removing an item shifts only rows already visited.
            for (int index = lvw.Items.Count - 1; index >= 0; index--)
            {
                ListViewItem lvi = lvw.Items[index];
                if (lvi.Selected)
                {
                    lvw.Items.RemoveAt(index);
                }
            }
        }

        private void btnCancel_Click_1(object sender, EventArgs e)
        {
            Close();
        }

        private void LoadUrls_Load(object sender, EventArgs e)
        {
            lvw.Items.Clear();
            // Rows are taken from the main form with LoadAllLinks(false) and shown in the returned
            // order.
            List<LinkListViewItem> urls = PointAdmin.QuickLink.Program.TheForm.LoadAllLinks(false);

            for (int index = 0; index < urls.Count;index++)
            {
                LinkListViewItem lnk = urls[index];
                // SetLvItem is called before each add, as everywhere else rows are added.
                lnk.SetLvItem();
                lvw.Items.Add(lnk);
            }
        }

        private void lvw_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // The whole SelectedItems collection is the drag payload, which DragEnter recognises
            // by its format name.
            lvw.DoDragDrop(lvw.SelectedItems, DragDropEffects.Move);
        }

        private void lvw_DragEnter(object sender, DragEventArgs e)
        {
            //Iterate the data formats to get the effective one
            for (int i = e.Data.GetFormats().Length - 1; i >= 0; i--)
            {
                // Move is allowed only when the payload is a ListView's selected-item collection;
                // for any other data, Effect is not set here.
                if (e.Data.GetFormats()[i].Equals("System.Windows.Forms.ListView+SelectedListViewItemCollection"))
                {
                    e.Effect = DragDropEffects.Move;
                }
            }
        }

        private void lvw_DragDrop(object sender, DragEventArgs e)
        {
            if (lvw.SelectedItems.Count == 0)
                return;

            Point cp = lvw.PointToClient(new Point(e.X, e.Y));
            ListViewItem dragToItem = lvw.GetItemAt(cp.X, cp.Y);
            // A drop on empty space below the rows does nothing.
            if (dragToItem == null)
                return;
            int dropIndex=dragToItem.Index;
            // The selection is copied first because inserting and removing rows changes
            // SelectedItems during the loop.
            ListViewItem[] sel= new ListViewItem[lvw.SelectedItems.Count];
            for (int i = 0; i <= lvw.SelectedItems.Count - 1; i++)
                sel[i] = lvw.SelectedItems[i];
            for (int i = 0; i < sel.GetLength(0); i++)
            {
                //Obtain the item that is located at the specified index of the list view.
                ListViewItem dragItem = sel[i];
                int itemIndex = dropIndex;
                if (itemIndex == dragItem.Index)
                {
                    // Dropping an item onto itself ends the whole move, leaving any later selected
                    // items where they are.
                    return;
                }

                // Example with rows A,B,C,D: dragging A (0) onto C (2) inserts a clone at 3 and
                // removes A, giving B,C,A,D. Dragging D (3) onto B (1) inserts at 1 + i, giving
                // A,D,B,C. Moving down lands after the target; moving up lands before it, and the
                // offset i keeps several items in their order.
                if (dragItem.Index < itemIndex)
                    itemIndex++;
                else
                    itemIndex = dropIndex + i;
                //Insert the item into the list view.
                ListViewItem insertItem = (ListViewItem)dragItem.Clone();
                // The clone is inserted before the original is removed, so the indices computed
                // above still refer to the unchanged list.
                lvw.Items.Insert(itemIndex, insertItem);
                //Removes the item from the initial location while 
                //the item is moved to the new location.
                lvw.Items.Remove(dragItem);
            }
        }

        private void lvw_SubItemClicked(object sender, Common.Controls.SubItemEventArgs e)
        {
            // Column 0 (Type) is edited with the combo of fixed types; every other column uses the
            // free-text box.
            if (e.SubItem == 0)
            {
                lvw.StartEditing(cboType, e.Item, e.SubItem);
            }
            else
            {
                lvw.StartEditing(txtEdit, e.Item, e.SubItem);
            }
        }

        private void btnNewLink_Click(object sender, EventArgs e)
        {
            LinkListViewItem lvi = new LinkListViewItem();
            // Placeholder text marks the fields the user still has to fill. Keywords and
            // SharePoint Version are not set here.
            lvi.Description = "!!UPDATE!!";
            lvi.Url = "!!UPDATE!!";
            lvi.Type = "!!UPDATE!!";
            lvi.Command = "!!UPDATE!!";
            lvi.Group = "!!UPDATE!!";
            lvi.SetLvItem();
            lvw.Items.Add(lvi);
            // New rows go at the end, so the list scrolls to show them.
            lvi.EnsureVisible();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Acts only when exactly one row is selected; the confirmation names the row by its
            // Caption column.
            if (lvw.SelectedItems.Count == 1)
            {
                if (MessageBox.Show(string.Format("Are you sure you want to delete {0}?", lvw.SelectedItems[0].SubItems[1].Text), "", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    lvw.Items.Remove(lvw.SelectedItems[0]);
                }
            }
        }

        private void btnMove_Click(object sender, EventArgs e)
        {
            if (lvw.SelectedItems.Count == 1)
            {
                int place = -1;

                LinkListViewItem sel=lvw.SelectedItems[0] as LinkListViewItem;

                if (MessageBox.Show(string.Format("Are you sure you want to move {0}?", sel.SubItems[1].Text), "", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // Searches upward from the selected row for the nearest earlier row with the
                    // same Type text.
                    for (int i = sel.Index - 1; i >= 0; i--)
                    {
                        LinkListViewItem comp = lvw.Items[i] as LinkListViewItem;

                        // Example: rows Site, Central Admin, Central Admin, Site (selected at 3).
                        // The search matches at 0, so place is 1 and the result is Site, Site,
                        // Central Admin, Central Admin. If the row just above already has the same
                        // type, place equals the row's own index and the order does not change.
                        if (comp.Text == sel.Text)
                        {
                            // same type, can insert here
                            place = i + 1;
                            break;
                        }
                    }

                    // If no earlier row shares the type, place stays -1 and nothing moves.
                    if (place >= 0)
                    {
                        LinkListViewItem newItem = (LinkListViewItem)sel.Clone();
                        // As in drag and drop, the clone is inserted before the original is
                        // removed.
                        lvw.Items.Insert(place, newItem);
                        lvw.Items.Remove(sel);
                    }
                    
                }
            }
        }
    }
}
