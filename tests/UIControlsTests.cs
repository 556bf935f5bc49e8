/*
 * Builds the driver scanner's Windows Forms controls inside real forms and checks what their
 * grids, check boxes and tree nodes hold after the user acts on them. Each test gets a fresh
 * temporary folder and points XDG_DATA_HOME at it, so the index, history and ignore files a test
 * writes stay out of the user's own data. Tests that need the message loop hand the form to Run
 * and do their checks in a ScanCompleted or Shown handler, which closes the form when done. The
 * assertions are made after Run returns, from values copied out inside the handler. Three helpers
 * build install history entries and flatten a grid into one pipe-joined string per row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cytebex.DriverHound.CommonEntities;
using Cytebex.DriverHound.DataAccess;
using Cytebex.DriverHound.DataHolder.DataAccess;
using Cytebex.DriverHound.DriverManagement;
using Cytebex.DriverHound.DriverStore;
using Cytebex.DriverHound.Index;
using Cytebex.DriverHound.Managers;
using Cytebex.DriverHound.UI;
using Cytebex.DriverHound.UI.Scan;
using Cytebex.DriverHound.UI.Tree;
using Xunit;
using static DriverHound.Tests.Forms;

namespace DriverHound.Tests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so the constructor and Dispose bracket every test
    /// with its own folder.
    /// </summary>
    public class UIControlsTests : IDisposable
    {
        /// <summary>
        /// Device ids used as the installed devices in the history entries of the last-scan test.
        /// </summary>
        private const string Display = @"PCI\VEN_1AB4&DEV_0A10&SUBSYS_00011AB4&REV_02\4&1A2B3C4D&0&0010";
        private const string Network = @"PCI\VEN_1C2F&DEV_8161&SUBSYS_81611C2F&REV_15\4&3C4D5E6F&0&00E4";

        /// <summary>
        /// A new GUID per instance keeps the folders of tests from colliding.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "dh-ui-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Saved before the constructor changes the variable, so Dispose can put the caller's value
        /// back; this may be null if it was unset.
        /// </summary>
        private readonly string userData = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

        public UIControlsTests()
        {
            Directory.CreateDirectory(folder);
            // The user's data folder (the ignore list the index export reads) inside the test's folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            // Set on a static member, so every test in the process reads categories from this one
            // file.
            CategoryManager.CategoriesFilePath = Path.Combine(Machine.Root, "bin", "Data", "Categories.xml");
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", userData);
            // Recursive, because tests leave index, history and ignore files in the folder.
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// The scan lists each device with a check box, its name and its driver version, all
        /// checked to start, and unchecking row 1 drops only the Fabrikam entry from
        /// CheckedDrivers.
        /// </summary>
        [Fact]
        public void ScanDriversControlListsThePcsDevicesCheckedAndKeepsWhatTheUserUnchecks()
        {
            var rows = new List<string>();
            var checkedDrivers = new List<string>();
            using (var form = new Form())
            {
                var control = new ScanDriversControl { CheckBoxes = true };
                form.Controls.Add(control);
                form.Shown += (s, e) => control.StartScan(false);
                control.ScanCompleted += (s, e) =>
                {
                    foreach (DataGridViewRow row in control.Controls.OfType<DataGridView>().Single().Rows)
                        rows.Add(string.Join("|", row.Cells.Cast<DataGridViewCell>().Take(3).Select(cell => cell.Value)));
                    // Unchecked before CheckedDrivers is read, so the list reflects the change
                    // made here.
                    control.CheckItem(1, false);
                    checkedDrivers.AddRange(control.CheckedDrivers.Select(driver => driver.DeviceName));
                    form.Close();
                };
                Run(form);
            }
            Assert.Equal(new[] { "True|Contoso Display Adapter|8.15.10.2000", "True|Fabrikam Gigabit Ethernet Controller|1.2.0.10",
                "True|Northwind High Definition Audio|6.0.1.8000", "True|HID-compliant mouse|10.0.19041.1",
                "True|Woodgrove USB 3.0 eXtensible Host Controller|1.16.0.0" }, rows);
            Assert.Equal(new[] { "Contoso Display Adapter", "Northwind High Definition Audio", "HID-compliant mouse", "Woodgrove USB 3.0 eXtensible Host Controller" },
                checkedDrivers);
        }

        /// <summary>
        /// Both mice share a name, so this fails if the control matches rows to devices by name
        /// rather than by row or device id.
        /// </summary>
        [Fact]
        public void ScanDriversControlKeepsTheRowsOfTwoDevicesOfOneNameApart()
        {
            // An index of two mice of the same name.
            string index = Path.Combine(folder, "Index.xml");
            List<Device> mice = new[] { @"HID\VID_1E7D&PID_2E22\7&1F2E3D4C&0&0000", @"HID\VID_1E7D&PID_2E22\7&1F2E3D4C&0&0001" }
                .Select(id => new Device { Id = id, Name = "HID-compliant mouse", CurrentDriver = new Driver { InfFilePath = "msmouse.inf", CurrentDriverVersion = "10.0.19041.1" } }).ToList();
            // The scan reads these two devices back from this file, because UseIndex is set on the
            // control below.
            new IndexManager().Export(mice, index);
            bool[] checks = null;
            string[] selected = null;
            using (var form = new Form())
            {
                var control = new ScanDriversControl { CheckBoxes = true, UseIndex = true, IndexFileName = index };
                form.Controls.Add(control);
                form.Shown += (s, e) => control.StartScan(false);
                control.ScanCompleted += (s, e) =>
                {
                    DataGridView grid = control.Controls.OfType<DataGridView>().Single();
                    grid.ClearSelection();
                    grid.Rows[1].Selected = true;
                    control.CheckItem(1, false);
                    // Expected to be true then false: only the second mouse's check changes, even
                    // though both have the same name.
                    checks = control.FoundDrivers.Select(driver => driver.Checked).ToArray();
                    // Row 1 is selected, so the one selected driver must carry the second mouse's
                    // id.
                    selected = control.SelectedDrivers.Select(driver => driver.DeviceInstance.Id).ToArray();
                    form.Close();
                };
                Run(form);
            }
            Assert.Equal(new[] { true, false }, checks);
            Assert.Equal(new[] { mice[1].Id }, selected);
        }

        /// <summary>
        /// Once progress reaches 100, the bar must stop repainting the row; at most 10 RowPrePaint
        /// calls are allowed in the second that follows.
        /// </summary>
        [Fact]
        public void RowProgressBarLeavesADoneRowToBePaintedOnce()
        {
            int paints = 0;
            using (var form = new Form())
            {
                var grid = new DataGridView { Dock = DockStyle.Fill };
                grid.Columns.Add("Name", "Name");
                grid.Rows.Add("Contoso Display Adapter");
                form.Controls.Add(grid);
                var bar = new RowProgressBar { AssociatedGrid = grid };
                grid.RowPrePaint += (s, e) => paints++;
                var stop = new Timer { Interval = 1000 };
                stop.Tick += (s, e) => form.Close();
                form.Shown += (s, e) =>
                {
                    bar.Rows = new[] { grid.Rows[0] };
                    bar.Progress = 100;
                    // Reset after the progress is set, so only paints that happen while the timer
                    // runs are counted.
                    paints = 0;
                    stop.Start();
                };
                Run(form);
                stop.Dispose();
            }
            // A bar that kept animating a finished row would go past this bound in the one-second
            // window.
            Assert.InRange(paints, 0, 10);
        }

        /// <summary>
        /// Only the newest history entry is counted: today's shows the display OK and the network
        /// failing, so yesterday's network OK must not add to the network row. The expected totals
        /// are 2 drivers, 1 OK and 1 failed.
        /// </summary>
        [Fact]
        public void LastScanControlCountsTheNewestScansDriversByCategory()
        {
            string index = Path.Combine(folder, "Index.xml");
            string history = Path.Combine(folder, "History.xml");
            // The index holds the devices found in this test's scan, so the history ids can be
            // matched to their categories.
            var devices = DeviceScanner.Instance.ScanDevices(CategoryManager.GetCategories()).SearchResults.Values.SelectMany(list => list).ToList();
            new IndexManager().Export(devices, index);
            new ScanHistoryManager().AppendResults(history, new[]
            {
                Result(DateTime.Now, Driver(Display, DriverInstallationResult.OK), Driver(Network.ToLower(), DriverInstallationResult.Fail)),
                Result(DateTime.Now.AddDays(-1), Driver(Network, DriverInstallationResult.OK)),
            });

            using (var form = new Form())
            {
                var control = new LastScanControl { IndexFileName = index, ScanHistoryFileName = history, IsUserRegistered = true };
                form.Controls.Add(control);
                form.Show();
                // Bound by hand after Show; the asserts read the grids right after this call.
                control.DataBind();

                // Each row reads category|count|OK|failed; the network row counts the lower-cased
                // id, so ids are matched regardless of case.
                Assert.Equal(new[] { "Display Adapters|1|1|0", "Network Adapters|1|0|1", "Sound Devices|0|0|0", "Pointing Devices|0|0|0", "USB Controllers|0|0|0" },
                    Rows((DataGridView)control.Controls["grid"]));
                Assert.Equal(new[] { "Total|2|1|1" }, Rows((DataGridView)control.Controls["totalGrid"]));
            }
        }

        /// <summary>
        /// Removing the selected driver entry must update the grid and also be saved to the file,
        /// which a second manager then reads back.
        /// </summary>
        [Fact]
        public void IgnoreListControlListsTheIgnoredAndStopsIgnoringTheChosenOne()
        {
            string path = Path.Combine(folder, "Ignores.xml");
            var manager = new IgnoreManager(path);
            manager.IgnoreDevice(new IgnoredDevice { Name = "HID-compliant mouse", Code = @"HID\VID_1E7D&PID_2E22\7&1F2E3D4C&0&0000" });
            manager.IgnoreDriver(new IgnoredDriver { Name = "Contoso Display Adapter", Code = Display });

            using (var form = new Form())
            {
                var control = new IgnoreListControl { IgnoresFileName = path };
                form.Controls.Add(control);
                form.Show();
                var grid = (DataGridView)control.Controls["grid"];
                Assert.Equal(new[] { "HID-compliant mouse|Device", "Contoso Display Adapter|Driver" }, Rows(grid));

                grid.ClearSelection();
                grid.Rows[1].Selected = true;
                ((Button)control.Controls["btnRemoveSelected"]).PerformClick();

                Assert.Equal(new[] { "HID-compliant mouse|Device" }, Rows(grid));
            }
            // A new manager on the same path proves the removal was written to disk, not only to
            // the grid.
            manager = new IgnoreManager(path);
            Assert.Empty(manager.IgnoredDriver);
            Assert.Equal("HID-compliant mouse", manager.IgnoredDevices.Single().Name);
        }

        /// <summary>
        /// Toggling a category sets all its children; unchecking one child leaves the category
        /// Mixed, and toggling a Mixed category checks everything again.
        /// </summary>
        [Fact]
        public void TreeCheckBoxesFollowTheirCategoryAndOneUncheckedDeviceLeavesItMixed()
        {
            var tree = new ExtendedTreeView { CheckBoxes = true };
            var category = new ExtendedTreeNode("Display Adapters");
            var first = new ExtendedTreeNode("Contoso Display Adapter", "a");
            var second = new ExtendedTreeNode("Contoso Display Adapter 2", "b");
            category.Nodes.Add(first);
            category.Nodes.Add(second);
            tree.Nodes.Add(category);

            tree.ToggleCheckBoxState(category);
            Assert.Equal(new[] { ExtendedCheckBoxState.Checked, ExtendedCheckBoxState.Checked, ExtendedCheckBoxState.Checked }, new[] { category.State, first.State, second.State });

            tree.ToggleCheckBoxState(second);
            Assert.Equal(new[] { ExtendedCheckBoxState.Mixed, ExtendedCheckBoxState.Checked, ExtendedCheckBoxState.Unchecked }, new[] { category.State, first.State, second.State });

            tree.ToggleCheckBoxState(category);
            Assert.Equal(new[] { ExtendedCheckBoxState.Checked, ExtendedCheckBoxState.Checked, ExtendedCheckBoxState.Checked }, new[] { category.State, first.State, second.State });
        }

        private static InstallationResult Result(DateTime date, params DriverInstallationInfo[] drivers)
        {
            return new InstallationResult { Date = date, Drivers = drivers.ToList() };
        }

        /// <summary>
        /// ResultSpecified is set along with Result, so the result is treated as present rather
        /// than left out of the history.
        /// </summary>
        private static DriverInstallationInfo Driver(string deviceId, DriverInstallationResult result)
        {
            return new DriverInstallationInfo { DeviceID = deviceId, Result = result, ResultSpecified = true };
        }

        private static string[] Rows(DataGridView grid)
        {
            // Unlike the scan test, every cell is joined, e.g. "Display Adapters|1|1|0".
            return grid.Rows.Cast<DataGridViewRow>().Select(row => string.Join("|", row.Cells.Cast<DataGridViewCell>().Select(cell => cell.Value))).ToArray();
        }
    }
}
