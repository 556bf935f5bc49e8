/*
 * Runs the first step of a driver scan. The user picks device categories and a ScanControl
 * enumerates matching devices. The found devices are exported as an index file, then a
 * BackgroundWorker sends them to the update server and keeps only the updates that match them.
 * Results are shared through static DataHolder properties: scanButton_Click resets them,
 * ScanCompleted and the worker fill them in, and the page reached by redirect reads them. Control
 * runs from the click to ScanCompleted, then the worker's DoWork, then RunWorkerCompleted, which
 * picks the next page or shows an offline dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DriverHoundApp.Controls;
using DriverHoundApp.Dialogs;
using DriverHoundApp.Helpers;
using Cytebex.DriverHound;
using Cytebex.DriverHound.ClientConnection;
using Cytebex.DriverHound.CommonEntities;
using Cytebex.DriverHound.CommonEntities.Devices;
using Cytebex.DriverHound.Configuration;
using Cytebex.DriverHound.DataHolder;
using Cytebex.DriverHound.DataHolder.DataAccess;
using Cytebex.DriverHound.Index;
using Cytebex.DriverHound.Managers;
using Cytebex.DriverHound.UI.Scan;
using Cytebex.Utils.Log;
using Cytebex.Utils.UILib;
using DriverStore = Cytebex.DriverHound.DriverStore;
using Device = Cytebex.DriverHound.DriverStore.Device;
using DeviceCategory = Cytebex.DriverHound.DriverStore.DeviceCategory;
using DeviceGroup = Cytebex.DriverHound.DriverStore.DeviceGroup;
using DriverUpdate = Cytebex.DriverHound.DriverStore.DriverUpdate;

namespace DriverHoundApp.Content.DriverScan
{
    public class StartScan : ContentControl
    {
        private readonly ScanControl scanControl = new ScanControl();
        /// <summary>
        /// Runs the server request off the UI thread; its outcome is passed through DataHolder
        /// rather than e.Result.
        /// </summary>
        private readonly BackgroundWorker checkDriversWorker = new BackgroundWorker();

        public StartScan()
        {
            InitializeComponent();

            checkDriversWorker.DoWork += checkDriversWorker_DoWork;
            checkDriversWorker.RunWorkerCompleted += checkDriversWorker_RunWorkerCompleted;
            scanControl.ScanCompleted += scanControl_ScanCompleted;

            pictGetStarted.Image = DriverHoundApp.Layout.getstarted_text;
            // Set after InitializeComponent, which assigns null to this property, so the
            // categories file path wins.
            catsControl.CategoriesFileName = Cytebex.DriverHound.DataHolder.DataAccess.CategoryManager.CategoriesFilePath;
            VisibleChanged += StartScan_VisibleChanged;
        }

        /// <summary>
        /// In scheduled scan mode the scan starts on its own each time this page becomes visible,
        /// with the button disabled.
        /// </summary>
        private void StartScan_VisibleChanged(object sender, EventArgs e) {
            if (Visible && DataHolder.ScheduledScanMode) {
                scanButton1.Enabled = false;
                scanButton_Click(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Clears every scan result in DataHolder before scanning, so later pages never see data
        /// from an earlier scan.
        /// </summary>
        private void scanButton_Click(object sender, EventArgs e) {
            //begin device scan
            DataHolder.SelectedCategories = catsControl.SelectedCategories;
            DataHolder.ScanDriversToInstall.Clear();
            DataHolder.ScanSelectedDrivers = new DriverUpdate[0];
            DataHolder.ScanFoundDevices = new DeviceSearchList();
            DataHolder.ScanSessionID = string.Empty;
            DataHolder.ScanUpdatesResponse = new DriverStore.DriverResponse();
            // The screen stays blocked until RunWorkerCompleted calls MakeActive.
            ScreenBlocker.MakeInactive("Please Wait, Scanning Devices...");
            scanControl.ScanCategories = DataHolder.SelectedCategories;
            scanControl.StartScan();
        }

        private void catsControl_DeviceGroupMouseMove(DeviceGroup group) {
            if (ParentForm is DHForm) {
                TipsControl tips = (ParentForm as DHForm).Tips;
                // A null group means the pointer is not over a group, so the tip falls back to
                // this control's own Tip.
                tips.Tip = group != null ? group.Description : Tip;
            }
        }

        //scan completed
        private void scanControl_ScanCompleted(object sender, EventArgs e) {
            //save history
            DataHolder.ScanFoundDevices = scanControl.DevicesList;
            // A failed history export is only logged, so the update check still runs.
            try {
                SaveHistory();
            } catch (Exception x) {
                Logger.LogException(x);
            }

            ScreenBlocker.UpdateStatus("Checking for driver updates");
            // If DoWork throws, BackgroundWorker passes the exception to RunWorkerCompleted as
            // e.Error.
            checkDriversWorker.RunWorkerAsync();
        }

        private void checkDriversWorker_DoWork(object sender, DoWorkEventArgs e) {
            //check drivers
            var connection = new Connection(AppPathes.GetPath(ItemType.LastResponsePath));

            var request = new DriverStore.DriverRequest {Operation = DriverStore.RequestType.Scan};

            request.Operation = DriverStore.RequestType.Scan;
            request.OperationSpecified = true;
            request.System = new DriverStore.SystemInfo();
            request.Id = Guid.NewGuid().ToString();
            request.Devices = new DriverStore.Device[0];

            // Replaces the SystemInfo set above; the request carries only the instance ID.
            request.System = new DriverStore.SystemInfo {
                                                            Instance = AppPathes.InstanceID
                                                        };
            IgnoreManager manager =
                    new IgnoreManager(AppPathes.GetPath(ItemType.IgnoresFilePath));

            request.Ignores = new DriverStore.Ignore();
            request.Ignores.Drivers = new DriverStore.Driver[0];
            request.Ignores.Hardware = new DriverStore.HardwareId[0];

            var devices = new List<DriverStore.Device>();
            var drivers = new List<DriverStore.Driver>();
            var hardware = new List<DriverStore.HardwareId>();

            // Every found device goes into the request. A device whose Id equals an ignore entry's
            // Code also adds its current driver and all its hardware IDs to Ignores, once per
            // matching entry. For example, a device with two hardware IDs that matches one entry
            // adds one driver and two hardware IDs.
            foreach (string key in DataHolder.ScanFoundDevices.SearchResults.Keys) {
                foreach (DriverStore.Device device in DataHolder.ScanFoundDevices.SearchResults[key]) {
                    devices.Add(device);
                    foreach (IgnoredDriver item in manager.IgnoredDriver) {
                        if (device.Id == item.Code) {
                            drivers.Add(device.CurrentDriver);
                            hardware.AddRange(device.HardwareIDs);
                        }
                    }
                }
            }
            request.Ignores.Drivers = drivers.ToArray();
            request.Ignores.Hardware = hardware.ToArray();

            request.Devices = devices.ToArray();

            // A thrown exception here, for example when offline, ends in the offline dialog branch
            // of RunWorkerCompleted.
            var response = connection.CheckNewDrivers(string.Empty, request, false);
            DataHolder.ScanSessionID = response.SessionId;
            DataHolder.ScanUpdatesResponse = GetRelevantUpdates(response);
            // Every relevant update starts out selected, and the selection page can narrow it.
            DataHolder.ScanSelectedDrivers = GetRelevantUpdates(response).DeviceDrivers;
        }

        private void checkDriversWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            ScreenBlocker.MakeActive();
            if (e.Error == null) {
                // An empty filtered list, not the raw response, decides the up-to-date result.
                if (DataHolder.ScanUpdatesResponse.DeviceDrivers.Length == 0) {
                    UIManager.Instance.UIRedirect("driverScan_UpToDate");
                    return;
                }

                // Scheduled scans and the auto-download setting go straight to download, but only
                // for a registered copy. Otherwise registration is requested and the page stays
                // where it is.
                if (DataHolder.ScheduledScanMode || UserSettings.Default.AutomaticallyDownloadNewDriversAfterScan) {
                    RegistartionState state = AppRegistration.Validate();
                    if (state != RegistartionState.Registered) {
                        AppRegistration.RequestRegistration(this);
                        return;
                    }
                    UIManager.Instance.UIRedirect("driverScan_Download");
                }
                else UIManager.Instance.UIRedirect("driverScan_SelectDrivers");
            }
            else {
                // Yes leads to index backup, No to a new scan, and Retry blocks the screen and
                // reruns the worker. Any other result leaves this page active. The error is logged
                // whichever option is chosen.
                var offlineDialog = new OfflineDialog();
                DialogResult result = offlineDialog.ShowDialog(this);
                if (result == DialogResult.Yes)
                    UIManager.Instance.UIRedirect("backup_CreateIndex");
                else if (result == DialogResult.No) {
                    UIManager.Instance.UIRedirect("driverScan_Scan");
                }
                else if (result == DialogResult.Retry) {
                    ScreenBlocker.MakeInactive("Checking for driver updates");
                    checkDriversWorker.RunWorkerAsync();
                }
                Logger.LogException(e.Error);
            }
        }

        /// <summary>
        /// Flattens the devices of all categories into one list and exports it to the index file
        /// path, overwriting or creating it as IndexManager decides.
        /// </summary>
        private void SaveHistory() {
            var list = new List<Device>();
            foreach (var categoryDevices in scanControl.DevicesList.SearchResults) {
                list.AddRange(categoryDevices.Value);
            }
            string path = AppPathes.GetPath(ItemType.IndexFilePath);
            IndexManager manager = new IndexManager();
            manager.Export(list, path);
        }

        /// <summary>
        /// Walks the category file's groups and categories in order. For each found device with a
        /// current driver, it takes the first server update whose DeviceId equals that driver's
        /// DeviceId. An update matched by two devices is kept once, and devices in categories
        /// missing from the file contribute nothing. The server's SessionId is carried over
        /// unchanged.
        /// </summary>
        private DriverStore.DriverResponse GetRelevantUpdates(DriverStore.DriverResponse response) {
            var updates = new List<DriverUpdate>();
            IList<DeviceGroup> groutps = Cytebex.DriverHound.DataHolder.DataAccess.CategoryManager.GetCategories();
            var scanResults = DataHolder.ScanFoundDevices.SearchResults;
            foreach (DeviceGroup group in groutps) {
                foreach (DeviceCategory cat in group.DeviceCategories) {
                    if (scanResults.ContainsKey(cat.Code)) {
                        foreach (Device found in scanResults[cat.Code]) {
                            // Devices without a current driver have no DeviceId to match against.
                            if (found == null || found.CurrentDriver == null) continue;
                            DriverUpdate update = null;
                            foreach (DriverUpdate d in response.DeviceDrivers) {
                                if (d.DeviceId == found.CurrentDriver.DeviceId) {
                                    update = d;
                                    break;
                                }
                            }
                            if (update != null && !updates.Contains(update)) {
                                updates.Add(update);
                            }
                        }
                    }
                }
            }
            return new DriverStore.DriverResponse {DeviceDrivers = updates.ToArray(), SessionId = response.SessionId};
        }

        #region Designer

        /// <summary>
        /// Builds the page layout. It wires the scan button's Click and the category control's
        /// mouse move; the other handlers are attached in the constructor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StartScan));
            this.scanButton1 = new DriverHoundApp.Controls.ScanButton();
            this.statusBar1 = new DriverHoundApp.Controls.StatusBar();
            this.catsControl = new CategoriesControl();
            this.pictGetStarted = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictGetStarted)).BeginInit();
            this.SuspendLayout();
            // 
            // scanButton1
            // 
            this.scanButton1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("scanButton1.BackgroundImage")));
            this.scanButton1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.scanButton1.Location = new System.Drawing.Point(280, 342);
            this.scanButton1.Name = "scanButton1";
            this.scanButton1.Size = new System.Drawing.Size(226, 37);
            this.scanButton1.TabIndex = 1;
            this.scanButton1.Click += new System.EventHandler(this.scanButton_Click);
            // 
            // statusBar1
            // 
            this.statusBar1.Font = new System.Drawing.Font("Myriad Web Pro", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.statusBar1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(153)))), ((int)(((byte)(0)))));
            this.statusBar1.ItemType = DriverHoundApp.Controls.StatusItemType.Text;
            this.statusBar1.Location = new System.Drawing.Point(10, 13);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new System.Drawing.Size(533, 55);
            this.statusBar1.Status = "Select Devices Below && Begin Driver Scan";
            this.statusBar1.StatusImage = null;
            this.statusBar1.StatusText = "Step 1:";
            this.statusBar1.TabIndex = 0;
            // 
            // catsControl
            // 
            this.catsControl.AutoSize = true;
            this.catsControl.CategoriesFileName = null;
            this.catsControl.DeviceIconsDirectory = "Resources\\DeviceIcons\\";
            this.catsControl.DeviceIconsExt = ".gif";
            this.catsControl.Font = new System.Drawing.Font("Myriad Web Pro", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.catsControl.Location = new System.Drawing.Point(18, 82);
            this.catsControl.Name = "catsControl";
            this.catsControl.Size = new System.Drawing.Size(517, 223);
            this.catsControl.TabIndex = 2;
            this.catsControl.DeviceGroupMouseMove += new Cytebex.DriverHound.UI.Scan.CategoryMouseMove(this.catsControl_DeviceGroupMouseMove);
            // 
            // pictGetStarted
            // 
            this.pictGetStarted.Location = new System.Drawing.Point(69, 354);
            this.pictGetStarted.Name = "pictGetStarted";
            this.pictGetStarted.Size = new System.Drawing.Size(179, 17);
            this.pictGetStarted.TabIndex = 3;
            this.pictGetStarted.TabStop = false;
            // 
            // StartScan
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pictGetStarted);
            this.Controls.Add(this.catsControl);
            this.Controls.Add(this.scanButton1);
            this.Controls.Add(this.statusBar1);
            this.Name = "StartScan";
            this.Size = new System.Drawing.Size(577, 396);
            ((System.ComponentModel.ISupportInitialize)(this.pictGetStarted)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Disposes the designer components container when one exists, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        private DriverHoundApp.Controls.StatusBar statusBar1;
        private ScanButton scanButton1;
        private CategoriesControl catsControl;
        private PictureBox pictGetStarted;

        #endregion
    }
}
