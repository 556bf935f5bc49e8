/*
 * Scans installed drivers into a checkbox list, lets the user pick some, and removes the picked
 * drivers with DriverRemover on a BackgroundWorker. The screen is blocked from the start of each
 * scan until ScanCompleted. It is also blocked from Next until the rescan after removal completes,
 * because the completion handler calls NowWillShow again. The worker's handlers are attached once
 * in the constructor and reused for every removal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DriverHoundApp.Helpers;
using Cytebex.DriverHound.CommonEntities;
using Cytebex.DriverHound.DriverManagement;
using Cytebex.DriverHound.DriverStore;
using Cytebex.DriverHound.UI.Scan;
using Cytebex.Utils.Log;
using Cytebex.Utils.UILib;

namespace DriverHoundApp.Content.DriverScan
{
    /// <summary>
    /// Step 2 of driver management. It scans the drivers, lets the user check the ones to delete,
    /// then removes them on a worker thread and scans again.
    /// </summary>
    public class RemoveDrivers : ContentControl
    {
        private BackgroundWorker removeWorker = new BackgroundWorker();

        public RemoveDrivers()
        {
            InitializeComponent();
            scanDriversControl.ScanCompleted += new EventHandler(scanDriversControl_ScanCompleted);
            removeWorker.DoWork += new DoWorkEventHandler(removeWorker_DoWork);
            removeWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(removeWorker_RunWorkerCompleted);
        }

        protected override void NowWillShow()
        {
            // The screen stays blocked until ScanCompleted reactivates it.
            ScreenBlocker.MakeInactive("Scanning Drivers, Please Wait...");
            scanDriversControl.Clear();
            // Clear empties the previous results before the new scan fills the list again.
            scanDriversControl.StartScan(true, ScanType.Scan);
        }

        void scanDriversControl_ScanCompleted(object sender, EventArgs e)
        {
            // The list checks every row; here none is removed until the user checks it.
            for (int i = 0; i < scanDriversControl.FoundDrivers.Count; i++)
            {
                scanDriversControl.CheckItem(i, false);
            }
            ScreenBlocker.MakeActive();
        }

        private void backButton_Click(object sender, EventArgs e)
        {
            UIManager.Instance.UIRedirect("driverScan_Manage");
        }

        private void nextButton_Click(object sender, EventArgs e)
        {
            var drivers = new List<Driver>();
            foreach (ScanDriverItem item in scanDriversControl.CheckedDrivers)
            {
                // The remover takes the device's first hardware id along with the driver's INF.
                item.DriverInstance.HardwareIds = item.DeviceInstance.HardwareIDs;
                drivers.Add(item.DriverInstance);
            }
            // With nothing checked, Next does nothing: the screen is not blocked and no worker
            // runs.
            if (drivers.Count == 0)
            {
                return;
            }
            ScreenBlocker.MakeInactive("Removing Drivers, Please Wait...");
            // The list is passed as the worker argument; DoWork runs off the UI thread and reads
            // only this list, not the controls.
            removeWorker.RunWorkerAsync(drivers);
        }

        void removeWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var remover = new DriverRemover();
            foreach (Driver driver in (List<Driver>)e.Argument)
            {
                // An exception from one removal ends the loop, so the later drivers are skipped,
                // and BackgroundWorker hands the exception to the completion handler as e.Error.
                remover.Remove(driver);
            }
        }

        void removeWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                // A failure is only logged; the rescan below runs either way, so the list shows
                // the drivers still found.
                Logger.LogException(e.Error);
            }
            // The scan shows the drivers left.
            NowWillShow();
        }

        private System.ComponentModel.IContainer components = null;
        private DriverHoundApp.Controls.StatusBar statusBar1;
        private DriverHoundApp.Controls.NextButton nextButton1;
        private DriverHoundApp.Controls.BackButton backButton1;
        private Cytebex.DriverHound.UI.Scan.ScanDriversControl scanDriversControl;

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
            this.scanDriversControl = new Cytebex.DriverHound.UI.Scan.ScanDriversControl();
            this.backButton1 = new DriverHoundApp.Controls.BackButton();
            this.nextButton1 = new DriverHoundApp.Controls.NextButton();
            this.statusBar1 = new DriverHoundApp.Controls.StatusBar();
            this.SuspendLayout();
            // 
            // scanDriversControl
            // 
            this.scanDriversControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.scanDriversControl.CheckBoxes = true;
            this.scanDriversControl.IndexFileName = null;
            this.scanDriversControl.Location = new System.Drawing.Point(18, 75);
            this.scanDriversControl.MultiSelect = false;
            this.scanDriversControl.Name = "scanDriversControl";
            this.scanDriversControl.Size = new System.Drawing.Size(514, 232);
            this.scanDriversControl.TabIndex = 3;
            this.scanDriversControl.UseIndex = false;
            // 
            // backButton1
            // 
            this.backButton1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.backButton1.Location = new System.Drawing.Point(271, 342);
            this.backButton1.Name = "backButton1";
            this.backButton1.Size = new System.Drawing.Size(109, 37);
            this.backButton1.TabIndex = 2;
            this.backButton1.Click += new System.EventHandler(this.backButton_Click);
            // 
            // nextButton1
            // 
            this.nextButton1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.nextButton1.Grayed = false;
            this.nextButton1.Location = new System.Drawing.Point(397, 342);
            this.nextButton1.Name = "nextButton1";
            this.nextButton1.Size = new System.Drawing.Size(109, 37);
            this.nextButton1.TabIndex = 1;
            this.nextButton1.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // statusBar1
            // 
            this.statusBar1.Font = new System.Drawing.Font("Myriad Web Pro", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.statusBar1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(153)))), ((int)(((byte)(0)))));
            this.statusBar1.IsGrayed = false;
            this.statusBar1.ItemType = DriverHoundApp.Controls.StatusItemType.Text;
            this.statusBar1.Location = new System.Drawing.Point(10, 13);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new System.Drawing.Size(533, 55);
            this.statusBar1.Status = "Select Drivers To Remove";
            this.statusBar1.StatusImage = null;
            this.statusBar1.StatusText = "Step 2:";
            this.statusBar1.TabIndex = 0;
            // 
            // RemoveDrivers
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.scanDriversControl);
            this.Controls.Add(this.backButton1);
            this.Controls.Add(this.nextButton1);
            this.Controls.Add(this.statusBar1);
            this.Name = "RemoveDrivers";
            this.Size = new System.Drawing.Size(545, 409);
            this.ResumeLayout(false);
        }
    }
}
