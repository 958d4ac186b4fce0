using System;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Melretro.PointAdmin.Common.Controls;
namespace Melretro.PointAdmin.QuickLink
{
    partial class LoadUrls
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ctxMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.chkRequireSite = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.txtHTML = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.txtURLPage = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.txtType = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.btnFindLinks = new DevComponents.DotNetBar.ButtonX();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnMove = new DevComponents.DotNetBar.ButtonX();
            this.btnDelete = new DevComponents.DotNetBar.ButtonX();
            this.btnNewLink = new DevComponents.DotNetBar.ButtonX();
            this.btnCancel = new DevComponents.DotNetBar.ButtonX();
            this.btnOK = new DevComponents.DotNetBar.ButtonX();
            this.txtEdit = new System.Windows.Forms.TextBox();
            this.cboType = new System.Windows.Forms.ComboBox();
            this.lvw = new Melretro.PointAdmin.Common.Controls.ListViewEx();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.ctxMenu.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctxMenu
            // 
            this.ctxMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem});
            this.ctxMenu.Name = "ctxMenu";
            this.ctxMenu.Size = new System.Drawing.Size(106, 26);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(105, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.chkRequireSite);
            this.panel1.Controls.Add(this.txtHTML);
            this.panel1.Controls.Add(this.txtURLPage);
            this.panel1.Controls.Add(this.txtType);
            this.panel1.Controls.Add(this.labelX2);
            this.panel1.Controls.Add(this.btnFindLinks);
            this.panel1.Controls.Add(this.labelX1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(865, 109);
            this.panel1.TabIndex = 8;
            // 
            // chkRequireSite
            // 
            this.chkRequireSite.Checked = true;
            this.chkRequireSite.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkRequireSite.CheckValue = "Y";
            this.chkRequireSite.Location = new System.Drawing.Point(116, 70);
            this.chkRequireSite.Name = "chkRequireSite";
            this.chkRequireSite.Size = new System.Drawing.Size(263, 17);
            this.chkRequireSite.TabIndex = 14;
            this.chkRequireSite.Text = "Require site component as part of valid link";
            // 
            // txtHTML
            // 
            // 
            // 
            // 
            this.txtHTML.Border.Class = "TextBoxBorder";
            this.txtHTML.Location = new System.Drawing.Point(382, 11);
            this.txtHTML.Multiline = true;
            this.txtHTML.Name = "txtHTML";
            this.txtHTML.Size = new System.Drawing.Size(241, 53);
            this.txtHTML.TabIndex = 13;
            this.txtHTML.Visible = false;
            // 
            // txtURLPage
            // 
            // 
            // 
            // 
            this.txtURLPage.Border.Class = "TextBoxBorder";
            this.txtURLPage.Location = new System.Drawing.Point(100, 32);
            this.txtURLPage.Name = "txtURLPage";
            this.txtURLPage.Size = new System.Drawing.Size(258, 20);
            this.txtURLPage.TabIndex = 12;
            this.txtURLPage.Text = "http://spweb/Docs/_layouts/settings.aspx";
            // 
            // txtType
            // 
            // 
            // 
            // 
            this.txtType.Border.Class = "TextBoxBorder";
            this.txtType.Location = new System.Drawing.Point(100, 6);
            this.txtType.Name = "txtType";
            this.txtType.Size = new System.Drawing.Size(163, 20);
            this.txtType.TabIndex = 8;
            // 
            // labelX2
            // 
            this.labelX2.AutoSize = true;
            this.labelX2.Location = new System.Drawing.Point(3, 12);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(27, 15);
            this.labelX2.TabIndex = 11;
            this.labelX2.Text = "Type";
            // 
            // btnFindLinks
            // 
            this.btnFindLinks.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnFindLinks.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.btnFindLinks.Location = new System.Drawing.Point(3, 74);
            this.btnFindLinks.Name = "btnFindLinks";
            this.btnFindLinks.Size = new System.Drawing.Size(102, 29);
            this.btnFindLinks.TabIndex = 10;
            this.btnFindLinks.Text = "Add Links";
            this.btnFindLinks.Click += new System.EventHandler(this.btnFindLinks_Click);
            // 
            // labelX1
            // 
            this.labelX1.AutoSize = true;
            this.labelX1.Location = new System.Drawing.Point(3, 33);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(89, 15);
            this.labelX1.TabIndex = 9;
            this.labelX1.Text = "URL of links page";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnMove);
            this.panel2.Controls.Add(this.btnDelete);
            this.panel2.Controls.Add(this.btnNewLink);
            this.panel2.Controls.Add(this.btnCancel);
            this.panel2.Controls.Add(this.btnOK);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 399);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(865, 60);
            this.panel2.TabIndex = 9;
            // 
            // btnMove
            // 
            this.btnMove.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnMove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMove.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.btnMove.Location = new System.Drawing.Point(649, 16);
            this.btnMove.Name = "btnMove";
            this.btnMove.Size = new System.Drawing.Size(102, 29);
            this.btnMove.TabIndex = 11;
            this.btnMove.Text = "Move";
            this.btnMove.Click += new System.EventHandler(this.btnMove_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelete.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.btnDelete.Location = new System.Drawing.Point(541, 16);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(102, 29);
            this.btnDelete.TabIndex = 10;
            this.btnDelete.Text = "Delete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnNewLink
            // 
            this.btnNewLink.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnNewLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNewLink.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.btnNewLink.Location = new System.Drawing.Point(757, 16);
            this.btnNewLink.Name = "btnNewLink";
            this.btnNewLink.Size = new System.Drawing.Size(102, 29);
            this.btnNewLink.TabIndex = 9;
            this.btnNewLink.Text = "New URL";
            this.btnNewLink.Click += new System.EventHandler(this.btnNewLink_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.btnCancel.Location = new System.Drawing.Point(132, 16);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(102, 29);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click_1);
            // 
            // btnOK
            // 
            this.btnOK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnOK.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.btnOK.Location = new System.Drawing.Point(12, 16);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(102, 29);
            this.btnOK.TabIndex = 7;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // txtEdit
            // 
            this.txtEdit.Location = new System.Drawing.Point(327, 20);
            this.txtEdit.Name = "txtEdit";
            this.txtEdit.Size = new System.Drawing.Size(103, 20);
            this.txtEdit.TabIndex = 9;
            this.txtEdit.Visible = false;
            // 
            // cboType
            // 
            this.cboType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboType.IntegralHeight = false;
            this.cboType.ItemHeight = 13;
            this.cboType.Location = new System.Drawing.Point(327, 60);
            this.cboType.Name = "cboType";
            this.cboType.Size = new System.Drawing.Size(103, 21);
            this.cboType.TabIndex = 9;
            this.cboType.Visible = false;
            // 
            // lvw
            // 
            this.lvw.AllowColumnReorder = true;
            this.lvw.AllowDrop = true;
            this.lvw.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6});
            this.lvw.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvw.DoubleClickActivation = true;
            this.lvw.FullRowSelect = true;
            this.lvw.Location = new System.Drawing.Point(0, 109);
            this.lvw.Name = "lvw";
            this.lvw.Size = new System.Drawing.Size(865, 290);
            this.lvw.TabIndex = 10;
            this.lvw.UseCompatibleStateImageBehavior = false;
            this.lvw.View = System.Windows.Forms.View.Details;
            this.lvw.SubItemClicked += new Melretro.PointAdmin.Common.Controls.SubItemEventHandler(this.lvw_SubItemClicked);
            this.lvw.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvw_DragDrop);
            this.lvw.DragEnter += new System.Windows.Forms.DragEventHandler(this.lvw_DragEnter);
            this.lvw.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.lvw_ItemDrag);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Type";
            this.columnHeader1.Width = 91;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Caption";
            this.columnHeader2.Width = 182;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Keywords";
            this.columnHeader3.Width = 180;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "URL";
            this.columnHeader4.Width = 174;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Group";
            this.columnHeader5.Width = 106;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "SharePoint Version";
            this.columnHeader6.Width = 105;
            // 
            // LoadUrls
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(865, 459);
            this.Controls.Add(this.lvw);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.txtEdit);
            this.Controls.Add(this.cboType);
            this.Name = "LoadUrls";
            this.Text = "Manage URLs";
            this.Load += new System.EventHandler(this.LoadUrls_Load);
            this.ctxMenu.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip ctxMenu;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.Panel panel1;
        private CheckBoxX chkRequireSite;
        private TextBoxX txtHTML;
        private TextBoxX txtURLPage;
        private TextBoxX txtType;
        private LabelX labelX2;
        private ButtonX btnFindLinks;
        private LabelX labelX1;
        private System.Windows.Forms.Panel panel2;
        private ButtonX btnCancel;
        private ButtonX btnOK;
        private Common.Controls.ListViewEx lvw;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.TextBox txtEdit;
        private System.Windows.Forms.ComboBox cboType;
        private ButtonX btnNewLink;
        private ButtonX btnDelete;
        private ButtonX btnMove;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
    }
}
