/*
 * A settings page that wraps a scheduler control for automatic scans. The constructor points the
 * control at the running executable, its folder and a fixed task name, which InitializeComponent
 * leaves null. Save writes the control's changes and disables the button until the control raises
 * ValueChanged again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CommonUtils.SchedTasks;
using DriverHoundApp.Controls;
using Cytebex.Common.Scheduler.UI;
using Cytebex.DriverHound.Configuration;
using Cytebex.Utils.UILib;

namespace DriverHoundApp.Content.Settings
{
	public class Scheduling : ContentControl
	{
		private IContainer components;

		private WndScheduler wndScheduler1;

		private DriverHoundApp.Controls.StatusBar statusBar;

		private CustomSmallButton btnSmall;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(Scheduling));
			this.btnSmall = new CustomSmallButton();
			this.statusBar = new DriverHoundApp.Controls.StatusBar();
			this.wndScheduler1 = new WndScheduler();
			base.SuspendLayout();
			this.btnSmall.Location = new Point(13, 357);
			this.btnSmall.Name = "btnSmall";
			this.btnSmall.Size = new Size(100, 28);
			this.btnSmall.TabIndex = 7;
			this.btnSmall.Click += new System.EventHandler(btnSave_Click);
			this.statusBar.BackgroundImage = (Image)componentResourceManager.GetObject("statusBar.BackgroundImage");
			this.statusBar.Font = new Font("Myriad Web Pro", 18f, FontStyle.Bold, GraphicsUnit.Point);
			this.statusBar.ForeColor = Color.FromArgb(255, 153, 0);
			this.statusBar.IsGrayed = false;
			this.statusBar.ItemType = StatusItemType.Image;
			this.statusBar.Location = new Point(10, 13);
			this.statusBar.Name = "statusBar";
			this.statusBar.Size = new Size(533, 55);
			this.statusBar.Status = "Schedule Automatic Driver Scans...";
			this.statusBar.StatusImage = null;
			this.statusBar.StatusText = "label2";
			this.statusBar.TabIndex = 6;
			this.wndScheduler1.ApplicationName = null;
			this.wndScheduler1.Location = new Point(10, 74);
			this.wndScheduler1.Name = "wndScheduler1";
			this.wndScheduler1.Size = new Size(311, 308);
			this.wndScheduler1.TabIndex = 0;
			this.wndScheduler1.TaskName = null;
			this.wndScheduler1.WorkingDirectory = null;
			this.wndScheduler1.ValueChanged += new System.EventHandler(wndScheduler1_ValueChanged);
			base.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = Color.White;
			base.Controls.Add(this.btnSmall);
			base.Controls.Add(this.statusBar);
			base.Controls.Add(this.wndScheduler1);
			base.Name = "Scheduling";
			base.Size = new Size(547, 386);
			base.ResumeLayout(false);
		}

		public Scheduling()
		{
			InitializeComponent();
			wndScheduler1.ApplicationName = Application.ExecutablePath;
			wndScheduler1.WorkingDirectory = Path.GetDirectoryName(Application.ExecutablePath);
			wndScheduler1.TaskName = "DriverHound";
			btnSmall.Text = "Save";
			statusBar.StatusImage = DriverHoundApp.Layout.schedule_icon;
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			wndScheduler1.SaveShanges();
			btnSmall.Enabled = false;
		}

		private void wndScheduler1_ValueChanged(object sender, EventArgs e)
		{
			btnSmall.Enabled = true;
		}
	}
}
