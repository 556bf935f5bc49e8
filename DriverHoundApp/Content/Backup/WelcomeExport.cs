using Cytebex.Utils.UILib;
using System;

namespace DriverHoundApp.Content.Backup
{
    /// <summary>
    /// Introduction to the export of drivers into a folder.
    /// </summary>
    public partial class WelcomeExport : ContentControl
    {
        public WelcomeExport()
        {
            InitializeComponent();
            // This is set after InitializeComponent, which assigns StatusImage null and would
            // overwrite an earlier value.
            statusBar1.StatusImage = DriverHoundApp.Layout.welcome_export;
        }

        private void nextButton_Click(object sender, EventArgs e)
        {
            UIManager.Instance.UIRedirect("backup_Export");
        }
    }
}
