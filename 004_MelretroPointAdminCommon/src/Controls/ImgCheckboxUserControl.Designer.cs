namespace Melretro.PointAdmin.Common.Controls
{
    partial class ImgCheckboxUserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImgCheckboxUserControl));
            this.lblCaption = new DevComponents.DotNetBar.LabelX();
            this.pbChecked = new System.Windows.Forms.PictureBox();
            this.pbNotChecked = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbChecked)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbNotChecked)).BeginInit();
            this.SuspendLayout();
            // 
            // lblCaption
            // 
            this.lblCaption.AutoSize = true;
            this.lblCaption.BackColor = System.Drawing.Color.Transparent;
            this.lblCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblCaption.Location = new System.Drawing.Point(30, 2);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(197, 15);
            this.lblCaption.TabIndex = 21;
            this.lblCaption.Text = "very long permission name for example:";
            // 
            // pbChecked
            // 
            this.pbChecked.Image = ((System.Drawing.Image)(resources.GetObject("pbChecked.Image")));
            this.pbChecked.Location = new System.Drawing.Point(6, 3);
            this.pbChecked.Name = "pbChecked";
            this.pbChecked.Size = new System.Drawing.Size(16, 16);
            this.pbChecked.TabIndex = 0;
            this.pbChecked.TabStop = false;
            this.pbChecked.Visible = false;
            // 
            // pbNotChecked
            // 
            this.pbNotChecked.Image = ((System.Drawing.Image)(resources.GetObject("pbNotChecked.Image")));
            this.pbNotChecked.Location = new System.Drawing.Point(5, 3);
            this.pbNotChecked.Name = "pbNotChecked";
            this.pbNotChecked.Size = new System.Drawing.Size(16, 16);
            this.pbNotChecked.TabIndex = 22;
            this.pbNotChecked.TabStop = false;
            // 
            // ImgCheckboxUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.pbNotChecked);
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.pbChecked);
            this.Name = "ImgCheckboxUserControl";
            this.Size = new System.Drawing.Size(235, 22);
            ((System.ComponentModel.ISupportInitialize)(this.pbChecked)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbNotChecked)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pbChecked;
        private DevComponents.DotNetBar.LabelX lblCaption;
        private System.Windows.Forms.PictureBox pbNotChecked;
    }
}
