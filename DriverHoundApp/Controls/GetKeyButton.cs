using System.ComponentModel;
using System.Windows.Forms;
using Cytebex.DriverHound.Configuration;
namespace DriverHoundApp.Controls
{
	/// <summary>
	/// Image-only control fixed at 318 by 52 pixels with auto-scaling off.
	/// </summary>
	public class GetKeyButton : UserControl
	{
		public GetKeyButton()
		{
			InitializeComponent();
			
			// Set after InitializeComponent because the designer leaves the background empty; with
			// no text of its own, the image is the whole button.
			this.BackgroundImage = DriverHoundApp.Layout.getLicenseKey;
		}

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
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// GetKeyButton
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "GetKeyButton";
			this.Size = new System.Drawing.Size(318, 52);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
