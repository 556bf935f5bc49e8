namespace DriverHoundApp.Content.Backup
{
    partial class SelectIndexFolder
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectIndexFolder));
            this.nextButton1 = new DriverHoundApp.Controls.NextButton();
            this.saveIndexDialog = new System.Windows.Forms.SaveFileDialog();
            this.statusBar1 = new DriverHoundApp.Controls.StatusBar();
            this.backButton1 = new DriverHoundApp.Controls.BackButton();
            this.exportWorker = new System.ComponentModel.BackgroundWorker();
            this.customButton1 = new DriverHoundApp.Controls.CustomButton();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.customHeaderLabel1 = new DriverHoundApp.Controls.CustomHeaderLabel();
            this.SuspendLayout();
            // 
            // nextButton1
            // 
            this.nextButton1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("nextButton1.BackgroundImage")));
            this.nextButton1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.nextButton1.Location = new System.Drawing.Point(397, 342);
            this.nextButton1.Name = "nextButton1";
            this.nextButton1.Size = new System.Drawing.Size(109, 37);
            this.nextButton1.TabIndex = 1;
            this.nextButton1.Click += new System.EventHandler(this.nextButton1_Click);
            // 
            // saveIndexDialog
            // 
            this.saveIndexDialog.DefaultExt = "dhi";
            this.saveIndexDialog.Filter = "DriverHound Index|*.dhi";
            // 
            // statusBar1
            // 
            this.statusBar1.Font = new System.Drawing.Font("Myriad Web Pro", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.statusBar1.ForeColor = System.Drawing.Color.FromArgb(255, 153, 0);
            this.statusBar1.ItemType = DriverHoundApp.Controls.StatusItemType.Text;
            this.statusBar1.Location = new System.Drawing.Point(10, 13);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new System.Drawing.Size(533, 55);
            this.statusBar1.Status = "Select Index File Destination...";
            this.statusBar1.StatusImage = null;
            this.statusBar1.StatusText = "Step 2:";
            this.statusBar1.TabIndex = 0;
            // 
            // backButton1
            // 
            this.backButton1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("backButton1.BackgroundImage")));
            this.backButton1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.backButton1.Location = new System.Drawing.Point(271, 342);
            this.backButton1.Name = "backButton1";
            this.backButton1.Size = new System.Drawing.Size(109, 37);
            this.backButton1.TabIndex = 2;
            // 
            // customButton1
            // 
            this.customButton1.Active = false;
            this.customButton1.BackColor = System.Drawing.Color.White;
            this.customButton1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("customButton1.BackgroundImage")));
            this.customButton1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.customButton1.Location = new System.Drawing.Point(373, 139);
            this.customButton1.Name = "customButton1";
            this.customButton1.Size = new System.Drawing.Size(161, 28);
            this.customButton1.TabIndex = 8;
            this.customButton1.Click += new System.EventHandler(this.btnSelectFolder_Click);
            // 
            // textBox1
            // 
            this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox1.BackColor = System.Drawing.Color.White;
            this.textBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.textBox1.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.textBox1.Location = new System.Drawing.Point(13, 110);
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(520, 24);
            this.textBox1.TabIndex = 7;
            // 
            // customHeaderLabel1
            // 
            this.customHeaderLabel1.AutoSize = true;
            this.customHeaderLabel1.Font = new System.Drawing.Font("Myriad Web Pro", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.customHeaderLabel1.ForeColor = System.Drawing.Color.FromArgb(0, 101, 71);
            this.customHeaderLabel1.Location = new System.Drawing.Point(10, 89);
            this.customHeaderLabel1.Name = "customHeaderLabel1";
            this.customHeaderLabel1.Size = new System.Drawing.Size(149, 17);
            this.customHeaderLabel1.TabIndex = 6;
            this.customHeaderLabel1.Text = "Index File Location:";
            // 
            // SelectIndexFolder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.customButton1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.customHeaderLabel1);
            this.Controls.Add(this.backButton1);
            this.Controls.Add(this.nextButton1);
            this.Controls.Add(this.statusBar1);
            this.Name = "SelectIndexFolder";
            this.Size = new System.Drawing.Size(545, 409);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.SaveFileDialog saveIndexDialog;
        private DriverHoundApp.Controls.StatusBar statusBar1;
        private DriverHoundApp.Controls.NextButton nextButton1;
        private DriverHoundApp.Controls.BackButton backButton1;
        private System.ComponentModel.BackgroundWorker exportWorker;
        private DriverHoundApp.Controls.CustomButton customButton1;
        private System.Windows.Forms.TextBox textBox1;
        private DriverHoundApp.Controls.CustomHeaderLabel customHeaderLabel1;
    }
}
