namespace Cytebex.DriverHound.UI
{
    /// <summary>
    /// The scan history page shows the same per-category counts as the last scan, read from the
    /// scan history file.
    /// </summary>
    public class ScanHistoryControl : LastScanControl
    {
    }
}
