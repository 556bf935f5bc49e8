/*
 * Shows either the last-scan results or a placeholder message in the same docked area. The
 * constructor gives the results control its scan history and index file paths. On each
 * NowWillShow, the existence of the history file decides which of the two fill-docked controls is
 * visible. Only when that file exists is the registration state read and the results bound.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DriverHoundApp;
using Cytebex.DriverHound;
using Cytebex.DriverHound.Configuration;
using Cytebex.DriverHound.DataHolder;
using Cytebex.DriverHound.UI;
using Cytebex.Utils;
using Cytebex.Utils.UILib;

namespace DriverHoundApp.Content.DriverScan
{
	/// <summary>
	/// This content is used for showing the results of the last driver scan.
	/// </summary>
	public class LastScan : ContentControl
	{
		private IContainer components;
		private LastScanControl lastScanControl;
		private DriverHoundApp.Controls.CustomLabel lblMessage;

		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.lastScanControl = new LastScanControl();
			this.lblMessage = new DriverHoundApp.Controls.CustomLabel();
			this.SuspendLayout();
			// 
			// lastScanControl
			// 
			this.lastScanControl.Code = null;
			this.lastScanControl.Dock = DockStyle.Fill;
			this.lastScanControl.HeaderColumnMinWidth = 50;
			this.lastScanControl.IndexFileName = null;
			this.lastScanControl.IsUserRegistered = false;
			this.lastScanControl.Location = new Point( 0, 0 );
			this.lastScanControl.Name = "lastScanControl";
			this.lastScanControl.Padding = new Padding( 20 );
			this.lastScanControl.ScanHistoryFileName = null;
			this.lastScanControl.Selections = null;
			this.lastScanControl.Size = new Size( 336, 278 );
			this.lastScanControl.TabIndex = 0;
			this.lastScanControl.Tip = null;
			this.lastScanControl.Visible = false;
			// 
			// lblMessage
			// 
			this.lblMessage.Dock = DockStyle.Fill;
			this.lblMessage.Font = new Font( "Myriad Web Pro", 15F, FontStyle.Regular, GraphicsUnit.Pixel );
			this.lblMessage.ForeColor = Color.FromArgb( 102, 102, 102 );
			this.lblMessage.Location = new Point( 0, 0 );
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Padding = new Padding( 50 );
			this.lblMessage.Size = new Size( 336, 278 );
			this.lblMessage.TabIndex = 2;
			this.lblMessage.Text = "No scan has been performed so far. After you perform Driver Scan, results will appear here";
			this.lblMessage.TextAlign = ContentAlignment.MiddleCenter;
			this.lblMessage.Visible = false;
			// 
			// LastScan
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = Color.White;
			this.Controls.Add( this.lastScanControl );
			this.Controls.Add( this.lblMessage );
			this.Name = "LastScan";
			this.Size = new Size( 336, 278 );
			this.ResumeLayout( false );
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LastScan"/> class.
		/// </summary>
		public LastScan()
		{
			InitializeComponent();
			Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
			lastScanControl.ScanHistoryFileName = AppPathes.GetPath( ItemType.ScanHistoryFilePath );
			lastScanControl.IndexFileName = AppPathes.GetPath( ItemType.IndexFilePath );
		}

		protected override void NowWillShow()
		{
			// This check runs on every show, so a history file created since the previous show
			// switches the view from the message to the results.
			if ( File.Exists( lastScanControl.ScanHistoryFileName ) )
			{
				lblMessage.Visible = false;
				lastScanControl.Visible = true;

				// Refreshed on each show, before DataBind, from the current registration check.
				lastScanControl.IsUserRegistered = AppRegistration.Validate() == RegistartionState.Registered;

				lastScanControl.DataBind();
			}
			else
			{
				lblMessage.Visible = true;
				lastScanControl.Visible = false;
			}
		}
	}
}
