namespace Melretro.PointAdmin.Common.Controls
{
    partial class CompareControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton btnOpenSnapshot;
        private System.Windows.Forms.ToolStripButton btnAddToComparison;
        private System.Windows.Forms.ToolStripButton btnRefresh;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabSingle;
        private System.Windows.Forms.TabPage tabComparison;
        private System.Windows.Forms.Label lblSingle;
        private System.Windows.Forms.ListView lvwSingle;
        private System.Windows.Forms.ColumnHeader colSingleProperty;
        private System.Windows.Forms.ColumnHeader colSingleValue;
        private System.Windows.Forms.Label lblComparison;
        public System.Windows.Forms.ListView lvwComparison;
        private System.Windows.Forms.ContextMenuStrip ctxMenuHeader;
        private System.Windows.Forms.ToolStripMenuItem ctxMnuHeaderSaveSnapshot;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.btnOpenSnapshot = new System.Windows.Forms.ToolStripButton();
            this.btnAddToComparison = new System.Windows.Forms.ToolStripButton();
            this.btnRefresh = new System.Windows.Forms.ToolStripButton();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabSingle = new System.Windows.Forms.TabPage();
            this.tabComparison = new System.Windows.Forms.TabPage();
            this.lblSingle = new System.Windows.Forms.Label();
            this.lvwSingle = new System.Windows.Forms.ListView();
            this.colSingleProperty = new System.Windows.Forms.ColumnHeader();
            this.colSingleValue = new System.Windows.Forms.ColumnHeader();
            this.lblComparison = new System.Windows.Forms.Label();
            this.lvwComparison = new System.Windows.Forms.ListView();
            this.ctxMenuHeader = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ctxMnuHeaderSaveSnapshot = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabSingle.SuspendLayout();
            this.tabComparison.SuspendLayout();
            this.ctxMenuHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Panel2.Controls.Add(this.tabControl);
            this.splitContainer.Panel2.Controls.Add(this.toolStrip);
            this.splitContainer.Size = new System.Drawing.Size(800, 500);
            this.splitContainer.SplitterDistance = 250;
            this.splitContainer.TabIndex = 0;
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnOpenSnapshot,
            this.btnAddToComparison,
            this.btnRefresh});
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.TabIndex = 0;
            // 
            // btnOpenSnapshot
            // 
            this.btnOpenSnapshot.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnOpenSnapshot.Name = "btnOpenSnapshot";
            this.btnOpenSnapshot.Text = "Open Snapshot...";
            this.btnOpenSnapshot.Click += new System.EventHandler(this.btnOpenSnapshot_Click);
            // 
            // btnAddToComparison
            // 
            this.btnAddToComparison.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnAddToComparison.Name = "btnAddToComparison";
            this.btnAddToComparison.Text = "Add to Comparison...";
            this.btnAddToComparison.Click += new System.EventHandler(this.btnAddToComparison_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.ToolTipText = "Gathers the live configurations of the comparison again";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabSingle);
            this.tabControl.Controls.Add(this.tabComparison);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.TabIndex = 1;
            // 
            // tabSingle
            // 
            this.tabSingle.Controls.Add(this.lvwSingle);
            this.tabSingle.Controls.Add(this.lblSingle);
            this.tabSingle.Name = "tabSingle";
            this.tabSingle.Padding = new System.Windows.Forms.Padding(3);
            this.tabSingle.Text = "Configuration";
            this.tabSingle.UseVisualStyleBackColor = true;
            // 
            // lblSingle
            // 
            this.lblSingle.AutoEllipsis = true;
            this.lblSingle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblSingle.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont, System.Drawing.FontStyle.Bold);
            this.lblSingle.Name = "lblSingle";
            this.lblSingle.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.lblSingle.Size = new System.Drawing.Size(500, 24);
            this.lblSingle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lvwSingle
            // 
            this.lvwSingle.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colSingleProperty,
            this.colSingleValue});
            this.lvwSingle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvwSingle.FullRowSelect = true;
            this.lvwSingle.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvwSingle.HideSelection = false;
            this.lvwSingle.Name = "lvwSingle";
            this.lvwSingle.TabIndex = 0;
            this.lvwSingle.UseCompatibleStateImageBehavior = false;
            this.lvwSingle.View = System.Windows.Forms.View.Details;
            // 
            // colSingleProperty
            // 
            this.colSingleProperty.Text = "Property";
            this.colSingleProperty.Width = 260;
            // 
            // colSingleValue
            // 
            this.colSingleValue.Text = "Value";
            this.colSingleValue.Width = 280;
            // 
            // tabComparison
            // 
            this.tabComparison.Controls.Add(this.lvwComparison);
            this.tabComparison.Controls.Add(this.lblComparison);
            this.tabComparison.Name = "tabComparison";
            this.tabComparison.Padding = new System.Windows.Forms.Padding(3);
            this.tabComparison.Text = "Comparison";
            this.tabComparison.UseVisualStyleBackColor = true;
            // 
            // lblComparison
            // 
            this.lblComparison.AutoEllipsis = true;
            this.lblComparison.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblComparison.Name = "lblComparison";
            this.lblComparison.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.lblComparison.Size = new System.Drawing.Size(500, 24);
            this.lblComparison.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lvwComparison
            // 
            this.lvwComparison.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvwComparison.FullRowSelect = true;
            this.lvwComparison.HideSelection = false;
            this.lvwComparison.Name = "lvwComparison";
            this.lvwComparison.TabIndex = 0;
            this.lvwComparison.UseCompatibleStateImageBehavior = false;
            this.lvwComparison.View = System.Windows.Forms.View.Details;
            this.lvwComparison.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvwComparison_ColumnClick);
            // 
            // ctxMenuHeader
            // 
            this.ctxMenuHeader.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctxMnuHeaderSaveSnapshot});
            this.ctxMenuHeader.Name = "ctxMenuHeader";
            // 
            // ctxMnuHeaderSaveSnapshot
            // 
            this.ctxMnuHeaderSaveSnapshot.Name = "ctxMnuHeaderSaveSnapshot";
            this.ctxMnuHeaderSaveSnapshot.Text = "Save Snapshot";
            this.ctxMnuHeaderSaveSnapshot.Click += new System.EventHandler(this.ctxMnuHeaderSaveSnapshot_Click);
            // 
            // CompareControl
            // 
            this.Controls.Add(this.splitContainer);
            this.Name = "CompareControl";
            this.Size = new System.Drawing.Size(800, 500);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            this.splitContainer.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.tabSingle.ResumeLayout(false);
            this.tabComparison.ResumeLayout(false);
            this.ctxMenuHeader.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
