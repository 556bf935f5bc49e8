/*
 * A registration page. Each time it is shown, it reports whether the copy is registered. The
 * Register button hands the trimmed key to a background worker, which calls the activation service
 * off the UI thread while ScreenBlocker covers the screen. The completed handler runs back on the
 * UI thread and handles three outcomes: an error, a rejected key, or an accepted key that is
 * stored.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CommonUtils;
using DriverHoundApp.Helpers;
using Cytebex.DriverHound.Configuration;
using Cytebex.Utils.Log;
using Cytebex.Utils.UILib;
using ActivationContext = Cytebex.Activation.ActivationContext;
using ActivationService = Cytebex.Activation.ActivationService;

namespace DriverHoundApp.Content.Settings
{
	/// <summary>
	/// Takes a license key and has the activation service check it. Only a key the service
	/// accepts is stored and registers the copy; otherwise the copy stays as it was and the page
	/// says so.
	/// </summary>
	public class Registration : ContentControl
	{
		public Registration()
		{
			InitializeComponent();
			statusBar1.StatusImage = DriverHoundApp.Layout.registration_icon;
			btnRegister.Text = "Register";
		}

		protected override void NowWillShow()
		{
			ShowState(null);
		}

		/// <summary>
		/// Validate is called fresh on every call. With a message such as "The license key was not
		/// accepted.", the label shows that line above the state line; with null, it shows the
		/// state line alone.
		/// </summary>
		private void ShowState(string message)
		{
			string state = AppRegistration.Validate() == RegistartionState.Registered
				? "This copy of DriverHound is registered."
				: "This copy of DriverHound is not registered.";
			lblState.Text = message == null ? state : message + Environment.NewLine + state;
		}

		private void btnGetKey_Click(object sender, EventArgs e)
		{
			Helper.OpenRegistrationPage();
		}

		private void btnRegister_Click(object sender, EventArgs e)
		{
			string key = txtKey.Text.Trim();
			// An empty or all-space key does nothing. The IsBusy check keeps a second click from
			// calling RunWorkerAsync while a run is in progress, which BackgroundWorker would
			// reject with an exception.
			if (key.Length == 0 || activationWorker.IsBusy)
				return;
			ScreenBlocker.MakeInactive("Please Wait, Activating DriverHound...");
			activationWorker.RunWorkerAsync(key);
		}

		private void activationWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			string key = (string)e.Argument;
			// The key comes back only when the service accepts it; null stands for a rejection.
			e.Result = ActivationContext.Current.ActivateInstance(ActivationService.Product.DriverHound, key, AppPathes.UserLocalDataPath, false) ? key : null;
		}

		private void activationWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// The screen is unblocked before any branch, so it is released on every outcome,
			// including an exception thrown in DoWork.
			ScreenBlocker.MakeActive();
			if (e.Error != null)
			{
				Logger.LogException(e.Error);
				ShowState("The activation service cannot be reached.");
				return;
			}

			string key = (string)e.Result;
			if (key == null)
			{
				ShowState("The license key was not accepted.");
				return;
			}

			// The key is stored and the state changed only on this path, so the ShowState call
			// below reads the new state.
			AppRegistration.UpdateRegistrationState(key, true);
			AppRegistration.SetState(RegistartionState.Registered);
			AppRegistration.CompleteRegistration();
			ShowState("Thank you for registering DriverHound.");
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
			this.activationWorker = new System.ComponentModel.BackgroundWorker();
			this.statusBar1 = new DriverHoundApp.Controls.StatusBar();
			this.lblState = new DriverHoundApp.Controls.CustomLabel();
			this.lblKey = new DriverHoundApp.Controls.CustomLabel();
			this.txtKey = new System.Windows.Forms.TextBox();
			this.btnRegister = new DriverHoundApp.Controls.CustomSmallButton();
			this.btnGetKey = new DriverHoundApp.Controls.GetKeyButton();
			this.SuspendLayout();
			// 
			// activationWorker
			// 
			this.activationWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.activationWorker_DoWork);
			this.activationWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.activationWorker_RunWorkerCompleted);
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
			this.statusBar1.Status = "Registration";
			this.statusBar1.StatusImage = null;
			this.statusBar1.StatusText = "";
			this.statusBar1.TabIndex = 0;
			// 
			// lblState
			// 
			this.lblState.Font = new System.Drawing.Font("Myriad Web Pro", 12.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.lblState.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
			this.lblState.Location = new System.Drawing.Point(39, 85);
			this.lblState.Name = "lblState";
			this.lblState.Size = new System.Drawing.Size(480, 40);
			this.lblState.TabIndex = 1;
			// 
			// lblKey
			// 
			this.lblKey.AutoSize = true;
			this.lblKey.Font = new System.Drawing.Font("Myriad Web Pro", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.lblKey.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
			this.lblKey.Location = new System.Drawing.Point(39, 140);
			this.lblKey.Name = "lblKey";
			this.lblKey.Size = new System.Drawing.Size(200, 14);
			this.lblKey.TabIndex = 2;
			this.lblKey.Text = "If you have a license key, enter it here:";
			// 
			// txtKey
			// 
			this.txtKey.BackColor = System.Drawing.Color.White;
			this.txtKey.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.txtKey.Location = new System.Drawing.Point(42, 160);
			this.txtKey.Name = "txtKey";
			this.txtKey.Size = new System.Drawing.Size(351, 21);
			this.txtKey.TabIndex = 3;
			// 
			// btnRegister
			// 
			this.btnRegister.Location = new System.Drawing.Point(405, 157);
			this.btnRegister.Name = "btnRegister";
			this.btnRegister.TabIndex = 4;
			this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
			// 
			// btnGetKey
			// 
			this.btnGetKey.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnGetKey.Location = new System.Drawing.Point(42, 220);
			this.btnGetKey.Name = "btnGetKey";
			this.btnGetKey.TabIndex = 5;
			this.btnGetKey.Click += new System.EventHandler(this.btnGetKey_Click);
			// 
			// Registration
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.btnGetKey);
			this.Controls.Add(this.btnRegister);
			this.Controls.Add(this.txtKey);
			this.Controls.Add(this.lblKey);
			this.Controls.Add(this.lblState);
			this.Controls.Add(this.statusBar1);
			this.Name = "Registration";
			this.Size = new System.Drawing.Size(545, 409);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private BackgroundWorker activationWorker;
		private DriverHoundApp.Controls.StatusBar statusBar1;
		private DriverHoundApp.Controls.CustomLabel lblState;
		private DriverHoundApp.Controls.CustomLabel lblKey;
		private TextBox txtKey;
		private DriverHoundApp.Controls.CustomSmallButton btnRegister;
		private DriverHoundApp.Controls.GetKeyButton btnGetKey;
	}
}
