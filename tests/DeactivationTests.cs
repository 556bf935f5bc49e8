/*
 * Runs the Deactivation program on its own Machine, once with no license key stored and once with
 * one. It then checks the Deactivate requests stored in the test server's data folder.
 */
using System;
using System.IO;
using Xunit;

namespace DriverHound.Tests
{
    public class DeactivationTests
    {
        [Fact]
        public void WithoutAStoredKeyNothingIsSent()
        {
            using (var machine = new Machine())
            {
                // Counted before the run, because other tests may already have left Deactivate
                // requests in the shared server folder.
                int before = DeactivateRequests();
                Assert.Equal(0, machine.Start("Deactivation"));
                Assert.Equal(before, DeactivateRequests());
            }
        }

        [Fact]
        public void TheStoredKeyIsDeactivated()
        {
            // A key unique to this run, so LicenceRequest can find this run's request and no
            // other.
            string key = "refused-" + Guid.NewGuid().ToString("N");
            using (var machine = new Machine())
            {
                // The key is written as a values.xml file in the folder for the LocalMachine
                // dashboard key, inside the machine folder's registry tree.
                string dashboard = Path.Combine(machine.Folder, "registry", "LocalMachine", "software", "driverhound", "dashboard");
                Directory.CreateDirectory(dashboard);
                File.WriteAllText(Path.Combine(dashboard, "values.xml"),
                    "<values><value name=\"LicenseKey\" type=\"string\">" + key + "</value></values>");

                Assert.Equal(0, machine.Start("Deactivation"));
                Assert.NotNull(ActivationTests.LicenceRequest("Deactivate", key));
            }
        }

        private static int DeactivateRequests()
        {
            // Counts the files named *-Deactivate.xml in the server's licence folder; a missing
            // folder counts as zero.
            string folder = Path.Combine(Environment.GetEnvironmentVariable("DH_SERVER_DATA"), "licence");
            return Directory.Exists(folder) ? Directory.GetFiles(folder, "*-Deactivate.xml").Length : 0;
        }
    }
}
