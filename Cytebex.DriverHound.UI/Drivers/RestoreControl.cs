/*
 * Restores drivers from a backup on a BackgroundWorker and reports back through the
 * RestoreCompleted event. StartRestore records the installation type and optionally the devices to
 * restore, then starts the worker. The worker optionally creates a system restore point, scans the
 * current devices into _systemDevices, opens the backup if none is set, and asks the user to
 * confirm when the backup has another instance id. RestoreDrivers then installs each selected
 * driver, skipping those the system already runs. The worker sets IsRebootRequired, writes the
 * history file and stores RestoreResult before the completed handler raises the event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CommonUtils.ZIP;
using Cytebex.DriverHound.CommonEntities;
using Cytebex.DriverHound.CommonEntities.Devices;
using Cytebex.DriverHound.Configuration;
using Cytebex.DriverHound.DataAccess;
using Cytebex.DriverHound.DataHolder.DataAccess;
using Cytebex.DriverHound.DriverManagement;
using Cytebex.DriverHound.DriverStore;
using Cytebex.Utils.Log;

namespace Cytebex.DriverHound.UI.Drivers {
    public partial class RestoreControl : UserControl {

        /// <summary>
        /// File that DriversInstalationHistoryManager.SaveResults writes after each restore that
        /// reaches the install step.
        /// </summary>
        public string HistoryFileName { get; set; }

        public bool IsRebootRequired { get; private set; }

        private string backupFileName;

        /// <summary>
        /// The backup file to restore. The backup is opened from it when a restore starts, so a new
        /// file drops the backup opened from the last one.
        /// </summary>
        public string BackupFileName
        {
            get { return backupFileName; }
            set
            {
                backupFileName = value;
                Backup = null;
            }
        }

        public bool CreateRollbackPoint { get; set; }

        public IList<DeviceGroup> Categories { get; set; }

        public BackupInfo Backup { get; set; }

        /// <summary>
        /// Devices whose drivers are restored; when null or empty, every driver in the backup is
        /// restored.
        /// </summary>
        public List<Device> RestoreDevices { get; set; }

        public event RestoreCompletedEventHandler RestoreCompleted;
        private InstallationType _installationType;
        private List<Device> _systemDevices;

        /// <summary>
        /// Set at the end of a finished restore; stays unchanged when the user declines the warning
        /// dialog.
        /// </summary>
        public InstallationResult RestoreResult { get; set; }

        public RestoreControl() {
            InitializeComponent();
        }
        /// <summary>
        /// RunWorkerAsync throws InvalidOperationException if a restore is still running.
        /// </summary>
        public void StartRestore(InstallationType installationType) {
            _installationType = installationType;

            restoreWorker.RunWorkerAsync();
        }
        /// <summary>
        /// The list is stored in RestoreDevices and used for this and any later restore.
        /// </summary>
        public void StartRestore(InstallationType installationType, List<Device> restoreDevices) {
            RestoreDevices = restoreDevices;
            StartRestore(installationType);
        }
        private void restoreWorker_DoWork(object sender, DoWorkEventArgs e) {
            Logger.Debug("Started");

            #region Create Restore Point
            if (CreateRollbackPoint) {
                Logger.Debug("Create restore point");
                // Failures here are logged and swallowed, so the restore still goes on without a
                // restore point.
                CreateRollback();
            }
            #endregion

            #region Scan system

            // Scans every category and flattens the result groups into _systemDevices.
            // RestoreDrivers reads that list, so the scan must come first.
            var categories = CategoryManager.GetCategories();

            var scanRes = DeviceScanner.Instance.ScanDevices(categories, true, default(ScanType), true);

            var devices = new List<Device>();
            foreach (var group in scanRes.SearchResults) {
                devices.AddRange(group.Value);
            }
            _systemDevices = devices;

            #endregion

            IsRebootRequired = false;

            #region Open Backup

            // A Backup assigned from outside is used as is; otherwise it is opened from
            // BackupFileName. An open failure is rethrown, ends the worker and reaches the
            // completed handler as e.Error.
            if (Backup == null) {
                Logger.Debug("Backup==null");
                Logger.Debug("BackupFileName=" + BackupFileName);
                try {
                    Backup = new BackupManager().OpenBackup(BackupFileName);
                } catch (Exception ex) {
                    Logger.Error("Error while opening backup", ex);
                    throw;
                }
                Logger.Debug(new ObjectDumper().Dump(Backup));
            }

            DialogResult diagresult = DialogResult.None;
            // DoWork runs off the UI thread, so the warning dialog is shown through Invoke when a
            // handle requires it. If the answer is No, the worker returns early: no drivers are
            // installed, no history is written, and RestoreCompleted still fires with
            // IsRebootRequired false.
            if (Backup.InstanceID != AppPathes.InstanceID) {
                if (InvokeRequired) {
                    Invoke((MethodInvoker) (() => {
                        diagresult = new BackupWarningDialog().ShowDialog();
                    }));
                } else {
                    diagresult = new BackupWarningDialog().ShowDialog();
                }
                if (diagresult == DialogResult.No) {
                    return;
                }
            }

            #endregion

            Logger.Debug("Starting Restore");

            var driversRestore = RestoreDrivers(Backup);

            // One driver that needs a restart is enough to mark the whole restore as needing a
            // reboot.
            foreach (var installationInfo in driversRestore) {
                if (installationInfo.NeedRestart) {
                    IsRebootRequired = true;
                    break;
                }
            }

            var result = new InstallationResult {
                Drivers=driversRestore,
                Date=DateTime.Now,
                Type=_installationType
            };

            // The full result is kept only when a reboot is pending; otherwise an empty
            // InstallationResult overwrites the history file.
            if (IsRebootRequired) {
                Logger.Debug("Reboot required. Saving results.");
                DriversInstalationHistoryManager.SaveResults(result, HistoryFileName);
            } else {
                DriversInstalationHistoryManager.SaveResults(new InstallationResult(), HistoryFileName);
            }

            int success = result.Drivers.Where(d => (d.Result == DriverStore.DriverInstallationResult.OK)).Count();
            int failed = result.Drivers.Where(d => (d.Result == DriverStore.DriverInstallationResult.Fail)).Count();

            Logger.LogEvent("RestoreDrivers", String.Format("OK: " + success + "; Failed: " + failed), Priority.Debug);

            RestoreResult = result;
        }
        private List<DriverInstallationInfo> RestoreDrivers(BackupInfo backupInfo) {

            Logger.Debug("Path to backup info: " + backupInfo.Path);

            string path;
            // A .dhb backup is unzipped into a new temp path. If the archive holds any folder, the
            // first one becomes the backup root.
            if (backupInfo.Path.EndsWith("dhb")) {
                path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

                try {
                    ZipUtil.UnZipFiles(backupInfo.Path, path, string.Empty, false);
                } catch (Exception ex) {
                    Logger.Error(backupInfo.Path, ex);
                    throw;
                }

                var folders = Directory.GetDirectories(path);
                if (folders.Length > 0) {
                    path = Path.Combine(path, folders[0]);
                }
            } else {
                path = backupInfo.Path;
            }
            // For each backup driver, the outcome is: OK without installing when the device
            // already runs the same version and date; Fail when the path leaves the backup folder;
            // otherwise the outcome of the installer.
            List<DriverInstallationInfo> installationInfo = new List<DriverInstallationInfo>();
            for (int i = 0; i < backupInfo.Drivers.Count; i++) {
                var driver = backupInfo.Drivers[i];

                // Проверка выбран ли для восстановления

                bool needInstall = false;

                // Devices are matched by Id against the driver's DeviceId.
                if (RestoreDevices != null && RestoreDevices.Count > 0) {
                    foreach (var device in RestoreDevices) {
                        if (device.Id == driver.DeviceId) {
                            needInstall = true;
                            break;
                        }
                    }
                } else {
                    needInstall = true;
                }

                if (needInstall) {

                    bool driverIsCurrentOnSystem = false;
                    // Counts as current only for a device without a problem whose driver version
                    // is equal and whose date matches by calendar day; the time of day is ignored.
                    foreach (var device in _systemDevices) {
                        if ((device.Id == driver.DeviceId)
                            && !device.HasProblem
                            && device.CurrentDriver.CurrentDriverVersion == driver.CurrentDriverVersion) {

                            if (device.CurrentDriver.CurrentDriverDate.Date == driver.CurrentDriverDate.Date) {
                                driverIsCurrentOnSystem = true;
                                break;
                            }
                        }
                    }

                    bool needRestart = false;
                    bool result;

                    // Joins with exactly one backslash, e.g. "C:\t\x\" and "\drv\a.inf" give
                    // "C:\t\x\drv\a.inf".
                    string execPath = path.TrimEnd('\\') + "\\" + driver.InfFilePath.TrimStart('\\');
                    Logger.Debug("execPath = " + execPath);
                    if (driverIsCurrentOnSystem) {
                        result = true;
                    } else if (!IsInsideFolder(path, execPath)) {
                        Logger.Debug("Driver path is outside of backup folder: " + execPath);
                        result = false;
                    } else {
                        // An .exe is run and always reported as OK and needing a restart, whatever
                        // it does.
                        if (Path.GetExtension(execPath) == ".exe") {
                            DriverInstaller.InstallDriverExec(execPath);
                            result = needRestart = true;
                        } else {
                            #region Вызываем мастер установки драйверов

                            // The first hardware id is passed, or an empty string when the driver
                            // lists none.
                            string hardwareId = string.Empty;
                            if (driver.HardwareIds.Length > 0) {
                                hardwareId = driver.HardwareIds[0].Value;
                            }
                            int rebootRequired = 0;
                            result = DriverInstaller.InstallDriver(driver.DeviceId, execPath, out needRestart,
                                                                   "R_" + driver.DeviceName, out rebootRequired,
                                                                   hardwareId);
                            #endregion
                        }
                    }

                    var info = new DriverInstallationInfo {
                        DeviceID = driver.DeviceId,
                        DriverID = driver.Id,
                        Path = execPath,
                        Result = result
                            ? DriverInstallationResult.OK
                            : DriverInstallationResult.Fail,
                        NeedRestart = needRestart,
                        NewDate = driver.CurrentDriverDate,
                        // The date of the driver the device had before the restore.
                        OldDate = _systemDevices.Where(d => d.Id == driver.DeviceId && d.CurrentDriver != null).Select(d => d.CurrentDriver.CurrentDriverDate).FirstOrDefault()
                    };
                    installationInfo.Add(info);

                    // Progress is reported only for selected drivers, from the index among all
                    // drivers: with 4 drivers, i = 2 gives 100.0/4*2 = 50. The last value is 75,
                    // never 100.
                    restoreWorker.ReportProgress((int) (100.0/backupInfo.Drivers.Count*i));
                }
            }
            return installationInfo;
        }

        /// <summary>
        /// Resolves both paths before comparing, case-insensitively. Example: folder "C:\t\x" and
        /// file "C:\t\x\..\y.inf" resolve to root "C:\t\x\" and "C:\t\y.inf", so the file is
        /// rejected.
        /// </summary>
        private static bool IsInsideFolder(string folder, string filePath) {
            // The trailing separator keeps "C:\a\bc\x.inf" from passing as inside "C:\a\b". It is
            // the platform's, which GetFullPath gives the file path too.
            string root = Path.GetFullPath(folder).TrimEnd('\\', Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(filePath);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Raised on the UI thread after success, early return or error. An exception from DoWork
        /// is only logged, and subscribers still get IsRebootRequired.
        /// </summary>
        private void restoreWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            if (e.Error != null) {
                Logger.LogException(e.Error);
            }

            if (RestoreCompleted != null) {
                RestoreCompleted(IsRebootRequired);
            }
        }

        private void CreateRollback() {
            try {
                SystemRestore.CreateRestorePoint("DriverHound Restore");
                Logger.Debug("Created restore point");
            } catch (Exception e) {
                Logger.LogException(e);
            }
        }
    }
}
