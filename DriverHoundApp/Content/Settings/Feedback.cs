/*
 * A settings page whose two actions each have an icon and a caption label wired to the same click
 * handler. Each handler only asks the UI manager to switch to another page by its key.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cytebex.Utils.UILib;

namespace DriverHoundApp.Content.Settings
{
	/// <summary>
	/// Leads to the two feedback pages: cleaning the cache and sending a diagnostic report. Both
	/// come back here.
	/// </summary>
	public class Feedback : ContentControl
	{
		public Feedback()
		{
			InitializeComponent();
			// These images are assigned after InitializeComponent, which sets StatusImage to null;
			// assigning them before that call would be overwritten.
			statusBar1.StatusImage = DriverHoundApp.Layout.feedback_icon;
			btnCleanCache.Image = DriverHoundApp.Layout.cleanCacheIcon;
			btnSendReport.Image = DriverHoundApp.Layout.sendReportIcon;
		}

		private void btnCleanCache_Click(object sender, EventArgs e)
		{
			UIManager.Instance.UIRedirect("settings_CleanCache");
		}

		private void btnSendReport_Click(object sender, EventArgs e)
		{
			UIManager.Instance.UIRedirect("settings_SendReport");
		}

		#region Component Designer generated code

		private IContainer components = null;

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
			this.statusBar1 = new DriverHoundApp.Controls.StatusBar();
			this.btnCleanCache = new System.Windows.Forms.PictureBox();
			this.btnSendReport = new System.Windows.Forms.PictureBox();
			this.lblCleanCache = new Cytebex.DriverHound.UI.LabelEx();
			this.lblSendReport = new Cytebex.DriverHound.UI.LabelEx();
			((System.ComponentModel.ISupportInitialize)(this.btnCleanCache)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.btnSendReport)).BeginInit();
			this.SuspendLayout();
			// 
			// statusBar1
			// 
			this.statusBar1.Font = new System.Drawing.Font("Myriad Web Pro", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			this.statusBar1.ForeColor = System.Drawing.Color.FromArgb(255, 153, 0);
			this.statusBar1.IsGrayed = false;
			this.statusBar1.ItemType = DriverHoundApp.Controls.StatusItemType.Image;
			this.statusBar1.Location = new System.Drawing.Point(10, 13);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Size = new System.Drawing.Size(533, 55);
			this.statusBar1.Status = "Feedback";
			this.statusBar1.StatusImage = null;
			this.statusBar1.StatusText = "";
			this.statusBar1.TabIndex = 0;
			// 
			// btnCleanCache
			// 
			this.btnCleanCache.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnCleanCache.Location = new System.Drawing.Point(40, 110);
			this.btnCleanCache.Name = "btnCleanCache";
			this.btnCleanCache.Size = new System.Drawing.Size(48, 48);
			this.btnCleanCache.TabIndex = 1;
			this.btnCleanCache.TabStop = false;
			this.btnCleanCache.Click += new System.EventHandler(this.btnCleanCache_Click);
			// 
			// lblCleanCache
			// 
			this.lblCleanCache.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lblCleanCache.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.lblCleanCache.Location = new System.Drawing.Point(100, 110);
			this.lblCleanCache.Name = "lblCleanCache";
			this.lblCleanCache.Size = new System.Drawing.Size(420, 48);
			this.lblCleanCache.TabIndex = 2;
			this.lblCleanCache.Text = "Clean Cache\r\nDelete the logs and diagnostic files DriverHound keeps.";
			this.lblCleanCache.Click += new System.EventHandler(this.btnCleanCache_Click);
			// 
			// btnSendReport
			// 
			this.btnSendReport.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnSendReport.Location = new System.Drawing.Point(40, 180);
			this.btnSendReport.Name = "btnSendReport";
			this.btnSendReport.Size = new System.Drawing.Size(48, 48);
			this.btnSendReport.TabIndex = 3;
			this.btnSendReport.TabStop = false;
			this.btnSendReport.Click += new System.EventHandler(this.btnSendReport_Click);
			// 
			// lblSendReport
			// 
			this.lblSendReport.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lblSendReport.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.lblSendReport.Location = new System.Drawing.Point(100, 180);
			this.lblSendReport.Name = "lblSendReport";
			this.lblSendReport.Size = new System.Drawing.Size(420, 48);
			this.lblSendReport.TabIndex = 4;
			this.lblSendReport.Text = "Send Report\r\nSend the logs to DriverHound support.";
			this.lblSendReport.Click += new System.EventHandler(this.btnSendReport_Click);
			// 
			// Feedback
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.lblSendReport);
			this.Controls.Add(this.btnSendReport);
			this.Controls.Add(this.lblCleanCache);
			this.Controls.Add(this.btnCleanCache);
			this.Controls.Add(this.statusBar1);
			this.Name = "Feedback";
			this.Size = new System.Drawing.Size(545, 409);
			((System.ComponentModel.ISupportInitialize)(this.btnCleanCache)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.btnSendReport)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private DriverHoundApp.Controls.StatusBar statusBar1;
		private PictureBox btnCleanCache;
		private PictureBox btnSendReport;
		private Cytebex.DriverHound.UI.LabelEx lblCleanCache;
		private Cytebex.DriverHound.UI.LabelEx lblSendReport;
	}
}
