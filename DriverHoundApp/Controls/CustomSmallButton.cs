using System.Drawing;

namespace DriverHoundApp.Controls
{
    /// <summary>
    /// A CustomButton of 100 by 28 pixels on the small button image.
    /// </summary>
    public class CustomSmallButton : CustomButton
    {
        public CustomSmallButton()
        {
            Size = new Size(100, 28);
            label1.Size = new Size(94, 23);
            BackgroundImage = DriverHoundApp.Layout.smallButton;
        }
    }
}
