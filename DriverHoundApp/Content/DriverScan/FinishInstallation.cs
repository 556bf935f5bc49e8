/*
 * Finishes a driver installation: it rescans the machine, records the state each installed driver
 * left, rolls back the drivers whose devices still report a problem, uploads the outcome and may
 * offer a restart. NowWillShow blocks the screen and starts backgroundWorker, whose DoWork picks
 * the rollback path. On OS major version 5 or lower, restoreControl replays the latest backup;
 * otherwise restoreWorker runs a Windows rollback per device. Both paths end in
 * restoreControl_RestoreCompleted, which rescans, fills the post-rollback fields and moves the UI
 * on. The installationResult field is shared across these steps, and a null Drivers list tells the
 * completion handler which path ran.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Cytebex.DriverHound.UI.Drivers;
using Cytebex.DriverHound.DriverStore;
using Cytebex.DriverHound.Configuration;
using Cytebex.Utils.Log;
using Cytebex.DriverHound.ClientConnection;
using CommonUtils.SystemUtils;
using Cytebex.DriverHound.DataHolder.DataAccess;
using Cytebex.DriverHound.DriverManagement;
using Cytebex.DriverHound.CommonEntities;
using DriverHoundApp.Helpers;
using Cytebex.DriverHound.DataHolder;
using Cytebex.DriverHound.DataAccess;

namespace DriverHoundApp.Content.DriverScan
{
    public partial class FinishInstallation : Cytebex.Utils.UILib.ContentControl
    {

        /// <summary>
        /// Used only on the backup-restore path; its RestoreResult feeds the completion handler's
        /// null-Drivers branch.
        /// </summary>
        private RestoreControl restoreControl = new RestoreControl();
        /// <summary>
        /// Replaced in backgroundWorker_DoWork, then filled by whichever rollback path runs, and
        /// uploaded at the end.
        /// </summary>
        private InstallationResult installationResult = new InstallationResult();

        public FinishInstallation()
        {

            InitializeComponent();
            // Routes a finished backup restore into the same completion method that restoreWorker
            // uses.
            restoreControl.RestoreCompleted += new RestoreCompletedEventHandler(restoreControl_RestoreCompleted);
        }


        protected override void NowWillShow()
        {
            // The screen stays blocked until backgroundWorker_RunWorkerCompleted sees an error or
            // restoreControl_RestoreCompleted releases it.
            ScreenBlocker.MakeInactive("Finishing driver installation...");
            backgroundWorker.RunWorkerAsync();
        }

        private void backgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {

            List<Device> scannedDevices = new List<Device>();
            // All devices from every category's search results are flattened into one list for
            // matching by Id.
            var scanRes = DeviceScanner.Instance.ScanDevices(Cytebex.DriverHound.DataHolder.DataAccess.CategoryManager.GetCategories(), true, ScanType.Scan, false);
            foreach (var devPair in scanRes.SearchResults)
            {
                scannedDevices.AddRange(devPair.Value);
            }

            IList<InstallationResult> results = new ScanHistoryManager().GetResults(AppPathes.GetPath(ItemType.ScanHistoryFilePath));
            InstallationResult lastInstallation = results.LastOrDefault();
            List<Device> newAttentionDevices = new List<Device>();
            if (lastInstallation != null)
            {
                foreach (var driver in lastInstallation.Drivers)
                {
                    string installDeviceID = driver.DeviceID;
                    // SingleOrDefault gives null when no scanned device has this Id and throws
                    // when two share it.
                    Device dev = scannedDevices.SingleOrDefault(dev1 => dev1.Id == installDeviceID);

                    if (dev != null && dev.HasProblem)
                    {
                        // Only devices from the most recent stored installation that still report
                        // a problem are handed to the rollback.
                        newAttentionDevices.Add(dev);
                    }
                }
            }

            // The last stored result is reused as the envelope for the upload. Clearing Drivers
            // marks that no rollback entries exist yet; restoreWorker_DoWork refills the list, and
            // the backup path leaves it null.
            installationResult = (lastInstallation ?? new InstallationResult());
            installationResult.Drivers = null;

            // Each history entry is matched against every scanned device, so if several share its
            // Id, the last one's values remain.
            for (int i = 0; i < DataHolder.ScanInstallHistory.Drivers.Count; i++)
            {
                var driver = DataHolder.ScanInstallHistory.Drivers[i];

                foreach (var dev in scannedDevices)
                {
                    if (dev.Id == driver.DeviceID)
                    {
                        DataHolder.ScanInstallHistory.Drivers[i].PostInstallDriverState = dev.HasProblem ? "FAIL" : "OK";
                        // ToFileTime converts local time to a UTC file time and throws if the
                        // result falls before the file-time epoch. A device left without a
                        // driver is sent as 0.
                        DataHolder.ScanInstallHistory.Drivers[i].PostInstallDriverDate = dev.CurrentDriver == null ? 0 : dev.CurrentDriver.CurrentDriverDate.ToFileTime();
                        DataHolder.ScanInstallHistory.Drivers[i].PostInstallDriverVersion = dev.CurrentDriver?.CurrentDriverVersion;
                    }
                }
            }

            // A major version of 5 covers Windows 2000 and XP; those systems take the backup-file
            // restore instead of the per-device rollback.
            if (Environment.OSVersion.Version.Major <= 5)
            {

                BackupManager manager = new BackupManager();
                List<BackupInfo> infoList = manager.GetBackups(AppPathes.GetPath(ItemType.BackupsInfoPath));
                BackupInfo info = infoList.LastOrDefault();
                if (info != null)
                {

                    restoreControl.BackupFileName = info.Path;
                    restoreControl.StartRestore(InstallationType.Scan, newAttentionDevices);
                }
                else
                {
                    // Without a backup there is nothing to restore, so completion runs directly on
                    // this worker thread with no reboot flag.
                    restoreControl_RestoreCompleted(false);
                }
            }
            else
            {
                // The device list becomes e.Argument in restoreWorker_DoWork.
                restoreWorker.RunWorkerAsync(newAttentionDevices);
            }
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Without an error the rollback goes on and its completion releases the screen.
            if (e.Error != null)
            {
                Logger.LogException(e.Error);
                ScreenBlocker.MakeActive();
            }
        }

        private void restoreWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {

            installationResult.Drivers = new List<DriverInstallationInfo>();

            bool anyRebootRequired = false;
            List<Device> devices = (List<Device>)e.Argument;

            foreach (Device dev in devices)
            {
                bool isSuccess = false;
                bool isReBootRequired = false;
                // Restore sets the reboot flag through its out parameter; one device needing a
                // reboot is enough to mark the whole run.
                isSuccess = DriverRestore.Restore(dev, out isReBootRequired);
                if (isReBootRequired)
                {
                    anyRebootRequired = true;
                }
                // The returned entry is the same object held in ScanInstallHistory, so the
                // PostInstall fields set earlier travel with it into installationResult.
                var installInfo = GetInstallInfo(dev.Id, DataHolder.ScanInstallHistory.Drivers);
                installInfo.WindowsRollbackResult = isSuccess ? DriverInstallationResult.OK : DriverInstallationResult.Fail;
                installationResult.Drivers.Add(installInfo);
            }

            // Read by restoreWorker_RunWorkerCompleted as the reboot flag.
            e.Result = anyRebootRequired;
        }

        private void restoreWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // The && is evaluated left to right, so e.Result is read only when no error occurred,
            // because BackgroundWorker throws on Result after a failure. The error still completes
            // the flow, with no reboot, and is logged afterwards.
            restoreControl_RestoreCompleted(e.Error == null && (bool)e.Result);

            if (e.Error != null)
            {

                Logger.LogException(e.Error);
            }
        }

        void restoreControl_RestoreCompleted(bool isRebootRequired)
        {

            List<Device> scannedDevs = new List<Device>();
            // A second scan, taken after the rollback, gives each device's current driver.
            var scanRes = DeviceScanner.Instance.ScanDevices(CategoryManager.GetCategories(), true, ScanType.Scan, false);

            foreach (var devPair in scanRes.SearchResults)
            {
                scannedDevs.AddRange(devPair.Value);
            }

            if (installationResult.Drivers == null)
            {
                //this code is executed in Win XP separetely from others
                installationResult.Drivers = new List<DriverInstallationInfo>();
                // Entries come from the restore control's results, matched back to the install
                // history by DeviceID, with its DpInst rollback fields copied over.
                for (int i = 0; i < restoreControl.RestoreResult.Drivers.Count; i++)
                {
                    var sr = restoreControl.RestoreResult.Drivers[i];
                    var drv = GetInstallInfo(sr.DeviceID, DataHolder.ScanInstallHistory.Drivers);
                    drv.DpInstRollbackDriverDate = sr.DpInstRollbackDriverDate;
                    drv.DpInstRollbackDriverState = sr.DpInstRollbackDriverState;
                    drv.DpInstRollbackDriverVersion = sr.DpInstRollbackDriverVersion;
                    drv.DpInstRollbackResult = sr.DpInstRollbackResult;
                    drv.DPInstLog = sr.DPInstLog;
                    drv.DPInstStatus = sr.DPInstStatus;

                    foreach (var dev in scannedDevs)
                    {
                        if (dev.Id == drv.DeviceID)
                        {
                            // A device with no current driver records 0 as its date, as after the
                            // install.
                            drv.PostWindowsRollbackDriverDate = dev.CurrentDriver == null ? 0 : dev.CurrentDriver.CurrentDriverDate.ToFileTime();
                            drv.PostWindowsRollbackDriverVersion = dev.CurrentDriver?.CurrentDriverVersion;
                            drv.PostWindowsRollbackDriverState = dev.HasProblem ? "FAIL" : "OK";
                        }
                    }
                    installationResult.Drivers.Add(drv);
                }
            }
            else
            {
                // The entries already hold the state after the install; the rescan gives the
                // state after the Windows rollback.
                for (int i = 0; i < installationResult.Drivers.Count; i++)
                {
                    var driver = installationResult.Drivers[i];

                    foreach (var dev in scannedDevs)
                    {
                        if (dev.Id == driver.DeviceID)
                        {
                            installationResult.Drivers[i].PostWindowsRollbackDriverState = dev.HasProblem ? "FAIL" : "OK";
                            installationResult.Drivers[i].PostWindowsRollbackDriverDate = dev.CurrentDriver == null ? 0 : dev.CurrentDriver.CurrentDriverDate.ToFileTime();
                            installationResult.Drivers[i].PostWindowsRollbackDriverVersion = dev.CurrentDriver?.CurrentDriverVersion;
                        }
                    }
                }
            }

            ServerResultConnection resultManager = new ServerResultConnection();

            // The result is tied to the current scan session and this installation's instance ID.
            resultManager.UploadInstallationResult(DataHolder.ScanSessionID, AppPathes.InstanceID, installationResult);

            // The restart is offered when the rollback or an installed driver needs it.
            bool restart = isRebootRequired || DataHolder.ScanInstallHistory.Drivers.Exists(d => d.NeedRestart);

            // This method can run on a worker thread, so dialog and screen work is marshalled to
            // the UI thread. Invoke blocks until the prompt is answered, so the settings below are
            // read only afterwards.
            if (this.InvokeRequired)
            {
                this.Invoke(
                    new MethodInvoker(
                        () =>
                        {
                            ScreenBlocker.MakeActive();
                            // With no restart needed, No stands in for the answer and no dialog
                            // appears.
                            DialogResult result = restart ? MessageBox.Show(this, DriverHoundApp.Properties.Resources.RestartMessage, "DriverHound", MessageBoxButtons.YesNo, MessageBoxIcon.Question) : DialogResult.No;

                            if (result == DialogResult.Yes)
                            {
                                OSUtil.Reboot();
                            }
                        }
                    )
                );
            }
            else
            {
                ScreenBlocker.MakeActive();
                DialogResult result = restart ? MessageBox.Show(this, DriverHoundApp.Properties.Resources.RestartMessage, "DriverHound", MessageBoxButtons.YesNo, MessageBoxIcon.Question) : DialogResult.No;

                if (result == DialogResult.Yes)
                {
                    OSUtil.Reboot();
                }
            }

            // The shutdown setting is checked first; closing the application applies only when it
            // is off.
            if (UserSettings.Default.ShutdownAfterUpdatingDrivers)
            {
                OSUtil.Shutdown();
            }
            else if (UserSettings.Default.CloseAfterUpdating)
            {
                Application.Exit();
            }

            // The finished-scan page is shown on the UI thread, whichever thread ran this method.
            if (this.InvokeRequired)
            {
                this.Invoke(
                    new MethodInvoker(
                        () =>
                        {
                            Cytebex.Utils.UILib.UIManager.Instance.UIRedirect("driverScan_Completed");
                        }
                    )
                );
            }
            else
            {
                Cytebex.Utils.UILib.UIManager.Instance.UIRedirect("driverScan_Completed");
            }
        }

        private DriverInstallationInfo GetInstallInfo(string deviceID, IEnumerable<DriverInstallationInfo> installInfo)
        {

            // The guard checks the global install history, not the passed sequence; either null
            // history or no matching DeviceID yields null.
            if (DataHolder.ScanInstallHistory != null)
            {

                foreach (var item in installInfo)
                {
                    if (item.DeviceID == deviceID)
                    {
                        return item;
                    }
                }
            }

            return null;
        }
    }

    partial class FinishInstallation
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
            // components is disposed only on an explicit Dispose, not from a finalizer.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FinishInstallation));
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.statusBar1 = new DriverHoundApp.Controls.StatusBar();
            this.restoreWorker = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
            this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
            // 
            // statusBar1
            // 
            this.statusBar1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("statusBar1.BackgroundImage")));
            this.statusBar1.Font = new System.Drawing.Font("Myriad Web Pro", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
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
            // restoreWorker
            // 
            this.restoreWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.restoreWorker_DoWork);
            this.restoreWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.restoreWorker_RunWorkerCompleted);
            // 
            // FinishInstallation
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.statusBar1);
            this.Name = "FinishInstallation";
            this.Size = new System.Drawing.Size(545, 409);
            this.ResumeLayout(false);

        }

        #endregion

        private DriverHoundApp.Controls.StatusBar statusBar1;
        /// <summary>
        /// Runs the post-install rescan and chooses the rollback path.
        /// </summary>
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        /// <summary>
        /// Runs the per-device Windows rollback on systems newer than major version 5.
        /// </summary>
        private System.ComponentModel.BackgroundWorker restoreWorker;
    }
}
