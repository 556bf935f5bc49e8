/*
 * A Label preset to bold 13-pixel Myriad Web Pro with RGB color 0, 101, 71, for header text.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DriverHoundApp.Controls
{
    public class CustomHeaderLabel : Label
    {
        public CustomHeaderLabel()
        {
            this.Font = new Font("Myriad Web Pro", 13, FontStyle.Bold, GraphicsUnit.Pixel);
            this.ForeColor = Color.FromArgb(0, 101, 71);
        }
    }
}
