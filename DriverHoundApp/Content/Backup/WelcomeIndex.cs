/*
 * Introductory page for creating a driver index; Next hands control to UIManager, which redirects
 * to the index-creation page.
 */
using Cytebex.Utils.UILib;
using Cytebex.DriverHound.UI;
using System;
using System.Windows.Forms;
using DriverHoundApp.Content.Backup;
using Cytebex.Utils.Log;

namespace DriverHoundApp.Content.Backup
{
    public partial class WelcomeIndex : ContentControl
    {
        public WelcomeIndex()
        {
            InitializeComponent();
            // Set after InitializeComponent, which leaves StatusImage null.
            statusBar1.StatusImage = DriverHoundApp.Layout.welcome_index;
        }

        private void nextButton_Click(object sender, EventArgs e)
        {
            UIManager.Instance.UIRedirect("backup_CreateIndex");
        }
    }
}
