/*
 * Builds the main window as the program starts it and walks its navigation: every top menu button,
 * every left menu button under it, hiding and showing a left item, and a redirect to every page
 * code after an empty scan result. A second test builds the window through the start-up controller
 * with a refused licence key in the registry. Each test first resets the page manager singleton by
 * reflection, and every click or wait pumps the message loop while a timer closes modal dialogs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Cytebex.DriverHound.CommonEntities;
using Cytebex.DriverHound.CommonEntities.Devices;
using Cytebex.DriverHound.Configuration;
using Cytebex.DriverHound.DataHolder;
using Cytebex.DriverHound.DriverStore;
using Cytebex.Utils.UILib;
using DriverHoundApp;
using DriverHoundApp.Helpers;
using DriverHoundApp.Navigation;
using Microsoft.Win32;
using Xunit;
using static DriverHound.Tests.Forms;
using AppRegistration = DriverHoundApp.AppRegistration;
using Timer = System.Windows.Forms.Timer;

namespace DriverHound.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void TheWindowOpensOnTheScanPageAndEveryMenuItemAndPageCodeShowsItsPage()
        {
            // The manager must be reset before the form is created so that the window registers
            // its pages and menus with a fresh one.
            IUIManager ui = NewWindowManager();
            using (var form = new DHForm(new string[0]))
            {
                form.Show();
                var advertisements = Field<BackgroundWorker>(form, "advertisementsWorker");
                // The advertisements worker may open dialogs as soon as the window shows; waiting
                // until it is idle keeps them out of the navigation checks below.
                WaitAnsweringDialogs(() => advertisements.IsBusy);
                // An unregistered copy opens on the scan page.
                Assert.Equal("driverScan_Scan", ui.CurrentContent.Code);

                var top = (TopMenu)ui.Selectors["TopMenu"];
                var left = (LeftMenu)ui.Selectors["LeftMenu"];
                // The buttons are copied to a list first, since a click may change the menu's
                // controls while they are being walked.
                foreach (Control topButton in top.Controls.Cast<Control>().ToList())
                {
                    Click(topButton);
                    Assert.Equal(top.CodeForMenuItem((string)topButton.Tag), ui.CurrentContent.Code);
                    // Left menu buttons sit one level down, inside the menu's child controls, and
                    // the set is read again after each top click because it changes with the top
                    // menu item.
                    List<LeftMenuButton> leftButtons = left.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<LeftMenuButton>()).ToList();
                    Assert.NotEmpty(leftButtons);
                    foreach (LeftMenuButton leftButton in leftButtons)
                    {
                        Click(leftButton);
                        Assert.Equal(left.CodeForMenuItem((string)leftButton.Tag), ui.CurrentContent.Code);
                        Assert.True(((Control)ui.CurrentContent).Visible);
                    }
                }

                // A left menu item ignored once the menu is built is hidden, and shown again.
                LeftMenuButton ignored = left.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<LeftMenuButton>()).First();
                // The first left button of the last top menu item is hidden and then shown,
                // proving IgnoreItem works after the menu is built and not only at construction.
                left.IgnoreItem((string)ignored.Tag, true);
                Assert.False(ignored.Visible);
                left.IgnoreItem((string)ignored.Tag, false);
                Assert.True(ignored.Visible);

                // The pages inside a job, with what a scan that found nothing leaves them.
                DataHolder.ScanFoundDevices = new DeviceSearchList();
                // Each scan result is set to an empty collection, so the pages of the scan and
                // export jobs have data to read instead of null.
                DataHolder.ScanUpdatesResponse = new DriverResponse { DeviceDrivers = new DriverUpdate[0] };
                DataHolder.ScanDriversToInstallTotal = new List<DriverUpdate>();
                DataHolder.DriversForWindowsExport = new List<ScanDriverItem>();
                DataHolder.DownloadDriversForWindowsExport = new DriverUpdate[0];
                // The keys are copied to a list, since showing a page may change the manager's
                // collection.
                foreach (string code in ui.ContentControls.Keys.ToList())
                {
                    ui.UIRedirect(code);
                    // A page shown out of its job may send the user on at once.
                    Assert.True(ui.CurrentContent.Code == code ? ((Control)ui.CurrentContent).Visible : ui.PreviousContent.Code == code, code);
                }
            }
        }

        [Fact]
        public void AStoredKeyThatTheLicenceServiceRefusesLeavesTheCopyUnregistered()
        {
            NewWindowManager();
            // CreateSubKey opens the key if it already exists; the stored value is deleted again
            // in the finally block.
            RegistryKey dashboard = Registry.LocalMachine.CreateSubKey(@"Software\DriverHound\Dashboard\");
            dashboard.SetValue("LicenseKey", "refused-" + Guid.NewGuid().ToString("N"));
            // The program's start-up object builds the main window as its Run would.
            object controller = Activator.CreateInstance(typeof(InstanceController));
            try
            {
                // OnCreateMainForm is protected, so it is called by reflection on a controller
                // that is never run.
                typeof(InstanceController).GetMethod("OnCreateMainForm", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(controller, null);
                Assert.Equal(RegistartionState.Unregistered, AppRegistration.Validate());
            }
            finally
            {
                // The licence value is removed before the form is disposed, leaving the registry
                // as other tests expect it.
                dashboard.DeleteValue("LicenseKey");
                ((Form)typeof(InstanceController).GetProperty("MainForm", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(controller)).Dispose();
            }
        }

        /// <summary>A fresh page manager and the program's start-up, as when the program starts.</summary>
        private static IUIManager NewWindowManager()
        {
            // Clearing the private static instance makes UIManager.Instance build a new manager
            // after Program.Initialize, so pages from an earlier window do not carry over.
            typeof(UIManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Program.Initialize(new string[0]);
            return UIManager.Instance;
        }

        /// <summary>Clicks as the user would, then waits for the page to finish what it started.</summary>
        private static void Click(Control control)
        {
            // OnClick is protected, so reflection raises the Click event as a user click would,
            // without the control needing to be on screen.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
            WaitAnsweringDialogs(() => ScreenBlocker.IsBlocked);
        }

        /// <summary>Runs the window while the condition holds (a minute at most), closing any dialog it asks.</summary>
        private static void WaitAnsweringDialogs(Func<bool> condition)
        {
            // A Windows Forms timer ticks only while the message loop runs, either in the DoEvents
            // loop below or in the loop of a modal dialog, so a dialog that would otherwise block
            // the wait is closed within 200 ms.
            var closer = new Timer { Interval = 200 };
            closer.Tick += (s, e) =>
            {
                // Only modal forms are closed; the main window is never modal, so it stays open.
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    dialog.Close();
            };
            closer.Start();
            Stopwatch watch = Stopwatch.StartNew();
            // The loop gives up silently after 60000 ms; the assertions that follow then report
            // what state the window was left in.
            while (condition() && watch.ElapsedMilliseconds < 60000)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            closer.Stop();
        }
    }
}
