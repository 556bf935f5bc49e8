/*
 * Drives a FastListView in a real 300 by 200 form with synthetic wheel and click events, checking
 * that a section collapsed after a scroll shows its title at the top again and passes a click
 * there to the delegate's header handler. Input routes raw mouse events into the control's
 * protected handlers, and Sections supplies fixed sizes and records which section titles were
 * clicked.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FastListViewLib;
using Xunit;

namespace DriverHound.Tests
{
    public class FastListViewTests
    {
        [Fact]
        public void AListCollapsedToFitAfterAScrollShowsAndTakesClicksOnItsFirstTitle()
        {
            var sections = new Sections();
            using (var form = new Form { ClientSize = new Size(300, 200) })
            {
                // The delegate supplies every size the list lays out, so it is assigned before the
                // control is shown and prepared.
                var list = new Input { Dock = DockStyle.Fill, Delegate = sections };
                form.Controls.Add(list);
                form.Show();
                // The list is prepared and its one section expanded before scrolling, so the wheel
                // acts on the full 820 px content (a 20 px title plus 40 items of 20 px).
                list.Prepare();
                list.ExpandSection(0);

                // 40 items of 20 px overflow the 200 px list: scroll down, then fold them away.
                list.Wheel(-1200);
                // After this call only the 20 px title is left, which fits in the 200 px list, so
                // the earlier scroll offset must stop applying.
                list.InpandSection(0);
                // One more downward notch on content that already fits must leave the view at its
                // top.
                list.Wheel(-120);
                // y = 15 lies inside the title band from 0 to 20 px, so a header click is the only
                // one expected.
                list.ClickAt(10, 15);

                Assert.Equal(new[] { 0 }, sections.ClickedTitles);
            }
        }

        /// <summary>A user's wheel and clicks on the list.</summary>
        private class Input : FastListView
        {
            /// <summary>
            /// Negative deltas scroll down and 120 is one wheel notch, so -1200 is ten notches; the
            /// pointer stays at (10, 10) inside the list.
            /// </summary>
            public void Wheel(int delta)
            {
                OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, 10, 10, delta));
            }

            public void ClickAt(int x, int y)
            {
                OnMouseClick(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            }
        }

        /// <summary>One section with a 20 px title and 40 items of 20 px.</summary>
        private class Sections : IFastListViewDelegate
        {
            /// <summary>
            /// Filled by MouseClickInSectionHeader in click order; the test expects exactly one
            /// entry, for section 0.
            /// </summary>
            public readonly List<int> ClickedTitles = new List<int>();

            public int SectionCountForListView(FastListView view) { return 1; }
            public int SectionTitleHeightForSection(FastListView view, int sectionIndex) { return 20; }
            public void DrawSectionTitleForSection(FastListView view, int sectionIndex, Graphics whereToDraw, Point topleft) { }
            public int ItemsInSection(FastListView view, int sectionIndex) { return 40; }
            public int ItemHeightInSection(FastListView view, int sectionIndex) { return 20; }
            public void DrawItem(FastListView view, int sectionIndex, int itemIndex, Graphics whereToDraw, Point topleft) { }
            public string TooltipForItem(FastListView view, int sectionIndex, int itemIndex) { return null; }
            public Cursor CursorForPointInSectionHeader(FastListView view, int sectionIndex, Point point) { return null; }
            public Cursor CursorForPointInItem(FastListView view, int sectionIndex, int itemIndex, Point point) { return null; }
            public void MouseClickInSectionHeader(FastListView view, int sectionIndex, Point point) { ClickedTitles.Add(sectionIndex); }
            public void MouseClickInItem(FastListView view, int sectionIndex, int itemIndex, Point point) { }
            public bool ShowTooltipInItem(FastListView view, int sectionIndex, int itemIndex, Point point) { return false; }
        }
    }
}
