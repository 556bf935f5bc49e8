/*
 * A fixed 109 by 37 pixel control with a hand cursor that only draws the back-button image from
 * the layout resources; it has no click handling of its own.
 */
using System.Windows.Forms;
using System.Drawing;
using DriverHoundApp.Properties;
using System.ComponentModel;

namespace DriverHoundApp.Controls
{
	public class BackButton : UserControl
	{
		#region Private variables

		private System.ComponentModel.IContainer components;

		#endregion

		#region Construction / destruction

		#endregion

		#region Overridden technical methods

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// BackButton
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackgroundImage = DriverHoundApp.Layout.back_button;
			this.Cursor = System.Windows.Forms.Cursors.Hand;
			this.Name = "BackButton";
			this.Size = new System.Drawing.Size(109, 37);
			this.ResumeLayout(false);
		}

		#endregion

		#region Overridden methods

		public BackButton()
		{
			InitializeComponent();
		}

		#endregion

	}
}
