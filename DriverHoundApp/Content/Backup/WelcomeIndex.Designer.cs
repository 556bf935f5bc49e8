namespace DriverHoundApp.Content.Backup
{
    partial class WelcomeIndex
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WelcomeIndex));
            this.statusBar1 = new DriverHoundApp.Controls.StatusBar();
            this.label1 = new Cytebex.DriverHound.UI.LabelEx();
            this.label3 = new Cytebex.DriverHound.UI.LabelEx();
            this.label2 = new Cytebex.DriverHound.UI.LabelEx();
            this.nextButton = new DriverHoundApp.Controls.NextButton();
            this.label4 = new Cytebex.DriverHound.UI.LabelEx();
            this.label5 = new Cytebex.DriverHound.UI.LabelEx();
            this.SuspendLayout();
            // 
            // statusBar1
            // 
            this.statusBar1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("statusBar1.BackgroundImage")));
            this.statusBar1.Font = new System.Drawing.Font("Myriad Web Pro", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.statusBar1.ForeColor = System.Drawing.Color.FromArgb(255, 153, 0);
            this.statusBar1.IsGrayed = false;
            this.statusBar1.ItemType = DriverHoundApp.Controls.StatusItemType.Image;
            this.statusBar1.Location = new System.Drawing.Point(10, 13);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new System.Drawing.Size(533, 55);
            this.statusBar1.Status = "Create Driver Index";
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
            this.label1.Text = "Create Index allows you to download drivers for current PC on another PC.";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Myriad Web Pro", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.label3.Location = new System.Drawing.Point(29, 180);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(513, 48);
            this.label3.TabIndex = 3;
            this.label3.Text = resources.GetString("label3.Text");
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Myriad Web Pro", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.label2.Location = new System.Drawing.Point(29, 129);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(432, 32);
            this.label2.TabIndex = 2;
            this.label2.Text = "It is useful for offline PCs or in case you need networking adapter driver\r\nto establish Internet connection.";
            // 
            // nextButton
            // 
            this.nextButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("nextButton.BackgroundImage")));
            this.nextButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.nextButton.Grayed = false;
            this.nextButton.Location = new System.Drawing.Point(397, 342);
            this.nextButton.Name = "nextButton";
            this.nextButton.Size = new System.Drawing.Size(109, 37);
            this.nextButton.TabIndex = 4;
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Myriad Web Pro", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.label4.Location = new System.Drawing.Point(29, 252);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(513, 16);
            this.label4.TabIndex = 5;
            this.label4.Text = "After drivers are downloaded, they are put in regular DriverHound Backup file (.dhb).";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Myriad Web Pro", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.label5.Location = new System.Drawing.Point(29, 284);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(473, 16);
            this.label5.TabIndex = 6;
            this.label5.Text = "In most cases, it is recommended to use “Driver Scan” feature instead of Index.";
            // 
            // WelcomeIndex
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.statusBar1);
            this.Name = "WelcomeIndex";
            this.Size = new System.Drawing.Size(577, 396);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DriverHoundApp.Controls.StatusBar statusBar1;
        private Cytebex.DriverHound.UI.LabelEx label1;
        private Cytebex.DriverHound.UI.LabelEx label3;
        private Cytebex.DriverHound.UI.LabelEx label2;
        private DriverHoundApp.Controls.NextButton nextButton;
        private Cytebex.DriverHound.UI.LabelEx label4;
        private Cytebex.DriverHound.UI.LabelEx label5;
    }
}
