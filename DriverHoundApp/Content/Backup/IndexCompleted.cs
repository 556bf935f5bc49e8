/*
 * Shows a completed-status page, then sends the user to restore_OpenIndex: at once unless the
 * previous page was restore_OpenIndexDownload, otherwise after a two-second timer.
 */
using System;
using System.Windows.Forms;
using Cytebex.Utils.UILib;

namespace DriverHoundApp.Content.Backup
{
    public partial class IndexCompleted : ContentControl
    {
        Timer redirectTimer;
        public IndexCompleted()
        {
            this.InitializeComponent();
            // Set after InitializeComponent, which leaves StatusImage null.
            this.statusBar1.StatusImage = DriverHoundApp.Layout.completed;
        }

        protected override void NowWillShow()
        {
            var prevContent = UIManager.Instance.PreviousContent.Code;
            if (prevContent != "restore_OpenIndexDownload")
            {
                UIManager.Instance.UIRedirect("restore_OpenIndex");
            }
            else if(prevContent == "restore_OpenIndexDownload")
            {
                // Interval is in milliseconds, so the page stays visible about two seconds.
                redirectTimer = new Timer();
                redirectTimer.Interval = 2000;
                redirectTimer.Start();
                redirectTimer.Tick += new EventHandler(redirectTimer_Tick);
            }
        }

        void redirectTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first keeps this timer from repeating the redirect.
            redirectTimer.Stop();
            UIManager.Instance.UIRedirect("restore_OpenIndex");
        }
    }
}
