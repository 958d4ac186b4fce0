/*
 * Shows SharePoint base permissions as a panel of image checkboxes, one per permission flag,
 * grouped under list, site and personal headings. Callers can tick the boxes from a raw 64-bit
 * mask with ShowChecksForSpBasePermission. They can instead call RenderPermissionInfo with a
 * per-permission dictionary, which ticks the boxes and also builds a tooltip naming what grants or
 * denies each permission. NoneSelectedToggle swaps the whole panel for a prompt label. All three
 * walk only the direct children of grpMain, so a checkbox placed anywhere else is never updated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BBS.TracerX;
using Melretro.SharePoint.WebService.Security;

namespace Melretro.PointAdmin.Common.Controls
{
    public partial class SpBasePermissionsUserControl : UserControl
    {
        public SpBasePermissionsUserControl()
        {
            InitializeComponent();
            new TransPanel();

        } // end constructor

        /// <summary>
        /// A box is checked when every bit of its own permission value is present in the mask. For
        /// example, with permBit 0x4 and mask 0x6, 0x4 &amp; 0x6 gives 0x4, so the box is checked;
        /// with mask 0x2 the result is 0, so it is unchecked. A permission whose value is zero
        /// would always come out checked.
        /// </summary>
        public void ShowChecksForSpBasePermission(UInt64 spBasePermission)
        {
            using (Log.InfoCall())
            {
                try
                {
                    Log.InfoFormat("Incoming baseperm is {0}", spBasePermission);
                    
                    foreach (var control in grpMain.Controls)
                    {
                        if (control is ImgCheckboxUserControl)
                        {
                            var chkBox = control as ImgCheckboxUserControl;

                            UInt64 permBit = (UInt64)(chkBox.BasePermission);

                            chkBox.Checked = ((permBit & spBasePermission) == permBit);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The exception is logged and swallowed, so boxes visited before the failure
                    // keep their new state and the rest keep their old one.
                    Log.ErrorFormat("Exception occurred: {0}", ex);
                }
            }
        }

        /// <summary>
        /// Passing true shows only lblPermsNoneSelected and hides every other child, including the
        /// section labels; passing false does the reverse.
        /// </summary>
        public void NoneSelectedToggle(bool bShowNoneSelected)
        {
            foreach (var cont in this.grpMain.Controls)
            {
                // The cast never yields null here because a Controls collection holds only Control
                // instances.
                var cntrl = cont as Control;
                if (cntrl.Name == "lblPermsNoneSelected")
                {
                    cntrl.Visible = bShowNoneSelected;
                }
                else
                {
                    cntrl.Visible = !bShowNoneSelected;
                }
            }
        }

        private void checkBoxX16_CheckedChangedEx(object sender, DevComponents.DotNetBar.Controls.CheckBoxXChangeEventArgs e)
        {

        }

        // now we want to render what the permission info for a given item is:
        public void RenderPermissionInfo(Dictionary<Melretro.SharePoint.WebService.Security.SpBasePermissionsCopied, PermAffectorsAndResultPermission> PermissionInfo)
        {
            // for each of our checkboxes, we want to look up the tool tip and render it..

            foreach (var control in grpMain.Controls)
            {
                if (control is ImgCheckboxUserControl)
                {
                    var tooltipText = string.Empty;

                    ImgCheckboxUserControl chkbox = (ImgCheckboxUserControl)control;
                    // Each box is cleared first, so a grant from an earlier call cannot stay
                    // ticked on a box that is missing from this dictionary.
                    chkbox.Checked = false;
                    bool isGranted = false;
                    bool isDenied = false;

                    if (PermissionInfo.ContainsKey(chkbox.BasePermission))
                    {
                        var permInfo = PermissionInfo[chkbox.BasePermission];
                        if (permInfo.Granted)
                            isGranted = true;
                        if (permInfo.Denied)
                            isDenied = true;

                        // Each affector becomes one line such as "Type Name grants", and lines are
                        // joined with CRLF.
                        foreach (var item in permInfo.PermAffectors)
                        {
                            if (tooltipText.Length > 0)
                                tooltipText += ("\r\n");

                            tooltipText += string.Format("{0} {1} {2}", item.Type, item.Name, (item.Grants ? "grants" : "denies"));
                        }

                        // An entry with no affectors still gets explanatory text, so its tooltip
                        // is not blank.
                        if (tooltipText.Length == 0)
                            tooltipText = "This permission is not granted by any role assignment.";

                    }
                    else
                    {
                        // With no entry the box stays unchecked and its tooltip body is the empty
                        // string.
                        Logging.AssertLog(Log, "unexpected condition occurred: no permission info for {0}", chkbox.BasePermission.ToString());
                    }

                    // This sets the tooltip on the checkbox's child controls and their
                    // descendants, not on the checkbox itself.
                    SetSuperToolTipRecursive(this.superTooltip, chkbox, tooltipText, chkbox.TextMelretro);
                    // Deny takes precedence: a permission that is both granted and denied is shown
                    // unchecked.
                    if (!isDenied)
                    {
                        if (isGranted == true)
                        {
                            Log.InfoFormat("Checking box for {0}", chkbox.Text);
                            chkbox.Checked = true;
                        }
                    }
                } // end control is imgcheckboxusercontrol
            }

        }


        // Applies the super tooltip to every child control, recursively.
        public static void SetSuperToolTipRecursive(DevComponents.DotNetBar.SuperTooltip toolTip, Control control, string text, string caption)
        {
            // The walk is depth-first over descendants, and the passed control itself gets no
            // tooltip. Each child gets its own SuperTooltipInfo, and the minimum size is
            // reassigned on every pass.
            foreach (Control childControl in control.Controls)
            {
                DevComponents.DotNetBar.SuperTooltipInfo info = new DevComponents.DotNetBar.SuperTooltipInfo();
                info.HeaderText = caption;
                info.BodyText = text;
                toolTip.MinimumTooltipSize = new Size(300, 50);
                toolTip.SetSuperTooltip(childControl, info);
                SetSuperToolTipRecursive(toolTip, childControl, text, caption);
            }

        }

        // Applies the tooltip to every child control, recursively.
        public static void SetToolTipRecursive(ToolTip toolTip, Control control, string caption)
        {
            // Like the super tooltip walk, this covers every descendant but not the passed control
            // itself.
            foreach (Control childControl in control.Controls)
            {
                toolTip.SetToolTip(childControl, caption);
                SetToolTipRecursive(toolTip, childControl, caption);
            }

        }

        // Applies the balloon tip to every child control, recursively.
        public static void SetBalloonTipRecursive(DevComponents.DotNetBar.BalloonTip toolTip, Control control, string text,string caption)
        {
            foreach (Control childControl in control.Controls)
            {
                // Text and caption are set per child, and the recursion then repeats both for that
                // child's own children.
                toolTip.SetBalloonText(childControl,text);
                toolTip.SetBalloonCaption(childControl,caption);
                SetBalloonTipRecursive(toolTip, childControl, text, caption);
            }

        }


        #region Component Designer generated code
        /// <summary>
        /// The static logger is shared by all instances; RenderPermissionInfo also passes it to the
        /// assertion helper.
        /// </summary>
        protected static readonly Logger Log = Logger.GetLogger("SpBasePermissionsUserControl");

        #region ui cleanup

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The components container disposes what was registered with it, such as toolTip,
            // which was constructed with this.components.
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #endregion

        /// <summary>
        /// Every permission checkbox is created with Checked set to true and a fixed
        /// BasePermission, so all boxes appear granted until one of the render methods runs. Layout
        /// is suspended while children are added and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.grpMain = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.lblPermsNoneSelected = new DevComponents.DotNetBar.LabelX();
            this.checkBoxX26 = new Melretro.PointAdmin.Common.Controls.ImgCheckboxUserControl();
            this.labelX6 = new DevComponents.DotNetBar.LabelX();
            this.checkBoxX33 = new Melretro.PointAdmin.Common.Controls.ImgCheckboxUserControl();
            this.labelX5 = new DevComponents.DotNetBar.LabelX();
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.checkBoxX25 = new Melretro.PointAdmin.Common.Controls.ImgCheckboxUserControl();
            this.checkBoxX27 = new Melretro.PointAdmin.Common.Controls.ImgCheckboxUserControl();
            this.checkBoxX28 = new Melretro.PointAdmin.Common.Controls.ImgCheckboxUserControl();
            this.checkBoxX29 = new Melretro.PointAdmin.Common.Controls.ImgCheckboxUserControl();
            this.checkBoxX30 = new Melretro.PointAdmin.Common.Controls.ImgCheckboxUserControl();
            this.checkBoxX31 = new Melretro.PointAdmin.Common.Controls.ImgCheckboxUserControl();
            this.checkBoxX32 = new Melretro.PointAdmin.Common.Controls.ImgCheckboxUserControl();
            this.checkBoxX17 = new Melretro.PointAdmin.Common.Controls.ImgCheckboxUserControl();
            this.checkBoxX18 = new Melretro.PointAdmin.Common.Controls.ImgCheckboxUserControl();
            this.checkBoxX19 = new Melretro.PointAdmin.Common.Controls.ImgCheckboxUserControl();
            this.checkBoxX20 = new Melretro.PointAdmin.Common.Controls.ImgCheckboxUserControl();
            this.checkBoxX21 = new Melretro.PointAdmin.Common.Controls.ImgCheckboxUserControl();
            this.checkBoxX22 = new Melretro.PointAdmin.Common.Controls.ImgCheckboxUserControl();
            this.checkBoxX23 = new Melretro.PointAdmin.Common.Controls.ImgCheckboxUserControl();
            this.checkBoxX24 = new Melretro.PointAdmin.Common.Controls.ImgCheckboxUserControl();
            this.checkBoxX9 = new Melretro.PointAdmin.Common.Controls.ImgCheckboxUserControl();
            this.checkBoxX10 = new Melretro.PointAdmin.Common.Controls.ImgCheckboxUserControl();
            this.checkBoxX11 = new Melretro.PointAdmin.Common.Controls.ImgCheckboxUserControl();
            this.checkBoxX12 = new Melretro.PointAdmin.Common.Controls.ImgCheckboxUserControl();
            this.checkBoxX13 = new Melretro.PointAdmin.Common.Controls.ImgCheckboxUserControl();
            this.checkBoxX14 = new Melretro.PointAdmin.Common.Controls.ImgCheckboxUserControl();
            this.checkBoxX15 = new Melretro.PointAdmin.Common.Controls.ImgCheckboxUserControl();
            this.checkBoxX16 = new Melretro.PointAdmin.Common.Controls.ImgCheckboxUserControl();
            this.checkBoxX7 = new Melretro.PointAdmin.Common.Controls.ImgCheckboxUserControl();
            this.checkBoxX8 = new Melretro.PointAdmin.Common.Controls.ImgCheckboxUserControl();
            this.checkBoxX4 = new Melretro.PointAdmin.Common.Controls.ImgCheckboxUserControl();
            this.checkBoxX5 = new Melretro.PointAdmin.Common.Controls.ImgCheckboxUserControl();
            this.checkBoxX6 = new Melretro.PointAdmin.Common.Controls.ImgCheckboxUserControl();
            this.checkBoxX3 = new Melretro.PointAdmin.Common.Controls.ImgCheckboxUserControl();
            this.chkManageLists = new Melretro.PointAdmin.Common.Controls.ImgCheckboxUserControl();
            this.checkBoxX1 = new Melretro.PointAdmin.Common.Controls.ImgCheckboxUserControl();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.balloonTip = new DevComponents.DotNetBar.BalloonTip();
            this.superTooltip = new DevComponents.DotNetBar.SuperTooltip();
            this.grpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpMain
            // 
            this.grpMain.BackColor = System.Drawing.SystemColors.Control;
            this.grpMain.CanvasColor = System.Drawing.SystemColors.Control;
            this.grpMain.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.grpMain.Controls.Add(this.lblPermsNoneSelected);
            this.grpMain.Controls.Add(this.checkBoxX26);
            this.grpMain.Controls.Add(this.labelX6);
            this.grpMain.Controls.Add(this.checkBoxX33);
            this.grpMain.Controls.Add(this.labelX5);
            this.grpMain.Controls.Add(this.labelX4);
            this.grpMain.Controls.Add(this.checkBoxX25);
            this.grpMain.Controls.Add(this.checkBoxX27);
            this.grpMain.Controls.Add(this.checkBoxX28);
            this.grpMain.Controls.Add(this.checkBoxX29);
            this.grpMain.Controls.Add(this.checkBoxX30);
            this.grpMain.Controls.Add(this.checkBoxX31);
            this.grpMain.Controls.Add(this.checkBoxX32);
            this.grpMain.Controls.Add(this.checkBoxX17);
            this.grpMain.Controls.Add(this.checkBoxX18);
            this.grpMain.Controls.Add(this.checkBoxX19);
            this.grpMain.Controls.Add(this.checkBoxX20);
            this.grpMain.Controls.Add(this.checkBoxX21);
            this.grpMain.Controls.Add(this.checkBoxX22);
            this.grpMain.Controls.Add(this.checkBoxX23);
            this.grpMain.Controls.Add(this.checkBoxX24);
            this.grpMain.Controls.Add(this.checkBoxX9);
            this.grpMain.Controls.Add(this.checkBoxX10);
            this.grpMain.Controls.Add(this.checkBoxX11);
            this.grpMain.Controls.Add(this.checkBoxX12);
            this.grpMain.Controls.Add(this.checkBoxX13);
            this.grpMain.Controls.Add(this.checkBoxX14);
            this.grpMain.Controls.Add(this.checkBoxX15);
            this.grpMain.Controls.Add(this.checkBoxX16);
            this.grpMain.Controls.Add(this.checkBoxX7);
            this.grpMain.Controls.Add(this.checkBoxX8);
            this.grpMain.Controls.Add(this.checkBoxX4);
            this.grpMain.Controls.Add(this.checkBoxX5);
            this.grpMain.Controls.Add(this.checkBoxX6);
            this.grpMain.Controls.Add(this.checkBoxX3);
            this.grpMain.Controls.Add(this.chkManageLists);
            this.grpMain.Controls.Add(this.checkBoxX1);
            this.grpMain.IsShadowEnabled = true;
            this.grpMain.Location = new System.Drawing.Point(0, 0);
            this.grpMain.Name = "grpMain";
            this.grpMain.Size = new System.Drawing.Size(709, 288);
            // 
            // 
            // 
            this.grpMain.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.grpMain.Style.BackColorGradientAngle = 90;
            this.grpMain.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.grpMain.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grpMain.Style.BorderBottomWidth = 1;
            this.grpMain.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.grpMain.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grpMain.Style.BorderLeftWidth = 1;
            this.grpMain.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grpMain.Style.BorderRightWidth = 1;
            this.grpMain.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grpMain.Style.BorderTopWidth = 1;
            this.grpMain.Style.CornerDiameter = 4;
            this.grpMain.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.grpMain.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.grpMain.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.grpMain.TabIndex = 22;
            // 
            // lblPermsNoneSelected
            // 
            this.lblPermsNoneSelected.AutoSize = true;
            this.lblPermsNoneSelected.BackColor = System.Drawing.Color.Transparent;
            this.lblPermsNoneSelected.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.lblPermsNoneSelected.Location = new System.Drawing.Point(4, 29);
            this.lblPermsNoneSelected.Name = "lblPermsNoneSelected";
            this.lblPermsNoneSelected.Size = new System.Drawing.Size(540, 18);
            this.lblPermsNoneSelected.TabIndex = 54;
            this.lblPermsNoneSelected.Text = "Select a SharePoint site, list or listitem to display the effective permissions f" +
                "or this user.";
            this.lblPermsNoneSelected.Visible = false;
            // 
            // checkBoxX26
            // 
            this.checkBoxX26.AutoSize = true;
            this.checkBoxX26.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxX26.BasePermission = Melretro.SharePoint.WebService.Security.SpBasePermissionsCopied.UpdatePersonalWebParts;
            this.checkBoxX26.Checked = true;
            this.checkBoxX26.Location = new System.Drawing.Point(511, 217);
            this.checkBoxX26.Name = "checkBoxX26";
            this.checkBoxX26.Size = new System.Drawing.Size(182, 22);
            this.checkBoxX26.TabIndex = 53;
            this.checkBoxX26.TextMelretro = "Update Personal Web Parts";
            // 
            // labelX6
            // 
            this.labelX6.AutoSize = true;
            this.labelX6.BackColor = System.Drawing.Color.Transparent;
            this.labelX6.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.labelX6.Location = new System.Drawing.Point(511, 167);
            this.labelX6.Name = "labelX6";
            this.labelX6.Size = new System.Drawing.Size(137, 18);
            this.labelX6.TabIndex = 52;
            this.labelX6.Text = "Personal Permissions";
            // 
            // checkBoxX33
            // 
            this.checkBoxX33.AutoSize = true;
            this.checkBoxX33.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxX33.BasePermission = Melretro.SharePoint.WebService.Security.SpBasePermissionsCopied.ManagePersonalViews;
            this.checkBoxX33.Checked = true;
            this.checkBoxX33.Location = new System.Drawing.Point(511, 189);
            this.checkBoxX33.Name = "checkBoxX33";
            this.checkBoxX33.Size = new System.Drawing.Size(194, 22);
            this.checkBoxX33.TabIndex = 51;
            this.checkBoxX33.TextMelretro = "Manage Personal Views";
            // 
            // labelX5
            // 
            this.labelX5.AutoSize = true;
            this.labelX5.BackColor = System.Drawing.Color.Transparent;
            this.labelX5.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.labelX5.Location = new System.Drawing.Point(161, 134);
            this.labelX5.Name = "labelX5";
            this.labelX5.Size = new System.Drawing.Size(106, 18);
            this.labelX5.TabIndex = 50;
            this.labelX5.Text = "Site Permissions";
            // 
            // labelX4
            // 
            this.labelX4.AutoSize = true;
            this.labelX4.BackColor = System.Drawing.Color.Transparent;
            this.labelX4.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.labelX4.Location = new System.Drawing.Point(3, 14);
            this.labelX4.Name = "labelX4";
            this.labelX4.Size = new System.Drawing.Size(104, 18);
            this.labelX4.TabIndex = 49;
            this.labelX4.Text = "List Permissions";
            // 
            // checkBoxX25
            // 
            this.checkBoxX25.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxX25.BasePermission = Melretro.SharePoint.WebService.Security.SpBasePermissionsCopied.ManageAlerts;
            this.checkBoxX25.Checked = true;
            this.checkBoxX25.Location = new System.Drawing.Point(511, 14);
            this.checkBoxX25.Name = "checkBoxX25";
            this.checkBoxX25.Size = new System.Drawing.Size(157, 23);
            this.checkBoxX25.TabIndex = 48;
            this.checkBoxX25.TextMelretro = "Manage Alerts";
            // 
            // checkBoxX27
            // 
            this.checkBoxX27.AutoSize = true;
            this.checkBoxX27.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxX27.BasePermission = Melretro.SharePoint.WebService.Security.SpBasePermissionsCopied.AddDelPrivateWebParts;
            this.checkBoxX27.Checked = true;
            this.checkBoxX27.Location = new System.Drawing.Point(511, 246);
            this.checkBoxX27.Name = "checkBoxX27";
            this.checkBoxX27.Size = new System.Drawing.Size(200, 22);
            this.checkBoxX27.TabIndex = 46;
            this.checkBoxX27.TextMelretro = "Add/Delete Personal Webparts";
            // 
            // checkBoxX28
            // 
            this.checkBoxX28.AutoSize = true;
            this.checkBoxX28.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxX28.BasePermission = Melretro.SharePoint.WebService.Security.SpBasePermissionsCopied.ManageSubwebs;
            this.checkBoxX28.Checked = true;
            this.checkBoxX28.Location = new System.Drawing.Point(161, 221);
            this.checkBoxX28.Name = "checkBoxX28";
            this.checkBoxX28.Size = new System.Drawing.Size(164, 22);
            this.checkBoxX28.TabIndex = 45;
            this.checkBoxX28.TextMelretro = "Create/Manage Subsite";
            // 
            // checkBoxX29
            // 
            this.checkBoxX29.AutoSize = true;
            this.checkBoxX29.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxX29.BasePermission = Melretro.SharePoint.WebService.Security.SpBasePermissionsCopied.EditMyUserInfo;
            this.checkBoxX29.Checked = true;
            this.checkBoxX29.Location = new System.Drawing.Point(511, 130);
            this.checkBoxX29.Name = "checkBoxX29";
            this.checkBoxX29.Size = new System.Drawing.Size(182, 22);
            this.checkBoxX29.TabIndex = 44;
            this.checkBoxX29.TextMelretro = "Edit Personal Information";
            // 
            // checkBoxX30
            // 
            this.checkBoxX30.AutoSize = true;
            this.checkBoxX30.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxX30.BasePermission = Melretro.SharePoint.WebService.Security.SpBasePermissionsCopied.Open;
            this.checkBoxX30.Checked = true;
            this.checkBoxX30.Location = new System.Drawing.Point(511, 101);
            this.checkBoxX30.Name = "checkBoxX30";
            this.checkBoxX30.Size = new System.Drawing.Size(176, 22);
            this.checkBoxX30.TabIndex = 43;
            this.checkBoxX30.TextMelretro = "Open";
            // 
            // checkBoxX31
            // 
            this.checkBoxX31.AutoSize = true;
            this.checkBoxX31.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxX31.BasePermission = Melretro.SharePoint.WebService.Security.SpBasePermissionsCopied.UseClientIntegration;
            this.checkBoxX31.Checked = true;
            this.checkBoxX31.Location = new System.Drawing.Point(511, 72);
            this.checkBoxX31.Name = "checkBoxX31";
            this.checkBoxX31.Size = new System.Drawing.Size(200, 22);
            this.checkBoxX31.TabIndex = 42;
            this.checkBoxX31.TextMelretro = "Use Client Integration";
            // 
            // checkBoxX32
            // 
            this.checkBoxX32.AutoSize = true;
            this.checkBoxX32.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxX32.BasePermission = Melretro.SharePoint.WebService.Security.SpBasePermissionsCopied.UseRemoteAPIs;
            this.checkBoxX32.Checked = true;
            this.checkBoxX32.Location = new System.Drawing.Point(511, 43);
            this.checkBoxX32.Name = "checkBoxX32";
            this.checkBoxX32.Size = new System.Drawing.Size(194, 22);
            this.checkBoxX32.TabIndex = 41;
            this.checkBoxX32.TextMelretro = "Use Remote Interfaces";
            // 
            // checkBoxX17
            // 
            this.checkBoxX17.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxX17.BasePermission = Melretro.SharePoint.WebService.Security.SpBasePermissionsCopied.BrowseUserInfo;
            this.checkBoxX17.Checked = true;
            this.checkBoxX17.Location = new System.Drawing.Point(331, 246);
            this.checkBoxX17.Name = "checkBoxX17";
            this.checkBoxX17.Size = new System.Drawing.Size(174, 23);
            this.checkBoxX17.TabIndex = 40;
            this.checkBoxX17.TextMelretro = "Browse User Information";
            // 
            // checkBoxX18
            // 
            this.checkBoxX18.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxX18.BasePermission = Melretro.SharePoint.WebService.Security.SpBasePermissionsCopied.EnumeratePermissions;
            this.checkBoxX18.Checked = true;
            this.checkBoxX18.Location = new System.Drawing.Point(331, 217);
            this.checkBoxX18.Name = "checkBoxX18";
            this.checkBoxX18.Size = new System.Drawing.Size(174, 23);
            this.checkBoxX18.TabIndex = 39;
            this.checkBoxX18.TextMelretro = "Enumerate Permissions";
            // 
            // checkBoxX19
            // 
            this.checkBoxX19.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxX19.BasePermission = Melretro.SharePoint.WebService.Security.SpBasePermissionsCopied.ViewPages;
            this.checkBoxX19.Checked = true;
            this.checkBoxX19.Location = new System.Drawing.Point(331, 189);
            this.checkBoxX19.Name = "checkBoxX19";
            this.checkBoxX19.Size = new System.Drawing.Size(129, 23);
            this.checkBoxX19.TabIndex = 38;
            this.checkBoxX19.TextMelretro = "View Pages";
            // 
            // checkBoxX20
            // 
            this.checkBoxX20.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxX20.BasePermission = Melretro.SharePoint.WebService.Security.SpBasePermissionsCopied.CreateSSCSite;
            this.checkBoxX20.Checked = true;
            this.checkBoxX20.Location = new System.Drawing.Point(331, 160);
            this.checkBoxX20.Name = "checkBoxX20";
            this.checkBoxX20.Size = new System.Drawing.Size(177, 23);
            this.checkBoxX20.TabIndex = 37;
            this.checkBoxX20.TextMelretro = "Create Self-Service Website";
            // 
            // checkBoxX21
            // 
            this.checkBoxX21.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxX21.BasePermission = Melretro.SharePoint.WebService.Security.SpBasePermissionsCopied.BrowseDirectories;
            this.checkBoxX21.Checked = true;
            this.checkBoxX21.Location = new System.Drawing.Point(331, 130);
            this.checkBoxX21.Name = "checkBoxX21";
            this.checkBoxX21.Size = new System.Drawing.Size(177, 23);
            this.checkBoxX21.TabIndex = 36;
            this.checkBoxX21.TextMelretro = "Browse Directories/WebDAV";
            // 
            // checkBoxX22
            // 
            this.checkBoxX22.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxX22.BasePermission = Melretro.SharePoint.WebService.Security.SpBasePermissionsCopied.CreateGroups;
            this.checkBoxX22.Checked = true;
            this.checkBoxX22.Location = new System.Drawing.Point(331, 101);
            this.checkBoxX22.Name = "checkBoxX22";
            this.checkBoxX22.Size = new System.Drawing.Size(162, 23);
            this.checkBoxX22.TabIndex = 35;
            this.checkBoxX22.TextMelretro = "Create Groups";
            // 
            // checkBoxX23
            // 
            this.checkBoxX23.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxX23.BasePermission = Melretro.SharePoint.WebService.Security.SpBasePermissionsCopied.ApplyStyleSheets;
            this.checkBoxX23.Checked = true;
            this.checkBoxX23.Location = new System.Drawing.Point(331, 72);
            this.checkBoxX23.Name = "checkBoxX23";
            this.checkBoxX23.Size = new System.Drawing.Size(129, 23);
            this.checkBoxX23.TabIndex = 34;
            this.checkBoxX23.TextMelretro = "Apply Style Sheets";
            // 
            // checkBoxX24
            // 
            this.checkBoxX24.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxX24.BasePermission = Melretro.SharePoint.WebService.Security.SpBasePermissionsCopied.ApplyThemeAndBorder;
            this.checkBoxX24.Checked = true;
            this.checkBoxX24.Location = new System.Drawing.Point(331, 43);
            this.checkBoxX24.Name = "checkBoxX24";
            this.checkBoxX24.Size = new System.Drawing.Size(149, 23);
            this.checkBoxX24.TabIndex = 33;
            this.checkBoxX24.TextMelretro = "Apply Theme/Border";
            // 
            // checkBoxX9
            // 
            this.checkBoxX9.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxX9.BasePermission = Melretro.SharePoint.WebService.Security.SpBasePermissionsCopied.ManageWeb;
            this.checkBoxX9.Checked = true;
            this.checkBoxX9.Location = new System.Drawing.Point(161, 247);
            this.checkBoxX9.Name = "checkBoxX9";
            this.checkBoxX9.Size = new System.Drawing.Size(164, 23);
            this.checkBoxX9.TabIndex = 32;
            this.checkBoxX9.TextMelretro = "Manage Website";
            // 
            // checkBoxX10
            // 
            this.checkBoxX10.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxX10.BasePermission = Melretro.SharePoint.WebService.Security.SpBasePermissionsCopied.ViewUsageData;
            this.checkBoxX10.Checked = true;
            this.checkBoxX10.Location = new System.Drawing.Point(161, 189);
            this.checkBoxX10.Name = "checkBoxX10";
            this.checkBoxX10.Size = new System.Drawing.Size(129, 23);
            this.checkBoxX10.TabIndex = 31;
            this.checkBoxX10.TextMelretro = "View Usage Data";
            // 
            // checkBoxX11
            // 
            this.checkBoxX11.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxX11.BasePermission = Melretro.SharePoint.WebService.Security.SpBasePermissionsCopied.OpenItems;
            this.checkBoxX11.Checked = true;
            this.checkBoxX11.Location = new System.Drawing.Point(10, 251);
            this.checkBoxX11.Name = "checkBoxX11";
            this.checkBoxX11.Size = new System.Drawing.Size(129, 23);
            this.checkBoxX11.TabIndex = 30;
            this.checkBoxX11.TextMelretro = "Open Items";
            // 
            // checkBoxX12
            // 
            this.checkBoxX12.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxX12.BasePermission = Melretro.SharePoint.WebService.Security.SpBasePermissionsCopied.AddAndCustomizePages;
            this.checkBoxX12.Checked = true;
            this.checkBoxX12.Location = new System.Drawing.Point(331, 14);
            this.checkBoxX12.Name = "checkBoxX12";
            this.checkBoxX12.Size = new System.Drawing.Size(162, 23);
            this.checkBoxX12.TabIndex = 29;
            this.checkBoxX12.TextMelretro = "Add/Customize Pages";
            // 
            // checkBoxX13
            // 
            this.checkBoxX13.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxX13.BasePermission = Melretro.SharePoint.WebService.Security.SpBasePermissionsCopied.ViewFormPages;
            this.checkBoxX13.Checked = true;
            this.checkBoxX13.Location = new System.Drawing.Point(161, 104);
            this.checkBoxX13.Name = "checkBoxX13";
            this.checkBoxX13.Size = new System.Drawing.Size(164, 23);
            this.checkBoxX13.TabIndex = 28;
            this.checkBoxX13.TextMelretro = "View Application Page";
            // 
            // checkBoxX14
            // 
            this.checkBoxX14.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxX14.BasePermission = Melretro.SharePoint.WebService.Security.SpBasePermissionsCopied.CreateAlerts;
            this.checkBoxX14.Checked = true;
            this.checkBoxX14.Location = new System.Drawing.Point(161, 74);
            this.checkBoxX14.Name = "checkBoxX14";
            this.checkBoxX14.Size = new System.Drawing.Size(129, 23);
            this.checkBoxX14.TabIndex = 27;
            this.checkBoxX14.TextMelretro = "Create Alerts";
            // 
            // checkBoxX15
            // 
            this.checkBoxX15.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxX15.BasePermission = Melretro.SharePoint.WebService.Security.SpBasePermissionsCopied.DeleteVersions;
            this.checkBoxX15.Checked = true;
            this.checkBoxX15.Location = new System.Drawing.Point(161, 44);
            this.checkBoxX15.Name = "checkBoxX15";
            this.checkBoxX15.Size = new System.Drawing.Size(147, 23);
            this.checkBoxX15.TabIndex = 26;
            this.checkBoxX15.TextMelretro = "Delete Versions";
            // 
            // checkBoxX16
            // 
            this.checkBoxX16.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxX16.BasePermission = Melretro.SharePoint.WebService.Security.SpBasePermissionsCopied.ViewVersions;
            this.checkBoxX16.Checked = true;
            this.checkBoxX16.Location = new System.Drawing.Point(161, 14);
            this.checkBoxX16.Name = "checkBoxX16";
            this.checkBoxX16.Size = new System.Drawing.Size(129, 23);
            this.checkBoxX16.TabIndex = 25;
            this.checkBoxX16.TextMelretro = "View Versions";
            // 
            // checkBoxX7
            // 
            this.checkBoxX7.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxX7.BasePermission = Melretro.SharePoint.WebService.Security.SpBasePermissionsCopied.ApproveItems;
            this.checkBoxX7.Checked = true;
            this.checkBoxX7.Location = new System.Drawing.Point(10, 221);
            this.checkBoxX7.Name = "checkBoxX7";
            this.checkBoxX7.Size = new System.Drawing.Size(129, 23);
            this.checkBoxX7.TabIndex = 24;
            this.checkBoxX7.TextMelretro = "Approve Items";
            // 
            // checkBoxX8
            // 
            this.checkBoxX8.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxX8.BasePermission = Melretro.SharePoint.WebService.Security.SpBasePermissionsCopied.ViewListItems;
            this.checkBoxX8.Checked = true;
            this.checkBoxX8.Location = new System.Drawing.Point(10, 191);
            this.checkBoxX8.Name = "checkBoxX8";
            this.checkBoxX8.Size = new System.Drawing.Size(129, 23);
            this.checkBoxX8.TabIndex = 23;
            this.checkBoxX8.TextMelretro = "View List Items";
            // 
            // checkBoxX4
            // 
            this.checkBoxX4.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxX4.BasePermission = Melretro.SharePoint.WebService.Security.SpBasePermissionsCopied.DeleteListItems;
            this.checkBoxX4.Checked = true;
            this.checkBoxX4.Location = new System.Drawing.Point(10, 161);
            this.checkBoxX4.Name = "checkBoxX4";
            this.checkBoxX4.Size = new System.Drawing.Size(129, 23);
            this.checkBoxX4.TabIndex = 22;
            this.checkBoxX4.TextMelretro = "Delete Items";
            // 
            // checkBoxX5
            // 
            this.checkBoxX5.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxX5.BasePermission = Melretro.SharePoint.WebService.Security.SpBasePermissionsCopied.EditListItems;
            this.checkBoxX5.Checked = true;
            this.checkBoxX5.Location = new System.Drawing.Point(10, 131);
            this.checkBoxX5.Name = "checkBoxX5";
            this.checkBoxX5.Size = new System.Drawing.Size(129, 23);
            this.checkBoxX5.TabIndex = 21;
            this.checkBoxX5.TextMelretro = "Edit List Items";
            // 
            // checkBoxX6
            // 
            this.checkBoxX6.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxX6.BasePermission = Melretro.SharePoint.WebService.Security.SpBasePermissionsCopied.AddListItems;
            this.checkBoxX6.Checked = true;
            this.checkBoxX6.Location = new System.Drawing.Point(10, 101);
            this.checkBoxX6.Name = "checkBoxX6";
            this.checkBoxX6.Size = new System.Drawing.Size(129, 23);
            this.checkBoxX6.TabIndex = 20;
            this.checkBoxX6.TextMelretro = "Add List Items";
            // 
            // checkBoxX3
            // 
            this.checkBoxX3.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxX3.BasePermission = Melretro.SharePoint.WebService.Security.SpBasePermissionsCopied.CancelCheckout;
            this.checkBoxX3.Checked = true;
            this.checkBoxX3.Location = new System.Drawing.Point(10, 71);
            this.checkBoxX3.Name = "checkBoxX3";
            this.checkBoxX3.Size = new System.Drawing.Size(129, 23);
            this.checkBoxX3.TabIndex = 19;
            this.checkBoxX3.TextMelretro = "Override Checkout";
            // 
            // chkManageLists
            // 
            this.chkManageLists.BackColor = System.Drawing.Color.Transparent;
            this.chkManageLists.BasePermission = Melretro.SharePoint.WebService.Security.SpBasePermissionsCopied.ManageLists;
            this.chkManageLists.Checked = true;
            this.chkManageLists.Location = new System.Drawing.Point(10, 41);
            this.chkManageLists.Name = "chkManageLists";
            this.chkManageLists.Size = new System.Drawing.Size(149, 23);
            this.chkManageLists.TabIndex = 18;
            this.chkManageLists.TextMelretro = "Manage Lists";
            // 
            // checkBoxX1
            // 
            this.checkBoxX1.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxX1.BasePermission = Melretro.SharePoint.WebService.Security.SpBasePermissionsCopied.ManagePermissions;
            this.checkBoxX1.Checked = true;
            this.checkBoxX1.Location = new System.Drawing.Point(161, 159);
            this.checkBoxX1.Name = "checkBoxX1";
            this.checkBoxX1.Size = new System.Drawing.Size(164, 23);
            this.checkBoxX1.TabIndex = 17;
            this.checkBoxX1.TextMelretro = "Manage Permissions";
            // 
            // toolTip
            // 
            this.toolTip.AutoPopDelay = 90000;
            this.toolTip.InitialDelay = 200;
            this.toolTip.IsBalloon = true;
            this.toolTip.ReshowDelay = 20;
            this.toolTip.ShowAlways = true;
            this.toolTip.UseAnimation = false;
            // 
            // balloonTip
            // 
            this.balloonTip.AlertAnimation = DevComponents.DotNetBar.eAlertAnimation.None;
            this.balloonTip.AutoCloseTimeOut = 90000;
            this.balloonTip.DefaultBalloonWidth = 800;
            this.balloonTip.ShowCloseButton = false;
            // 
            // superTooltip
            // 
            this.superTooltip.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            // 
            // SpBasePermissionsUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.grpMain);
            this.Name = "SpBasePermissionsUserControl";
            this.Size = new System.Drawing.Size(721, 300);
            this.grpMain.ResumeLayout(false);
            this.grpMain.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion


        private System.ComponentModel.IContainer components;
        /// <summary>
        /// This is the panel every public method iterates, so a new permission checkbox must be
        /// added to its Controls to be rendered.
        /// </summary>
        private DevComponents.DotNetBar.Controls.GroupPanel grpMain;
        private ImgCheckboxUserControl checkBoxX26;
        private DevComponents.DotNetBar.LabelX labelX6;
        private ImgCheckboxUserControl checkBoxX33;
        private DevComponents.DotNetBar.LabelX labelX5;
        private DevComponents.DotNetBar.LabelX labelX4;
        private ImgCheckboxUserControl checkBoxX25;
        private ImgCheckboxUserControl checkBoxX27;
        private ImgCheckboxUserControl checkBoxX28;
        private ImgCheckboxUserControl checkBoxX29;
        private ImgCheckboxUserControl checkBoxX30;
        private ImgCheckboxUserControl checkBoxX31;
        private ImgCheckboxUserControl checkBoxX32;
        private ImgCheckboxUserControl checkBoxX17;
        private ImgCheckboxUserControl checkBoxX18;
        private ImgCheckboxUserControl checkBoxX19;
        private ImgCheckboxUserControl checkBoxX20;
        private ImgCheckboxUserControl checkBoxX21;
        private ImgCheckboxUserControl checkBoxX22;
        private ImgCheckboxUserControl checkBoxX23;
        private ImgCheckboxUserControl checkBoxX24;
        private ImgCheckboxUserControl checkBoxX9;
        private ImgCheckboxUserControl checkBoxX10;
        private ImgCheckboxUserControl checkBoxX11;
        private ImgCheckboxUserControl checkBoxX12;
        private ImgCheckboxUserControl checkBoxX13;
        private ImgCheckboxUserControl checkBoxX14;
        private ImgCheckboxUserControl checkBoxX15;
        private ImgCheckboxUserControl checkBoxX16;
        private ImgCheckboxUserControl checkBoxX7;
        private ImgCheckboxUserControl checkBoxX8;
        private ImgCheckboxUserControl checkBoxX4;
        private ImgCheckboxUserControl checkBoxX5;
        private ImgCheckboxUserControl checkBoxX6;
        private ImgCheckboxUserControl checkBoxX3;
        private ImgCheckboxUserControl chkManageLists;
        private ImgCheckboxUserControl checkBoxX1;
        private DevComponents.DotNetBar.LabelX lblPermsNoneSelected;
        private ToolTip toolTip;
        private DevComponents.DotNetBar.BalloonTip balloonTip;
        /// <summary>
        /// RenderPermissionInfo writes its per-checkbox text through this component.
        /// </summary>
        private DevComponents.DotNetBar.SuperTooltip superTooltip;

       
    }

}
