/*
 * Displays a caption beside one of two 16-pixel images that stand in for a checkbox, and carries a
 * permission flag value. The Checked setter switches which image is visible.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Melretro.SharePoint.WebService.Security;

namespace Melretro.PointAdmin.Common.Controls
{
    public partial class ImgCheckboxUserControl : UserControl
    {
        public ImgCheckboxUserControl()
        {
            InitializeComponent();
        }

        private bool m_bChecked;
        [Category("Appearance")]
        public bool Checked
        {
            get { return m_bChecked; }
            set
            {
                // Exactly one image is visible after each set; the designer hides pbChecked
                // initially, matching the default false.
                m_bChecked = value;
                pbChecked.Visible = value;
                pbNotChecked.Visible = !value;
            }
        }

        private string m_Text = String.Empty;
   
        [Category("Appearance")]
        public string TextMelretro
        {
            get { return m_Text; }
            set
            {
                m_Text = value;
                // Updates the caption label directly, so the label always mirrors the stored text.
                lblCaption.Text = value;
            }
        }


        private SpBasePermissionsCopied m_BasePermission;
        [Description("The flag associated with this checkbox")]
        [Category("Appearance")]
        public SpBasePermissionsCopied BasePermission
        {
            get { return m_BasePermission; }
            // Only stored here; callers read it back to learn which permission this box
            // represents.
            set { m_BasePermission = value; }
        }
    }
}
