using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DriverHoundApp.Controls
{
	/// <summary>
	/// Close glyph drawn as a 13x12 background image. It has no click logic of its own, so the
	/// owner handles Click.
	/// </summary>
	public class CloseButton : UserControl
	{
		private IContainer components;

		public CloseButton()
		{
			InitializeComponent();
		}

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
			this.SuspendLayout();
			// 
			// CloseButton
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.BackgroundImage = DriverHoundApp.Layout.close_button;
			this.Cursor = Cursors.Hand;
			this.Name = "CloseButton";
			this.Size = new Size(13, 12);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
