/*
 * Shows a fixed-size, always-on-top dialog offering to get a license key or enter one. The
 * constructor flag picks the message text. The two buttons close the dialog with DialogResult.Yes
 * to get a key or No to enter one, so the result tells which was chosen.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Cytebex.DriverHound.UI;

namespace DriverHoundApp.Dialogs
{
	public class RegistrationDialog : Form
	{

		public RegistrationDialog(bool install)
		{
			InitializeComponent();
			this.TopMost = true;
			// True selects the install message; false selects the download message. Either one
			// replaces the text set in InitializeComponent.
			lblMessage.Text = install ? Properties.Resources.RegisterForInstallMessage : Properties.Resources.RegisterForDownloadlMessage;
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			btnRegisterNow = new Button();
			btnEnterSerial = new Button();
			lblMessage = new LabelEx();
			labelEx1 = new LabelEx();
			SuspendLayout();
			// 
			// btnRegisterNow
			// 
			btnRegisterNow.DialogResult = DialogResult.Yes;
			btnRegisterNow.Location = new System.Drawing.Point(215, 45);
			btnRegisterNow.Name = "btnRegisterNow";
			btnRegisterNow.Size = new System.Drawing.Size(96, 23);
			btnRegisterNow.TabIndex = 0;
			btnRegisterNow.Text = "Get License Key";
			btnRegisterNow.UseVisualStyleBackColor = true;
			// 
			// btnEnterSerial
			// 
			btnEnterSerial.DialogResult = DialogResult.No;
			btnEnterSerial.Location = new System.Drawing.Point(339, 45);
			btnEnterSerial.Name = "btnEnterSerial";
			btnEnterSerial.Size = new System.Drawing.Size(80, 23);
			btnEnterSerial.TabIndex = 1;
			btnEnterSerial.Text = "Enter License Key";
			btnEnterSerial.UseVisualStyleBackColor = true;
			// 
			// lblMessage
			// 
			lblMessage.Location = new System.Drawing.Point(12, 9);
			lblMessage.Name = "lblMessage";
			lblMessage.Size = new System.Drawing.Size(407, 33);
			lblMessage.TabIndex = 2;
			lblMessage.Text = "To download drivers you must upgrade your copy of DriverHound to the Professional Edition. If you have a license key, please enter it now.";
			// 
			// labelEx1
			// 
			labelEx1.AutoSize = true;
			labelEx1.Location = new System.Drawing.Point(317, 50);
			labelEx1.Name = "labelEx1";
			labelEx1.Size = new System.Drawing.Size(16, 13);
			labelEx1.TabIndex = 3;
			labelEx1.Text = "or";
			// 
			// RegistrationDialog
			// 
			AutoScaleMode = AutoScaleMode.None;
			ClientSize = new System.Drawing.Size(431, 79);
			Controls.Add(labelEx1);
			Controls.Add(lblMessage);
			Controls.Add(btnEnterSerial);
			Controls.Add(btnRegisterNow);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "RegistrationDialog";
			ShowIcon = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "DriverHound";
			ResumeLayout(false);
			PerformLayout();

		}
		#endregion

		private Button btnRegisterNow;
		private Button btnEnterSerial;
		private LabelEx lblMessage;
		private LabelEx labelEx1;
	}
}
