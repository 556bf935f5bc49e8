using DriverHoundApp.Properties;

namespace DriverHoundApp.Controls
{
    partial class NextButton
    {
        private System.ComponentModel.IContainer components = null;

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
            // NextButton
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = DriverHoundApp.Layout.next_button;
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Name = "NextButton";
            this.Size = new System.Drawing.Size(109, 37);
            this.ResumeLayout(false);
        }
    }
}
