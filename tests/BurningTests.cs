/*
 * Burns two sessions to the first recorder that DeviceManager finds. It then checks the disc
 * folder under DH_MACHINE for all three files. Each file holds its own name, so a file written
 * under the wrong name would show.
 */
using System;
using System.IO;
using Cytebex.Common.BurningUtility;
using Cytebex.Common.BurningUtility.Devices;
using Xunit;

namespace DriverHound.Tests
{
    public class BurningTests
    {
        [Fact]
        public void BurnsBackupsToTheRecordersDiscKeepingTheEarlierOnes()
        {
            string folder = Path.Combine(Path.GetTempPath(), "dh-burn-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string[] backups = { Path.Combine(folder, "1.dhb"), Path.Combine(folder, "2.dhb"), Path.Combine(folder, "3.dhb") };
            foreach (string backup in backups)
                File.WriteAllText(backup, Path.GetFileName(backup));
            var devices = new DeviceManager();
            devices.InitializeDevices();
            var burning = new BurningUtil();
            int completed = 0;
            BurningException error = null;
            burning.BurnCompleted += () => completed++;
            burning.BurnError += ex => error = ex;

            // The asserts follow at once with no waiting, so this test relies on StartBurn raising
            // BurnCompleted or BurnError before it returns.
            burning.StartBurn(new[] { backups[0], backups[1] }, devices.BurningDevices[0]);
            burning.StartBurn(new[] { backups[2] }, devices.BurningDevices[0]);

            Assert.Null(error);
            Assert.Equal(2, completed);
            string disc = Path.Combine(Environment.GetEnvironmentVariable("DH_MACHINE"), "disc", "CdRom0");
            foreach (string backup in backups)
                Assert.Equal(Path.GetFileName(backup), File.ReadAllText(Path.Combine(disc, Path.GetFileName(backup))));
            Directory.Delete(folder, true);
        }
    }
}
