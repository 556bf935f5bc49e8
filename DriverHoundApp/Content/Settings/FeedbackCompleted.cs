/*
 * A completion page that shows a status line. Each time it is about to be shown, it starts a
 * two-second timer; when the timer ticks, it stops itself and returns to the feedback page.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cytebex.Utils.UILib;

namespace DriverHoundApp.Content.Settings
{
	/// <summary>
	/// Ends the clean cache and the send report pages: shows Status (set by the layout) and goes
	/// back to the feedback page after 2 seconds.
	/// </summary>
	public class FeedbackCompleted : ContentControl
	{
		private Timer goToFeedback;

		public FeedbackCompleted()
		{
			InitializeComponent();
			statusBar1.StatusImage = DriverHoundApp.Layout.completed;
		}

		/// <summary>
		/// The designer leaves this empty, so the status bar shows no text until a caller sets it.
		/// </summary>
		public string Status
		{
			get { return statusBar1.Status; }
			set { statusBar1.Status = value; }
		}

		protected override void NowWillShow()
		{
			// Each showing creates its own timer, and the tick handler stops it, so one showing
			// leads to at most one redirect.
			goToFeedback = new Timer { Interval = 2000 };
			goToFeedback.Tick += new EventHandler(goToFeedback_Tick);
			goToFeedback.Start();
		}

		private void goToFeedback_Tick(object sender, EventArgs e)
		{
			((Timer)sender).Stop();
			// Another page may have been chosen in the meantime.
			if (Visible)
				UIManager.Instance.UIRedirect("settings_Feedback");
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
			this.statusBar1.Status = "";
			this.statusBar1.StatusImage = null;
			this.statusBar1.StatusText = "";
			this.statusBar1.TabIndex = 0;
			// 
			// FeedbackCompleted
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.statusBar1);
			this.Name = "FeedbackCompleted";
			this.Size = new System.Drawing.Size(545, 409);
			this.ResumeLayout(false);
		}

		#endregion

		private DriverHoundApp.Controls.StatusBar statusBar1;
	}
}
