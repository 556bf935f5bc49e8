/*
 * Main borderless window. The constructor builds its content from an embedded layout and follows
 * UIManager page changes. On load it opens any files passed on the command line and starts a
 * background advertisement fetch outside scheduled scan mode. It redirects to the scan page in
 * scheduled mode, or when nothing loaded on an unregistered copy. Closing is refused during an
 * install and confirmed during a download.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using CommonUtils;
using DriverHoundApp.Content.Windows;
using DriverHoundApp.Controls;
using DriverHoundApp.Dialogs;
using Cytebex.DriverHound.CommonEntities;
using Cytebex.DriverHound.Configuration;
using Cytebex.DriverHound.DataAccess;
using Cytebex.DriverHound.DataHolder;
using Cytebex.Utils.Log;
using Cytebex.Utils.UILib;
using Cytebex.Utils.UILib.Layout;
using System.IO;
using System.Windows;

namespace DriverHoundApp
{
	public class DHForm : Form
	{
		private System.ComponentModel.IContainer components;
		private CloseButton closeButton1;
		private MinimizeButton minimizeButton1;
		private PictureBox pictureBox6;
		public TipsControl Tips;
		private BackgroundWorker advertisementsWorker;
		internal ProgressPanel blockerPanel;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DHForm));
			this.pictureBox6 = new System.Windows.Forms.PictureBox();
			this.advertisementsWorker = new System.ComponentModel.BackgroundWorker();
			this.Tips = new DriverHoundApp.Controls.TipsControl();
			this.minimizeButton1 = new DriverHoundApp.Controls.MinimizeButton();
			this.closeButton1 = new DriverHoundApp.Controls.CloseButton();
			this.blockerPanel = new DriverHoundApp.Controls.ProgressPanel();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox6
			// 
			this.pictureBox6.BackColor = System.Drawing.Color.FromArgb(1, 174, 123);
			this.pictureBox6.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.pictureBox6.Location = new System.Drawing.Point(235, 467);
			this.pictureBox6.Name = "pictureBox6";
			this.pictureBox6.Size = new System.Drawing.Size(545, 16);
			this.pictureBox6.TabIndex = 7;
			this.pictureBox6.TabStop = false;
			// 
			// Tips
			// 
			this.Tips.BackColor = System.Drawing.Color.FromArgb(241, 241, 241);
			this.Tips.Location = new System.Drawing.Point(235, 483);
			this.Tips.Name = "Tips";
			this.Tips.Size = new System.Drawing.Size(545, 43);
			this.Tips.TabIndex = 8;
			this.Tips.Tip = "Some tip";
			// 
			// minimizeButton1
			// 
			this.minimizeButton1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("minimizeButton1.BackgroundImage")));
			this.minimizeButton1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.minimizeButton1.Location = new System.Drawing.Point(746, 0);
			this.minimizeButton1.Name = "minimizeButton1";
			this.minimizeButton1.Size = new System.Drawing.Size(12, 12);
			this.minimizeButton1.TabIndex = 6;
			this.minimizeButton1.Click += new System.EventHandler(this.minimizeButton1_Click);
			// 
			// closeButton1
			// 
			this.closeButton1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("closeButton1.BackgroundImage")));
			this.closeButton1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.closeButton1.Location = new System.Drawing.Point(764, 0);
			this.closeButton1.Name = "closeButton1";
			this.closeButton1.Size = new System.Drawing.Size(13, 12);
			this.closeButton1.TabIndex = 5;
			this.closeButton1.Click += new System.EventHandler(this.closeButton1_Click);
			// 
			// blockerPanel
			// 
			this.blockerPanel.BackColor = System.Drawing.Color.FromArgb(225, 225, 225);
			this.blockerPanel.Location = new System.Drawing.Point(0, 0);
			this.blockerPanel.Name = "blockerPanel";
			this.blockerPanel.Size = new System.Drawing.Size(796, 546);
			this.blockerPanel.Status = "label1";
			this.blockerPanel.TabIndex = 11;
			this.blockerPanel.Text = "CustomContentDialog";
			this.blockerPanel.Visible = false;
			// 
			// DHForm
			// 
			this.AllowTransparency = false;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(796, 546);
			this.Controls.Add(this.Tips);
			this.Controls.Add(this.pictureBox6);
			this.Controls.Add(this.minimizeButton1);
			this.Controls.Add(this.closeButton1);
			this.Controls.Add(this.blockerPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DHForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "DriverHound";
			this.Load += new System.EventHandler(this.DHForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
			this.ResumeLayout(false);
		}

		public IList<string> CommandArgs { get; set; }

		public DHForm(IList<string> args)
		{
			CommandArgs = args;
			InitializeComponent();
			BackgroundImage = DriverHoundApp.Layout.background;
			Icon = DriverHoundApp.Layout.driverhound_main;
			pictureBox6.BackgroundImage = DriverHoundApp.Layout.helpful_tips;
			Closing += new CancelEventHandler(DHForm_Closing);
			// Every page change runs UIManager_OnRedirected, which keeps the tip strip and the
			// Installing flag in step with the current page.
			UIManager.Instance.OnRedirected += new EventHandler(UIManager_OnRedirected);


			// Clips the window to a rectangle with 10-pixel rounded corners, using Width and
			// Height as set by InitializeComponent: 796 by 546, since there is no border.
			Region = Region.FromHrgn(Helper.CreateRoundedRectangleRegion(0, 0, Width, Height, 10, 10));
		
			string content;
			Assembly asm = Assembly.GetExecutingAssembly();
			// If the resource name does not match, the stream is null and the StreamReader
			// constructor throws, so the form cannot be built.
			using (Stream stream = asm.GetManifestResourceStream("DriverHoundApp.Data.MainForm.Layout.xml"))
			{
				using (StreamReader reader = new StreamReader(stream))
				{
					content = reader.ReadToEnd();
				}
			}
			UIComposer composer = new UIComposer(content, this);
			composer.PrepareUI();
		}

		protected override void WndProc(ref Message m)
		{
			try
			{
				if (m.Msg == 0x0203)
				{ //ignore double clicks
					return;
				}

				if (m.Msg == 0x00A3)
				{  //ignore double clicks on the non-client area
					return;
				}


				base.WndProc(ref m);

				//let the window be dragged by its client area
				if (m.Msg == 0x84)
				{
					// After the base handler answers a hit test, a client-area answer of 1 becomes
					// ProgressPanel.HTCAPTION, so pressing on bare background drags the borderless
					// form like a title bar.
					if ((int)m.Result == 0x1)
						m.Result = (IntPtr)ProgressPanel.HTCAPTION;
				}
			}
			catch
			{
			}
		}



		private void DHForm_Load(object sender, EventArgs e)
		{
			// Scheduled scans skip the advertisement feed, so no dialogs interrupt them. The feed is
			// read once the window has its handle, which the dialogs are invoked on.
			if (!DataHolder.ScheduledScanMode)
			{
				advertisementsWorker.DoWork += advertisementsWorker_DoWork;
				advertisementsWorker.RunWorkerAsync();
			}
			FilesManager manager = new FilesManager();
			// Whether Open loaded anything decides the redirect at the end of this method.
			bool loaded = manager.Open(CommandArgs);
			this.Activate();
			if (DataHolder.ScheduledScanMode)
			{
				// The one-second delay lets the window finish showing; stopping on the first tick
				// makes the redirect happen once. Ticks arrive on this UI thread only after Load
				// returns, so attaching Tick after Start misses nothing.
				Timer redirectTimer = new Timer();
				redirectTimer.Interval = 1000;
				redirectTimer.Start();
				redirectTimer.Tick += new EventHandler((x, y) =>
				{
					redirectTimer.Stop();
					UIManager.Instance.UIRedirect("driverScan_Scan");
				});
			}
			else if (!loaded && AppRegistration.Validate() != RegistartionState.Registered)
			{
				// With nothing loaded, an unregistered copy goes straight to the scan page; a
				// registered one stays where the layout put it.
				UIManager.Instance.UIRedirect("driverScan_Scan");
			}
		}

		void UIManager_OnRedirected(object sender, EventArgs e)
		{
			// Moving to any page other than the install page clears Installing, which lets the
			// close button and the Closing handler allow exit again.
			if (UIManager.Instance.CurrentContent.Code != "driverScan_Install")
				DataHolder.Installing = false;
			ContentControl c = UIManager.Instance.CurrentContent as ContentControl;
			if (c != null)
			{
				Tips.Tip = c.Tip;
			}
		}

		private void closeButton1_Click(object sender, EventArgs e)
		{
			if (DataHolder.Installing)
			{
				System.Windows.Forms.MessageBox.Show(Properties.Resources.WaitInstallMessage, "DriverHound", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// During a download, exit needs a Yes; No keeps the app running. Any other page exits
			// at once.
			if (UIManager.Instance.CurrentContent.Code == "driverScan_Download")
			{
				var result = System.Windows.Forms.MessageBox.Show(Properties.Resources.DownloadingMessage, "DriverHound", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
				if (result == DialogResult.Yes)
				{
					System.Windows.Forms.Application.Exit();
				}
			}
			else
				System.Windows.Forms.Application.Exit();
		}

		void DHForm_Closing(object sender, CancelEventArgs e)
		{
			if (DataHolder.Installing)
			{
				//Cancel closing
				e.Cancel = true;
				System.Windows.Forms.MessageBox.Show(Properties.Resources.WaitInstallMessage, "DriverHound", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		private void minimizeButton1_Click(object sender, EventArgs e)
		{
			WindowState = FormWindowState.Minimized;
		}

		void advertisementsWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			// The manager gets the service URL and the ignore-list path; IsIgnored and Ignore
			// below work against that list.
			string advertisementsPath = AppPathes.GetPath(ItemType.AdvertisementsIgnoresFilePath);
			AdvertisementsManager manager = new AdvertisementsManager(AppSettings.AdvertisementsServiceUrl, advertisementsPath);
			List<AdvertisementInfo> advertisementInfos;
			try
			{
				advertisementInfos = manager.GetAdvertisements();
			}
			catch (System.Net.WebException ex)
			{
				// A timeout ends the worker with nothing shown; any other web error is rethrown
				// and ends the worker with that error.
				if (ex.Status == System.Net.WebExceptionStatus.Timeout)
					return;
				throw;
			}

			foreach (AdvertisementInfo info in advertisementInfos)
			{
				//check the app src
				if ((info.DestinationApplication.ToLower() != "all") &&
					(info.DestinationApplication.ToLower() != "driverhound"))
					continue;

				//check the .net version
				if ((Environment.Version < info.MinVersion) ||
					(Environment.Version > info.MaxVersion))
					continue;

				//check the registration role
				RegistartionState comp = AppRegistration.Validate();
				// Registered-role entries need a registered copy, Unregistered-role entries are hidden
				// from one, and other roles pass.
				if (info.DestinationUserRole == AdvertisementInfo.RegistrationRole.Registered && comp != RegistartionState.Registered)
					continue;

				if (info.DestinationUserRole == AdvertisementInfo.RegistrationRole.Unregistered && comp == RegistartionState.Registered)
					continue;

				if (manager.IsIgnored(info))
					continue;

				AdvertisementInfo dialogAdv = info;
				// Invoke blocks this worker thread until the modal dialog closes, so passing
				// entries appear one after another.
				Invoke(new MethodInvoker(() =>
				{
					ShowAdvertisementDialog(dialogAdv, manager);
				}));

			}
		}

		void ShowAdvertisementDialog(AdvertisementInfo adv, AdvertisementsManager advertisementsManager)
		{
			AdvertisementDialog dialog = new AdvertisementDialog(adv.Text, adv.Url);
			dialog.ShowDialog();
			// Read after the dialog closes whichever button was used, so ticking the box and
			// pressing No still hides the entry next time.
			if (dialog.IgnoreInFuture)
				advertisementsManager.Ignore(adv.Id);
		}
	}
}
