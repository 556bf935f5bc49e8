/*
 * Shows a summary of the newest driver scan, one row per device group, with a single total row
 * beneath it. DataBind reads the device index and the scan history from the files named by
 * IndexFileName and ScanHistoryFileName, so both must be set before the control is shown. For each
 * group it counts indexed devices, matched drivers, installs and failures, binds those rows to
 * grid, then sums them into totalGrid. IsUserRegistered decides whether install results are shown
 * or replaced by "-". After each bind, the DataBindingComplete handlers restyle the generated
 * columns.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cytebex.DriverHound.CommonEntities;
using Cytebex.DriverHound.Configuration;
using Cytebex.DriverHound.DataAccess;
using Cytebex.DriverHound.DataHolder;
using Cytebex.DriverHound.DriverStore;
using Cytebex.DriverHound.Index;
using Cytebex.Utils.Log;
using Cytebex.Utils.UILib;

#endregion

namespace Cytebex.DriverHound.UI
{
    public class LastScanControl : ContentControl
    {
        private IContainer components;
        private DataGridView grid;
        private DataGridView totalGrid;

        public bool   IsUserRegistered { get; set; }
        public string IndexFileName { get; set; }
        public string ScanHistoryFileName { get; set; }
        public int    HeaderColumnMinWidth { get; set; }

        public LastScanControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Releases the container only on an explicit dispose, when it exists, and then lets the
        /// base class clean up.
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
        /// Builds both grids. totalGrid reuses grid's header and row styles and has its column
        /// headers hidden, so it reads as a footer row. Placed at y 193, just under grid's bottom
        /// edge at 19 + 169, and anchored to the bottom, it stays beneath grid as the control
        /// grows. Its white and black selection colours keep the total row from looking highlighted
        /// when clicked.
        /// </summary>
        private void InitializeComponent()
        {
            var headerStyle = new DataGridViewCellStyle();
            var rowHeaderStyle = new DataGridViewCellStyle();
            var rowsStyle = new DataGridViewCellStyle();
            grid = new DataGridView();
            totalGrid = new DataGridView();
            ((ISupportInitialize)grid).BeginInit();
            ((ISupportInitialize)totalGrid).BeginInit();
            SuspendLayout();
            // 
            // grid
            // 
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.AllowUserToResizeColumns = false;
            grid.AllowUserToResizeRows = false;
            grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            grid.BackgroundColor = Color.White;
            grid.BorderStyle = BorderStyle.None;
            headerStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            headerStyle.BackColor = Color.FromArgb(241, 241, 241);
            headerStyle.Font = new Font("Myriad Web Pro", 12f, FontStyle.Bold, GraphicsUnit.Pixel);
            headerStyle.ForeColor = Color.FromArgb(0, 101, 71);
            headerStyle.Padding = new Padding(3);
            headerStyle.SelectionBackColor = SystemColors.Highlight;
            headerStyle.SelectionForeColor = SystemColors.HighlightText;
            headerStyle.WrapMode = DataGridViewTriState.True;
            grid.ColumnHeadersDefaultCellStyle = headerStyle;
            grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            grid.EnableHeadersVisualStyles = false;
            grid.GridColor = Color.FromArgb(241, 241, 241);
            grid.Location = new Point(20, 19);
            grid.MultiSelect = false;
            grid.Name = "grid";
            grid.ReadOnly = true;
            rowHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeaderStyle.BackColor = SystemColors.Control;
            rowHeaderStyle.Font = new Font("Myriad Web Pro", 12f, FontStyle.Bold, GraphicsUnit.Pixel);
            rowHeaderStyle.ForeColor = Color.FromArgb(0, 101, 71);
            rowHeaderStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeaderStyle.WrapMode = DataGridViewTriState.True;
            grid.RowHeadersDefaultCellStyle = rowHeaderStyle;
            grid.RowHeadersVisible = false;
            grid.RowHeadersWidth = 35;
            grid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            rowsStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowsStyle.Font = new Font("Myriad Web Pro", 12f, FontStyle.Regular, GraphicsUnit.Pixel);
            rowsStyle.ForeColor = Color.FromArgb(102, 102, 102);
            grid.RowsDefaultCellStyle = rowsStyle;
            grid.RowTemplate.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            grid.RowTemplate.DefaultCellStyle.Font = new Font("Myriad Web Pro", 12f, FontStyle.Regular, GraphicsUnit.Pixel);
            grid.RowTemplate.DefaultCellStyle.ForeColor = Color.FromArgb(102, 102, 102);
            grid.RowTemplate.DefaultCellStyle.Padding = new Padding(3);
            grid.RowTemplate.Height = 28;
            grid.ScrollBars = ScrollBars.None;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.Size = new Size(316, 169);
            grid.TabIndex = 1;
            grid.DataBindingComplete += grid_DataBindingComplete;
            // 
            // totalGrid
            // 
            totalGrid.AllowUserToAddRows = false;
            totalGrid.AllowUserToDeleteRows = false;
            totalGrid.AllowUserToResizeColumns = false;
            totalGrid.AllowUserToResizeRows = false;
            totalGrid.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            totalGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            totalGrid.BackgroundColor = Color.White;
            totalGrid.BorderStyle = BorderStyle.None;
            totalGrid.ColumnHeadersDefaultCellStyle = headerStyle;
            totalGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            totalGrid.ColumnHeadersVisible = false;
            totalGrid.EnableHeadersVisualStyles = false;
            totalGrid.GridColor = Color.FromArgb(241, 241, 241);
            totalGrid.Location = new Point(20, 193);
            totalGrid.MultiSelect = false;
            totalGrid.Name = "totalGrid";
            totalGrid.ReadOnly = true;
            totalGrid.RowHeadersDefaultCellStyle = rowHeaderStyle;
            totalGrid.RowHeadersVisible = false;
            totalGrid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            totalGrid.RowsDefaultCellStyle = rowsStyle;
            totalGrid.RowTemplate.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            totalGrid.RowTemplate.DefaultCellStyle.BackColor = Color.White;
            totalGrid.RowTemplate.DefaultCellStyle.Font = new Font("Myriad Web Pro", 12f, FontStyle.Regular, GraphicsUnit.Pixel);
            totalGrid.RowTemplate.DefaultCellStyle.ForeColor = Color.Black;
            totalGrid.RowTemplate.DefaultCellStyle.Padding = new Padding(3);
            totalGrid.RowTemplate.Height = 28;
            totalGrid.RowTemplate.DefaultCellStyle.SelectionBackColor = Color.White;
            totalGrid.RowTemplate.DefaultCellStyle.SelectionForeColor = Color.Black;
            totalGrid.ScrollBars = ScrollBars.Vertical;
            totalGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            totalGrid.Size = new Size(316, 20);
            totalGrid.TabIndex = 2;
            totalGrid.DataBindingComplete += totalGrid_DataBindingComplete;
            // 
            // LastScanControl
            // 
            Controls.Add(totalGrid);
            Controls.Add(grid);
            Name = "LastScanControl";
            Padding = new Padding(20);
            Size = new Size(356, 230);
            ((ISupportInitialize)grid).EndInit();
            ((ISupportInitialize)totalGrid).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// The data is rebuilt each time the control is about to be shown.
        /// </summary>
        protected override void NowWillShow()
        {
            DataBind();
        }

        /// <summary>
        /// Public, so callers can refresh the counts without waiting for the control to be shown
        /// again. Each call rebuilds every row from the files.
        /// </summary>
        public void DataBind()
        {
            List<Device> index;
            try
            {
                index = new List<Device>();
                index.AddRange(new IndexManager().Import(IndexFileName).Devices);
            }
            catch (Exception ex)
            {
                // With an empty index no driver id can match, so every group shows 0 new drivers
                // as well as 0 devices, but the grids are still rebound.
                index = new List<Device>();
                Logger.LogException(ex);
            }

            IList<InstallationResult> scan;
            try
            {
                scan = new ScanHistoryManager().GetResults(ScanHistoryFileName);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                // If the scan history cannot be read, neither grid is rebound, so any rows from an
                // earlier call stay on screen. An unreadable index instead yields zero devices.
                return;
            }

            // Only the newest history entry by Date is used. An empty history gives zero new
            // drivers in every group.
            var last = scan.OrderByDescending(r => r.Date).FirstOrDefault();
            List<DriverInstallationInfo> drivers;
            if (last != null)
            {
                drivers = last.Drivers;
            }
            else
            {
                drivers = new List<DriverInstallationInfo>();
            }

            // Each group returned here becomes one grid row, in the same order.
            var categories = DataHolder.DataAccess.CategoryManager.GetCategories();
            var results = new List<ScanResult>();

            foreach (DeviceGroup cat in categories)
            {
                var result = new ScanResult();
                result.Category = cat.DisplayName;

                // These counters add up across all device categories in the group. For example, a
                // group whose two device categories hold 3 and 2 indexed devices shows 5.
                var dev      = 0;
                var newDrivers = 0;
                var installed = 0;
                var failed    = 0;

                foreach (var deviceCategory in cat.DeviceCategories)
                {
                    // A failure inside one device category is logged and skipped. The += lines run
                    // last, so that category adds nothing partial, and the other categories still
                    // count.
                    try
                    {
                        var filtredIndex = new List<Device>();
                        var indexIds = new List<string>();
                        foreach (Device device in index)
                        {
                            // Category codes are compared exactly, with case mattering, unlike the
                            // device ids below.
                            if (device.Category.Code == deviceCategory.Code)
                            {
                                filtredIndex.Add(device);
                                // Ids are stored lowered so the driver lookup below can compare
                                // them without regard to case.
                                indexIds.Add(device.Id.ToLower());
                            }
                        }

                        var filtredDrivers = new List<DriverInstallationInfo>();
                        foreach (DriverInstallationInfo driver in drivers)
                        {
                            // Ids are lowered on both sides so matching ignores case. A driver
                            // whose id matches devices in several categories is counted once in
                            // each of them.
                            if (indexIds.Contains(driver.DeviceID.ToLower()))
                            {
                                filtredDrivers.Add(driver);
                            }
                        }
               
                        // New drivers counts every matched driver whatever its result. Installed
                        // and failed count only OK and Fail. For example, 4 matched drivers
                        // with 1 success and 1 failure give 4, 1 and 1.
                        int matched = filtredDrivers.Count;
                        var matchedInstalled = filtredDrivers.Count(driver => driver.Result == DriverInstallationResult.OK);
                        var matchedFailed = filtredDrivers.Count(driver => driver.Result == DriverInstallationResult.Fail);
                        // Every indexed device in the category counts, including devices with no
                        // driver in the scan.
                        dev += filtredIndex.Count;
                        newDrivers += matched;
                        installed += matchedInstalled;
                        failed += matchedFailed;
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException(ex);
                    }
                }

                result.Devices = dev.ToString();
                result.NewDrivers = newDrivers.ToString();
                // For unregistered users the counts are still computed, but only the "-"
                // placeholder is shown.
                if (IsUserRegistered)
                {
                    result.Installed = installed.ToString();
                    result.Failed = failed.ToString();
                }
                else
                {
                    result.Installed = "-";
                    result.Failed = "-";
                }
                results.Add(result);
            }

            // Columns are generated from the browsable properties of ScanResult. Binding raises
            // grid_DataBindingComplete, which styles them.
            grid.DataSource = results;

            var total = new ScanResult();
            total.Category = "Total";
            // The totals parse the per-group strings back to numbers. This only works because the
            // Installed and Failed columns are summed solely when IsUserRegistered is set; with it
            // unset those cells hold "-", which Convert.ToInt32 would reject.
            total.Devices = results.Sum(i => Convert.ToInt32(i.Devices)).ToString();
            total.NewDrivers = results.Sum(i => Convert.ToInt32(i.NewDrivers)).ToString();
            if (IsUserRegistered)
            {
                total.Installed = results.Sum(i => Convert.ToInt32(i.Installed)).ToString();
                total.Failed = results.Sum(i => Convert.ToInt32(i.Failed)).ToString();
            }
            else
            {
                total.Installed = "-";
                total.Failed = "-";
            }

            // DataSource needs a list, so the single total row is wrapped in a one-item list.
            var data = new List<ScanResult>();
            data.Add(total);
            totalGrid.DataSource = data;
        }

        /// <summary>
        /// Runs after every bind, because binding regenerates the columns and resets their header
        /// alignment and width. The empty catch means any error here just leaves the default layout
        /// and is not reported.
        /// </summary>
        void grid_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            try
            {
                foreach (DataGridViewColumn col in grid.Columns)
                {
                    col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                }
                // Column 0 is Category, the first visible property of ScanResult.
                grid.Columns[0].Width = 200;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Gives the first column the same 200 width as in grid, so each total sits under the
        /// matching per-group column.
        /// </summary>
        void totalGrid_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            try
            {
                foreach (DataGridViewColumn col in totalGrid.Columns)
                {
                    col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                }
                totalGrid.Columns[0].Width = 200;
            }
            catch
            {
            }
        }

        /// <summary>
        /// The values are strings so that "-" can stand in for counts hidden from unregistered
        /// users.
        /// </summary>
        class ScanResult
        {
            /// <summary>
            /// Holds the group's display name, or "Total" in the footer row.
            /// </summary>
            public string Category { get; set; }
            /// <summary>
            /// Browsable(false) keeps this column out of both grids, but its count still feeds the
            /// total.
            /// </summary>
            [Browsable(false)]
            [DisplayName("Drivers")]
            public string Devices { get; set; }
            /// <summary>
            /// Sets the header text to "New Drivers". Installed and Failed keep their property
            /// names as headers.
            /// </summary>
            [DisplayName("New Drivers")]
            public string NewDrivers { get; set; }
            public string Installed { get; set; }
            public string Failed { get; set; }
        }
    }
}
