/*
 * Finds devices that have a current driver, either by scanning the machine through the
 * DeviceScanner singleton or by importing an index file, and lists them in a grid that can have a
 * check column. StartScan hands the choice to a BackgroundWorker. DoWork rebuilds FoundDrivers off
 * the UI thread, and RunWorkerCompleted then rebuilds the columns and rows, fills CheckedDrivers
 * and raises ScanCompleted. After that, grid events keep SelectedDrivers and CheckedDrivers in
 * step with the selection and the check cells, and each one looks up FoundDrivers by row index.
 * During a device scan, a floating status label on the first open form shows scanner progress
 * through Invoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using CommonUtils;
using Cytebex.DriverHound.CommonEntities;
using Cytebex.DriverHound.CommonEntities.Devices;
using Cytebex.DriverHound.DataHolder.DataAccess;
using Cytebex.DriverHound.DriverManagement;
using Cytebex.DriverHound.DriverStore;
using Cytebex.DriverHound.Index;
using Cytebex.Utils.Log;
using Device = Cytebex.DriverHound.DriverStore.Device;

namespace Cytebex.DriverHound.UI.Scan
{
    /// <summary>
    /// Runs the device scan or index import on a BackgroundWorker and fills the grid on the UI
    /// thread. Rows are added in FoundDrivers order, so a row index equals its list index.
    /// </summary>
    public class ScanDriversControl : UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.ComponentModel.BackgroundWorker scanWorker;
        private System.Windows.Forms.DataGridView grid;
        private System.Windows.Forms.CheckBox cbSelectAll;
        /// <summary>
        /// Backing field for SelectedDrivers. All reads go through the property, so a null stored
        /// here is replaced by a new list.
        /// </summary>
        private List<ScanDriverItem> _selectedDrivers;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle columnHeadersCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowHeadersCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowsCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.scanWorker = new System.ComponentModel.BackgroundWorker();
            this.grid = new System.Windows.Forms.DataGridView();
            this.cbSelectAll = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            this.scanWorker.WorkerReportsProgress = true;
            this.scanWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.scanWorker_DoWork);
            this.scanWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.scanWorker_RunWorkerCompleted);
            this.grid.AllowUserToAddRows = false;
            this.grid.AllowUserToDeleteRows = false;
            this.grid.AllowUserToResizeColumns = false;
            this.grid.AllowUserToResizeRows = false;
            this.grid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.grid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.grid.BackgroundColor = System.Drawing.Color.White;
            this.grid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.grid.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SunkenHorizontal;
            this.grid.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            columnHeadersCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            columnHeadersCellStyle.BackColor = System.Drawing.Color.FromArgb(241, 241, 241);
            columnHeadersCellStyle.Font = new System.Drawing.Font("Myriad Web Pro", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            columnHeadersCellStyle.ForeColor = System.Drawing.Color.FromArgb(0, 101, 71);
            columnHeadersCellStyle.Padding = new System.Windows.Forms.Padding(5);
            columnHeadersCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            columnHeadersCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            columnHeadersCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grid.ColumnHeadersDefaultCellStyle = columnHeadersCellStyle;
            this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grid.EnableHeadersVisualStyles = false;
            this.grid.GridColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.grid.Location = new System.Drawing.Point(1, 1);
            this.grid.MultiSelect = false;
            this.grid.Name = "grid";
            this.grid.ReadOnly = true;
            this.grid.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            rowHeadersCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            rowHeadersCellStyle.BackColor = System.Drawing.SystemColors.Control;
            rowHeadersCellStyle.Font = new System.Drawing.Font("Myriad Web Pro", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            rowHeadersCellStyle.ForeColor = System.Drawing.Color.FromArgb(0, 101, 71);
            rowHeadersCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            rowHeadersCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            rowHeadersCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grid.RowHeadersDefaultCellStyle = rowHeadersCellStyle;
            this.grid.RowHeadersVisible = false;
            this.grid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            rowsCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            rowsCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            rowsCellStyle.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.grid.RowsDefaultCellStyle = rowsCellStyle;
            this.grid.RowTemplate.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.grid.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.grid.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.grid.RowTemplate.DefaultCellStyle.Padding = new System.Windows.Forms.Padding(3);
            this.grid.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.White;
            this.grid.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.grid.RowTemplate.Height = 26;
            this.grid.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.grid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grid.Size = new System.Drawing.Size(456, 259);
            this.grid.TabIndex = 4;
            this.grid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.grid_CellClick);
            this.grid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.grid_CellValueChanged);
            this.grid.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.grid_RowsAdded);
            this.grid.SelectionChanged += new System.EventHandler(this.grid_SelectionChanged);
            this.cbSelectAll.AutoSize = true;
            this.cbSelectAll.Checked = true;
            this.cbSelectAll.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbSelectAll.Location = new System.Drawing.Point(5, 8);
            this.cbSelectAll.Name = "cbSelectAll";
            this.cbSelectAll.Size = new System.Drawing.Size(15, 14);
            this.cbSelectAll.TabIndex = 5;
            this.cbSelectAll.UseVisualStyleBackColor = true;
            this.cbSelectAll.Visible = false;
            this.cbSelectAll.Click += new System.EventHandler(this.cbSelectAll_Click);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.Controls.Add(this.cbSelectAll);
            this.Controls.Add(this.grid);
            this.Name = "ScanDriversControl";
            this.Size = new System.Drawing.Size(458, 261);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public string IndexFileName
        {
            get; set;
        }

        public bool UseIndex
        {
            get; set;
        }

        /// <summary>
        /// This also decides whether RunWorkerCompleted adds the leading check column. The grid's
        /// columns follow a change only at the next completed scan, so set it before scanning.
        /// </summary>
        public bool CheckBoxes
        {
            get { return cbSelectAll.Visible; }
            set { cbSelectAll.Visible = value; }
        }

        public bool MultiSelect
        {
            get { return grid.MultiSelect; }
            set { grid.MultiSelect = value; }
        }

        [Browsable(false)]
        public List<ScanDriverItem> FoundDrivers
        {
            get; set;
        }

        [Browsable(false)]
        public List<ScanDriverItem> SelectedDrivers
        {
            // Created on first read, so the getter never returns null, even after null is
            // assigned.
            get { return _selectedDrivers ?? (_selectedDrivers = new List<ScanDriverItem>()); }
            set { _selectedDrivers = value; }
        }

        [Browsable(false)]
        public List<ScanDriverItem> CheckedDrivers
        {
            get; set;
        }

        [Browsable(false)]
        public DriverRequest DriverRequestObject
        {
            get; set;
        }

        public event EventHandler ScanCompleted;

        /// <summary>
        /// Created with the control, but added to a form only during device scans. The constructor
        /// sets its look once, after InitializeComponent.
        /// </summary>
        private LabelEx statusLabel = new LabelEx();

        public ScanDriversControl()
        {
            // All three lists start empty, so reads before the first scan see no drivers rather
            // than null.
            FoundDrivers = new List<ScanDriverItem>();
            SelectedDrivers = new List<ScanDriverItem>();
            CheckedDrivers = new List<ScanDriverItem>();

            InitializeComponent();
            statusLabel.Font = new Font("Tahoma", 13, FontStyle.Bold, GraphicsUnit.Pixel);
            statusLabel.ForeColor = Color.White;
            statusLabel.BackColor = Color.FromArgb(255, 128, 128, 128);
            statusLabel.Width = 400;
            statusLabel.Height = 33;
        }

        public void Clear()
        {
            // Rows are cleared before the lists. FoundDrivers and CheckedDrivers have public
            // setters and may have been set to null, so they are recreated here. SelectedDrivers
            // needs no test because its getter creates a list.
            grid.Rows.Clear();
            SelectedDrivers.Clear();
            if (FoundDrivers != null)
            {
                FoundDrivers.Clear();
            }
            else
            {
                FoundDrivers = new List<ScanDriverItem>();
            }
            if (CheckedDrivers != null)
            {
                CheckedDrivers.Clear();
            }
            else
            {
                CheckedDrivers = new List<ScanDriverItem>();
            }
        }

        public void StartScan(bool allDevices)
        {
            // Defaults to ScanType.Scan. When UseIndex is set, the arguments are still passed, but
            // DoWork ignores them.
            StartScan(allDevices, ScanType.Scan);
        }

        public void StartScan(bool allDevices, ScanType scanType)
        {
            if (!UseIndex)
            {
                // The status label is placed on the first open form at fixed form coordinates, and
                // only for device scans. RunWorkerCompleted removes it under the same UseIndex
                // test, so UseIndex must not change while a scan runs.
                Application.OpenForms[0].Controls.Add(statusLabel);
                statusLabel.Visible = true;
                statusLabel.Top = 374;
                statusLabel.Left = 250;
                statusLabel.BringToFront();
            }
            // DoWork reads these arguments back by position: index 0 is the bool, index 1 is the
            // ScanType.
            scanWorker.RunWorkerAsync(new object[] { allDevices, scanType });
        }

        private void ScanDrivers(bool allDevices, ScanType scanType)
        {
            // Runs on the worker thread. The singleton's events stay subscribed only for the
            // length of this scan.
            DeviceScanner.Instance.CategoryScanning += deviceScanner_CategoryScanning;
            DeviceScanner.Instance.DeviceScanned += deviceScanner_DeviceScanned;
            // A new list is assigned rather than the old one cleared, so a list that a caller took
            // earlier keeps the previous results.
            FoundDrivers = new List<ScanDriverItem>();
            IList<DeviceGroup> groups = CategoryManager.GetCategories();
            scanWorker.ReportProgress(10);
            // Results come back keyed by category code. The loops below walk groups and categories
            // in the order CategoryManager returned them, so FoundDrivers, and the grid rows,
            // follow that order.
            DeviceSearchList deviceSearchList = DeviceScanner.Instance.ScanDevices(groups, allDevices, scanType, false);
            scanWorker.ReportProgress(30);
            // With no groups this body never runs, so 70 / groups.Count is only reached with a
            // nonzero count. Likewise, the inner division only runs when count is at least one.
            for (int i = 0; i < groups.Count; i++)
            {
                DeviceGroup group = groups[i];
                foreach (DeviceCategory category in group.DeviceCategories)
                {
                    // A category with no entry in SearchResults adds no items and no progress
                    // step.
                    if (deviceSearchList.SearchResults.ContainsKey(category.Code))
                    {
                        int count = deviceSearchList.SearchResults[category.Code].Count;
                        for (int j = 0; j < count; j++)
                        {
                            Device foundDevice = deviceSearchList.SearchResults[category.Code][j];
                            // Devices with no current driver get no item and no grid row.
                            if (foundDevice.CurrentDriver != null)
                            {
                                ScanDriverItem item = new ScanDriverItem();
                                item.DeviceInstance = foundDevice;
                                FoundDrivers.Add(item);
                                // The progress step uses integer division. For count = 3, 70 / 3 =
                                // 23, so the values are 53, 76 and 99. For count > 70 the step is
                                // 0 and progress stays at 30.
                                scanWorker.ReportProgress(30 + 70 / count * (j + 1));
                            }
                        }
                    }
                }
                // For 4 groups the step is 70 / 4 = 17, giving 47, 64, 81 and 98 before the final
                // 100.
                scanWorker.ReportProgress(30 + 70 / groups.Count * (i + 1));
            }
            scanWorker.ReportProgress(100);
            DeviceScanner.Instance.CategoryScanning -= deviceScanner_CategoryScanning;
            DeviceScanner.Instance.DeviceScanned -= deviceScanner_DeviceScanned;
        }

        private void ScanIndex()
        {
            scanWorker.ReportProgress(10);
            // The imported request stays in DriverRequestObject for callers. Only its devices with
            // a current driver become items, in import order.
            DriverRequestObject = new IndexManager().Import(IndexFileName);
            List<Device> list = new List<Device>();
            list.AddRange(DriverRequestObject.Devices);
            FoundDrivers = new List<ScanDriverItem>();
            scanWorker.ReportProgress(30);
            foreach (Device device in list)
            {
                if (device.CurrentDriver != null)
                {
                    ScanDriverItem item = new ScanDriverItem();
                    item.DeviceInstance = device;
                    FoundDrivers.Add(item);
                }
            }
            scanWorker.ReportProgress(100);
        }

        /// <summary>
        /// Runs on the worker thread and must not touch the grid.
        /// </summary>
        private void scanWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (UseIndex)
            {
                ScanIndex();
            }
            else
            {
                // The argument array is unpacked only for device scans; the index path reads
                // IndexFileName instead.
                object[] args = e.Argument as object[];
                ScanDrivers((bool)args[0], (ScanType)args[1]);
            }
        }

        /// <summary>
        /// Runs on the UI thread. Columns are rebuilt each time because CheckBoxes adds a leading
        /// check column. That shifts Name to index 1, the offset used when reading names back.
        /// </summary>
        private void scanWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!UseIndex)
            {
                statusLabel.Visible = false;
                Application.OpenForms[0].Controls.Remove(statusLabel);
            }

            grid.Columns.Clear();
            grid.Rows.Clear();

            if (CheckBoxes)
            {
                DataGridViewCheckBoxColumn checkColumn = new DataGridViewCheckBoxColumn();
                checkColumn.Name = "Checked";
                checkColumn.HeaderText = "   ";
                checkColumn.ReadOnly = true;
                grid.Columns.Add(checkColumn);
            }
            grid.Columns.Add("Name", "Name");
            grid.Columns.Add("Version", "Version");
            grid.Columns.Add("Date", "Date");

            CheckedDrivers = new List<ScanDriverItem>();
            // Mono sets the values of an added row one by one and raises CellValueChanged for each,
            // before the row holds its name; the lists are filled here instead.
            grid.CellValueChanged -= grid_CellValueChanged;
            foreach (ScanDriverItem driverItem in FoundDrivers)
            {
                Color color = grid.RowsDefaultCellStyle.ForeColor;
                Font font = grid.RowsDefaultCellStyle.Font;
                // Version and date are copied into locals, so the replacement text changes only
                // what the grid shows, not the item.
                string driverItemVersion = driverItem.Version;
                string driverItemDate = driverItem.Date;

                if (driverItemVersion.Equals("0.0.0.0"))
                {
                    if (DateTime.Parse(driverItemDate).Ticks == 0)
                    {
                        driverItemVersion = "NOT INSTALLED";
                        driverItemDate = "NOT INSTALLED";
                        color = Color.Red;
                        font = new Font(font, FontStyle.Bold);
                    }
                }

                if (CheckBoxes)
                {
                    // Every row starts checked, which matches cbSelectAll's default Checked state.
                    grid.Rows.Add(true, driverItem.DeviceName, driverItemVersion, driverItemDate);
                    driverItem.Checked = true;
                    CheckedDrivers.Add(driverItem);
                }
                else
                {
                    // Without checkboxes, the values fill the three columns Name, Version and
                    // Date, and CheckedDrivers stays empty.
                    grid.Rows.Add(driverItem.DeviceName, driverItemVersion, driverItemDate);
                }

                for (int i = 0; i < grid.Columns.Count; i++)
                {
                    // The row just added is the last visible one. Per-cell styles override the row
                    // defaults so the red bold marking shows.
                    grid.Rows[grid.Rows.GetLastRow(DataGridViewElementStates.Visible)].Cells[i].Style.ForeColor = color;
                    grid.Rows[grid.Rows.GetLastRow(DataGridViewElementStates.Visible)].Cells[i].Style.Font = font;
                }
            }
            // Rehooked only after all rows exist, so later toggles from CheckItem or clicks
            // rebuild CheckedDrivers from the cells.
            grid.CellValueChanged += grid_CellValueChanged;

            // Handlers are raised before any worker error is logged, and they see whatever
            // FoundDrivers holds at that point.
            if (ScanCompleted != null)
            {
                ScanCompleted(this, EventArgs.Empty);
            }
            if (e.Error != null)
            {
                Logger.LogException(e.Error);
            }
        }

        /// <summary>
        /// Calls without checkboxes or with an out-of-range index are ignored. Setting Value raises
        /// CellValueChanged unless the handler is unhooked.
        /// </summary>
        public void CheckItem(int index, bool cheked)
        {
            // index > Rows.Count - 1 is the same as index >= Rows.Count. On an empty grid, every
            // index is rejected.
            if (!CheckBoxes || index < 0 || index > grid.Rows.Count - 1)
            {
                return;
            }

            // Cell 0 is the check column only if CheckBoxes was on when the grid was last built.
            // Otherwise the cast gives null and nothing changes.
            var cell = grid.Rows[index].Cells[0] as DataGridViewCheckBoxCell;
            if (cell != null) cell.Value = cheked;
        }

        /// <summary>
        /// Rebuilds CheckedDrivers from the cell values and maps each row to the driver of its
        /// index, so devices with the same name stay apart.
        /// </summary>
        private void UpdateCheckedItems()
        {
            CheckedDrivers = new List<ScanDriverItem>();
            foreach (DataGridViewRow row in grid.Rows)
            {
                // In a grid built without checkboxes, cell 0 is not a check cell, so no driver is
                // touched and CheckedDrivers ends empty. Each check cell holds a bool, set by
                // Rows.Add or by the toggles.
                DataGridViewCheckBoxCell cell = grid.Rows[row.Index].Cells[0] as DataGridViewCheckBoxCell;
                if (cell != null)
                {
                    ScanDriverItem driver = FoundDrivers[row.Index];
                    driver.Checked = (bool)cell.Value;
                    if (driver.Checked)
                    {
                        CheckedDrivers.Add(driver);
                    }
                }
            }

            // If all are checked the box shows Checked, if none it shows Unchecked, otherwise
            // Indeterminate. An empty list gives 0 == 0, so it shows Checked.
            if (CheckedDrivers.Count == FoundDrivers.Count)
            {
                cbSelectAll.CheckState = CheckState.Checked;
            }
            else if (CheckedDrivers.Count == 0)
            {
                cbSelectAll.CheckState = CheckState.Unchecked;
            }
            else
            {
                // For example, three rows with two of them checked give a count of 2 against 3, so
                // the box shows Indeterminate.
                cbSelectAll.CheckState = CheckState.Indeterminate;
            }
        }

        private void grid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (CheckBoxes)
            {
                // The check column is ReadOnly, so toggling happens here. Header clicks (row -1)
                // are ignored.
                if (e.RowIndex != -1)
                {
                    var cell = grid.Rows[e.RowIndex].Cells[e.ColumnIndex] as DataGridViewCheckBoxCell;
                    // Only a check cell casts to non-null, so clicks on Name, Version or Date
                    // change nothing. The toggle raises CellValueChanged, which rebuilds
                    // CheckedDrivers.
                    if (cell != null) cell.Value = !(bool)cell.Value;
                }
            }
        }

        private void cbSelectAll_Click(object sender, EventArgs e)
        {
            // Unhooked so each row change doesn't rebuild the lists; one update runs after the
            // loop.
            grid.CellValueChanged -= grid_CellValueChanged;
            // Click is raised after the box has toggled, so CheckState is already the new state.
            // The loop runs up to and including Count; that last index is past the final row, and
            // CheckItem ignores it.
            for (int i = 0; i <= FoundDrivers.Count; i++)
            {
                CheckItem(i, cbSelectAll.CheckState == CheckState.Checked);
            }
            // One rebuild covers all rows and then sets the select-all state from the actual cell
            // values.
            UpdateCheckedItems();
            grid.CellValueChanged += grid_CellValueChanged;
        }

        private void grid_SelectionChanged(object sender, EventArgs e)
        {
            // Cleared first so the list matches the current selection. With MultiSelect off and
            // full-row selection, it holds at most one driver.
            SelectedDrivers.Clear();
            foreach (DataGridViewRow row in grid.SelectedRows)
            {
                // SelectedDrivers mirrors the grid selection, through each row's index.
                SelectedDrivers.Add(FoundDrivers[row.Index]);
            }
        }

        private void grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            UpdateCheckedItems();
        }

        private void grid_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            if (CheckBoxes)
            {
                // Columns already exist here, because RunWorkerCompleted adds them before any row.
                grid.Columns[0].Width = 30;
                grid.Columns[1].Width = 240;
            }
            else
            {
                grid.Columns[0].Width = 240;
            }
        }

        /// <summary>
        /// These handlers are subscribed only inside ScanDrivers, so they run only during device
        /// scans, which is when statusLabel is on the form.
        /// </summary>
        private void deviceScanner_CategoryScanning(object sender, DeviceCategoryEventArgs e)
        {
            // Scanner events arrive on the worker thread. Invoke moves the label update to the
            // main form's thread and blocks until it finishes.
            Application.OpenForms[0].Invoke(new MethodInvoker(() =>
            {
                statusLabel.BringToFront();
                // The text names the category's parent group, so consecutive categories of one
                // group show the same line.
                statusLabel.Text = "CURRENTLY SCANNING:" + Environment.NewLine + e.Category.ParentGroup.DisplayName + "...";
            }));
        }

        private void deviceScanner_DeviceScanned(object sender, DeviceEventArgs e)
        {
            Application.OpenForms[0].Invoke(new MethodInvoker(() =>
            {
                statusLabel.BringToFront();
                // The device name is passed through Helper.ShortString with 55 before display.
                statusLabel.Text = "CURRENTLY SCANNING:" + Environment.NewLine + Helper.ShortString(e.DeviceInfo.Name, 55);
            }));
        }
    }
}
