namespace DriverHoundApp.Content.Settings
{
    partial class ClearCache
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClearCache));
            this.workerClean = new System.ComponentModel.BackgroundWorker();
            this.statusBar = new DriverHoundApp.Controls.StatusBar();
            this.btnClean = new System.Windows.Forms.PictureBox();
            this.labelEx2 = new Cytebex.DriverHound.UI.LabelEx();
            this.labelEx1 = new Cytebex.DriverHound.UI.LabelEx();
            this.label1 = new Cytebex.DriverHound.UI.LabelEx();
            this.btnBack = new DriverHoundApp.Controls.BackButton();
            ((System.ComponentModel.ISupportInitialize)(this.btnClean)).BeginInit();
            this.SuspendLayout();
            // 
            // workerClean
            // 
            this.workerClean.DoWork += new System.ComponentModel.DoWorkEventHandler(this.workerClean_DoWork);
            this.workerClean.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.workerClean_RunWorkerCompleted);
            // 
            // statusBar
            // 
            this.statusBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("statusBar.BackgroundImage")));
            this.statusBar.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.statusBar.ForeColor = System.Drawing.Color.FromArgb(255, 153, 0);
            this.statusBar.IsGrayed = false;
            this.statusBar.ItemType = DriverHoundApp.Controls.StatusItemType.Image;
            this.statusBar.Location = new System.Drawing.Point(10, 13);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(533, 55);
            this.statusBar.Status = "Clean DriverHound Cache";
            this.statusBar.StatusImage = null;
            this.statusBar.StatusText = "label2";
            this.statusBar.TabIndex = 5;
            // 
            // btnClean
            // 
            this.btnClean.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnClean.Location = new System.Drawing.Point(156, 250);
            this.btnClean.Name = "btnClean";
            this.btnClean.Size = new System.Drawing.Size(226, 37);
            this.btnClean.TabIndex = 12;
            this.btnClean.TabStop = false;
            this.btnClean.Click += new System.EventHandler(this.btnClean_Click);
            // 
            // labelEx2
            // 
            this.labelEx2.AutoSize = true;
            this.labelEx2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.labelEx2.Location = new System.Drawing.Point(29, 198);
            this.labelEx2.Name = "labelEx2";
            this.labelEx2.Size = new System.Drawing.Size(266, 17);
            this.labelEx2.TabIndex = 11;
            this.labelEx2.Text = "The process may take up to few minutes.";
            // 
            // labelEx1
            // 
            this.labelEx1.AutoSize = true;
            this.labelEx1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.labelEx1.Location = new System.Drawing.Point(29, 149);
            this.labelEx1.Name = "labelEx1";
            this.labelEx1.Size = new System.Drawing.Size(503, 34);
            this.labelEx1.TabIndex = 10;
            this.labelEx1.Text = "Please note that diagnostic information and logs are deleted as well, and if you\r\n" +
    "want to troubleshoot certain issues this option is NOT recommended.";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label1.Location = new System.Drawing.Point(29, 98);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(502, 34);
            this.label1.TabIndex = 9;
            this.label1.Text = "By pressing the “Clean Cache” button below you may delete non-essential files\r\n" +
    "that DriverHound stores on disk.";
            // 
            // btnBack
            // 
            this.btnBack.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnBack.BackgroundImage")));
            this.btnBack.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnBack.Location = new System.Drawing.Point(397, 342);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(109, 37);
            this.btnBack.TabIndex = 13;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // ClearCache
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.btnClean);
            this.Controls.Add(this.labelEx2);
            this.Controls.Add(this.labelEx1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.statusBar);
            this.Name = "ClearCache";
            this.Size = new System.Drawing.Size(577, 396);
            ((System.ComponentModel.ISupportInitialize)(this.btnClean)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.BackgroundWorker workerClean;
        private DriverHoundApp.Controls.StatusBar statusBar;
        private System.Windows.Forms.PictureBox btnClean;
        private Cytebex.DriverHound.UI.LabelEx labelEx2;
        private Cytebex.DriverHound.UI.LabelEx labelEx1;
        private Cytebex.DriverHound.UI.LabelEx label1;
        private DriverHoundApp.Controls.BackButton btnBack;
    }
}
