/*
 * Runs DeviceScanner, DriverRemover, SystemRestore and DriverExtractor against a machine of each
 * test's own. OnOwnMachine sets up the logger in that machine's folder and points DriverRemover at
 * its tool before the test body runs. Scan flattens every category's devices into one list in the
 * categories' order. Some tests edit the machine's files, such as an INF's date or machine.xml,
 * before scanning to steer what the scan sees.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cytebex.DriverHound;
using Cytebex.DriverHound.Configuration;
using Cytebex.DriverHound.DataHolder.DataAccess;
using Cytebex.DriverHound.DriverManagement;
using Cytebex.DriverHound.DriverStore;
using Cytebex.Utils.Log;
using Xunit;

namespace DriverHound.Tests
{
    /// <summary>
    /// The scan, removal and restore points on a machine of each test's own, since they change it.
    /// </summary>
    public class DriverManagementTests
    {
        private const string Display = "Contoso Display Adapter";

        [Fact]
        public void DeviceScannerReturnsTheDevicesWithTheirDriversVersionsAndTheDatesOfTheirInfFiles()
        {
            OnOwnMachine(folder =>
            {
                // The INF file gives the date, not WMI's DriverDate (still 2019-03-01).
                string inf = Path.Combine(folder, "Windows", "inf", "oem3.inf");
                // Only the DriverVer date followed by a comma is changed; the version after it
                // stays the same.
                File.WriteAllText(inf, File.ReadAllText(inf).Replace("03/01/2019,", "04/02/2019,"));

                Dictionary<string, Device> devices = Scan().ToDictionary(d => d.Name);

                // The five shipped devices, in category order.
                Assert.Equal(new[] { Display, "Fabrikam Gigabit Ethernet Controller", "Northwind High Definition Audio", "HID-compliant mouse",
                    "Woodgrove USB 3.0 eXtensible Host Controller" }, devices.Keys);
                Driver display = devices[Display].CurrentDriver;
                Assert.Equal("oem3.inf", display.InfFilePath);
                Assert.Equal("8.15.10.2000", display.CurrentDriverVersion);
                Assert.Equal(new DateTime(2019, 4, 2), display.CurrentDriverDate);
                // The ethernet driver's date must likewise come from its INF.
                Assert.Equal(new DateTime(2018, 11, 20), devices["Fabrikam Gigabit Ethernet Controller"].CurrentDriver.CurrentDriverDate);
                Assert.Equal(@"PCI\VEN_1AB4&DEV_0A10&SUBSYS_00011AB4&REV_02", devices[Display].HardwareIDs[0].Value);
            });
        }

        [Fact]
        public void DriverRemoverRemovesADriverAndARescanNoLongerShowsItsDevice()
        {
            OnOwnMachine(folder =>
            {
                Device display = Scan().Single(d => d.Name == Display);

                // Remove takes the INF name and the device's first hardware id.
                new DriverRemover().Remove(display.CurrentDriver.InfFilePath, display.HardwareIDs[0].Value);

                Assert.DoesNotContain(Scan(), d => d.Name == Display);
                // Four of the five devices are left.
                Assert.Equal(4, Scan().Count);
                Assert.False(File.Exists(Path.Combine(folder, "Windows", "inf", "oem3.inf")));
            });
        }

        [Fact]
        public void SystemRestoreCreatesListsAndRestoresARestorePoint()
        {
            OnOwnMachine(folder =>
            {
                // The restore point is taken before the removal. Restoring its sequence number
                // must then bring the display back with its old version and the INF's unedited
                // date.
                int sequence = SystemRestore.CreateRestorePoint("DriverHound Restore");
                Device display = Scan().Single(d => d.Name == Display);
                new DriverRemover().Remove(display.CurrentDriver.InfFilePath, display.HardwareIDs[0].Value);

                Assert.Contains(SystemRestore.FindRestorePoints(), p => p.SequenceNumber == sequence && p.Description == "DriverHound Restore");
                SystemRestore.Restore(sequence);

                Driver restored = Scan().Single(d => d.Name == Display).CurrentDriver;
                Assert.Equal("8.15.10.2000", restored.CurrentDriverVersion);
                Assert.Equal(new DateTime(2019, 3, 1), restored.CurrentDriverDate);
            });
        }

        [Fact]
        public void DeviceScannerSkipsSignedDriversWithoutADeviceIdOrWithARepeatedOne()
        {
            OnOwnMachine(folder =>
            {
                // A printer's signed driver without a device id, and a print queue listed twice.
                string machine = Path.Combine(folder, "machine.xml");
                string driver = "<driver InfName=\"prnlw001.inf\" DriverVersion=\"1.0.0.0\" DriverDate=\"2015-01-01\" /></device>";
                string printer = "<device class=\"Win32_Printer\" Name=\"Litware Printer\">" + driver;
                string queue = "<device class=\"Win32_PrintQueue\" PNPDeviceID=\"SWD\\PRINTENUM\\LITWARE\" Name=\"Litware Queue\">" + driver;
                // A printer with no PNPDeviceID and the same print queue twice are inserted before
                // the closing tag; the scan must still return just the five shipped devices.
                File.WriteAllText(machine, File.ReadAllText(machine).Replace("</machine>", printer + queue + queue + "</machine>"));

                Assert.Equal(5, Scan().Count);
            });
        }

        [Fact]
        public void DriverExtractorCopiesTheFilesOfAnInfOfTheInfFolderNamedWithoutAPath()
        {
            OnOwnMachine(folder =>
            {
                // An INF without a Strings section, whose one file goes to the Windows folder (10).
                File.WriteAllText(Path.Combine(folder, "Windows", "inf", "oem11.inf"), "[Version]\r\nSignature = \"$WINDOWS NT$\"\r\n" +
                    "DriverVer = 05/01/2020,1.0.0.0\r\n\r\n[DestinationDirs]\r\nLitware.Files = 10\r\n\r\n[Litware.Files]\r\nlitware.dll\r\n");
                File.WriteAllText(Path.Combine(folder, "Windows", "litware.dll"), "litware");
                string extracted = Directory.CreateDirectory(Path.Combine(folder, "extracted")).FullName;

                // Only the INF's bare name is given; the extractor must copy the INF itself and
                // its listed file into the target folder.
                DriverExtractor.Instance.ExtractDriversFiles("oem11.inf", extracted);

                Assert.True(File.Exists(Path.Combine(extracted, "oem11.inf")));
                Assert.Equal("litware", File.ReadAllText(Path.Combine(extracted, "litware.dll")));
            });
        }

        private static List<Device> Scan()
        {
            // Sets both paths on every call, so a scan does not depend on which path an earlier
            // test left behind.
            AppPathes.ApplicationPath = AppDomain.CurrentDomain.BaseDirectory;
            CategoryManager.CategoriesFilePath = AppPathes.GetPath(ItemType.CategoriesFilePath);
            return DeviceScanner.Instance.ScanDevices(CategoryManager.GetCategories(), false, ScanType.Scan, false)
                .SearchResults.Values.SelectMany(d => d).ToList();
        }

        /// <summary>
        /// The using block disposes the machine even when the test fails. The logger and
        /// DriverRemover's static ToolPath are set up on each call, because the log root is this
        /// machine's folder.
        /// </summary>
        private static void OnOwnMachine(Action<string> test)
        {
            using (var copy = new Machine().Use())
            {
                LoggerConfiguration.RootFolder = Path.Combine(copy.Folder, "Logs");
                LoggerConfiguration.ApplicationVersion = new Version(2, 1);
                Logger.Initialize();
                AppPathes.ApplicationPath = AppDomain.CurrentDomain.BaseDirectory;
                DriverRemover.ToolPath = AppPathes.GetPath(ItemType.DriverRemoverPath);
                test(copy.Folder);
            }
        }
    }
}
