/*
 * Drives the main window the way a user would. The constructor builds the application and its form
 * fresh for each test. Pages are reached through UIRedirect or by raising the controls' protected
 * click handlers through reflection. RunWhile pumps the message loop until a page's work is done
 * and answers modal dialogs on a timer. Results are then checked in the managers' own files, the
 * machine folder, the machine's ToolsLog and the test server's data folder. Dispose restores the
 * user data variable and disposes the machine after the form is gone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Cytebex.DriverHound;
using Cytebex.DriverHound.CommonEntities;
using Cytebex.DriverHound.Configuration;
using Cytebex.DriverHound.DataAccess;
using Cytebex.DriverHound.DataHolder.DataAccess;
using Cytebex.DriverHound.DriverManagement;
using Cytebex.DriverHound.DriverStore;
using Cytebex.DriverHound.Managers;
using Cytebex.Utils.UILib;
using DriverHoundApp;
using DriverHoundApp.Helpers;
using Xunit;
using static DriverHound.Tests.Forms;
using Timer = System.Windows.Forms.Timer;

namespace DriverHound.Tests
{
    /// <summary>
    /// The driver jobs of the main window (scan, ignore, download and install, last scan, scan
    /// history, ignore list, removal), each through its pages in a window of its own, on a machine
    /// and user data of each test's own.
    /// </summary>
    public class DriverJobsTests : IDisposable
    {
        private const string Display = "Contoso Display Adapter";
        private const string Ethernet = "Fabrikam Gigabit Ethernet Controller";
        private const string Usb = "Woodgrove USB 3.0 eXtensible Host Controller";

        /// <summary>
        /// Field initializers run before the constructor body, so the machine is already in use
        /// when the environment and application are set up.
        /// </summary>
        private readonly Machine machine = new Machine().Use();
        /// <summary>
        /// Captured before the constructor changes it, so Dispose can restore the value the process
        /// had.
        /// </summary>
        private readonly string previousUserData = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        private readonly IUIManager ui;
        private readonly DHForm form;

        public DriverJobsTests()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(machine.Folder, "user"));
            // Clears UIManager's private static instance, so UIManager.Instance after
            // Program.Initialize is a new manager rather than one left behind by an earlier test
            // in the process.
            typeof(UIManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Program.Initialize(new string[0]);
            ui = UIManager.Instance;
            form = new DHForm(new string[0]);
            form.Show();
            // Waiting until the advertisements worker is no longer busy, with any dialog it raises
            // cancelled, keeps it from running in the middle of the test's steps.
            var advertisements = Field<BackgroundWorker>(form, "advertisementsWorker");
            RunWhile(() => advertisements.IsBusy, DialogResult.Cancel);
        }

        public void Dispose()
        {
            form.Dispose();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", previousUserData);
            machine.Dispose();
        }

        [Fact]
        public void TheScanShowsTheNewerDriversOfThePcAndOfflineOffersADriverIndex()
        {
            Assert.Equal("driverScan_Scan", ui.CurrentContent.Code);
            Scan();
            Assert.Equal("driverScan_SelectDrivers", ui.CurrentContent.Code);
            Assert.Equal(new[] { Display, Ethernet, Usb }, Offered());

            IWebProxy proxy = WebRequest.DefaultWebProxy;
            // Sends every web request through a local proxy so the scan cannot reach the server.
            // Yes accepts the offline offer, which leads to the index page. The finally block
            // restores the proxy so a failing assert cannot leave later tests offline.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:9");
            try
            {
                Scan(DialogResult.Yes);
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
            }
            Assert.Equal("backup_CreateIndex", ui.CurrentContent.Code);
        }

        [Fact]
        public void ADriverIgnoredInTheResultsStaysOutOfTheNextScan()
        {
            Scan();
            Ignore(Display);
            Assert.Equal(new[] { Ethernet, Usb }, Offered());

            // A fresh scan still leaves the display out, so the ignore must have been saved, not
            // just hidden on the page.
            Scan();
            Assert.Equal(new[] { Ethernet, Usb }, Offered());

            // With every newer driver ignored the scan finds the PC up to date.
            Ignore(Ethernet);
            Ignore(Usb);
            Scan();
            Assert.Equal("driverScan_UpToDate", ui.CurrentContent.Code);
        }

        [Fact]
        public void TheChosenUpdatesAreDownloadedBackedUpInstalledAndReportedFromBehindTheRegistrationCheck()
        {
            Scan();
            // Unregistered, Download asks for the registration and goes no further.
            Click(Field<Control>(ui.CurrentContent, "downloadButton1"));
            Assert.Equal("settings_Registration", ui.CurrentContent.Code);
            Assert.DoesNotContain("dpinst", machine.ToolsLog);

            // A folder where the display driver's file goes leaves its new driver unable to start.
            Directory.CreateDirectory(Path.Combine(machine.Folder, "Windows", "System32", "drivers", "cdxdisp.sys"));
            var pages = new List<string>();
            // Records the page code on every redirect. Distinct then collapses pages visited more
            // than once, so the order in which the pages were first reached is what gets compared.
            ui.OnRedirected += (s, e) => pages.Add(ui.CurrentContent.Code);
            // Past the check the results page goes on to the download.
            ui.UIRedirect("driverScan_Download");
            // Yes answers every dialog on the way, until the flow comes back to the scan page.
            RunWhile(() => ui.CurrentContent.Code != "driverScan_Scan", DialogResult.Yes);

            Assert.Equal(new[] { "driverScan_Download", "driverScan_Install", "driverScan_FinishInstallation", "driverScan_Completed", "driverScan_Scan" }, pages.Distinct());
            // A fresh scan reads the versions now installed on the machine; ToDictionary requires
            // every device name to be unique.
            Dictionary<string, Device> devices = DeviceScanner.Instance.ScanDevices(CategoryManager.GetCategories())
                .SearchResults.Values.SelectMany(d => d).ToDictionary(d => d.Name);
            // The finishing page rolled the display back to the driver it had.
            Assert.Contains(@"dpinst /u", machine.ToolsLog);
            Assert.Equal("8.15.10.2000", devices[Display].CurrentDriver.CurrentDriverVersion);
            Assert.False(devices[Display].HasProblem);
            Assert.Equal("1.4.3.2", devices[Ethernet].CurrentDriver.CurrentDriverVersion);
            Assert.Equal("1.16.61.1", devices[Usb].CurrentDriver.CurrentDriverVersion);
            // The drivers replaced were backed up first, with a restore point.
            BackupInfo backup = new BackupManager().GetBackups(AppPathes.GetPath(ItemType.BackupsInfoPath)).Single();
            // OriginalInfName is preferred when set, falling back to the INF path's file name;
            // sorted, so the backup's order is not checked.
            Assert.Equal(new[] { "oem3.inf", "oem5.inf", "oem9.inf" }, backup.Drivers.Select(d => Path.GetFileName(d.OriginalInfName ?? d.InfFilePath)).OrderBy(n => n));
            // The backup records the sequence number of its restore point, which must be one the
            // system lists.
            Assert.Contains(SystemRestore.FindRestorePoints(), p => p.SequenceNumber == backup.RestorePointSequence);
            // The history, the driver store and the ignore list have the failed one; neither a
            // driver nor its rollback asked for a restart, so none is offered.
            InstallationResult history = new ScanHistoryManager().GetResults(AppPathes.GetPath(ItemType.ScanHistoryFilePath)).Last();
            Assert.Equal(devices[Display].Id, history.Drivers.Single(d => d.Result == DriverInstallationResult.Fail).DeviceID);
            Assert.Equal(2, history.Drivers.Count(d => d.Result == DriverInstallationResult.OK));
            // Reports the test server stored for this session, matched by its SessionID at the end
            // of the file name.
            string[] reports = Directory.GetFiles(Path.Combine(Environment.GetEnvironmentVariable("DH_SERVER_DATA"), "driverstore", "results"), "*" + history.SessionID + ".xml");
            // The finishing page's report keeps the state after the install apart from the state
            // after the rollback.
            string finished = File.ReadAllText(reports.OrderBy(f => f).Last());
            Assert.Contains("<PostInstallDriverVersion>8.17.12.5000</PostInstallDriverVersion>", finished);
            Assert.Contains("<PostWindowsRollbackDriverVersion>8.15.10.2000</PostWindowsRollbackDriverVersion>", finished);
            // The report's request is kept with the protocol files, as a scan's is.
            string failed = ">" + history.Drivers.Single(d => d.Result == DriverInstallationResult.Fail).DriverID + "</DriverID>";
            // The request must be found among the logger folder's proto files together with the
            // session id.
            Assert.Contains(Directory.GetFiles(Path.Combine(AppPathes.GetPath(ItemType.LoggerFolderPath), "proto"), "InstallationResultRequest_*.xml").Select(File.ReadAllText),
                reported => reported.Contains(history.SessionID) && reported.Contains(failed));
            Assert.Equal(Display, new IgnoreManager(AppPathes.GetPath(ItemType.IgnoresFilePath)).IgnoredDriver.Single().Name);
            Assert.DoesNotContain("shutdown /r", machine.ToolsLog);
        }

        [Fact]
        public void AnInstallWhoseReportCannotBeSentKeepsItsHistoryAndFreesTheWindow()
        {
            Scan();
            Click(Field<Control>(ui.CurrentContent, "downloadButton1"));
            // The server is out of reach once the drivers are downloaded.
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            // Cuts the server off only when the install page comes up, so the downloads succeed
            // and only the report afterwards fails.
            ui.OnRedirected += (s, e) =>
            {
                if (ui.CurrentContent.Code == "driverScan_Install")
                    WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:9");
            };
            try
            {
                ui.UIRedirect("driverScan_Download");
                RunWhile(() => ui.CurrentContent.Code != "driverScan_Scan", DialogResult.Yes);
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
            }

            // The screen blocker must be released even though sending the report failed.
            Assert.False(ScreenBlocker.IsBlocked);
            InstallationResult history = new ScanHistoryManager().GetResults(AppPathes.GetPath(ItemType.ScanHistoryFilePath)).Last();
            // All three drivers are recorded as OK despite the failed report.
            Assert.Equal(3, history.Drivers.Count(d => d.Result == DriverInstallationResult.OK));

            // A scan history that cannot be read stops the finishing page, which frees the window.
            File.WriteAllText(AppPathes.GetPath(ItemType.ScanHistoryFilePath), "unreadable");
            // Redirecting straight to the finishing page makes it read the corrupted history.
            ui.UIRedirect("driverScan_FinishInstallation");
            RunWhile(() => ScreenBlocker.IsBlocked, DialogResult.Yes);
            Assert.False(ScreenBlocker.IsBlocked);
        }

        [Fact]
        public void TheLastScanResultsAndTheScanHistoryCountTheNewerDriversTheScanFoundByCategory()
        {
            Scan();
            // Each expected row is the grid's first three cells joined by spaces: the category,
            // the newer drivers the scan found, and a dash in the third cell.
            var counts = new[] { "Display Adapters 1 -", "Network Adapters 1 -", "Sound Devices 0 -", "Pointing Devices 0 -", "USB Controllers 1 -" };
            // Unregistered, the installed and failed counts are not shown.
            ui.UIRedirect("driverScan_Results");
            Assert.Equal(counts, Counts(Field<Control>(ui.CurrentContent, "lastScanControl")));
            ui.UIRedirect("driverScan_History");
            // The scan history page must count exactly as the last scan page does.
            Assert.Equal(counts, Counts(Field<Control>(ui.CurrentContent, "scanHistoryControl1")));
        }

        /// <summary>
        /// Reads the private "grid" of a results control; a null cell joins in as an empty string.
        /// </summary>
        private static string[] Counts(Control results)
        {
            var grid = Field<DataGridView>(results, "grid");
            return grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + " " + r.Cells[1].Value + " " + r.Cells[2].Value).ToArray();
        }

        [Fact]
        public void TheIgnoreListShowsTheIgnoredDriverAndStopsIgnoringIt()
        {
            Scan();
            Ignore(Display);
            ui.UIRedirect("driverScan_Manage");
            // With no option picked, Next on the manage page is expected to lead to the ignore
            // list.
            Click(Field<Control>(ui.CurrentContent, "nextButton1"));
            Assert.Equal("driverScan_ManageIgnoreList", ui.CurrentContent.Code);
            var list = Field<Control>(ui.CurrentContent, "ignoreListControl1");
            var grid = Field<DataGridView>(list, "grid");
            Assert.Equal(Display, grid.Rows.Cast<DataGridViewRow>().Single().Cells[0].Value);

            grid.Rows[0].Selected = true;
            // Removing the selected row must empty the grid at once, and the next scan offers the
            // display again.
            Click(Field<Control>(list, "btnRemoveSelected"));
            Assert.Equal(0, grid.Rows.Count);
            Scan();
            Assert.Equal(new[] { Display, Ethernet, Usb }, Offered());
        }

        [Fact]
        public void RemovingADriverDeletesItFromThePc()
        {
            ui.UIRedirect("driverScan_Manage");
            // Picking the remove option before Next leads to the removal page instead of the
            // ignore list.
            Click(Field<Control>(ui.CurrentContent, "pbRemoveDrivers"));
            Click(Field<Control>(ui.CurrentContent, "nextButton1"));
            Assert.Equal("driverScan_ManageRemoveDrivers", ui.CurrentContent.Code);
            var drivers = Field<Cytebex.DriverHound.UI.Scan.ScanDriversControl>(ui.CurrentContent, "scanDriversControl");
            Assert.Empty(drivers.CheckedDrivers);

            // CheckItem takes the display's index within FoundDrivers.
            drivers.CheckItem(drivers.FoundDrivers.FindIndex(d => d.DeviceName == Display), true);
            Click(Field<Control>(ui.CurrentContent, "nextButton1"));

            // The removal deletes the INF from the machine's inf folder, and the list is refreshed
            // without the display, keeping the other drivers in order.
            Assert.False(File.Exists(Path.Combine(machine.Folder, "Windows", "inf", "oem3.inf")));
            Assert.Equal(new[] { Ethernet, "Northwind High Definition Audio", "HID-compliant mouse", Usb }, drivers.FoundDrivers.Select(d => d.DeviceName));
        }

        /// <summary>Clicks the Ignore link of the device's row and agrees.</summary>
        private void Ignore(string device)
        {
            var tree = Field<TreeView>(ui.CurrentContent, "treeUpdates");
            // Rows are the second-level nodes under each category node, and the device name is
            // stored in each row's Tag.
            TreeNode row = tree.Nodes.Cast<TreeNode>().SelectMany(c => c.Nodes.Cast<TreeNode>()).Single(n => (string)n.Tag == device);
            // The click is raised inside RunWhile's condition after its answering timer has
            // started, so the confirmation it opens is answered with Yes. Returning false stops
            // the loop after this single call.
            RunWhile(() =>
            {
                typeof(TreeView).GetMethod("OnNodeMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(tree, new object[] { new TreeNodeMouseClickEventArgs(row, MouseButtons.Left, 1, 470, row.Bounds.Y) });
                return false;
            }, DialogResult.Yes);
        }

        private void Scan(DialogResult answer = DialogResult.Cancel)
        {
            // Redirecting first lets a scan start from any page.
            ui.UIRedirect("driverScan_Scan");
            Click(Field<Control>(ui.CurrentContent, "scanButton1"), answer);
        }

        /// <summary>The devices in the scan results, by category.</summary>
        private string[] Offered()
        {
            var tree = Field<TreeView>(ui.CurrentContent, "treeUpdates");
            return tree.Nodes.Cast<TreeNode>().SelectMany(c => c.Nodes.Cast<TreeNode>()).Select(n => (string)n.Tag).ToArray();
        }

        /// <summary>Clicks as the user would and runs the window until the page has done its work.</summary>
        private static void Click(Control control, DialogResult answer = DialogResult.Cancel)
        {
            // The click runs as RunWhile's condition after the answering timer has started. A
            // modal dialog it opens blocks inside the call with its own message loop, where the
            // timer still ticks and answers it. Returning false ends that first RunWhile after one
            // call.
            RunWhile(() =>
            {
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
                return false;
            }, answer);
            // Then keeps pumping while the page blocks the screen, which is how a page's work is
            // seen to end.
            RunWhile(() => ScreenBlocker.IsBlocked, answer);
        }

        /// <summary>
        /// Runs the window while the condition holds (two minutes at most), answering each dialog
        /// it asks.
        /// </summary>
        private static void RunWhile(Func<bool> condition, DialogResult answer)
        {
            // A Windows Forms timer ticks on the UI thread, including inside a modal dialog's
            // loop, so every 200 ms it sets answer on each open modal form, which closes it.
            var answering = new Timer { Interval = 200 };
            answering.Tick += (s, e) =>
            {
                // ToList copies the open forms first, since closing a dialog changes
                // Application.OpenForms while it is being walked.
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    dialog.DialogResult = answer;
            };
            answering.Start();
            Stopwatch watch = Stopwatch.StartNew();
            try
            {
                // After 120000 ms (two minutes) the loop simply returns without failing, leaving
                // the test's asserts to catch a page that never finished.
                while (condition() && watch.ElapsedMilliseconds < 120000)
                {
                    // DoEvents lets the form process its queued messages; the 20 ms sleep keeps
                    // the loop from spinning flat out.
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
            }
            finally
            {
                answering.Stop();
            }
        }
    }
}
