/*
 * Fixed-size dialog whose Retry or Cancel button sets the returned DialogResult.
 */
using System.Windows.Forms;

namespace DriverHoundApp.Dialogs
{
    public partial class InstallDiskSpaceDialog : Form
    {
        public InstallDiskSpaceDialog()
        {
            InitializeComponent();
        }
    }
}
