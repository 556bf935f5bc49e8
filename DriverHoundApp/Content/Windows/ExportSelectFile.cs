/*
 * Wizard step that chooses where the Windows package file is saved. Each time the page is shown,
 * the read-only text box is reset to a default path under My Documents. The Select Folder button
 * opens a save dialog whose choice replaces both the text box and
 * DataHolder.WindowsExportFileName. Next is refused until the copy is registered; otherwise it
 * stores the text box path and redirects to the download step.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DriverHoundApp.Controls;
using Cytebex.Utils.UILib.Layout;
using Cytebex.Utils.UILib;
using Cytebex.DriverHound.Configuration;
using Cytebex.DriverHound.DataHolder;
using CommonUtils;
using System.ComponentModel;
using System.IO;

namespace DriverHoundApp.Content.Windows
{
  public class ExportSelectFile : ContentControl
  {
    #region Private variables

    private System.ComponentModel.IContainer components;

    #endregion

    #region Construction / destruction

    private DriverHoundApp.Controls.StatusBar statusBar1;
    private DriverHoundApp.Controls.CustomHeaderLabel customHeaderLabel1;
    private DriverHoundApp.Controls.NextButton nextButton;
    private DriverHoundApp.Controls.CustomButton btnSelectFolder;
    private TextBox txtPackageFile;
    private SaveFileDialog saveFileDialog;

    #endregion

    #region Overridden technical methods

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportSelectFile));
      this.customHeaderLabel1 = new DriverHoundApp.Controls.CustomHeaderLabel();
      this.statusBar1 = new DriverHoundApp.Controls.StatusBar();
      this.nextButton = new DriverHoundApp.Controls.NextButton();
      this.btnSelectFolder = new DriverHoundApp.Controls.CustomButton();
      this.txtPackageFile = new System.Windows.Forms.TextBox();
      this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
      this.SuspendLayout();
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
      this.statusBar1.Status = "Select Package Destination...";
      this.statusBar1.StatusImage = null;
      this.statusBar1.StatusText = "Step 3:";
      this.statusBar1.TabIndex = 0;
      // 
      // nextButton
      // 
      this.nextButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("nextButton.BackgroundImage")));
      this.nextButton.Cursor = System.Windows.Forms.Cursors.Hand;
      this.nextButton.Grayed = false;
      this.nextButton.Location = new System.Drawing.Point(397, 342);
      this.nextButton.Name = "nextButton";
      this.nextButton.Size = new System.Drawing.Size(109, 37);
      this.nextButton.TabIndex = 4;
      this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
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
      // txtPackageFile
      // 
      this.txtPackageFile.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.txtPackageFile.BackColor = System.Drawing.Color.White;
      this.txtPackageFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
      this.txtPackageFile.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
      this.txtPackageFile.Location = new System.Drawing.Point(22, 106);
      this.txtPackageFile.Name = "txtPackageFile";
      this.txtPackageFile.ReadOnly = true;
      this.txtPackageFile.Size = new System.Drawing.Size(520, 25);
      this.txtPackageFile.TabIndex = 2;
      // 
      // saveFileDialog
      // 
      this.saveFileDialog.DefaultExt = "dhu";
      this.saveFileDialog.Filter = "DriverHound Windows Package|*.dhu";
      // 
      // ExportSelectFile
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.BackColor = System.Drawing.Color.White;
      this.Controls.Add(this.nextButton);
      this.Controls.Add(this.btnSelectFolder);
      this.Controls.Add(this.txtPackageFile);
      this.Controls.Add(this.customHeaderLabel1);
      this.Controls.Add(this.statusBar1);
      this.Name = "ExportSelectFile";
      this.Size = new System.Drawing.Size(545, 409);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    #region Overridden methods

    public ExportSelectFile()
    {
      InitializeComponent();

      // This caption is set after InitializeComponent, which gives the button no text.
      btnSelectFolder.Text = "Select Folder...";
    }

    /// <summary>
    /// Runs each time the page is shown, resetting any earlier choice to a default file in My
    /// Documents passed through GenerateFileName.
    /// </summary>
    protected override void NowWillShow()
    {
      string defFileName = "DriverHound Windows Package.dhu";
      defFileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), defFileName);
      txtPackageFile.Text = CommonUtils.Helper.GenerateFileName(defFileName);
      saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
      // Seeding the dialog with the shown path makes it open on the default name, and cancelling
      // the dialog leaves the text box as it was.
      saveFileDialog.FileName = txtPackageFile.Text;
    }

    #endregion
    #region Private methods

    #endregion


    private void btnSelectFolder_Click(object sender, EventArgs e)
    {
      // txtPackageFile is read-only, so this dialog is the only way to change the path.
      if (saveFileDialog.ShowDialog() == DialogResult.OK)
      {
        DataHolder.WindowsExportFileName = saveFileDialog.FileName;
        txtPackageFile.Text = saveFileDialog.FileName;
      }

    }

    private void nextButton_Click(object sender, EventArgs e)
    {
      //check registeration
      if (AppRegistration.Validate() != RegistartionState.Registered)
      {
        AppRegistration.RequestRegistration(this);
        // Returning here leaves DataHolder unchanged, so the user stays on this step.
        return;
      }

      // Read from the text box so the default path is used when the user never opened the dialog.
      DataHolder.WindowsExportFileName = txtPackageFile.Text;
      // The path is stored before the redirect, so it is already in DataHolder when the next page
      // is shown.
      UIManager.Instance.UIRedirect("backup_WinExportDownloadDrivers");
    }
  }
}
