/*
 * The constructor fills the lists and shows a disabled default: weekly, on Monday. OnLoad then
 * swaps in the saved task if one exists and shows it as enabled. Every control edit goes through
 * value_Changed, which refreshes which inputs are enabled and visible and then raises
 * ValueChanged, except while loading is set. SaveShanges writes the current state at the caller's
 * request; nothing is saved automatically.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CommonUtils.SchedTasks;
using Cytebex.Utils.Log;

namespace Cytebex.Common.Scheduler.UI
{
    /// <summary>
    /// Edits the scheduled task TaskName that starts ApplicationName, in WorkingDirectory, with
    /// ScheduledStartArgument: on (daily, weekly or monthly, at a time) or off. The task is read
    /// when the control loads and written by SaveShanges; ValueChanged is raised on every edit.
    /// </summary>
    public class WndScheduler : UserControl
    {
        /// <summary>
        /// The argument the task passes to the program, so that it knows the scheduler started it.
        /// </summary>
        public const string ScheduledStartArgument = "/scheduled";

        private CheckBox chkEnabled;
        private Label lblFrequency;
        private ComboBox cbFrequency;
        private Label lblDay;
        private ComboBox cbDayOfWeek;
        private NumericUpDown nudDayOfMonth;
        private Label lblTime;
        private DateTimePicker dtpTime;

        /// <summary>
        /// Set while the controls are filled from the task, so that filling them is no edit.
        /// </summary>
        private bool loading;

        public event EventHandler ValueChanged;

        public string ApplicationName { get; set; }

        public string TaskName { get; set; }

        public string WorkingDirectory { get; set; }

        public WndScheduler()
        {
            InitializeComponent();

            cbFrequency.Items.AddRange(new object[] { "Every day", "Every week", "Every month" });
            // i % 7 turns 7 into 0, which is DayOfWeek.Sunday, so the list runs from Monday (1)
            // through Saturday (6) and ends with Sunday.
            for (int i = 1; i <= 7; i++)
            {
                cbDayOfWeek.Items.Add((DayOfWeek)(i % 7));
            }
            // This runs before OnLoad. It ensures every list has a selection even when no task is
            // found later.
            ShowTask(new ScheduledTask { Frequency = ScheduleFrequency.Weekly, DayOfWeek = DayOfWeek.Monday }, false);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The scheduler is not queried inside the designer, and it is not queried when no task
            // name has been given.
            if (DesignMode || string.IsNullOrEmpty(TaskName))
            {
                return;
            }
            try
            {
                // A null result means no task exists, and the disabled default stays on screen.
                ScheduledTask task = ScheduledTask.Find(TaskName);
                if (task != null)
                {
                    ShowTask(task, true);
                }
            }
            catch (Exception ex)
            {
                // If the lookup fails, the error is only logged and the control keeps its default
                // values.
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Creates or replaces the task when scans are on, deletes it when they are off.
        /// </summary>
        public void SaveShanges()
        {
            if (!chkEnabled.Checked)
            {
                // Turning scheduling off removes the task entirely instead of saving it as
                // disabled.
                ScheduledTask.Delete(TaskName);
                return;
            }
            var task = new ScheduledTask
            {
                Name = TaskName,
                Command = ApplicationName,
                Arguments = ScheduledStartArgument,
                WorkingDirectory = WorkingDirectory,
                Frequency = (ScheduleFrequency)cbFrequency.SelectedIndex,
                Start = DateTime.Today + dtpTime.Value.TimeOfDay,
                DayOfWeek = (DayOfWeek)cbDayOfWeek.SelectedItem,
                DayOfMonth = (int)nudDayOfMonth.Value
            };
            task.Save();
        }

        private void ShowTask(ScheduledTask task, bool enabled)
        {
            // The flag is cleared in finally, so a failing assignment cannot leave ValueChanged
            // muted for good.
            loading = true;
            try
            {
                chkEnabled.Checked = enabled;
                cbFrequency.SelectedIndex = (int)task.Frequency;
                cbDayOfWeek.SelectedItem = task.DayOfWeek;
                // The value is clamped to 1..31 because NumericUpDown throws on values outside its
                // range. A stored 0 becomes 1 and a stored 40 becomes 31.
                nudDayOfMonth.Value = Math.Max(nudDayOfMonth.Minimum, Math.Min(nudDayOfMonth.Maximum, task.DayOfMonth));
                // The date part is replaced with today, so only the stored time of day is shown.
                dtpTime.Value = DateTime.Today + task.Start.TimeOfDay;
            }
            finally
            {
                loading = false;
            }
            UpdateControls();
        }

        private void UpdateControls()
        {
            var frequency = (ScheduleFrequency)cbFrequency.SelectedIndex;
            // When scheduling is off, every input is disabled, but visibility still follows the
            // frequency.
            cbFrequency.Enabled = dtpTime.Enabled = chkEnabled.Checked;
            cbDayOfWeek.Enabled = nudDayOfMonth.Enabled = chkEnabled.Checked;
            lblDay.Visible = frequency != ScheduleFrequency.Daily;
            // cbDayOfWeek and nudDayOfMonth sit at the same location, so at most one of them is
            // visible: the list for Weekly, the number for Monthly, and neither for Daily.
            cbDayOfWeek.Visible = frequency == ScheduleFrequency.Weekly;
            nudDayOfMonth.Visible = frequency == ScheduleFrequency.Monthly;
        }

        private void value_Changed(object sender, EventArgs e)
        {
            UpdateControls();
            if (!loading && ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.chkEnabled = new System.Windows.Forms.CheckBox();
            this.lblFrequency = new System.Windows.Forms.Label();
            this.cbFrequency = new System.Windows.Forms.ComboBox();
            this.lblDay = new System.Windows.Forms.Label();
            this.cbDayOfWeek = new System.Windows.Forms.ComboBox();
            this.nudDayOfMonth = new System.Windows.Forms.NumericUpDown();
            this.lblTime = new System.Windows.Forms.Label();
            this.dtpTime = new System.Windows.Forms.DateTimePicker();
            ((System.ComponentModel.ISupportInitialize)(this.nudDayOfMonth)).BeginInit();
            this.SuspendLayout();
            // 
            // chkEnabled
            // 
            this.chkEnabled.AutoSize = true;
            this.chkEnabled.Location = new System.Drawing.Point(3, 3);
            this.chkEnabled.Name = "chkEnabled";
            this.chkEnabled.TabIndex = 0;
            this.chkEnabled.Text = "Scan for driver updates automatically";
            this.chkEnabled.CheckedChanged += new System.EventHandler(this.value_Changed);
            // 
            // lblFrequency
            // 
            this.lblFrequency.AutoSize = true;
            this.lblFrequency.Location = new System.Drawing.Point(3, 40);
            this.lblFrequency.Name = "lblFrequency";
            this.lblFrequency.Text = "Scan:";
            // 
            // cbFrequency
            // 
            this.cbFrequency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFrequency.Location = new System.Drawing.Point(90, 37);
            this.cbFrequency.Name = "cbFrequency";
            this.cbFrequency.Size = new System.Drawing.Size(150, 21);
            this.cbFrequency.TabIndex = 1;
            this.cbFrequency.SelectedIndexChanged += new System.EventHandler(this.value_Changed);
            // 
            // lblDay
            // 
            this.lblDay.AutoSize = true;
            this.lblDay.Location = new System.Drawing.Point(3, 72);
            this.lblDay.Name = "lblDay";
            this.lblDay.Text = "Day:";
            // 
            // cbDayOfWeek
            // 
            this.cbDayOfWeek.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDayOfWeek.Location = new System.Drawing.Point(90, 69);
            this.cbDayOfWeek.Name = "cbDayOfWeek";
            this.cbDayOfWeek.Size = new System.Drawing.Size(150, 21);
            this.cbDayOfWeek.TabIndex = 2;
            this.cbDayOfWeek.SelectedIndexChanged += new System.EventHandler(this.value_Changed);
            // 
            // nudDayOfMonth
            // 
            this.nudDayOfMonth.Location = new System.Drawing.Point(90, 69);
            this.nudDayOfMonth.Maximum = new decimal(new int[] { 31, 0, 0, 0 });
            this.nudDayOfMonth.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudDayOfMonth.Name = "nudDayOfMonth";
            this.nudDayOfMonth.Size = new System.Drawing.Size(60, 20);
            this.nudDayOfMonth.TabIndex = 3;
            this.nudDayOfMonth.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudDayOfMonth.ValueChanged += new System.EventHandler(this.value_Changed);
            // 
            // lblTime
            // 
            this.lblTime.AutoSize = true;
            this.lblTime.Location = new System.Drawing.Point(3, 104);
            this.lblTime.Name = "lblTime";
            this.lblTime.Text = "Time:";
            // 
            // dtpTime
            // 
            this.dtpTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpTime.Location = new System.Drawing.Point(90, 101);
            this.dtpTime.Name = "dtpTime";
            this.dtpTime.ShowUpDown = true;
            this.dtpTime.Size = new System.Drawing.Size(100, 20);
            this.dtpTime.TabIndex = 4;
            this.dtpTime.ValueChanged += new System.EventHandler(this.value_Changed);
            // 
            // WndScheduler
            // 
            this.Controls.Add(this.chkEnabled);
            this.Controls.Add(this.lblFrequency);
            this.Controls.Add(this.cbFrequency);
            this.Controls.Add(this.lblDay);
            this.Controls.Add(this.cbDayOfWeek);
            this.Controls.Add(this.nudDayOfMonth);
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.dtpTime);
            this.Name = "WndScheduler";
            this.Size = new System.Drawing.Size(311, 308);
            ((System.ComponentModel.ISupportInitialize)(this.nudDayOfMonth)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
