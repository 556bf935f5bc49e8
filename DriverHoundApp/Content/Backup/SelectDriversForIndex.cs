/*
 * Follows the same flow as the export selection, but the index scan starts from NowWillShow rather
 * than on a visibility change. The checked drivers go to DataHolder.DriversForIndex before the
 * redirect to the index folder step.
 */
using System;
using System.Windows.Forms;
using Cytebex.DriverHound.Configuration;
using Cytebex.DriverHound.CommonEntities;
using Cytebex.DriverHound.DriverStore;
using Cytebex.DriverHound.DriverManagement;
using Cytebex.Utils.Log;
using Cytebex.Utils.UILib;
using Cytebex.DriverHound.UI.Scan;
using Cytebex.DriverHound.DataHolder;

namespace DriverHoundApp.Content.Backup
{
    public partial class SelectDriversForIndex : ContentControl
    {
        public SelectDriversForIndex()
        {
            InitializeComponent();

            scanDriversControl.ScanCompleted += new EventHandler(scanDriversControl_ScanCompleted);
        }

        void scanDriversControl_ScanCompleted(object sender, EventArgs e)
        {
            nextButton1.Enabled = true;
            Helpers.ScreenBlocker.MakeActive();
        }

        private void nextButton1_Click(object sender, EventArgs e)
        {
            DataHolder.DriversForIndex = scanDriversControl.CheckedDrivers;
            UIManager.Instance.UIRedirect("backup_IndexFolder");
        }

        protected override void NowWillShow()
        {
            // The block is set before the scan starts and is lifted only in
            // scanDriversControl_ScanCompleted, so each showing of this screen runs one fresh scan
            // from a cleared list.
            Helpers.ScreenBlocker.MakeInactive("Please Wait, Scanning Devices...");
            scanDriversControl.Clear();
            scanDriversControl.StartScan(false, ScanType.Index);
        }
    }
}
