/*
 * Builds a queue of driver archives, either from the Windows export data or from the updates
 * chosen after a scan, and downloads one zip per update into a new folder under the downloads
 * directory. The SequentialDownloader reports each task's state to
 * downloader_OnDownloadStateChange, which maps the task back to its update through _downloadTasks
 * and moves the grid rows, the row overlay and the taskbar bar. When a finished task leaves the
 * downloader's task list empty, the page either hands the archive paths to the InstallCode page or
 * runs a background worker. That worker unzips every archive and writes an index backup into the
 * same folder.
 */
using DriverHoundApp.Controls;
using DriverHoundApp.Dialogs;

using CommonUtils;
using CommonUtils.ZIP;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Cytebex.Common;
using Cytebex.DriverHound;
using Cytebex.DriverHound.Configuration;
using Cytebex.DriverHound.DataHolder.DataAccess;

using Cytebex.DriverHound.DriverStore;
using Cytebex.DriverHound.CommonEntities;
using Cytebex.DriverHound.UI.Progress;
using Cytebex.Utils.Log;
using Cytebex.Utils.UILib;
using DriverHoundApp.Helpers;

namespace DriverHoundApp.Content.Windows
{
    public partial class DownloadDrivers : ContentControl
    {
        /// <summary>
        /// Devices whose Id is matched against each update's DeviceId; an update is queued only if
        /// a device matches.
        /// </summary>
        private List<Device> _devices;
        private string _downloadPath;
        private SequentialDownloader _downloader;
        /// <summary>
        /// Maps each queued task back to its update; the state-change handler ignores any task not
        /// in this map.
        /// </summary>
        private Dictionary<SequentialDownloadTask, DriverUpdate> _downloadTasks;
        private List<DownloadDriver> _downloadDrivers;
        /// <summary>
        /// Running sum of the reported content sizes of the URLs queued so far, reset on every show
        /// and compared with free disk space in CheckDiskSpace.
        /// </summary>
        private long _totalSize;
        /// <summary>
        /// Update to local zip path for every queued download; its count is the denominator of the
        /// overall percentage, and it is handed to the installer or read by the backup worker.
        /// </summary>
        public Dictionary<DriverUpdate, string> driversToDownload;
        private List<DriverUpdate> _updates;

        /// <summary>
        /// Taskbar progress bound to the parent form on each show.
        /// </summary>
        private Windows7ProgressBar progressBar = new Windows7ProgressBar();

        /// <summary>
        /// The page that installs the downloaded drivers, set by the layout where this page
        /// downloads the updates chosen after a scan. Left empty, it downloads the drivers of the
        /// Windows export and packs them into the package.
        /// </summary>
        public string InstallCode { get; set; }

        /// <summary>
        /// Row model bound to the grid; the handlers address its cells by index, 0 as the name
        /// GetDriverRow compares, 1 as the size text and 2 as the status image.
        /// </summary>
        private class DownloadDriver
        {
            [DisplayName("Driver Name")]
            public string DriverName
            {
                get;
                set;
            }

            public string Size
            {
                get;
                set;
            }

            [DisplayName(" ")]
            public Image StatusImage
            {
                get;
                set;
            }

            public DownloadDriver(string name)
            {
                DriverName = name;
                // A blank 1x1 image stands in the status column until DownloadCompleted sets the
                // tick.
                StatusImage = new Bitmap(1, 1);
            }
        }

        public DownloadDrivers()
        {
            InitializeComponent();
            pictureBox1.Image = DriverHoundApp.Layout.downloading_text;
            statusBar1.StatusImage = DriverHoundApp.Layout.downloadDrivers_icon;

            _downloader = new SequentialDownloader();
            // Subscribed once per page instance, so tasks queued by every later show report
            // through the same handler.
            _downloader.OnDownloadStateChange += new SequentialDownloadTaskHandler(downloader_OnDownloadStateChange);
            _downloadTasks = new Dictionary<SequentialDownloadTask, DriverUpdate>();
        }

