/*
 * Runs an updater window that finds update steps by reflection, runs them in order, and records
 * each action both as a list view row and in an XML log under the Updates folder. When the form is
 * shown, it makes sure update.info exists and loads it. It also restores any earlier Update.log so
 * a resumed run shows the prior actions, then starts at once if AutoUpdate is set. A run kills
 * other processes named like executables in the startup folder, then runs the steps from
 * CurrentStep onward and saves the log after each one. Each step is built with this form, and the
 * public AddToLog and UpdateLog methods keep FileLog.UpdaterActions and the list rows at matching
 * indexes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;
using AutoUpdater.Protocol;
using AutoUpdater.Protocol.Definition;
using AutoUpdater.Protocol.Log;
using AutoUpdater.Protocol.Update;
using AutoUpdater.Steps;
using AutoUpdater.Utils;
using AutoUpdater.Controls;
using AutoUpdater.Properties;

namespace AutoUpdater
{
public class frmUpdater : Form
    {
        /// <summary>
        /// True from StartProcess until StopProcess; while it is set, FormClosing refuses to let
        /// the window close.
        /// </summary>
        public bool ProcessStarted = false;
        /// <summary>
        /// Folder holding update.info and Update.log; frmUpdater_Shown creates it before either
        /// file is read.
        /// </summary>
        public readonly string UpdatesDirectory = Application.StartupPath + @"\Updates\";
        private readonly string _updateInfoPath = Application.StartupPath + @"\Updates\update.info";
        private readonly string _updateLogPath = Application.StartupPath + @"\Updates\Update.log";

        private IContainer components;
        private ListView lstLog;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private Windows7ProgressBar pbUpdate;
        private Button btnUpdate;
        private Button btnCancel;
        private PictureBox pictureBox1;
        private GroupBox groupBox1;
        private CheckBox chkAutoClose;

        public frmUpdater()
        {
            InitializeComponent();
        }

        /// <summary>
        /// startUpdate makes the Shown handler begin the run without a click; step is the index
        /// into the sorted step list where the run resumes, so steps before it are not run again.
        /// </summary>
        public frmUpdater(bool startUpdate, int step)
        {
            AutoUpdate = startUpdate;
            CurrentStep = step;
            InitializeComponent();
        }

        public bool AutoUpdate { get; set; }
        public int CurrentStep { get; set; }

        /// <summary>
        /// Must be set before any AddToLog or UpdateLog call; frmUpdater_Shown assigns it from
        /// Update.log or as an empty list.
        /// </summary>
        public UpdateLog FileLog { get; set; }

        public UpdateInfo UpdateInformation { get; set; }

        public UpdateDefinition UpdateDef { get; set; }

        private void Form1_Load(object sender, EventArgs e)
        {
            // A user without admin rights on Vista or later sees the elevation shield on the
            // Update button.
            if ( WindowsUtil.AtLeastVista() && !WindowsUtil.IsUserAnAdmin() )
            {
                WindowsUtil.SetButtonShield(btnUpdate, true);
            }

            // Taskbar progress is only turned on for Vista or later.
            if (WindowsUtil.AtLeastVista())
            {
                pbUpdate.ShowInTaskbar = true;
            }

            SetExStyles();
        }

        /// <summary>
        /// Set extended styles for the log ListView
        /// </summary>
        public void SetExStyles()
        {
            // Read, modify and write back, so extended styles already on the control are kept and
            // only the two flags are added.
            LVS_EX styles;

            // read the current style
            styles = (LVS_EX)(int)WindowsUtil.SendMessage(new HandleRef(this, lstLog.Handle), (uint)LVM.LVM_GETEXTENDEDLISTVIEWSTYLE, (IntPtr)0, (IntPtr)0);

            // enable double buffering and border select
            styles |= LVS_EX.LVS_EX_DOUBLEBUFFER | LVS_EX.LVS_EX_BORDERSELECT;

            // write the new style
            WindowsUtil.SendMessage(new HandleRef(this, lstLog.Handle), (uint)LVM.LVM_SETEXTENDEDLISTVIEWSTYLE, new IntPtr(0), (IntPtr)(int)styles);
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            BeginUpdate();
        }

        private void BeginUpdate()
        {
            StartProcess();

            try
            {
                // Only read when CurrentStep is 0, where it holds the row of the kill action so
                // that row can be marked Ok afterwards.
                int closeAppIdx = 0;

                // Only a fresh run logs the kill action; a resumed run still kills the processes
                // but adds no row for it.
                if (CurrentStep == 0)
                {
                    // close running program instance
                    closeAppIdx = AddToLog("Killing running processes");                
                }

                // Each process whose name matches an .exe in the startup folder is killed unless
                // it has this updater's own process name, so the updater never kills itself.
                foreach (string executable in Directory.GetFiles(Application.StartupPath, "*.exe"))
                {
                    foreach (Process process in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(executable)))
                    {
                        if (!process.ProcessName.Equals(Process.GetCurrentProcess().ProcessName))
                        {                        
                            process.Kill();
                        }
                    }
                }
                if (CurrentStep == 0)
                {
                    UpdateLog(closeAppIdx, "Ok", false);
                }

                // Steps are the types in the AutoUpdater.Steps namespace whose direct base type is
                // BaseStep; a class that derives from BaseStep through another class is not picked
                // up. Each one is constructed with this form as its single argument.
                Assembly currentAssembly = Assembly.GetExecutingAssembly();
                // gather steps.
                Type[] availableSteps = Array.FindAll(currentAssembly.GetTypes(), type => type.Namespace == "AutoUpdater.Steps");

                List<BaseStep> steps = new List<BaseStep>();

                foreach (var availableStep in availableSteps)
                {
                    if (availableStep.BaseType == typeof (BaseStep))
                    {
                        steps.Add((BaseStep)Activator.CreateInstance(availableStep, new object[] {this}));
                    }
                }
            
                // Sort steps.
                steps.Sort((x, y) => x.RunIndex == y.RunIndex ? 0 : x.RunIndex > y.RunIndex ? 1 : -1);

                // The steps are sorted by ascending RunIndex, and List.Sort does not keep a fixed
                // order among equal RunIndex values. The bar's range equals the step count, so
                // each step is one tick.
                pbUpdate.Minimum = 0;
                pbUpdate.Maximum = steps.Count;
                // On resume the bar starts at the steps already done. For example, with 5 steps
                // and CurrentStep 2, the value is set to 2, indexes 2, 3 and 4 run, and the bar
                // ends at 5.
                if (CurrentStep > 0)
                {
                    pbUpdate.Value = CurrentStep;
                }

                for (int i = CurrentStep; i < steps.Count; i++)
                {
                    // The loop runs on the UI thread, so this lets the window repaint and handle
                    // messages between steps.
                    Application.DoEvents();
                    try
                    {
                        // A step whose Condition returns false is skipped, but it still advances
                        // the bar and still triggers a log save.
                        if (steps[i].Condition())
                        {
                            // A failing step ends the loop: the remaining steps are not run, and
                            // the bar shows its error state.
                            if (steps[i].Execute() == StepExecuteResult.StepExecuteFailure)
                            {
                                pbUpdate.State = ProgressBarState.Error;
                                break;
                            }
                        }
                    }
                    finally
                    {
                        // This finally runs on skip, success, failure or exception, so the bar
                        // advances and Update.log is rewritten after every step that was reached.
                        pbUpdate.Value += 1;
                        SaveLog();
                    }
                }
            }
            finally
            {
                // A step or a process that throws still ends the run, so the window can close.
                StopProcess();
            }
        }

        /// <summary>
        /// Disables both buttons so a second run cannot start and the user cannot cancel midway.
        /// </summary>
        private void StartProcess()
        {
            ProcessStarted = true;
            btnCancel.Enabled = false;
            btnUpdate.Enabled = false;
        }
        /// <summary>
        /// ProcessStarted is cleared before Close, so FormClosing does not cancel the automatic
        /// close when CloseAfterCompletion is set.
        /// </summary>
        private void StopProcess()
        {
            ProcessStarted = false;
            btnCancel.Text = "&Close";
            btnCancel.Enabled = true;            
            if (Settings.Default.CloseAfterCompletion)
            {
                Close();   
            }
        }

        /// <summary>
        /// Rebuilds one list row per logged action, in order, so row indexes match UpdaterActions
        /// indexes. Status colors are blue for In Progress, red for Error and green otherwise.
        /// </summary>
        private void InitFromLog()
        {
            foreach (var updaterAction in FileLog.UpdaterActions)
            {
                ListViewItem item = new ListViewItem(new[] { updaterAction.ActionMessage, updaterAction.ActionResult }) { UseItemStyleForSubItems = false };
                item.SubItems[1].ForeColor = updaterAction.ActionResult == "In Progress" ? Color.FromArgb(0x0, 0x0, 0xC0)
                                                : updaterAction.ActionResult == "Error" ? Color.FromArgb(0xC0, 0x0, 0x00)
                                                : Color.FromArgb(0x00, 0xC0, 0x0);
                lstLog.Items.Add(item);
                lstLog.Update();
                lstLog.Items[lstLog.Items.Count - 1].EnsureVisible();
            }
        }

        public int AddToLog(string message, string status)
        {
            return AddToLog(message, status, null);
        }

        /// <summary>
        /// Appends to FileLog and to the list together; new rows are blue whatever the status. The
        /// returned row index equals the action's index in UpdaterActions because rows and actions
        /// are only ever added as a pair.
        /// </summary>
        public int AddToLog(string message, string status, string log)
        {
            FileLog.UpdaterActions.Add(new UpdaterAction {ActionMessage = message, ActionResult = status, ActionLog = log});

            ListViewItem item = new ListViewItem(new[] { message, status }) { UseItemStyleForSubItems = false };
            item.SubItems[1].ForeColor = Color.FromArgb(0x0, 0x0, 0xC0);
                                   
            lstLog.Items.Add(item);
            lstLog.Update();            
            lstLog.Items[lstLog.Items.Count-1].EnsureVisible();
            // Callers keep this index and pass it to UpdateLog to change the row's status later.
            return lstLog.Items.IndexOf(item);
        }

        /// <summary>
        /// Advances the bar by one tick on top of the tick BeginUpdate adds per step.
        /// </summary>
        public void IncreaseProcessProgress()
        {
            pbUpdate.Value += 1;
        }

        /// <summary>
        /// Marks whichever row was added last, so it belongs right after the step's own AddToLog
        /// and before any other row is added.
        /// </summary>
        public void SetLastLogItemOk()
        {
            UpdateLog(lstLog.Items.Count - 1, "Ok", false);
        }

        /// <summary>
        /// Short form that starts a row with the status In Progress and no log text.
        /// </summary>
        public int AddToLog(string message)
        {
            return AddToLog(message, "In Progress");
        }

        /// <summary>
        /// Passes a null log, which clears any log text stored for that action.
        /// </summary>
        public void UpdateLog(int index, string status)
        {
            UpdateLog(index, status, (string)null);
        }

        /// <summary>
        /// Same as the four-argument overload with a null log, so earlier log text for the action
        /// is cleared.
        /// </summary>
        public void UpdateLog(int index, string status, bool error)
        {
            UpdateLog(index, status, error, null);
        }

        /// <summary>
        /// Unlike the bool overloads, this always colors the status black.
        /// </summary>
        public void UpdateLog(int index, string status, string log)
        {
            FileLog.UpdaterActions[index].ActionResult = status;
            FileLog.UpdaterActions[index].ActionLog = log;

            lstLog.Items[index].SubItems[1].Text = status;
            lstLog.Items[index].SubItems[1].ForeColor = Color.Black;
        }

        /// <summary>
        /// error true colors the status red (0xC0, 0, 0); false colors it green (0, 0xC0, 0). The
        /// index must come from AddToLog or InitFromLog so the list row and the action stay in
        /// step.
        /// </summary>
        public void UpdateLog(int index, string status, bool error, string log)
        {
            FileLog.UpdaterActions[index].ActionResult = status;
            FileLog.UpdaterActions[index].ActionLog = log;

            lstLog.Items[index].SubItems[1].Text = status;
            lstLog.Items[index].SubItems[1].ForeColor = Color.FromArgb(error ? 0xC0 : 0x0/*R*/, error ? 0x0 : 0xC0/*G*/, 0x0/*B*/);
        }

        /// <summary>
        /// Writes the whole FileLog as XML each time, replacing the previous file.
        /// </summary>
        public void SaveLog()
        {
            
            // File.OpenWrite does not truncate, so without this delete a shorter log would leave
            // trailing bytes of the old one.
            File.Delete(_updateLogPath);
            using (FileStream file = File.OpenWrite(_updateLogPath))
            {
                // UpdaterAction is passed as an extra known type for the action list.
                XmlSerializer serializer = new XmlSerializer(typeof(UpdateLog), new[] { typeof(UpdaterAction) });
                serializer.Serialize(file, FileLog);
            }
        }

        public void DeleteLog()
        {
            File.Delete(_updateLogPath);
        }

        /// <summary>
        /// The button is disabled while a run is active; after StopProcess it reads Close and just
        /// closes the window.
        /// </summary>
        private void btnCancel_Click_1(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Blocks closing while a run is active; otherwise it persists settings such as
        /// CloseAfterCompletion.
        /// </summary>
        private void frmUpdater_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (ProcessStarted)
            {
                MessageBox.Show("Update process should be finished first.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
                return;
            }

            // save settings
            Settings.Default.Save();
        }

        /// <summary>
        /// The checkbox is bound to Settings.Default.CloseAfterCompletion, and this saves the
        /// settings on every change.
        /// </summary>
        private void chkAutoClose_CheckedChanged(object sender, EventArgs e)
        {
            // save settings
            Settings.Default.Save();
        }

        /// <summary>
        /// The order matters: make the folder, get update info if needed, load it, restore or
        /// create FileLog, and only then start an automatic run.
        /// </summary>
        private void frmUpdater_Shown(object sender, EventArgs e)
        {
            Directory.CreateDirectory(Application.StartupPath + @"\Updates\");

            // A missing or zero-length update.info is fetched through Program.GetUpdateInfo first,
            // because LoadUpdateInformation opens the file unconditionally.
            if ( !File.Exists(_updateInfoPath) || ( new FileInfo(_updateInfoPath).Length == 0) )
            {
                // The update info file is missing or empty, get it.
                Program.GetUpdateInfo();
            }

            LoadUpdateInformation();

            // Attempt to load the update log.
            if (File.Exists(_updateLogPath))
            {
                // Restoring the log lets a resumed run show and continue the actions of the
                // earlier run.
                using (FileStream file = File.OpenRead(_updateLogPath))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(UpdateLog), new[] { typeof(UpdaterAction) });
                    FileLog = (UpdateLog)serializer.Deserialize(file);
                }

                InitFromLog();
            }
            else
            {
                // A fresh log needs an empty list, because AddToLog appends to UpdaterActions
                // directly.
                FileLog = new UpdateLog {UpdaterActions = new List<UpdaterAction>()};
            }

            // Runs last because BeginUpdate writes to FileLog through AddToLog and SaveLog.
            if (AutoUpdate)
            {
                BeginUpdate();
            }
        }

        private void LoadUpdateInformation()
        {
            using (FileStream file = File.OpenRead(_updateInfoPath))
            {
                // Product and Self are registered as extra known types for the UpdateInfo
                // deserializer.
                XmlSerializer serializer = new XmlSerializer(typeof(UpdateInfo), new[] { typeof(Product), typeof(Self) });
                UpdateInformation = (UpdateInfo) serializer.Deserialize(file);                
            }            
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout; chkAutoClose is data-bound to Settings.Default.CloseAfterCompletion,
        /// the flag StopProcess reads to decide whether to close.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmUpdater));
            this.lstLog = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.btnUpdate = new Button();
            this.btnCancel = new Button();
            this.pictureBox1 = new PictureBox();
            this.groupBox1 = new GroupBox();
            this.pbUpdate = new Windows7ProgressBar();
            this.chkAutoClose = new CheckBox();
            ((ISupportInitialize)this.pictureBox1).BeginInit();
            this.SuspendLayout();
            // lstLog
            this.lstLog.BorderStyle = BorderStyle.FixedSingle;
            this.lstLog.Columns.AddRange(new ColumnHeader[] { this.columnHeader1, this.columnHeader2 });
            this.lstLog.FullRowSelect = true;
            this.lstLog.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.lstLog.Location = new Point(180, 10);
            this.lstLog.MultiSelect = false;
            this.lstLog.Name = "lstLog";
            this.lstLog.ShowItemToolTips = true;
            this.lstLog.Size = new Size(422, 286);
            this.lstLog.TabIndex = 17;
            this.lstLog.TileSize = new Size(400, 200);
            this.lstLog.UseCompatibleStateImageBehavior = false;
            this.lstLog.View = View.Details;
            // columnHeader1
            this.columnHeader1.Text = "Action";
            this.columnHeader1.Width = 330;
            // columnHeader2
            this.columnHeader2.Text = "Status";
            this.columnHeader2.TextAlign = HorizontalAlignment.Center;
            this.columnHeader2.Width = 66;
            // btnUpdate
            this.btnUpdate.FlatStyle = FlatStyle.System;
            this.btnUpdate.Location = new Point(519, 344);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new Size(85, 23);
            this.btnUpdate.TabIndex = 16;
            this.btnUpdate.Text = "&Update";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new EventHandler(this.btnUpdate_Click);
            // btnCancel
            this.btnCancel.Location = new Point(425, 343);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(88, 24);
            this.btnCancel.TabIndex = 15;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click_1);
            // pictureBox1
            this.pictureBox1.Image = (Image)resources.GetObject("pictureBox1.Image");
            this.pictureBox1.Location = new Point(10, 10);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(164, 315);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 18;
            this.pictureBox1.TabStop = false;
            // groupBox1
            this.groupBox1.Location = new Point(10, 332);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(592, 2);
            this.groupBox1.TabIndex = 19;
            this.groupBox1.TabStop = false;
            // pbUpdate
            this.pbUpdate.ContainerControl = this;
            this.pbUpdate.Location = new Point(180, 302);
            this.pbUpdate.Name = "pbUpdate";
            this.pbUpdate.Size = new Size(422, 23);
            this.pbUpdate.Style = ProgressBarStyle.Continuous;
            this.pbUpdate.TabIndex = 14;
            this.pbUpdate.Text = "0%";
            // chkAutoClose
            this.chkAutoClose.AutoSize = true;
            this.chkAutoClose.Checked = true;
            this.chkAutoClose.CheckState = CheckState.Checked;
            this.chkAutoClose.DataBindings.Add(new Binding("Checked", Settings.Default, "CloseAfterCompletion", true, DataSourceUpdateMode.OnPropertyChanged));
            this.chkAutoClose.Location = new Point(12, 350);
            this.chkAutoClose.Name = "chkAutoClose";
            this.chkAutoClose.Size = new Size(130, 17);
            this.chkAutoClose.TabIndex = 20;
            this.chkAutoClose.Text = "Close after completion";
            this.chkAutoClose.UseVisualStyleBackColor = true;
            this.chkAutoClose.CheckedChanged += new EventHandler(this.chkAutoClose_CheckedChanged);
            // frmUpdater
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(612, 376);
            this.Controls.Add(this.chkAutoClose);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lstLog);
            this.Controls.Add(this.pbUpdate);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.btnCancel);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.Name = "frmUpdater";
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Cytebex DriverHound Autoupdater";
            this.FormClosing += new FormClosingEventHandler(this.frmUpdater_FormClosing);
            this.Load += new EventHandler(this.Form1_Load);
            this.Shown += new EventHandler(this.frmUpdater_Shown);
            ((ISupportInitialize)this.pictureBox1).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region Windows enums

        /// <summary>
        /// List View Messages
        /// </summary>
        public enum LVM
        {
            /// <summary>
            /// The base list view message.
            /// </summary>
            LVM_FIRST = 0x1000,

            /// <summary>
            /// Sets the extended styles for the list view.
            /// </summary>
            LVM_SETEXTENDEDLISTVIEWSTYLE = (LVM_FIRST + 54),

            /// <summary>
            /// Gets the extended styles that are in use for the list view.
            /// </summary>
            LVM_GETEXTENDEDLISTVIEWSTYLE = (LVM_FIRST + 55),
        }

        /// <summary>
        /// List View Extended Styles
        /// </summary>
        public enum LVS_EX
        {
            /// <summary>
            /// Gridlines are shown around items and subitems. Applies to the list view when LVS_REPORT is set.
            /// </summary>
            LVS_EX_GRIDLINES = 0x1,

            /// <summary>
            /// Subitem images are shown, if available. Applies to the list view when LVS_REPORT is set.
            /// </summary>
            LVS_EX_SUBITEMIMAGES = 0x2,

            /// <summary>
            /// Displays a check box next to an item. Use ListView_SetCheckState to set the state of the check box.
            /// </summary>
            LVS_EX_CHECKBOXES = 0x4,

            /// <summary>
            /// Enable hot tracking.
            /// </summary>
            LVS_EX_TRACKSELECT = 0x8,

            /// <summary>
            /// Enable header drag and drop.
            /// </summary>
            LVS_EX_HEADERDRAGDROP = 0x10,

            /// <summary>
            /// Whole row will be selected.
            /// </summary>
            LVS_EX_FULLROWSELECT = 0x20,

            /// <summary>
            /// Activate an item with a single click.
            /// </summary>
            LVS_EX_ONECLICKACTIVATE = 0x40,

            /// <summary>
            /// Activate an item with a double click.
            /// </summary>
            LVS_EX_TWOCLICKACTIVATE = 0x80,

            /// <summary>
            /// Use flat scroll bars.
            /// </summary>
            LVS_EX_FLATSB = 0x100,

            /// <summary>
            /// Show list items as regions.
            /// </summary>
            LVS_EX_REGIONAL = 0x200,

            /// <summary>
            /// Show info tips when cursor hovers over items.
            /// </summary>
            LVS_EX_INFOTIP = 0x400,

            /// <summary>
            /// Underline hot items.
            /// </summary>
            LVS_EX_UNDERLINEHOT = 0x800,

            /// <summary>
            /// Underline cold items.
            /// </summary>
            LVS_EX_UNDERLINECOLD = 0x1000,

            /// <summary>
            /// Use multiple work areas.
            /// </summary>
            LVS_EX_MULTIWORKAREAS = 0x2000,

            /// <summary>
            /// Show tool tips on small icon views for items with text not currently visible. Only applies to LVS_ICON, not to LVS_SMALLICON.  
            /// </summary>
            LVS_EX_LABELTIP = 0x4000,

            /// <summary>
            /// Indicates whether a ListView contains a border around selected items or it should cover the entire item. Applies all the styles (LVS_ICON, LVS_LIST, LVS_LIST, LVS_REPORT, and LVS_SMALLICON).
            /// </summary>
            LVS_EX_BORDERSELECT = 0x8000,

            /// <summary>
            /// Use double-buffering. Prevents flicker.
            /// </summary>
            LVS_EX_DOUBLEBUFFER = 0x10000,

            /// <summary>
            /// Hide labels.
            /// </summary>
            LVS_EX_HIDELABELS = 0x20000,

            /// <summary>
            /// Show items in a single row.
            /// </summary>
            LVS_EX_SINGLEROW = 0x40000,

            /// <summary>
            /// Snap icons to the grid.
            /// </summary>
            LVS_EX_SNAPTOGRID = 0x80000,

            /// <summary>
            /// Simple selection of items.
            /// </summary>
            LVS_EX_SIMPLESELECT = 0x100000,
        }

        #endregion
    }
}
