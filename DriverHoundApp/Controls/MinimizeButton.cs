/*
 * A fixed 12 by 12 hand-cursor control whose look comes entirely from its designer-set background
 * image.
 */
using System.Windows.Forms;

namespace DriverHoundApp.Controls
{
    public partial class MinimizeButton : UserControl
    {
        public MinimizeButton()
        {
            InitializeComponent();
            
        }
    }
}
