/*
 * Shows the saved scan history, or a fixed message when no history file exists yet. Both controls
 * fill the page and start hidden. Each showing checks for the file and makes exactly one of them
 * visible.
 */
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DriverHoundApp.Controls;
using Cytebex.DriverHound.Configuration;
using Cytebex.DriverHound.UI;
using Cytebex.Utils.UILib;

namespace DriverHoundApp.Content.DriverScan
{
	public class ScanHistory : ContentControl
	{
		private IContainer components;

		private ScanHistoryControl scanHistoryControl1;

		private CustomLabel lblMessage;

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
			scanHistoryControl1 = new ScanHistoryControl();
			lblMessage = new CustomLabel();
			SuspendLayout();
			scanHistoryControl1.Code = null;
			scanHistoryControl1.Dock = DockStyle.Fill;
			scanHistoryControl1.HeaderColumnMinWidth = 50;
			scanHistoryControl1.Location = new Point(0, 0);
			scanHistoryControl1.Name = "scanHistoryControl1";
			scanHistoryControl1.Padding = new Padding(20);
			scanHistoryControl1.ScanHistoryFileName = null;
			scanHistoryControl1.Selections = null;
			scanHistoryControl1.Size = new Size(150, 150);
			scanHistoryControl1.TabIndex = 0;
			scanHistoryControl1.Tip = null;
			scanHistoryControl1.Visible = false;
			lblMessage.Dock = DockStyle.Fill;
			lblMessage.Font = new Font("Myriad Web Pro", 15f, FontStyle.Regular, GraphicsUnit.Point);
			lblMessage.ForeColor = Color.FromArgb(102, 102, 102);
			lblMessage.Location = new Point(0, 0);
			lblMessage.Name = "lblMessage";
			lblMessage.Padding = new Padding(50);
			lblMessage.Size = new Size(150, 150);
			lblMessage.TabIndex = 1;
			lblMessage.Text = "No scan has been performed so far. After you perform Driver Scan, results will appear here";
			lblMessage.TextAlign = ContentAlignment.MiddleCenter;
			lblMessage.Visible = false;
			base.AutoScaleMode = AutoScaleMode.None;
			BackColor = Color.White;
			base.Controls.Add(scanHistoryControl1);
			base.Controls.Add(lblMessage);
			base.Name = "ScanHistory";
			ResumeLayout(false);
		}

		public ScanHistory()
		{
			InitializeComponent();
			Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right;
			// FileInfo turns the configured paths into full paths before they are handed to the
			// control.
			scanHistoryControl1.ScanHistoryFileName = new FileInfo(AppPathes.GetPath(ItemType.ScanHistoryFilePath)).FullName;
			// The counts are of the devices the scan saved in the index, by category.
			scanHistoryControl1.IndexFileName = new FileInfo(AppPathes.GetPath(ItemType.IndexFilePath)).FullName;
		}

		protected override void NowWillShow()
		{
			if (File.Exists(scanHistoryControl1.ScanHistoryFileName))
			{
				lblMessage.Visible = false;
				scanHistoryControl1.Visible = true;
				// Binding runs on every showing, not once in the constructor.
				scanHistoryControl1.DataBind();
			}
			else
			{
				lblMessage.Visible = true;
				scanHistoryControl1.Visible = false;
			}
		}
	}
}
