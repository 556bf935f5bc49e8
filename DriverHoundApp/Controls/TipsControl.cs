/*
 * Strip showing one tip line; Tip reads and writes the label text directly, with no extra state.
 */
using System.Windows.Forms;
using Cytebex.DriverHound.UI;

namespace DriverHoundApp.Controls
{
    public partial class TipsControl : UserControl
    {
        public TipsControl()
        {
            InitializeComponent();
        }

        public string Tip
        {
            get { return lblTip.Text; }
            set { lblTip.Text = value; }
        }
    }
}
