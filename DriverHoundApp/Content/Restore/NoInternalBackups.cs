/*
 * Shows a restore-flow page telling the user that no internal backups were found. The designer
 * builds the label, status bar and back image, and the constructor then fills in the status image,
 * status text and back image. Clicking the image redirects through UIManager to the restore page.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DriverHoundApp.Controls;
using Cytebex.DriverHound.Configuration;
using Cytebex.Utils.UILib;

namespace DriverHoundApp.Content.Restore
{
	public class NoInternalBackups : ContentControl
	{
		public NoInternalBackups()
		{
			InitializeComponent();
			// The designer leaves the status image and text empty; they are filled here, after
			// InitializeComponent has created statusBar1.
			statusBar1.StatusImage = DriverHoundApp.Layout.completed;
			statusBar1.Status = "No Internal Backups Were Found";
			// btnDone is a PictureBox that gets no image from the designer, so without this line
			// the clickable back area would be blank.
			btnDone.Image = DriverHoundApp.Layout.back_button;
		}


		private void btnDone_Click(object sender, EventArgs e)
		{
			// Navigates by string key rather than by type, so the key is not checked at compile
			// time.
			UIManager.Instance.UIRedirect("restore_Restore");
		}
		
		#region Component Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// InitializeComponent never assigns components, so it stays null here and only
			// base.Dispose does any work.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
		    ComponentResourceManager resources = new ComponentResourceManager(typeof (NoInternalBackups));
			this.btnDone = new System.Windows.Forms.PictureBox();
			this.labelEx2 = new Cytebex.DriverHound.UI.LabelEx();
			this.statusBar1 = new DriverHoundApp.Controls.StatusBar();
			((System.ComponentModel.ISupportInitialize)(this.btnDone)).BeginInit();
			this.SuspendLayout();
			// 
			// btnDone
			// 
			this.btnDone.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnDone.Location = new System.Drawing.Point(239, 255);
			this.btnDone.Name = "btnDone";
			this.btnDone.Size = new System.Drawing.Size(109, 37);
			this.btnDone.TabIndex = 2;
			this.btnDone.TabStop = false;
			this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
			// 
			// labelEx2
			// 
			this.labelEx2.Font = new System.Drawing.Font("Myriad Web Pro Condensed", 24F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.labelEx2.ForeColor = System.Drawing.Color.FromArgb(1, 174, 123);
			this.labelEx2.Location = new System.Drawing.Point(5, 165);
			this.labelEx2.Name = "labelEx2";
			this.labelEx2.Size = new System.Drawing.Size(545, 33);
			this.labelEx2.TabIndex = 3;
			this.labelEx2.Text = "No Internal Backups Were Found";
			this.labelEx2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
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
			// NoInternalBackups
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.labelEx2);
			this.Controls.Add(this.btnDone);
			this.Controls.Add(this.statusBar1);
			this.Name = "NoInternalBackups";
			this.Size = new System.Drawing.Size(545, 409);
			((System.ComponentModel.ISupportInitialize)(this.btnDone)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private Cytebex.DriverHound.UI.LabelEx labelEx2;
		private DriverHoundApp.Controls.StatusBar statusBar1;
		private PictureBox btnDone;
	}
}
