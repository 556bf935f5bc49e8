using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DriverHoundApp.Controls
{
    /// <summary>
    /// This is a control to show the "Scan" button.
    /// </summary>
    public class ScanButton : UserControl
    {
        private IContainer components;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanButton"/> class.
        /// </summary>
        public ScanButton()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The button is only a background image at a fixed 226 by 37. With AutoScaleMode set to
        /// None, it is never rescaled.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ScanButton
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackgroundImage = DriverHoundApp.Layout.scan_button;
            this.Cursor = Cursors.Hand;
            this.Name = "ScanButton";
            this.Size = new Size(226, 37);
            this.ResumeLayout(false);
        }
    }
}
