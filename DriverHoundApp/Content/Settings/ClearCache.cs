/*
 * Settings page that asks for a yes/no confirmation, then deletes the logger folder on a
 * background worker while the screen is blocked, and afterwards unblocks and redirects to the
 * cache-cleaned page. Declining or pressing Back redirects to the feedback settings page instead.
 * The blocker is raised before the worker starts and is lowered only by the worker's completion
 * handler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Cytebex.DriverHound.Configuration;
using Cytebex.DriverHound.UI;
using DriverHoundApp.Helpers;

namespace DriverHoundApp.Content.Settings
{
    public partial class ClearCache : Cytebex.Utils.UILib.ContentControl
    {
        public ClearCache()
        {
            InitializeComponent();
            // The designer leaves StatusImage null, so the icon is supplied here from layout
            // resources.
            statusBar.StatusImage = DriverHoundApp.Layout.cleanCacheStatusIcon;
            statusBar.ItemType = DriverHoundApp.Controls.StatusItemType.Image;

            btnClean.Image = DriverHoundApp.Layout.clearCacheButton;
        }

        private void btnClean_Click(object sender, EventArgs e)
        {
            DialogResult dr = MessageBox.Show(this, "Are you sure you want to delete all DriverHound logs?", "DriverHound",
            MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dr == DialogResult.Yes)
            {
                // Raised before the worker starts; only workerClean_RunWorkerCompleted lowers it
                // again.
                ScreenBlocker.MakeInactive("Please Wait, Cleaning Cache...");
                workerClean.RunWorkerAsync();
            }
            else
            { Cytebex.Utils.UILib.UIManager.Instance.UIRedirect("settings_Feedback"); };
        }

        private void workerClean_DoWork(object sender, DoWorkEventArgs e)
        {
            string sFilePathLogs = AppPathes.GetPath(ItemType.LoggerFolderPath);

            try
            {
                if (Directory.Exists(sFilePathLogs))
                {
                    // The recursive delete removes the folder with all its files and subfolders;
                    // if a file is locked it throws, and the catch below logs that instead of
                    // letting the worker fail.
                    Directory.Delete(sFilePathLogs, true);
                }

            }
            catch (Exception exc)
            {
                Cytebex.Utils.Log.Logger.LogException(exc);
            }

            string sFilePathDiagnostics = AppPathes.GetPath(ItemType.LoggerFolderPath);

            try
            {
                if (Directory.Exists(sFilePathDiagnostics))
                {
                    Directory.Delete(sFilePathDiagnostics, true);
                }
            }
            catch (Exception exc)
            {
                Cytebex.Utils.Log.Logger.LogException(exc);
            }
        }

        private void workerClean_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs after DoWork returns, and DoWork logs its own exceptions, so the redirect
            // happens even if nothing was deleted.
            ScreenBlocker.MakeActive();
            Cytebex.Utils.UILib.UIManager.Instance.UIRedirect("settings_CleanCacheCompleted");
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            Cytebex.Utils.UILib.UIManager.Instance.UIRedirect("settings_Feedback");
        }
    }
}
