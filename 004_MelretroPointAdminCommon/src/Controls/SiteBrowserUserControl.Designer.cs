namespace Melretro.PointAdmin.Common.Controls
{
    partial class SiteBrowserUserControl
    {
        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.TreeView tvwObjects;
        public System.Windows.Forms.ImageList imgList;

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
            this.tvwObjects = new System.Windows.Forms.TreeView();
            this.imgList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // tvwObjects
            // 
            this.tvwObjects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvwObjects.HideSelection = false;
            this.tvwObjects.ImageList = this.imgList;
            this.tvwObjects.Location = new System.Drawing.Point(0, 0);
            this.tvwObjects.Name = "tvwObjects";
            this.tvwObjects.ShowNodeToolTips = true;
            this.tvwObjects.Size = new System.Drawing.Size(250, 400);
            this.tvwObjects.TabIndex = 0;
            this.tvwObjects.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvwObjects_BeforeExpand);
            this.tvwObjects.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvwObjects_AfterSelect);
            this.tvwObjects.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvwObjects_AfterCheck);
            this.tvwObjects.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvwObjects_MouseDown);
            // 
            // imgList
            // 
            this.imgList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imgList.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // SiteBrowserUserControl
            // 
            this.Controls.Add(this.tvwObjects);
            this.Name = "SiteBrowserUserControl";
            this.Size = new System.Drawing.Size(250, 400);
            this.ResumeLayout(false);
        }
    }
}
