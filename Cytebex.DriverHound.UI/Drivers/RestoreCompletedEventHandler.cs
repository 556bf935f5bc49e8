namespace Cytebex.DriverHound.UI.Drivers {
    /// <summary>
    /// Raised when a restore has run, with whether the PC must restart to finish it.
    /// </summary>
    public delegate void RestoreCompletedEventHandler(bool isRebootRequired);
}
