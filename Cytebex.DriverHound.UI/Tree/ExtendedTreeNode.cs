/*
 * A TreeNode that also carries link text, font and color, an icon, a width, a check state and a
 * string Value. Every constructor calls Intialize, which sets WidthIsDirty to true and State to
 * Unchecked.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Cytebex.DriverHound.UI.Tree {
	public class ExtendedTreeNode : TreeNode {
		public int LinkOffset {
			get;
			set;
		}
		public string LinkText {
			get;
			set;
		}
		public Font LinkFont { 
			get; 
			set; 
		}
		public Color LinkColor { 
			get; 
			set; 
		}
		public Image NodeIcon { 
			get; 
			set; 
		}
		public int Width { 
			get; 
			set; 
		}
		public ExtendedCheckBoxState State { 
			get; 
			set; 
		}
		internal bool WidthIsDirty { 
			get; 
			set; 
		}
		public string Value { 
			get; 
			set; 
		}

		public ExtendedTreeNode() : base() {
			Intialize();
		}
		public ExtendedTreeNode(string text) : base(text) {
			Intialize();
		}
		public ExtendedTreeNode(string text, string value) : base(text) {
			Intialize();
			Value = value;
		}
		/// <summary>
		/// Intialize runs first and the icon and value are set afterwards, so they are left as
		/// given.
		/// </summary>
		public ExtendedTreeNode(string text, string value, Image icon) : base(text) {
			Intialize();
			NodeIcon = icon;
			Value = value;
		}

		private void Intialize() {
			WidthIsDirty = true;
			State = ExtendedCheckBoxState.Unchecked;
		}
	}
}
