/*
 * Shows the installed and the latest DirectX version, side by side, and reports whether an update
 * is available. Two BackgroundWorkers each build a DirectXInfo for AppSettings.DirectXServiceUrl.
 * One reads the installed version and title; the other reads the latest version, title and
 * download address. Each worker stores its results in fields, and its completion handler writes
 * one label and sets its own flag. Whichever handler finishes second calls ShowInfo.
 * RefreshInformation clears the flags and labels, and it runs on load and from the Refresh button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cytebex.Common.DirectX;
using CommonUtils;
using Cytebex.Utils.UILib;
using Cytebex.Utils.Log;
using Drawing = System.Drawing;
using System.Resources;
using DriverHoundApp.Controls;
using Cytebex.Common;
using Cytebex.DriverHound.Configuration;

namespace DriverHoundApp.Content.DX
{
	public class DXInfo : ContentControl
	{
		private IContainer components;
		private CustomLabel label1;
		private CustomLabel lblCurrentVer;
		private CustomLabel lblLatestVer;
		private CustomLabel label4;
		private BackgroundWorker searchCurrentWorker;
		private BackgroundWorker searchLatestWorker;
		/// <summary>
		/// Download address from the latest-version lookup; set to null when that lookup throws.
		/// </summary>
		private string _latestVersionUrl = null;
		private LinkLabel lnkDownload;
		private CustomLabel lblUpToDate;
		private DriverHoundApp.Controls.StatusBar statusBar1;
		private Version _version;
		private string _versionShort;
		private CustomSmallButton btnRefresh;
		private string _latestVersionShort;
		private Version _latestVersion;
		/// <summary>
		/// Set by the completion handlers. The handler that finds the other flag already true calls
		/// ShowInfo, so it runs once both results are in.
		/// </summary>
		private bool _versionCompleted;
		private bool _latestCompleted;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DXInfo));
			this.searchCurrentWorker = new BackgroundWorker();
			this.searchLatestWorker = new BackgroundWorker();
			this.lnkDownload = new LinkLabel();
			this.statusBar1 = new DriverHoundApp.Controls.StatusBar();
			this.lblUpToDate = new CustomLabel();
			this.lblLatestVer = new CustomLabel();
			this.label4 = new CustomLabel();
			this.lblCurrentVer = new CustomLabel();
			this.label1 = new CustomLabel();
			this.btnRefresh = new CustomSmallButton();
			this.SuspendLayout();
			// 
			// searchCurrentWorker
			// 
			this.searchCurrentWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.searchCurrentWorker_DoWork);
			this.searchCurrentWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.searchCurrentWorker_RunWorkerCompleted);
			// 
			// searchLatestWorker
			// 
			this.searchLatestWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.searchLatestWorker_DoWork);
			this.searchLatestWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.searchLatestWorker_RunWorkerCompleted);
			// 
			// lnkDownload
			// 
			this.lnkDownload.AutoSize = true;
			this.lnkDownload.Font = new Drawing.Font("Myriad Web Pro", 12.5F, Drawing.FontStyle.Regular, Drawing.GraphicsUnit.Pixel);
			this.lnkDownload.Location = new Drawing.Point(39, 143);
			this.lnkDownload.Name = "lnkDownload";
			this.lnkDownload.Size = new Drawing.Size(0x8b, 15);
			this.lnkDownload.TabIndex = 7;
			this.lnkDownload.TabStop = true;
			this.lnkDownload.Text = "Download latest version";
			this.lnkDownload.Visible = false;
			this.lnkDownload.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkDownload_LinkClicked);
			// 
			// statusBar1
			// 
			this.statusBar1.Font = new Drawing.Font("Myriad Web Pro", 18F, Drawing.FontStyle.Bold, Drawing.GraphicsUnit.Pixel);
			this.statusBar1.ForeColor = Drawing.Color.FromArgb(0xff, 0x99, 0);
			this.statusBar1.IsGrayed = false;
			this.statusBar1.ItemType = StatusItemType.Image;
			this.statusBar1.Location = new Drawing.Point(10, 13);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Size = new Drawing.Size(0x215, 55);
			this.statusBar1.Status = "Update DirectX";
			this.statusBar1.StatusImage = null;
			this.statusBar1.StatusText = "";
			this.statusBar1.TabIndex = 8;
			// 
			// lblUpToDate
			// 
			this.lblUpToDate.AutoSize = true;
			this.lblUpToDate.Font = new Drawing.Font("Myriad Web Pro", 12.5F, Drawing.FontStyle.Regular, Drawing.GraphicsUnit.Pixel);
			this.lblUpToDate.ForeColor = Drawing.Color.FromArgb(0x66, 0x66, 0x66);
			this.lblUpToDate.Location = new Drawing.Point(39, 143);
			this.lblUpToDate.Name = "lblUpToDate";
			this.lblUpToDate.Size = new Drawing.Size(0x99, 15);
			this.lblUpToDate.TabIndex = 6;
			this.lblUpToDate.Text = "You have the latest version";
			this.lblUpToDate.Visible = false;
			// 
			// lblLatestVer
			// 
			this.lblLatestVer.AutoSize = true;
			this.lblLatestVer.Font = new Drawing.Font("Myriad Web Pro", 12.5F, Drawing.FontStyle.Regular, Drawing.GraphicsUnit.Pixel);
			this.lblLatestVer.ForeColor = Drawing.Color.FromArgb(0x66, 0x66, 0x66);
			this.lblLatestVer.Location = new Drawing.Point(0x95, 0x74);
			this.lblLatestVer.Name = "lblLatestVer";
			this.lblLatestVer.Size = new Drawing.Size(0, 15);
			this.lblLatestVer.TabIndex = 5;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Font = new Drawing.Font("Myriad Web Pro", 12.5F, Drawing.FontStyle.Regular, Drawing.GraphicsUnit.Pixel);
			this.label4.ForeColor = Drawing.Color.FromArgb(0x66, 0x66, 0x66);
			this.label4.Location = new Drawing.Point(39, 0x74);
			this.label4.Name = "label4";
			this.label4.Size = new Drawing.Size(0x56, 15);
			this.label4.TabIndex = 3;
			this.label4.Text = "Latest Version:";
			// 
			// lblCurrentVer
			// 
			this.lblCurrentVer.AutoSize = true;
			this.lblCurrentVer.Font = new Drawing.Font("Myriad Web Pro", 12.5F, Drawing.FontStyle.Regular, Drawing.GraphicsUnit.Pixel);
			this.lblCurrentVer.ForeColor = Drawing.Color.FromArgb(0x66, 0x66, 0x66);
			this.lblCurrentVer.Location = new Drawing.Point(0x95, 0x5b);
			this.lblCurrentVer.Name = "lblCurrentVer";
			this.lblCurrentVer.Size = new Drawing.Size(0, 15);
			this.lblCurrentVer.TabIndex = 2;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new Drawing.Font("Myriad Web Pro", 12.5F, Drawing.FontStyle.Regular, Drawing.GraphicsUnit.Pixel);
			this.label1.ForeColor = Drawing.Color.FromArgb(0x66, 0x66, 0x66);
			this.label1.Location = new Drawing.Point(39, 0x5b);
			this.label1.Name = "label1";
			this.label1.Size = new Drawing.Size(100, 15);
			this.label1.TabIndex = 0;
			this.label1.Text = "Installed Version:";
			// 
			// btnRefresh
			// 
			this.btnRefresh.Location = new System.Drawing.Point(42, 176);
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Size = new System.Drawing.Size(100, 28);
			this.btnRefresh.TabIndex = 9;
			this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
			// 
			// DXInfo
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = Color.White;
			this.Controls.Add(this.btnRefresh);
			this.Controls.Add(this.statusBar1);
			this.Controls.Add(this.lnkDownload);
			this.Controls.Add(this.lblUpToDate);
			this.Controls.Add(this.lblLatestVer);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.lblCurrentVer);
			this.Controls.Add(this.label1);
			this.Name = "DXInfo";
			this.Size = new Drawing.Size(0x225, 340);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		public DXInfo()
		{
			InitializeComponent();

			btnRefresh.Text = "Refresh";
			// Stays hidden until ShowInfo runs, so a refresh cannot be requested before both
			// lookups finish.
			btnRefresh.Visible = false;
			statusBar1.StatusImage = DriverHoundApp.Layout.directx_icon;
		}

		/// <summary>
		/// Overrides the base OnLoad in order to perform additional rendering chores.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			// make certain we call our parent
			base.OnLoad(e);

			RefreshInformation();
		}

		/// <summary>
		/// Refreshes all the DX information on the form
		/// </summary>
		private void RefreshInformation()
		{
			lnkDownload.Visible = false;
			lblUpToDate.Visible = false;
			// Both flags must be reset so that ShowInfo waits for the new pair of results rather
			// than reusing earlier ones.
			_versionCompleted = _latestCompleted = false;

			lblCurrentVer.Text = "Checking...";
			lblLatestVer.Text = "Checking...";

			// RunWorkerAsync throws InvalidOperationException on a busy worker; a running worker
			// still delivers its result to the completion handler.
			if (!searchCurrentWorker.IsBusy)
			{
				searchCurrentWorker.RunWorkerAsync();
			}

			if (!searchLatestWorker.IsBusy)
			{
				searchLatestWorker.RunWorkerAsync();
			}
		}

		private void btnRefresh_Click(object sender, EventArgs e)
		{
			RefreshInformation();
		}

		private void searchCurrentWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			// There is no catch here, so an exception reaches the completion handler as e.Error,
			// and the fields keep whatever values they held before.
			DirectXInfo di = new DirectXInfo(AppSettings.DirectXServiceUrl);
			_version = di.LibrariesVersion;
			_versionShort = di.VersionTitle;
		}

		private void searchCurrentWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			_versionCompleted = true;
			if (_versionShort != null)
			{
                lblCurrentVer.Text = string.Format("{0} ({1})", _versionShort, _version);
			}
			else
			{
                // A failed lookup leaves _version null, which the format shows as empty.
                lblCurrentVer.Text = string.Format("{0} (libraries)", _version);
			}

			if (_latestCompleted)
			{
				ShowInfo();
			}

			// The error is logged only after the label and ShowInfo have run, so the display still
			// completes on failure.
			if (e.Error != null)
			{
				Logger.LogException(e.Error);
			}
		}

		private void searchLatestWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			DirectXInfo di = new DirectXInfo(AppSettings.DirectXServiceUrl);
			// Errors are caught here, so e.Error is normally null in the completion handler.
			// Nulling the fields makes that handler show the connection message.
			try
			{
				_latestVersion = di.LatestVersion;
				_latestVersionShort = di.LatestVersionTitle;
				_latestVersionUrl = di.LatestDownloadUrl;
			}
			catch (Exception ex)
			{
				// I bet we have no web access - show that as an error
				Logger.LogException(ex);

				_latestVersion = null;
				_latestVersionUrl = null;
			}
		}

		private void searchLatestWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			_latestCompleted = true;
			if (_latestVersion == null)
			{
				lblLatestVer.Text = "Cannot connect to the remote service";
			}
			else if (_latestVersionShort != null)
			{
				lblLatestVer.Text = string.Format("{0} ({1})", _latestVersionShort, _latestVersion.ToString());
			}
			else
			{
				lblLatestVer.Text = string.Format("{0} (libraries)", _latestVersion.ToString());
			}

			if (_versionCompleted)
			{
				ShowInfo();
			}

			if (e.Error != null)
			{
				Logger.LogException(e.Error);
			}
		}

		private void lnkDownload_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Uri uri;
			// The address comes from the feed: only an absolute http or https URL is opened.
			if (Uri.TryCreate(_latestVersionUrl, UriKind.Absolute, out uri) &&
				(uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
			{
				Helper.OpenBrowser(uri.AbsoluteUri);
			}
		}

		private void ShowInfo()
		{
			// Refresh appears once both checks finish, even when a version is unknown.
			btnRefresh.Visible = true;
			// If either version is unknown, neither the download link nor the up-to-date label is
			// shown.
			if (_latestVersion == null || _version == null)
			{
				return;
			}

			if (_version < _latestVersion)
			{
				lnkDownload.Visible = true;
			}
			else
			{
				lblUpToDate.Visible = true;
			}
		}
	}
}
