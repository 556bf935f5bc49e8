namespace DriverHoundApp.Navigation
{
    partial class LeftMenu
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LeftMenu));
            this.registerButton1 = new DriverHoundApp.Controls.RegisterButton();
            this.professionalButton1 = new DriverHoundApp.Controls.ProfessionalButton();
            this.buttonsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // registerButton1
            // 
            this.registerButton1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("registerButton1.BackgroundImage")));
            this.registerButton1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.registerButton1.Location = new System.Drawing.Point(0, 415);
            this.registerButton1.Name = "registerButton1";
            this.registerButton1.Size = new System.Drawing.Size(208, 38);
            this.registerButton1.TabIndex = 1;
            this.registerButton1.Load += new System.EventHandler(this.registerButton1_Load);
            this.registerButton1.Click += new System.EventHandler(this.registerButton1_Click);
            // 
            // professionalButton1
            // 
            this.professionalButton1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("professionalButton1.BackgroundImage")));
            this.professionalButton1.Location = new System.Drawing.Point(0, 415);
            this.professionalButton1.Name = "professionalButton1";
            this.professionalButton1.Size = new System.Drawing.Size(208, 38);
            this.professionalButton1.TabIndex = 0;
            this.professionalButton1.Visible = false;
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.buttonsPanel.Location = new System.Drawing.Point(13, 20);
            this.buttonsPanel.Name = "buttonsPanel";
            this.buttonsPanel.Size = new System.Drawing.Size(199, 369);
            this.buttonsPanel.TabIndex = 2;
            // 
            // LeftMenu
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(225, 225, 225);
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.buttonsPanel);
            this.Controls.Add(this.registerButton1);
            this.Controls.Add(this.professionalButton1);
            this.Name = "LeftMenu";
            this.Size = new System.Drawing.Size(215, 460);
            this.ResumeLayout(false);
        }

        private DriverHoundApp.Controls.ProfessionalButton professionalButton1;
        private DriverHoundApp.Controls.RegisterButton registerButton1;
        private System.Windows.Forms.FlowLayoutPanel buttonsPanel;
    }
}
