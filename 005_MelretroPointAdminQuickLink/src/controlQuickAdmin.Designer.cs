namespace Melretro.PointAdmin.QuickLink
{
    partial class controlQuickAdmin : System.Windows.Forms.UserControl
    {
        private void expandablePanel_CAM_ExpandedChanged(object sender, DevComponents.DotNetBar.ExpandedChangeEventArgs e)
        {
            int maxBottom = 0;
            foreach (System.Windows.Forms.Control control in flowLayoutPanel_CAMLeft.Controls)
            {
                if (control.Bottom > maxBottom)
                {
                    maxBottom = control.Bottom;
                }
            }
            foreach (System.Windows.Forms.Control control in flowLayoutPanel_CAMRight.Controls)
            {
                if (control.Bottom > maxBottom)
                {
                    maxBottom = control.Bottom;
                }
            }
            this.panelEx_CAM.Height = maxBottom + 8;
        }

        private void expandablePanel_CAO_ExpandedChanged(object sender, DevComponents.DotNetBar.ExpandedChangeEventArgs e)
        {
            int maxBottom = 0;
            foreach (System.Windows.Forms.Control control in flowLayoutPanel_CAOLeft.Controls)
            {
                if (control.Bottom > maxBottom)
                {
                    maxBottom = control.Bottom;
                }
            }
            foreach (System.Windows.Forms.Control control in flowLayoutPanel_CAORight.Controls)
            {
                if (control.Bottom > maxBottom)
                {
                    maxBottom = control.Bottom;
                }
            }
            this.panelEx_CAO.Height = maxBottom + 10;
        }

        private void expandablePanel_SSP_ExpandedChanged(object sender, DevComponents.DotNetBar.ExpandedChangeEventArgs e)
        {
            int maxBottom = 0;
            foreach (System.Windows.Forms.Control control in flowLayoutPanel_SSPLeft.Controls)
            {
                if (control.Bottom > maxBottom)
                {
                    maxBottom = control.Bottom;
                }
            }
            foreach (System.Windows.Forms.Control control in flowLayoutPanel_SSPRight.Controls)
            {
                if (control.Bottom > maxBottom)
                {
                    maxBottom = control.Bottom;
                }
            }
            this.panelEx_SSP.Height = maxBottom + 8;
        }

        private void expandablePanel_SC_ExpandedChanged(object sender, DevComponents.DotNetBar.ExpandedChangeEventArgs e)
        {
            int maxBottom = 0;
            foreach (System.Windows.Forms.Control control in flowLayoutPanel_SCLeft.Controls)
            {
                if (control.Bottom > maxBottom)
                {
                    maxBottom = control.Bottom;
                }
            }
            foreach (System.Windows.Forms.Control control in flowLayoutPanel_SCRight.Controls)
            {
                if (control.Bottom > maxBottom)
                {
                    maxBottom = control.Bottom;
                }
            }
            this.panelEx_SC.Height = maxBottom + 8;
        }

        private void expandablePanel_Site_ExpandedChanged(object sender, DevComponents.DotNetBar.ExpandedChangeEventArgs e)
        {
            int maxBottom = 0;
            foreach (System.Windows.Forms.Control control in flowLayoutPanel_SiteLeft.Controls)
            {
                if (control.Bottom > maxBottom)
                {
                    maxBottom = control.Bottom;
                }
            }
            foreach (System.Windows.Forms.Control control in flowLayoutPanel_SiteRight.Controls)
            {
                if (control.Bottom > maxBottom)
                {
                    maxBottom = control.Bottom;
                }
            }
            this.panelEx_Site.Height = maxBottom + 8;
        }

        private void toolStripMenuItem_Open_Click(object sender, System.EventArgs e)
        {
            this.contextMenuStrip_Link.Close();
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            this.OpenLink((LinkListViewItem)(((System.Windows.Forms.ToolStripMenuItem)sender).Tag), false);
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        private void toolStripMenuItem_OpenNewWindow_Click(object sender, System.EventArgs e)
        {
            this.contextMenuStrip_Link.Close();
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            this.OpenLink((LinkListViewItem)(((System.Windows.Forms.ToolStripMenuItem)sender).Tag), true);
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        private void tabControl1_SelectedTabChanging(object sender, DevComponents.DotNetBar.TabStripTabChangingEventArgs e)
        {
            if ((e.EventSource != DevComponents.DotNetBar.eEventSource.Code))
            {
                this.HideEmptyGroups(e.NewTab.AttachedControl);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void controlQuickAdmin_Load(object sender, System.EventArgs e)
        {
            this.expandablePanel_SearchResults.Expanded = false;
            this.expandablePanel_SearchResults.Visible = false;
            this.tabControl1.Visible = false;
            this.labelX_NoCommandsFound.Visible = false;
            this.tabControl1.SelectedTab = this.tabItem_SiteCollection;
        }

        private void expandablePanel_SearchResults_ExpandedChanged(object sender, DevComponents.DotNetBar.ExpandedChangeEventArgs e)
        {
            if (!e.NewExpandedValue)
            {
                ((DevComponents.DotNetBar.ExpandablePanel)sender).Visible = false;
                if (m_SearchClosedDelegate != null)
                {
                    m_SearchClosedDelegate();
                }
            }
            else
            {
                ((DevComponents.DotNetBar.ExpandablePanel)sender).Visible = true;
            }
        }
    }
}
