/*
 * Completion page showing a Step 3 status with a completed icon; each time it is shown, a timer
 * redirects it to restore_OpenPackage.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DriverHoundApp.Controls;
using Cytebex.DriverHound.UI;
using Cytebex.Utils.UILib;

namespace DriverHoundApp.Content.Windows
{
	public class ImportCompleted : ContentControl
	{
		private IContainer components;

		private DriverHoundApp.Controls.StatusBar statusBar1;

		private Timer redirectTimer;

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
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ImportCompleted));
			statusBar1 = new DriverHoundApp.Controls.StatusBar();
			SuspendLayout();
			statusBar1.Font = new Font("Myriad Web Pro", 18f, FontStyle.Bold, GraphicsUnit.Point);
			statusBar1.ForeColor = Color.FromArgb(255, 153, 0);
			statusBar1.ItemType = StatusItemType.Image;
			statusBar1.Location = new Point(10, 13);
			statusBar1.Name = "statusBar1";
			statusBar1.Size = new Size(533, 55);
			statusBar1.Status = "Windows Migration Completed!";
			statusBar1.StatusImage = null;
			statusBar1.StatusText = "Step 3:";
			statusBar1.TabIndex = 0;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.None;
			BackColor = Color.White;
			base.Controls.Add(statusBar1);
			base.Name = "ImportCompleted";
			base.Size = new Size(577, 396);
			ResumeLayout(false);
		}

		public ImportCompleted()
		{
			InitializeComponent();
			// InitializeComponent leaves StatusImage null, so the icon must be set after it.
			statusBar1.StatusImage = DriverHoundApp.Layout.completed;
		}

		protected override void NowWillShow()
		{
			// A fresh timer is built each time the page is shown; after 2000 ms the page moves on
			// by itself.
			redirectTimer = new Timer
			{
				Interval = 2000
			};
			redirectTimer.Start();
			// Attaching the handler after Start still catches the first tick, because Windows
			// Forms timer ticks arrive through the UI message loop and cannot fire while this
			// method runs.
			redirectTimer.Tick += new EventHandler(redirectTimer_Tick);
		}

		private void redirectTimer_Tick(object sender, EventArgs e)
		{
			// The ticking timer is stopped before redirecting so each timer leaves the page only once.
			((Timer)sender).Stop();
			UIManager.Instance.UIRedirect("restore_OpenPackage");
		}
	}
}
