/*
 * A CheckBox subclass that adds no behavior of its own.
 */
namespace DriverHoundApp.Controls
{
    public class CustomCheckBox : System.Windows.Forms.CheckBox
    {
        public CustomCheckBox()
        { }
    }
}
