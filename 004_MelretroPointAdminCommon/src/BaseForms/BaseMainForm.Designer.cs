namespace Melretro.PointAdmin.Common.BaseForms
{
    partial class BaseMainForm
    {
        protected System.Windows.Forms.MenuStrip menuStrip;
        protected System.Windows.Forms.ToolStripMenuItem menuFile;
        protected System.Windows.Forms.ToolStripMenuItem menuFileFarms;
        protected System.Windows.Forms.ToolStripMenuItem menuFileExport;
        protected System.Windows.Forms.ToolStripMenuItem menuFileExportAsCsv;
        protected System.Windows.Forms.ToolStripMenuItem menuFileExportAsXml;
        protected System.Windows.Forms.ToolStripMenuItem menuFileExportToClipboard;
        protected System.Windows.Forms.Panel panelTop;
        protected System.Windows.Forms.PictureBox pictureBoxTitle;
        protected DevComponents.DotNetBar.LabelX labelTitle;
        protected DevComponents.DotNetBar.LabelX labelSubtitle;

        private void InitializeComponent()
        {
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.menuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileFarms = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileExport = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileExportAsCsv = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileExportAsXml = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileExportToClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.panelTop = new System.Windows.Forms.Panel();
            this.pictureBoxTitle = new System.Windows.Forms.PictureBox();
            this.labelTitle = new DevComponents.DotNetBar.LabelX();
            this.labelSubtitle = new DevComponents.DotNetBar.LabelX();
            this.menuStrip.SuspendLayout();
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTitle)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFile});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(800, 24);
            this.menuStrip.TabIndex = 0;
            // 
            // menuFile
            // 
            this.menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFileFarms,
            this.menuFileExport});
            this.menuFile.Name = "menuFile";
            this.menuFile.Text = "&File";
            // 
            // menuFileFarms
            // 
            this.menuFileFarms.Name = "menuFileFarms";
            this.menuFileFarms.Text = "F&arms...";
            this.menuFileFarms.Click += new System.EventHandler(this.menuFileFarms_Click);
            // 
            // menuFileExport
            // 
            this.menuFileExport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFileExportAsCsv,
            this.menuFileExportAsXml,
            this.menuFileExportToClipboard});
            this.menuFileExport.Name = "menuFileExport";
            this.menuFileExport.Text = "&Export";
            this.menuFileExport.Visible = false;
            // 
            // menuFileExportAsCsv
            // 
            this.menuFileExportAsCsv.Name = "menuFileExportAsCsv";
            this.menuFileExportAsCsv.Text = "As &CSV...";
            // 
            // menuFileExportAsXml
            // 
            this.menuFileExportAsXml.Name = "menuFileExportAsXml";
            this.menuFileExportAsXml.Text = "As &XML...";
            // 
            // menuFileExportToClipboard
            // 
            this.menuFileExportToClipboard.Name = "menuFileExportToClipboard";
            this.menuFileExportToClipboard.Text = "To Clip&board";
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.pictureBoxTitle);
            this.panelTop.Controls.Add(this.labelTitle);
            this.panelTop.Controls.Add(this.labelSubtitle);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 24);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(800, 52);
            this.panelTop.TabIndex = 1;
            // 
            // pictureBoxTitle
            // 
            this.pictureBoxTitle.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxTitle.Name = "pictureBoxTitle";
            this.pictureBoxTitle.Size = new System.Drawing.Size(52, 52);
            this.pictureBoxTitle.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxTitle.TabStop = false;
            // 
            // labelTitle
            // 
            this.labelTitle.BackColor = System.Drawing.Color.Transparent;
            this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
            this.labelTitle.ForeColor = System.Drawing.Color.FromArgb(0xfd, 0x47, 0x03);
            this.labelTitle.Location = new System.Drawing.Point(58, 0);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(420, 52);
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelSubtitle
            // 
            this.labelSubtitle.BackColor = System.Drawing.Color.Transparent;
            this.labelSubtitle.Location = new System.Drawing.Point(480, 0);
            this.labelSubtitle.Name = "labelSubtitle";
            this.labelSubtitle.Size = new System.Drawing.Size(300, 52);
            this.labelSubtitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BaseMainForm
            // 
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "BaseMainForm";
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.panelTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTitle)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
