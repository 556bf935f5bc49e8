namespace DriverHoundApp.Content.Backup
{
    partial class SelectRestore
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectRestore));
            this.restoreControl = new Cytebex.DriverHound.UI.Drivers.RestoreControl();
            this.backButton1 = new DriverHoundApp.Controls.BackButton();
            this.nextButton1 = new DriverHoundApp.Controls.NextButton();
            this.statusBar1 = new DriverHoundApp.Controls.StatusBar();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.finishInstallationWorker = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // finishInstallationWorker
            // 
            this.finishInstallationWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.finishInstallationWorker_DoWork);
            this.finishInstallationWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.finishInstallationWorker_RunWorkerCompleted);
            // 
            // restoreControl
            // 
            this.restoreControl.BackupFileName = null;
            this.restoreControl.Categories = null;
            this.restoreControl.CreateRollbackPoint = true;
            this.restoreControl.HistoryFileName = null;
            this.restoreControl.Location = new System.Drawing.Point(10, 10);
            this.restoreControl.Name = "restoreControl";
            this.restoreControl.Size = new System.Drawing.Size(1, 1);
            this.restoreControl.TabIndex = 0;
            this.restoreControl.RestoreCompleted += new Cytebex.DriverHound.UI.Drivers.RestoreCompletedEventHandler(this.restore_Completed);
            this.restoreControl.Visible = false;
            // 
            // backButton1
            // 
            this.backButton1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("backButton1.BackgroundImage")));
            this.backButton1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.backButton1.Location = new System.Drawing.Point(271, 342);
            this.backButton1.Name = "backButton1";
            this.backButton1.Size = new System.Drawing.Size(109, 37);
            this.backButton1.TabIndex = 2;
            this.backButton1.Click += new System.EventHandler(this.backButton_Click);
            // 
            // nextButton1
            // 
            this.nextButton1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("nextButton1.BackgroundImage")));
            this.nextButton1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.nextButton1.Location = new System.Drawing.Point(397, 342);
            this.nextButton1.Name = "nextButton1";
            this.nextButton1.Size = new System.Drawing.Size(109, 37);
            this.nextButton1.TabIndex = 1;
            // 
            // statusBar1
            // 
            this.statusBar1.Font = new System.Drawing.Font("Myriad Web Pro", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.statusBar1.ForeColor = System.Drawing.Color.FromArgb(255, 153, 0);
            this.statusBar1.ItemType = DriverHoundApp.Controls.StatusItemType.Text;
            this.statusBar1.Location = new System.Drawing.Point(10, 13);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new System.Drawing.Size(533, 55);
            this.statusBar1.StatusImage = null;
            this.statusBar1.StatusText = "Step 2:";
            this.statusBar1.TabIndex = 0;
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "dhb";
            this.openFileDialog.Filter = "DriverHound Backup|*.dhb";
            // 
            // SelectRestore
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.backButton1);
            this.Controls.Add(this.nextButton1);
            this.Controls.Add(this.statusBar1);
            this.Name = "SelectRestore";
            this.Size = new System.Drawing.Size(577, 396);
            this.ResumeLayout(false);
        }

        private Cytebex.DriverHound.UI.Drivers.RestoreControl restoreControl;
        private DriverHoundApp.Controls.StatusBar statusBar1;
        private DriverHoundApp.Controls.NextButton nextButton1;
        private DriverHoundApp.Controls.BackButton backButton1;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.ComponentModel.BackgroundWorker finishInstallationWorker;
    }
}
