/*
 * Scans the machine's drivers each time the page is shown and lets the user check the ones to back
 * up. It then writes the checked drivers to a backup file on a background worker. The page blocks
 * the screen, starts the scan and unblocks when the scan control reports completion. The Next
 * click picks a target path and an internal flag from DataHolder.BackupType and hands both to
 * backupWorker. DoBackup listens to static BackupManager progress events, which update the blocker
 * text on the UI thread through currentDriverName. The completion handler burns the file for the
 * CD type, then shows the error or moves to the completed page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DriverHoundApp.Controls;
using DriverHoundApp.Helpers;
using Cytebex.DriverHound.CommonEntities;
using Cytebex.DriverHound.Configuration;
using Cytebex.DriverHound.DataHolder;
using Cytebex.DriverHound.DataHolder.DataAccess;
using Cytebex.DriverHound.DriverManagement;
using Cytebex.DriverHound.DriverStore;
using Cytebex.DriverHound.UI;
using Cytebex.DriverHound.UI.Scan;
using Cytebex.Utils.Log;
using Cytebex.Utils.UILib;
using BurningUtility = Cytebex.Common.BurningUtility;

namespace DriverHoundApp.Content.Backup
{
    public class SelectDriversForBackup : ContentControl
    {
        public SelectDriversForBackup()
        {
            InitializeComponent();
            // The scan started in NowWillShow leaves the screen blocked, and this handler is what
            // unblocks it.
            scanDriversControl.ScanCompleted += new EventHandler(scanDriversControl_ScanCompleted);

            // Both paths are read once per instance: outputFolder serves the Internal and CD
            // targets, and the info file is only passed to CreateInternalBackup.
            backupsInfoFileName = AppPathes.GetPath(ItemType.BackupsInfoPath);
            outputFolder = AppPathes.GetPath(ItemType.BackupsFolderPath);

            // Handlers are attached once, so every Next click reuses the same worker;
            // RunWorkerAsync throws if it is still busy.
            backupWorker.DoWork += new DoWorkEventHandler(backupWorker_DoWork);
            backupWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backupWorker_RunWorkerCompleted);
        }
        private string outputFolder;
        private string backupsInfoFileName;

        /// <summary>
        /// Runs on every display of the page, so earlier scan results are cleared and the scan
        /// always starts over.
        /// </summary>
        protected override void NowWillShow()
        {
            nextButton1.Enabled = true;
            nextButton1.Grayed = false;
            ScreenBlocker.MakeInactive("Scannig Drivers, Please Wait...");
            scanDriversControl.Clear();
            scanDriversControl.StartScan(true, ScanType.Backup);
        }

        void scanDriversControl_ScanCompleted(object sender, EventArgs e)
        {
            ScreenBlocker.MakeActive();
        }

        private void backButton_Click(object sender, EventArgs e)
        {
            UIManager.Instance.UIRedirect("backup_Backup");
        }

        private BackgroundWorker backupWorker = new BackgroundWorker();

        private void nextButton_Click(object sender, EventArgs e)
        {
            ScreenBlocker.MakeInactive("Preparing Backup, Please Wait...");
            // Each handled case replaces this array; DoWork expects a string path at index 0 and a
            // bool internal flag at index 1, in that order.
            object[] arg = new object[2];

            switch (DataHolder.BackupType)
            {
                case BackupType.File:
                    {
                        // Cancelling the dialog must unblock the screen itself, because returning
                        // here never starts the worker whose completion would do it.
                        if (saveBackupDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            arg = new object[] { saveBackupDialog.FileName, false };
                        }
                        else
                        {
                            ScreenBlocker.MakeActive();
                            return;
                        }

                    }
                    break;
                case BackupType.Internal:
                    {
                        // The pattern puts the day before the month and gives the hour without a
                        // leading zero, so two clicks within the same second produce the same
                        // name.
                        string newName = DateTime.Now.ToString("yyyyddMMHmmss") + ".dhb";
                        arg = new object[] { Path.Combine(outputFolder, newName), true };
                    }
                    break;
                case BackupType.CD:
                    {
                        // Same naming and folder as the Internal case, but not registered as an
                        // internal backup. The finished file is burned in RunWorkerCompleted.
                        string newName = DateTime.Now.ToString("yyyyddMMHmmss") + ".dhb";
                        arg = new object[] { Path.Combine(outputFolder, newName), false };
                    }
                    break;
            }

            // From here the backup runs off the UI thread, which is why the progress handlers
            // marshal through Invoke.
            backupWorker.RunWorkerAsync(arg);
        }

        /// <summary>
        /// Written by the BackingUpDriver handler and read by the ProcessingDriverFile handler,
        /// both on the UI thread, so file messages name the driver announced last.
        /// </summary>
        private string currentDriverName;

        private string DoBackup(string backupFileName, bool internalBackup)
        {
            var drivers = new List<Driver>();
            foreach (var item in scanDriversControl.CheckedDrivers)
            {
                // Only checked items that have a driver with an INF path are backed up. The list's
                // device name is copied onto the driver so the progress events can show it, and the
                // device's hardware ids, which a restore installs the driver for.
                if (item.Checked && item.DriverInstance != null && !string.IsNullOrEmpty(item.DriverInstance.InfFilePath))
                {
                    item.DriverInstance.DeviceName = item.DeviceName;
                    item.DriverInstance.HardwareIds = item.DeviceInstance.HardwareIDs;
                    drivers.Add(item.DriverInstance);
                }
            }

            var bm = new BackupManager();

            // The events are static, so they are subscribed per backup and removed in finally even
            // when the backup throws; otherwise handlers would pile up and fire several times on
            // later backups.
            BackupManager.BackingUpDriver += new EventHandler<DriverEventArgs>(BackupManager_BackingUpDriver);
            BackupManager.ProcessingDriverFile += new EventHandler<FileEventArgs>(BackupManager_ProcessingDriverFile);
            string backupPath = string.Empty;
            try
            {
                if (internalBackup)
                {
                    // The returned path becomes the worker's e.Result, which the CD branch of the
                    // completion handler burns.
                    backupPath = bm.CreateInternalBackup(drivers, backupFileName, backupsInfoFileName);
                }
                else
                {
                    backupPath = bm.CreateBackup(drivers, backupFileName);
                }
            }
            finally
            {
                BackupManager.BackingUpDriver -= new EventHandler<DriverEventArgs>(BackupManager_BackingUpDriver);
                BackupManager.ProcessingDriverFile -= new EventHandler<FileEventArgs>(BackupManager_ProcessingDriverFile);
            }

            return backupPath;
        }

        void BackupManager_ProcessingDriverFile(object sender, FileEventArgs e)
        {
            // Invoke blocks the worker until the UI thread has updated the text, so progress
            // messages appear in the order the events were raised.
            Invoke(new MethodInvoker(() =>
                {
                    if (!string.IsNullOrEmpty(currentDriverName))
                    {
                        string fileStat = "CURRENTLY BACKING UP: (" +
                            CommonUtils.Helper.ShortString(e.DriverFile.Name, 25) + ")" +
                            Environment.NewLine +
                            CommonUtils.Helper.ShortString(currentDriverName, 55);
                        ScreenBlocker.UpdateStatusDetails(fileStat);
                    }
                }));
        }

        void BackupManager_BackingUpDriver(object sender, DriverEventArgs e)
        {
            Invoke(new MethodInvoker(() =>
                {
                    currentDriverName = e.DriverInfo.DeviceName;
                    if (!string.IsNullOrEmpty(currentDriverName))
                    {
                        string fileStat = "CURRENTLY BACKING UP:" +
                            Environment.NewLine +
                            CommonUtils.Helper.ShortString(currentDriverName, 55);
                        ScreenBlocker.UpdateStatusDetails(fileStat);
                    }
                }));
        }

        void backupWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // An exception from DoBackup is not caught here; the worker passes it to
            // RunWorkerCompleted as e.Error.
            object[] param = (object[])e.Argument;
            e.Result = DoBackup((string)param[0], (bool)param[1]);
        }

        void backupWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // e.Result is read only when e.Error is null, because reading Result after a failed
            // run throws.
            if (e.Error == null && DataHolder.BackupType == BackupType.CD)
            {
                var burnedFile = (string)e.Result;
                var burningUtil = new BurningUtility.BurningUtil();
                var deviceManager = new BurningUtility.Devices.DeviceManager();
                // Devices are enumerated before the count check; with no burning device nothing is
                // burned, and the page still goes on to the completed page.
                deviceManager.InitializeDevices();

                // When the burn finishes, Explorer is opened on the burn directory.
                burningUtil.BurnCompleted += new BurningUtility.BurningCompleted(() =>
                        CommonUtils.SystemUtils.CmdUtil.ExplorePath(BurningUtility.BurnMethods.BurnWindowsExplorer.BurnDirectoryName));

                if (deviceManager.BurningDevices.Count > 0)
                {
                    // Only the first burning device found is used.
                    burningUtil.StartBurn(new string[] { burnedFile }, deviceManager.BurningDevices[0]);
                }

            }

            // A failed backup is told and the page stays, so the user may try again.
            ScreenBlocker.MakeActive();
            if (e.Error != null)
            {
                Logger.LogException(e.Error);
                MessageBox.Show(this, e.Error.Message, "DriverHound");
                return;
            }

            UIManager.Instance.UIRedirect("backup_Completed");

        }

        private System.ComponentModel.IContainer components = null;
        private DriverHoundApp.Controls.StatusBar statusBar1;
        private DriverHoundApp.Controls.NextButton nextButton1;
        private DriverHoundApp.Controls.BackButton backButton1;
        private Cytebex.DriverHound.UI.Scan.ScanDriversControl scanDriversControl;
        private System.Windows.Forms.SaveFileDialog saveBackupDialog;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// CheckBoxes is turned on here so the user can check drivers, and DoBackup backs up only
        /// checked items.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectDriversForBackup));
            this.scanDriversControl = new Cytebex.DriverHound.UI.Scan.ScanDriversControl();
            this.backButton1 = new DriverHoundApp.Controls.BackButton();
            this.nextButton1 = new DriverHoundApp.Controls.NextButton();
            this.statusBar1 = new DriverHoundApp.Controls.StatusBar();
            this.saveBackupDialog = new System.Windows.Forms.SaveFileDialog();
            this.SuspendLayout();
            // 
            // scanDriversControl
            // 
            this.scanDriversControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.scanDriversControl.CheckBoxes = true;
            this.scanDriversControl.CheckedDrivers = null;
            this.scanDriversControl.FoundDrivers = null;
            this.scanDriversControl.IndexFileName = null;
            this.scanDriversControl.Location = new System.Drawing.Point(18, 75);
            this.scanDriversControl.MultiSelect = false;
            this.scanDriversControl.Name = "scanDriversControl";
            this.scanDriversControl.SelectedDrivers = ((System.Collections.Generic.List<Cytebex.DriverHound.CommonEntities.ScanDriverItem>)(resources.GetObject("scanDriversControl.SelectedDrivers")));
            this.scanDriversControl.Size = new System.Drawing.Size(514, 232);
            this.scanDriversControl.TabIndex = 3;
            this.scanDriversControl.UseIndex = false;
            // 
            // backButton1
            // 
            this.backButton1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("backButton1.BackgroundImage")));
            this.backButton1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.backButton1.Location = new System.Drawing.Point(271, 342);
            this.backButton1.Name = "backButton1";
            this.backButton1.Size = new System.Drawing.Size(109, 37);
            this.backButton1.TabIndex = 2;
            this.backButton1.Click += new System.EventHandler(this.backButton_Click);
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
            this.statusBar1.Status = "Select Drivers To Backup";
            this.statusBar1.StatusImage = null;
            this.statusBar1.StatusText = "Step 2:";
            this.statusBar1.TabIndex = 0;
            // 
            // saveBackupDialog
            // 
            this.saveBackupDialog.DefaultExt = "dhb";
            this.saveBackupDialog.FileName = "DriverHound Backup";
            this.saveBackupDialog.Filter = "DriverHound Backup|*.dhb";
            // 
            // SelectDriversForBackup
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.scanDriversControl);
            this.Controls.Add(this.backButton1);
            this.Controls.Add(this.nextButton1);
            this.Controls.Add(this.statusBar1);
            this.Name = "SelectDriversForBackup";
            this.Size = new System.Drawing.Size(577, 396);
            this.ResumeLayout(false);
        }
    }
}
