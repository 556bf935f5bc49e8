/*
 * Queues one download per driver update whose device appears among the index's drivers, into a new
 * folder under the downloads directory, checking disk space for each archive as it is queued. The
 * downloader's state events then drive the page: DOWNLOADING updates the row's size and the row
 * progress bar, while FINISHED or FAILED marks the row and drops the task. When the downloader has
 * no tasks left, or nothing was queued, a background worker unpacks the archives and writes the
 * backup file, and the page moves on to the completed step. _downloadTasks links each task to its
 * update for the events, and driversToDownload links each update to its archive path for the
 * backup.
 */
using DriverHoundApp.Dialogs;

using CommonUtils;
using CommonUtils.ZIP;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Cytebex.Common;
using Cytebex.DriverHound.Configuration;
using Cytebex.DriverHound.DataHolder;
using Cytebex.DriverHound.DataHolder.DataAccess;

using Cytebex.DriverHound.DriverStore;
using Cytebex.Utils.Log;
using Cytebex.Utils.UILib;
using DriverHoundApp.Helpers;

namespace DriverHoundApp.Content.Index
{
    /// <summary>
    /// Step 3 of opening an index. It downloads the drivers found for the index's devices and puts
    /// them in the backup file chosen on the previous step, which the index's PC can restore.
    /// </summary>
    public partial class OpenIndexDownload : ContentControl
    {
        /// <summary>
        /// A new GUID-named folder for each showing of the page; the archives and their unpacked
        /// folders go here, and the whole folder is handed to CreateIndexBackup.
        /// </summary>
        private string _downloadPath;
        private SequentialDownloader _downloader;
        /// <summary>
        /// Read by the downloader's events to find the update a task belongs to; an entry is
        /// removed when its download ends.
        /// </summary>
        private Dictionary<SequentialDownloadTask, DriverUpdate> _downloadTasks;
        private List<DownloadDriver> _downloadDrivers;
        /// <summary>
        /// Running byte total of the archive sizes the server reported; a size lookup that throws
        /// adds nothing.
        /// </summary>
        private long _totalSize;
        /// <summary>
        /// Update to archive path; whatever remains here after the downloads end is what DoWork
        /// packs into the backup.
        /// </summary>
        private Dictionary<DriverUpdate, string> driversToDownload;

