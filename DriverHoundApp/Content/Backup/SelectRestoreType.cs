/*
 * Offers three restore sources as radio buttons, each with an icon that selects it when clicked,
 * and stores the choice in DataHolder.BackupType when Next is clicked. Each time the screen is
 * shown, the choice goes back to the internal backup. Next stores the type first and then checks
 * registration. If the app is not registered, it asks for registration and stays on this screen.
 * Otherwise it redirects to the internal-backup screen, or to the screen shared by file and CD/DVD
 * restores.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cytebex.DriverHound.CommonEntities;
using Cytebex.DriverHound.Configuration;
using Cytebex.DriverHound.DataHolder;
using Cytebex.Utils.UILib;
using DriverHoundApp.Controls;
using Cytebex.DriverHound.UI;


namespace DriverHoundApp.Content.Backup
{
    /// <summary>
    /// Restore wizard step that records the chosen backup source and requires activation before
    /// moving on.
    /// </summary>
    public class SelectRestoreType : ContentControl
    {

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit Dispose call, while the base
            // cleanup runs either way.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private System.ComponentModel.IContainer components;
        private DriverHoundApp.Controls.StatusBar statusBar1;
        private DriverHoundApp.Controls.NextButton nextButton1;
        private RadioButton rbInternal;
        private RadioButton rbFile;
        private RadioButton rbCD;
        private PictureBox pbCD;
        private PictureBox pbFile;
        private PictureBox pbInternal;
        private LabelEx label1;
        private LabelEx label2;
        private LabelEx label3;
        private LabelEx label4;
        private LabelEx label5;
        private LabelEx label6;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectRestoreType));
            this.rbInternal = new System.Windows.Forms.RadioButton();
            this.rbFile = new System.Windows.Forms.RadioButton();
            this.rbCD = new System.Windows.Forms.RadioButton();
            this.pbInternal = new System.Windows.Forms.PictureBox();
            this.pbFile = new System.Windows.Forms.PictureBox();
            this.pbCD = new System.Windows.Forms.PictureBox();
            this.nextButton1 = new DriverHoundApp.Controls.NextButton();
            this.statusBar1 = new DriverHoundApp.Controls.StatusBar();
            this.label1 = new Cytebex.DriverHound.UI.LabelEx();
            this.label2 = new Cytebex.DriverHound.UI.LabelEx();
            this.label3 = new Cytebex.DriverHound.UI.LabelEx();
            this.label4 = new Cytebex.DriverHound.UI.LabelEx();
            this.label5 = new Cytebex.DriverHound.UI.LabelEx();
            this.label6 = new Cytebex.DriverHound.UI.LabelEx();
            ((System.ComponentModel.ISupportInitialize)(this.pbInternal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCD)).BeginInit();
            this.SuspendLayout();
            // 
            // rbInternal
            // 
            this.rbInternal.AutoSize = true;
            this.rbInternal.Checked = true;
            this.rbInternal.Location = new System.Drawing.Point(15, 110);
            this.rbInternal.Name = "rbInternal";
            this.rbInternal.Size = new System.Drawing.Size(14, 13);
            this.rbInternal.TabIndex = 2;
            this.rbInternal.TabStop = true;
            this.rbInternal.UseVisualStyleBackColor = true;
            // 
            // rbFile
            // 
            this.rbFile.AutoSize = true;
            this.rbFile.Location = new System.Drawing.Point(15, 174);
            this.rbFile.Name = "rbFile";
            this.rbFile.Size = new System.Drawing.Size(14, 13);
            this.rbFile.TabIndex = 3;
            this.rbFile.UseVisualStyleBackColor = true;
            // 
            // rbCD
            // 
            this.rbCD.AutoSize = true;
            this.rbCD.Location = new System.Drawing.Point(15, 240);
            this.rbCD.Name = "rbCD";
            this.rbCD.Size = new System.Drawing.Size(14, 13);
            this.rbCD.TabIndex = 4;
            this.rbCD.UseVisualStyleBackColor = true;
            // 
            // pbInternal
            // 
            this.pbInternal.Location = new System.Drawing.Point(38, 99);
            this.pbInternal.Name = "pbInternal";
            this.pbInternal.Size = new System.Drawing.Size(45, 45);
            this.pbInternal.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbInternal.TabIndex = 7;
            this.pbInternal.TabStop = false;
            this.pbInternal.Click += new System.EventHandler(this.pbInternal_Click);
            // 
            // pbFile
            // 
            this.pbFile.Location = new System.Drawing.Point(38, 161);
            this.pbFile.Name = "pbFile";
            this.pbFile.Size = new System.Drawing.Size(45, 45);
            this.pbFile.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbFile.TabIndex = 6;
            this.pbFile.TabStop = false;
            this.pbFile.Click += new System.EventHandler(this.pbFile_Click);
            // 
            // pbCD
            // 
            this.pbCD.Location = new System.Drawing.Point(38, 225);
            this.pbCD.Name = "pbCD";
            this.pbCD.Size = new System.Drawing.Size(45, 45);
            this.pbCD.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbCD.TabIndex = 5;
            this.pbCD.TabStop = false;
            this.pbCD.Click += new System.EventHandler(this.pbCD_Click);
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
            this.statusBar1.Font = new System.Drawing.Font("Myriad Web Pro", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.statusBar1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(153)))), ((int)(((byte)(0)))));
            this.statusBar1.ItemType = DriverHoundApp.Controls.StatusItemType.Text;
            this.statusBar1.Location = new System.Drawing.Point(10, 13);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new System.Drawing.Size(533, 55);
            this.statusBar1.Status = "Select Restore Type...";
            this.statusBar1.StatusImage = null;
            this.statusBar1.StatusText = "Step 1:";
            this.statusBar1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Myriad Web Pro", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.label1.Location = new System.Drawing.Point(90, 119);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(381, 14);
            this.label1.TabIndex = 8;
            this.label1.Text = "Select this option to create restorable backup point within DriverHound";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Myriad Web Pro", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(101)))), ((int)(((byte)(71)))));
            this.label2.Location = new System.Drawing.Point(90, 99);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(358, 21);
            this.label2.TabIndex = 9;
            this.label2.Text = "Restore From Internal Application Backup";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Myriad Web Pro", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(101)))), ((int)(((byte)(71)))));
            this.label3.Location = new System.Drawing.Point(90, 165);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(222, 21);
            this.label3.TabIndex = 10;
            this.label3.Text = "Restore From File Backup";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Myriad Web Pro", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.label4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(101)))), ((int)(((byte)(71)))));
            this.label4.Location = new System.Drawing.Point(90, 231);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(195, 21);
            this.label4.TabIndex = 11;
            this.label4.Text = "Restore From CD/DVD";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Myriad Web Pro", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.label5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.label5.Location = new System.Drawing.Point(90, 251);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(282, 14);
            this.label5.TabIndex = 12;
            this.label5.Text = "Select this option to create a backup on a CD or DVD";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Myriad Web Pro", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.label6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.label6.Location = new System.Drawing.Point(90, 185);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(361, 14);
            this.label6.TabIndex = 13;
            this.label6.Text = "Select this option to save drivers to a file location or portable device";
            // 
            // SelectRestoreType
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pbInternal);
            this.Controls.Add(this.pbFile);
            this.Controls.Add(this.pbCD);
            this.Controls.Add(this.rbCD);
            this.Controls.Add(this.rbFile);
            this.Controls.Add(this.rbInternal);
            this.Controls.Add(this.nextButton1);
            this.Controls.Add(this.statusBar1);
            this.Name = "SelectRestoreType";
            this.Size = new System.Drawing.Size(577, 396);
            ((System.ComponentModel.ISupportInitialize)(this.pbInternal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCD)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion

        public SelectRestoreType()
        {
            InitializeComponent();
            // The PictureBoxes exist only after InitializeComponent, so the icons are assigned
            // here. Their AutoSize mode then resizes each box to its image, replacing the 45 by 45
            // designer size.
            pbInternal.Image = DriverHoundApp.Layout.restoreInternal_icon;
            pbFile.Image = DriverHoundApp.Layout.restoreFile_icon;
            pbCD.Image = DriverHoundApp.Layout.restoreCD_icon;
        }
        /// <summary>
        /// Resets the choice to the internal backup each time the screen is shown, so an earlier
        /// pick does not carry over.
        /// </summary>
        override protected void NowWillShow()
        {
            this.rbInternal.Checked = true;
        }

        /// <summary>
        /// BackupType is read again from the radios on every click, so a click after registration
        /// stores whatever is checked at that moment, not the value from an earlier click.
        /// </summary>
        private void nextButton1_Click(object sender, EventArgs e)
        {
            // The radio buttons share one container and exclude each other, so only one of these
            // assignments takes effect.
            if (rbCD.Checked)
            {
                DataHolder.BackupType = BackupType.CD;
            }
            if (rbFile.Checked)
            {
                DataHolder.BackupType = BackupType.File;
            }
            if (rbInternal.Checked)
            {
                DataHolder.BackupType = BackupType.Internal;
            }

            // The backup type is already stored when registration is requested. Without validation
            // the screen stays put.
            if (AppRegistration.Validate() != RegistartionState.Registered)
            {
                AppRegistration.RequestRegistration(this);
                // Leaving without a redirect means the user must click Next again, which repeats
                // both the store and the validation.
                return;
            }

            // File and CD/DVD share one selection screen; only internal backups get their own.
            UIManager.Instance.UIRedirect(
                DataHolder.BackupType == BackupType.Internal ? "restore_InternalBackup" : "restore_SelectRestore");
        }

        /// <summary>
        /// Clicking an icon selects the radio button beside it.
        /// </summary>
        private void pbInternal_Click(object sender, EventArgs e)
        {
            this.rbInternal.Checked = true;
        }

        /// <summary>
        /// Checking one radio clears the others in the same container, so no handler needs to
        /// uncheck anything.
        /// </summary>
        private void pbFile_Click(object sender, EventArgs e)
        {
            this.rbFile.Checked = true;
        }

        private void pbCD_Click(object sender, EventArgs e)
        {
            this.rbCD.Checked = true;
        }
    }
}
