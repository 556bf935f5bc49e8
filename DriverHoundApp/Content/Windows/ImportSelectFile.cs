/*
 * Lets the user pick a .dhu package and installs it through a hidden RestoreControl. The chosen
 * path lives in DataHolder.ImportSelectedFile rather than only in the text box, so it survives
 * leaving and returning to this screen, and NowWillShow uses it to set Next's enabled state.
 * nextButton_Click checks registration, blocks the screen, hands the path to the restore control
 * and starts the install. The control's RestoreCompleted event then calls restore_Completed, which
 * may offer a reboot, unblocks the screen and redirects.
 */
using System;
using System.Windows.Forms;
using Cytebex.DriverHound.UI.Drivers;
using Cytebex.DriverHound.Configuration;
using Cytebex.DriverHound.CommonEntities;
using Cytebex.Utils.Log;
using Cytebex.Utils.UILib;

namespace DriverHoundApp.Content.Windows
{
    /// <summary>
    /// Wizard step that installs drivers from a saved .dhu package. A registration check comes
    /// first, and the hidden RestoreControl does the install.
    /// </summary>
    public class ImportSelectFile : ContentControl
    {
        #region Fields

        private System.ComponentModel.IContainer components = null;
        private DriverHoundApp.Controls.StatusBar statusBar1;
        private DriverHoundApp.Controls.CustomHeaderLabel customHeaderLabel1;
        private System.Windows.Forms.TextBox txtSelectedFile;
        private DriverHoundApp.Controls.CustomButton btnSelectFolder;
        private DriverHoundApp.Controls.NextButton nextButton1;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        /// <summary>
        /// It is never added to this control's Controls collection. It is used only for
        /// StartRestore, its reboot flag and its RestoreCompleted event.
        /// </summary>
        private RestoreControl restoreControl;

        #endregion

        #region Constructors

