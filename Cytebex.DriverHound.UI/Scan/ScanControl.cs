/*
 * StartScan resets DevicesList to an empty list and hands ScanCategories to the worker. DoWork
 * runs the scanner off the calling thread and returns its list as the result. The completion
 * handler either logs the error, keeping the empty list, or stores the result, and it raises
 * ScanCompleted in both cases. Calling StartScan again while a scan is running makes
 * RunWorkerAsync throw, because the worker is busy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Cytebex.DriverHound.CommonEntities.Devices;
using Cytebex.DriverHound.DriverManagement;
using Cytebex.DriverHound.DriverStore;
using Cytebex.Utils.Log;

namespace Cytebex.DriverHound.UI.Scan
{
    /// <summary>
    /// Scans the devices of ScanCategories on a BackgroundWorker. ScanCompleted is raised on the
    /// thread that called StartScan, with the found devices in DevicesList; after a failed scan
    /// DevicesList is empty.
    /// </summary>
    public class ScanControl : Component
    {
        private readonly BackgroundWorker scanWorker = new BackgroundWorker();

        public List<DeviceGroup> ScanCategories { get; set; }

        public DeviceSearchList DevicesList { get; private set; }

        public event EventHandler ScanCompleted;

        public ScanControl()
        {
            DevicesList = new DeviceSearchList();
            scanWorker.DoWork += scanWorker_DoWork;
            scanWorker.RunWorkerCompleted += scanWorker_RunWorkerCompleted;
        }

        public void StartScan()
        {
            DevicesList = new DeviceSearchList();
            // The categories are passed as the worker argument, so reassigning ScanCategories
            // during a scan does not affect the running scan.
            scanWorker.RunWorkerAsync(ScanCategories);
        }

        private void scanWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = DeviceScanner.Instance.ScanDevices((List<DeviceGroup>)e.Argument, false, ScanType.Scan, false);
        }

        private void scanWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                Logger.LogException(e.Error);
            }
            else
            {
                // DevicesList is replaced only on success, so listeners can read it right after
                // ScanCompleted.
                DevicesList = (DeviceSearchList)e.Result;
            }
            if (ScanCompleted != null)
            {
                ScanCompleted(this, EventArgs.Empty);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The worker is disposed only on an explicit Dispose, not from a finalizer.
                scanWorker.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
