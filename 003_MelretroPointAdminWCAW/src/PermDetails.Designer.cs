namespace Melretro.PointAdmin.WCAW
{
    partial class PermDetails
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevComponents.DotNetBar.LabelX lblObject;
        private System.Windows.Forms.ListView lvwRoleAssignments;
        private System.Windows.Forms.ColumnHeader colMember;
        private System.Windows.Forms.ColumnHeader colType;
        private System.Windows.Forms.ColumnHeader colPermissionLevels;
        private System.Windows.Forms.ColumnHeader colAppliesToUser;
        private DevComponents.DotNetBar.LabelX lblSecurityBits;
        private Melretro.PointAdmin.Common.Controls.SpBasePermissionsUserControl permissions;
        private DevComponents.DotNetBar.ButtonX btnEditSecurity;
        private DevComponents.DotNetBar.ButtonX btnClose;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblObject = new DevComponents.DotNetBar.LabelX();
            this.lvwRoleAssignments = new System.Windows.Forms.ListView();
            this.colMember = new System.Windows.Forms.ColumnHeader();
            this.colType = new System.Windows.Forms.ColumnHeader();
            this.colPermissionLevels = new System.Windows.Forms.ColumnHeader();
            this.colAppliesToUser = new System.Windows.Forms.ColumnHeader();
            this.lblSecurityBits = new DevComponents.DotNetBar.LabelX();
            this.permissions = new Melretro.PointAdmin.Common.Controls.SpBasePermissionsUserControl();
            this.btnEditSecurity = new DevComponents.DotNetBar.ButtonX();
            this.btnClose = new DevComponents.DotNetBar.ButtonX();
            this.SuspendLayout();
            // 
            // lblObject
            // 
            this.lblObject.BackColor = System.Drawing.Color.Transparent;
            this.lblObject.Location = new System.Drawing.Point(12, 9);
            this.lblObject.Name = "lblObject";
            this.lblObject.Size = new System.Drawing.Size(721, 18);
            this.lblObject.TabIndex = 0;
            // 
            // lvwRoleAssignments
            // 
            this.lvwRoleAssignments.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colMember,
            this.colType,
            this.colPermissionLevels,
            this.colAppliesToUser});
            this.lvwRoleAssignments.FullRowSelect = true;
            this.lvwRoleAssignments.Location = new System.Drawing.Point(12, 30);
            this.lvwRoleAssignments.Name = "lvwRoleAssignments";
            this.lvwRoleAssignments.Size = new System.Drawing.Size(721, 140);
            this.lvwRoleAssignments.TabIndex = 1;
            this.lvwRoleAssignments.View = System.Windows.Forms.View.Details;
            // 
            // colMember
            // 
            this.colMember.Text = "Member";
            this.colMember.Width = 220;
            // 
            // colType
            // 
            this.colType.Text = "Type";
            this.colType.Width = 130;
            // 
            // colPermissionLevels
            // 
            this.colPermissionLevels.Text = "Permission levels";
            this.colPermissionLevels.Width = 250;
            // 
            // colAppliesToUser
            // 
            this.colAppliesToUser.Text = "Applies to user";
            this.colAppliesToUser.Width = 100;
            // 
            // lblSecurityBits
            // 
            this.lblSecurityBits.BackColor = System.Drawing.Color.Transparent;
            this.lblSecurityBits.Location = new System.Drawing.Point(12, 176);
            this.lblSecurityBits.Name = "lblSecurityBits";
            this.lblSecurityBits.Size = new System.Drawing.Size(721, 18);
            this.lblSecurityBits.TabIndex = 2;
            this.lblSecurityBits.Visible = false;
            // 
            // permissions
            // 
            this.permissions.BackColor = System.Drawing.Color.Transparent;
            this.permissions.Location = new System.Drawing.Point(12, 197);
            this.permissions.Name = "permissions";
            this.permissions.Size = new System.Drawing.Size(721, 300);
            this.permissions.TabIndex = 3;
            // 
            // btnEditSecurity
            // 
            this.btnEditSecurity.Location = new System.Drawing.Point(497, 507);
            this.btnEditSecurity.Name = "btnEditSecurity";
            this.btnEditSecurity.Size = new System.Drawing.Size(130, 26);
            this.btnEditSecurity.TabIndex = 4;
            this.btnEditSecurity.Text = "&Edit Permissions";
            this.btnEditSecurity.Click += new System.EventHandler(this.btnEditSecurity_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(633, 507);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(100, 26);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = "&Close";
            // 
            // PermDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(745, 545);
            this.Controls.Add(this.lblObject);
            this.Controls.Add(this.lvwRoleAssignments);
            this.Controls.Add(this.lblSecurityBits);
            this.Controls.Add(this.permissions);
            this.Controls.Add(this.btnEditSecurity);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PermDetails";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Permission details";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
