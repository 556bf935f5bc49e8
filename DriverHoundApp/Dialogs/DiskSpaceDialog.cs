namespace DriverHoundApp.Dialogs
{
    /// <summary>
    /// Asked when the drive lacks room for the downloads: Retry checks the free space again,
    /// Cancel stops.
    /// </summary>
    public class DiskSpaceDialog : InstallDiskSpaceDialog
    {
        public DiskSpaceDialog()
        {
            lblMessage.Text = "Please allow more free space on the drive for the downloaded drivers before continuing.";
        }
    }
}
