/*
 * Draws a progress bar behind the background of selected rows in a DataGridView. Assigning
 * AssociatedGrid hooks that grid's RowPrePaint event. For each row in Rows that paints while
 * Progress is not 100, the handler paints a filled box, an arrow strip and a border itself, and
 * leaves only cell content to the grid. Changing Progress makes each row in Rows that IsRowVisible
 * reports as shown paint again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.Collections.Generic;

namespace Cytebex.DriverHound.UI {
	public class RowProgressBar : Component {
		private const int BorderWidth = 1;
		private DataGridView _associatedGrid;
		private int _progress;

		[Category("Behaviour")]
		public DataGridView AssociatedGrid {
			get { return _associatedGrid; }
			set {
				// The grid assigned before stops painting the bar.
				if (_associatedGrid != null) {
					_associatedGrid.RowPrePaint -= AssociatedGrid_RowPrePaint;
				}
				_associatedGrid = value;
				_associatedGrid.RowPrePaint += AssociatedGrid_RowPrePaint;
			}
		}

		[Browsable(false)]
		public IEnumerable<DataGridViewRow> Rows { get; set; }

		[Category("Behaviour")]
		public int Progress {
			get { return _progress; }
			set {
				if (_progress == value) {
					return;
				}
				_progress = value;
				ForceRowsRepaint();
			}
		}

		[Category("Appearence")]
		public Color BoxColor { get; set; }

		[Category("Appearence")]
		public Color ArrowColor { get; set; }

		[Category("Appearence")]
		public int ArrowWidth { get; set; }

		public RowProgressBar() {
			BoxColor = Color.FromArgb(255, 255, 224, 161);
			ArrowColor = Color.FromArgb(255, 255, 203, 99);
			ArrowWidth = 3;
		}

		private void ForceRowsRepaint() {
			if (Rows == null) {
				return;
			}

			foreach (var row in Rows) {
				bool partiallyDisplayed;
				// Rows that are entirely off screen are skipped, so a progress change only
				// repaints rows the user can see.
				var isVisible = IsRowVisible(row.Index, out partiallyDisplayed);
				if (!isVisible && !partiallyDisplayed) {
					continue;
				}

				// Setting a different color and then the old one makes the grid redraw the row,
				// while the row's style ends up unchanged.
				var backColor = row.DefaultCellStyle.BackColor;
				row.DefaultCellStyle.BackColor = BoxColor;
				row.DefaultCellStyle.BackColor = backColor;
			}
		}

		void AssociatedGrid_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e) {
			if (Rows == null) {
				return;
			}

			// Rows is matched against the grid's own row objects, so rows outside Rows paint
			// normally.
			if (!Rows.Contains(AssociatedGrid.Rows[e.RowIndex])) {
				return;
			}

			// At 100 the row is painted normally, so the bar disappears once the task is done.
			if(Progress == 100) {
				return;
			}

			// Only the cell content is left for the grid to draw, so the background, selection and
			// borders come from the fills below.
			e.PaintParts = DataGridViewPaintParts.ContentForeground;

            // For a row 201 wide at Progress 50, this gives (200 / 100) * 50 - 3 = 97. At Progress
            // 0 it gives -3, which is clamped to 0.
            int progress = (int)(((e.RowBounds.Width - BorderWidth) / 100.0) * Progress - ArrowWidth);
            if (progress < 0) {
                progress = 0;
            }

            var boxRect = new Rectangle(e.RowBounds.X, e.RowBounds.Y + BorderWidth, progress + BorderWidth, e.RowBounds.Height);
            var arrowRect = new Rectangle(e.RowBounds.X + progress, e.RowBounds.Y + BorderWidth, ArrowWidth, e.RowBounds.Height);
            using (Brush bgBrush = new SolidBrush(AssociatedGrid.DefaultCellStyle.BackColor)) {
                // Starts one pixel left of the arrow and fills the rest of the row with the grid's
                // default back color.
                var bgRect = new Rectangle(arrowRect.X - 1, arrowRect.Y, e.RowBounds.Width - progress, arrowRect.Height);
                e.Graphics.FillRectangle(bgBrush, bgRect);
            }
            using (Brush brush = new SolidBrush(BoxColor))
                e.Graphics.FillRectangle(brush, boxRect);

            using (Brush arrowBrush = new SolidBrush(ArrowColor))
                e.Graphics.FillRectangle(arrowBrush, arrowRect);

            using (var bottomLinePen = new Pen(AssociatedGrid.GridColor, BorderWidth)) {
                e.Graphics.DrawRectangle(bottomLinePen, e.RowBounds);
            }
		}

		/// <summary>
		/// Returns whether the row's display rectangle meets the grid's display area. The row
		/// counts as partial when the grid shows a partial row and this row is the last one or the
		/// next row is not shown. Any exception gives false for both.
		/// </summary>
		bool IsRowVisible(int rowIndex, out bool partiallyDisplayed) {
			try {
				var displayRect = AssociatedGrid.DisplayRectangle;
				var rowRect = AssociatedGrid.GetRowDisplayRectangle(rowIndex, false);
				var displayed = displayRect.IntersectsWith(rowRect);
				var multipleRowsDisplayed = AssociatedGrid.DisplayedRowCount(true) != AssociatedGrid.DisplayedRowCount(false);
				partiallyDisplayed = multipleRowsDisplayed && displayed
					&& (rowIndex == AssociatedGrid.RowCount - 1 || !displayRect.IntersectsWith(AssociatedGrid.GetRowDisplayRectangle(rowIndex + 1, false)));
				return displayed;
			}
			catch {
				partiallyDisplayed = false;
				return false;
			}
		}
	}
}
