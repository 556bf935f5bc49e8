namespace DriverHoundApp.Content.Backup
{
    partial class IndexCompleted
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IndexCompleted));
            this.statusBar1 = new DriverHoundApp.Controls.StatusBar();
            this.SuspendLayout();
            // 
            // statusBar1
            // 
            this.statusBar1.Font = new System.Drawing.Font("Myriad Web Pro", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.statusBar1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(153)))), ((int)(((byte)(0)))));
            this.statusBar1.ItemType = DriverHoundApp.Controls.StatusItemType.Image;
            this.statusBar1.Location = new System.Drawing.Point(10, 13);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new System.Drawing.Size(533, 55);
            this.statusBar1.Status = "Index Completed!";
            this.statusBar1.StatusImage = null;
            this.statusBar1.StatusText = "Step 3:";
            this.statusBar1.TabIndex = 0;
            // 
            // IndexCompleted
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.statusBar1);
            this.Name = "IndexCompleted";
            this.Size = new System.Drawing.Size(577, 396);
            this.ResumeLayout(false);

        }

        #endregion

        private DriverHoundApp.Controls.StatusBar statusBar1;
    }
}
