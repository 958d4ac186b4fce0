namespace Melretro.PointAdmin.WCAW
{
    partial class MainWCAWForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public DevComponents.DotNetBar.TabControl tabMainConfiguration;
        public DevComponents.DotNetBar.TabControlPanel tabControlPanel2;
        public DevComponents.DotNetBar.ExpandableSplitter expandableSplitter1;
        private System.Windows.Forms.Panel panelScope;
        public DevComponents.DotNetBar.TabItem tabConfigurationResults;
        public DevComponents.DotNetBar.TabControlPanel tabControlPanel5;
        public DevComponents.DotNetBar.TabItem tabAnalysisResults;
        private DevComponents.DotNetBar.PanelEx pnlCollect;
        private Melretro.PointAdmin.Common.Controls.SiteBrowserUserControl siteBrowser;
        private DevComponents.DotNetBar.Controls.GroupPanel groupPanel1;
        private DevComponents.DotNetBar.ButtonX btnAnalyzeSecurity;
        private DevComponents.DotNetBar.Controls.GroupPanel groupPanel4;
        private DevComponents.DotNetBar.Controls.TextBoxX txtLoginCandidate;
        private DevComponents.DotNetBar.LabelX labelWindowsUser;
        private DevComponents.DotNetBar.ButtonX buttonBrowseUser;
        private DevComponents.DotNetBar.ExpandableSplitter expandableSplitterResults;
        private System.Windows.Forms.Panel panelScopeResults;
        private System.Windows.Forms.PictureBox pictureBox3;

        public System.Windows.Forms.TreeView tvwObjects;
        public System.Windows.Forms.ImageList imgList;

        private System.Windows.Forms.ToolTip toolTip;

        private DevComponents.DotNetBar.ExpandablePanel expandPanelStatus;
        private DevComponents.DotNetBar.Controls.ProgressBarX progBar;
        private DevComponents.DotNetBar.LabelX lblProgBar;
        private DevComponents.DotNetBar.ButtonX btnCancel;
        private DevComponents.DotNetBar.Controls.GroupPanel grpLegend;
        private System.Windows.Forms.PictureBox pictureBox4;
        private DevComponents.DotNetBar.LabelX labelX1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private DevComponents.DotNetBar.LabelX labelReadOnly;
        private System.Windows.Forms.PictureBox pictureBox2;
        private DevComponents.DotNetBar.LabelX labelModify;
        private System.Windows.Forms.PictureBox pictureBoxFullControl;
        private DevComponents.DotNetBar.LabelX labelFullControl;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private DevComponents.DotNetBar.Controls.GroupPanel groupPanel2;
        private System.Windows.Forms.PictureBox pictureBox6;
        private DevComponents.DotNetBar.Controls.TextBoxX txtResultsUser;
        private DevComponents.DotNetBar.Controls.GroupPanel groupPanel3;
        private DevComponents.DotNetBar.ButtonX btnDetails;
        private DevComponents.DotNetBar.ButtonX btnEditSecurity;
        private System.Windows.Forms.PictureBox pbAccess;
        private DevComponents.DotNetBar.LabelX lblAccess;
        private DevComponents.DotNetBar.LabelX labelX3;
        private DevComponents.DotNetBar.LabelX labelX2;
        private DevComponents.DotNetBar.LabelX lblInheritLabel;
        private System.Windows.Forms.PictureBox pbInherit;
        private System.Windows.Forms.ContextMenuStrip ctxMenuSiteBrowserTree;
        private System.Windows.Forms.ToolStripMenuItem ctxMenuSelectAllChildren;
        private System.Windows.Forms.ToolStripMenuItem ctxMenuDeselectAllChildren;
        private System.Windows.Forms.PictureBox pbLargeNoAccess;
        private System.Windows.Forms.PictureBox pbLargeReadOnlyAccess;
        private System.Windows.Forms.PictureBox pbLargeModifyAccess;
        private System.Windows.Forms.PictureBox pbLargeFullAccess;
        private DevComponents.DotNetBar.LabelX lblNotOwner;
        private System.Windows.Forms.PictureBox pbNotOwner;
        private DevComponents.DotNetBar.Controls.GroupPanel groupPanel5;
        private DevComponents.DotNetBar.Controls.CheckBoxX radioListItemsToo;
        private DevComponents.DotNetBar.Controls.CheckBoxX radioListsOnly;
        private DevComponents.DotNetBar.Controls.GroupPanel groupPanel6;
        private DevComponents.DotNetBar.Controls.CheckBoxX radioShowOnlyUniquePerms;
        private DevComponents.DotNetBar.Controls.CheckBoxX radioShowAllItems;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainWCAWForm));
			System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("WCAW_Spec.doc");
			System.Windows.Forms.TreeNode treeNode6 = new System.Windows.Forms.TreeNode("ToolHelp.html");
			System.Windows.Forms.TreeNode treeNode7 = new System.Windows.Forms.TreeNode("Shared Documents", new System.Windows.Forms.TreeNode[] {
            treeNode5,
            treeNode6});
			System.Windows.Forms.TreeNode treeNode8 = new System.Windows.Forms.TreeNode("New Site is Available");
			System.Windows.Forms.TreeNode treeNode9 = new System.Windows.Forms.TreeNode("Announcements", new System.Windows.Forms.TreeNode[] {
            treeNode8});
			System.Windows.Forms.TreeNode treeNode10 = new System.Windows.Forms.TreeNode("Subsite SS2", new System.Windows.Forms.TreeNode[] {
            treeNode7,
            treeNode9});
			System.Windows.Forms.TreeNode treeNode11 = new System.Windows.Forms.TreeNode("Site Collection SC1", new System.Windows.Forms.TreeNode[] {
            treeNode10});
			System.Windows.Forms.TreeNode treeNode12 = new System.Windows.Forms.TreeNode("Site Collection SC2");
			System.Windows.Forms.TreeNode treeNode13 = new System.Windows.Forms.TreeNode("SPWEB farm", new System.Windows.Forms.TreeNode[] {
            treeNode11,
            treeNode12});
			System.Windows.Forms.TreeNode treeNode14 = new System.Windows.Forms.TreeNode("QAFARM farm");
			this.tabMainConfiguration = new DevComponents.DotNetBar.TabControl();
			this.tabControlPanel2 = new DevComponents.DotNetBar.TabControlPanel();
			this.pnlCollect = new DevComponents.DotNetBar.PanelEx();
			this.groupPanel1 = new DevComponents.DotNetBar.Controls.GroupPanel();
			this.pictureBox3 = new System.Windows.Forms.PictureBox();
			this.txtLoginCandidate = new DevComponents.DotNetBar.Controls.TextBoxX();
			this.labelWindowsUser = new DevComponents.DotNetBar.LabelX();
			this.buttonBrowseUser = new DevComponents.DotNetBar.ButtonX();
			this.groupPanel4 = new DevComponents.DotNetBar.Controls.GroupPanel();
			this.groupPanel6 = new DevComponents.DotNetBar.Controls.GroupPanel();
			this.radioShowOnlyUniquePerms = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.radioShowAllItems = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.groupPanel5 = new DevComponents.DotNetBar.Controls.GroupPanel();
			this.radioListItemsToo = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.radioListsOnly = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.btnAnalyzeSecurity = new DevComponents.DotNetBar.ButtonX();
			this.expandableSplitter1 = new DevComponents.DotNetBar.ExpandableSplitter();
			this.panelScope = new System.Windows.Forms.Panel();
			this.siteBrowser = new Melretro.PointAdmin.Common.Controls.SiteBrowserUserControl();
			this.tabConfigurationResults = new DevComponents.DotNetBar.TabItem(this.components);
			this.tabControlPanel5 = new DevComponents.DotNetBar.TabControlPanel();
			this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
			this.pbLargeNoAccess = new System.Windows.Forms.PictureBox();
			this.pbLargeReadOnlyAccess = new System.Windows.Forms.PictureBox();
			this.pbLargeModifyAccess = new System.Windows.Forms.PictureBox();
			this.pbLargeFullAccess = new System.Windows.Forms.PictureBox();
			this.groupPanel2 = new DevComponents.DotNetBar.Controls.GroupPanel();
			this.lblNotOwner = new DevComponents.DotNetBar.LabelX();
			this.pbNotOwner = new System.Windows.Forms.PictureBox();
			this.lblInheritLabel = new DevComponents.DotNetBar.LabelX();
			this.pbInherit = new System.Windows.Forms.PictureBox();
			this.pbAccess = new System.Windows.Forms.PictureBox();
			this.lblAccess = new DevComponents.DotNetBar.LabelX();
			this.pictureBox6 = new System.Windows.Forms.PictureBox();
			this.txtResultsUser = new DevComponents.DotNetBar.Controls.TextBoxX();
			this.groupPanel3 = new DevComponents.DotNetBar.Controls.GroupPanel();
			this.labelX3 = new DevComponents.DotNetBar.LabelX();
			this.labelX2 = new DevComponents.DotNetBar.LabelX();
			this.btnDetails = new DevComponents.DotNetBar.ButtonX();
			this.btnEditSecurity = new DevComponents.DotNetBar.ButtonX();
			this.expandableSplitterResults = new DevComponents.DotNetBar.ExpandableSplitter();
			this.panelScopeResults = new System.Windows.Forms.Panel();
			this.tvwObjects = new System.Windows.Forms.TreeView();
			this.imgList = new System.Windows.Forms.ImageList(this.components);
			this.grpLegend = new DevComponents.DotNetBar.Controls.GroupPanel();
			this.pictureBox4 = new System.Windows.Forms.PictureBox();
			this.labelX1 = new DevComponents.DotNetBar.LabelX();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.labelReadOnly = new DevComponents.DotNetBar.LabelX();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.labelModify = new DevComponents.DotNetBar.LabelX();
			this.pictureBoxFullControl = new System.Windows.Forms.PictureBox();
			this.labelFullControl = new DevComponents.DotNetBar.LabelX();
			this.tabAnalysisResults = new DevComponents.DotNetBar.TabItem(this.components);
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.expandPanelStatus = new DevComponents.DotNetBar.ExpandablePanel();
			this.btnCancel = new DevComponents.DotNetBar.ButtonX();
			this.lblProgBar = new DevComponents.DotNetBar.LabelX();
			this.progBar = new DevComponents.DotNetBar.Controls.ProgressBarX();
			this.ctxMenuSiteBrowserTree = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.ctxMenuSelectAllChildren = new System.Windows.Forms.ToolStripMenuItem();
			this.ctxMenuDeselectAllChildren = new System.Windows.Forms.ToolStripMenuItem();
			this.panelTop.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxTitle)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tabMainConfiguration)).BeginInit();
			this.tabMainConfiguration.SuspendLayout();
			this.tabControlPanel2.SuspendLayout();
			this.pnlCollect.SuspendLayout();
			this.groupPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
			this.groupPanel4.SuspendLayout();
			this.groupPanel6.SuspendLayout();
			this.groupPanel5.SuspendLayout();
			this.panelScope.SuspendLayout();
			this.tabControlPanel5.SuspendLayout();
			this.panelEx1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbLargeNoAccess)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbLargeReadOnlyAccess)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbLargeModifyAccess)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbLargeFullAccess)).BeginInit();
			this.groupPanel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbNotOwner)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbInherit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbAccess)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
			this.groupPanel3.SuspendLayout();
			this.panelScopeResults.SuspendLayout();
			this.grpLegend.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxFullControl)).BeginInit();
			this.expandPanelStatus.SuspendLayout();
			this.ctxMenuSiteBrowserTree.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelTop
			// 
			this.panelTop.Size = new System.Drawing.Size(892, 52);
			// 
			// labelTitle
			// 
			this.labelTitle.Size = new System.Drawing.Size(309, 52);
			this.labelTitle.Text = "<b><font size=\"+6\"> <font color=\"#fd4703\">Melretro SharePoint admin toolset</font></fo" +
    "nt></b>";
			// 
			// labelSubtitle
			// 
			this.labelSubtitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.labelSubtitle.Location = new System.Drawing.Point(374, -2);
			this.labelSubtitle.Size = new System.Drawing.Size(4745, 52);
			this.labelSubtitle.Text = "";
			// 
			// pictureBoxTitle
			// 
			this.pictureBoxTitle.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxTitle.Image")));
			// 
			// tabMainConfiguration
			// 
			this.tabMainConfiguration.BackColor = System.Drawing.Color.Transparent;
			this.tabMainConfiguration.CanReorderTabs = false;
			this.tabMainConfiguration.CloseButtonOnTabsAlwaysDisplayed = false;
			this.tabMainConfiguration.Controls.Add(this.tabControlPanel2);
			this.tabMainConfiguration.Controls.Add(this.tabControlPanel5);
			this.tabMainConfiguration.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabMainConfiguration.FixedTabSize = new System.Drawing.Size(200, 0);
			this.tabMainConfiguration.Location = new System.Drawing.Point(0, 76);
			this.tabMainConfiguration.Name = "tabMainConfiguration";
			this.tabMainConfiguration.SelectedTabFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.tabMainConfiguration.SelectedTabIndex = 1;
			this.tabMainConfiguration.Size = new System.Drawing.Size(892, 578);
			this.tabMainConfiguration.TabIndex = 20;
			this.tabMainConfiguration.TabLayoutType = DevComponents.DotNetBar.eTabLayoutType.FixedWithNavigationBox;
			this.tabMainConfiguration.Tabs.Add(this.tabConfigurationResults);
			this.tabMainConfiguration.Tabs.Add(this.tabAnalysisResults);
			// 
			// tabControlPanel2
			// 
			this.tabControlPanel2.Controls.Add(this.pnlCollect);
			this.tabControlPanel2.Controls.Add(this.expandableSplitter1);
			this.tabControlPanel2.Controls.Add(this.panelScope);
			this.tabControlPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControlPanel2.Location = new System.Drawing.Point(0, 42);
			this.tabControlPanel2.Name = "tabControlPanel2";
			this.tabControlPanel2.Padding = new System.Windows.Forms.Padding(1);
			this.tabControlPanel2.Size = new System.Drawing.Size(892, 536);
			this.tabControlPanel2.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(136)))), ((int)(((byte)(176)))), ((int)(((byte)(224)))));
			this.tabControlPanel2.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(236)))), ((int)(((byte)(248)))));
			this.tabControlPanel2.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.tabControlPanel2.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(96)))), ((int)(((byte)(152)))));
			this.tabControlPanel2.Style.BorderSide = ((DevComponents.DotNetBar.eBorderSide)(((DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right) 
            | DevComponents.DotNetBar.eBorderSide.Bottom)));
			this.tabControlPanel2.Style.GradientAngle = 90;
			this.tabControlPanel2.TabIndex = 1;
			this.tabControlPanel2.TabItem = this.tabConfigurationResults;
			// 
			// pnlCollect
			// 
			this.pnlCollect.CanvasColor = System.Drawing.SystemColors.Control;
			this.pnlCollect.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.pnlCollect.Controls.Add(this.groupPanel1);
			this.pnlCollect.Controls.Add(this.groupPanel4);
			this.pnlCollect.Controls.Add(this.btnAnalyzeSecurity);
			this.pnlCollect.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlCollect.Location = new System.Drawing.Point(286, 1);
			this.pnlCollect.Name = "pnlCollect";
			this.pnlCollect.Size = new System.Drawing.Size(605, 534);
			this.pnlCollect.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.pnlCollect.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.pnlCollect.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.pnlCollect.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.pnlCollect.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.pnlCollect.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.pnlCollect.Style.GradientAngle = 90;
			this.pnlCollect.TabIndex = 20;
			// 
			// groupPanel1
			// 
			this.groupPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.groupPanel1.BackColor = System.Drawing.Color.Transparent;
			this.groupPanel1.CanvasColor = System.Drawing.SystemColors.Control;
			this.groupPanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			// 
			// 
			// 
			this.groupPanel1.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.groupPanel1.Style.BackColorGradientAngle = 90;
			this.groupPanel1.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.groupPanel1.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel1.Style.BorderBottomWidth = 1;
			this.groupPanel1.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.groupPanel1.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel1.Style.BorderLeftWidth = 1;
			this.groupPanel1.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel1.Style.BorderRightWidth = 1;
			this.groupPanel1.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel1.Style.BorderTopWidth = 1;
			this.groupPanel1.Style.CornerDiameter = 4;
			this.groupPanel1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			this.groupPanel1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.groupPanel1.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
			this.groupPanel1.Controls.Add(this.pictureBox3);
			this.groupPanel1.Controls.Add(this.txtLoginCandidate);
			this.groupPanel1.Controls.Add(this.labelWindowsUser);
			this.groupPanel1.Controls.Add(this.buttonBrowseUser);
			this.groupPanel1.IsShadowEnabled = true;
			this.groupPanel1.Location = new System.Drawing.Point(13, 157);
			this.groupPanel1.Name = "groupPanel1";
			this.groupPanel1.Size = new System.Drawing.Size(586, 70);
			this.groupPanel1.TabIndex = 21;
			this.groupPanel1.Text = "User to analyze";
			// 
			// pictureBox3
			// 
			this.pictureBox3.BackColor = System.Drawing.Color.Transparent;
			this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
			this.pictureBox3.Location = new System.Drawing.Point(7, 8);
			this.pictureBox3.Name = "pictureBox3";
			this.pictureBox3.Size = new System.Drawing.Size(32, 32);
			this.pictureBox3.TabIndex = 24;
			this.pictureBox3.TabStop = false;
			// 
			// txtLoginCandidate
			// 
			// 
			// 
			// 
			this.txtLoginCandidate.Border.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.txtLoginCandidate.Border.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.txtLoginCandidate.Border.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.txtLoginCandidate.Border.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.txtLoginCandidate.Border.Class = "TextBoxBorder";
			this.txtLoginCandidate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.txtLoginCandidate.Location = new System.Drawing.Point(141, 10);
			this.txtLoginCandidate.Name = "txtLoginCandidate";
			this.txtLoginCandidate.Size = new System.Drawing.Size(309, 20);
			this.txtLoginCandidate.TabIndex = 21;
			this.txtLoginCandidate.Text = "EXAMPLE\\jdoe";
			this.txtLoginCandidate.WatermarkText = "Enter a Windows user in the format DOMAIN\\username";
			// 
			// labelWindowsUser
			// 
			this.labelWindowsUser.AutoSize = true;
			this.labelWindowsUser.BackColor = System.Drawing.Color.Transparent;
			this.labelWindowsUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.labelWindowsUser.Location = new System.Drawing.Point(60, 11);
			this.labelWindowsUser.Name = "labelWindowsUser";
			this.labelWindowsUser.Size = new System.Drawing.Size(75, 15);
			this.labelWindowsUser.TabIndex = 20;
			this.labelWindowsUser.Text = "Windows user:";
			// 
			// buttonBrowseUser
			// 
			this.buttonBrowseUser.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonBrowseUser.BackColor = System.Drawing.Color.White;
			this.buttonBrowseUser.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttonBrowseUser.Location = new System.Drawing.Point(456, 11);
			this.buttonBrowseUser.Name = "buttonBrowseUser";
			this.buttonBrowseUser.Size = new System.Drawing.Size(20, 20);
			this.buttonBrowseUser.TabIndex = 22;
			this.buttonBrowseUser.Text = "...";
			this.buttonBrowseUser.Visible = false;
			// 
			// groupPanel4
			// 
			this.groupPanel4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.groupPanel4.BackColor = System.Drawing.Color.Transparent;
			this.groupPanel4.CanvasColor = System.Drawing.SystemColors.Control;
			this.groupPanel4.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			// 
			// 
			// 
			this.groupPanel4.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.groupPanel4.Style.BackColorGradientAngle = 90;
			this.groupPanel4.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.groupPanel4.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel4.Style.BorderBottomWidth = 1;
			this.groupPanel4.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.groupPanel4.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel4.Style.BorderLeftWidth = 1;
			this.groupPanel4.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel4.Style.BorderRightWidth = 1;
			this.groupPanel4.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel4.Style.BorderTopWidth = 1;
			this.groupPanel4.Style.CornerDiameter = 4;
			this.groupPanel4.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			this.groupPanel4.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.groupPanel4.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
			this.groupPanel4.Controls.Add(this.groupPanel6);
			this.groupPanel4.Controls.Add(this.groupPanel5);
			this.groupPanel4.IsShadowEnabled = true;
			this.groupPanel4.Location = new System.Drawing.Point(13, 14);
			this.groupPanel4.Name = "groupPanel4";
			this.groupPanel4.Size = new System.Drawing.Size(588, 124);
			this.groupPanel4.TabIndex = 23;
			this.groupPanel4.Text = "Options";
			// 
			// groupPanel6
			// 
			this.groupPanel6.CanvasColor = System.Drawing.SystemColors.Control;
			this.groupPanel6.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			// 
			// 
			// 
			this.groupPanel6.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.groupPanel6.Style.BackColorGradientAngle = 90;
			this.groupPanel6.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.groupPanel6.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel6.Style.BorderBottomWidth = 1;
			this.groupPanel6.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.groupPanel6.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel6.Style.BorderLeftWidth = 1;
			this.groupPanel6.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel6.Style.BorderRightWidth = 1;
			this.groupPanel6.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel6.Style.BorderTopWidth = 1;
			this.groupPanel6.Style.CornerDiameter = 4;
			this.groupPanel6.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			this.groupPanel6.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.groupPanel6.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
			this.groupPanel6.Controls.Add(this.radioShowOnlyUniquePerms);
			this.groupPanel6.Controls.Add(this.radioShowAllItems);
			this.groupPanel6.Location = new System.Drawing.Point(304, 11);
			this.groupPanel6.Name = "groupPanel6";
			this.groupPanel6.Size = new System.Drawing.Size(274, 78);
			this.groupPanel6.TabIndex = 29;
			this.groupPanel6.Text = "Inheritance";
			// 
			// radioShowOnlyUniquePerms
			// 
			this.radioShowOnlyUniquePerms.BackColor = System.Drawing.Color.Transparent;
			this.radioShowOnlyUniquePerms.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.radioShowOnlyUniquePerms.Location = new System.Drawing.Point(8, 33);
			this.radioShowOnlyUniquePerms.Name = "radioShowOnlyUniquePerms";
			this.radioShowOnlyUniquePerms.Size = new System.Drawing.Size(229, 18);
			this.radioShowOnlyUniquePerms.TabIndex = 25;
			this.radioShowOnlyUniquePerms.Text = "Show only items with unique permissions";
			// 
			// radioShowAllItems
			// 
			this.radioShowAllItems.BackColor = System.Drawing.Color.Transparent;
			this.radioShowAllItems.Checked = true;
			this.radioShowAllItems.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.radioShowAllItems.CheckState = System.Windows.Forms.CheckState.Checked;
			this.radioShowAllItems.CheckValue = "Y";
			this.radioShowAllItems.Location = new System.Drawing.Point(8, 9);
			this.radioShowAllItems.Name = "radioShowAllItems";
			this.radioShowAllItems.Size = new System.Drawing.Size(202, 18);
			this.radioShowAllItems.TabIndex = 24;
			this.radioShowAllItems.Text = "Show all items in each list";
			// 
			// groupPanel5
			// 
			this.groupPanel5.CanvasColor = System.Drawing.SystemColors.Control;
			this.groupPanel5.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			// 
			// 
			// 
			this.groupPanel5.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.groupPanel5.Style.BackColorGradientAngle = 90;
			this.groupPanel5.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.groupPanel5.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel5.Style.BorderBottomWidth = 1;
			this.groupPanel5.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.groupPanel5.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel5.Style.BorderLeftWidth = 1;
			this.groupPanel5.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel5.Style.BorderRightWidth = 1;
			this.groupPanel5.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel5.Style.BorderTopWidth = 1;
			this.groupPanel5.Style.CornerDiameter = 4;
			this.groupPanel5.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			this.groupPanel5.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.groupPanel5.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
			this.groupPanel5.Controls.Add(this.radioListItemsToo);
			this.groupPanel5.Controls.Add(this.radioListsOnly);
			this.groupPanel5.Location = new System.Drawing.Point(8, 8);
			this.groupPanel5.Name = "groupPanel5";
			this.groupPanel5.Size = new System.Drawing.Size(286, 81);
			this.groupPanel5.TabIndex = 27;
			this.groupPanel5.Text = "List item processing";
			// 
			// radioListItemsToo
			// 
			this.radioListItemsToo.BackColor = System.Drawing.Color.Transparent;
			this.radioListItemsToo.Checked = true;
			this.radioListItemsToo.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.radioListItemsToo.CheckState = System.Windows.Forms.CheckState.Checked;
			this.radioListItemsToo.CheckValue = "Y";
			this.radioListItemsToo.Location = new System.Drawing.Point(8, 9);
			this.radioListItemsToo.Name = "radioListItemsToo";
			this.radioListItemsToo.Size = new System.Drawing.Size(262, 18);
			this.radioListItemsToo.TabIndex = 23;
			this.radioListItemsToo.Text = "Analyze list items";
			// 
			// radioListsOnly
			// 
			this.radioListsOnly.BackColor = System.Drawing.Color.Transparent;
			this.radioListsOnly.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.radioListsOnly.Location = new System.Drawing.Point(8, 33);
			this.radioListsOnly.Name = "radioListsOnly";
			this.radioListsOnly.Size = new System.Drawing.Size(186, 18);
			this.radioListsOnly.TabIndex = 22;
			this.radioListsOnly.Text = "Do not analyze list items";
			// 
			// btnAnalyzeSecurity
			// 
			this.btnAnalyzeSecurity.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.btnAnalyzeSecurity.BackColor = System.Drawing.Color.White;
			this.btnAnalyzeSecurity.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.btnAnalyzeSecurity.Image = ((System.Drawing.Image)(resources.GetObject("btnAnalyzeSecurity.Image")));
			this.btnAnalyzeSecurity.Location = new System.Drawing.Point(16, 244);
			this.btnAnalyzeSecurity.Name = "btnAnalyzeSecurity";
			this.btnAnalyzeSecurity.Size = new System.Drawing.Size(160, 46);
			this.btnAnalyzeSecurity.TabIndex = 22;
			this.btnAnalyzeSecurity.Text = "Start &Analysis";
			this.btnAnalyzeSecurity.Click += new System.EventHandler(this.btnAnalyzeSecurity_Click);
			// 
			// expandableSplitter1
			// 
			this.expandableSplitter1.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(45)))), ((int)(((byte)(150)))));
			this.expandableSplitter1.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.expandableSplitter1.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.expandableSplitter1.ExpandableControl = this.panelScope;
			this.expandableSplitter1.ExpandActionClick = false;
			this.expandableSplitter1.ExpandActionDoubleClick = true;
			this.expandableSplitter1.ExpandFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(45)))), ((int)(((byte)(150)))));
			this.expandableSplitter1.ExpandFillColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.expandableSplitter1.ExpandLineColor = System.Drawing.SystemColors.ControlText;
			this.expandableSplitter1.ExpandLineColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
			this.expandableSplitter1.GripDarkColor = System.Drawing.SystemColors.ControlText;
			this.expandableSplitter1.GripDarkColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
			this.expandableSplitter1.GripLightColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(236)))), ((int)(((byte)(248)))));
			this.expandableSplitter1.GripLightColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.expandableSplitter1.HotBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(140)))), ((int)(((byte)(72)))));
			this.expandableSplitter1.HotBackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(204)))), ((int)(((byte)(136)))));
			this.expandableSplitter1.HotBackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBackground2;
			this.expandableSplitter1.HotBackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBackground;
			this.expandableSplitter1.HotExpandFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(45)))), ((int)(((byte)(150)))));
			this.expandableSplitter1.HotExpandFillColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.expandableSplitter1.HotExpandLineColor = System.Drawing.SystemColors.ControlText;
			this.expandableSplitter1.HotExpandLineColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
			this.expandableSplitter1.HotGripDarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(45)))), ((int)(((byte)(150)))));
			this.expandableSplitter1.HotGripDarkColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.expandableSplitter1.HotGripLightColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(236)))), ((int)(((byte)(248)))));
			this.expandableSplitter1.HotGripLightColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.expandableSplitter1.Location = new System.Drawing.Point(281, 1);
			this.expandableSplitter1.Name = "expandableSplitter1";
			this.expandableSplitter1.Size = new System.Drawing.Size(5, 534);
			this.expandableSplitter1.TabIndex = 16;
			this.expandableSplitter1.TabStop = false;
			// 
			// panelScope
			// 
			this.panelScope.Controls.Add(this.siteBrowser);
			this.panelScope.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelScope.Location = new System.Drawing.Point(1, 1);
			this.panelScope.Name = "panelScope";
			this.panelScope.Size = new System.Drawing.Size(280, 534);
			this.panelScope.TabIndex = 19;
			// 
			// siteBrowser
			// 
			this.siteBrowser.AllowedSpObjectTypes = Melretro.PointAdmin.Common.Controls.SpObjectTypesEnum.Farm;
			this.siteBrowser.ClearSiteCollCache = false;
			this.siteBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.siteBrowser.Location = new System.Drawing.Point(0, 0);
			this.siteBrowser.Name = "siteBrowser";
			this.siteBrowser.Size = new System.Drawing.Size(280, 534);
			this.siteBrowser.TabIndex = 1;
			this.siteBrowser.TreeviewAfterSelected += new System.Windows.Forms.TreeViewEventHandler(this.siteBrowser_TreeviewAfterSelected);
			// 
			// tabConfigurationResults
			// 
			this.tabConfigurationResults.AttachedControl = this.tabControlPanel2;
			this.tabConfigurationResults.Image = ((System.Drawing.Image)(resources.GetObject("tabConfigurationResults.Image")));
			this.tabConfigurationResults.Name = "tabConfigurationResults";
			this.tabConfigurationResults.Text = "Analysis Options";
			// 
			// tabControlPanel5
			// 
			this.tabControlPanel5.Controls.Add(this.panelEx1);
			this.tabControlPanel5.Controls.Add(this.expandableSplitterResults);
			this.tabControlPanel5.Controls.Add(this.panelScopeResults);
			this.tabControlPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControlPanel5.Location = new System.Drawing.Point(0, 42);
			this.tabControlPanel5.Name = "tabControlPanel5";
			this.tabControlPanel5.Padding = new System.Windows.Forms.Padding(1);
			this.tabControlPanel5.Size = new System.Drawing.Size(892, 536);
			this.tabControlPanel5.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(136)))), ((int)(((byte)(176)))), ((int)(((byte)(224)))));
			this.tabControlPanel5.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(236)))), ((int)(((byte)(248)))));
			this.tabControlPanel5.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.tabControlPanel5.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(96)))), ((int)(((byte)(152)))));
			this.tabControlPanel5.Style.BorderSide = ((DevComponents.DotNetBar.eBorderSide)(((DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right) 
            | DevComponents.DotNetBar.eBorderSide.Bottom)));
			this.tabControlPanel5.Style.GradientAngle = 90;
			this.tabControlPanel5.TabIndex = 2;
			this.tabControlPanel5.TabItem = this.tabAnalysisResults;
			// 
			// panelEx1
			// 
			this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
			this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.panelEx1.Controls.Add(this.pbLargeNoAccess);
			this.panelEx1.Controls.Add(this.pbLargeReadOnlyAccess);
			this.panelEx1.Controls.Add(this.pbLargeModifyAccess);
			this.panelEx1.Controls.Add(this.pbLargeFullAccess);
			this.panelEx1.Controls.Add(this.groupPanel2);
			this.panelEx1.Controls.Add(this.groupPanel3);
			this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelEx1.Location = new System.Drawing.Point(286, 1);
			this.panelEx1.Name = "panelEx1";
			this.panelEx1.Size = new System.Drawing.Size(605, 534);
			this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.panelEx1.Style.GradientAngle = 90;
			this.panelEx1.TabIndex = 30;
			// 
			// pbLargeNoAccess
			// 
			this.pbLargeNoAccess.BackColor = System.Drawing.Color.Transparent;
			this.pbLargeNoAccess.Image = ((System.Drawing.Image)(resources.GetObject("pbLargeNoAccess.Image")));
			this.pbLargeNoAccess.Location = new System.Drawing.Point(148, 399);
			this.pbLargeNoAccess.Name = "pbLargeNoAccess";
			this.pbLargeNoAccess.Size = new System.Drawing.Size(32, 32);
			this.pbLargeNoAccess.TabIndex = 69;
			this.pbLargeNoAccess.TabStop = false;
			this.pbLargeNoAccess.Visible = false;
			// 
			// pbLargeReadOnlyAccess
			// 
			this.pbLargeReadOnlyAccess.BackColor = System.Drawing.Color.Transparent;
			this.pbLargeReadOnlyAccess.Image = ((System.Drawing.Image)(resources.GetObject("pbLargeReadOnlyAccess.Image")));
			this.pbLargeReadOnlyAccess.Location = new System.Drawing.Point(97, 399);
			this.pbLargeReadOnlyAccess.Name = "pbLargeReadOnlyAccess";
			this.pbLargeReadOnlyAccess.Size = new System.Drawing.Size(32, 32);
			this.pbLargeReadOnlyAccess.TabIndex = 68;
			this.pbLargeReadOnlyAccess.TabStop = false;
			this.pbLargeReadOnlyAccess.Visible = false;
			// 
			// pbLargeModifyAccess
			// 
			this.pbLargeModifyAccess.BackColor = System.Drawing.Color.Transparent;
			this.pbLargeModifyAccess.Image = ((System.Drawing.Image)(resources.GetObject("pbLargeModifyAccess.Image")));
			this.pbLargeModifyAccess.Location = new System.Drawing.Point(59, 399);
			this.pbLargeModifyAccess.Name = "pbLargeModifyAccess";
			this.pbLargeModifyAccess.Size = new System.Drawing.Size(32, 32);
			this.pbLargeModifyAccess.TabIndex = 67;
			this.pbLargeModifyAccess.TabStop = false;
			this.pbLargeModifyAccess.Visible = false;
			// 
			// pbLargeFullAccess
			// 
			this.pbLargeFullAccess.BackColor = System.Drawing.Color.Transparent;
			this.pbLargeFullAccess.Image = ((System.Drawing.Image)(resources.GetObject("pbLargeFullAccess.Image")));
			this.pbLargeFullAccess.Location = new System.Drawing.Point(6, 399);
			this.pbLargeFullAccess.Name = "pbLargeFullAccess";
			this.pbLargeFullAccess.Size = new System.Drawing.Size(32, 32);
			this.pbLargeFullAccess.TabIndex = 66;
			this.pbLargeFullAccess.TabStop = false;
			this.pbLargeFullAccess.Visible = false;
			// 
			// groupPanel2
			// 
			this.groupPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.groupPanel2.BackColor = System.Drawing.Color.Transparent;
			this.groupPanel2.CanvasColor = System.Drawing.SystemColors.Control;
			this.groupPanel2.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			// 
			// 
			// 
			this.groupPanel2.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.groupPanel2.Style.BackColorGradientAngle = 90;
			this.groupPanel2.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.groupPanel2.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel2.Style.BorderBottomWidth = 1;
			this.groupPanel2.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.groupPanel2.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel2.Style.BorderLeftWidth = 1;
			this.groupPanel2.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel2.Style.BorderRightWidth = 1;
			this.groupPanel2.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel2.Style.BorderTopWidth = 1;
			this.groupPanel2.Style.CornerDiameter = 4;
			this.groupPanel2.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			this.groupPanel2.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.groupPanel2.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
			this.groupPanel2.Controls.Add(this.lblNotOwner);
			this.groupPanel2.Controls.Add(this.pbNotOwner);
			this.groupPanel2.Controls.Add(this.lblInheritLabel);
			this.groupPanel2.Controls.Add(this.pbInherit);
			this.groupPanel2.Controls.Add(this.pbAccess);
			this.groupPanel2.Controls.Add(this.lblAccess);
			this.groupPanel2.Controls.Add(this.pictureBox6);
			this.groupPanel2.Controls.Add(this.txtResultsUser);
			this.groupPanel2.IsShadowEnabled = true;
			this.groupPanel2.Location = new System.Drawing.Point(6, 22);
			this.groupPanel2.Name = "groupPanel2";
			this.groupPanel2.Size = new System.Drawing.Size(588, 193);
			this.groupPanel2.TabIndex = 31;
			this.groupPanel2.Text = "Permissions";
			// 
			// lblNotOwner
			// 
			this.lblNotOwner.AutoSize = true;
			this.lblNotOwner.BackColor = System.Drawing.Color.Transparent;
			this.lblNotOwner.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
			this.lblNotOwner.Location = new System.Drawing.Point(50, 138);
			this.lblNotOwner.Name = "lblNotOwner";
			this.lblNotOwner.Size = new System.Drawing.Size(509, 18);
			this.lblNotOwner.TabIndex = 69;
			this.lblNotOwner.Text = "This user has limited access to this item because the user is not the owner of the" +
    " item.";
			this.lblNotOwner.Visible = false;
			// 
			// pbNotOwner
			// 
			this.pbNotOwner.BackColor = System.Drawing.Color.Transparent;
			this.pbNotOwner.Image = ((System.Drawing.Image)(resources.GetObject("pbNotOwner.Image")));
			this.pbNotOwner.Location = new System.Drawing.Point(7, 131);
			this.pbNotOwner.Name = "pbNotOwner";
			this.pbNotOwner.Size = new System.Drawing.Size(32, 32);
			this.pbNotOwner.TabIndex = 68;
			this.pbNotOwner.TabStop = false;
			this.pbNotOwner.Visible = false;
			// 
			// lblInheritLabel
			// 
			this.lblInheritLabel.AutoSize = true;
			this.lblInheritLabel.BackColor = System.Drawing.Color.Transparent;
			this.lblInheritLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
			this.lblInheritLabel.Location = new System.Drawing.Point(50, 99);
			this.lblInheritLabel.Name = "lblInheritLabel";
			this.lblInheritLabel.Size = new System.Drawing.Size(338, 18);
			this.lblInheritLabel.TabIndex = 67;
			this.lblInheritLabel.Text = "This object is inheriting permissions from a parent object.";
			this.lblInheritLabel.Visible = false;
			// 
			// pbInherit
			// 
			this.pbInherit.BackColor = System.Drawing.Color.Transparent;
			this.pbInherit.Image = ((System.Drawing.Image)(resources.GetObject("pbInherit.Image")));
			this.pbInherit.Location = new System.Drawing.Point(7, 92);
			this.pbInherit.Name = "pbInherit";
			this.pbInherit.Size = new System.Drawing.Size(32, 32);
			this.pbInherit.TabIndex = 66;
			this.pbInherit.TabStop = false;
			this.pbInherit.Visible = false;
			// 
			// pbAccess
			// 
			this.pbAccess.BackColor = System.Drawing.Color.Transparent;
			this.pbAccess.Image = ((System.Drawing.Image)(resources.GetObject("pbAccess.Image")));
			this.pbAccess.Location = new System.Drawing.Point(7, 53);
			this.pbAccess.Name = "pbAccess";
			this.pbAccess.Size = new System.Drawing.Size(32, 32);
			this.pbAccess.TabIndex = 65;
			this.pbAccess.TabStop = false;
			this.pbAccess.Visible = false;
			// 
			// lblAccess
			// 
			this.lblAccess.AutoSize = true;
			this.lblAccess.BackColor = System.Drawing.Color.Transparent;
			this.lblAccess.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblAccess.Location = new System.Drawing.Point(50, 60);
			this.lblAccess.Name = "lblAccess";
			this.lblAccess.Size = new System.Drawing.Size(366, 18);
			this.lblAccess.TabIndex = 64;
			this.lblAccess.Text = "This user has Full Control permissions on the selected object.";
			this.lblAccess.Visible = false;
			// 
			// pictureBox6
			// 
			this.pictureBox6.BackColor = System.Drawing.Color.Transparent;
			this.pictureBox6.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox6.Image")));
			this.pictureBox6.Location = new System.Drawing.Point(7, 8);
			this.pictureBox6.Name = "pictureBox6";
			this.pictureBox6.Size = new System.Drawing.Size(32, 32);
			this.pictureBox6.TabIndex = 24;
			this.pictureBox6.TabStop = false;
			// 
			// txtResultsUser
			// 
			// 
			// 
			// 
			this.txtResultsUser.Border.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.txtResultsUser.Border.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.txtResultsUser.Border.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.txtResultsUser.Border.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.txtResultsUser.Border.Class = "TextBoxBorder";
			this.txtResultsUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.txtResultsUser.Location = new System.Drawing.Point(50, 13);
			this.txtResultsUser.Name = "txtResultsUser";
			this.txtResultsUser.ReadOnly = true;
			this.txtResultsUser.Size = new System.Drawing.Size(309, 20);
			this.txtResultsUser.TabIndex = 21;
			this.txtResultsUser.Tag = "NOPERSIST";
			this.txtResultsUser.TextChanged += new System.EventHandler(this.txtResultsUser_TextChanged);
			// 
			// groupPanel3
			// 
			this.groupPanel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.groupPanel3.BackColor = System.Drawing.Color.Transparent;
			this.groupPanel3.CanvasColor = System.Drawing.SystemColors.Control;
			this.groupPanel3.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			// 
			// 
			// 
			this.groupPanel3.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.groupPanel3.Style.BackColorGradientAngle = 90;
			this.groupPanel3.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.groupPanel3.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel3.Style.BorderBottomWidth = 1;
			this.groupPanel3.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.groupPanel3.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel3.Style.BorderLeftWidth = 1;
			this.groupPanel3.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel3.Style.BorderRightWidth = 1;
			this.groupPanel3.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel3.Style.BorderTopWidth = 1;
			this.groupPanel3.Style.CornerDiameter = 4;
			this.groupPanel3.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			this.groupPanel3.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.groupPanel3.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
			this.groupPanel3.Controls.Add(this.labelX3);
			this.groupPanel3.Controls.Add(this.labelX2);
			this.groupPanel3.Controls.Add(this.btnDetails);
			this.groupPanel3.Controls.Add(this.btnEditSecurity);
			this.groupPanel3.IsShadowEnabled = true;
			this.groupPanel3.Location = new System.Drawing.Point(6, 232);
			this.groupPanel3.Name = "groupPanel3";
			this.groupPanel3.Size = new System.Drawing.Size(588, 149);
			this.groupPanel3.TabIndex = 30;
			this.groupPanel3.Text = "Actions";
			// 
			// labelX3
			// 
			this.labelX3.AutoSize = true;
			this.labelX3.BackColor = System.Drawing.Color.Transparent;
			this.labelX3.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
			this.labelX3.Location = new System.Drawing.Point(169, 26);
			this.labelX3.Name = "labelX3";
			this.labelX3.Size = new System.Drawing.Size(417, 18);
			this.labelX3.TabIndex = 27;
			this.labelX3.Text = "View detailed permissions information for the selected site, list or item.";
			// 
			// labelX2
			// 
			this.labelX2.AutoSize = true;
			this.labelX2.BackColor = System.Drawing.Color.Transparent;
			this.labelX2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
			this.labelX2.Location = new System.Drawing.Point(169, 83);
			this.labelX2.Name = "labelX2";
			this.labelX2.Size = new System.Drawing.Size(376, 18);
			this.labelX2.TabIndex = 26;
			this.labelX2.Text = "Open the SharePoint permissions editor for the selected object.";
			// 
			// btnDetails
			// 
			this.btnDetails.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.btnDetails.BackColor = System.Drawing.Color.White;
			this.btnDetails.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.btnDetails.Enabled = false;
			this.btnDetails.Image = ((System.Drawing.Image)(resources.GetObject("btnDetails.Image")));
			this.btnDetails.Location = new System.Drawing.Point(7, 14);
			this.btnDetails.Name = "btnDetails";
			this.btnDetails.Size = new System.Drawing.Size(146, 39);
			this.btnDetails.TabIndex = 25;
			this.btnDetails.Text = "&View Details";
			this.btnDetails.Click += new System.EventHandler(this.btnDetails_Click);
			// 
			// btnEditSecurity
			// 
			this.btnEditSecurity.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.btnEditSecurity.BackColor = System.Drawing.Color.White;
			this.btnEditSecurity.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.btnEditSecurity.Enabled = false;
			this.btnEditSecurity.Image = ((System.Drawing.Image)(resources.GetObject("btnEditSecurity.Image")));
			this.btnEditSecurity.Location = new System.Drawing.Point(7, 72);
			this.btnEditSecurity.Name = "btnEditSecurity";
			this.btnEditSecurity.Size = new System.Drawing.Size(146, 39);
			this.btnEditSecurity.TabIndex = 24;
			this.btnEditSecurity.Text = "&Edit Permissions";
			this.btnEditSecurity.Click += new System.EventHandler(this.btnEditSecurity_Click);
			// 
			// expandableSplitterResults
			// 
			this.expandableSplitterResults.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(45)))), ((int)(((byte)(150)))));
			this.expandableSplitterResults.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.expandableSplitterResults.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.expandableSplitterResults.ExpandableControl = this.panelScopeResults;
			this.expandableSplitterResults.ExpandFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(45)))), ((int)(((byte)(150)))));
			this.expandableSplitterResults.ExpandFillColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.expandableSplitterResults.ExpandLineColor = System.Drawing.SystemColors.ControlText;
			this.expandableSplitterResults.ExpandLineColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
			this.expandableSplitterResults.GripDarkColor = System.Drawing.SystemColors.ControlText;
			this.expandableSplitterResults.GripDarkColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
			this.expandableSplitterResults.GripLightColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(236)))), ((int)(((byte)(248)))));
			this.expandableSplitterResults.GripLightColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.expandableSplitterResults.HotBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(140)))), ((int)(((byte)(72)))));
			this.expandableSplitterResults.HotBackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(204)))), ((int)(((byte)(136)))));
			this.expandableSplitterResults.HotBackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBackground2;
			this.expandableSplitterResults.HotBackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBackground;
			this.expandableSplitterResults.HotExpandFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(45)))), ((int)(((byte)(150)))));
			this.expandableSplitterResults.HotExpandFillColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.expandableSplitterResults.HotExpandLineColor = System.Drawing.SystemColors.ControlText;
			this.expandableSplitterResults.HotExpandLineColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
			this.expandableSplitterResults.HotGripDarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(45)))), ((int)(((byte)(150)))));
			this.expandableSplitterResults.HotGripDarkColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.expandableSplitterResults.HotGripLightColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(236)))), ((int)(((byte)(248)))));
			this.expandableSplitterResults.HotGripLightColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.expandableSplitterResults.Location = new System.Drawing.Point(281, 1);
			this.expandableSplitterResults.Name = "expandableSplitterResults";
			this.expandableSplitterResults.Size = new System.Drawing.Size(5, 534);
			this.expandableSplitterResults.TabIndex = 21;
			this.expandableSplitterResults.TabStop = false;
			// 
			// panelScopeResults
			// 
			this.panelScopeResults.Controls.Add(this.tvwObjects);
			this.panelScopeResults.Controls.Add(this.grpLegend);
			this.panelScopeResults.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelScopeResults.Location = new System.Drawing.Point(1, 1);
			this.panelScopeResults.Name = "panelScopeResults";
			this.panelScopeResults.Size = new System.Drawing.Size(280, 534);
			this.panelScopeResults.TabIndex = 20;
			// 
			// tvwObjects
			// 
			this.tvwObjects.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tvwObjects.HideSelection = false;
			this.tvwObjects.ImageIndex = 0;
			this.tvwObjects.ImageList = this.imgList;
			this.tvwObjects.ItemHeight = 19;
			this.tvwObjects.Location = new System.Drawing.Point(0, 0);
			this.tvwObjects.Name = "tvwObjects";
			treeNode5.Name = "Node1";
			treeNode5.Text = "WCAW_Spec.doc";
			treeNode6.Name = "Node2";
			treeNode6.Text = "ToolHelp.html";
			treeNode7.ImageKey = "doclib";
			treeNode7.Name = "Node7";
			treeNode7.SelectedImageKey = "doclib";
			treeNode7.Text = "Shared Documents";
			treeNode8.ImageKey = "customlist";
			treeNode8.Name = "Node0";
			treeNode8.SelectedImageKey = "customlist";
			treeNode8.Text = "New Site is Available";
			treeNode9.ImageKey = "customlist";
			treeNode9.Name = "Node9";
			treeNode9.Text = "Announcements";
			treeNode10.ImageKey = "site";
			treeNode10.Name = "Node6";
			treeNode10.SelectedImageKey = "site";
			treeNode10.Text = "Subsite SS2";
			treeNode11.ImageKey = "sitecoll";
			treeNode11.Name = "Node2";
			treeNode11.SelectedImageKey = "sitecoll";
			treeNode11.Text = "Site Collection SC1";
			treeNode12.ImageKey = "sitecoll";
			treeNode12.Name = "Node3";
			treeNode12.SelectedImageKey = "sitecoll";
			treeNode12.Text = "Site Collection SC2";
			treeNode13.ImageKey = "farm";
			treeNode13.Name = "Node4";
			treeNode13.SelectedImageKey = "farm";
			treeNode13.Text = "SPWEB farm";
			treeNode14.ImageKey = "farm";
			treeNode14.Name = "Node5";
			treeNode14.SelectedImageKey = "farm";
			treeNode14.Text = "QAFARM farm";
			this.tvwObjects.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode13,
            treeNode14});
			this.tvwObjects.SelectedImageIndex = 0;
			this.tvwObjects.ShowNodeToolTips = true;
			this.tvwObjects.Size = new System.Drawing.Size(280, 414);
			this.tvwObjects.TabIndex = 17;
			this.tvwObjects.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvwObjects_AfterSelect);
			// 
			// imgList
			// 
			this.imgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgList.ImageStream")));
			this.imgList.TransparentColor = System.Drawing.Color.Transparent;
			this.imgList.Images.SetKeyName(0, "farm");
			this.imgList.Images.SetKeyName(1, "doclib");
			this.imgList.Images.SetKeyName(2, "sitecoll");
			this.imgList.Images.SetKeyName(3, "site");
			this.imgList.Images.SetKeyName(4, "customlist");
			this.imgList.Images.SetKeyName(5, "listitem");
			this.imgList.Images.SetKeyName(6, "noaccess");
			this.imgList.Images.SetKeyName(7, "fullaccess");
			this.imgList.Images.SetKeyName(8, "modifyaccess");
			this.imgList.Images.SetKeyName(9, "readonlyaccess");
			// 
			// grpLegend
			// 
			this.grpLegend.BackColor = System.Drawing.Color.Transparent;
			this.grpLegend.CanvasColor = System.Drawing.SystemColors.Control;
			this.grpLegend.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			// 
			// 
			// 
			this.grpLegend.Style.BackColor = System.Drawing.Color.White;
			this.grpLegend.Style.BackColor2 = System.Drawing.Color.White;
			this.grpLegend.Style.BackColorGradientAngle = 90;
			this.grpLegend.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.grpLegend.Style.BorderBottomWidth = 1;
			this.grpLegend.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.grpLegend.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.grpLegend.Style.BorderLeftWidth = 1;
			this.grpLegend.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.grpLegend.Style.BorderRightWidth = 1;
			this.grpLegend.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.grpLegend.Style.BorderTopWidth = 1;
			this.grpLegend.Style.CornerDiameter = 4;
			this.grpLegend.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			this.grpLegend.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.grpLegend.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
			this.grpLegend.Controls.Add(this.pictureBox4);
			this.grpLegend.Controls.Add(this.labelX1);
			this.grpLegend.Controls.Add(this.pictureBox1);
			this.grpLegend.Controls.Add(this.labelReadOnly);
			this.grpLegend.Controls.Add(this.pictureBox2);
			this.grpLegend.Controls.Add(this.labelModify);
			this.grpLegend.Controls.Add(this.pictureBoxFullControl);
			this.grpLegend.Controls.Add(this.labelFullControl);
			this.grpLegend.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.grpLegend.IsShadowEnabled = true;
			this.grpLegend.Location = new System.Drawing.Point(0, 414);
			this.grpLegend.Name = "grpLegend";
			this.grpLegend.Size = new System.Drawing.Size(280, 120);
			this.grpLegend.TabIndex = 23;
			this.grpLegend.Text = "Permissions Legend";
			// 
			// pictureBox4
			// 
			this.pictureBox4.BackColor = System.Drawing.Color.Transparent;
			this.pictureBox4.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox4.Image")));
			this.pictureBox4.Location = new System.Drawing.Point(17, 71);
			this.pictureBox4.Name = "pictureBox4";
			this.pictureBox4.Size = new System.Drawing.Size(16, 16);
			this.pictureBox4.TabIndex = 73;
			this.pictureBox4.TabStop = false;
			// 
			// labelX1
			// 
			this.labelX1.AutoSize = true;
			this.labelX1.BackColor = System.Drawing.Color.Transparent;
			this.labelX1.Location = new System.Drawing.Point(38, 71);
			this.labelX1.Name = "labelX1";
			this.labelX1.Size = new System.Drawing.Size(55, 15);
			this.labelX1.TabIndex = 72;
			this.labelX1.Text = "No Access";
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(16, 50);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(16, 16);
			this.pictureBox1.TabIndex = 71;
			this.pictureBox1.TabStop = false;
			// 
			// labelReadOnly
			// 
			this.labelReadOnly.AutoSize = true;
			this.labelReadOnly.BackColor = System.Drawing.Color.Transparent;
			this.labelReadOnly.Location = new System.Drawing.Point(37, 50);
			this.labelReadOnly.Name = "labelReadOnly";
			this.labelReadOnly.Size = new System.Drawing.Size(54, 15);
			this.labelReadOnly.TabIndex = 69;
			this.labelReadOnly.Text = "Read Only";
			// 
			// pictureBox2
			// 
			this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
			this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
			this.pictureBox2.Location = new System.Drawing.Point(16, 28);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(16, 16);
			this.pictureBox2.TabIndex = 67;
			this.pictureBox2.TabStop = false;
			// 
			// labelModify
			// 
			this.labelModify.AutoSize = true;
			this.labelModify.BackColor = System.Drawing.Color.Transparent;
			this.labelModify.Location = new System.Drawing.Point(37, 28);
			this.labelModify.Name = "labelModify";
			this.labelModify.Size = new System.Drawing.Size(35, 15);
			this.labelModify.TabIndex = 65;
			this.labelModify.Text = "Modify";
			// 
			// pictureBoxFullControl
			// 
			this.pictureBoxFullControl.BackColor = System.Drawing.Color.Transparent;
			this.pictureBoxFullControl.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxFullControl.Image")));
			this.pictureBoxFullControl.Location = new System.Drawing.Point(16, 6);
			this.pictureBoxFullControl.Name = "pictureBoxFullControl";
			this.pictureBoxFullControl.Size = new System.Drawing.Size(16, 16);
			this.pictureBoxFullControl.TabIndex = 63;
			this.pictureBoxFullControl.TabStop = false;
			// 
			// labelFullControl
			// 
			this.labelFullControl.AutoSize = true;
			this.labelFullControl.BackColor = System.Drawing.Color.Transparent;
			this.labelFullControl.Location = new System.Drawing.Point(37, 6);
			this.labelFullControl.Name = "labelFullControl";
			this.labelFullControl.Size = new System.Drawing.Size(62, 15);
			this.labelFullControl.TabIndex = 61;
			this.labelFullControl.Text = "Full  Control";
			// 
			// tabAnalysisResults
			// 
			this.tabAnalysisResults.AttachedControl = this.tabControlPanel5;
			this.tabAnalysisResults.Image = ((System.Drawing.Image)(resources.GetObject("tabAnalysisResults.Image")));
			this.tabAnalysisResults.Name = "tabAnalysisResults";
			this.tabAnalysisResults.Text = "Analysis Results";
			// 
			// toolTip
			// 
			this.toolTip.IsBalloon = true;
			// 
			// expandPanelStatus
			// 
			this.expandPanelStatus.CanvasColor = System.Drawing.SystemColors.Control;
			this.expandPanelStatus.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.expandPanelStatus.Controls.Add(this.btnCancel);
			this.expandPanelStatus.Controls.Add(this.lblProgBar);
			this.expandPanelStatus.Controls.Add(this.progBar);
			this.expandPanelStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.expandPanelStatus.Location = new System.Drawing.Point(0, 654);
			this.expandPanelStatus.Name = "expandPanelStatus";
			this.expandPanelStatus.Size = new System.Drawing.Size(892, 56);
			this.expandPanelStatus.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.expandPanelStatus.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.expandPanelStatus.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.expandPanelStatus.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.expandPanelStatus.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
			this.expandPanelStatus.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
			this.expandPanelStatus.Style.GradientAngle = 90;
			this.expandPanelStatus.TabIndex = 24;
			this.expandPanelStatus.TitleStyle.Alignment = System.Drawing.StringAlignment.Center;
			this.expandPanelStatus.TitleStyle.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.expandPanelStatus.TitleStyle.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.expandPanelStatus.TitleStyle.Border = DevComponents.DotNetBar.eBorderType.RaisedInner;
			this.expandPanelStatus.TitleStyle.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.expandPanelStatus.TitleStyle.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.expandPanelStatus.TitleStyle.GradientAngle = 90;
			this.expandPanelStatus.TitleText = "Analysis Gathering Progress";
			// 
			// btnCancel
			// 
			this.btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.btnCancel.BackColor = System.Drawing.Color.White;
			this.btnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
			this.btnCancel.Location = new System.Drawing.Point(786, 32);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(94, 21);
			this.btnCancel.TabIndex = 23;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// lblProgBar
			// 
			this.lblProgBar.AutoSize = true;
			this.lblProgBar.BackColor = System.Drawing.Color.Transparent;
			this.lblProgBar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.lblProgBar.Location = new System.Drawing.Point(215, 32);
			this.lblProgBar.Name = "lblProgBar";
			this.lblProgBar.Size = new System.Drawing.Size(221, 15);
			this.lblProgBar.TabIndex = 21;
			this.lblProgBar.Text = "Gathering information for Shared Documents";
			// 
			// progBar
			// 
			this.progBar.Location = new System.Drawing.Point(12, 32);
			this.progBar.Name = "progBar";
			this.progBar.Size = new System.Drawing.Size(186, 21);
			this.progBar.TabIndex = 1;
			this.progBar.Text = "100%";
			this.progBar.TextVisible = true;
			// 
			// ctxMenuSiteBrowserTree
			// 
			this.ctxMenuSiteBrowserTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctxMenuSelectAllChildren,
            this.ctxMenuDeselectAllChildren});
			this.ctxMenuSiteBrowserTree.Name = "ctxMenuSiteBrowserTree";
			this.ctxMenuSiteBrowserTree.Size = new System.Drawing.Size(141, 48);
			this.ctxMenuSiteBrowserTree.Opening += new System.ComponentModel.CancelEventHandler(this.ctxMenuSiteBrowserTree_Opening);
			// 
			// ctxMenuSelectAllChildren
			// 
			this.ctxMenuSelectAllChildren.Name = "ctxMenuSelectAllChildren";
			this.ctxMenuSelectAllChildren.Size = new System.Drawing.Size(140, 22);
			this.ctxMenuSelectAllChildren.Text = "&Select All";
			this.ctxMenuSelectAllChildren.Click += new System.EventHandler(this.ctxMenuSelectAllChildren_Click);
			// 
			// ctxMenuDeselectAllChildren
			// 
			this.ctxMenuDeselectAllChildren.Name = "ctxMenuDeselectAllChildren";
			this.ctxMenuDeselectAllChildren.Size = new System.Drawing.Size(140, 22);
			this.ctxMenuDeselectAllChildren.Text = "&Deselect All";
			this.ctxMenuDeselectAllChildren.Click += new System.EventHandler(this.ctxMenuDeselectAllChildren_Click);
			// 
			// MainWCAWForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(892, 710);
			this.Controls.Add(this.tabMainConfiguration);
			this.Controls.Add(this.expandPanelStatus);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(900, 600);
			this.Name = "MainWCAWForm";
			this.Tag = "NOPERSIST";
			this.Text = "Melretro SharePoint admin toolset (Community Technology Preview)";
			this.Controls.SetChildIndex(this.expandPanelStatus, 0);
			this.Controls.SetChildIndex(this.panelTop, 0);
			this.Controls.SetChildIndex(this.tabMainConfiguration, 0);
			this.panelTop.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxTitle)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tabMainConfiguration)).EndInit();
			this.tabMainConfiguration.ResumeLayout(false);
			this.tabControlPanel2.ResumeLayout(false);
			this.pnlCollect.ResumeLayout(false);
			this.groupPanel1.ResumeLayout(false);
			this.groupPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
			this.groupPanel4.ResumeLayout(false);
			this.groupPanel6.ResumeLayout(false);
			this.groupPanel5.ResumeLayout(false);
			this.panelScope.ResumeLayout(false);
			this.tabControlPanel5.ResumeLayout(false);
			this.panelEx1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pbLargeNoAccess)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbLargeReadOnlyAccess)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbLargeModifyAccess)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbLargeFullAccess)).EndInit();
			this.groupPanel2.ResumeLayout(false);
			this.groupPanel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbNotOwner)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbInherit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbAccess)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
			this.groupPanel3.ResumeLayout(false);
			this.groupPanel3.PerformLayout();
			this.panelScopeResults.ResumeLayout(false);
			this.grpLegend.ResumeLayout(false);
			this.grpLegend.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxFullControl)).EndInit();
			this.expandPanelStatus.ResumeLayout(false);
			this.expandPanelStatus.PerformLayout();
			this.ctxMenuSiteBrowserTree.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

        }
        #endregion
    }
}
