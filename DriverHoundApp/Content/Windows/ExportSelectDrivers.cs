/*
 * Runs the driver-selection step of a Windows export: showing it blocks the screen and starts an
 * upgrade scan, and the scan's completion unblocks it and enables the Next button. On Next, the
 * checked drivers are stored in DataHolder, and a background worker sends an upgrade request for
 * their devices, with the target OS taken from DataHolder. The reply's device drivers are also
 * saved to DataHolder. On completion the screen is unblocked and the UI redirects to the next
 * step, or, after an error, shows an offline dialog whose result picks the redirect. Each
 * ScreenBlocker.MakeInactive here is undone by MakeActive in the matching completion handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DriverHoundApp.Dialogs;
using DriverHoundApp.Helpers;
using Cytebex.DriverHound.ClientConnection;
using Cytebex.DriverHound.CommonEntities;
using Cytebex.DriverHound.Configuration;
using Cytebex.DriverHound.DataHolder;
using Cytebex.DriverHound.DriverManagement;
using Cytebex.DriverHound.DriverStore;
using Cytebex.DriverHound.UI.Scan;
using Cytebex.Utils.Log;
using Cytebex.Utils.UILib;

namespace DriverHoundApp.Content.Windows
{
    public class ExportSelectDrivers : Cytebex.Utils.UILib.ContentControl
    {
        private System.ComponentModel.IContainer components;
        private DriverHoundApp.Controls.StatusBar statusBar1;
        private DriverHoundApp.Controls.NextButton nextButton1;
        private Cytebex.DriverHound.UI.Scan.ScanDriversControl scanDriversControl;
        private System.ComponentModel.BackgroundWorker backgroundWorker;

        public ExportSelectDrivers()
        {
            this.InitializeComponent();

            // This handler is what unblocks the screen and enables Next after the scan started in
            // NowWillShow.
            this.scanDriversControl.ScanCompleted += new EventHandler(scanDriversControl_ScanCompleted);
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportSelectDrivers));
            this.scanDriversControl = new Cytebex.DriverHound.UI.Scan.ScanDriversControl();
            this.nextButton1 = new DriverHoundApp.Controls.NextButton();
            this.statusBar1 = new DriverHoundApp.Controls.StatusBar();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // scanDriversControl
            // 
            this.scanDriversControl.BackColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.scanDriversControl.CheckBoxes = true;
            this.scanDriversControl.CheckedDrivers = null;
            this.scanDriversControl.DriverRequestObject = null;
            this.scanDriversControl.FoundDrivers = null;
            this.scanDriversControl.IndexFileName = null;
            this.scanDriversControl.Location = new System.Drawing.Point(10, 75);
            this.scanDriversControl.MultiSelect = false;
            this.scanDriversControl.Name = "scanDriversControl";
            this.scanDriversControl.SelectedDrivers = ((System.Collections.Generic.List<Cytebex.DriverHound.CommonEntities.ScanDriverItem>)(resources.GetObject("scanDriversControl.SelectedDrivers")));
            this.scanDriversControl.Size = new System.Drawing.Size(533, 232);
            this.scanDriversControl.TabIndex = 3;
            this.scanDriversControl.UseIndex = false;
            // 
            // nextButton1
            // 
            this.nextButton1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("nextButton1.BackgroundImage")));
            this.nextButton1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.nextButton1.Grayed = false;
            this.nextButton1.Location = new System.Drawing.Point(397, 342);
            this.nextButton1.Name = "nextButton1";
            this.nextButton1.Size = new System.Drawing.Size(109, 37);
            this.nextButton1.TabIndex = 1;
            this.nextButton1.Click += new System.EventHandler(this.nextButton1_Click);
            // 
            // statusBar1
            // 
            this.statusBar1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("statusBar1.BackgroundImage")));
            this.statusBar1.Font = new System.Drawing.Font("Myriad Web Pro", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.statusBar1.ForeColor = System.Drawing.Color.FromArgb(255, 153, 0);
            this.statusBar1.IsGrayed = false;
            this.statusBar1.ItemType = DriverHoundApp.Controls.StatusItemType.Text;
            this.statusBar1.Location = new System.Drawing.Point(10, 13);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new System.Drawing.Size(533, 55);
            this.statusBar1.Status = "Select Drivers To Migrate...";
            this.statusBar1.StatusImage = null;
            this.statusBar1.StatusText = "Step 2:";
            this.statusBar1.TabIndex = 0;
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
            this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
            // 
            // ExportSelectDrivers
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.scanDriversControl);
            this.Controls.Add(this.nextButton1);
            this.Controls.Add(this.statusBar1);
            this.Name = "ExportSelectDrivers";
            this.Size = new System.Drawing.Size(577, 396);
            this.ResumeLayout(false);
        }

        protected override void NowWillShow()
        {
            Helpers.ScreenBlocker.MakeInactive("Please Wait, Scanning Devices...");
            // Clearing first drops results from an earlier showing, so the list holds only this
            // scan's devices.
            this.scanDriversControl.Clear();
            this.scanDriversControl.StartScan(true, ScanType.Upgrade);
        }

        private void scanDriversControl_ScanCompleted(object sender, EventArgs e)
        {
            Helpers.ScreenBlocker.MakeActive();
            this.nextButton1.Enabled = true;
        }

        private void nextButton1_Click(object sender, EventArgs e)
        {
            // save selected info to DataHolder
            DataHolder.DriversForWindowsExport = this.scanDriversControl.CheckedDrivers;
            
            Helpers.ScreenBlocker.MakeInactive("Please Wait, Checking Drivers...");
            
            // send request to check for updated drivers
            this.backgroundWorker.RunWorkerAsync();
        }

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var connection = new Connection();

            var selDevices = new List<Device>();
            // Each checked item adds its device to the request, in list order.
            foreach (var selDriver in DataHolder.DriversForWindowsExport)
            {
                var dev = selDriver.DeviceInstance;
                if (dev.CurrentDriver != null)
                {
                    // This changes the shared device objects in place, so after the request their
                    // current driver has a default date and no version.
                    dev.CurrentDriver.CurrentDriverDate = new DateTime();
                    dev.CurrentDriver.CurrentDriverVersion = null;
                }

                selDevices.Add(dev);
            }

            var driverRequest = new DriverRequest
            {
                Operation = RequestType.Upgrade,
                OperationSpecified = true,
                System = new SystemInfo(),
                Id = (Guid.NewGuid()).ToString(),
                Devices = selDevices.ToArray()
            };
            // This replaces the empty SystemInfo set in the initializer, using the upgrade OS
            // major, minor and architecture from DataHolder.
            driverRequest.System = new SystemInfo
            {
                Instance = AppPathes.InstanceID,
                Os = new OsInfo
                {
                    Major = DataHolder.UpgradeOSVersionMajor,
                    MajorSpecified = true,
                    Minor = DataHolder.UpgradeOSVersionMinor,
                    MinorSpecified = true,
                    Arch = DataHolder.UpgradeOSArch
                }
            };

            // An exception here, or from reading a null reply on the next line, ends DoWork and
            // reaches RunWorkerCompleted as e.Error.
            var driverRes = connection.CheckNewDrivers(string.Empty, driverRequest, true);

            DataHolder.DownloadDriversForWindowsExport = driverRes.DeviceDrivers;
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Unblocking comes first so that it happens on both the error and success paths.
            Helpers.ScreenBlocker.MakeActive();

            // check for errors
            if (e.Error != null) 
            {
                Logger.LogException(e.Error);
                var ConnectFailedDialog = new WinExportOfflineDialog();
                var res = ConnectFailedDialog.ShowDialog(this);

                // Retry leads to one redirect target, and every other result, including closing
                // the dialog, leads to the default one.
                switch (res)
			    {
			    case DialogResult.Retry:
                    UIManager.Instance.UIRedirect("backup_WinExportSelectDrivers");
                    break;
                default:
                    UIManager.Instance.UIRedirect("backup_CreatePackage");
                    break;
			    }
                return;
            }

            // Reached only when DoWork finished without an exception.
            UIManager.Instance.UIRedirect("backup_WinExportSelectFile");
        }
    }
}
