using System.Windows.Forms;

namespace Cytebex.DriverHound.UI {
	/// <summary>
	/// The label of the DriverHound screens; it adds nothing to a Label and is the base of their
	/// links.
	/// </summary>
	public class LabelEx : Label {
	}
}
