/*
 * Shows a completed status with an image and, two seconds after each showing, moves on to the
 * driver selection screen for Windows export.
 */
using System;
using DriverHoundApp.Properties;
using Cytebex.DriverHound.UI;
using Cytebex.Utils.UILib;

namespace DriverHoundApp.Content.Windows
{
    public partial class ExportCompleted : ContentControl
    {
        private System.Windows.Forms.Timer redirectTimer;

        public ExportCompleted()
        {
            InitializeComponent();
            statusBar1.StatusImage = DriverHoundApp.Layout.completed;
        }

        protected override void NowWillShow()
        {
            // Each showing creates a fresh 2000 ms timer; attaching Tick right after Start is in
            // time because ticks are raised only from the UI message loop.
            redirectTimer = new System.Windows.Forms.Timer {Interval = 2000};
            redirectTimer.Start();
            redirectTimer.Tick += new EventHandler(redirectTimer_Tick);
        }

        private void redirectTimer_Tick(object sender, EventArgs e)
        {
            // The ticking timer is stopped first, so the redirect happens only once per timer.
            ((System.Windows.Forms.Timer)sender).Stop();
            UIManager.Instance.UIRedirect(UIItem.backup_WinExportSelectDrivers);
        }
    }
}
