namespace DriverHoundApp.Content.Index
{
    partial class OpenIndexSelectFile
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpenIndexSelectFile));
            this.txtSelectedFile = new System.Windows.Forms.TextBox();
            this.btnSelectFolder = new DriverHoundApp.Controls.CustomButton();
            this.customHeaderLabel1 = new DriverHoundApp.Controls.CustomHeaderLabel();
            this.statusBar1 = new DriverHoundApp.Controls.StatusBar();
            this.nextButton1 = new DriverHoundApp.Controls.NextButton();
            this.dlgOpenIndexFile = new System.Windows.Forms.OpenFileDialog();
            this.SuspendLayout();
            // 
            // txtSelectedFile
            // 
            this.txtSelectedFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSelectedFile.BackColor = System.Drawing.Color.White;
            this.txtSelectedFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.txtSelectedFile.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.txtSelectedFile.Location = new System.Drawing.Point(22, 106);
            this.txtSelectedFile.Name = "txtSelectedFile";
            this.txtSelectedFile.ReadOnly = true;
            this.txtSelectedFile.Size = new System.Drawing.Size(520, 24);
            this.txtSelectedFile.TabIndex = 2;
            // 
            // btnSelectFolder
            // 
            this.btnSelectFolder.Active = false;
            this.btnSelectFolder.BackColor = System.Drawing.Color.White;
            this.btnSelectFolder.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnSelectFolder.BackgroundImage")));
            this.btnSelectFolder.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSelectFolder.Location = new System.Drawing.Point(382, 136);
            this.btnSelectFolder.Name = "btnSelectFolder";
            this.btnSelectFolder.Size = new System.Drawing.Size(161, 28);
            this.btnSelectFolder.TabIndex = 3;
            this.btnSelectFolder.Click += new System.EventHandler(this.btnSelectFolder_Click);
            // 
            // customHeaderLabel1
            // 
            this.customHeaderLabel1.AutoSize = true;
            this.customHeaderLabel1.Font = new System.Drawing.Font("Myriad Web Pro", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.customHeaderLabel1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(101)))), ((int)(((byte)(71)))));
            this.customHeaderLabel1.Location = new System.Drawing.Point(19, 86);
            this.customHeaderLabel1.Name = "customHeaderLabel1";
            this.customHeaderLabel1.Size = new System.Drawing.Size(142, 16);
            this.customHeaderLabel1.TabIndex = 1;
            this.customHeaderLabel1.Text = "Index File Location:";
            // 
            // statusBar1
            // 
            this.statusBar1.Font = new System.Drawing.Font("Myriad Web Pro", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.statusBar1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(153)))), ((int)(((byte)(0)))));
            this.statusBar1.ItemType = DriverHoundApp.Controls.StatusItemType.Text;
            this.statusBar1.Location = new System.Drawing.Point(10, 13);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new System.Drawing.Size(533, 55);
            this.statusBar1.Status = "Select Index File...";
            this.statusBar1.StatusImage = null;
            this.statusBar1.StatusText = "Step 1:";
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
            // dlgOpenIndexFile
            // 
            this.dlgOpenIndexFile.DefaultExt = "dhi";
            this.dlgOpenIndexFile.Filter = "Index files|*.dhi";
            // 
            // OpenIndexSelectFile
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.nextButton1);
            this.Controls.Add(this.btnSelectFolder);
            this.Controls.Add(this.txtSelectedFile);
            this.Controls.Add(this.customHeaderLabel1);
            this.Controls.Add(this.statusBar1);
            this.Name = "OpenIndexSelectFile";
            this.Size = new System.Drawing.Size(545, 409);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DriverHoundApp.Controls.StatusBar statusBar1;
        private DriverHoundApp.Controls.CustomHeaderLabel customHeaderLabel1;
        private System.Windows.Forms.TextBox txtSelectedFile;
        private DriverHoundApp.Controls.CustomButton btnSelectFolder;
        private DriverHoundApp.Controls.NextButton nextButton1;
        private System.Windows.Forms.OpenFileDialog dlgOpenIndexFile;

    }
}
