namespace Cytebex.DriverHound.UI.Tree {
	/// <summary>
	/// Check state of an ExtendedTreeNode; Mixed is a parent with both checked and unchecked
	/// children.
	/// </summary>
	public enum ExtendedCheckBoxState {
		Unchecked,
		Checked,
		Mixed
	}
}
