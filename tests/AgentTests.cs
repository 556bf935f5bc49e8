/*
 * Drives the notification agent end to end. WithUserData gives each test an empty user data folder
 * and points AppPathes at the program folder. An update check stores its answer where the agent
 * later reads it, and ShownTip runs Windows Forms messages until the agent's balloon opens, then
 * returns its texts and closes it. The serial-check test counts request files under
 * DH_SERVER_DATA/licence to prove exactly one check was sent.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cytebex.DriverHound.ClientConnection;
using Cytebex.DriverHound.Configuration;
using Cytebex.DriverHound.DriverStore;
using DHAgent;
using DHAgent.Dialogs;
using Xunit;

namespace DriverHound.Tests
{
    public class AgentTests
    {
        [Fact]
        public void TheBalloonShowsTheUpdatesFoundByTheLastScan()
        {
            WithUserData(delegate
            {
                // The main window's update check of two outdated devices, against the driver store.
                var request = new DriverRequest { System = new SystemInfo(), Ignores = new Ignore() };
                request.Devices = new[] {
                    OutdatedDevice(@"PCI\VEN_1AB4&DEV_0A10&SUBSYS_00011AB4&REV_02\4&1A2B3C4D&0&0010", @"PCI\VEN_1AB4&DEV_0A10&SUBSYS_00011AB4", "8.15.10.2000", 2019),
                    OutdatedDevice(@"PCI\VEN_1C2F&DEV_8161&SUBSYS_81611C2F&REV_15\4&3C4D5E6F&0&00E4", @"PCI\VEN_1C2F&DEV_8161", "1.2.0.10", 2018) };
                // CheckNewDrivers stores its answer at LastResponsePath, which the agent reads
                // after Start. The test expects the store to offer newer drivers for both devices,
                // hence "2 outdated drivers".
                new Connection(AppPathes.GetPath(ItemType.LastResponsePath)).CheckNewDrivers(string.Empty, request, false);

                new NotifyManagaer().Start();

                Assert.Contains("DriverHound found 2 outdated drivers on your PC.", ShownTip());
            });
        }

        [Fact]
        public void OnTheFirstRunTheSerialCheckIsAskedBeforeTheBalloon()
        {
            WithUserData(delegate
            {
                int before = SerialChecks();
                var agent = new NotifyManagaer { FirstRun = true, FirstRunTimeOut = TimeSpan.FromMilliseconds(100) };
                agent.Start();
                // Start must return without a balloon. It only appears once ShownTip pumps
                // messages, after the serial check counted below.
                Assert.Empty(Application.OpenForms.OfType<CustomBalloonTip>());

                // The stand-in refuses, so the agent goes on and tells that no scan was made.
                Assert.Contains("Your PC has not been scanned for outdated drivers yet.", ShownTip());
                Assert.Equal(before + 1, SerialChecks());
            });
        }

        private static Device OutdatedDevice(string id, string hardwareId, string version, int year)
        {
            return new Device {
                Id = id,
                HardwareIDs = new[] { new HardwareId { Value = hardwareId } },
                CurrentDriver = new Driver { DeviceId = id, CurrentDriverVersion = version, CurrentDriverDate = new DateTime(year, 1, 1) } };
        }

        /// <summary>The texts of the balloon the agent shows once its timers had their turn; the balloon is closed.</summary>
        private static string[] ShownTip()
        {
            DateTime deadline = DateTime.Now.AddSeconds(30);
            CustomBalloonTip tip;
            // DoEvents runs this thread's timers and windows, which the agent needs. After 30
            // seconds the loop gives up, and Assert.NotNull then fails.
            while ((tip = Application.OpenForms.OfType<CustomBalloonTip>().FirstOrDefault()) == null && DateTime.Now < deadline)
                Application.DoEvents();
            Assert.NotNull(tip);
            string[] texts = tip.Controls.Cast<Control>().Select(control => control.Text).ToArray();
            // Closing the balloon removes it from Application.OpenForms, where a later test would
            // otherwise find it first.
            tip.Close();
            return texts;
        }

        private static int SerialChecks()
        {
            string folder = Path.Combine(Environment.GetEnvironmentVariable("DH_SERVER_DATA"), "licence");
            // A missing folder counts as no checks, so before is 0 when nothing has been sent yet.
            return Directory.Exists(folder) ? Directory.GetFiles(folder, "*-serial.xml").Length : 0;
        }

        /// <summary>Runs the agent's code from the program folder with an empty user folder.</summary>
        private static void WithUserData(Action action)
        {
            string userData = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "dh-agent-" + Guid.NewGuid().ToString("N")));
            AppPathes.ApplicationPath = Path.Combine(Machine.Root, "bin");
            try
            {
                action();
            }
            finally
            {
                // The earlier value, null if there was none, goes back even when the action fails,
                // because environment variables are process-wide.
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", userData);
            }
        }
    }
}
