using System.Drawing;
using System.Windows.Forms;

namespace DriverHoundApp.Dialogs
{
    /// <summary>
    /// Shown when the driver check cannot reach the server. "Create Index" returns Yes, so the
    /// drivers can be looked up from another computer; Retry checks again; Cancel stays.
    /// </summary>
    public class OfflineDialog : InstallDiskSpaceDialog
    {
        public OfflineDialog()
        {
            lblMessage.Text = "Cannot connect to the Internet. Retry, or create a driver index to find the drivers on another computer.";
            Button btnCreateIndex = new Button();
            btnCreateIndex.DialogResult = DialogResult.Yes;
            btnCreateIndex.Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            btnCreateIndex.Location = new Point(131, 56);
            btnCreateIndex.Size = new Size(100, 23);
            btnCreateIndex.Text = "Create Index";
            btnCreateIndex.UseVisualStyleBackColor = true;
            Controls.Add(btnCreateIndex);
        }
    }
}
