/*
 * Exercises whole user jobs through the main window as the program builds it: general and
 * scheduling settings, cleaning the cache, sending a report with and without a connection, a
 * refused licence key, the DirectX and system information pages, dashboard shortcuts, files handed
 * over on the command line or by a second instance, advertisements, and the scan protocol.
 * NewWindow resets the page manager singleton, starts the program with the given arguments and
 * waits out the advertisements. Click and Wait pump the message loop while a timer hands every
 * modal dialog to an answer, closing it when no answer is given, so a dialog never blocks a test.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CommonUtils.SchedTasks;
using Cytebex.Common.Scheduler.UI;
using Cytebex.DriverHound.Configuration;
using Cytebex.DriverHound.DataHolder;
using Cytebex.DriverHound.DataHolder.DataAccess;
using Cytebex.Utils.Log;
using Cytebex.Utils.UILib;
using DriverHoundApp;
using DriverHoundApp.Dialogs;
using DriverHoundApp.Helpers;
using DriverHoundApp.Navigation;
using Xunit;
using static DriverHound.Tests.Forms;
using AppRegistration = DriverHoundApp.AppRegistration;
using Timer = System.Windows.Forms.Timer;

namespace DriverHound.Tests
{
    /// <summary>The settings, feedback, registration and window jobs, through the main window's pages.</summary>
    public class SettingsJobsTests
    {
        /// <summary>
        /// Read through UIManager.Instance each time, because every NewWindow replaces the manager
        /// and a cached one would belong to an earlier window.
        /// </summary>
        private static IUIManager UI { get { return UIManager.Instance; } }

        [Fact]
        public void GeneralSettingsAreSavedReadBackAndRestoredToTheirDefaults()
        {
            using (NewWindow())
            {
                Click(Item("settings"));
                var page = UI.CurrentContent;
                var autoDownload = Field<CheckBox>(page, "cbAutomaticallyDownloadNewDriversAfterScan");
                // A click, unlike setting Checked, goes through the page's handler that saves the
                // setting.
                Click(autoDownload);
                Assert.True(UserSettings.Default.AutomaticallyDownloadNewDriversAfterScan);
                // A new settings page must show the saved value, proving it was read back and not
                // only kept on the first page.
                using (var again = new DriverHoundApp.Content.Settings.General())
                    Assert.True(Field<CheckBox>(again, "cbAutomaticallyDownloadNewDriversAfterScan").Checked);

                // A downloads folder chosen earlier, then Restore Defaults.
                AppPathes.Set(ItemType.DownloadsDirectoryPath, Path.GetTempPath());
                // The downloads folder was moved to the temp folder just before, so Restore
                // Defaults must put it back under the application path.
                Click(Field<Control>(page, "btnRestore"));
                Assert.False(autoDownload.Checked);
                Assert.False(UserSettings.Default.AutomaticallyDownloadNewDriversAfterScan);
                // The default folder ends with a directory separator, and both the stored path and
                // the text box are expected to keep it.
                string downloads = Path.Combine(AppPathes.ApplicationPath, "Downloads") + Path.DirectorySeparatorChar;
                Assert.Equal(downloads, AppPathes.GetPath(ItemType.DownloadsDirectoryPath));
                Assert.Equal(downloads, Field<TextBox>(page, "tbDirectoryForDownloadingDrivers").Text);

                // The configuration as the next start reads it.
                var configuration = (System.Configuration.ApplicationSettingsBase)typeof(AppPathes).Assembly
                    .GetType("Cytebex.DriverHound.Configuration.Properties.Settings").GetProperty("Default").GetValue(null);
                // ApplicationSettingsBase.Reload drops the values held in memory and reads the
                // stored ones again, so the checks below see what was saved.
                configuration.Reload();
                Assert.Equal(downloads, AppPathes.GetPath(ItemType.DownloadsDirectoryPath));
                Assert.Equal(Path.Combine(AppPathes.UserLocalDataPath, "Settings.xml"), AppPathes.GetPath(ItemType.SettingsPath));
            }
        }

        [Fact]
        public void TheScheduledTaskStartsTheProgramIntoAScanOfItsOwn()
        {
            ScheduledTask task;
            using (NewWindow())
            {
                Click(Item("settings"));
                Click(Item("settings_Scheduling"));
                var scheduler = Field<WndScheduler>(UI.CurrentContent, "wndScheduler1");
                Field<CheckBox>(scheduler, "chkEnabled").Checked = true;
                // Clicking btnSmall must create the scheduled task, which is read before the first
                // window closes.
                Click(Field<Control>(UI.CurrentContent, "btnSmall"));
                task = ScheduledTask.Find("DriverHound");
            }
            try
            {
                // As the task scheduler starts it; nobody touches the window.
                using (NewWindow(task.Arguments))
                {
                    // The scan runs without any click, and the wait ends once the window reaches
                    // the registration page or a minute has passed.
                    Wait(() => UI.CurrentContent.Code != "settings_Registration");
                    Assert.NotEmpty(DataHolder.ScanFoundDevices.SearchResults);
                    // The unregistered copy found updates and asks for a licence key.
                    Assert.NotEmpty(DataHolder.ScanUpdatesResponse.DeviceDrivers);
                    Assert.Equal("settings_Registration", UI.CurrentContent.Code);
                }
            }
            finally
            {
                // The mode and the task would carry over to later tests, so both are removed even
                // when an assertion fails.
                DataHolder.ScheduledScanMode = false;
                ScheduledTask.Delete("DriverHound");
            }
        }

        [Fact]
        public void CleaningTheCacheDeletesTheLogsAndTheLogGoesOn()
        {
            using (NewWindow())
            {
                string logs = AppPathes.GetPath(ItemType.LoggerFolderPath);
                // A logged exception makes sure the log folder exists before cleaning.
                Logger.LogException(new InvalidOperationException("before cleaning"));
                Click(Item("settings"));
                Click(Item("settings_Feedback"));
                Click(Field<Control>(UI.CurrentContent, "btnCleanCache"));
                Assert.Equal("settings_CleanCache", UI.CurrentContent.Code);

                // Yes answers the confirmation dialog that cleaning opens.
                Click(Field<Control>(UI.CurrentContent, "btnClean"), Yes);
                Assert.Equal("settings_CleanCacheCompleted", UI.CurrentContent.Code);
                Assert.False(Directory.Exists(logs));
                // The completion page goes back to the feedback page by itself, and the wait ends
                // when it has.
                Wait(() => UI.CurrentContent.Code == "settings_CleanCacheCompleted");
                Assert.Equal("settings_Feedback", UI.CurrentContent.Code);

                Logger.LogException(new InvalidOperationException("after cleaning"));
                // Logging after cleaning must create the folder again, with one report holding the
                // new message.
                Assert.Contains("after cleaning", File.ReadAllText(Directory.GetFiles(Path.Combine(logs, "reports")).Single()));
            }
        }

        [Fact]
        public void TheReportIsUploadedAndWithoutAConnectionZippedOnTheDesktop()
        {
            var url = new Uri(LoggerSettings.UploadFullLogURL);
            string uploads = Path.Combine(Environment.GetEnvironmentVariable("DH_SERVER_DATA"), "uploads", url.Host, url.AbsolutePath.Trim('/'));
            // The desktop zip is deleted first, so its existence later shows it came from this
            // run.
            string desktopZip = Path.Combine(CommonUtils.SystemFolders.GetSpecialFolder(Environment.SpecialFolder.Desktop), "DriverHound Logs.zip");
            File.Delete(desktopZip);
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            using (NewWindow())
            {
                // Counts this instance's zips among the uploads, or 0 before any upload folder
                // exists.
                Func<int> sent = () => Directory.Exists(uploads) ? Directory.GetFiles(uploads, "*" + AppPathes.InstanceID + "*.zip").Length : 0;
                int before = sent();
                Click(Item("settings"));
                Click(Item("settings_Feedback"));
                Click(Field<Control>(UI.CurrentContent, "btnSendReport"));
                Click(Field<Control>(UI.CurrentContent, "btnSend"));
                Assert.Equal("settings_SendReportCompleted", UI.CurrentContent.Code);
                Assert.Equal(before + 1, sent());

                try
                {
                    // A proxy on the local machine keeps the next send from reaching the upload
                    // service, so the report must be zipped on the desktop instead.
                    WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:9");
                    // The completion page goes back to the feedback page by itself, on a timer that
                    // would otherwise move a page shown later (in this window or the next one).
                    Wait(() => UI.CurrentContent.Code == "settings_SendReportCompleted");
                    Click(Field<Control>(UI.CurrentContent, "btnSendReport"));
                    Click(Field<Control>(UI.CurrentContent, "btnSend"));
                }
                finally
                {
                    // The shared default proxy is restored even when a step fails, so later web
                    // calls connect again.
                    WebRequest.DefaultWebProxy = proxy;
                }
                Assert.Equal("settings_SendReportCompleted", UI.CurrentContent.Code);
                Assert.True(File.Exists(desktopZip));
                File.Delete(desktopZip);
                // For the same reason as above, the completion page's timer is allowed to finish
                // before this window closes.
                Wait(() => UI.CurrentContent.Code == "settings_SendReportCompleted");
            }
        }

        [Fact]
        public void AKeyTheActivationRefusesLeavesTheCopyUnregisteredAndThePageSaysSo()
        {
            string key = "refused-" + Guid.NewGuid().ToString("N");
            using (DHForm form = NewWindow())
            {
                // The register link sits on the window's tips bar; its private handler is called
                // by reflection as a click on it would.
                Control links = Field<Control>(form.Tips, "linkBar1");
                links.GetType().GetMethod("lblRegister_LinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(links, new object[] { links, new LinkLabelLinkClickedEventArgs(null) });
                Assert.Equal("settings_Registration", UI.CurrentContent.Code);

                // The key carries the prefix that the licence service refuses, plus a GUID so the
                // request can be found afterwards.
                Field<TextBox>(UI.CurrentContent, "txtKey").Text = key;
                Click(Field<Control>(UI.CurrentContent, "btnRegister"));
                string said = Field<Control>(UI.CurrentContent, "lblState").Text;
                Assert.Contains("not accepted", said);
                Assert.Contains("not registered", said);
            }
            // What ActivationTests.LicenceRequest returns for the Activate call must contain this
            // key, tying the refusal to this test's request.
            Assert.Contains(key, ActivationTests.LicenceRequest("Activate", key));
            Assert.Equal(RegistartionState.Unregistered, AppRegistration.Validate());
            // A refused key is never stored in the registry.
            Assert.Null(AppPathes.ReadAppDashboardRegistryValue("LicenseKey"));
        }

        [Fact]
        public void TheDirectXPageOfTheSettingsComparesTheInstalledAndTheServedVersion()
        {
            using (NewWindow())
            {
                Click(Item("settings"));
                Click(Item("directx_UpdateDirectX"));
                // Wait runs while its condition holds, so this waits until Refresh becomes
                // visible, which happens once both versions are known.
                Wait(() => !Field<Control>(UI.CurrentContent, "btnRefresh").Visible);
                Assert.Equal("DirectX 9.0 (4.9.0.904)", Field<Control>(UI.CurrentContent, "lblCurrentVer").Text);
                Assert.Equal("DirectX End-User Runtime (June 2010) (9.29.1974.0)", Field<Control>(UI.CurrentContent, "lblLatestVer").Text);
                Assert.True(Field<Control>(UI.CurrentContent, "lnkDownload").Visible);

                // Served older than the installed version, a refresh shows the latest-version notice alone.
                string served = Path.Combine(Machine.Root, "stubs", "server", "www", "dh.product-vendor.example", "directx.xml");
                Directory.CreateDirectory(Path.GetDirectoryName(served));
                // Version 4.0 is older than the installed version shown above, so the page must
                // find nothing newer.
                File.WriteAllText(served, "<directx><version>4.0</version></directx>");
                try
                {
                    Click(Field<Control>(UI.CurrentContent, "btnRefresh"));
                    // The wait ends once neither label shows Checking..., that is, once the
                    // refresh has finished.
                    Wait(() => Field<Control>(UI.CurrentContent, "lblCurrentVer").Text == "Checking..." || Field<Control>(UI.CurrentContent, "lblLatestVer").Text == "Checking...");
                    Assert.True(Field<Control>(UI.CurrentContent, "lblUpToDate").Visible && !Field<Control>(UI.CurrentContent, "lnkDownload").Visible);
                }
                finally
                {
                    // The whole folder holding the served file is deleted, so later tests get the
                    // normal feed again.
                    Directory.Delete(Path.GetDirectoryName(served), true);
                }
            }
        }

        [Fact]
        public void TheSystemInfoPageShowsTheComputerAndWindows()
        {
            using (NewWindow())
            {
                Click(Item("settings"));
                Click(Item("settings_SystemInfo"));
                Control values = Field<Control>(UI.CurrentContent, "lblValues");
                // The values read as Checking... until they are known; the wait ends when they
                // change.
                Wait(() => values.Text == "Checking...");
                // One line each for the maker, the model, the Windows version and the
                // architecture, in that order.
                Assert.Equal(new[] { "Contoso", "Contoso PC 100", "6.1.7601 Service Pack 1", "64-bit (AMD64)" },
                    values.Text.Split(new[] { Environment.NewLine }, StringSplitOptions.None));
            }
        }

        [Fact]
        public void AShortcutTickedOnTheDashboardIsAMenuButtonThatIsKept()
        {
            // The shortcut list is saved user state shared across windows, so it is kept here and
            // restored in the finally block.
            string[] saved = UserSettings.Default.Shortcuts;
            try
            {
                using (NewWindow())
                {
                    Click(Item("driverDashboard"));
                    Assert.Equal("driverDashboard_Dashboard", UI.CurrentContent.Code);
                    // With none chosen yet, the scan is the one shortcut.
                    Assert.NotNull(Item("driverScan_Scan"));
                    // Ticking the box on the dashboard must add a menu button for the page, which
                    // the next click uses.
                    Click(Shortcut("System Info"));
                    Click(Item("settings_SystemInfo"));
                    Assert.Equal("settings_SystemInfo", UI.CurrentContent.Code);
                }
                // A second window must rebuild the button from the saved settings.
                using (NewWindow())
                {
                    Click(Item("driverDashboard"));
                    Assert.NotNull(Item("settings_SystemInfo"));
                    Click(Shortcut("System Info"));
                    // Unticking removes the button at once and the shortcut from the saved
                    // settings.
                    Assert.Null(Item("settings_SystemInfo"));
                    Assert.DoesNotContain("settings_SystemInfo", UserSettings.Default.Shortcuts);
                }
            }
            finally
            {
                UserSettings settings = UserSettings.Default;
                settings.Shortcuts = saved;
                // Save writes the restored list, so the next test starts with the shortcuts it had
                // before.
                settings.Save();
            }
        }

        [Fact]
        public void AFileOnTheCommandLineOrHandedToTheRunningInstanceOpensItsPage()
        {
            string index = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".dhi");
            // The package has the index file's name with another extension, so both files are
            // unique to this run.
            string package = Path.ChangeExtension(index, ".dhu");
            File.WriteAllText(index, "");
            File.WriteAllText(package, "");
            try
            {
                // The arguments hold the executable's name, an option and the file, as a command
                // line would; the window must open the index page with the file selected.
                using (NewWindow("DriverHoundApp.exe", "/other", index))
                {
                    Assert.Equal("restore_OpenIndex", UI.CurrentContent.Code);
                    Assert.Equal(index, Field<TextBox>(UI.CurrentContent, "txtSelectedFile").Text);
                }

                // A fresh manager for the controller's window, as at a program start.
                NewWindowManager();
                var controller = new InstanceController();
                typeof(InstanceController).GetMethod("OnCreateMainForm", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(controller, null);
                using ((Form)typeof(InstanceController).GetProperty("MainForm", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(controller))
                {
                    MethodInfo nextInstance = typeof(InstanceController).GetMethod("this_StartupNextInstance", BindingFlags.NonPublic | BindingFlags.Instance);
                    // The event arguments' type is taken from the handler's second parameter, and
                    // they are built with the package path as the only argument and true.
                    object next = Activator.CreateInstance(nextInstance.GetParameters()[1].ParameterType, new ReadOnlyCollection<string>(new[] { package }), true);
                    // Calling the handler is how a second start of the program hands its file to
                    // the running window, which must then open the package page.
                    nextInstance.Invoke(controller, new[] { controller, next });
                    Assert.Equal("restore_OpenPackage", UI.CurrentContent.Code);
                    Assert.Equal(package, DataHolder.ImportSelectedFile);
                }
            }
            finally
            {
                // Both selected files are shared static state, so they are cleared for later
                // tests.
                DataHolder.OpenIndexSelectedFile = DataHolder.ImportSelectedFile = null;
                File.Delete(index);
                File.Delete(package);
            }
        }

        [Fact]
        public void TheAdvertisementsForThisCopyAreShownAndAMutedOneStaysAway()
        {
            string muted = AppPathes.GetPath(ItemType.AdvertisementsIgnoresFilePath);
            File.Delete(muted);
            var shown = new List<string>();
            // Each advertisement's text is recorded and only the first one is muted: Count is 1
            // just after the first Add. Every dialog, advertisement or not, is then closed.
            Action<Form> answer = dialog =>
            {
                if (dialog is AdvertisementDialog)
                {
                    shown.Add(Field<Control>(dialog, "lblText").Text);
                    Field<CheckBox>(dialog, "cbIgnoreInFuture").Checked = shown.Count == 1;
                }
                dialog.Close();
            };
            try
            {
                // Building the window is enough, since NewWindow waits until every advertisement
                // has been shown and answered.
                using (NewWindow(answer)) { }
                Assert.Equal(new[] { "Keep your PC running smoothly: scan your drivers once a week.",
                    "Register DriverHound to download and install all driver updates in one step." }, shown);
                shown.Clear();
                using (NewWindow(answer)) { }
                // In the second window the muted first advertisement is left out.
                Assert.Equal(new[] { "Register DriverHound to download and install all driver updates in one step." }, shown);
            }
            finally
            {
                // The mute file is removed, so later windows show every advertisement again.
                File.Delete(muted);
            }
        }

        [Fact]
        public void TheScanProtocolIsAttachedToTheLogAndTheWindowStaysOpenWhileInstalling()
        {
            using (DHForm form = NewWindow())
            {
                // One second is taken off the start so protocol files written in the same second
                // as the click still count.
                DateTime start = DateTime.Now.AddSeconds(-1);
                // A snapshot of the temp folder, compared after the scan to prove the protocol
                // files left nothing there.
                string[] temporary = Directory.GetFiles(Path.GetTempPath());
                Click(Field<Control>(UI.CurrentContent, "scanButton1"));
                Assert.Equal("driverScan_SelectDrivers", UI.CurrentContent.Code);
                // The protocol files are written for the log and leave nothing in the temp folder.
                Assert.Empty(Directory.GetFiles(Path.GetTempPath()).Except(temporary));
                string protocol = Path.Combine(AppPathes.GetPath(ItemType.LoggerFolderPath), "proto");
                // Reads the newest protocol file with the given name prefix written since the
                // start; Last throws if there is none.
                Func<string, string> attached = name => File.ReadAllText(Directory.GetFiles(protocol, name + "_*.xml")
                    .Where(f => File.GetLastWriteTime(f) >= start).OrderBy(File.GetLastWriteTime).Last());
                Assert.Contains("<DriverRequest", attached("Request"));
                Assert.Contains("<DriverResponse", attached("Response"));

                // Marks an installation as running, so closing the window must warn instead of
                // closing.
                DataHolder.Installing = true;
                try
                {
                    bool warned = false;
                    // The close request runs while the answerer is ticking, so the warning dialog
                    // is recorded and closed.
                    Answering(form.Close, dialog => { warned = true; dialog.Close(); });
                    Assert.True(warned);
                    Assert.True(form.Visible);
                }
                finally
                {
                    // Reset so that disposing the window at the end of the using block and later
                    // tests are not in install mode.
                    DataHolder.Installing = false;
                }
            }
        }

        /// <summary>The main window as the program builds it, once the advertisements it shows are closed.</summary>
        private static DHForm NewWindow(params string[] args)
        {
            // Every dialog opened while the window starts is simply closed.
            return NewWindow(dialog => dialog.Close(), args);
        }

        /// <summary>
        /// Resets the page manager, starts the program and builds the main window with the same
        /// arguments, then waits while the advertisements worker is busy, passing each dialog it
        /// opens to the answer.
        /// </summary>
        private static DHForm NewWindow(Action<Form> answer, params string[] args)
        {
            NewWindowManager(args);
            var form = new DHForm(args);
            form.Show();
            var advertisements = Field<BackgroundWorker>(form, "advertisementsWorker");
            Wait(() => advertisements.IsBusy, answer);
            return form;
        }

        private static void NewWindowManager(params string[] args)
        {
            typeof(UIManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Program.Initialize(args);
        }

        /// <summary>The menu button of the item, when the menus show it.</summary>
        private static Control Item(string item)
        {
            // Searches every control under every menu, at any depth, for the left menu button
            // whose Tag is the item code; null when no menu shows it, which the shortcut test
            // relies on.
            return UI.Selectors.Values.Cast<Control>().SelectMany(menu => All(menu)).OfType<LeftMenuButton>()
                .FirstOrDefault(button => (string)button.Tag == item);
        }

        private static CheckBox Shortcut(string title)
        {
            // Single throws unless exactly one check box on the current page has this text.
            return All((Control)UI.CurrentContent).OfType<CheckBox>().Single(box => box.Text == title);
        }

        private static IEnumerable<Control> All(Control parent)
        {
            // Walks depth first, each child followed by its descendants; the parent itself is not
            // included.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        private static void Yes(Form dialog)
        {
            // Its buttons may not be there yet.
            Button yes = All(dialog).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Yes");
            // With no button found, the dialog stays open and the next tick of the answering timer
            // tries again.
            if (yes != null)
                yes.PerformClick();
        }

        /// <summary>Clicks as the user would, then waits for the page to finish what it started.</summary>
        private static void Click(Control control, Action<Form> answer = null)
        {
            // OnClick runs inside Answering because a click that opens a modal dialog blocks until
            // that dialog closes.
            Answering(() => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty }), answer);
            // After the click, the message loop keeps running while the screen blocker is on, so
            // work the page started in the background can finish.
            Wait(() => ScreenBlocker.IsBlocked, answer);
        }

        private static void Answering(Action action, Action<Form> answer)
        {
            // The Windows Forms timer ticks on the UI thread only while a message loop runs, which
            // is during a modal dialog's own loop or the DoEvents calls in Wait.
            var answerer = new Timer { Interval = 200 };
            answerer.Tick += (s, e) =>
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    (answer ?? (d => d.Close()))(dialog);
            };
            answerer.Start();
            // The timer stops even when the action throws, so it cannot answer dialogs during a
            // later step.
            try { action(); }
            finally { answerer.Stop(); }
        }

        /// <summary>Runs the window while the condition holds (a minute at most), answering any dialog it asks.</summary>
        private static void Wait(Func<bool> condition, Action<Form> answer = null)
        {
            Answering(() =>
            {
                Stopwatch watch = Stopwatch.StartNew();
                // The condition is checked before each pass, and after 60000 ms the loop ends
                // without failing, leaving it to the assertions to report the state.
                while (condition() && watch.ElapsedMilliseconds < 60000)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
            }, answer);
        }
    }
}
