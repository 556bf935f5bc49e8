namespace Cytebex.DriverHound
{
    /// <summary>
    /// Indicates the type of operation for which you are creating a restore point. For information about the operations included in each of these categories, see Using System Restore.
    /// </summary>
    internal enum RestorePointType
    {
        /// <summary>
        /// Adding an application, such as a software program.
        /// </summary>
        ApplicationInstall = 0,
        /// <summary>
        /// Removing an application, such as a software program.
        /// </summary>
        ApplicationUninstall = 1,
        /// <summary>
        /// Installing a device driver.
        /// </summary>
        DeviceDriverInstall = 10,
        /// <summary>
        /// An application has made a change to the system, such as personalizing the desktop.
        /// </summary>
        ModifySettings = 12,
        /// <summary>
        /// An application cancels a previously started operation and removes the restore point it created.
        /// </summary>
        CancelledOperation = 13
    }
}
