namespace DriverHoundApp.Controls
{
    partial class MinimizeButton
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

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MinimizeButton
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::DriverHoundApp.Layout.minimize_button;
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Name = "MinimizeButton";
            this.Size = new System.Drawing.Size(12, 12);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
