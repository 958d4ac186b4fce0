using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Melretro.PointAdmin.Common.BaseForms
{
    /// <summary>
    /// The "Farms..." dialog: edits a list of farms, each given by the address of its IPSA
    /// management web service (e.g. http://server:8080/SharePointService.asmx).
    /// </summary>
    public partial class FarmsDialog : Form
    {
        public FarmsDialog(IEnumerable<string> ipsaAddresses)
        {
            InitializeComponent();
            foreach (string sIpsa in ipsaAddresses)
            {
                lstFarms.Items.Add(sIpsa);
            }
        }

        /// <summary>
        /// The farms of the list, in order.
        /// </summary>
        public List<string> IpsaAddresses
        {
            get { return lstFarms.Items.Cast<string>().ToList(); }
        }

        /// <summary>
        /// Adds the typed address unless it is empty or listed already. OK runs this too, so an
        /// address typed but not added is not lost.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            string sIpsa = txtIpsa.Text.Trim();
            if (sIpsa.Length > 0 && !lstFarms.Items.Contains(sIpsa))
            {
                lstFarms.Items.Add(sIpsa);
            }
            txtIpsa.Clear();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (lstFarms.SelectedIndex >= 0)
            {
                lstFarms.Items.RemoveAt(lstFarms.SelectedIndex);
            }
        }
    }
}
