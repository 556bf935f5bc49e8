/*
 * Exercises the core managers directly, without the UI: index export and import, the server
 * connection, the ignore list, backups, the category file and the INF parser. Tests that scan set
 * AppPathes.ApplicationPath to the output folder first. They then set
 * CategoryManager.CategoriesFilePath from GetPath, because that path depends on ApplicationPath;
 * the reverse order would read the categories from the wrong place. Every file a test writes goes
 * into a fresh temp folder from NewTempPath, so tests share no files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cytebex.DriverHound.ClientConnection;
using Cytebex.DriverHound.CommonEntities;
using Cytebex.DriverHound.Configuration;
using Cytebex.DriverHound.DataHolder.DataAccess;
using Cytebex.DriverHound.DriverManagement;
using Cytebex.DriverHound.DriverStore;
using Cytebex.DriverHound.Index;
using Cytebex.DriverHound.Managers;
using Cytebex.Utils.Log;
using Xunit;

namespace DriverHound.Tests
{
    public class CoreTests
    {
        /// <summary>
        /// Read once for the whole class; the INF and driver files the tests compare against are
        /// looked up under this folder.
        /// </summary>
        private static readonly string Windows = Environment.GetEnvironmentVariable("SystemRoot");

        /// <summary>
        /// Creates a new empty folder on every call and returns the path of name inside it without
        /// creating that file. Callers that need a folder instead take Path.GetDirectoryName of the
        /// result.
        /// </summary>
        private static string NewTempPath(string name)
        {
            string folder = Path.Combine(Path.GetTempPath(), "dh-core-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, name);
        }

        [Fact]
        public void IndexManagerExportsTheDevicesAndImportsThemBackWithTheIgnoredDrivers()
        {
            // The ignores file resolves through AppPathes into the user data folder, so that
            // folder is swapped for a throwaway one and restored in finally.
            string userData = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            // GetDirectoryName drops "user" and keeps only the freshly created folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.GetDirectoryName(NewTempPath("user")));
            try
            {
                var display = new Device
                {
                    Id = @"PCI\VEN_1AB4&DEV_0A10&SUBSYS_00011AB4&REV_02\4&1A2B3C4D&0&0010",
                    Name = "Contoso Display Adapter",
                    HardwareIDs = new[] { new HardwareId { Value = @"PCI\VEN_1AB4&DEV_0A10" } },
                    CurrentDriver = new Driver { InfFilePath = "oem3.inf", CurrentDriverVersion = "8.15.10.2000", CurrentDriverDate = new DateTime(2019, 3, 1) }
                };
                var mouse = new Device { Id = @"HID\VID_1E7D&PID_2E22\7&1F2E3D4C&0&0000", Name = "HID-compliant mouse", CurrentDriver = new Driver { InfFilePath = "msmouse.inf" } };
                // Ignoring the display before the export is what fills request.Ignores. The entry
                // carries only the device's name and id, yet the import is expected to give back
                // that device's driver with its INF name, oem3.inf.
                new IgnoreManager(AppPathes.GetPath(ItemType.IgnoresFilePath)).IgnoreDriver(new IgnoredDriver { Name = display.Name, Code = display.Id });
                string file = NewTempPath("index.xml");

                new IndexManager().Export(new List<Device> { display, mouse }, file);
                // A second IndexManager does the import, so only the written file can carry the
                // devices across.
                DriverRequest request = new IndexManager().Import(file);

                Assert.Equal(new[] { display.Id, mouse.Id }, request.Devices.Select(d => d.Id));
                Assert.Equal("8.15.10.2000", request.Devices[0].CurrentDriver.CurrentDriverVersion);
                Assert.Equal(@"PCI\VEN_1AB4&DEV_0A10", request.Devices[0].HardwareIDs.Single().Value);
                Assert.Equal("oem3.inf", request.Ignores.Drivers.Single().InfFilePath);
                // Neither exported device carries a system model, so the model and instance must
                // come from the system the import runs on.
                Assert.Equal("Contoso PC 100", request.System.Os.Model);
                Assert.Equal(AppPathes.InstanceID, request.System.Instance);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", userData);
            }
        }

        [Fact]
        public void ConnectionFindsTheUpdatesOfTheScannedDevicesAndKeepsTheLastResponse()
        {
            AppPathes.ApplicationPath = AppDomain.CurrentDomain.BaseDirectory;
            CategoryManager.CategoriesFilePath = AppPathes.GetPath(ItemType.CategoriesFilePath);
            // Every category's results are flattened in the categories' order, so devices[0] is
            // the first device of the first category, the one the server is expected to offer
            // 8.17.12.5000 for.
            Device[] devices = DeviceScanner.Instance.ScanDevices(CategoryManager.GetCategories(), false, ScanType.Scan, false)
                .SearchResults.Values.SelectMany(d => d).ToArray();
            // OperationSpecified follows the XmlSerializer "Specified" pattern; without it true,
            // Operation would be left out of the serialized request. The ignores are empty arrays
            // rather than null.
            var request = new DriverRequest
            {
                Operation = RequestType.Scan, OperationSpecified = true, Id = Guid.NewGuid().ToString(), Devices = devices,
                System = new SystemInfo { Instance = AppPathes.InstanceID },
                Ignores = new Ignore { Drivers = new Driver[0], Hardware = new HardwareId[0] }
            };
            string lastResponse = NewTempPath("LastResponse.xml");

            // The connection also saves the response to lastResponse, which a second Connection
            // reads back below.
            DriverResponse response = new Connection(lastResponse).CheckNewDrivers(string.Empty, request, false);

            Assert.Contains(response.DeviceDrivers, u => u.NewVersion == "8.17.12.5000" && u.DeviceId == devices[0].Id);
            // DriverIds are compared in sequence, so the saved response must keep the order of the
            // one returned.
            Assert.Equal(response.DeviceDrivers.Select(u => u.DriverId), new Connection(lastResponse).GetLastResponse(lastResponse).DeviceDrivers.Select(u => u.DriverId));
        }

        [Fact]
        public void IgnoreManagerIgnoresAndStopsIgnoringADriverAndADeviceInItsFile()
        {
            string file = NewTempPath("Ignores.xml");
            var driver = new IgnoredDriver { Name = "Contoso Display Adapter 8.17", Code = @"PCI\VEN_1AB4&DEV_0A10\4&1A2B3C4D&0&0010" };
            var device = new IgnoredDevice { Name = "HID-compliant mouse", Code = @"HID\VID_1E7D&PID_2E22\7&1F2E3D4C&0&0000" };

            // Every step uses a fresh IgnoreManager over the same file, so each check sees only
            // what was written to disk, not state held in memory.
            new IgnoreManager(file).IgnoreDriver(driver);
            new IgnoreManager(file).IgnoreDevice(device);
            IIgnoreManager reread = new IgnoreManager(file);
            Assert.True(new IgnoreManager(file).IsDriverIgnored(driver));
            Assert.Equal(driver.Code, reread.IgnoredDriver.Single().Code);
            Assert.Equal(device.Name, reread.IgnoredDevices.Single().Name);

            // Stopping through the instance that loaded the file must also write the change, since
            // a new instance checks it afterwards.
            reread.StopIgnoringDriver(driver);
            reread.StopIgnoringDevice(device);
            var after = new IgnoreManager(file);
            Assert.False(after.IsDriverIgnored(driver));
            Assert.False(after.IsDeviceIgnored(device));
            Assert.Empty(after.IgnoredDevices);
        }

        [Fact]
        public void BackupManagerBacksUpADriversFilesListsOpensAndDeletesTheBackup()
        {
            // The display adapter's driver as the scan of the backup screen finds it.
            AppPathes.ApplicationPath = AppDomain.CurrentDomain.BaseDirectory;
            CategoryManager.CategoriesFilePath = AppPathes.GetPath(ItemType.CategoriesFilePath);
            // A backup scan (second argument true) whose video controller category must hold
            // exactly one device.
            Driver driver = DeviceScanner.Instance.ScanDevices(CategoryManager.GetCategories(), true, ScanType.Backup, false)
                .SearchResults["Win32_VideoController"].Single().CurrentDriver;
            string backupFile = NewTempPath("backup.dhb");
            string backupsInfo = NewTempPath("Backups.xml");
            var manager = new BackupManager();

            // Writes the backup to backupFile, records it in backupsInfo and returns the path it
            // wrote.
            string written = manager.CreateInternalBackup(new List<Driver> { driver }, backupFile, backupsInfo, false);

            BackupInfo listed = manager.GetBackups(backupsInfo).Single();
            Assert.Equal(backupFile, written);
            Assert.Equal(written, listed.Path);
            BackupInfo opened = manager.OpenBackup(listed.Path);
            // The stored INF path uses backslashes. Turning them into '/' lets
            // Path.GetDirectoryName find its folder where only '/' separates folders, and
            // Path.Combine then places that folder inside the opened backup.
            string driverFolder = Path.Combine(opened.Path, Path.GetDirectoryName(opened.Drivers.Single().InfFilePath.Replace('\\', '/')));
            // Names are sorted, so the order in which the backup copied the files does not matter.
            Assert.Equal(new[] { "cdisp.cat", "cdisp.sys", "cdispum.dll", "oem3.inf" }, Directory.GetFiles(driverFolder).Select(Path.GetFileName).OrderBy(n => n));
            // The backed-up driver binary must match the installed one byte for byte.
            Assert.Equal(File.ReadAllBytes(Path.Combine(Windows, "System32", "drivers", "cdisp.sys")), File.ReadAllBytes(Path.Combine(driverFolder, "cdisp.sys")));

            // After only the backup file is deleted, GetBackups is expected to leave that backup
            // out.
            File.Delete(listed.Path);
            Assert.Empty(manager.GetBackups(backupsInfo));

            // Exported with the INF it includes, the driver keeps the path of its own INF.
            LoggerConfiguration.RootFolder = Path.GetDirectoryName(NewTempPath("Logs"));
            LoggerConfiguration.ApplicationVersion = new Version(2, 1);
            Logger.Initialize();
            string including = NewTempPath("including.inf");
            // A copy of the installed INF gets an Include line naming oem5.inf right after its
            // [Version] header, so Export has an included INF to follow.
            File.WriteAllText(including, File.ReadAllText(Path.Combine(Windows, "inf", "oem3.inf")).Replace("[Version]", "[Version]\r\nInclude = oem5.inf"));
            var exported = new Driver { DeviceName = "Contoso Display Adapter", InfFilePath = including };
            manager.Export(new[] { exported }, Path.GetDirectoryName(NewTempPath("export")));
            // Export must leave the driver's InfFilePath on its own INF, not on the included INF
            // or on an exported copy.
            Assert.Equal(including, exported.InfFilePath);
        }

        [Fact]
        public void CategoryManagerReadsTheShippedCategoriesAndTheSetupClasses()
        {
            AppPathes.ApplicationPath = AppDomain.CurrentDomain.BaseDirectory;
            CategoryManager.CategoriesFilePath = AppPathes.GetPath(ItemType.CategoriesFilePath);

            IList<DeviceGroup> groups = CategoryManager.GetCategories();

            // The categories flattened across groups must come out in exactly this order of WMI
            // class codes.
            Assert.Equal(new[] { "Win32_VideoController", "Win32_NetworkAdapter", "Win32_SoundDevice", "Win32_PointingDevice", "Win32_USBController" },
                groups.SelectMany(g => g.DeviceCategories).Select(c => c.Code));
            // Assert.Same checks that each category's ParentGroup is the very group object that
            // holds it.
            Assert.All(groups, g => Assert.All(g.DeviceCategories, c => Assert.Same(g, c.ParentGroup)));
            // Each group's Icon must resolve through IconForCategory to a file that exists in the
            // output folder.
            Assert.All(groups, g => Assert.True(File.Exists(CategoryManager.IconForCategory(g.Icon))));
            DeviceCategory display = CategoryManager.GetSystemCategories(ScanType.Backup).Single(c => c.Name == "Display");
            // The system category's Id comes without braces, while the shipped file writes it
            // inside braces; the first shipped category must be the display class.
            Assert.Equal(groups[0].DeviceCategories[0].Id, "{" + display.Id + "}");
        }

        [Fact]
        public void DriverInfReadsTheVersionDateHardwareIdsAndFilesOfAnInf()
        {
            DriverInf inf = DriverInf.Parse(Path.Combine(Windows, "inf", "oem3.inf"));

            // Section names are matched in lower case while directive names keep their case as
            // written. The DriverVer value is split at its comma into a date and a version.
            DriverInfDirective driverVer = inf.Sections.Single(s => s.Name == "version").Directives.Single(d => d.DirectiveName == "DriverVer");
            Assert.Equal(new[] { "03/01/2019", "8.15.10.2000" }, driverVer.DirectiveValues);
            // The first directive of the x64 models section gives the install section and the
            // hardware id.
            DriverInfDirective model = inf.Sections.Single(s => s.Name == "contoso.ntamd64").Directives.First();
            Assert.Equal(new[] { "CDisp_Inst", @"PCI\VEN_1AB4&DEV_0A10&SUBSYS_00011AB4&REV_02" }, model.DirectiveValues);
            // An empty Driver is enough to list the files; keys are bare file names and values
            // full paths that must exist on disk.
            Dictionary<string, string> files = inf.GetDriverFiles(new Driver());
            Assert.Equal(new[] { "cdisp.cat", "cdisp.sys", "cdispum.dll", "oem3.inf" }, files.Keys.OrderBy(k => k));
            Assert.All(files.Values, path => Assert.True(File.Exists(path), path));

            // An INF without a Version section names no catalog.
            string bare = NewTempPath("bare.inf");
            File.WriteAllText(bare, "[Strings]\r\nContoso = \"Contoso\"\r\n");
            Assert.Empty(DriverInf.Parse(bare).Catalogs);
        }
    }
}
