/*
 * The General settings page shows eight UserSettings flags as checkboxes and the drivers download
 * folder, read from AppPathes, in a read-only box. The constructor loads the settings, fills the
 * boxes and only then attaches one shared CheckStateChanged handler. That handler reloads the
 * settings, copies all eight boxes into them and saves. The folder button and the restore button
 * write the download path straight to AppPathes. Restore also resets and saves UserSettings, then
 * refills the boxes with the handler detached so the refill triggers no saves.
 */
namespace DriverHoundApp.Content.Settings
{
    using DriverHoundApp.Controls;
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Drawing;
    using Cytebex.DriverHound.DataHolder.DataAccess;
    using Cytebex.DriverHound.Configuration;
    

    /// <summary>
    /// Settings page whose checkboxes mirror UserSettings one to one; every change is written back
    /// at once.
    /// </summary>
    public class General : Cytebex.Utils.UILib.ContentControl
    {
        // Fields
        private IContainer components;
        /// <summary>
        /// Shows the path only. The stored value lives in AppPathes, and this page changes it
        /// through the folder and restore buttons.
        /// </summary>
        private TextBox tbDirectoryForDownloadingDrivers;
		/// <summary>
		/// One instance shared by the constructor, the handler and restore. Each calls Load before
		/// reading or overwriting it, so its in-memory values are refreshed from storage each time.
		/// </summary>
		private UserSettings settings=new UserSettings();
        private CustomCheckBox cbAutomaticallyDownloadNewDriversAfterScan;
        private CustomCheckBox cbAutomaticallyUpdateDriversAfterDownloading;
        private CustomCheckBox cbCreateRollbackPointBeforeUpdatingDrivers;
        private CustomCheckBox cbPromptIfRebootRequired;
        private CustomCheckBox cbCloseAfterUpdating;
        private CustomCheckBox cbShutdownAfterUpdatingDrivers;
        private CustomCheckBox cbCheckForUpdatesAutomatically;
        private CustomCheckBox cbPromptMePriorToDownloadingUpdates;
        private CustomLabel label1;
        /// <summary>
        /// The page keeps one dialog for its whole life, so SelectedPath keeps the last folder
        /// chosen with OK.
        /// </summary>
        private FolderBrowserDialog folderBrowserDialog;
        private DriverHoundApp.Controls.StatusBar statusBar;
        private CustomButton btnRestore;
        private CustomSmallButton btnChooseDirectory;

        // Methods
        public General()
        {
			
            // All controls are created here, so every field access below must come after this call
            // or it would hit null.
            this.InitializeComponent();
			// Load must run before the checkboxes are filled, or they would show the UserSettings
			// initial values instead of the stored ones.
			this.settings.Load();
			
			// The designer leaves StatusImage null, so the icon is assigned here at runtime.
			this.statusBar.StatusImage=DriverHoundApp.Layout.settings_icon;
            this.statusBar.ItemType = StatusItemType.Image;
			this.btnRestore.Text="Restore Defaults";
            this.btnChooseDirectory.Text="...";
            this.btnChooseDirectory.BackgroundImage = DriverHoundApp.Layout.smallButton2;
			// The text box is read-only, so this and the folder dialog are the only ways its text
			// changes.
			this.tbDirectoryForDownloadingDrivers.Text=AppPathes.GetPath(ItemType.DownloadsDirectoryPath);
			// The designer starts four of these boxes checked. If CheckForUpdatesAutomatically is
			// stored as false, this line flips the box and raises CheckStateChanged, but no
			// handler is attached yet, so nothing is saved.
			this.cbCheckForUpdatesAutomatically.Checked=this.settings.CheckForUpdatesAutomatically;
			this.cbAutomaticallyDownloadNewDriversAfterScan.Checked=this.settings.AutomaticallyDownloadNewDriversAfterScan;
			this.cbAutomaticallyUpdateDriversAfterDownloading.Checked=this.settings.AutomaticallyUpdateDriversAfterDownloading;
			this.cbCloseAfterUpdating.Checked=this.settings.CloseAfterUpdating;
			this.cbCreateRollbackPointBeforeUpdatingDrivers.Checked=this.settings.CreateRollbackPointBeforeUpdatingDrivers;
			this.cbPromptIfRebootRequired.Checked=this.settings.PromptIfRebootRequired;
			this.cbPromptMePriorToDownloadingUpdates.Checked=this.settings.PromptMePriorToDownloadingUpdates;
			this.cbShutdownAfterUpdatingDrivers.Checked=this.settings.ShutdownAfterUpdatingDrivers;
			// Handlers are attached only after the initial values are set. Otherwise each
			// assignment that differs from the designer default would fire a Save in the middle of
			// loading.
			this.cbCheckForUpdatesAutomatically.CheckStateChanged += this.cbAny_CheckStateChanged;
			this.cbAutomaticallyDownloadNewDriversAfterScan.CheckStateChanged += this.cbAny_CheckStateChanged;
			this.cbAutomaticallyUpdateDriversAfterDownloading.CheckStateChanged += this.cbAny_CheckStateChanged;
			this.cbCloseAfterUpdating.CheckStateChanged += this.cbAny_CheckStateChanged;
			this.cbCreateRollbackPointBeforeUpdatingDrivers.CheckStateChanged += this.cbAny_CheckStateChanged;
			this.cbPromptIfRebootRequired.CheckStateChanged += this.cbAny_CheckStateChanged;
			this.cbPromptMePriorToDownloadingUpdates.CheckStateChanged += this.cbAny_CheckStateChanged;
			this.cbShutdownAfterUpdatingDrivers.CheckStateChanged += this.cbAny_CheckStateChanged;
        }

