/*
 * Reads the facts once, off the UI thread. NowWillShow starts readWorker, and its DoWork builds
 * four strings. RunWorkerCompleted keeps them in facts and lists them in lblValues, one per line,
 * so each sits beside one of the four captions in lblNames.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CommonUtils.SystemUtils;
using Cytebex.Utils.Log;
using Cytebex.Utils.UILib;
using OSVersion = Cytebex.Activation.Collector.OSVersion;

namespace DriverHoundApp.Content.Settings
{
	/// <summary>
	/// Shows the computer and Windows facts DriverHound sends with its requests. They are read in
	/// the background the first time the page is shown.
	/// </summary>
	public class SystemInfo : ContentControl
	{
		private string[] facts;

		public SystemInfo()
		{
			InitializeComponent();
			statusBar1.StatusImage = DriverHoundApp.Layout.systeminfo_icon;
		}

		protected override void NowWillShow()
		{
			// facts stays null after a failed read, so the next showing tries again. The IsBusy
			// check stops a showing during a read from calling RunWorkerAsync, which throws while
			// the worker runs.
			if (facts == null && !readWorker.IsBusy)
			{
				lblValues.Text = "Checking...";
				readWorker.RunWorkerAsync();
			}
		}

		private void readWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			// For example, major 6, minor 1 and build 7601 with CsdVersion "Service Pack 1" give
			// "6.1.7601 Service Pack 1".
			string windows = string.Format("{0}.{1}.{2}", OSVersion.MajorVersion, OSVersion.MinorVersion, OSVersion.BuildVersion);
			if (!string.IsNullOrEmpty(OSVersion.CsdVersion))
				windows += " " + OSVersion.CsdVersion;
			// The order must match the captions in lblNames: manufacturer, model, Windows version,
			// system type.
			e.Result = new string[]
			{
				ComputerInfo.GetManufacturer(),
				ComputerInfo.GetModel(),
				windows,
				string.Format("{0}-bit ({1})", OSVersion.Bits, ComputerInfo.GetArchitecture())
			};
		}

		private void readWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// An exception in DoWork arrives as e.Error, and reading e.Result would then rethrow
			// it, so the method returns before that.
			if (e.Error != null)
			{
				lblValues.Text = "Cannot read the system information";
				Logger.LogException(e.Error);
				return;
			}
			facts = (string[])e.Result;
			lblValues.Text = string.Join(Environment.NewLine, facts);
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
			this.readWorker = new System.ComponentModel.BackgroundWorker();
			this.statusBar1 = new DriverHoundApp.Controls.StatusBar();
			this.lblNames = new DriverHoundApp.Controls.CustomLabel();
			this.lblValues = new DriverHoundApp.Controls.CustomLabel();
			this.SuspendLayout();
			// 
			// readWorker
			// 
			this.readWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.readWorker_DoWork);
			this.readWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.readWorker_RunWorkerCompleted);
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
			this.statusBar1.Status = "System Info";
			this.statusBar1.StatusImage = null;
			this.statusBar1.StatusText = "";
			this.statusBar1.TabIndex = 0;
			// 
			// lblNames
			// 
			this.lblNames.Font = new System.Drawing.Font("Myriad Web Pro", 12.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.lblNames.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
			this.lblNames.Location = new System.Drawing.Point(39, 91);
			this.lblNames.Name = "lblNames";
			this.lblNames.Size = new System.Drawing.Size(130, 80);
			this.lblNames.TabIndex = 1;
			this.lblNames.Text = "Manufacturer:\r\nModel:\r\nWindows version:\r\nSystem type:";
			// 
			// lblValues
			// 
			this.lblValues.Font = new System.Drawing.Font("Myriad Web Pro", 12.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.lblValues.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
			this.lblValues.Location = new System.Drawing.Point(175, 91);
			this.lblValues.Name = "lblValues";
			this.lblValues.Size = new System.Drawing.Size(340, 80);
			this.lblValues.TabIndex = 2;
			// 
			// SystemInfo
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.lblValues);
			this.Controls.Add(this.lblNames);
			this.Controls.Add(this.statusBar1);
			this.Name = "SystemInfo";
			this.Size = new System.Drawing.Size(545, 409);
			this.ResumeLayout(false);
		}

		#endregion

		private BackgroundWorker readWorker;
		private DriverHoundApp.Controls.StatusBar statusBar1;
		private DriverHoundApp.Controls.CustomLabel lblNames;
		private DriverHoundApp.Controls.CustomLabel lblValues;
	}
}
