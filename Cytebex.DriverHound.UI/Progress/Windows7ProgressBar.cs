namespace Cytebex.DriverHound.UI.Progress
{
    /// <summary>
    /// The updater's progress bar, which also shows its value on the taskbar button of its
    /// ContainerControl.
    /// </summary>
    public class Windows7ProgressBar : AutoUpdater.Controls.Windows7ProgressBar
    {
    }
}