        /// <summary>
        /// Wired to btnChooseDirectory in InitializeComponent. The path goes to AppPathes, not
        /// UserSettings, so the checkbox handler's Save never writes it.
        /// </summary>
        private void btnSelectDownloadsPath_Click(object sender, EventArgs e)
        {
            // On Cancel the current folder is left unchanged.
            if (this.folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                // Unlike restore and the constructor, the box shows SelectedPath exactly as the
                // dialog returns it, not as read back through GetPath.
                this.tbDirectoryForDownloadingDrivers.Text = this.folderBrowserDialog.SelectedPath;
                AppPathes.Set(ItemType.DownloadsDirectoryPath, this.folderBrowserDialog.SelectedPath);
            }
        }
		
		/// <summary>
		/// Runs in a fixed order: download path first, then the persisted settings, then the
		/// checkboxes.
		/// </summary>
		private void btnRestore_Click(object sender, EventArgs e)
       {
			// The box then shows the path as GetPath returns it, not this raw value.
			AppPathes.Set(ItemType.DownloadsDirectoryPath, "%approot%\\Downloads\\");
			this.tbDirectoryForDownloadingDrivers.Text=AppPathes.GetPath(ItemType.DownloadsDirectoryPath);
			// The reset values are saved before the checkboxes are updated, so storage holds the
			// defaults even though the handler is detached below.
			this.settings.Load();
			this.settings.Reset();
			this.settings.Save();
			
			// Detach first. Otherwise the first Checked assignment would run the handler while the
			// other boxes still hold old values, and it would save those old values over the
			// defaults.
			this.cbCheckForUpdatesAutomatically.CheckStateChanged -= this.cbAny_CheckStateChanged;
			this.cbAutomaticallyDownloadNewDriversAfterScan.CheckStateChanged -= this.cbAny_CheckStateChanged;
			this.cbAutomaticallyUpdateDriversAfterDownloading.CheckStateChanged -= this.cbAny_CheckStateChanged;
			this.cbCloseAfterUpdating.CheckStateChanged -= this.cbAny_CheckStateChanged;
			this.cbCreateRollbackPointBeforeUpdatingDrivers.CheckStateChanged -= this.cbAny_CheckStateChanged;
			this.cbPromptIfRebootRequired.CheckStateChanged -= this.cbAny_CheckStateChanged;
			this.cbPromptMePriorToDownloadingUpdates.CheckStateChanged -= this.cbAny_CheckStateChanged;
			this.cbShutdownAfterUpdatingDrivers.CheckStateChanged -= this.cbAny_CheckStateChanged;
			
			// With the handler detached, these assignments raise CheckStateChanged to no effect.
			// Storage already holds the defaults from the Save above.
			this.cbCheckForUpdatesAutomatically.Checked=this.settings.CheckForUpdatesAutomatically;
			this.cbAutomaticallyDownloadNewDriversAfterScan.Checked=this.settings.AutomaticallyDownloadNewDriversAfterScan;
			this.cbAutomaticallyUpdateDriversAfterDownloading.Checked=this.settings.AutomaticallyUpdateDriversAfterDownloading;
			this.cbCloseAfterUpdating.Checked=this.settings.CloseAfterUpdating;
			this.cbCreateRollbackPointBeforeUpdatingDrivers.Checked=this.settings.CreateRollbackPointBeforeUpdatingDrivers;
			this.cbPromptIfRebootRequired.Checked=this.settings.PromptIfRebootRequired;
			this.cbPromptMePriorToDownloadingUpdates.Checked=this.settings.PromptMePriorToDownloadingUpdates;
			this.cbShutdownAfterUpdatingDrivers.Checked=this.settings.ShutdownAfterUpdatingDrivers;
			
			// Reattach only after all eight boxes match the restored settings.
			this.cbCheckForUpdatesAutomatically.CheckStateChanged += this.cbAny_CheckStateChanged;
			// Each += here is paired with the -= above. An extra unpaired += would run the handler
			// twice per click and save twice.
			this.cbAutomaticallyDownloadNewDriversAfterScan.CheckStateChanged += this.cbAny_CheckStateChanged;
			this.cbAutomaticallyUpdateDriversAfterDownloading.CheckStateChanged += this.cbAny_CheckStateChanged;
			this.cbCloseAfterUpdating.CheckStateChanged += this.cbAny_CheckStateChanged;
			this.cbCreateRollbackPointBeforeUpdatingDrivers.CheckStateChanged += this.cbAny_CheckStateChanged;
			this.cbPromptIfRebootRequired.CheckStateChanged += this.cbAny_CheckStateChanged;
			this.cbPromptMePriorToDownloadingUpdates.CheckStateChanged += this.cbAny_CheckStateChanged;
			this.cbShutdownAfterUpdatingDrivers.CheckStateChanged += this.cbAny_CheckStateChanged;
        }
		
