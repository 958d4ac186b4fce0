using System;
using System.Windows.Forms;

namespace Melretro.PointAdmin.Common.Controls
{
    /// <summary>
    /// Dialog that lets the user pick a SharePoint object in the farms' tree (a
    /// <see cref="SiteBrowserUserControl"/>); OK is enabled while a node with a URL is selected.
    /// </summary>
    public partial class SpObjectBrowser : Form
    {
        private string m_sSelectedUrl = string.Empty;
        private string m_sSelectedTitle = string.Empty;

        /// <param name="allowedTypes">the kinds of node shown below the site collections</param>
        /// <param name="owner">the window that opens the dialog; its icon is shown</param>
        public SpObjectBrowser(SpObjectTypesEnum allowedTypes, IWin32Window owner)
        {
            InitializeComponent();
            siteBrowser.AllowedSpObjectTypes = allowedTypes;
            Form ownerForm = owner as Form;
            if (ownerForm != null)
            {
                Icon = ownerForm.Icon;
            }
        }

        /// <summary>
        /// The URL of the node selected last ("" for a farm or an error), kept after the dialog
        /// closed: the tree may lose its selection then.
        /// </summary>
        public string SelectedUrl
        {
            get { return m_sSelectedUrl; }
        }

        public string SelectedTitle
        {
            get { return m_sSelectedTitle; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            siteBrowser.LoadTreeviewFromSettings();
        }

        private void siteBrowser_TreeviewAfterSelected(object sender, TreeViewEventArgs e)
        {
            m_sSelectedUrl = siteBrowser.SelectedUrl;
            m_sSelectedTitle = siteBrowser.SelectedTitle;
            btnOK.Enabled = m_sSelectedUrl.Length > 0;
        }
    }
}
