namespace DriverHoundApp.Content.Backup
{
    partial class SelectDriversForExport
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectDriversForBackup));
            this.scanDriversControl = new Cytebex.DriverHound.UI.Scan.ScanDriversControl();
            this.nextButton1 = new DriverHoundApp.Controls.NextButton();
            this.statusBar1 = new DriverHoundApp.Controls.StatusBar();
            this.SuspendLayout();
            // 
            // scanDriversControl
            // 
            this.scanDriversControl.CheckBoxes = true;
            this.scanDriversControl.MultiSelect = false;
            
            this.scanDriversControl.Name = "scanDriversControl";
            this.scanDriversControl.Location = new System.Drawing.Point(18, 75);
            this.scanDriversControl.Size = new System.Drawing.Size(514, 232);
            this.scanDriversControl.TabIndex = 3;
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
            // statusBar1
            // 
            this.statusBar1.Font = new System.Drawing.Font("Myriad Web Pro", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.statusBar1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(153)))), ((int)(((byte)(0)))));
            this.statusBar1.ItemType = DriverHoundApp.Controls.StatusItemType.Text;
            this.statusBar1.Location = new System.Drawing.Point(10, 13);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new System.Drawing.Size(533, 55);
            this.statusBar1.Status = "Select Drivers To Export";
            this.statusBar1.StatusImage = null;
            this.statusBar1.StatusText = "Step 1:";
            this.statusBar1.TabIndex = 0;
            // 
            // SelectDriversForBackup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.scanDriversControl);
            this.Controls.Add(this.nextButton1);
            this.Controls.Add(this.statusBar1);
            this.Name = "SelectDriversForBackup";
            this.Size = new System.Drawing.Size(577, 396);
            this.VisibleChanged += new System.EventHandler(this.SelectDriversForExport_VisibleChanged);
            this.ResumeLayout(false);

        }

        #endregion

        private DriverHoundApp.Controls.StatusBar statusBar1;
        private DriverHoundApp.Controls.NextButton nextButton1;
        private Cytebex.DriverHound.UI.Scan.ScanDriversControl scanDriversControl;
    }
}