        /// <summary>
        /// One grid row; the code reads the bound columns by index as 0 name, 1 size, 2 status
        /// image.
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
                // A 1x1 bitmap gives the image column a value until the download replaces it.
                StatusImage = new Bitmap(1, 1);
            }
        }

        public OpenIndexDownload()
        {
            InitializeComponent();
            pictureBox1.Image = DriverHoundApp.Layout.downloading_text;
            statusBar1.StatusImage = DriverHoundApp.Layout.downloadDrivers_icon;

            _downloader = new SequentialDownloader();
            _downloader.OnDownloadStateChange += new SequentialDownloadTaskHandler(downloader_OnDownloadStateChange);
            _downloadTasks = new Dictionary<SequentialDownloadTask, DriverUpdate>();
        }

        /// <summary>
        /// Any other status is ignored.
        /// </summary>
        private void downloader_OnDownloadStateChange(SequentialDownloadTask dt)
        {
            if (dt.Status == SequentialDownloadTaskStatus.FINISHED || dt.Status == SequentialDownloadTaskStatus.FAILED)
            {
                DownloadCompleted(dt);
            }
            else if (dt.Status == SequentialDownloadTaskStatus.DOWNLOADING)
            {
                ProgressChanged(_downloadTasks[dt], dt.Percentage, dt.TotalSize);
            }
        }

        /// <summary>
        /// The drivers come from the index step (restore_OpenIndexOpen); shown from anywhere else,
        /// or before that step looked any up, the page returns to the choice of an index.
        /// </summary>
        protected override void NowWillShow()
        {
            if (UIManager.Instance.PreviousContent.Code != "restore_OpenIndexOpen" || DataHolder.DownloadDriversForIndex == null)
            {
                UIManager.Instance.UIRedirect("restore_OpenIndex");
                return;
            }

            driversToDownload = new Dictionary<DriverUpdate, string>();
            _downloadDrivers = new List<DownloadDriver>();
            _totalSize = 0;
            _downloadPath = Path.Combine(AppPathes.GetPath(ItemType.DownloadsDirectoryPath), Guid.NewGuid().ToString());
            Directory.CreateDirectory(_downloadPath);

            var tasks = new List<SequentialDownloadTask>();
            foreach (DriverUpdate du in DataHolder.DownloadDriversForIndex)
            {
                // If several index entries share the device id, the device of the last one is
                // used.
                Device device = null;
                foreach (var item in DataHolder.DriversForIndex)
                {
                    if (item.DeviceInstance.Id == du.DeviceId)
                    {
                        device = item.DeviceInstance;
                    }
                }

                // Updates for devices that were not checked, or already queued, are left out.
                if (device != null && !driversToDownload.ContainsKey(du))
                {
                    SequentialDownloadTask dt = new SequentialDownloadTask();
                    dt.URL = du.DownloadUrl;
                    // The archive is named after the device, with special symbols replaced by
                    // underscores.
                    dt.Location = Path.Combine(_downloadPath, Helper.RemoveSpecialSymbols(device.Name, "_") + ".zip");

                    // Each check uses the running total, so the n-th check covers the first n
                    // archives together.
                    if (!CheckDiskSpace(dt.URL, dt.Location))
                    {
                        UIManager.Instance.UIRedirect("restore_OpenIndex");
                        return;
                    }

                    _downloadDrivers.Add(new DownloadDriver(du.Name));
                    _downloadTasks.Add(dt, du);
                    driversToDownload.Add(du, dt.Location);
                    tasks.Add(dt);
                }
            }
            grid.DataSource = _downloadDrivers;
            // The plural or singular caption is chosen from the number of queued drivers.
            pictureBox1.Image = driversToDownload.Count > 1 ? DriverHoundApp.Layout.downloading_text : DriverHoundApp.Layout.downloading_singular_text;
            lblDriversCount.Text = driversToDownload.Count.ToString();

            // The downloads start once all are queued, so a refused disk check starts none.
            foreach (var task in tasks)
            {
                _downloader.AddDownload(task);
            }
            // With nothing queued, no event would ever start the backup, so it is made at once
            // from an empty list.
            if (tasks.Count == 0)
            {
                CreateBackup();
            }
        }

        private bool CheckDiskSpace(string url, string location)
        {
            // The drive is the one holding the download folder.
            DriveInfo driveInfo = new DriveInfo(location);

            try
            {
                _totalSize += WebUtil.GetContentSize(url);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }

            // Free space must exceed 1.5 times the running total of every archive queued so far.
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

        private void grid_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            try
            {
                // The catch ignores a binding that has fewer than three columns.
                grid.Columns[0].Width = 340;
                grid.Columns[1].Width = 130;
                grid.Columns[2].Width = 20;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A download that failed is left out of the backup; the others still go in.
        /// </summary>
        private void DownloadCompleted(SequentialDownloadTask dt)
        {
            // Removing the entry leaves the map holding only tasks that are still running.
            DriverUpdate driver = _downloadTasks[dt];
            _downloadTasks.Remove(dt);
            // Rows are matched by driver name; if names repeat, the first matching row is used.
            DataGridViewRow row = GetDriverRow(driver.Name);

            if (dt.Status == SequentialDownloadTaskStatus.FINISHED)
            {
                row.Cells[2].Value = DriverHoundApp.Layout.tick;
            }
            else
            {
                driversToDownload.Remove(driver);
            }

            rowProgressBar.Rows = new DataGridViewRow[] { row };
            rowProgressBar.Progress = 100;

            // Scrolls so the finished row sits four rows below the top: for row 10 the grid shows
            // row 6 first, and rows 0 to 4 leave the scroll as it is.
            if ((row.Index - 4) > 0)
            {
                grid.FirstDisplayedScrollingRowIndex = row.Index - 4;
            }

            // The backup starts only when the downloader has no tasks left.
            if (_downloader.Tasks.Count == 0)
            {
                lblCurrentItem.Text = "";
                rowProgressBar.Rows = null;
                CreateBackup();
            }
        }

        private void CreateBackup()
        {
            // The screen stays blocked until RunWorkerCompleted makes it active again.
            ScreenBlocker.MakeInactive("Please Wait, Creating Backup...");
            backgroundWorker.RunWorkerAsync();
        }

        private void ProgressChanged(DriverUpdate driver, int progress, long totalsize)
        {
            DataGridViewRow row = GetDriverRow(driver.Name);

            lblCurrentItem.Text = driver.Name;
            try
            {
                // The size column shows the task's total size formatted for the default locale; a
                // failure here is only logged.
                row.Cells[1].Value = Helper.ConvertSize(totalsize, AppSettings.DefaultLocale);
            }
            catch (Exception ex)
            {
                Logger.Debug("Exception in ProgressChanged: " + ex.Message);
            }

            rowProgressBar.Rows = new DataGridViewRow[] { row };
            rowProgressBar.Progress = progress;
        }

        /// <summary>
        /// Unpacks each archive into a folder beside it and packs the download folder, with the
        /// list of its drivers, into the backup file.
        /// </summary>
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            List<Driver> list = new List<Driver>();

            foreach (var item in driversToDownload)
            {
                // The archive unpacks into a folder beside it with the same name, e.g. "x\Net.zip"
                // into "x\Net".
                string folder = Path.Combine(Path.GetDirectoryName(item.Value), Path.GetFileNameWithoutExtension(item.Value));
                ZipUtil.UnZipFiles(item.Value, folder, string.Empty, true);

                Driver tempDriver = new Driver();
                tempDriver.DeviceId = item.Key.DeviceId;
                tempDriver.DeviceName = item.Key.Name;
                // The driver's name also serves as its id.
                tempDriver.Id = item.Key.Name;
                // The path is relative to the download folder, e.g. "\Net\a.inf".
                tempDriver.InfFilePath = "\\" + Path.GetFileName(folder) + "\\" + item.Key.RunFile;
                tempDriver.CurrentDriverVersion = item.Key.NewVersion;
                tempDriver.CurrentDriverDate = item.Key.NewDate;
                tempDriver.HardwareIds = new HardwareId[]{ new HardwareId()
                {
                    Value = item.Key.InstallHwid
                }};
                // No file list is given; the backup records the driver through its unpacked folder
                // and inf path.
                tempDriver.Files = new string[0];
                list.Add(tempDriver);
            }

            // The backup is written to the file chosen on the earlier step.
            new BackupManager().CreateIndexBackup(list, DataHolder.OpenIndexBackupFile, _downloadPath);
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An error in DoWork is only logged; the page still goes on to the completed step.
            if (e.Error != null)
            {
                Logger.LogException(e.Error);
            }
            ScreenBlocker.MakeActive();
            UIManager.Instance.UIRedirect("restore_OpenIndexCompleted");
        }

        /// <summary>
        /// Returns null when no row has that name.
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
