namespace DriverHoundApp.Content.Backup
{
    partial class WelcomeExport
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
            this.statusBar1 = new DriverHoundApp.Controls.StatusBar();
            this.label1 = new Cytebex.DriverHound.UI.LabelEx();
            this.label2 = new Cytebex.DriverHound.UI.LabelEx();
            this.label3 = new Cytebex.DriverHound.UI.LabelEx();
            this.nextButton = new DriverHoundApp.Controls.NextButton();
            this.SuspendLayout();
            // 
            // statusBar1
            // 
            this.statusBar1.Font = new System.Drawing.Font("Myriad Web Pro", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.statusBar1.ForeColor = System.Drawing.Color.FromArgb(255, 153, 0);
            this.statusBar1.IsGrayed = false;
            this.statusBar1.ItemType = DriverHoundApp.Controls.StatusItemType.Image;
            this.statusBar1.Location = new System.Drawing.Point(10, 13);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new System.Drawing.Size(533, 55);
            this.statusBar1.Status = "Export Drivers";
            this.statusBar1.StatusImage = null;
            this.statusBar1.StatusText = "";
            this.statusBar1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Myriad Web Pro", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.label1.Location = new System.Drawing.Point(29, 99);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(453, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "Export copies the drivers of this PC into a folder you choose.";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Myriad Web Pro", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.label2.Location = new System.Drawing.Point(29, 129);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(432, 32);
            this.label2.TabIndex = 2;
            this.label2.Text = "Each driver gets a folder named after its device, with its INF file\r\nand the files it installs.";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Myriad Web Pro", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.label3.Location = new System.Drawing.Point(29, 180);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(513, 32);
            this.label3.TabIndex = 3;
            this.label3.Text = "To keep drivers you can restore with DriverHound, use “Backup” instead.";
            // 
            // nextButton
            // 
            this.nextButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.nextButton.Grayed = false;
            this.nextButton.Location = new System.Drawing.Point(397, 342);
            this.nextButton.Name = "nextButton";
            this.nextButton.Size = new System.Drawing.Size(109, 37);
            this.nextButton.TabIndex = 4;
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // WelcomeExport
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.nextButton);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.statusBar1);
            this.Name = "WelcomeExport";
            this.Size = new System.Drawing.Size(577, 396);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DriverHoundApp.Controls.StatusBar statusBar1;
        private Cytebex.DriverHound.UI.LabelEx label1;
        private Cytebex.DriverHound.UI.LabelEx label2;
        private Cytebex.DriverHound.UI.LabelEx label3;
        private DriverHoundApp.Controls.NextButton nextButton;
    }
}
