/*
 * Shows the completed-restore status screen, then redirects to restore_Restore: immediately unless
 * the previous content was restore_SelectRestore, otherwise after one 2000 ms timer tick.
 */
using System;
using System.Windows.Forms;

using Cytebex.Utils.UILib;

namespace DriverHoundApp.Content.Restore
{
    public partial class RestoreCompleted : ContentControl
    {
        private Timer redirectTimer;

        public RestoreCompleted()
        {
            InitializeComponent();
            // The designer sets StatusImage to null, so it must be assigned after
            // InitializeComponent runs.
            statusBar1.StatusImage = DriverHoundApp.Layout.completed;
        }

        protected override void NowWillShow()
        {
            if (UIManager.Instance.PreviousContent.Code != "restore_SelectRestore")
            {
                UIManager.Instance.UIRedirect("restore_Restore");
            }
            else
            {
                redirectTimer = new Timer()
                {
                    Interval = 2000
                };

                redirectTimer.Start();
                redirectTimer.Tick += new EventHandler(redirectTimer_Tick);
            }
        }

        void redirectTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first keeps the timer from firing again and redirecting twice.
            redirectTimer.Stop();
            UIManager.Instance.UIRedirect("restore_Restore");
        }

    }
}
