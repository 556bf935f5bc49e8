/*
 * Runs the client's server calls against the test server with a request built from a real device
 * scan: the update check with and without ignored drivers, the upload of an installation result,
 * the advertisements feed with its muted list, and a full download and install of one update.
 * Results are checked in the server data folder named by DH_SERVER_DATA, in files the server
 * keeps.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using CommonUtils.ZIP;
using Cytebex.Common;
using Cytebex.DriverHound.ClientConnection;
using Cytebex.DriverHound.CommonEntities;
using Cytebex.DriverHound.Configuration;
using Cytebex.DriverHound.DataAccess;
using Cytebex.DriverHound.DataHolder.DataAccess;
using Cytebex.DriverHound.DriverManagement;
using Cytebex.DriverHound.DriverStore;
using Cytebex.Utils.Log;
using Xunit;

namespace DriverHound.Tests
{
    public class ServerTests
    {
        /// <summary>
        /// The device Id the tests expect in the scan as the network adapter; it must match a
        /// scanned Device.Id exactly.
        /// </summary>
        private const string Network = @"PCI\VEN_1C2F&DEV_8161&SUBSYS_81611C2F&REV_15\4&3C4D5E6F&0&00E4";

        /// <summary>
        /// A GUID in the name gives each call its own empty folder.
        /// </summary>
        private static string NewTempFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "dh-server-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>The update request of the PC's scanned devices, as the scan page builds it.</summary>
        private static DriverRequest ScanRequest()
        {
            // The paths are set before scanning because the category file path is read from
            // AppPathes, which depends on the application path.
            AppPathes.ApplicationPath = AppDomain.CurrentDomain.BaseDirectory;
            CategoryManager.CategoriesFilePath = AppPathes.GetPath(ItemType.CategoriesFilePath);
            // SearchResults groups devices in lists, which are flattened into one array for the
            // request.
            Device[] devices = DeviceScanner.Instance.ScanDevices(CategoryManager.GetCategories(), true, ScanType.Scan, false)
                .SearchResults.Values.SelectMany(list => list).ToArray();
            return new DriverRequest
            {
                Id = Guid.NewGuid().ToString(),
                Operation = RequestType.Scan,
                OperationSpecified = true,
                System = new SystemInfo { Instance = AppPathes.InstanceID },
                Devices = devices,
                Ignores = new Ignore { Drivers = new Driver[0], Hardware = new HardwareId[0] }
            };
        }

        private static string[] Updates(DriverResponse response)
        {
            return response.DeviceDrivers.Select(u => string.Format("{0}|{1}|{2:yyyy-MM-dd}", u.Name, u.NewVersion, u.NewDate)).ToArray();
        }

        [Fact]
        public void CheckNewDriversGetsTheNewestDriverForThePcOfEachOutdatedDevice()
        {
            DriverResponse response = new Connection().CheckNewDrivers(string.Empty, ScanRequest(), false);

            // The audio driver is up to date, the mouse has no package, and the network adapter's
            // newest package for x64 is 1.4.3.2 (1.3.0.5 is older, 1.5.0.1 is for x86 only).
            Assert.Equal(new[] { "Contoso Display Adapter|8.17.12.5000|2021-06-15", "Fabrikam Gigabit Ethernet Controller|1.4.3.2|2022-02-10",
                "Woodgrove USB 3.0 eXtensible Host Controller|1.16.61.1|2020-09-01" }, Updates(response));
            // The response must open a session id, which installation results are later sent
            // under.
            Assert.False(string.IsNullOrEmpty(response.SessionId));
        }

        [Fact]
        public void CheckNewDriversLeavesOutTheIgnoredDevicesDriver()
        {
            DriverRequest request = ScanRequest();
            Device network = request.Devices.Single(d => d.Id == Network);
            // Both the current driver and the hardware ids of the network device are ignored, so
            // the server drops that device's update.
            request.Ignores.Drivers = new[] { network.CurrentDriver };
            request.Ignores.Hardware = network.HardwareIDs;

            DriverResponse response = new Connection().CheckNewDrivers(string.Empty, request, false);

            Assert.DoesNotContain(response.DeviceDrivers, u => u.DeviceId == Network);
            // Two updates remain of the three the full request returns.
            Assert.Equal(2, response.DeviceDrivers.Length);
        }

        [Fact]
        public void UploadInstallationResultSendsTheResultThatTheServiceKeeps()
        {
            string session = Guid.NewGuid().ToString();
            var result = new InstallationResult { SessionID = session, InstanceID = AppPathes.InstanceID, Date = DateTime.Now };
            result.Drivers.Add(new DriverInstallationInfo
            {
                DeviceID = Network,
                DriverID = "1647083287",
                NewVersion = "1.4.3.2",
                NewDate = new DateTime(2022, 2, 10),
                Result = DriverInstallationResult.OK,
                PostInstallDriverState = "OK"
            });

            // The same session id names the file the server keeps, which is how the lookup below
            // finds it.
            new ServerResultConnection().UploadInstallationResult(session, AppPathes.InstanceID, result);

            string folder = Path.Combine(Environment.GetEnvironmentVariable("DH_SERVER_DATA"), "driverstore", "results");
            // Elements are matched by local name, so the check does not depend on the XML
            // namespace the result is written in.
            XElement kept = XDocument.Load(Directory.GetFiles(folder, "*" + session + ".xml").Single()).Descendants()
                .Single(e => e.Name.LocalName == "DriverInstallationInfo");
            // Reads the text of the one child element with the given name; Single throws if it is
            // missing or repeated.
            Func<string, string> value = name => kept.Elements().Single(e => e.Name.LocalName == name).Value;
            Assert.Equal(Network, value("DeviceID"));
            Assert.Equal("OK", value("Result"));
            Assert.Equal("1.4.3.2", value("NewVersion"));
            Assert.Equal("OK", value("PostInstallDriverState"));
        }

        [Fact]
        public void AdvertisementsManagerReadsTheFeedAndKeepsTheMutedOnes()
        {
            const string url = "http://ads.example/advertisements.xml";
            // The mute list lives in a fresh folder, so no earlier mute affects the feed.
            string mutes = Path.Combine(NewTempFolder(), "AdvertisementsIgnores.xml");
            var manager = new AdvertisementsManager(url, mutes);

            var ads = manager.GetAdvertisements();
            manager.Ignore(ads[1].Id);

            // Five entries in feed order, with the destination's letter case kept as served.
            Assert.Equal(new[] { "all", "driverhound", "DriverHound", "regserve", "driverhound" }, ads.Select(a => a.DestinationApplication));
            Assert.Equal(AdvertisementInfo.RegistrationRole.Unregistered, ads[1].DestinationUserRole);
            Assert.Equal(new Version(4, 9), ads[1].MaxVersion);
            // A second manager over the same file sees the mute, proving Ignore writes it to the
            // file and not only to memory.
            var reread = new AdvertisementsManager(url, mutes);
            Assert.True(reread.IsIgnored(ads[1]));
            Assert.False(reread.IsIgnored(ads[0]));
        }

        [Fact]
        public void TheDownloadedPackageOfAnUpdateInstallsWithDpinst()
        {
            // A machine of its own, since the install changes it.
            using (new Machine().Use())
            {
                string folder = NewTempFolder();
                LoggerConfiguration.RootFolder = Path.Combine(folder, "logs");
                LoggerConfiguration.ApplicationVersion = new Version(2, 1);
                Logger.Initialize();
                // The update is found by its name in a fresh update check, so its download address
                // and run file come from the server.
                DriverUpdate update = new Connection().CheckNewDrivers(string.Empty, ScanRequest(), false).DeviceDrivers
                    .Single(u => u.Name == "Woodgrove USB 3.0 eXtensible Host Controller");

                var task = new SequentialDownloadTask { URL = update.DownloadUrl, Location = Path.Combine(folder, "usb.zip") };
                var downloaded = new ManualResetEvent(false);
                var downloader = new SequentialDownloader();
                // The event is set on failure as well, so the wait ends either way and the status
                // check says which happened.
                downloader.OnDownloadStateChange += t => { if (t.Status == SequentialDownloadTaskStatus.FINISHED || t.Status == SequentialDownloadTaskStatus.FAILED) downloaded.Set(); };
                downloader.AddDownload(task);
                // WaitOne returns false after 60 seconds, failing the test instead of hanging it.
                Assert.True(downloaded.WaitOne(60000));
                Assert.Equal(SequentialDownloadTaskStatus.FINISHED, task.Status);
                // The package is unpacked to its own folder, and the update's RunFile is taken
                // relative to that folder.
                ZipUtil.UnZipFiles(task.Location, Path.Combine(folder, "usb"), string.Empty, true);
                DriverInstaller.DPInstPath = AppPathes.GetPath(ItemType.DriverInstallerPath);
                bool reboot;
                int status;

                Assert.True(DriverInstaller.InstallDriver(update.DriverId, Path.Combine(folder, "usb", update.RunFile), out reboot, update.Name, out status, update.InstallHwid));
                // After installing, a new scan must no longer offer an update for the same device.
                Assert.DoesNotContain(new Connection().CheckNewDrivers(string.Empty, ScanRequest(), false).DeviceDrivers, u => u.DeviceId == update.DeviceId);
            }
        }
    }
}
