/*
 * Lets the user pick drivers for export. Each time the control becomes visible it clears the list
 * and restarts an export scan. The screen stays blocked until the scan reports completion. Next
 * then stores the checked drivers in DataHolder and redirects to the export folder step.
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
    public partial class SelectDriversForExport : ContentControl
    {
        public SelectDriversForExport()
        {
            InitializeComponent();
            // In this control, scan completion is the only point that lifts the screen block and
            // enables Next.
            scanDriversControl.ScanCompleted += new EventHandler(scanDriversControl_ScanCompleted);

           
        }

        protected override void NowWillShow()
        {
            Helpers.ScreenBlocker.MakeInactive("Scannig Drivers, Please Wait...");
        }

        private void scanDriversControl_ScanCompleted(object sender, EventArgs e)
        {
            nextButton1.Enabled = true;
            Helpers.ScreenBlocker.MakeActive();
        }

        private void nextButton1_Click(object sender, EventArgs e)
        {
            // A later step reads this shared value; whatever is checked at the moment of the click
            // is what gets stored.
            DataHolder.DriversForExport = scanDriversControl.CheckedDrivers;
            UIManager.Instance.UIRedirect("backup_ExportFolder");
        }

        private void SelectDriversForExport_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                scanDriversControl.Clear();
                scanDriversControl.StartScan(true, ScanType.Export);
            }
        }

    }
}
