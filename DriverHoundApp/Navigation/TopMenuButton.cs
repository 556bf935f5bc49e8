using System.Drawing;

namespace DriverHoundApp.Navigation
{
	/// <summary>
	/// A menu button of the top strip: a LeftMenuButton 100 pixels wide with its caption centred
	/// in white, drawn on the top button images.
	/// </summary>
	public class TopMenuButton : LeftMenuButton
	{
		public TopMenuButton()
		{
			Size = new Size(100, 28);
			label1.Location = new Point(0, 3);
			label1.Size = new Size(100, 23);
			label1.Font = new Font("Myriad Web Pro", 11f, FontStyle.Bold, GraphicsUnit.Point);
			label1.ForeColor = Color.White;
			label1.TextAlign = ContentAlignment.MiddleCenter;
			Active = false;
		}

		public new bool Active
		{
			get { return base.Active; }
			set
			{
				base.Active = value;
				BackgroundImage = (value ? DriverHoundApp.Layout.top_button_active : DriverHoundApp.Layout.top_button_inactive);
			}
		}
	}
}
