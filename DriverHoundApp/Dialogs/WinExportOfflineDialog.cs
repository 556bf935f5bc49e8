namespace DriverHoundApp.Dialogs
{
    /// <summary>
    /// Shown when the drivers for the other Windows version cannot be looked up: Retry tries again.
    /// </summary>
    public class WinExportOfflineDialog : InstallDiskSpaceDialog
    {
        public WinExportOfflineDialog()
        {
            lblMessage.Text = "Cannot connect to the Internet to find drivers for the selected Windows version. Please check your connection and retry.";
        }
    }
}
