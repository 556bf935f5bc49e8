/*
 * A clickable menu entry: a label over a background image that Active swaps between the active and
 * inactive pictures. The label's clicks are passed on as clicks of the whole control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DriverHoundApp.Content;
using DriverHoundApp.Properties;
using Cytebex.DriverHound.UI;
using Cytebex.Utils.UILib;

namespace DriverHoundApp.Navigation
{
	public class LeftMenuButton : UserControl
	{
		private IContainer components;

		protected LabelEx label1;

		private bool _active;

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
			label1 = new LabelEx();
			SuspendLayout();
			label1.BackColor = Color.Transparent;
			label1.Font = new Font("Myriad Web Pro", 14f, FontStyle.Bold, GraphicsUnit.Point);
			label1.ForeColor = Color.FromArgb(1, 101, 71);
			label1.Location = new Point(18, 4);
			label1.Name = "label1";
			label1.Size = new Size(140, 23);
			label1.TabIndex = 0;
			label1.Text = "label1";
			label1.TextAlign = ContentAlignment.MiddleLeft;
			label1.Click += new EventHandler(label1_Click);
			AutoScaleMode = AutoScaleMode.None;
			BackgroundImage = DriverHoundApp.Layout.left_button_inactive;
			base.Controls.Add(label1);
			Cursor = Cursors.Hand;
			base.Name = "LeftMenuButton";
			base.Size = new Size(161, 28);
			ResumeLayout(false);
		}

		public LeftMenuButton()
		{
			InitializeComponent();
		}

		public bool Active
		{
			get
			{
				return _active;
			}
			set
			{
				_active = value;
				BackgroundImage = (_active ? DriverHoundApp.Layout.left_button_active : DriverHoundApp.Layout.left_button_inactive);
			}
		}

		/// <summary>
		/// Hides the control's own Text, so the caption lives only in label1.
		/// </summary>
		public string Text
		{
			get
			{
				return label1.Text;
			}
			set
			{
				label1.Text = value;
			}
		}

		private void label1_Click(object sender, EventArgs e)
		{
			// Without this, clicks on the label would not reach handlers on the button, because
			// the label covers most of it.
			OnClick(e);
		}
	}
}