        public ImportSelectFile()
        {
            InitializeComponent();
            btnSelectFolder.Text = "Select Folder...";
            restoreControl.SendToBack();
            // The restore control needs categories and a history file before StartRestore can run.
            restoreControl.Categories = Cytebex.DriverHound.DataHolder.DataAccess.CategoryManager.GetCategories();
            restoreControl.HistoryFileName = AppPathes.GetPath(ItemType.PackageHistoryPath);
            // Next stays disabled until a package is picked here or one is remembered in
            // DataHolder (see NowWillShow).
            nextButton1.Enabled = false;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportSelectFile));
            this.txtSelectedFile = new System.Windows.Forms.TextBox();
            this.btnSelectFolder = new DriverHoundApp.Controls.CustomButton();
            this.customHeaderLabel1 = new DriverHoundApp.Controls.CustomHeaderLabel();
            this.statusBar1 = new DriverHoundApp.Controls.StatusBar();
            this.nextButton1 = new DriverHoundApp.Controls.NextButton();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.restoreControl = new Cytebex.DriverHound.UI.Drivers.RestoreControl();
            this.SuspendLayout();
            // 
            // txtSelectedFile
            // 
            this.txtSelectedFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSelectedFile.BackColor = System.Drawing.Color.White;
            this.txtSelectedFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtSelectedFile.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.txtSelectedFile.Location = new System.Drawing.Point(22, 106);
            this.txtSelectedFile.Name = "txtSelectedFile";
            this.txtSelectedFile.ReadOnly = true;
            this.txtSelectedFile.Size = new System.Drawing.Size(520, 24);
            this.txtSelectedFile.TabIndex = 2;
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
            this.btnSelectFolder.TabIndex = 3;
            this.btnSelectFolder.Click += new System.EventHandler(this.btnSelectFolder_Click);
            // 
            // customHeaderLabel1
            // 
            this.customHeaderLabel1.AutoSize = true;
            this.customHeaderLabel1.Font = new System.Drawing.Font("Myriad Web Pro", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.customHeaderLabel1.ForeColor = System.Drawing.Color.FromArgb(0, 101, 71);
            this.customHeaderLabel1.Location = new System.Drawing.Point(19, 86);
            this.customHeaderLabel1.Name = "customHeaderLabel1";
            this.customHeaderLabel1.Size = new System.Drawing.Size(176, 15);
            this.customHeaderLabel1.TabIndex = 1;
            this.customHeaderLabel1.Text = "Windows Package Location:";
            // 
            // statusBar1
            // 
            this.statusBar1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("statusBar1.BackgroundImage")));
            this.statusBar1.Font = new System.Drawing.Font("Myriad Web Pro", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.statusBar1.ForeColor = System.Drawing.Color.FromArgb(255, 153, 0);
            this.statusBar1.IsGrayed = false;
            this.statusBar1.ItemType = DriverHoundApp.Controls.StatusItemType.Text;
            this.statusBar1.Location = new System.Drawing.Point(10, 13);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new System.Drawing.Size(533, 55);
            this.statusBar1.Status = "Select Windows Package...";
            this.statusBar1.StatusImage = null;
            this.statusBar1.StatusText = "Step 1:";
            this.statusBar1.TabIndex = 0;
            // 
            // nextButton1
            // 
            this.nextButton1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("nextButton1.BackgroundImage")));
            this.nextButton1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.nextButton1.Grayed = false;
            this.nextButton1.Location = new System.Drawing.Point(397, 342);
            this.nextButton1.Name = "nextButton1";
            this.nextButton1.Size = new System.Drawing.Size(109, 37);
            this.nextButton1.TabIndex = 4;
            this.nextButton1.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "dhu";
            this.openFileDialog.Filter = "DriverHound Windows Package|*.dhu";
            // 
            // restoreControl
            // 
            this.restoreControl.BackupFileName = null;
            this.restoreControl.Categories = null;
            this.restoreControl.CreateRollbackPoint = true;
            this.restoreControl.HistoryFileName = null;
            this.restoreControl.Location = new System.Drawing.Point(10, 10);
            this.restoreControl.Name = "restoreControl";
            this.restoreControl.Size = new System.Drawing.Size(1, 1);
            this.restoreControl.TabIndex = 0;
            this.restoreControl.RestoreCompleted += new Cytebex.DriverHound.UI.Drivers.RestoreCompletedEventHandler(this.restore_Completed);
            this.restoreControl.Visible = false;
            // 
            // ImportSelectFile
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.nextButton1);
            this.Controls.Add(this.btnSelectFolder);
            this.Controls.Add(this.txtSelectedFile);
            this.Controls.Add(this.customHeaderLabel1);
            this.Controls.Add(this.statusBar1);
            this.Name = "ImportSelectFile";
            this.Size = new System.Drawing.Size(545, 409);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region ViewModel

        /// <summary>
        /// If an earlier visit left a package path in DataHolder, show it again and allow Next.
        /// With an empty path, Next stays disabled.
        /// </summary>
        protected override void NowWillShow()
        {
            if (!String.IsNullOrEmpty(Cytebex.DriverHound.DataHolder.DataHolder.ImportSelectedFile))
            {
                txtSelectedFile.Text = Cytebex.DriverHound.DataHolder.DataHolder.ImportSelectedFile;
                nextButton1.Enabled = true;
            }
            else
            {
                txtSelectedFile.Text = String.Empty;
                nextButton1.Enabled = false;
            }
        }

        private void nextButton_Click(object sender, EventArgs e)
        {
            // This is a second guard besides the disabled button: with no stored path, a click
            // does nothing.
            if (String.IsNullOrEmpty(Cytebex.DriverHound.DataHolder.DataHolder.ImportSelectedFile))
                return;

            // If the product is not registered, nothing is installed. The chosen path is kept, so
            // the user can retry after registering.
            if (AppRegistration.Validate() != RegistartionState.Registered)
            {
                // The screen is not blocked yet at this point, so returning here leaves it usable.
                AppRegistration.RequestRegistration(this);
                return;
            }

            DriverHoundApp.Helpers.ScreenBlocker.MakeInactive("Installing Windows Package, Please Wait...");
            restoreControl.BackupFileName = Cytebex.DriverHound.DataHolder.DataHolder.ImportSelectedFile;
            // The path is cleared only after it is handed to the restore control. A later visit to
            // this screen then starts with no package.
            Cytebex.DriverHound.DataHolder.DataHolder.ImportSelectedFile = String.Empty;

            // The install result arrives later through RestoreCompleted, which is wired to
            // restore_Completed in InitializeComponent.
            restoreControl.StartRestore(InstallationType.Package);
        }

        private void btnSelectFolder_Click(object sender, EventArgs e)
        {
            // On Cancel, the stored path, the text and Next's state are all left as they were.
            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                nextButton1.Enabled = true;
                txtSelectedFile.Text = openFileDialog.FileName;
                // nextButton_Click reads the path from DataHolder, not from the text box, so this
                // assignment is what makes the pick take effect.
                Cytebex.DriverHound.DataHolder.DataHolder.ImportSelectedFile = openFileDialog.FileName;
            }
        }

        /// <summary>
        /// The screen stays blocked until the user answers the reboot prompt. It is unblocked only
        /// after that.
        /// </summary>
        private void restore_Completed(bool isrebootrequired)
        {
            // The decision uses the control's IsRebootRequired property, not the isrebootrequired
            // argument.
            if (restoreControl.IsRebootRequired)
            {
                DialogResult result = MessageBox.Show(this, DriverHoundApp.Properties.Resources.RestartMessage, "DriverHound", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    CommonUtils.SystemUtils.OSUtil.Reboot();
                }
            }
            // This pairs with MakeInactive in nextButton_Click.
            DriverHoundApp.Helpers.ScreenBlocker.MakeActive();
            // This redirect is also reached when the user declines the reboot, and after Reboot
            // returns.
            UIManager.Instance.UIRedirect("restore_ImportCompleted");
        }
        #endregion
    }
}
