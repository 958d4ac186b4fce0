namespace Melretro.PointAdmin.Common.BaseForms
{
    partial class FarmsDialog
    {
        private System.Windows.Forms.Label labelFarms;
        private System.Windows.Forms.ListBox lstFarms;
        private System.Windows.Forms.Label labelIpsa;
        private System.Windows.Forms.TextBox txtIpsa;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        private void InitializeComponent()
        {
            this.labelFarms = new System.Windows.Forms.Label();
            this.lstFarms = new System.Windows.Forms.ListBox();
            this.labelIpsa = new System.Windows.Forms.Label();
            this.txtIpsa = new System.Windows.Forms.TextBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelFarms
            // 
            this.labelFarms.AutoSize = true;
            this.labelFarms.Location = new System.Drawing.Point(12, 9);
            this.labelFarms.Name = "labelFarms";
            this.labelFarms.Text = "Farms (the address of each farm's management web service):";
            // 
            // lstFarms
            // 
            this.lstFarms.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstFarms.IntegralHeight = false;
            this.lstFarms.Location = new System.Drawing.Point(12, 28);
            this.lstFarms.Name = "lstFarms";
            this.lstFarms.Size = new System.Drawing.Size(380, 120);
            this.lstFarms.TabIndex = 0;
            // 
            // btnRemove
            // 
            this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemove.Location = new System.Drawing.Point(400, 28);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(80, 25);
            this.btnRemove.TabIndex = 1;
            this.btnRemove.Text = "&Remove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // labelIpsa
            // 
            this.labelIpsa.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelIpsa.AutoSize = true;
            this.labelIpsa.Location = new System.Drawing.Point(12, 158);
            this.labelIpsa.Name = "labelIpsa";
            this.labelIpsa.Text = "New farm, e.g. http://server:8080/SharePointService.asmx:";
            // 
            // txtIpsa
            // 
            this.txtIpsa.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtIpsa.Location = new System.Drawing.Point(12, 177);
            this.txtIpsa.Name = "txtIpsa";
            this.txtIpsa.Size = new System.Drawing.Size(380, 20);
            this.txtIpsa.TabIndex = 2;
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAdd.Location = new System.Drawing.Point(400, 175);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(80, 25);
            this.btnAdd.TabIndex = 3;
            this.btnAdd.Text = "&Add";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(314, 215);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 25);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(400, 215);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 25);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            // 
            // FarmsDialog
            // 
            this.AcceptButton = this.btnAdd;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(492, 252);
            this.Controls.Add(this.labelFarms);
            this.Controls.Add(this.lstFarms);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.labelIpsa);
            this.Controls.Add(this.txtIpsa);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 250);
            this.Name = "FarmsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Farms";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
