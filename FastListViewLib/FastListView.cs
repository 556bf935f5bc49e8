/*
 * Draws a vertically scrolling list of collapsible sections, taking section and item counts,
 * heights, drawing, cursors, tooltips and click handling from an IFastListViewDelegate. Prepare or
 * Update reads the section count from the delegate, and Recalculate sums header heights and
 * expanded item heights into totalHeight to size the scroll bar. The scroll bar's Value is the
 * content offset that painting and hit testing share. Paint walks the sections from the top, skips
 * those above the viewport, stops past the bottom and hands each visible header and item a point
 * in control coordinates. Mouse moves and clicks go through whereIsPoint, which maps a control
 * point to a header or an item with a local offset, and a timer delays item tooltips. Until
 * Prepare runs, sectionCount is 0, so nothing is drawn or hit.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace FastListViewLib
{
    public class FastListView : UserControl
    {
        /// <summary>
        /// Result of one hit test. Both flags start false and at most one is set. SectionIndex,
        /// ItemIndex and the local offsets mean something only when the matching flag is set, and
        /// LocalY is measured from the top of the header or item that was hit.
        /// </summary>
        private class PointFoundInfo
        {
            private bool fitsSectionHeader;
            private bool fitsSectionItem;
            private int sectionIndex;
            private int itemIndex;
            private int localX;
            private int localY;

            public int LocalX
            {
                get { return localX; }
                set { localX = value; }
            }

            public int LocalY
            {
                get { return localY; }
                set { localY = value; }
            }

            public bool FitsAnything
            {
                get { return fitsSectionHeader || fitsSectionItem; }
            }

            public bool FitsSectionHeader
            {
                get { return fitsSectionHeader; }
                set { fitsSectionHeader = value; }
            }

            public bool FitsSectionItem
            {
                get { return fitsSectionItem; }
                set { fitsSectionItem = value; }
            }

            public int SectionIndex
            {
                get { return sectionIndex; }
                set { sectionIndex = value; }
            }

            public int ItemIndex
            {
                get { return itemIndex; }
                set { itemIndex = value; }
            }
        }

        /// <summary>
        /// Supplies all layout and drawing. The mouse handlers, Prepare and Update check it for
        /// null, but Paint and Recalculate call it directly whenever sectionCount is above 0.
        /// </summary>
        IFastListViewDelegate delegate_;

        ToolTip toolTip = null;
        System.Windows.Forms.Timer toolTipTimer = null;
        /// <summary>
        /// Milliseconds added up by timer ticks toward the 300 ms tooltip delay. It goes back to 0
        /// when the tooltip fires.
        /// </summary>
        int toolTipTimerValue = 0;

        /// <summary>
        /// Section and item that the pending or shown tooltip belongs to. A value of -1 in either
        /// means no item.
        /// </summary>
        int toolTipSection = 0;
        int toolTipItem = 0;



        /********************************************************/
        /**** Workspace                                         */
        bool[] isExpanded = null;

        /// <summary>
        /// Full content height in pixels: every section header plus the items of expanded sections.
        /// Recalculate sets it.
        /// </summary>
        int totalHeight = 0;
        /// <summary>
        /// Copied from the delegate by Prepare and Update. It bounds every loop over isExpanded and
        /// the delegate's sections.
        /// </summary>
        int sectionCount = 0;

        private VScrollBar scrollBar;
        private IContainer components = null;


        /// <summary>
        /// Starting both tooltip indices at -1 means the first hovered item always counts as new.
        /// MouseWheel is hooked here because InitializeComponent does not wire it.
        /// </summary>
        public FastListView()
        {
            InitializeComponent();

            //// Double buffering
            this.DoubleBuffered = true;

            this.toolTipSection = -1;
            this.toolTipItem = -1;

            this.toolTipTimer = new System.Windows.Forms.Timer();
            this.toolTip = new ToolTip();

            this.toolTipTimer.Tick += new EventHandler(toolTipTimer_Tick);

            MouseWheel += new MouseEventHandler(FastListView_MouseWheel);
        }

        void FastListView_MouseWheel(object sender, MouseEventArgs e)
        {
            // A positive Delta (wheel up) lowers Value and scrolls toward the top. For example, a
            // Delta of 120 at Value 50 gives 38, a 12 px step.
            int value = -e.Delta / 10 + scrollBar.Value;

            // Clamps the new offset to the range 0 to Maximum, so the wheel can never scroll past
            // the content.
            if (value < 0)
            {
                scrollBar.Value = 0;
            }
            else if (value > scrollBar.Maximum)
            {
                scrollBar.Value = scrollBar.Maximum;
            }
            else
            {
                scrollBar.Value = value;
            }


            // Setting Value in code does not raise the bar's Scroll event, so the repaint is
            // requested here.
            Invalidate();
        }





        public IFastListViewDelegate Delegate
        {
            get { return delegate_; }
            set { delegate_ = value; }
        }



        /// <summary>
        /// Walks the sections in content coordinates and adds up current_y the same way Recalculate
        /// adds up totalHeight. It returns at the first header or item that contains y. If none
        /// does, both flags come back false.
        /// </summary>
        private PointFoundInfo whereIsPoint(int x, int y)
        {
            PointFoundInfo result = new PointFoundInfo();
            result.FitsSectionHeader = false;
            result.FitsSectionItem = false;


            // Adds the scroll offset to turn the control y into a content y, the same coordinate
            // space as current_y.
            y = y + scrollBar.Value;
 
            int current_y = 0;


            for (int i = 0; i < sectionCount; i++)
            {
                // Sections only grow downward, so once a section starts below y, no later section
                // can contain the point.
                if (current_y <= y)
                {
                    if (current_y <= y && current_y + Delegate.SectionTitleHeightForSection(this, i) > y)
                    {
                        result.SectionIndex = i;
                        result.FitsSectionHeader = true;
                        result.LocalX = x;
                        result.LocalY = y - current_y;
                        return result;
                    }

                    current_y = current_y + Delegate.SectionTitleHeightForSection(this, i);

                    if (isExpanded[i])
                    {
                        // The header hit test failed, so y is at or below current_y here. For
                        // example, with a 20 px header, 18 px items and a point 60 px below the
                        // section start, (60 - 20) / 18 gives item 2 with LocalY 4. An index at or
                        // past ItemsInSection means the point lies below this section.
                        int index = (y - current_y) / Delegate.ItemHeightInSection(this, i);

                        if (index >= 0 && index < Delegate.ItemsInSection(this, i))
                        {
                            result.FitsSectionItem = true;
                            result.SectionIndex = i;
                            result.ItemIndex = index;
                            result.LocalX = x;
                            result.LocalY = y - current_y - Delegate.ItemHeightInSection(this, i) * index;
                            return result;
                        }



                        // Skips this section's whole item block. A collapsed section adds only its
                        // header height.
                        current_y = current_y + Delegate.ItemHeightInSection(this, i) * Delegate.ItemsInSection(this, i);
                    }
                }
                else
                {
                    break;
                }
            }


            return result;
        }


        /// <summary>
        /// Uses the same layout as Recalculate and draws only what overlaps the visible band from
        /// Value to Value plus Height. current_y stays in content coordinates, and each draw point
        /// subtracts Value.
        /// </summary>
        private void FastListView_Paint(object sender, PaintEventArgs e)
        {
            int current_y = 0;

            for (int i = 0; i < sectionCount; i++)
            {
                int begin_y = current_y;

                // A section that starts below the visible bottom ends painting, since every later
                // section lies lower still.
                if (current_y > scrollBar.Value + Height)
                    return;

                int titleBottom = current_y + Delegate.SectionTitleHeightForSection(this, i);

                int endSection = titleBottom;

                if (isExpanded[i])
                {
                    endSection = endSection + Delegate.ItemHeightInSection(this, i) * Delegate.ItemsInSection(this, i);
                }

                // The whole section, items included, ends above the top, so current_y advances
                // past it without drawing.
                if (endSection < scrollBar.Value)
                {
                    current_y += Delegate.SectionTitleHeightForSection(this, i);

                    if (isExpanded[i])
                    {
                        current_y += Delegate.ItemHeightInSection(this, i) * Delegate.ItemsInSection(this, i);
                    }
                }
                else
                { 
                  int index = 0;
                  int skippedAbove = 0;


                  ///// Draw Section Titile
                  if (titleBottom > scrollBar.Value)
                  {
                    // The header is at least partly visible. Its y may be negative when it is cut
                    // off at the top.
                    Delegate.DrawSectionTitleForSection(this, i, e.Graphics, new Point(0, begin_y - scrollBar.Value));

                    current_y += Delegate.SectionTitleHeightForSection(this, i);
                    index = 0;
                  }
                  else
                  {
                    current_y += Delegate.SectionTitleHeightForSection(this, i);


                    // The header has scrolled out of view, so skip the items that lie wholly above
                    // the top. For example, with titleBottom 100, scroll 150 and 20 px items, delta is 50
                    // and index is 2. Item 2 starts at content y 140 and is drawn at -10, partly
                    // visible.
                    int delta = scrollBar.Value - titleBottom;

                    index = delta / Delegate.ItemHeightInSection(this, i);

                    current_y += (index) * Delegate.ItemHeightInSection(this, i);

                    skippedAbove = index;
                  }






                  // Counts the items actually drawn, so the step below can account for the rest.
                  int realCount = 0;


                  if (isExpanded[i])
                  {
                    for (int j = index; j < Delegate.ItemsInSection(this, i); j++)
                    {
                      // Stops at the first item that starts below the visible bottom.
                      if (current_y > scrollBar.Value + Height)
                        break;
                        
                      Delegate.DrawItem(this, i, j, e.Graphics, new Point(0, current_y - scrollBar.Value));
                      current_y += Delegate.ItemHeightInSection(this, i);
                      realCount++;
                    }

                    // Steps over the items that were not drawn, both those skipped above (skippedAbove)
                    // and those cut off below. This keeps current_y aligned with the next section.
                    // With 10 items, skippedAbove 2 and 5 drawn, it adds 3 item heights.
                    current_y += (Delegate.ItemsInSection(this, i) - realCount - skippedAbove) * Delegate.ItemHeightInSection(this, i);
                  } 
                }
            }
        }


        /// <summary>
        /// Each expand-state change recomputes the height, resizes the scroll bar and repaints.
        /// sectionIndex must be below the length of the isExpanded array, or the access throws.
        /// </summary>
        public void ExpandSection(int sectionIndex)
        {
            isExpanded[sectionIndex] = true;
            Recalculate();
        }

        /// <summary>
        /// Collapses the section, so only its header takes up space.
        /// </summary>
        public void InpandSection(int sectionIndex)
        {
            isExpanded[sectionIndex] = false;
            Recalculate();
        }

        public bool IsExpanded(int sectionIndex)
        {
            return isExpanded[sectionIndex];
        }

        /// <summary>
        /// Flips the section between expanded and collapsed and recomputes the layout.
        /// </summary>
        public void ChangeExpandState(int sectionIndex)
        {
            isExpanded[sectionIndex] = !isExpanded[sectionIndex];
            Recalculate();
        }

        /// <summary>
        /// The indices are not used. Heights are recomputed from the delegate's current item
        /// counts, while sectionCount is reread only by Prepare and Update.
        /// </summary>
        public void RemoveItem(int sectionIndex, int itemIndex)
        {
            Recalculate();
        }

        public void RemoveSection(int sectionIndex)
        {
            Recalculate();
        }



        /// <summary>
        /// Does nothing while Delegate is null. Otherwise it reads the section count, allocates a
        /// fresh isExpanded array with every section collapsed, and recomputes the layout.
        /// </summary>
        public void Prepare()
        {
            if (Delegate != null)
            {
                sectionCount = Delegate.SectionCountForListView(this);

                isExpanded = new bool[sectionCount];

                for (int i = 0; i < sectionCount; i++)
                {
                    isExpanded[i] = false;
                }

                Recalculate();
            }
        }

        /// <summary>
        /// Unlike Prepare, it keeps the isExpanded array and its states from the last Prepare and
        /// only rereads the section count.
        /// </summary>
        public void Update()
        {
            if (Delegate != null)
            {
                sectionCount = Delegate.SectionCountForListView(this);

                Recalculate();
            }
        }


        /// <summary>
        /// Must run after any change to counts, heights, expand state or control height, since
        /// painting and hit testing read the scroll bar it sizes.
        /// </summary>
        private void Recalculate()
        {
            totalHeight = 0;

            for (int i = 0; i < sectionCount; i++)
            {
                totalHeight += Delegate.SectionTitleHeightForSection(this, i);

                if (isExpanded[i])
                {
                    totalHeight += Delegate.ItemHeightInSection(this, i) * Delegate.ItemsInSection(this, i);
                }
            }


            // Maximum is the amount by which the content overflows the control, plus a 5 px
            // margin. For example, 1000 px of content in a 410 px control gives 595. When
            // everything fits, the bar is hidden and its Maximum, and so its Value and what the
            // wheel can reach, drops to 0.
            int maximum = totalHeight - this.Height + 5;


            if (maximum > 0)
            {
                scrollBar.Show();

                scrollBar.Maximum = maximum;
            }
            else
            {
                scrollBar.Hide();

                scrollBar.Maximum = 0;
            }

            this.Invalidate();
        }

        /// <summary>
        /// Dragging or clicking the bar changes Value, and Value shifts every drawn element, so the
        /// whole control is repainted.
        /// </summary>
        private void scrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            this.Invalidate();
        }

        /// <summary>
        /// The overflow, and so the scroll bar Maximum, depends on Height.
        /// </summary>
        private void FastListView_Resize(object sender, EventArgs e)
        {
            Recalculate();
        }



        /// <summary>
        /// Each tick adds Interval to the counter until it reaches 300. The next tick then stops
        /// the timer, resets the counter and shows the delegate's text for the remembered item at
        /// the current mouse position for 2000 ms. With a 100 ms interval, the counter reads 100,
        /// 200, then 300, and the fourth tick shows the tooltip. Null text shows nothing, and
        /// exceptions are written to the console and swallowed.
        /// </summary>
        void toolTipTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (toolTipTimerValue < 300)
                    toolTipTimerValue += this.toolTipTimer.Interval;
                else
                {
                    this.toolTipTimer.Enabled = false;
                    this.toolTipTimer.Stop();

                    this.toolTipTimerValue = 0;

                    if (this.toolTipItem != -1 && this.toolTipSection != -1)
                    {
                        Point mouse = this.PointToClient(Control.MousePosition);

                        string tooltipText = Delegate.TooltipForItem(this, this.toolTipSection, this.toolTipItem);

                        if (tooltipText != null)
                        {
                            toolTip.Show(tooltipText, this, mouse, 2 * 1000);
                        }
                    }
                }
            } catch (Exception exc) { Console.WriteLine(exc.Message); }
        }

        /// <summary>
        /// Starts the tooltip delay for a newly hovered item. Moving within the same item does not
        /// restart it. While a delay is running, moving to another item is ignored, and the
        /// remembered item keeps the one that started the delay.
        /// </summary>
        private void mouseMoveInItem(FastListView view, int sectionIndex, int itemIndex, Point point)
        {
            try
            {
                if (sectionIndex == -1 || itemIndex == -1)
                    return;


                // && binds tighter than ||, so this returns when the item is unchanged or when the
                // timer is already running.
                if (toolTipSection == sectionIndex && toolTipItem == itemIndex || toolTipTimer.Enabled)
                    return;


                toolTipSection = sectionIndex;
                toolTipItem = itemIndex;

                this.toolTipTimer.Start();
                this.toolTipTimer.Enabled = true;
            }
            catch (Exception exc) { Console.WriteLine(exc.Message); }
        }

        /// <summary>
        /// Asks the delegate for the cursor over a header or item. The item tooltip delay starts
        /// only where the delegate allows it.
        /// </summary>
        private void FastListView_MouseMove(object sender, MouseEventArgs e)
        {
            if (Delegate != null)
            {
                PointFoundInfo info = whereIsPoint(e.X, e.Y);

                if (info.FitsSectionHeader)
                {
                    this.Cursor = Delegate.CursorForPointInSectionHeader(this, info.SectionIndex, new Point(info.LocalX, info.LocalY));
                }

                if (info.FitsSectionItem)
                {
                    this.Cursor = Delegate.CursorForPointInItem(this, info.SectionIndex, info.ItemIndex, new Point(info.LocalX, info.LocalY));

                    if (Delegate.ShowTooltipInItem(this, info.SectionIndex, info.ItemIndex, new Point(info.LocalX, info.LocalY)))
                    {
                        mouseMoveInItem(this, info.SectionIndex, info.ItemIndex, new Point(info.LocalX, info.LocalY));
                    }
                }
                else
                {
                    // The pointer is over a header or empty space, not over an item. Forgetting
                    // the item, stopping the timer and hiding the tooltip make the next item
                    // entered count as new.
                    toolTipSection = -1;
                    toolTipItem = -1;

                    this.toolTipTimer.Enabled = false;
                    this.toolTipTimer.Stop();

                    toolTip.Hide(this);
                }
            }
        }

        /// <summary>
        /// Forwards a click to the delegate with the section, item and offset local to the header
        /// or item that was hit. Clicks on empty space do nothing.
        /// </summary>
        private void FastListView_MouseClick(object sender, MouseEventArgs e)
        {
            if (Delegate != null)
            {
                PointFoundInfo info = whereIsPoint(e.X, e.Y);

                if (info.FitsSectionHeader)
                {
                    Delegate.MouseClickInSectionHeader(this, info.SectionIndex, new Point(info.LocalX, info.LocalY));
                }

                if (info.FitsSectionItem)
                {
                    Delegate.MouseClickInItem(this, info.SectionIndex, info.ItemIndex, new Point(info.LocalX, info.LocalY));
                }
            }
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        private void FastListView_Scroll(object sender, ScrollEventArgs e)
        {
            MessageBox.Show("123");
        }

        /// <summary>
        /// Disposes the designer container when there is one, then lets the base class release the
        /// control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the scroll bar anchored top, bottom and right, so it keeps to the right edge and
        /// follows the control's height. It also wires the paint, mouse, scroll and resize handlers
        /// to this control.
        /// </summary>
        private void InitializeComponent()
        {
            this.scrollBar = new VScrollBar();
            this.SuspendLayout();
            // 
            // scrollBar
            // 
            this.scrollBar.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            this.scrollBar.Location = new Point(561, 0);
            this.scrollBar.Name = "scrollBar";
            this.scrollBar.Size = new Size(16, 410);
            this.scrollBar.TabIndex = 0;
            this.scrollBar.Scroll += new ScrollEventHandler(this.scrollBar_Scroll);
            // 
            // FastListView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.scrollBar);
            this.Name = "FastListView";
            this.Size = new Size(577, 410);
            this.Paint += new PaintEventHandler(this.FastListView_Paint);
            this.MouseMove += new MouseEventHandler(this.FastListView_MouseMove);
            this.Scroll += new ScrollEventHandler(this.FastListView_Scroll);
            this.MouseClick += new MouseEventHandler(this.FastListView_MouseClick);
            this.Resize += new EventHandler(this.FastListView_Resize);
            this.ResumeLayout(false);
        }
    }
}
