using System.Drawing;
using System.Windows.Forms;

namespace Cytebex.DriverHound.UI.Tree {
	/// <summary>
	/// Tree of ExtendedTreeNodes that draws its own rows: the plus/minus image in the node's indent
	/// column, then the check box image of the node's State, its icon, its text, and its link text
	/// at LinkOffset. A click on the check box image toggles the node.
	/// </summary>
	public class ExtendedTreeView : TreeView {
		private const int DefaultCheckBoxWidth = 16;

		public Image PlusImage { get; set; }
		public Image MinusImage { get; set; }
		public Image CheckBoxCheckedImage { get; set; }
		public Image CheckBoxUncheckedImage { get; set; }
		public Image CheckBoxMixedImage { get; set; }

		/// <summary>
		/// Space in pixels before the icon and before the text.
		/// </summary>
		public int IconsOffset { get; set; }

		/// <summary>
		/// The check boxes are this control's images, so the native ones stay off.
		/// </summary>
		public new bool CheckBoxes { get; set; }

		public ExtendedTreeView() {
			DrawMode = TreeViewDrawMode.OwnerDrawAll;
		}

		/// <summary>
		/// A checked node becomes unchecked, an unchecked or mixed one checked, and all its children
		/// follow it. Each parent above is then checked, unchecked or mixed after its children.
		/// </summary>
		public void ToggleCheckBoxState(ExtendedTreeNode node) {
			SetState(node, node.State == ExtendedCheckBoxState.Checked ? ExtendedCheckBoxState.Unchecked : ExtendedCheckBoxState.Checked);
			for (ExtendedTreeNode parent = node.Parent as ExtendedTreeNode; parent != null; parent = parent.Parent as ExtendedTreeNode) {
				parent.State = StateOfChildren(parent);
			}
			Invalidate();
		}

		private static void SetState(ExtendedTreeNode node, ExtendedCheckBoxState state) {
			node.State = state;
			foreach (TreeNode child in node.Nodes) {
				ExtendedTreeNode extended = child as ExtendedTreeNode;
				if (extended != null) {
					SetState(extended, state);
				}
			}
		}

		private static ExtendedCheckBoxState StateOfChildren(ExtendedTreeNode parent) {
			bool anyChecked = false;
			bool anyUnchecked = false;
			foreach (TreeNode child in parent.Nodes) {
				ExtendedTreeNode extended = child as ExtendedTreeNode;
				if (extended == null) {
					continue;
				}
				if (extended.State == ExtendedCheckBoxState.Mixed) {
					return ExtendedCheckBoxState.Mixed;
				}
				if (extended.State == ExtendedCheckBoxState.Checked) {
					anyChecked = true;
				} else {
					anyUnchecked = true;
				}
			}
			if (anyChecked && anyUnchecked) {
				return ExtendedCheckBoxState.Mixed;
			}
			return anyChecked ? ExtendedCheckBoxState.Checked : ExtendedCheckBoxState.Unchecked;
		}

		private int CheckBoxWidth {
			get {
				if (!CheckBoxes) {
					return 0;
				}
				return CheckBoxUncheckedImage != null ? CheckBoxUncheckedImage.Width : DefaultCheckBoxWidth;
			}
		}

		protected override void OnDrawNode(DrawTreeNodeEventArgs e) {
			ExtendedTreeNode node = e.Node as ExtendedTreeNode;
			if (node == null || e.Bounds.IsEmpty) {
				e.DrawDefault = true;
				base.OnDrawNode(e);
				return;
			}

			Graphics g = e.Graphics;
			Rectangle row = e.Bounds;
			using (Brush back = new SolidBrush(BackColor)) {
				g.FillRectangle(back, row);
			}

			int x = node.Level * Indent;
			if (node.Nodes.Count > 0) {
				DrawImage(g, node.IsExpanded ? MinusImage : PlusImage, x, row);
			}
			x += Indent;

			if (CheckBoxes) {
				Image box = node.State == ExtendedCheckBoxState.Checked ? CheckBoxCheckedImage
					: node.State == ExtendedCheckBoxState.Mixed ? CheckBoxMixedImage
					: CheckBoxUncheckedImage;
				DrawImage(g, box, x, row);
				x += CheckBoxWidth;
			}

			if (node.NodeIcon != null) {
				x += IconsOffset;
				DrawImage(g, node.NodeIcon, x, row);
				x += node.NodeIcon.Width;
			}
			x += IconsOffset;

			Font font = node.NodeFont ?? Font;
			if (node.WidthIsDirty) {
				node.Width = TextRenderer.MeasureText(g, node.Text, font).Width;
				node.WidthIsDirty = false;
			}
			Color color = node.ForeColor.IsEmpty ? ForeColor : node.ForeColor;
			TextRenderer.DrawText(g, node.Text, font, new Rectangle(x, row.Top, node.Width, row.Height), color,
				TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix);

			if (!string.IsNullOrEmpty(node.LinkText)) {
				Font linkFont = node.LinkFont ?? font;
				Size linkSize = TextRenderer.MeasureText(g, node.LinkText, linkFont);
				TextRenderer.DrawText(g, node.LinkText, linkFont, new Rectangle(node.LinkOffset, row.Top, linkSize.Width, row.Height), node.LinkColor,
					TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix);
			}
		}

		private static void DrawImage(Graphics g, Image image, int x, Rectangle row) {
			if (image != null) {
				g.DrawImage(image, x, row.Top + (row.Height - image.Height) / 2, image.Width, image.Height);
			}
		}

		protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e) {
			ExtendedTreeNode node = e.Node as ExtendedTreeNode;
			if (CheckBoxes && node != null && e.Button == MouseButtons.Left) {
				int left = (node.Level + 1) * Indent;
				if (e.X >= left && e.X < left + CheckBoxWidth) {
					ToggleCheckBoxState(node);
				}
			}
			base.OnNodeMouseClick(e);
		}
	}
}
