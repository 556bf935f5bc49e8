/*
 * Confirms that no newer drivers were found. When reached from the scan screen, each showing
 * appends one empty Scan-type result to the scan history file, the same path ScanHistory displays.
 * When reached from any other screen, it sends the user straight back to the scan. Done leads to
 * the dashboard.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DriverHoundApp.Controls;
using DriverHoundApp.Helpers;
using Cytebex.DriverHound;
using Cytebex.DriverHound.CommonEntities;
using Cytebex.DriverHound.Configuration;
using Cytebex.DriverHound.DataAccess;
using Cytebex.DriverHound.DataHolder;
using Cytebex.DriverHound.DriverStore;
using Cytebex.DriverHound.UI;
using Cytebex.Utils.Log;
using Cytebex.Utils.UILib;

namespace DriverHoundApp.Content.DriverScan
{
    /// <summary>
    /// Shown when a scan finds no newer drivers. Each time it is shown, it records a scan entry in
    /// the installation history.
    /// </summary>
    public class UpToDate : ContentControl
    {
        public UpToDate()
        {
            InitializeComponent();
            // Image and status text are set here because InitializeComponent leaves them null and
            // empty.
            statusBar1.StatusImage=DriverHoundApp.Layout.completed;
            statusBar1.Status = "No Newer Drivers Were Found";
            btnDone.Image = DriverHoundApp.Layout.done_button;
        }

        protected override void NowWillShow()
        {
            // Redirects only when a previous screen exists and it was not the scan screen, before
            // anything is recorded. With no previous screen, this page stays put.
            if (UIManager.Instance.PreviousContent != null && UIManager.Instance.PreviousContent.Code != "driverScan_Scan")
            {
                UIManager.Instance.UIRedirect("driverScan_Scan");
                return;
            }

            // Each showing after a scan appends one entry to the history file. The entry has an empty
            // driver list and the current scan session ID, so a scan that installs nothing is still
            // recorded.
            var historyManager = new ScanHistoryManager();
            // ScanHistory reads this same ItemType.ScanHistoryFilePath path.
            var historyFile = AppPathes.GetPath(ItemType.ScanHistoryFilePath);
            // Date is local time taken when the page is shown, not when the scan finished.
            var history = new InstallationResult()
            {
                Date = DateTime.Now,
                Drivers = new List<DriverInstallationInfo>(),
                Type = InstallationType.Scan,
                SessionID = DataHolder.ScanSessionID,
                InstanceID = AppPathes.InstanceID
            };
            // AppendResults takes a list, so the single entry is wrapped in one.
            historyManager.AppendResults(historyFile, new List<InstallationResult>
            {
                history
            });
        }



        private void btnDone_Click(object sender, EventArgs e)
        {
            // Done goes to the dashboard rather than back to the scan.
            UIManager.Instance.UIRedirect("driverDashboard_Dashboard");
        }

        private System.ComponentModel.IContainer components = null;
        private DriverHoundApp.Controls.StatusBar statusBar1;
        private Cytebex.DriverHound.UI.LabelEx labelEx1;
        private System.Windows.Forms.PictureBox btnDone;
        private Cytebex.DriverHound.UI.LabelEx labelEx2;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpToDate));
            this.btnDone = new System.Windows.Forms.PictureBox();
            this.labelEx2 = new Cytebex.DriverHound.UI.LabelEx();
            this.labelEx1 = new Cytebex.DriverHound.UI.LabelEx();
            this.statusBar1 = new DriverHoundApp.Controls.StatusBar();
            ((System.ComponentModel.ISupportInitialize)(this.btnDone)).BeginInit();
            this.SuspendLayout();
            // 
            // btnDone
            // 
            this.btnDone.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnDone.Location = new System.Drawing.Point(239, 255);
            this.btnDone.Name = "btnDone";
            this.btnDone.Size = new System.Drawing.Size(109, 37);
            this.btnDone.TabIndex = 2;
            this.btnDone.TabStop = false;
            this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
            // 
            // labelEx2
            // 
            this.labelEx2.Font = new System.Drawing.Font("Myriad Web Pro Condensed", 24F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelEx2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(174)))), ((int)(((byte)(123)))));
            this.labelEx2.Location = new System.Drawing.Point(5, 175);
            this.labelEx2.Name = "labelEx2";
            this.labelEx2.Size = new System.Drawing.Size(545, 33);
            this.labelEx2.TabIndex = 3;
            this.labelEx2.Text = "Your System Drivers Are Up to Date!";
            this.labelEx2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelEx1
            // 
            this.labelEx1.Font = new System.Drawing.Font("Myriad Web Pro Condensed", 24F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelEx1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(174)))), ((int)(((byte)(123)))));
            this.labelEx1.Location = new System.Drawing.Point(0, 145);
            this.labelEx1.Name = "labelEx1";
            this.labelEx1.Size = new System.Drawing.Size(545, 29);
            this.labelEx1.TabIndex = 1;
            this.labelEx1.Text = "Congratulations!\r\n";
            this.labelEx1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // statusBar1
            // 
            this.statusBar1.Font = new System.Drawing.Font("Myriad Web Pro", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.statusBar1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(153)))), ((int)(((byte)(0)))));
            this.statusBar1.IsGrayed = false;
            this.statusBar1.ItemType = DriverHoundApp.Controls.StatusItemType.Image;
            this.statusBar1.Location = new System.Drawing.Point(10, 13);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new System.Drawing.Size(533, 55);
            this.statusBar1.Status = "";
            this.statusBar1.StatusImage = null;
            this.statusBar1.StatusText = "";
            this.statusBar1.TabIndex = 0;
            // 
            // UpToDate
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.labelEx2);
            this.Controls.Add(this.btnDone);
            this.Controls.Add(this.statusBar1);
            this.Controls.Add(this.labelEx1);
            this.Name = "UpToDate";
            this.Size = new System.Drawing.Size(545, 409);
            ((System.ComponentModel.ISupportInitialize)(this.btnDone)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
