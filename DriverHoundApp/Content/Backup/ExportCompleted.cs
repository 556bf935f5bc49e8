/*
 * Shows an "Export Completed!" status screen that is only meant to be reached from the
 * export-folder step. Arriving from any other screen sends the user straight back to the export
 * start. A correct arrival starts a two-second timer whose tick redirects to the export welcome
 * screen.
 */
using DriverHoundApp.Controls;
using System;
using System.Windows.Forms;
using Cytebex.Utils.UILib;
using DriverHoundApp.Properties;

namespace DriverHoundApp.Content.Backup
{
    public partial class ExportCompleted : ContentControl
    {
        public ExportCompleted()
        {
            InitializeComponent();

            statusBar1.StatusImage = DriverHoundApp.Layout.completed;
        }

        protected override void NowWillShow()
        {
            if (UIManager.Instance.PreviousContent.Code != "backup_ExportFolder")
            {
                UIManager.Instance.UIRedirect("backup_Export");
                return;
            }
            else if (UIManager.Instance.PreviousContent.Code == "backup_ExportFolder")
            {
                // A new timer is created on every valid arrival. Its Interval is in milliseconds,
                // so the first tick comes two seconds after Start.
                this.redirectTimer = new System.Windows.Forms.Timer() { Interval = 2000 };
                redirectTimer.Start();
                redirectTimer.Tick+=new EventHandler(redirectTimer_Tick);
            }

        }

        private System.Windows.Forms.Timer redirectTimer;

        void redirectTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the timer fire once; otherwise the redirect would repeat every
            // two seconds.
            redirectTimer.Stop();
            UIManager.Instance.UIRedirect("backup_WelcomeExport");
        }

    }
}
