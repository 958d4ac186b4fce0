namespace Melretro.PointAdmin.Common.Controls
{
    partial class SpObjectBrowser
    {
        private SiteBrowserUserControl siteBrowser;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Label labelFarms;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        private void InitializeComponent()
        {
            this.siteBrowser = new SiteBrowserUserControl();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.labelFarms = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // siteBrowser
            // 
            this.siteBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.siteBrowser.Location = new System.Drawing.Point(0, 0);
            this.siteBrowser.Name = "siteBrowser";
            this.siteBrowser.Size = new System.Drawing.Size(434, 371);
            this.siteBrowser.TabIndex = 0;
            this.siteBrowser.TreeviewAfterSelected += new System.Windows.Forms.TreeViewEventHandler(this.siteBrowser_TreeviewAfterSelected);
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.labelFarms);
            this.panelButtons.Controls.Add(this.btnOK);
            this.panelButtons.Controls.Add(this.btnCancel);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.Location = new System.Drawing.Point(0, 371);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(434, 40);
            this.panelButtons.TabIndex = 1;
            // 
            // labelFarms
            // 
            this.labelFarms.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.labelFarms.Location = new System.Drawing.Point(6, 6);
            this.labelFarms.Name = "labelFarms";
            this.labelFarms.Size = new System.Drawing.Size(250, 28);
            this.labelFarms.Text = "The farms shown are set with File > Farms... in the main window.";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Enabled = false;
            this.btnOK.Location = new System.Drawing.Point(262, 8);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 25);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(348, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            // 
            // SpObjectBrowser
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(434, 411);
            this.Controls.Add(this.siteBrowser);
            this.Controls.Add(this.panelButtons);
            this.MinimizeBox = false;
            this.Name = "SpObjectBrowser";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select a site";
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
