/*
 * Lets the user choose a destination folder and writes the selected drivers there on a background
 * thread. NowWillShow fills a default path under Documents, and btnSelectFolder_Click may replace
 * it. The read-only text box is the only place the path is kept. nextButton_Click warns when that
 * folder already has content, blocks the screen and starts the worker. DoWork converts the items,
 * runs the export and forwards each per-driver event to the blocker's status text.
 * RunWorkerCompleted then unblocks the screen and redirects to the completion screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using Cytebex.DriverHound.DataHolder.DataAccess;
using Cytebex.DriverHound.DataHolder;
using Cytebex.DriverHound.CommonEntities;
using DriverHoundApp.Helpers;
using Cytebex.DriverHound.DriverStore;
using Cytebex.Utils.Log;
using Cytebex.Utils.UILib;


using Cytebex.DriverHound.UI;

namespace DriverHoundApp.Content.Backup
{
    /// <summary>
    /// Wizard step that picks the export folder and exports DataHolder.DriversForExport on a
    /// BackgroundWorker, with a blocking progress screen.
    /// </summary>
    public class SelectExportFolder : ContentControl
    {
        #region Fields

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Holds the default path set in NowWillShow, and also the starting point when the user
        /// browses.
        /// </summary>
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private DriverHoundApp.Controls.StatusBar statusBar1;
        private DriverHoundApp.Controls.NextButton nextButton1;
        private DriverHoundApp.Controls.BackButton backButton1;
        private Cytebex.DriverHound.UI.LabelEx label1;
        private System.ComponentModel.BackgroundWorker exportWorker;
        private DriverHoundApp.Controls.CustomButton btnSelectFolder;
        /// <summary>
        /// Read-only, so the path comes only from NowWillShow or the folder dialog, and
        /// nextButton_Click and DoWork both read it from here.
        /// </summary>
        private System.Windows.Forms.TextBox txtExportFolder;

        #endregion

        #region Constructors

        public SelectExportFolder()
        {
            InitializeComponent();
            btnSelectFolder.Text = "Select Folder...";

            // The handlers are attached once per instance, so each RunWorkerAsync call raises
            // exactly one DoWork and one completion on this control.
            exportWorker.DoWork += new DoWorkEventHandler(exportWorker_DoWork);
            exportWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(exportWorker_RunWorkerCompleted);
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectExportFolder));
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.label1 = new Cytebex.DriverHound.UI.LabelEx();
            this.exportWorker = new System.ComponentModel.BackgroundWorker();
            this.txtExportFolder = new System.Windows.Forms.TextBox();
            this.btnSelectFolder = new DriverHoundApp.Controls.CustomButton();
            this.backButton1 = new DriverHoundApp.Controls.BackButton();
            this.nextButton1 = new DriverHoundApp.Controls.NextButton();
            this.statusBar1 = new DriverHoundApp.Controls.StatusBar();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Myriad Web Pro", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(1, 101, 71);
            this.label1.Location = new System.Drawing.Point(19, 86);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(157, 17);
            this.label1.TabIndex = 3;
            this.label1.Text = "Export File Location:";
            // 
            // txtExportFolder
            // 
            this.txtExportFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtExportFolder.BackColor = System.Drawing.Color.White;
            this.txtExportFolder.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtExportFolder.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.txtExportFolder.Location = new System.Drawing.Point(22, 106);
            this.txtExportFolder.Name = "txtExportFolder";
            this.txtExportFolder.ReadOnly = true;
            this.txtExportFolder.Size = new System.Drawing.Size(520, 24);
            this.txtExportFolder.TabIndex = 6;
            // 
            // btnSelectFolder
            // 
            this.btnSelectFolder.Active = false;
            this.btnSelectFolder.BackColor = System.Drawing.Color.White;
            this.btnSelectFolder.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnSelectFolder.BackgroundImage")));
            this.btnSelectFolder.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSelectFolder.Location = new System.Drawing.Point(382, 136);
            this.btnSelectFolder.Name = "btnSelectFolder";
            this.btnSelectFolder.Size = new System.Drawing.Size(161, 28);
            this.btnSelectFolder.TabIndex = 7;
            this.btnSelectFolder.Click += new System.EventHandler(this.btnSelectFolder_Click);
            // 
            // backButton1
            // 
            this.backButton1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("backButton1.BackgroundImage")));
            this.backButton1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.backButton1.Location = new System.Drawing.Point(271, 342);
            this.backButton1.Name = "backButton1";
            this.backButton1.Size = new System.Drawing.Size(109, 37);
            this.backButton1.TabIndex = 2;
            // 
            // nextButton1
            // 
            this.nextButton1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("nextButton1.BackgroundImage")));
            this.nextButton1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.nextButton1.Location = new System.Drawing.Point(397, 342);
            this.nextButton1.Name = "nextButton1";
            this.nextButton1.Size = new System.Drawing.Size(109, 37);
            this.nextButton1.TabIndex = 1;
            this.nextButton1.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // statusBar1
            // 
            this.statusBar1.Font = new System.Drawing.Font("Myriad Web Pro", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.statusBar1.ForeColor = System.Drawing.Color.FromArgb(255, 153, 0);
            this.statusBar1.ItemType = DriverHoundApp.Controls.StatusItemType.Text;
            this.statusBar1.Location = new System.Drawing.Point(10, 13);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new System.Drawing.Size(533, 55);
            this.statusBar1.Status = "Select Export Destination";
            this.statusBar1.StatusImage = null;
            this.statusBar1.StatusText = "Step 2:";
            this.statusBar1.TabIndex = 0;
            // 
            // SelectExportFolder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.btnSelectFolder);
            this.Controls.Add(this.txtExportFolder);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.backButton1);
            this.Controls.Add(this.nextButton1);
            this.Controls.Add(this.statusBar1);
            this.Name = "SelectExportFolder";
            this.Size = new System.Drawing.Size(545, 409);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region ViewModel

        protected override void NowWillShow()
        {
            // Default folder name is the month, day and four-digit year, then the 24-hour time to
            // the minute. Two exports in the same minute get the same default folder.
            string shortdate = String.Concat("DriverHound Exported Drivers ", DateTime.Now.ToString("MMddyyyy HHmm"));
            // The folder is not created here, so the default path usually does not exist yet, and
            // nextButton_Click then skips its warning.
            folderBrowserDialog.SelectedPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), shortdate);
            folderBrowserDialog.ShowNewFolderButton = true;
            // Every time the screen is shown, the path resets to the default and discards any
            // earlier pick.
            txtExportFolder.Text = folderBrowserDialog.SelectedPath;
        }

        /// <summary>
        /// Runs after DoWork ends, whether or not it succeeded. It always unblocks the screen and
        /// moves to the completion screen.
        /// </summary>
        private void exportWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Export failures are caught inside DoWork. Only errors outside that try, such as the
            // driver conversion, arrive here.
            if (e.Error != null)
            {
                // The error is only logged, with no message to the user, before the screen moves
                // on as usual.
                Logger.LogException(e.Error);
            }
            ScreenBlocker.MakeActive();
            UIManager.Instance.UIRedirect("backup_ExportCompleted");
        }

        private void exportWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackupManager backupManager = new BackupManager();

            // Items are converted in list order, and an exception thrown here escapes the try
            // below and reaches RunWorkerCompleted as e.Error.
            List<Driver> drivers = Cytebex.DriverHound.DataHolder.DataHolder.DriversForExport.ConvertAll<Cytebex.DriverHound.DriverStore.Driver>
                (
                    item => ScanDriverItem.GetDriver(item)
                );
            // ExportingDriver is static, so the handler is added only just before the try and
            // removed in finally. Otherwise each export would add another handler.
            BackupManager.ExportingDriver += new EventHandler<DriverEventArgs>(BackupManager_ExportingDriver);
            try
            {
                // The destination is whatever the text box holds when the worker runs, which is
                // the value checked in nextButton_Click.
                backupManager.Export(drivers, txtExportFolder.Text);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                // MessageBox must run on the UI thread. Invoke also holds the worker until the
                // message is closed, so completion follows it.
                this.Invoke(new System.Windows.Forms.MethodInvoker(delegate()
                {
                    MessageBox.Show(ex.Message);
                }));
            }
            finally
            {
                // Removing a newly created delegate works because delegate equality compares the
                // target instance and the method, not the delegate object.
                BackupManager.ExportingDriver -= new EventHandler<DriverEventArgs>(BackupManager_ExportingDriver);
            }
        }

        private void nextButton_Click(object sender, EventArgs e)
        {
            // DirectoryInfo does not touch the disk on construction, and Exists is false for a
            // path that does not exist.
            DirectoryInfo dir = new DirectoryInfo(txtExportFolder.Text);
            // The user is warned only when the folder exists and holds any file or subfolder. A
            // missing folder goes straight to export.
            if (dir.Exists && dir.GetFileSystemInfos().Length > 0)
            {                
                // The format resource receives the folder path as its first argument.
                string message = String.Format(DriverHoundApp.Properties.Resources.ExportDirectoryNotEmptyMessageFormat, txtExportFolder.Text);

                DialogResult result = MessageBox.Show(this, message, "DriverHound", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (result == DialogResult.No)
                    return;
            }
            // MakeActive in exportWorker_RunWorkerCompleted undoes this.
            ScreenBlocker.MakeInactive("Please Wait, Exporting Drivers...");
            // The call returns at once, and the rest of the export happens in exportWorker_DoWork
            // and exportWorker_RunWorkerCompleted.
            exportWorker.RunWorkerAsync();
        }

        private void btnSelectFolder_Click(object sender, EventArgs e)
        {
            // On Cancel the current path, whether the default or an earlier pick, stays in place.
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                txtExportFolder.Text = folderBrowserDialog.SelectedPath;
            }
        }

        private void BackupManager_ExportingDriver(object sender, DriverEventArgs e)
        {
            // The event is raised on the worker thread. Invoke blocks each export step until the
            // status text is updated.
            this.Invoke(new System.Windows.Forms.MethodInvoker(delegate()
            {
                // The device name is passed through ShortString with 55 as its length argument
                // before it is shown under a fixed heading.
                ScreenBlocker.UpdateStatusDetails("CURRENTLY EXPORTING:" + Environment.NewLine + CommonUtils.Helper.ShortString(e.DriverInfo.DeviceName, 55));
            }));
        }

        #endregion
    }
}
