using System;
using System.Windows.Forms;

using Cytebex.Utils.UILib;

namespace DriverHoundApp.Content.Restore
{
    public partial class RestoreCompleted : ContentControl
    {
        private Timer goToDashboard;

        public RestoreCompleted()
        {
            InitializeComponent();
            // Designer leaves StatusImage null, so the completed image is set here.
            statusBar1.StatusImage = DriverHoundApp.Layout.completed;
        }

        protected override void NowWillShow()
        {
            // Only arrival from restore selection keeps this screen; otherwise return to restore
            // start at once.
            if (UIManager.Instance.PreviousContent.Code != "restore_SelectRestore")
            {
                UIManager.Instance.UIRedirect("restore_Restore");
            }
            else
            {
                goToDashboard = new Timer()
                {
                    Interval = 2000
                };

                goToDashboard.Start();
                goToDashboard.Tick += new EventHandler(goToDashboard_Tick);
            }
        }

        void goToDashboard_Tick(object sender, EventArgs e)
        {
            // Stopped first so the redirect happens once, not every two seconds.
            goToDashboard.Stop();
            UIManager.Instance.UIRedirect("restore_Restore");
        }

    }
}
