/*
 * Shows a "Backup Completed!" status with the completed image and then returns the user to
 * backup_Backup. NowWillShow decides how: when the previous page was backup_SelectDrivers, it
 * starts a two-second timer whose tick stops it and redirects; from any other page it redirects at
 * once.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DriverHoundApp.Controls;
using Cytebex.DriverHound.CommonEntities;
using Cytebex.DriverHound.DataHolder;
using Cytebex.Utils.UILib;

namespace DriverHoundApp.Content.Backup
{
    public class BackupCompleted : ContentControl
    {
        private System.ComponentModel.IContainer components;
        private DriverHoundApp.Controls.StatusBar statusBar1;
        /// <summary>
        /// Stays null until the page is first shown after backup_SelectDrivers; NowWillShow
        /// replaces it on each such showing.
        /// </summary>
        private System.Windows.Forms.Timer redirectTimer;

        public BackupCompleted()
        {
            this.InitializeComponent();
            // Must follow InitializeComponent, which sets StatusImage to null; reversing the order
            // would leave the bar without the completed image.
            this.statusBar1.StatusImage = DriverHoundApp.Layout.completed;
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackupCompleted));
            this.statusBar1 = new DriverHoundApp.Controls.StatusBar();
            this.SuspendLayout();
            // 
            // statusBar1
            // 
            this.statusBar1.Font = new System.Drawing.Font("Myriad Web Pro", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.statusBar1.ForeColor = System.Drawing.Color.FromArgb(255, 153, 0);
            this.statusBar1.ItemType = DriverHoundApp.Controls.StatusItemType.Image;
            this.statusBar1.Location = new System.Drawing.Point(10, 13);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new System.Drawing.Size(533, 55);
            this.statusBar1.Status = "Backup Completed!";
            this.statusBar1.StatusImage = null;
            this.statusBar1.StatusText = "";
            this.statusBar1.TabIndex = 0;
            // 
            // BackupCompleted
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.statusBar1);
            this.Name = "BackupCompleted";
            this.Size = new System.Drawing.Size(577, 396);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// This page is meant to follow backup_SelectDrivers. Arriving from any other page sends
        /// the user straight back to backup_Backup.
        /// </summary>
        protected override void NowWillShow()
        {
            if (UIManager.Instance.PreviousContent.Code != "backup_SelectDrivers")
            {
                UIManager.Instance.UIRedirect("backup_Backup");
            }
            else 
            {
                if (UIManager.Instance.PreviousContent.Code == "backup_SelectDrivers")
                {
                    // A new timer is made on each showing. Its first tick, after 2000 ms, returns
                    // to backup_Backup.
                    redirectTimer = new Timer { Interval = 2000 };
                    redirectTimer.Start();
                    redirectTimer.Tick += new EventHandler(redirectTimer_Tick);
                }
            }
        }

        private void redirectTimer_Tick(object sender, EventArgs e)
        {
            // Stops the timer before redirecting so the redirect happens only once.
            redirectTimer.Stop();
            UIManager.Instance.UIRedirect("backup_Backup");
        }
    }
}