		/// <summary>
		/// One handler serves all eight boxes, so sender is ignored. It copies every box and saves
		/// once per click.
		/// </summary>
		private void cbAny_CheckStateChanged(object sender, EventArgs e)
        {
            // Read again first, so values other pages saved since (the shortcuts) are kept.
            this.settings.Load();
            // All eight boxes are copied, not just the one that changed. Toggling one box
            // therefore writes the current state of every box, and unchanged boxes simply rewrite
            // their stored value.
            this.settings.CheckForUpdatesAutomatically=this.cbCheckForUpdatesAutomatically.Checked;
			this.settings.AutomaticallyDownloadNewDriversAfterScan=this.cbAutomaticallyDownloadNewDriversAfterScan.Checked;
			this.settings.AutomaticallyUpdateDriversAfterDownloading=this.cbAutomaticallyUpdateDriversAfterDownloading.Checked;
			this.settings.CloseAfterUpdating=this.cbCloseAfterUpdating.Checked;
			this.settings.CreateRollbackPointBeforeUpdatingDrivers=this.cbCreateRollbackPointBeforeUpdatingDrivers.Checked;
			this.settings.PromptIfRebootRequired=this.cbPromptIfRebootRequired.Checked;
			this.settings.PromptMePriorToDownloadingUpdates=this.cbPromptMePriorToDownloadingUpdates.Checked;
			this.settings.ShutdownAfterUpdatingDrivers=this.cbShutdownAfterUpdatingDrivers.Checked;
			// One toggle raises CheckStateChanged once, so each click writes storage exactly once.
			this.settings.Save();
        }
        
