/*
 * A wizard page that installs queued driver updates after backing up the drivers they replace,
 * then records and uploads the outcome. Each show first checks free space on the Windows drive,
 * then matches each queued update to a scanned device by id. The matched rows, backup drivers and
 * devices are gathered into three lists, with the rows and devices sharing one index. The control
 * flow is a fixed chain: NowWillShow starts backupWorker, its completion starts installTimer and
 * installerWorker, and installerWorker_RunWorkerCompleted routes to a reboot, shutdown, exit or
 * another page. The installer thread and the UI-thread timer share driverIndex, rowProgressBar and
 * the row lists to show simulated per-row and overall progress. After the loop, a rescan marks
 * updates that did not take, and failing devices are put on the ignore list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Linq;
using CommonUtils;
using CommonUtils.SystemUtils;
using CommonUtils.ZIP;
using DriverHoundApp.Dialogs;
using DriverHoundApp.Helpers;
using Cytebex.DriverHound.Configuration;
using Cytebex.DriverHound.CommonEntities;
using Cytebex.DriverHound.ClientConnection;
using Cytebex.DriverHound.DataAccess;
using Cytebex.DriverHound.DataHolder;
using Cytebex.DriverHound.DataHolder.DataAccess;
using Cytebex.DriverHound.DriverManagement;
using Cytebex.DriverHound.DriverStore;
using Cytebex.DriverHound.Managers;
using Cytebex.DriverHound.UI.Progress;
using Cytebex.Utils.Log;
using Cytebex.Utils.UILib;
using Cytebex.DriverHound.UI;


namespace DriverHoundApp.Content.DriverScan
{
    /// <summary>
    /// The install step of the wizard: it backs up the current drivers, installs each update,
    /// rescans to verify, and reports the results.
    /// </summary>
    public class InstallDrivers : ContentControl
    {

        /// <summary>
        /// One grid row. The DisplayName attributes set the column headers, so column 0 is the name
        /// and column 1 is the status image.
        /// </summary>
        private class InstallDriver
        {
            [DisplayName("Driver Name")]
            public string DriverName { get; set; }
            [DisplayName(" ")]
            public Image StatusImage { get; set; }

            public InstallDriver(string name)
            {
                DriverName = name;
                // A blank 1x1 image keeps the image column filled until the tick replaces it.
                StatusImage = new Bitmap(1, 1);
            }
        }

        /// <summary>
        /// Grid rows, one per update that matched a device, in the sorted order built in
        /// NowWillShow. Its Count is the denominator of the overall progress.
        /// </summary>
        private List<InstallDriver> _installDrivers = new List<InstallDriver>();
        /// <summary>
        /// The devices for the rows, added together with _installDrivers so that both lists keep
        /// the same order. installTimer_Tick reads it by driverIndex, and the installer loop takes
        /// the pre-install driver snapshot from it.
        /// </summary>
        private List<Device> _installDevices = new List<Device>();
        /// <summary>
        /// Driver ids appended after each install attempt, whatever its outcome.
        /// </summary>
        private List<string> _installedDriverIDs = new List<string>();
        /// <summary>
        /// Scan results from every category flattened into one list, so that devices can be looked
        /// up by Id.
        /// </summary>
        private List<Device> _devices;
        /// <summary>
        /// The current drivers of the matched devices, handed to BackupManager before any install
        /// starts.
        /// </summary>
        private List<Driver> _backupDrivers = new List<Driver>();
        /// <summary>
        /// Counts the drivers finished by the installer loop. It is written on the worker thread
        /// and read on the UI thread by the timer and InstallCompleted.
        /// </summary>
        private int driverIndex;
        /// <summary>
        /// Built in installerWorker_DoWork, updated by SendInstallResults, and checked for Fail
        /// results in installerWorker_RunWorkerCompleted.
        /// </summary>
        private InstallationResult history;
        /// <summary>
        /// Drives both the simulated progress step and the random timer interval.
        /// </summary>
        Random rnd = new Random();
        /// <summary>
        /// Overall progress, which is also shown on the taskbar button of the hosting form while
        /// installing.
        /// </summary>
        private Windows7ProgressBar progressBar = new Windows7ProgressBar();

        /// <summary>
        /// The plural caption image is set here. backupWorker_RunWorkerCompleted later switches to
        /// the singular one when only one row exists.
        /// </summary>
        public InstallDrivers()
            : base()
        {
            InitializeComponent();
            pictureBox1.Image = DriverHoundApp.Layout.installing_text;
        }

        /// <summary>
        /// All per-run lists are rebuilt on each show so that nothing from a previous run is left
        /// over.
        /// </summary>
        protected override void NowWillShow()
        {
            _installDrivers = new List<InstallDriver>();
            _backupDrivers = new List<Driver>();
            _installDevices = new List<Device>();
            driverIndex = 0;
            
            // The taskbar progress is tied to the hosting form. ShowInTaskbar is switched off
            // again when installation completes.
            progressBar.ContainerControl = ParentForm;
            progressBar.ShowInTaskbar = true;

            // The disk check runs before Installing is set, so declining it leaves no state to
            // undo.
            if (!CheckDiskSpace())
            {
                // The page goes back to the scan step when the user gives up on freeing space.
                UIManager.Instance.UIRedirect("driverScan_Scan");
                return;
            }

            // This flag is cleared first thing in installerWorker_RunWorkerCompleted.
            DataHolder.Installing = true;
            _installedDriverIDs = new List<string>();

            _devices = new List<Device>();

            foreach (var list in DataHolder.ScanFoundDevices.SearchResults.Values)
            {
                _devices.AddRange(list);
            }

            // The second OrderBy is the main key and the sort is stable, so the list ends up
            // ordered by DriverId, then by Name.
            DataHolder.ScanDriversToInstallTotal = DataHolder.ScanDriversToInstallTotal
                                                             .OrderBy(d => d.Name)
                                                             .OrderBy(d => d.DriverId)
                                                            .ToList();
            // An update whose DeviceId matches no scanned device gets no row, no backup and no
            // device entry.
            foreach (var updateItem in DataHolder.ScanDriversToInstallTotal)
            {
                Device device = null;
                // There is no break, so if several devices share the Id the last one wins.
                foreach (var dev in _devices)
                {
                    if (dev.Id == updateItem.DeviceId)
                    {
                        device = dev;
                    }
                }
                if (device != null)
                {
                    // Copies the hardware IDs onto the current driver so the backup carries them.
                    device.CurrentDriver.HardwareIds = device.HardwareIDs;
                    _backupDrivers.Add(device.CurrentDriver);
                    _installDrivers.Add(new InstallDriver(device.Name));
                    _installDevices.Add(device);
                }
            }

            // The blocker stays up until backupWorker_RunWorkerCompleted, which only then starts
            // the installer. The backup therefore always finishes before any install.
            ScreenBlocker.MakeInactive("Backing up drivers...");
            backupWorker.RunWorkerAsync();

            // This is enabled again only in installerWorker_RunWorkerCompleted.
            nextButton1.Enabled = false;
        }

        /// <summary>
        /// Gives the name column 300 pixels and the status image column 20 pixels once the rows are
        /// bound.
        /// </summary>
        private void grid_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            try
            {
                grid.Columns[0].Width = 300;
                grid.Columns[1].Width = 20;
            }
            catch (NullReferenceException)
            {

            }
        }

        /// <summary>
        /// Runs on a worker thread, so every UI change goes through Invoke.
        /// </summary>
        private void installerWorker_DoWork(object sender, DoWorkEventArgs e)
        {

            #region ignored drivers
            // Install failures are recorded here, in the same ignore file that SendInstallResults
            // uses.
            IgnoreManager ignoreManager = new IgnoreManager(AppPathes.GetPath(ItemType.IgnoresFilePath));
            #endregion
            // A single history record covers this whole run, and the loop adds one entry per
            // queued update.
            history = new InstallationResult
            {
                SessionID = DataHolder.ScanSessionID,
                InstanceID = AppPathes.InstanceID,
                Date = DateTime.Now,
                Type = InstallationType.Scan,
            };
            // The history is appended to this file after the rescan and upload.
            string installationFilePath = AppPathes.GetPath(ItemType.ScanHistoryFilePath);

            bool restartRequired = false;

            // Resetting to zero makes the overall progress start from the beginning.
            driverIndex = 0;
            // Each pair holds an update (Key) and the local archive path (Value). Rows are found
            // by device name, so an update whose device is missing gets no row highlight.
            for (int updateIndex = 0; updateIndex < DataHolder.ScanDriversToInstall.Count; updateIndex++)
            {
                var pair = DataHolder.ScanDriversToInstall.ElementAt(updateIndex);

                // Here the first device with a matching Id wins, while the lookup in NowWillShow
                // keeps the last one.
                Device device = null;
                foreach (var dev in _devices)
                {
                    if (dev.Id == pair.Key.DeviceId)
                    {
                        device = dev;
                        break;
                    }
                }
                if (device != null)
                {
                    // Invoke is synchronous, so the worker waits until the row is highlighted
                    // before it extracts and installs.
                    Invoke(new MethodInvoker(() =>
                                   {
                                       DataGridViewRow row = GetDriverRow(device.Name);
                                       lblCurrentItem.Text = device.Name;
                                       rowProgressBar.Rows = new DataGridViewRow[] { row };
                                       // A reset to 0 restarts the timer's simulated climb for the
                                       // new row. For example, a row at index 10 scrolls the grid
                                       // so that row 6 is on top.
                                       rowProgressBar.Progress = 0;
                                       // Keeps about four rows visible above the current one.
                                       if (row.Index - 4 > 0)
                                           grid.FirstDisplayedScrollingRowIndex = row.Index - 4;

                                   }));
                }
                var driver = pair.Key; 



            
                string path = pair.Value;
                // The archive is extracted next to itself, into a folder named after it. For
                // example, "C:\dl\abc.zip" goes to "C:\dl\abc". A folder that already exists is
                // reused as is.
                string driversFolder = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path));
                if (!Directory.Exists(driversFolder))
                {
                    try
                    {
                        ZipUtil.UnZipFiles(path, driversFolder, string.Empty, true);
                    }
                    catch (Exception exc)
                    {
                        Logger.Error(driver.DownloadUrl + Environment.NewLine + path, exc);
                        // Rethrowing ends the whole worker, so the remaining drivers are skipped
                        // and RunWorkerCompleted receives the error.
                        throw;
                    }
                }
                // Both parts are trimmed of surrounding whitespace before they are combined.
                string pathRunFile = Path.Combine(driversFolder.Trim(), driver.RunFile.Trim());

                // Stays 0 when the install is skipped. It is stored as text in DPInstStatus.
                int dpInstStatus = 0;
                // Stays false when IsWithinFolder rejects the run file, so a skipped driver never
                // asks for a reboot.
                bool needsReboot = false;
                
                // A run file that resolves outside the extracted folder is never started and
                // counts as not done, because && stops before InstallDriver. A rooted RunFile or
                // one with "..\" segments ends up there, since Path.Combine returns a rooted
                // second argument unchanged.
                bool done = IsWithinFolder(driversFolder, pathRunFile) &&
                            DriverInstaller.InstallDriver(driver.DriverId, pathRunFile, out needsReboot ,driver.Name,  out dpInstStatus, driver.InstallHwid);
                // This flag stays set once any single driver asks for a reboot.
                if (needsReboot)
                    restartRequired = true;

                // This runs before driverIndex++, so the bar shows (index + 1) * 100 out of count
                // * 100. With 4 drivers, finishing the second gives 200 / 400 = 50%.
                InstallCompleted(driver);

                // From here on, the timer's per-row progress is added on top of driverIndex * 100.
                driverIndex++;
                // Result starts as Success even when done is false. Only the post-install rescan
                // in SendInstallResults sets Fail.
                DriverInstallationInfo info = new DriverInstallationInfo
                {
                    DeviceID = driver.DeviceId,
                    ProposionID = driver.PropositionId,
                    DriverID = driver.DriverId,
                    NeedRestart = needsReboot,
                    NewDate = driver.NewDate,
                    NewVersion = driver.NewVersion,
                    Path = driver.DownloadUrl,
                    RunFile = driver.RunFile,
                    Result = DriverInstallationResult.OK,
                    DPInstStatus = dpInstStatus.ToString(),
                };
                // An entry is added for every pair, even when no device matched it.
                history.Drivers.Add(info);

                // A driver that failed or was refused goes on the ignore list, keyed by device id.
                if (!done)
                {
                    Logger.Info(String.Format("IGNORED: {0} ({1})", driver.Name, driver.DriverId), false);
                    // The ignore entry is keyed by the device id, not the driver id.
                    IgnoredDriver ignoredDriver = new IgnoredDriver { Name = driver.Name, Code = driver.DeviceId };
                    ignoreManager.IgnoreDriver(ignoredDriver);
                }

                // The old date and version come from the snapshot taken before install. MinValue
                // and an empty string mean there was no current driver.
                foreach (var updatedDevice in _installDevices)
                {
                    if (updatedDevice.Id == driver.DeviceId)
                    {
                        if (updatedDevice.CurrentDriver != null)
                        {
                            info.OldDate = updatedDevice.CurrentDriver.CurrentDriverDate;
                            info.OldVersion = updatedDevice.CurrentDriver.CurrentDriverVersion;
                        }
                        else
                        {
                            info.OldDate = DateTime.MinValue;
                            info.OldVersion = string.Empty;
                        }
                        break;
                    }
                }
                _installedDriverIDs.Add(driver.DriverId);
            }

            //apply the done flag
            Invoke(new MethodInvoker(() => 
                {
                    // Once the loop ends, every row shows the tick, whether or not its install was
                    // attempted.
                    foreach (DataGridViewRow row in grid.Rows)
                    {
                        row.Cells[1].Value = DriverHoundApp.Layout.tick;
                    }
                    lblCurrentItem.Text = "";
                    // A null Rows makes installTimer_Tick do nothing until the timer is stopped.
                    rowProgressBar.Rows = null;
                }
            ));

            ScanHistoryManager scanHistory = new ScanHistoryManager();
            // Each *Specified flag is set so the matching value fields are included when the
            // results are serialized.
            for (int i = 0; i < history.Drivers.Count; i++)
            {
                DriverInstallationInfo driver = history.Drivers[i];
                driver.DpInstRollbackDriverDateSpecified = true;
                driver.DpInstRollbackResultSpecified = true;
                driver.NeedRestartSpecified = true;
                driver.NewDateSpecified = true;
                driver.OldDateSpecified = true;
                driver.PostInstallDriverDateSpecified = true;
                driver.PostWindowsRollbackDriverDateSpecified = true;
                driver.ResultSpecified = true;
                driver.WindowsRollbackResultSpecified = true;
            }
            // The rescan marks the drivers that did not take before the history is saved. A failed
            // rescan or upload is logged and releases the screen; the history is still saved.
            try
            {
                SendInstallResults();
            }
            catch (Exception exc)
            {
                Logger.LogException(exc);
                Invoke(new MethodInvoker(() => ScreenBlocker.MakeActive()));
            }
            // The single record is wrapped in a list for AppendResults.
            scanHistory.AppendResults(installationFilePath, new List<InstallationResult> { history });
            // This value is read by installerWorker_RunWorkerCompleted to decide whether to
            // reboot.
            e.Result = restartRequired;
        }

        /// <summary>
        /// Both paths are normalized and stripped of trailing separators, then compared without
        /// regard to case.
        /// </summary>
        private static bool IsWithinFolder(string folder, string path)
        {
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string full = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            // For example, folder "C:\dl\abc" accepts "C:\dl\abc\setup.exe". It rejects
            // "C:\dl\abcd\setup.exe" because the prefix must end with a separator.
            return full.Equals(root, StringComparison.OrdinalIgnoreCase) ||
                   full.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The worker waits on Invoke here, so the tick and the progress are shown before the next
        /// driver starts.
        /// </summary>
        private void InstallCompleted(DriverUpdate driver)
        {
            
            Invoke(new MethodInvoker(() =>
                   {
                       DataGridViewRow row = GetDriverRow(driver.Name);
                       // Row is null when no row carries this driver name, and then only the
                       // progress is updated.
                       if (row != null)
                           row.Cells[1].Value = DriverHoundApp.Layout.tick;
                       rowProgressBar.Progress = 100;
                       float total = _installDrivers.Count * 100;
                       float current = driverIndex * 100 + rowProgressBar.Progress;
                       int percents = (int)((current / total) * 100);
                       // The percentage is clamped to the 0 to 100 range before it is assigned.
                       progressBar.Value = percents < 0 ? 0 : percents > 100 ? 100 : percents;
                   }));
               
            
        }

        /// <summary>
        /// BackgroundWorker raises this on the thread that started it, so the UI is touched
        /// directly here.
        /// </summary>
        private void installerWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // These flags are cleared first, before any reboot, shutdown or exit can happen.
            DataHolder.ScheduledScanMode = false;
            DataHolder.Installing = false;

            // Next becomes usable again, the simulated progress timer stops, and the taskbar
            // progress is hidden.
            nextButton1.Enabled = true;
            installTimer.Stop();
            progressBar.ShowInTaskbar = false;
            if (e.Error != null)
                Logger.LogException(e.Error);

            // A driver that the rescan found not installed goes to the finishing page, which rolls
            // back the devices left failing and ends the installation in the same way.
            if (e.Error == null && history.Drivers.Exists(d => d.Result == DriverInstallationResult.Fail))
            {
                UIManager.Instance.UIRedirect("driverScan_FinishInstallation");
                return;
            }

            // Reading e.Result throws when the worker failed, so e.Error is checked first. An
            // error means no reboot is offered.
            bool restart = e.Error == null && (bool)e.Result;
            if (restart)
            {
                // With prompting on, the user chooses whether to reboot. With it off, the reboot
                // is called at once.
                if (UserSettings.Default.PromptIfRebootRequired)
                {
                    DialogResult dr = MessageBox.Show(this, DriverHoundApp.Properties.Resources.RestartMessage, "DriverHound", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (dr == DialogResult.Yes)
                    {
                        OSUtil.Reboot();
                    }
                }
                else
                {
                    OSUtil.Reboot();
                }
            }

            // This check runs even after a reboot call or a declined prompt. Shutdown takes
            // precedence over exit.
            if (UserSettings.Default.ShutdownAfterUpdatingDrivers)
            {
                OSUtil.Shutdown();
            }
            else if (UserSettings.Default.CloseAfterUpdating)
            {
                Application.Exit();
            }
            // This redirect runs in every case that reaches this point.
            UIManager.Instance.UIRedirect("driverScan_Completed");
        }

        /// <summary>
        /// Runs on a worker thread while the screen is blocked. The rollback point setting is
        /// passed on to the backup manager as it stands.
        /// </summary>
        private void backupWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            string backupsInfoPath = AppPathes.GetPath(ItemType.BackupsInfoPath);
            #region create restore point
            string backupFolder = AppPathes.GetPath(ItemType.BackupsFolderPath);
            // The tick count gives each backup file a distinct name.
            string backupPath = Path.Combine(backupFolder, DateTime.Now.Ticks + ".dhb");

            // A failed backup is only logged, and installation still starts afterwards.
            try
            {
                // The handler is attached to a static event only for the length of this backup
                // call.
                BackupManager.ProcessingDriverFile += BackupManager_ProcessingDriverFile;
                new BackupManager().CreateInternalBackup(_backupDrivers, backupPath, backupsInfoPath, UserSettings.Default.CreateRollbackPointBeforeUpdatingDrivers);
                BackupManager.ProcessingDriverFile -= BackupManager_ProcessingDriverFile;
                
            }
            catch (Exception exc)
            {
                Logger.LogException(exc);
            }
            #endregion
        }

        /// <summary>
        /// Raised on the backup thread, so the status update is marshalled to the UI.
        /// </summary>
        void BackupManager_ProcessingDriverFile(object sender, FileEventArgs e)
        {
            Invoke(new MethodInvoker(() =>
                {
                    // Entries without a file name leave the status text as it was.
                    if (!string.IsNullOrEmpty(e.DriverFile.Name))
                    {
                        ScreenBlocker.UpdateStatusDetails("CURRENTLY BACKING UP: " + CommonUtils.Helper.ShortString(e.DriverFile.Name, 25));
                    }
                }));
        }

        /// <summary>
        /// Releases the blocker and binds the rows, which fires grid_DataBindingComplete and sets
        /// the column widths. It then shows the count and picks the caption image. A backup error
        /// is only logged, and the timer and installer start in either case.
        /// </summary>
        private void backupWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ScreenBlocker.MakeActive();
            grid.DataSource = _installDrivers;
            lblDriversCount.Text = _installDrivers.Count.ToString();
            pictureBox1.Image = _installDrivers.Count > 1 ?
                                    DriverHoundApp.Layout.installing_text : DriverHoundApp.Layout.installing_singular_text;
            if (e.Error != null)
                Logger.LogException(e.Error);

            installTimer.Start();
            installerWorker.RunWorkerAsync();
        }

        /// <summary>
        /// This button is disabled until installation finishes.
        /// </summary>
        private void nextButton1_Click(object sender, EventArgs e)
        {
            UIManager.Instance.UIRedirect("driverScan_Completed");
        }

        /// <summary>
        /// The WinForms timer ticks on the UI thread and animates only while a row is active.
        /// </summary>
        private void installTimer_Tick(object sender, EventArgs e)
        {
            Invoke(new MethodInvoker(() =>
            {
                if (rowProgressBar.Rows != null)
                {
                    // The check comes before the step, so the last step can pass 90. For example,
                    // 86 plus 9 gives 95, and the value then holds until 100.
                    if (rowProgressBar.Progress < 90)
                    {
                        // The progress is simulated. It rises by 5 to 9 per tick and stops below
                        // 90 until InstallCompleted sets it to 100.
                        rowProgressBar.Progress += rnd.Next(5, 10);

                        // Sound and video devices get slower ticks of 5 to 10 s, while other
                        // devices get 0.7 to 1.5 s.
                        string deviceCategoryCode = _installDevices[driverIndex].Category.Code.ToLower();
                        if (deviceCategoryCode == "win32_sounddevice" ||
                            deviceCategoryCode == "win32_videocontroller")
                        {
                            installTimer.Interval = rnd.Next(5000, 10000);
                        }
                        else
                        {
                            installTimer.Interval = rnd.Next(700, 1500);
                        }
                        // For example, with 3 rows, driverIndex 1 and a row progress of 40, the
                        // result is 140 / 300, or 46%.
                        float total = _installDrivers.Count * 100;
                        float current = driverIndex * 100 + rowProgressBar.Progress;
                        int percents = (int)((current / total) * 100);
                        progressBar.Value = percents < 0 ? 0 : percents > 100 ? 100 : percents;
                                                
                    }
                    
                }
            }));
        }

        /// <summary>
        /// Checks the system drive and asks again until there is enough free space or the user
        /// picks anything other than Retry.
        /// </summary>
        private bool CheckDiskSpace()
        {
            // This checks the drive that holds the Windows folder named by SystemRoot.
            DriveInfo di = new DriveInfo(Environment.GetEnvironmentVariable("SystemRoot"));
            // Each loop reads the free space again, so a Retry after freeing space can pass.
            while (di.AvailableFreeSpace < AppSettings.NeededDiskSpaceLimit)
            {
                var spaceDlg = new InstallDiskSpaceDialog();
                if (spaceDlg.ShowDialog(this) != DialogResult.Retry)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the first row whose name matches exactly, or null. When names repeat, the first
        /// row always wins.
        /// </summary>
        private DataGridViewRow GetDriverRow(string name)
        {
            // The name cell is cast to string and compared with ==, which is an exact,
            // case-sensitive match.
            foreach (DataGridViewRow row in grid.Rows)
            {
                if ((string)row.Cells[0].Value == name)
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// Runs on the installer worker thread, so screen changes go through Invoke. Exceptions go
        /// back to the catch in installerWorker_DoWork, which then releases the blocker itself.
        /// </summary>
        private void SendInstallResults()
        {
            // The screen stays blocked through the rescan and upload, and is released at the end.
            Invoke(new MethodInvoker(() => ScreenBlocker.MakeInactive("Finishing driver installation...")));
            // A separate instance from the one in installerWorker_DoWork, backed by the same
            // ignore file.
            IgnoreManager ignoreManager = new IgnoreManager(AppPathes.GetPath(ItemType.IgnoresFilePath));

            List<Device> devices = new List<Device>();
            DeviceScanner ds = DeviceScanner.Instance;
            // This is a fresh scan, so the checks below see the state after install.
            Dictionary<string, List<Device>> result = ds.ScanDevices(CategoryManager.GetCategories(), true, ScanType.Scan, false).SearchResults;
            foreach (var list in result)
            {
                devices.AddRange(list.Value);
            }

          
            // A history entry whose device is missing from the rescan keeps the values set in the
            // loop and gets no post-install fields.
            for (int i = 0; i < history.Drivers.Count; i++)
            {
                var driver = history.Drivers[i];
                foreach (var device in devices)
                {
                    if (device.Id == driver.DeviceID)
                    {
                        // A true value here marks a failure: the device reports a problem, has no
                        // driver, or its driver date (day only) differs from the new date.
                        bool isFailed= device.HasProblem || device.CurrentDriver == null || device.CurrentDriver.CurrentDriverDate.Date != driver.NewDate.Date;
                        history.Drivers[i].PostInstallDriverState = isFailed ? "FAIL" : "OK";
                        
                        #region если кривой драйвер ставим в игнор
                        if (isFailed)
                        {
                            history.Drivers[i].Result = DriverInstallationResult.Fail;
                            // Every queued update for this device is ignored. The IsDriverIgnored
                            // check keeps the list free of duplicates.
                            foreach (var item in DataHolder.ScanDriversToInstall)
                            {
                                // Updates are matched by device id, so every update queued for a
                                // failing device is caught, not just the one installed.
                                if (item.Key.DeviceId == history.Drivers[i].DeviceID)
                                {
                                    Logger.Info(String.Format("IGNORED: {0} ({1})", item.Key.Name, item.Key.DeviceId), false);
                                    IgnoredDriver ignoredDriver = new IgnoredDriver { Name = item.Key.Name, Code = item.Key.DeviceId };
                                    if (!ignoreManager.IsDriverIgnored(ignoredDriver))
                                    {
                                        ignoreManager.IgnoreDriver(ignoredDriver);
                                    }
                                }
                            }
                        }
                        #endregion



                        // DateTime.MinValue cannot be converted with ToFileTime, which only
                        // accepts dates from 1601 on, so 0 is stored instead.
                        if (device.CurrentDriver != null && device.CurrentDriver.CurrentDriverDate != DateTime.MinValue)
                        {
                            // ToFileTime gives the date as a Windows file time, in 100-nanosecond
                            // units counted from 1601 UTC.
                            history.Drivers[i].PostInstallDriverDate =
                                device.CurrentDriver.CurrentDriverDate.ToFileTime();
                        }
                        else
                        {
                            history.Drivers[i].PostInstallDriverDate = 0;
                        }

                        // A missing driver or a null version is stored as an empty string.
                        if (device.CurrentDriver != null && device.CurrentDriver.CurrentDriverVersion != null)
                        {
                            history.Drivers[i].PostInstallDriverVersion = device.CurrentDriver.CurrentDriverVersion;
                        }
                        else
                        {
                            history.Drivers[i].PostInstallDriverVersion = string.Empty;
                        }
                    }
                }
            }
            // The updated history is stored for later screens and then uploaded.
            DataHolder.ScanInstallHistory = history;
            ServerResultConnection conn = new ServerResultConnection();
            // An upload error skips the unblock below and falls through to the catch in
            // installerWorker_DoWork.
            conn.UploadInstallationResult(DataHolder.ScanSessionID, AppPathes.InstanceID, history);

            Invoke(new MethodInvoker(() => ScreenBlocker.MakeActive()));
        }

        /// <summary>
        /// Disposes the designer container, which owns installTimer.
        /// </summary>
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
        /// Designer layout: the grid sits in a grey panel with one pixel of padding that forms its
        /// border. The row progress bar is tied to the grid, and the workers and the timer are
        /// wired to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallDrivers));
            this.grid = new System.Windows.Forms.DataGridView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblDriversCount = new Cytebex.DriverHound.UI.LabelEx();
            this.label1 = new Cytebex.DriverHound.UI.LabelEx();
            this.lblCurrentItem = new Cytebex.DriverHound.UI.LabelEx();
            this.installerWorker = new System.ComponentModel.BackgroundWorker();
            this.backupWorker = new System.ComponentModel.BackgroundWorker();
            this.rowProgressBar = new Cytebex.DriverHound.UI.RowProgressBar();
            this.installTimer = new System.Windows.Forms.Timer(this.components);
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.backButton1 = new DriverHoundApp.Controls.BackButton();
            this.nextButton1 = new DriverHoundApp.Controls.NextButton();
            this.statusBar1 = new DriverHoundApp.Controls.StatusBar();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.AllowUserToAddRows = false;
            this.grid.AllowUserToDeleteRows = false;
            this.grid.AllowUserToResizeColumns = false;
            this.grid.AllowUserToResizeRows = false;
            this.grid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.grid.BackgroundColor = System.Drawing.Color.White;
            this.grid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.grid.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SunkenHorizontal;
            this.grid.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(241, 241, 241);
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb(0, 101, 71);
            dataGridViewCellStyle1.Padding = new System.Windows.Forms.Padding(5);
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.EnableHeadersVisualStyles = false;
            this.grid.GridColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.grid.Location = new System.Drawing.Point(1, 1);
            this.grid.MultiSelect = false;
            this.grid.Name = "grid";
            this.grid.ReadOnly = true;
            this.grid.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(0, 101, 71);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grid.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.grid.RowHeadersVisible = false;
            this.grid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.grid.RowsDefaultCellStyle = dataGridViewCellStyle3;
            this.grid.RowTemplate.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.grid.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.grid.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.grid.RowTemplate.DefaultCellStyle.Padding = new System.Windows.Forms.Padding(3);
            this.grid.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.White;
            this.grid.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.grid.RowTemplate.Height = 26;
            this.grid.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.grid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grid.Size = new System.Drawing.Size(513, 201);
            this.grid.TabIndex = 4;
            this.grid.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.grid_DataBindingComplete);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.panel1.Controls.Add(this.grid);
            this.panel1.Location = new System.Drawing.Point(17, 81);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(1);
            this.panel1.Size = new System.Drawing.Size(515, 203);
            this.panel1.TabIndex = 7;
            // 
            // lblDriversCount
            // 
            this.lblDriversCount.BackColor = System.Drawing.Color.Transparent;
            this.lblDriversCount.Font = new System.Drawing.Font("Myriad Web Pro Condensed", 26F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblDriversCount.ForeColor = System.Drawing.Color.FromArgb(204, 0, 0);
            this.lblDriversCount.Location = new System.Drawing.Point(21, 340);
            this.lblDriversCount.Margin = new System.Windows.Forms.Padding(0);
            this.lblDriversCount.Name = "lblDriversCount";
            this.lblDriversCount.Size = new System.Drawing.Size(51, 34);
            this.lblDriversCount.TabIndex = 11;
            this.lblDriversCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.label1.Location = new System.Drawing.Point(14, 321);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 15);
            this.label1.TabIndex = 12;
            this.label1.Text = "INSTALLING";
            // 
            // lblCurrentItem
            // 
            this.lblCurrentItem.AutoSize = true;
            this.lblCurrentItem.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblCurrentItem.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.lblCurrentItem.Location = new System.Drawing.Point(88, 321);
            this.lblCurrentItem.Name = "lblCurrentItem";
            this.lblCurrentItem.Size = new System.Drawing.Size(0, 15);
            this.lblCurrentItem.TabIndex = 13;
            // 
            // installerWorker
            // 
            this.installerWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.installerWorker_DoWork);
            this.installerWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.installerWorker_RunWorkerCompleted);
            // 
            // backupWorker
            // 
            this.backupWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backupWorker_DoWork);
            this.backupWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backupWorker_RunWorkerCompleted);
            // 
            // rowProgressBar
            // 
            this.rowProgressBar.ArrowColor = System.Drawing.Color.FromArgb(255, 203, 99);
            this.rowProgressBar.ArrowWidth = 3;
            this.rowProgressBar.AssociatedGrid = this.grid;
            this.rowProgressBar.BoxColor = System.Drawing.Color.FromArgb(255, 224, 161);
            this.rowProgressBar.Progress = 0;
            this.rowProgressBar.Rows = null;
            // 
            // installTimer
            // 
            this.installTimer.Interval = 500;
            this.installTimer.Tick += new System.EventHandler(this.installTimer_Tick);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(73, 348);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(211, 39);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 10;
            this.pictureBox1.TabStop = false;
            // 
            // backButton1
            // 
            this.backButton1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("backButton1.BackgroundImage")));
            this.backButton1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.backButton1.Location = new System.Drawing.Point(271, 342);
            this.backButton1.Name = "backButton1";
            this.backButton1.Size = new System.Drawing.Size(109, 37);
            this.backButton1.TabIndex = 9;
            // 
            // nextButton1
            // 
            this.nextButton1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("nextButton1.BackgroundImage")));
            this.nextButton1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.nextButton1.Grayed = false;
            this.nextButton1.Location = new System.Drawing.Point(397, 342);
            this.nextButton1.Name = "nextButton1";
            this.nextButton1.Size = new System.Drawing.Size(109, 37);
            this.nextButton1.TabIndex = 8;
            this.nextButton1.Click += new System.EventHandler(this.nextButton1_Click);
            // 
            // statusBar1
            // 
            this.statusBar1.Font = new System.Drawing.Font("Myriad Web Pro", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.statusBar1.ForeColor = System.Drawing.Color.FromArgb(255, 153, 0);
            this.statusBar1.IsGrayed = false;
            this.statusBar1.ItemType = DriverHoundApp.Controls.StatusItemType.Text;
            this.statusBar1.Location = new System.Drawing.Point(10, 13);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new System.Drawing.Size(533, 55);
            this.statusBar1.Status = "Installing drivers...";
            this.statusBar1.StatusImage = null;
            this.statusBar1.StatusText = "Step 3:";
            this.statusBar1.TabIndex = 0;
            // 
            // InstallDrivers
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lblCurrentItem);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblDriversCount);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.backButton1);
            this.Controls.Add(this.nextButton1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusBar1);
            this.Name = "InstallDrivers";
            this.Size = new System.Drawing.Size(545, 409);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.ComponentModel.IContainer components;
        private DriverHoundApp.Controls.StatusBar statusBar1;
        private System.Windows.Forms.DataGridView grid;
        private System.Windows.Forms.Panel panel1;
        private DriverHoundApp.Controls.NextButton nextButton1;
        private DriverHoundApp.Controls.BackButton backButton1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private Cytebex.DriverHound.UI.LabelEx lblDriversCount;
        private Cytebex.DriverHound.UI.LabelEx label1;
        private Cytebex.DriverHound.UI.LabelEx lblCurrentItem;
        /// <summary>
        /// Installs the drivers and rescans. Started only from backupWorker_RunWorkerCompleted.
        /// </summary>
        private System.ComponentModel.BackgroundWorker installerWorker;
        /// <summary>
        /// Backs up the current drivers. Started from NowWillShow while the screen is blocked.
        /// </summary>
        private System.ComponentModel.BackgroundWorker backupWorker;
        /// <summary>
        /// Its Rows and Progress are set by the installer loop, installTimer_Tick and
        /// InstallCompleted.
        /// </summary>
        private Cytebex.DriverHound.UI.RowProgressBar rowProgressBar;
        /// <summary>
        /// Starts at 500 ms, then gets a random interval on each tick. It is stopped in
        /// installerWorker_RunWorkerCompleted.
        /// </summary>
        private System.Windows.Forms.Timer installTimer;
    }
}
