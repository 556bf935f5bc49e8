/*
 * Backup wizard step that chooses where the driver index file goes and writes it on a background
 * worker. When the page shows, a default name in My Documents, passed through
 * Helper.GenerateFileName, fills the read-only text box and seeds the save dialog, and the select
 * button can replace it. Next starts the worker, which collects the DeviceInstance of each entry
 * in DataHolder.DriversForIndex and hands them with the text box path to IndexManager.Export. On
 * completion the page either reports the error or redirects to "backup_CreateIndexCompleted".
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Cytebex.Utils.UILib;
using CommonUtils;
using Cytebex.DriverHound.DataHolder;
using System.ComponentModel;
using System.IO;
using Cytebex.DriverHound.Index;
using Cytebex.Utils.Log;

namespace DriverHoundApp.Content.Backup
{
    public partial class SelectIndexFolder : ContentControl
    {
        public SelectIndexFolder()
        {
            InitializeComponent();
            customButton1.Text = "Select Folder...";

            saveIndexDialog.DefaultExt = "dhi";
            exportWorker.DoWork += new DoWorkEventHandler(exportWorker_DoWork);
            exportWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(exportWorker_RunWorkerCompleted);
        }

        protected override void NowWillShow()
        {
            string indexFilePath = "DriverHound Index.dhi";
            indexFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), indexFilePath);
            textBox1.Text = Helper.GenerateFileName(indexFilePath);

            saveIndexDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            // The dialog opens on the proposed path, so confirming it unchanged keeps the same
            // file.
            saveIndexDialog.FileName = textBox1.Text;
        }

        private void exportWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A failed export is told and the page stays, so another file can be chosen.
            if (e.Error != null)
            {
                Logger.LogException(e.Error);
                MessageBox.Show(this, e.Error.Message, "DriverHound");
                return;
            }
            UIManager.Instance.UIRedirect("backup_CreateIndexCompleted");
        }

        private void exportWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            List<Cytebex.DriverHound.DriverStore.Device> devices = new List<Cytebex.DriverHound.DriverStore.Device>();
            foreach (var driver in Cytebex.DriverHound.DataHolder.DataHolder.DriversForIndex)
            {
                devices.Add(driver.DeviceInstance);
            }


            // An empty path skips the export without raising an error, so completion still
            // redirects.
            if (!string.IsNullOrEmpty(textBox1.Text))
            {
                IndexManager mgr = new IndexManager();
                mgr.Export(devices, textBox1.Text);
            }

        }

        private void nextButton1_Click(object sender, EventArgs e)
        {
            
            // RunWorkerAsync throws while the worker is running, so clicks during an export are
            // ignored.
            if (!exportWorker.IsBusy)
            {                
                exportWorker.RunWorkerAsync();
            }
        }

        private void btnSelectFolder_Click(object sender, EventArgs e)
        {
            // Cancel leaves the current path in place.
            if (saveIndexDialog.ShowDialog() == DialogResult.OK)
            {
                textBox1.Text = saveIndexDialog.FileName;
               
            }
        }
    }




}
