using Cytebex.DriverHound.UI;

namespace DriverHoundApp.Controls
{
    /// <summary>
    /// The plain text label of the settings and information screens; each sets its own font.
    /// </summary>
    public class CustomLabel : LabelEx
    {
    }
}
