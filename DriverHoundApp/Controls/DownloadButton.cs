using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DriverHoundApp.Controls
{
    /// <summary>
    /// This is a control to show the "Download" button.
    /// </summary>
    public class DownloadButton : UserControl
    {
        private IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DownloadButton
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Cursor = Cursors.Hand;
            this.Name = "DownloadButton";
            this.Size = new Size(226, 37);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DownloadButton"/> class.
        /// </summary>
		public DownloadButton()
        {
            InitializeComponent();
			// The image is assigned after InitializeComponent, so the control has no background
			// image until this line runs.
			BackgroundImage = DriverHoundApp.Layout.download_button;
        }
    }
}
