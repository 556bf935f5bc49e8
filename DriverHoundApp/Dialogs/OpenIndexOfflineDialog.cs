namespace DriverHoundApp.Dialogs
{
    /// <summary>
    /// Shown when the drivers of an opened index cannot be looked up: Retry tries again.
    /// </summary>
    public class OpenIndexOfflineDialog : InstallDiskSpaceDialog
    {
        public OpenIndexOfflineDialog()
        {
            lblMessage.Text = "Cannot connect to the Internet to look up the drivers of this index. Please check your connection and retry.";
        }
    }
}
