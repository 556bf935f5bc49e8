namespace DriverHoundApp.Controls
{
    partial class TipsControl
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
            this.lblTip = new Cytebex.DriverHound.UI.LabelEx();
            this.linkBar1 = new LinkBar();
            this.SuspendLayout();
            // 
            // lblTip
            // 
            this.lblTip.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTip.Font = new System.Drawing.Font("Myriad Web Pro", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.lblTip.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.lblTip.Location = new System.Drawing.Point(3, 2);
            this.lblTip.Name = "lblTip";
            this.lblTip.Size = new System.Drawing.Size(403, 47);
            this.lblTip.TabIndex = 0;
            this.lblTip.Text = "label1";
            // 
            // linkBar1
            // 
            this.linkBar1.Location = new System.Drawing.Point(398, 11);
            this.linkBar1.Name = "linkBar1";
            this.linkBar1.Size = new System.Drawing.Size(146, 22);
            this.linkBar1.TabIndex = 1;
            // 
            // TipsControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(241, 241, 241);
            this.Controls.Add(this.linkBar1);
            this.Controls.Add(this.lblTip);
            this.Name = "TipsControl";
            this.Size = new System.Drawing.Size(545, 50);
            this.ResumeLayout(false);
        }

        private Cytebex.DriverHound.UI.LabelEx lblTip;
        private LinkBar linkBar1;
    }
}
