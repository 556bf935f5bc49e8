namespace DriverHoundApp
{
    /// <summary>
    /// Page codes of the layout (Data\MainForm.Layout.xml) that pages redirect to by name.
    /// </summary>
    public static class UIItem
    {
        public const string restore_Restore = "restore_Restore";
        public const string restore_Completed = "restore_Completed";
        public const string backup_WinExportSelectDrivers = "backup_WinExportSelectDrivers";
    }
}
