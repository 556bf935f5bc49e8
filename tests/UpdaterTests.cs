using System.Diagnostics;
using System.IO;
using System.Threading;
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
            // Source folder of the built binaries that are copied into the machine's program
            // folder below.
            string bin = Path.Combine(Machine.Root, "bin");
            // The served copy of DHHelp.exe.config lives here, and the check after the run
            // compares the installed file's text against it.
            string served = Path.Combine(Machine.Root, "stubs", "server", "www", "update.product-vendor.example", "driverhound");
            using (var machine = new Machine())
            {
                // The program folder holds the updater, the tray agent, the libraries and the built
                // DHHelp.exe.config, older than the served one; DHHelp stands in for the main program
                // started again.
                string folder = Path.Combine(machine.Folder, "DriverHound");
                Directory.CreateDirectory(folder);
                foreach (string file in Directory.GetFiles(bin, "*.dll"))
                    File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
                foreach (string name in new[] { "AutoUpdater.exe", "AutoUpdater.exe.config", "DHAgent.exe", "DHAgent.exe.config", "DHHelp.exe.config" })
                    File.Copy(Path.Combine(bin, name), Path.Combine(folder, name));
                // DHHelp.exe is copied under the name DriverHoundApp.exe, which is the name the
                // last logged action expects to start.
                File.Copy(Path.Combine(bin, "DHHelp.exe"), Path.Combine(folder, "DriverHoundApp.exe"));
                Directory.CreateDirectory(Path.Combine(folder, "Resources"));
                File.Copy(Path.Combine(bin, "Resources", "DH.ico"), Path.Combine(folder, "Resources", "DH.ico"));
                // The tray agent runs from the folder under its own process name, which the updater closes.
                Process agent = machine.Begin(Path.Combine(folder, "DHAgent.exe"));
                // Waits up to 30 seconds for the agent to create its Logs folder, so the updater
                // runs only once the agent is up and there is a process for it to close.
                Assert.True(SpinWait.SpinUntil(() => Directory.Exists(Path.Combine(folder, "Logs")), 30000));

                // The updater is run with these two arguments and must return zero.
                Assert.Equal(0, machine.Start(Path.Combine(folder, "AutoUpdater.exe"), "true", "0"));
                // The agent must have exited within 10 seconds, showing that the updater closed
                // it.
                Assert.True(agent.WaitForExit(10000));

                Assert.Equal(File.ReadAllText(Path.Combine(served, "DHHelp.exe.config")), File.ReadAllText(Path.Combine(folder, "DHHelp.exe.config")));
                UpdateLog log;
                using (var file = File.OpenRead(Path.Combine(folder, "Updates", "Update.log")))
                    log = (UpdateLog)new XmlSerializer(typeof(UpdateLog)).Deserialize(file);
                // The logged actions must match in exactly this order, so an extra, missing or
                // reordered step fails the test.
                Assert.Equal(new[] { "Killing running processes", "Reading the update definition", "Downloading DHHelp.exe.config", "Updating DHHelp.exe.config", "Starting DriverHoundApp.exe" },
                    log.UpdaterActions.ConvertAll(action => action.ActionMessage));
                Assert.All(log.UpdaterActions, action => Assert.Equal("Ok", action.ActionResult));
                // The update.info file under Updates must be gone once the run ends.
                Assert.False(File.Exists(Path.Combine(folder, "Updates", "update.info")));
            }
        }
    }
}
