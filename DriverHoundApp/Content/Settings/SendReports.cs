/*
 * Settings page that sends the collected logs on a background thread and falls back to a desktop
 * archive when sending fails. The send button raises a screen blocker and starts the worker. The
 * worker calls Logger.SendAll. On completion, success goes straight to the
 * settings_SendReportCompleted page. On failure, the logger folder is zipped onto the desktop, a
 * message names the archive, the error is logged, and the same completion page follows. The back
 * button returns to settings_Feedback.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CommonUtils.ZIP;
using DriverHoundApp.Controls;
using DriverHoundApp.Helpers;
using DriverHoundApp.Properties;
using Cytebex.DriverHound.Configuration;
using Cytebex.DriverHound.UI;
using Cytebex.Utils.Log;
using Cytebex.Utils.UILib;

namespace DriverHoundApp.Content.Settings
{
	public class SendReports : ContentControl
	{
		private IContainer components;

		private BackgroundWorker workerSend;

		private DriverHoundApp.Controls.StatusBar statusBar;

		private LabelEx label1;

		private LabelEx labelEx1;

		private LabelEx labelEx2;

		private PictureBox btnSend;

		private BackButton btnBack;

		public SendReports()
	{
			this.InitializeComponent();
			// InitializeComponent sets StatusImage to null, so the icon has to be assigned after
			// it.
			this.statusBar.StatusImage = DriverHoundApp.Layout.sendReportStatusIcon;
			this.statusBar.ItemType = StatusItemType.Image;
			this.btnSend.Image = DriverHoundApp.Layout.sendReportButton;
		}

		private void btnSend_Click(object sender, EventArgs e)
		{
			// The blocker stays up until RunWorkerCompleted runs; both of its branches must call
			// MakeActive.
			ScreenBlocker.MakeInactive("Please Wait, Sending Report...");
			// RunWorkerAsync throws InvalidOperationException if the worker is still busy with an
			// earlier send.
			this.workerSend.RunWorkerAsync();
		}

		private void workerSend_DoWork(object sender, DoWorkEventArgs e)
		{
			// This runs off the UI thread; BackgroundWorker catches any exception thrown here and
			// passes it to RunWorkerCompleted as e.Error, which selects the zip fallback.
			Logger.SendAll();
		}

		private void workerSend_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// This runs on the UI thread, so the message box and redirect can be used here.
			if (e.Error == null)
			{
				ScreenBlocker.MakeActive();
				UIManager.Instance.UIRedirect("settings_SendReportCompleted");
			}
			else
			{
				string path = AppPathes.GetPath(ItemType.LoggerFolderPath);
				// The archive name is fixed, so every failed send targets the same desktop file,
				// and the message below quotes that same name.
				string ZipPath = $"{CommonUtils.SystemFolders.GetSpecialFolder(Environment.SpecialFolder.Desktop)}\\DriverHound Logs.zip";
				// The folder is created so the zip step has a source even when no log exists yet.
				if (!Directory.Exists(path))
				{
					Directory.CreateDirectory(path);
				}
				ZipUtil.CreateZip(path, ZipPath);
				MessageBox.Show(this, string.Format(Resources.SendFeedbackFailedMessageFormat, "DriverHound Logs.zip"));
				// This is logged after zipping, so this error is not inside the desktop archive.
				Logger.LogException(e.Error);
				ScreenBlocker.MakeActive();
				UIManager.Instance.UIRedirect("settings_SendReportCompleted");
			}
		}

		private void btnBack_Click(object sender, EventArgs e)
		{
			UIManager.Instance.UIRedirect("settings_Feedback");
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(DriverHoundApp.Content.Settings.SendReports));
			this.workerSend = new BackgroundWorker();
			this.label1 = new LabelEx();
			this.labelEx1 = new LabelEx();
			this.labelEx2 = new LabelEx();
			this.btnSend = new PictureBox();
			this.statusBar = new DriverHoundApp.Controls.StatusBar();
			this.btnBack = new BackButton();
			((ISupportInitialize)this.btnSend).BeginInit();
			base.SuspendLayout();
			this.workerSend.DoWork += new DoWorkEventHandler(workerSend_DoWork);
			this.workerSend.RunWorkerCompleted += new RunWorkerCompletedEventHandler(workerSend_RunWorkerCompleted);
			this.label1.AutoSize = true;
			this.label1.Font = new Font("Microsoft Sans Serif", 14f, FontStyle.Regular, GraphicsUnit.Point);
			this.label1.Location = new Point(29, 98);
			this.label1.Name = "label1";
			this.label1.Size = new Size(502, 34);
			this.label1.TabIndex = 6;
			this.label1.Text = "By pressing the “Send Report” button below you may send diagnostic report to\r\nDriverHound support team.";
			this.labelEx1.AutoSize = true;
			this.labelEx1.Font = new Font("Microsoft Sans Serif", 14f, FontStyle.Regular, GraphicsUnit.Point);
			this.labelEx1.Location = new Point(29, 149);
			this.labelEx1.Name = "labelEx1";
			this.labelEx1.Size = new Size(511, 17);
			this.labelEx1.TabIndex = 7;
			this.labelEx1.Text = "Please note that you are required to have Internet connection for this operation.";
			this.labelEx2.AutoSize = true;
			this.labelEx2.Font = new Font("Microsoft Sans Serif", 14f, FontStyle.Regular, GraphicsUnit.Point);
			this.labelEx2.Location = new Point(29, 180);
			this.labelEx2.Name = "labelEx2";
			this.labelEx2.Size = new Size(502, 34);
			this.labelEx2.TabIndex = 7;
			this.labelEx2.Text = "In case your PC is offline, you will be prompted to place report on your desktop\r\nas a file which you may later e-mail to DriverHound support.";
			this.btnSend.Cursor = Cursors.Hand;
			this.btnSend.Location = new Point(156, 250);
			this.btnSend.Name = "btnSend";
			this.btnSend.Size = new Size(226, 37);
			this.btnSend.TabIndex = 8;
			this.btnSend.TabStop = false;
			this.btnSend.Click += new EventHandler(btnSend_Click);
			this.statusBar.BackgroundImage = (Image)componentResourceManager.GetObject("statusBar.BackgroundImage");
			this.statusBar.Font = new Font("Microsoft Sans Serif", 18f, FontStyle.Bold, GraphicsUnit.Point);
			this.statusBar.ForeColor = Color.FromArgb(255, 153, 0);
			this.statusBar.IsGrayed = false;
			this.statusBar.ItemType = StatusItemType.Image;
			this.statusBar.Location = new Point(10, 13);
			this.statusBar.Name = "statusBar";
			this.statusBar.Size = new Size(533, 55);
			this.statusBar.Status = "Send Report";
			this.statusBar.StatusImage = null;
			this.statusBar.StatusText = "label2";
			this.statusBar.TabIndex = 5;
			this.btnBack.BackgroundImage = (Image)componentResourceManager.GetObject("btnBack.BackgroundImage");
			this.btnBack.Cursor = Cursors.Hand;
			this.btnBack.Location = new Point(397, 342);
			this.btnBack.Name = "btnBack";
			this.btnBack.Size = new Size(109, 37);
			this.btnBack.TabIndex = 9;
			this.btnBack.Click += new EventHandler(btnBack_Click);
			base.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = Color.White;
			base.Controls.Add(this.btnBack);
			base.Controls.Add(this.btnSend);
			base.Controls.Add(this.labelEx2);
			base.Controls.Add(this.labelEx1);
			base.Controls.Add(this.label1);
			base.Controls.Add(this.statusBar);
			base.Name = "SendReports";
			base.Size = new Size(577, 396);
			((ISupportInitialize)this.btnSend).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
