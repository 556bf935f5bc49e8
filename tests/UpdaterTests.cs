using System.IO;
using System.Xml.Serialization;
using AutoUpdater.Protocol.Log;
using Xunit;

namespace DriverHound.Tests
{
    public class UpdaterTests
    {
        [Fact]
        public void ReplacesTheNewerServedFileLogsItAndStartsTheProgramAgain()
        {
            string bin = Path.Combine(Machine.Root, "bin");
            string served = Path.Combine(Machine.Root, "stubs", "server", "www", "update.product-vendor.example", "driverhound");
            using (var machine = new Machine())
            {
                // The program folder holds the updater, the libraries and the built DHHelp.exe.config,
                // older than the served one; DHHelp stands in for the main program started again.
                // No other exe is there, so the updater closes no other program.
                string folder = Path.Combine(machine.Folder, "DriverHound");
                Directory.CreateDirectory(folder);
                foreach (string file in Directory.GetFiles(bin, "*.dll"))
                    File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
                foreach (string name in new[] { "AutoUpdater.exe", "AutoUpdater.exe.config", "DHHelp.exe.config" })
                    File.Copy(Path.Combine(bin, name), Path.Combine(folder, name));
                File.Copy(Path.Combine(bin, "DHHelp.exe"), Path.Combine(folder, "DriverHoundApp.exe"));

                Assert.Equal(0, machine.Start(Path.Combine(folder, "AutoUpdater.exe"), "true", "0"));

                Assert.Equal(File.ReadAllText(Path.Combine(served, "DHHelp.exe.config")), File.ReadAllText(Path.Combine(folder, "DHHelp.exe.config")));
                UpdateLog log;
                using (var file = File.OpenRead(Path.Combine(folder, "Updates", "Update.log")))
                    log = (UpdateLog)new XmlSerializer(typeof(UpdateLog)).Deserialize(file);
                Assert.Equal(new[] { "Killing running processes", "Reading the update definition", "Downloading DHHelp.exe.config", "Updating DHHelp.exe.config", "Starting DriverHoundApp.exe" },
                    log.UpdaterActions.ConvertAll(action => action.ActionMessage));
                Assert.All(log.UpdaterActions, action => Assert.Equal("Ok", action.ActionResult));
                Assert.False(File.Exists(Path.Combine(folder, "Updates", "update.info")));
            }
        }
    }
}
