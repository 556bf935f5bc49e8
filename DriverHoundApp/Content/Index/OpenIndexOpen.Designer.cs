namespace DriverHoundApp.Content.Index
{
    partial class OpenIndexOpen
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpenIndexOpen));
            this.statusBar1 = new DriverHoundApp.Controls.StatusBar();
            this.nextButton1 = new DriverHoundApp.Controls.NextButton();
            this.backButton1 = new DriverHoundApp.Controls.BackButton();
            this.dlgSaveFile = new System.Windows.Forms.SaveFileDialog();
            this.scanIndex = new Cytebex.DriverHound.UI.Scan.ScanDriversControl();
            this.backupWorker = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // statusBar1
            // 
            this.statusBar1.Font = new System.Drawing.Font("Myriad Web Pro", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.statusBar1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(153)))), ((int)(((byte)(0)))));
            this.statusBar1.IsGrayed = false;
            this.statusBar1.ItemType = DriverHoundApp.Controls.StatusItemType.Text;
            this.statusBar1.Location = new System.Drawing.Point(10, 13);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new System.Drawing.Size(533, 55);
            this.statusBar1.Status = "Open Index...";
            this.statusBar1.StatusImage = null;
            this.statusBar1.StatusText = "Step 2:";
            this.statusBar1.TabIndex = 0;
            // 
            // nextButton1
            // 
            this.nextButton1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("nextButton1.BackgroundImage")));
            this.nextButton1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.nextButton1.Location = new System.Drawing.Point(397, 342);
            this.nextButton1.Name = "nextButton1";
            this.nextButton1.Size = new System.Drawing.Size(109, 37);
            this.nextButton1.TabIndex = 4;
            this.nextButton1.Click += new System.EventHandler(this.nextButton1_Click);
            // 
            // backButton1
            // 
            this.backButton1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("backButton1.BackgroundImage")));
            this.backButton1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.backButton1.Location = new System.Drawing.Point(271, 342);
            this.backButton1.Name = "backButton1";
            this.backButton1.Size = new System.Drawing.Size(109, 37);
            this.backButton1.TabIndex = 6;
            // 
            // dlgSaveFile
            // 
            this.dlgSaveFile.FileName = "DriverHound Package";
            this.dlgSaveFile.DefaultExt = "dhb";
            this.dlgSaveFile.Filter = "Backup file|*.dhb";
            // 
            // scanIndex
            // 
            this.scanIndex.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.scanIndex.CheckBoxes = true;
            this.scanIndex.CheckedDrivers = ((System.Collections.Generic.List<Cytebex.DriverHound.CommonEntities.ScanDriverItem>)(resources.GetObject("scanIndex.CheckedDrivers")));
            this.scanIndex.FoundDrivers = ((System.Collections.Generic.List<Cytebex.DriverHound.CommonEntities.ScanDriverItem>)(resources.GetObject("scanIndex.FoundDrivers")));
            this.scanIndex.IndexFileName = null;
            this.scanIndex.Location = new System.Drawing.Point(10, 75);
            this.scanIndex.MultiSelect = false;
            
            this.scanIndex.Name = "scanIndex";
            this.scanIndex.SelectedDrivers = ((System.Collections.Generic.List<Cytebex.DriverHound.CommonEntities.ScanDriverItem>)(resources.GetObject("scanIndex.SelectedDrivers")));
            this.scanIndex.Size = new System.Drawing.Size(532, 261);
            this.scanIndex.TabIndex = 7;
            this.scanIndex.UseIndex = true;
            this.scanIndex.ScanCompleted += new System.EventHandler(this.scanIndex_ScanCompleted);
            // 
            // backupWorker
            // 
            this.backupWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backupWorker_DoWork);
            this.backupWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backupWorker_RunWorkerCompleted);
            // 
            // OpenIndexOpen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.scanIndex);
            this.Controls.Add(this.backButton1);
            this.Controls.Add(this.nextButton1);
            this.Controls.Add(this.statusBar1);
            this.Name = "OpenIndexOpen";
            this.Size = new System.Drawing.Size(545, 409);
            this.ResumeLayout(false);

        }
        #endregion

        private DriverHoundApp.Controls.StatusBar statusBar1;
        private DriverHoundApp.Controls.NextButton nextButton1;
        private DriverHoundApp.Controls.BackButton backButton1;
        private System.Windows.Forms.SaveFileDialog dlgSaveFile;
        private Cytebex.DriverHound.UI.Scan.ScanDriversControl scanIndex;
        private System.ComponentModel.BackgroundWorker backupWorker;
    }
}
