/*
 * Loads the index file chosen earlier into a scan control. After the user picks a .dhb save path,
 * it sends the checked devices to the driver service on a BackgroundWorker. The worker stores the
 * response's device drivers and the checked items in DataHolder. Its completion handler unblocks
 * the screen and redirects either to the download step or, on error, to a retry-or-go-back choice.
 * The screen blocker is raised before each long step and lowered in the matching completion
 * handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Cytebex.DriverHound.DataHolder;
using Cytebex.DriverHound.UI.Scan;
using Cytebex.Utils.UILib;
using Cytebex.DriverHound.ClientConnection;
using Cytebex.DriverHound;
using Cytebex.DriverHound.DriverManagement;
using Cytebex.DriverHound.DriverStore;
using Cytebex.Utils.Log;
using DriverHoundApp.Dialogs;
using DriverHoundApp.Helpers;


namespace DriverHoundApp.Content.Index
{
    public partial class OpenIndexOpen : ContentControl
    {
        public OpenIndexOpen()
        {
            InitializeComponent();
        }

        protected override void NowWillShow()
        {
            
            scanIndex.CheckBoxes = true;
            // The path comes from OpenIndexSelectFile, which only redirects here once the path is
            // non-empty.
            scanIndex.IndexFileName = DataHolder.OpenIndexSelectedFile;
            scanIndex.UseIndex = true;
            Helpers.ScreenBlocker.MakeInactive("Please Wait, Opening Index...");
            scanIndex.StartScan(false, ScanType.Index);
            
        }

        void scanIndex_ScanCompleted(object sender, EventArgs e)
        {
            Helpers.ScreenBlocker.MakeActive();
        }

        private void nextButton1_Click(object sender, EventArgs e)
        {

            if (dlgSaveFile.ShowDialog(this) == DialogResult.OK)
            {

                List<Driver> drivers = new List<Driver>();
                List<Device> devices = new List<Device>();

                // Items are filtered again by Checked, and the drivers and devices lists stay in
                // step. With three items of which two are checked, both lists get two entries and
                // the request later carries two devices.
                foreach (var checkedItem in scanIndex.CheckedDrivers)
                {
                    if (checkedItem.Checked)
                    {
                        drivers.Add(checkedItem.DriverInstance);
                        devices.Add(checkedItem.DeviceInstance);
                    }
                }

                DataHolder.OpenIndexBackupFile = dlgSaveFile.FileName;
                Helpers.ScreenBlocker.MakeInactive("Please Wait, Checking Drivers...");
                backupWorker.RunWorkerAsync(new object[] { drivers, devices, dlgSaveFile.FileName });
            }
           
        }

        private void backupWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a worker thread. The argument is the array built in nextButton1_Click, and
            // only its device list at index 1 is read here.
            object[] args = (object[])e.Argument;

            Connection driversConnection = new Connection();

            DriverRequest request = new DriverRequest()
            {
                Operation = RequestType.Index
            };

            request.System = this.scanIndex.DriverRequestObject.System;
            request.Id = this.scanIndex.DriverRequestObject.Id;
            request.Devices = new Device[0];
            request.System = this.scanIndex.DriverRequestObject.System;
            request.Ignores = this.scanIndex.DriverRequestObject.Ignores;

            request.Devices = ((List<Device>)args[1]).ToArray();
            // Any exception thrown here reaches backupWorker_RunWorkerCompleted as e.Error.
            DriverResponse response = driversConnection.CheckNewDrivers(String.Empty, request, true);

            DataHolder.DownloadDriversForIndex = response.DeviceDrivers;
            DataHolder.DriversForIndex = this.scanIndex.CheckedDrivers;
        }

        private void backupWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Unblocking comes first so the offline dialog or the next screen can be used.
            ScreenBlocker.MakeActive();

            if (e.Error != null)
            {
                Logger.LogException(e.Error); //log it
                OpenIndexOfflineDialog offlineDialog = new OpenIndexOfflineDialog();
                DialogResult result = offlineDialog.ShowDialog(this);
                offlineDialog.Dispose();

                // Retry reloads this screen's route; any other dialog result returns to index file
                // selection.
                if (result == DialogResult.Retry) //try again
                {
                    UIManager.Instance.UIRedirect("restore_OpenIndexOpen");
                    return;
                }
                else //cancel
                {
                    UIManager.Instance.UIRedirect("restore_OpenIndex"); //go back to index selection
                }
            }
            else
            {
                UIManager.Instance.UIRedirect("restore_OpenIndexDownload");
            }
        }
    }
}