        /// <summary>
        /// Only the components container is handled here. Child controls are released by
        /// base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null here and nothing is
            // disposed.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            // Must always run, even when components is null, so the control and the children added
            // in InitializeComponent are disposed.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds every control, sets the layout and wires the two button Click handlers. The
        /// checkbox handlers are wired in the constructor instead. Background images come from the
        /// class's resources. SuspendLayout and ResumeLayout(false) followed by PerformLayout batch
        /// the layout into one pass once all controls are added. Y positions from 90 to 244 set the
        /// checkbox order on screen.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(General));
            this.tbDirectoryForDownloadingDrivers = new System.Windows.Forms.TextBox();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.btnRestore = new DriverHoundApp.Controls.CustomButton();
            this.statusBar = new DriverHoundApp.Controls.StatusBar();
            this.label1 = new DriverHoundApp.Controls.CustomLabel();
            this.cbPromptMePriorToDownloadingUpdates = new DriverHoundApp.Controls.CustomCheckBox();
            this.cbCheckForUpdatesAutomatically = new DriverHoundApp.Controls.CustomCheckBox();
            this.cbShutdownAfterUpdatingDrivers = new DriverHoundApp.Controls.CustomCheckBox();
            this.cbCloseAfterUpdating = new DriverHoundApp.Controls.CustomCheckBox();
            this.cbPromptIfRebootRequired = new DriverHoundApp.Controls.CustomCheckBox();
            this.cbCreateRollbackPointBeforeUpdatingDrivers = new DriverHoundApp.Controls.CustomCheckBox();
            this.cbAutomaticallyUpdateDriversAfterDownloading = new DriverHoundApp.Controls.CustomCheckBox();
            this.cbAutomaticallyDownloadNewDriversAfterScan = new DriverHoundApp.Controls.CustomCheckBox();
            this.btnChooseDirectory = new DriverHoundApp.Controls.CustomSmallButton();
            this.SuspendLayout();
            // tbDirectoryForDownloadingDrivers
            this.tbDirectoryForDownloadingDrivers.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbDirectoryForDownloadingDrivers.BackColor = System.Drawing.Color.White;
            this.tbDirectoryForDownloadingDrivers.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbDirectoryForDownloadingDrivers.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.tbDirectoryForDownloadingDrivers.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.tbDirectoryForDownloadingDrivers.Location = new System.Drawing.Point(90, 290);
            this.tbDirectoryForDownloadingDrivers.Name = "tbDirectoryForDownloadingDrivers";
            this.tbDirectoryForDownloadingDrivers.ReadOnly = true;
            this.tbDirectoryForDownloadingDrivers.Size = new System.Drawing.Size(351, 21);
            this.tbDirectoryForDownloadingDrivers.TabIndex = 1;
            // btnRestore
            this.btnRestore.Active = false;
            this.btnRestore.BackColor = System.Drawing.Color.White;
            this.btnRestore.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnRestore.BackgroundImage")));
            this.btnRestore.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnRestore.Location = new System.Drawing.Point(90, 319);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new System.Drawing.Size(161, 28);
            this.btnRestore.TabIndex = 16;
            this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
            // statusBar
            this.statusBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("statusBar.BackgroundImage")));
            this.statusBar.Font = new System.Drawing.Font("Myriad Web Pro", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.statusBar.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(153)))), ((int)(((byte)(0)))));
            this.statusBar.IsGrayed = false;
            this.statusBar.ItemType = DriverHoundApp.Controls.StatusItemType.Image;
            this.statusBar.Location = new System.Drawing.Point(10, 13);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(533, 55);
            this.statusBar.Status = "General Settings...";
            this.statusBar.StatusImage = null;
            this.statusBar.StatusText = "label2";
            this.statusBar.TabIndex = 13;
            // label1
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Myriad Web Pro", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.label1.Location = new System.Drawing.Point(87, 270);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(220, 14);
            this.label1.TabIndex = 10;
            this.label1.Text = "Select directory for downloading drivers:";
            // cbPromptMePriorToDownloadingUpdates
            this.cbPromptMePriorToDownloadingUpdates.AutoSize = true;
            this.cbPromptMePriorToDownloadingUpdates.Font = new System.Drawing.Font("Myriad Web Pro", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cbPromptMePriorToDownloadingUpdates.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.cbPromptMePriorToDownloadingUpdates.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cbPromptMePriorToDownloadingUpdates.Location = new System.Drawing.Point(90, 222);
            this.cbPromptMePriorToDownloadingUpdates.Name = "cbPromptMePriorToDownloadingUpdates";
            this.cbPromptMePriorToDownloadingUpdates.Size = new System.Drawing.Size(246, 18);
            this.cbPromptMePriorToDownloadingUpdates.TabIndex = 9;
            this.cbPromptMePriorToDownloadingUpdates.Text = "Prompt me prior to downloading updates";
            this.cbPromptMePriorToDownloadingUpdates.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // cbCheckForUpdatesAutomatically
            this.cbCheckForUpdatesAutomatically.AutoSize = true;
            this.cbCheckForUpdatesAutomatically.Checked = true;
            this.cbCheckForUpdatesAutomatically.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbCheckForUpdatesAutomatically.Font = new System.Drawing.Font("Myriad Web Pro", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cbCheckForUpdatesAutomatically.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.cbCheckForUpdatesAutomatically.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cbCheckForUpdatesAutomatically.Location = new System.Drawing.Point(90, 90);
            this.cbCheckForUpdatesAutomatically.Name = "cbCheckForUpdatesAutomatically";
            this.cbCheckForUpdatesAutomatically.Size = new System.Drawing.Size(197, 18);
            this.cbCheckForUpdatesAutomatically.TabIndex = 8;
            this.cbCheckForUpdatesAutomatically.Text = "Automatically check for updates";
            this.cbCheckForUpdatesAutomatically.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // cbShutdownAfterUpdatingDrivers
            this.cbShutdownAfterUpdatingDrivers.AutoSize = true;
            this.cbShutdownAfterUpdatingDrivers.Font = new System.Drawing.Font("Myriad Web Pro", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cbShutdownAfterUpdatingDrivers.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.cbShutdownAfterUpdatingDrivers.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cbShutdownAfterUpdatingDrivers.Location = new System.Drawing.Point(90, 244);
            this.cbShutdownAfterUpdatingDrivers.Name = "cbShutdownAfterUpdatingDrivers";
            this.cbShutdownAfterUpdatingDrivers.Size = new System.Drawing.Size(251, 18);
            this.cbShutdownAfterUpdatingDrivers.TabIndex = 7;
            this.cbShutdownAfterUpdatingDrivers.Text = "Shutdown computer after updating drivers";
            this.cbShutdownAfterUpdatingDrivers.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // cbCloseAfterUpdating
            this.cbCloseAfterUpdating.AutoSize = true;
            this.cbCloseAfterUpdating.Font = new System.Drawing.Font("Myriad Web Pro", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cbCloseAfterUpdating.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.cbCloseAfterUpdating.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cbCloseAfterUpdating.Location = new System.Drawing.Point(90, 156);
            this.cbCloseAfterUpdating.Name = "cbCloseAfterUpdating";
            this.cbCloseAfterUpdating.Size = new System.Drawing.Size(202, 18);
            this.cbCloseAfterUpdating.TabIndex = 6;
            this.cbCloseAfterUpdating.Text = "Close DriverHound after updating";
            this.cbCloseAfterUpdating.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // cbPromptIfRebootRequired
            this.cbPromptIfRebootRequired.AutoSize = true;
            this.cbPromptIfRebootRequired.Checked = true;
            this.cbPromptIfRebootRequired.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbPromptIfRebootRequired.Font = new System.Drawing.Font("Myriad Web Pro", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cbPromptIfRebootRequired.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.cbPromptIfRebootRequired.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cbPromptIfRebootRequired.Location = new System.Drawing.Point(90, 200);
            this.cbPromptIfRebootRequired.Name = "cbPromptIfRebootRequired";
            this.cbPromptIfRebootRequired.Size = new System.Drawing.Size(201, 18);
            this.cbPromptIfRebootRequired.TabIndex = 5;
            this.cbPromptIfRebootRequired.Text = "Prompt me if a reboot is required";
            this.cbPromptIfRebootRequired.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // cbCreateRollbackPointBeforeUpdatingDrivers
            this.cbCreateRollbackPointBeforeUpdatingDrivers.AutoSize = true;
            this.cbCreateRollbackPointBeforeUpdatingDrivers.Checked = true;
            this.cbCreateRollbackPointBeforeUpdatingDrivers.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbCreateRollbackPointBeforeUpdatingDrivers.Font = new System.Drawing.Font("Myriad Web Pro", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cbCreateRollbackPointBeforeUpdatingDrivers.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.cbCreateRollbackPointBeforeUpdatingDrivers.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cbCreateRollbackPointBeforeUpdatingDrivers.Location = new System.Drawing.Point(90, 178);
            this.cbCreateRollbackPointBeforeUpdatingDrivers.Name = "cbCreateRollbackPointBeforeUpdatingDrivers";
            this.cbCreateRollbackPointBeforeUpdatingDrivers.Size = new System.Drawing.Size(270, 18);
            this.cbCreateRollbackPointBeforeUpdatingDrivers.TabIndex = 4;
            this.cbCreateRollbackPointBeforeUpdatingDrivers.Text = "Create a rollback point before updating drivers";
            this.cbCreateRollbackPointBeforeUpdatingDrivers.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // cbAutomaticallyUpdateDriversAfterDownloading
            this.cbAutomaticallyUpdateDriversAfterDownloading.AutoSize = true;
            this.cbAutomaticallyUpdateDriversAfterDownloading.Checked = true;
            this.cbAutomaticallyUpdateDriversAfterDownloading.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbAutomaticallyUpdateDriversAfterDownloading.Font = new System.Drawing.Font("Myriad Web Pro", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cbAutomaticallyUpdateDriversAfterDownloading.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.cbAutomaticallyUpdateDriversAfterDownloading.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cbAutomaticallyUpdateDriversAfterDownloading.Location = new System.Drawing.Point(90, 134);
            this.cbAutomaticallyUpdateDriversAfterDownloading.Name = "cbAutomaticallyUpdateDriversAfterDownloading";
            this.cbAutomaticallyUpdateDriversAfterDownloading.Size = new System.Drawing.Size(278, 18);
            this.cbAutomaticallyUpdateDriversAfterDownloading.TabIndex = 3;
            this.cbAutomaticallyUpdateDriversAfterDownloading.Text = "Automatically update drivers after downloading";
            this.cbAutomaticallyUpdateDriversAfterDownloading.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // cbAutomaticallyDownloadNewDriversAfterScan
            this.cbAutomaticallyDownloadNewDriversAfterScan.AutoSize = true;
            this.cbAutomaticallyDownloadNewDriversAfterScan.Font = new System.Drawing.Font("Myriad Web Pro", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cbAutomaticallyDownloadNewDriversAfterScan.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.cbAutomaticallyDownloadNewDriversAfterScan.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cbAutomaticallyDownloadNewDriversAfterScan.Location = new System.Drawing.Point(90, 112);
            this.cbAutomaticallyDownloadNewDriversAfterScan.Name = "cbAutomaticallyDownloadNewDriversAfterScan";
            this.cbAutomaticallyDownloadNewDriversAfterScan.Size = new System.Drawing.Size(275, 18);
            this.cbAutomaticallyDownloadNewDriversAfterScan.TabIndex = 2;
            this.cbAutomaticallyDownloadNewDriversAfterScan.Text = "Automatically Download New drivers after scan";
            this.cbAutomaticallyDownloadNewDriversAfterScan.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // btnChooseDirectory
            this.btnChooseDirectory.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnChooseDirectory.BackgroundImage")));
            this.btnChooseDirectory.Location = new System.Drawing.Point(423, 287);
            this.btnChooseDirectory.Name = "btnChooseDirectory";
            this.btnChooseDirectory.Size = new System.Drawing.Size(100, 28);
            this.btnChooseDirectory.TabIndex = 17;
            this.btnChooseDirectory.Click += new System.EventHandler(this.btnSelectDownloadsPath_Click);
            // General
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.btnRestore);
            this.Controls.Add(this.tbDirectoryForDownloadingDrivers);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbPromptMePriorToDownloadingUpdates);
            this.Controls.Add(this.cbCheckForUpdatesAutomatically);
            this.Controls.Add(this.cbShutdownAfterUpdatingDrivers);
            this.Controls.Add(this.cbCloseAfterUpdating);
            this.Controls.Add(this.cbPromptIfRebootRequired);
            this.Controls.Add(this.cbCreateRollbackPointBeforeUpdatingDrivers);
            this.Controls.Add(this.cbAutomaticallyUpdateDriversAfterDownloading);
            this.Controls.Add(this.cbAutomaticallyDownloadNewDriversAfterScan);
            this.Controls.Add(this.btnChooseDirectory);
            this.Name = "General";
            this.Size = new System.Drawing.Size(552, 367);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
