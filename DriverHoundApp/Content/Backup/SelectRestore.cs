/*
 * Runs a driver restore from a backup whenever this screen becomes visible, then reports the
 * result and finishes up. Visibility changes, hooked once the control loads, call DoRestore, which
 * picks the backup source and hands it to the hidden restoreControl. When that control raises
 * RestoreCompleted, a background worker rescans the hardware, marks each restored driver OK or
 * FAIL and uploads the result. Its completion handler runs on the UI thread and may return to a
 * system restore point, offer a reboot and move to the completed screen. The shared isRestoring
 * flag keeps a visibility change from starting a second restore mid-run.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using DriverHoundApp.Helpers;
using Cytebex.DriverHound.ClientConnection;
using Cytebex.DriverHound.CommonEntities;
using Cytebex.DriverHound.Configuration;
using Cytebex.DriverHound.DataHolder;
using Cytebex.DriverHound.DataHolder.DataAccess;
using Cytebex.DriverHound.DriverManagement;
using Cytebex.DriverHound.DriverStore;
using DriverHoundApp.Properties;
using Cytebex.DriverHound.UI;
using Cytebex.Utils.UILib;
using System.Linq;
using CommonUtils.SystemUtils;
using Cytebex.Utils.Log;

namespace DriverHoundApp.Content.Backup
{
    public partial class SelectRestore : ContentControl
    {
        /// <summary>
        /// Set when a restore starts. Cleared when the finishing work completes, the file choice is
        /// cancelled or Back is pressed.
        /// While set, visibility changes do not start another restore.
        /// </summary>
        private bool isRestoring = false;

        public SelectRestore()
        {
            InitializeComponent();

            // The restore control stays hidden behind the other controls; it only does the restore
            // work and raises RestoreCompleted.
            restoreControl.SendToBack();
            // Categories and the history path are set once here, before any StartRestore call
            // needs them.
            restoreControl.Categories = CategoryManager.GetCategories();
            restoreControl.HistoryFileName = AppPathes.GetPath(ItemType.RestoreHistoryPath);
            // VisibleChanged is hooked only on Load, so visibility changes before the control
            // loads start no restore.
            Load += new EventHandler(SelectRestore_Load);
        }

        /// <summary>
        /// Marks the restore as running and blocks the screen, then starts restoreControl with the
        /// backup source chosen by DataHolder.BackupType; a type matching no case starts nothing.
        /// </summary>
        protected void DoRestore()
        {
            isRestoring = true;
            ScreenBlocker.MakeInactive("Restoring Backup, Please Wait...");

            switch (DataHolder.BackupType)
            {
                case Cytebex.DriverHound.CommonEntities.BackupType.CD:
                case Cytebex.DriverHound.CommonEntities.BackupType.File:
                    // With no preselected file the user picks one. Cancelling ends the restore,
                    // unblocks the screen and goes back to the restore screen.
                    if (String.IsNullOrEmpty(DataHolder.BackupSelectedFile))
                    {
                        if (openFileDialog.ShowDialog() == DialogResult.OK)
                        {
                            restoreControl.BackupFileName = openFileDialog.FileName;
                            restoreControl.StartRestore(InstallationType.Backup);
                        }
                        else
                        {
                            isRestoring = false;
                            ScreenBlocker.MakeActive();
                            UIManager.Instance.UIRedirect(UIItem.restore_Restore);
                        }
                    }
                    else
                    {
                        // A preselected file is restored only when the app is registered.
                        // Otherwise registration is requested and the screen unblocked, while
                        // isRestoring and BackupSelectedFile both stay set, so no new restore
                        // starts on a visibility change until Back clears the flag.
                        if (AppRegistration.Validate() != RegistartionState.Registered)
                        {
                            AppRegistration.RequestRegistration(this);
                            ScreenBlocker.MakeActive();
                        }
                        else
                        {
                            restoreControl.BackupFileName = DataHolder.BackupSelectedFile;
                            // The selection is cleared before starting, so a later visit to this
                            // screen asks for a file instead of reusing this one.
                            DataHolder.BackupSelectedFile = String.Empty;
                            restoreControl.StartRestore(InstallationType.Backup);
                        }
                    }
                    break;
                case Cytebex.DriverHound.CommonEntities.BackupType.Internal:
                    restoreControl.Backup = DataHolder.SelectedInternalBackup;
                    restoreControl.StartRestore(InstallationType.Backup);
                    break;
            }
        }

        /// <summary>
        /// The reboot flag passed in is not used; the completion handler reads
        /// restoreControl.IsRebootRequired instead. The scan and upload run on the worker so the UI
        /// thread stays free.
        /// </summary>
        private void restore_Completed(bool isrebootrequired)
        {
            finishInstallationWorker.RunWorkerAsync();
        }

        void finishInstallationWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            List<Device> matchedDevices = new List<Device>();

            // 1) Refresh list of Hardware Devices 
            InstallationResult result = restoreControl.RestoreResult;
            // Rescans all categories after the restore; results come grouped per key, so all value
            // lists are merged into one list for matching.
            var scanResult = DeviceScanner.Instance.ScanDevices(CategoryManager.GetCategories(), true, ScanType.Scan, false);
            foreach (var item in scanResult.SearchResults)
            {
                matchedDevices.AddRange(item.Value);
            }

            // 2) and try to determine state for Drivers
            for (int x = 0; x < result.Drivers.Count; x++)
            {
                // Each restored driver is matched by device ID against the fresh scan; a driver
                // whose device is not found keeps its post-install fields unchanged, and with
                // duplicate IDs the last match wins.
                DriverInstallationInfo driverInfo = result.Drivers[x];
                foreach (var d in matchedDevices)
                {
                    if (d.Id == driverInfo.DeviceID)
                    {
                        // A driver counts as failed if its device reports a problem, has no
                        // current driver, or the current driver's date falls on a different day
                        // than NewDate; the same day at a different time of day still gives OK.
                        bool needReinstall = (d.HasProblem);
                        if (!needReinstall 
                            && (d.CurrentDriver == null || d.CurrentDriver.CurrentDriverDate.Date != driverInfo.NewDate.Date))
                            needReinstall = true;

                        result.Drivers[x].PostInstallDriverState =
                            (needReinstall ? "FAIL" : "OK");

                        if (d.CurrentDriver != null)
                        {
                            // Stored as a Windows file time (100-nanosecond ticks since 1601 UTC);
                            // an unset date or a missing driver is stored as 0.
                            result.Drivers[x].PostInstallDriverDate = (d.CurrentDriver.CurrentDriverDate != DateTime.MinValue)
                                ? d.CurrentDriver.CurrentDriverDate.ToFileTime()
                                : 0;
                        }
                        else
                            result.Drivers[x].PostInstallDriverDate = 0;


                        if (d.CurrentDriver != null && (d.CurrentDriver.CurrentDriverVersion != null))
                            result.Drivers[x].PostInstallDriverVersion = d.CurrentDriver.CurrentDriverVersion;
                        else
                            result.Drivers[x].PostInstallDriverVersion = String.Empty;
                    }
                }
            }

            // 3) Send request
            var connection = new ServerResultConnection();
            connection.UploadInstallationResult(null, AppPathes.InstanceID, restoreControl.RestoreResult); 
        }

        /// <summary>
        /// Runs on the UI thread after the worker ends, so it can show dialogs and redirect. The
        /// flag is cleared first so the next showing of this screen may start a new restore.
        /// </summary>
        void finishInstallationWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            isRestoring = false;
            // Perform restore point restore if necessary
            if (restoreControl.Backup.RestorePointSequence > 0)
            {
                ScreenBlocker.MakeInactive("Performing System Restore, Please Wait...");
                try
                {
                    Cytebex.DriverHound.SystemRestore.Restore(restoreControl.Backup.RestorePointSequence);
                }
                catch (Exception exception)
                {
                    Logger.LogException(exception);
                }               
            }
            if (restoreControl.IsRebootRequired)
            {
                var dr = MessageBox.Show(this, Resources.RestartMessage,
                                        "DriverHound", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dr == DialogResult.Yes)
                {
                    OSUtil.Reboot();
                }
            }
            ScreenBlocker.MakeActive();
            UIManager.Instance.UIRedirect(UIItem.restore_Completed);
        }

        void SelectRestore_Load(object sender, EventArgs e)
        {
            VisibleChanged += new EventHandler(SelectRestore_VisibleChanged);
        }

        void SelectRestore_VisibleChanged(object sender, EventArgs e)
        {
            // prevent this control from beign showed immediately after restore operation has been
            // finished
            if (Visible && (!isRestoring))
                DoRestore();
        }

        /// <summary>
        /// Clears the flag so the next time this screen becomes visible a new restore begins.
        /// </summary>
        private void backButton_Click(object sender, EventArgs e)
        {
            isRestoring = false;
            UIManager.Instance.UIRedirect(UIItem.restore_Restore);
        }
    }
}
