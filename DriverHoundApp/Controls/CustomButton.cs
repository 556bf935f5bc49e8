using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cytebex.DriverHound.UI;

namespace DriverHoundApp.Controls
{
	/// <summary>
	/// Button drawn from a background image, with its caption in a child label. Clicks on the label
	/// are raised as this control's Click.
	/// </summary>
	public class CustomButton : UserControl
	{
		private IContainer components;
		protected LabelEx label1;
		private bool _active;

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
			this.label1 = new LabelEx();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.BackColor = Color.Transparent;
			this.label1.Font = new Font("Myriad Web Pro", 13F, FontStyle.Bold, GraphicsUnit.Pixel, ((byte)(0)));
			this.label1.ForeColor = Color.FromArgb(1, 101, 71);
			this.label1.Location = new Point(3, 2);
			this.label1.Name = "label1";
			this.label1.Size = new Size(155, 23);
			this.label1.TabIndex = 0;
			this.label1.TextAlign = ContentAlignment.MiddleCenter;
			this.label1.Click += new EventHandler(this.label1_Click);
			// 
			// CustomButton
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = Color.White;
			this.BackgroundImage = DriverHoundApp.Layout.common_button_active;
			this.Controls.Add(this.label1);
			this.Cursor = Cursors.Hand;
			this.Name = "CustomButton";
			this.Size = new Size(161, 28);
			this.ResumeLayout(false);
		}

		#endregion

		public CustomButton()
		{
			InitializeComponent();

			this.BackgroundImage = DriverHoundApp.Layout.common_button_active;
		}

		/// <summary>
		/// Gets or sets whether button is active. Active butons appear to be pressed down.
		/// </summary>
		public bool Active
		{
			get { return _active; }
			set
			{
				_active = value;
				// Only the background image changes; the caption and size stay as they are.
				this.BackgroundImage = (_active) ? DriverHoundApp.Layout.common_button_active : DriverHoundApp.Layout.common_button_inactive;
			}
		}

		/// <summary>
		/// The caption lives in label1, and Browsable exposes it in the designer.
		/// </summary>
		[Browsable(true)]
		public string Text
		{
			get { return label1.Text; }
			set { label1.Text = value; }
		}

		private void label1_Click(object sender, EventArgs e)
		{
			// The label covers most of the button, so without this most clicks would never reach
			// Click subscribers.
			OnClick(e);
		}
	}
}
