namespace DriverHoundApp.Dialogs
{
    partial class SplashScreenDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashScreenDialog));
            this.lblVersion = new Cytebex.DriverHound.UI.LabelEx();
            this.SuspendLayout();
            // 
            // lblVersion
            // 
            this.lblVersion.BackColor = System.Drawing.Color.Black;
            this.lblVersion.Location = new System.Drawing.Point(0, 205);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(383, 21);
            this.lblVersion.TabIndex = 1;
            this.lblVersion.Text = "VERSION";
            this.lblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // SplashScreenDialog
            // 
            this.BackColor = System.Drawing.Color.Black;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::DriverHoundApp.Layout.driverhound_splash;
            this.ClientSize = new System.Drawing.Size(383, 300);
            this.Controls.Add(this.lblVersion);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SplashScreenDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DriverHound";
            this.ResumeLayout(false);
        }

        private Cytebex.DriverHound.UI.LabelEx lblVersion;
    }
}