        /// <summary>
        /// Only FINISHED and DOWNLOADING states are acted on; any other status is ignored.
        /// </summary>
        private void downloader_OnDownloadStateChange(SequentialDownloadTask dt)
        {
            // A task dropped when the page was left reports nothing.
            if (!_downloadTasks.ContainsKey(dt))
            {
                return;
            }
            if (dt.Status == SequentialDownloadTaskStatus.FINISHED)
            {
                DownloadCompleted(_downloadTasks[dt]);
            }
            else if (dt.Status == SequentialDownloadTaskStatus.DOWNLOADING)
            {
                ProgressChanged(_downloadTasks[dt], dt.Percentage, dt.TotalSize);
            }

        }

        /// <summary>
        /// Rebuilds all download state each time the page is shown, then queues the downloads.
        /// </summary>
        protected override void NowWillShow()
        {
            driversToDownload = new Dictionary<DriverUpdate, string>();

            progressBar.ContainerControl = ParentForm;
            progressBar.ShowInTaskbar = true;
            _totalSize = 0;
            nextButton1.Enabled = false;
            // A fresh GUID folder per show keeps each run's archives apart; zip names only need to
            // be unique inside it.
            _downloadPath = System.IO.Path.Combine(AppPathes.GetPath(ItemType.DownloadsDirectoryPath), Guid.NewGuid().ToString());

            Directory.CreateDirectory(_downloadPath);

            _devices = new List<Device>();
            _updates = new List<DriverUpdate>();
            DriverUpdate[] downloads;
            if (string.IsNullOrEmpty(InstallCode))
            {
                foreach (ScanDriverItem devideitem in Cytebex.DriverHound.DataHolder.DataHolder.DriversForWindowsExport)
                {
                    _devices.Add(devideitem.DeviceInstance);
                }
                downloads = Cytebex.DriverHound.DataHolder.DataHolder.DownloadDriversForWindowsExport;
            }
            else
            {
                // The updates chosen on the scan results, for the devices that scan found.
                foreach (var list in Cytebex.DriverHound.DataHolder.DataHolder.ScanFoundDevices.SearchResults.Values)
                {
                    _devices.AddRange(list);
                }
                downloads = Cytebex.DriverHound.DataHolder.DataHolder.ScanSelectedDrivers;
            }
            _downloadDrivers = new List<DownloadDriver>();

            // The second OrderBy becomes the primary key, and because LINQ ordering is stable,
            // updates end up sorted by DriverId with ties kept in Name order.
            downloads = downloads.OrderBy(d => d.Name).OrderBy(d => d.DriverId).ToArray();

            for (int i = 0; i < downloads.Length; i++)
            {
                DriverUpdate du = downloads[i];

                Device device = null;

                // The loop does not stop at a match, so if several devices share an Id the last
                // one wins.
                foreach (var item in _devices)
                {
                    if (item.Id == du.DeviceId)
                    {
                        device = item;
                    }
                }

                // Updates with no matching device, or already present in driversToDownload, get no
                // row and no task.
                if (device != null && !driversToDownload.ContainsKey(du))
                {
                    SequentialDownloadTask dt = new SequentialDownloadTask();

                    dt.URL = du.DownloadUrl;
                    // The archive is named after the device, with special symbols replaced by "_".
                    dt.Location = System.IO.Path.Combine(_downloadPath, Helper.RemoveSpecialSymbols(device.Name, "_") + ".zip");

                    _downloadDrivers.Add(new DownloadDriver(device.Name));

                    _updates.Add(du);

                    // The check covers this URL's size plus all sizes queued before it.
                    if (!CheckDiskSpace(dt.URL, dt.Location))
                    {
                        // The drivers queued before are dropped with the page.
                        lock (_downloader.Tasks)
                        {
                            _downloader.Tasks.Clear();
                        }
                        _downloadTasks.Clear();
                        UIManager.Instance.UIRedirect("driverScan_Scan");
                        return;
                    }

                    _downloader.AddDownload(dt);
                    _downloadTasks.Add(dt, du);
                    driversToDownload.Add(du, dt.Location);
                }
            }
            // Reached only when every disk check passed; the early return leaves the grid unbound
            // and the counter unset.
            grid.DataSource = _downloadDrivers;
            // The count and the singular or plural image come from all updates, including any
            // skipped for lacking a device.
            pictureBox1.Image = downloads.Length > 1 ? DriverHoundApp.Layout.downloading_text : DriverHoundApp.Layout.downloading_singular_text;
            lblDriversCount.Text = downloads.Length.ToString();
        }
        /// <summary>
        /// Adds the URL's size to _totalSize and asks for 1.5 times the total in free space; with
        /// 200 MB queued, 300 MB must be free. A size lookup that throws is logged and adds
        /// nothing. The dialog repeats while the user picks Retry; any other answer returns false.
        /// </summary>
        private bool CheckDiskSpace(string url, string location)
        {
            DriveInfo driveInfo = new System.IO.DriveInfo(location);

            try
            {
                _totalSize += WebUtil.GetContentSize(url);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }

            while (driveInfo.AvailableFreeSpace < _totalSize * 1.5)
            {
                DiskSpaceDialog diskSpaceDialog = new DiskSpaceDialog();

                if (diskSpaceDialog.ShowDialog(this) != DialogResult.Retry)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Fixed widths of 340, 130 and 20 pixels for name, size and status; any exception while
        /// setting them is ignored.
        /// </summary>
        private void grid_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            try
            {
                grid.Columns[0].Width = 340;
                grid.Columns[1].Width = 130;
                grid.Columns[2].Width = 20;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Marks the row with a tick, fills its overlay and scrolls so the row sits about five
        /// lines down. For row index 10, the first displayed row becomes 6; for indexes 4 and below
        /// the grid does not scroll.
        /// </summary>
        private void DownloadCompleted(DriverUpdate driver)
        {
            DataGridViewRow row = GetDriverRow(driver.Name);

            row.Cells[2].Value = DriverHoundApp.Layout.tick;

            rowProgressBar.Rows = new DataGridViewRow[] { row };
            rowProgressBar.Progress = 100;

            if ((row.Index - 4) > 0)
            {
                grid.FirstDisplayedScrollingRowIndex = row.Index - 4;
            }

            // Only when the downloader has no tasks left, the installer takes each update with the
            // archive downloaded for it, or the backup worker starts.
            if (_downloader.Tasks.Count == 0 && !string.IsNullOrEmpty(InstallCode))
            {
                progressBar.ShowInTaskbar = false;
                Cytebex.DriverHound.DataHolder.DataHolder.ScanDriversToInstall = driversToDownload;
                Cytebex.DriverHound.DataHolder.DataHolder.ScanDriversToInstallTotal = _updates;
                UIManager.Instance.UIRedirect(InstallCode);
            }
            else if (_downloader.Tasks.Count == 0)
            {
                ScreenBlocker.MakeInactive("Please Wait, Creating Backup...");

                nextButton1.Enabled = true;
                lblCurrentItem.Text = "";
                rowProgressBar.Rows = null;
                progressBar.ShowInTaskbar = false;

                backgroundWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Every queued update sharing the reporting DriverId gets its Size cell set to the
        /// formatted total size; then the overall and per-row progress are updated.
        /// </summary>
        private void ProgressChanged(DriverUpdate driver, int progress, long totalsize)
        {
            DataGridViewRow row = GetDriverRow(driver.Name);

            lblCurrentItem.Text = driver.Name;

            foreach (var item in _updates)
            {
                if (item.DriverId == driver.DriverId)
                {
                    // Rows are looked up by the update's Name, so an update whose name matches no
                    // first cell yields no row here.
                    var sharedRow = GetDriverRow(item.Name);
                    try
                    {
                        sharedRow.Cells[1].Value = Helper.ConvertSize(totalsize, AppSettings.DefaultLocale);
                    }
                    catch (Exception ex)
                    {
                        Logger.Debug("Exception in ProgressChanged: " + ex.Message);
                    }
                    rowProgressBar.Progress = 100;
                }
            }

            // Overall percentage. With 4 queued archives (400 total) and 2 tasks left, the current
            // one at 30%, current = 400 - (200 - 30) = 230, which gives 57%.
            float totalPercentage = driversToDownload.Count * 100;
            float current = totalPercentage - (_downloader.Tasks.Count * 100 - progress);
            int percentage = (int)((current / totalPercentage) * 100.0);

            // Clamped to 0..100.
            progressBar.Value = (percentage < 0) ? 0 : (percentage > 100) ? 100 : percentage;

            rowProgressBar.Rows = new DataGridViewRow[] { row };
            rowProgressBar.Progress = progress;
        }
        /// <summary>
        /// Without an InstallCode the page goes to the export-completed page; otherwise it goes to
        /// the installing page.
        /// </summary>
        private void nextButton1_Click(object sender, EventArgs e)
        {
            UIManager.Instance.UIRedirect(string.IsNullOrEmpty(InstallCode) ? "backup_WinExportCompleted" : InstallCode);
        }

        /// <summary>
        /// Runs on the worker thread. Each archive is unzipped into a folder named after the zip
        /// beside it, and a Driver record is built from the update's data for the index backup
        /// written into the download folder.
        /// </summary>
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            List<Driver> list = new List<Driver>();

            foreach (var item in driversToDownload)
            {
                string folder = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(item.Value), System.IO.Path.GetFileNameWithoutExtension(item.Value));
                ZipUtil.UnZipFiles(item.Value, folder, string.Empty, true);

                Driver tempDriver = new Driver();
                tempDriver.DeviceId = item.Key.DeviceId;
                tempDriver.DeviceName = item.Key.Name;
                tempDriver.Id = item.Key.Name;
                // Made relative to the download folder: an archive at <folder>\Audio.zip unpacks
                // to <folder>\Audio, so the path becomes \Audio\ followed by the update's RunFile.
                tempDriver.InfFilePath = folder.Replace(_downloadPath, "") + "\\" + item.Key.RunFile;
                tempDriver.CurrentDriverVersion = item.Key.NewVersion;
                tempDriver.CurrentDriverDate = item.Key.NewDate;
                tempDriver.HardwareIds = new HardwareId[]{ new HardwareId()
                { 
                    Value = item.Key.InstallHwid
                }};
                tempDriver.Files = new string[0];
                list.Add(tempDriver);
            }

            BackupManager backupManager = new BackupManager();

            // The event is static, so the handler is attached only for this call and detached in
            // finally, even when the backup throws; otherwise it would keep referencing this page.
            BackupManager.BackingUpDriver += BackupManager_BackingUpDriver;
            try
            {
                backupManager.CreateIndexBackup(list, Cytebex.DriverHound.DataHolder.DataHolder.WindowsExportFileName, _downloadPath);
            }
            finally
            {
                BackupManager.BackingUpDriver -= BackupManager_BackingUpDriver;
            }
        }

        /// <summary>
        /// Raised on the worker thread; Invoke moves the status update onto the UI thread, with the
        /// device name cut to 55 characters.
        /// </summary>
        void BackupManager_BackingUpDriver(object sender, DriverEventArgs e)
        {
            this.Invoke(new MethodInvoker(delegate
            {
                ScreenBlocker.UpdateStatusDetails("CURRENTLY EXPORTING:" + Environment.NewLine + Helper.ShortString(e.DriverInfo.DeviceName, 55));
            }));
        }

        /// <summary>
        /// The blocker is lifted first, before either branch runs.
        /// </summary>
        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A package that could not be made is told, and the screen stays without Next.
            ScreenBlocker.MakeActive();
            if (e.Error != null)
            {
                Logger.LogException(e.Error);
                nextButton1.Enabled = false;
                MessageBox.Show(this, e.Error.Message, "DriverHound");
                return;
            }
            UIManager.Instance.UIRedirect("backup_WinExportCompleted");
        }

        /// <summary>
        /// Linear scan returning the first row whose first cell equals the name, or null when none
        /// does.
        /// </summary>
        private DataGridViewRow GetDriverRow(string name)
        {
            foreach (DataGridViewRow row in grid.Rows)
            {
                if ((string)row.Cells[0].Value == name)
                {
                    return row;
                }
            }
            return null;
        }
    }
}
