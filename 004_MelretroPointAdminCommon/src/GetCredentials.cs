using System.Windows.Forms;

namespace Melretro.PointAdmin.Common
{
    /// <summary>
    /// Asks for the user name, domain and password to send to a web server that refused anonymous
    /// access. The caller reads the three text boxes after ShowDialog.
    /// </summary>
    public partial class GetCredentials : Form
    {
        public GetCredentials()
        {
            InitializeComponent();
        }
    }
}
