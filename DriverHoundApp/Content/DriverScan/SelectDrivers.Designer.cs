namespace DriverHoundApp.Content.DriverScan
{
    partial class SelectDrivers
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectDrivers));
            this.statusBar1 = new DriverHoundApp.Controls.StatusBar();
            this.downloadButton1 = new DriverHoundApp.Controls.DownloadButton();
            this.lblDriversCount = new Cytebex.DriverHound.UI.LabelEx();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.treeUpdates = new Cytebex.DriverHound.UI.Tree.ExtendedTreeView();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusBar1
            // 
            this.statusBar1.IsGrayed = false;
            this.statusBar1.ItemType = DriverHoundApp.Controls.StatusItemType.Text;
            this.statusBar1.Location = new System.Drawing.Point(10, 13);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new System.Drawing.Size(533, 55);
            this.statusBar1.Status = "Select Drivers To Update";
            this.statusBar1.StatusImage = null;
            this.statusBar1.StatusText = "Step 2:";
            this.statusBar1.TabIndex = 0;
            // 
            // downloadButton1
            // 
            this.downloadButton1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("downloadButton1.BackgroundImage")));
            this.downloadButton1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.downloadButton1.Location = new System.Drawing.Point(271, 342);
            this.downloadButton1.Name = "downloadButton1";
            this.downloadButton1.Size = new System.Drawing.Size(226, 37);
            this.downloadButton1.TabIndex = 0;
            this.downloadButton1.Click += new System.EventHandler(this.nextButton1_Click);
            // 
            // lblDriversCount
            // 
            this.lblDriversCount.BackColor = System.Drawing.Color.Transparent;
            this.lblDriversCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 26F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblDriversCount.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.lblDriversCount.Location = new System.Drawing.Point(22, 345);
            this.lblDriversCount.Margin = new System.Windows.Forms.Padding(0);
            this.lblDriversCount.Name = "lblDriversCount";
            this.lblDriversCount.Size = new System.Drawing.Size(51, 34);
            this.lblDriversCount.TabIndex = 13;
            this.lblDriversCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(17, 331);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(211, 39);
            this.pictureBox1.TabIndex = 12;
            this.pictureBox1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.treeUpdates);
            this.panel1.Location = new System.Drawing.Point(10, 75);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(531, 223);
            this.panel1.TabIndex = 15;
            // 
            // treeUpdates
            // 
            this.treeUpdates.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeUpdates.CheckBoxCheckedImage = null;
            this.treeUpdates.CheckBoxes = true;
            this.treeUpdates.CheckBoxMixedImage = null;
            this.treeUpdates.CheckBoxUncheckedImage = null;
            this.treeUpdates.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.treeUpdates.IconsOffset = 5;
            this.treeUpdates.Indent = 19;
            this.treeUpdates.ItemHeight = 25;
            this.treeUpdates.Location = new System.Drawing.Point(0, 5);
            this.treeUpdates.MinusImage = null;
            this.treeUpdates.Name = "treeUpdates";
            this.treeUpdates.PlusImage = null;
            this.treeUpdates.Size = new System.Drawing.Size(524, 207);
            this.treeUpdates.TabIndex = 14;
            this.treeUpdates.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeUpdates_NodeMouseClick);
            // 
            // SelectDrivers
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblDriversCount);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.downloadButton1);
            this.Controls.Add(this.statusBar1);
            this.Name = "SelectDrivers";
            this.Size = new System.Drawing.Size(577, 396);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DriverHoundApp.Controls.StatusBar statusBar1;
        private DriverHoundApp.Controls.DownloadButton downloadButton1;
        private Cytebex.DriverHound.UI.LabelEx lblDriversCount;
        private System.Windows.Forms.PictureBox pictureBox1;
        private Cytebex.DriverHound.UI.Tree.ExtendedTreeView treeUpdates;
        private System.Windows.Forms.Panel panel1;
    }
}
