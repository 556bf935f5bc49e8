/*
 * A strip of About, Help and Register links, where About and Help open configured URLs and
 * Register redirects to the registration settings page. Register and its separator are hidden when
 * the app is registered. They also follow the static AppRegistration events, which are attached in
 * the constructor outside design mode and detached in Dispose. The panel flows right to left, so
 * Register, added first, sits at the right end.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cytebex.DriverHound.UI;
using Cytebex.Utils.UILib;
using CommonUtils;
using Cytebex.DriverHound.Configuration;

namespace DriverHoundApp.Controls
{
	public class LinkBar : UserControl
	{
		private IContainer components;
		private LinkLabel lblAbout;
		private LabelEx lblRegisterSeparator;
		private LabelEx label2;
		private FlowLayoutPanel flowLayoutPanel1;
		private LinkLabel lblRegister;
		private LinkLabel lblHelp;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			// The static events would otherwise keep this control referenced and keep calling its
			// handlers after disposal.
			AppRegistration.UnregistrationSucceded -= AppRegistration_UnregistrationSucceded;
			AppRegistration.RegistrationSucceded -= AppRegistration_RegistrationSucceded;
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblAbout = new LinkLabel();
			this.lblRegisterSeparator = new LabelEx();
			this.label2 = new LabelEx();
			this.flowLayoutPanel1 = new FlowLayoutPanel();
			this.lblHelp = new LinkLabel();
			this.lblRegister = new LinkLabel();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblAbout
			// 
			this.lblAbout.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			this.lblAbout.AutoSize = true;
			this.lblAbout.Font = new Font("Myriad Web Pro", 11F, FontStyle.Bold, GraphicsUnit.Pixel);
			this.lblAbout.LinkBehavior = LinkBehavior.HoverUnderline;
			this.lblAbout.LinkColor = Color.FromArgb(102, 102, 102);
			this.lblAbout.Location = new Point(8, 4);
			this.lblAbout.Margin = new Padding(0, 4, 0, 2);
			this.lblAbout.Name = "lblAbout";
			this.lblAbout.Size = new Size(39, 13);
			this.lblAbout.TabIndex = 0;
			this.lblAbout.TabStop = true;
			this.lblAbout.Text = "About";
			this.lblAbout.TextAlign = ContentAlignment.MiddleCenter;
			this.lblAbout.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lblAbout_LinkClicked);
			// 
			// lblRegisterSeparator
			// 
			this.lblRegisterSeparator.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			this.lblRegisterSeparator.Font = new Font("Myriad Web Pro", 11F, FontStyle.Bold, GraphicsUnit.Pixel);
			this.lblRegisterSeparator.ForeColor = Color.FromArgb(102, 102, 102);
			this.lblRegisterSeparator.Location = new Point(88, 2);
			this.lblRegisterSeparator.Margin = new Padding(0, 2, 0, 2);
			this.lblRegisterSeparator.Name = "lblRegisterSeparator";
			this.lblRegisterSeparator.Size = new Size(10, 15);
			this.lblRegisterSeparator.TabIndex = 3;
			this.lblRegisterSeparator.Text = "|";
			this.lblRegisterSeparator.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// label2
			// 
			this.label2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			this.label2.Font = new Font("Myriad Web Pro", 11F, FontStyle.Bold, GraphicsUnit.Pixel);
			this.label2.ForeColor = Color.FromArgb(102, 102, 102);
			this.label2.Location = new Point(47, 2);
			this.label2.Margin = new Padding(0, 2, 0, 2);
			this.label2.Name = "label2";
			this.label2.Size = new Size(10, 15);
			this.label2.TabIndex = 4;
			this.label2.Text = "|";
			this.label2.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			this.flowLayoutPanel1.Controls.Add(this.lblRegister);
			this.flowLayoutPanel1.Controls.Add(this.lblRegisterSeparator);
			this.flowLayoutPanel1.Controls.Add(this.lblHelp);
			this.flowLayoutPanel1.Controls.Add(this.label2);
			this.flowLayoutPanel1.Controls.Add(this.lblAbout);
			this.flowLayoutPanel1.FlowDirection = FlowDirection.RightToLeft;
			this.flowLayoutPanel1.Location = new Point(0, 0);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new Size(147, 24);
			this.flowLayoutPanel1.TabIndex = 5;
			this.flowLayoutPanel1.WrapContents = false;
			// 
			// lblHelp
			// 
			this.lblHelp.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			this.lblHelp.AutoSize = true;
			this.lblHelp.Font = new Font("Myriad Web Pro", 11F, FontStyle.Bold, GraphicsUnit.Pixel);
			this.lblHelp.LinkBehavior = LinkBehavior.HoverUnderline;
			this.lblHelp.LinkColor = Color.FromArgb(102, 102, 102);
			this.lblHelp.Location = new Point(57, 4);
			this.lblHelp.Margin = new Padding(0, 4, 0, 2);
			this.lblHelp.Name = "lblHelp";
			this.lblHelp.Size = new Size(31, 13);
			this.lblHelp.TabIndex = 1;
			this.lblHelp.TabStop = true;
			this.lblHelp.Text = "Help";
			this.lblHelp.TextAlign = ContentAlignment.MiddleCenter;
			this.lblHelp.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lblHelp_LinkClicked);
			// 
			// lblRegister
			// 
			this.lblRegister.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			this.lblRegister.AutoSize = true;
			this.lblRegister.Font = new Font("Myriad Web Pro", 11F, FontStyle.Bold, GraphicsUnit.Pixel);
			this.lblRegister.LinkBehavior = LinkBehavior.HoverUnderline;
			this.lblRegister.LinkColor = Color.FromArgb(102, 102, 102);
			this.lblRegister.Location = new Point(98, 4);
			this.lblRegister.Margin = new Padding(0, 4, 0, 2);
			this.lblRegister.Name = "lblRegister";
			this.lblRegister.Size = new Size(49, 13);
			this.lblRegister.TabIndex = 2;
			this.lblRegister.TabStop = true;
			this.lblRegister.Text = "Register";
			this.lblRegister.TextAlign = ContentAlignment.MiddleCenter;
			this.lblRegister.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lblRegister_LinkClicked);
			// 
			// LinkBar
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.Controls.Add(this.flowLayoutPanel1);
			this.Name = "LinkBar";
			this.Size = new Size(147, 24);
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		public LinkBar()
		{
			InitializeComponent();

			// needs to be attached ONLY if app is not in design time mode
			if (!DesignMode)
			{
				// hide the register button if the app is already registered.
				if (AppRegistration.Validate() == RegistartionState.Registered)
				{
					lblRegister.Hide();
					lblRegisterSeparator.Hide();
				}
				AppRegistration.UnregistrationSucceded += AppRegistration_UnregistrationSucceded;
				AppRegistration.RegistrationSucceded += new Registration(AppRegistration_RegistrationSucceded);
			}
		}

		private void AppRegistration_RegistrationSucceded()
		{
			// needs to marshal, since the raiser is not a UI thread
			if (lblRegister.InvokeRequired)
			{
				// Invoke blocks the raising thread until the lambda has run on the UI thread.
				lblRegister.Invoke(new MethodInvoker(() =>
				{
					if (lblRegister.Visible)
					{
						lblRegister.Hide();
						lblRegisterSeparator.Hide();
					}//if
				})); //delegate
				return;
			}

			// Already on the UI thread. The Visible check makes a repeated event harmless.
			if (lblRegister.Visible)
			{
				lblRegister.Hide();
				lblRegisterSeparator.Hide();
			}//if
		}

		private void AppRegistration_UnregistrationSucceded()
		{
			// Reverses the registration handler, showing Register and its separator only if they
			// are hidden.
			if (!lblRegister.Visible)
			{
				lblRegister.Show();
				lblRegisterSeparator.Show();
			}
		}

		private void lblAbout_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Helper.OpenBrowser(AppSettings.ContactUrl);
		}

		private void lblRegister_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// The key names the settings page that UIManager switches to.
			UIManager.Instance.UIRedirect("settings_Registration");
		}

		private void lblHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Helper.OpenBrowser(AppSettings.HelpUrl);
		}
	}
}
