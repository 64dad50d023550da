/*
 * Shows one DefineCustomPoller control filling a window centered on its parent.
 */
using System.Windows.Forms;

namespace NetDevMonitor.CustomPollerWizard
{
    public partial class frmCustomPollerWizard : Form
    {
		public frmCustomPollerWizard()
        {
            // Builds that control with its SnmpCredential and NDP left null.
            InitializeComponent();
        }
	}
}
