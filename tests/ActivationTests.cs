/*
 * Runs the activation client and checks both the events it raises and what it sends. Sent requests
 * are read back as XML files under DH_SERVER_DATA/licence. Each key begins with "refused-" and
 * carries a fresh GUID, so the tests expect a refusal and can find each request by its key. Every
 * call gets a new temporary folder, so kept state cannot pass from one test to another. Handlers
 * go on the shared ActivationContext.Current and are always removed in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using Cytebex.Activation;
using Cytebex.Activation.ActivationService;
using Cytebex.Activation.Collector;
using Xunit;
using ActivationContext = Cytebex.Activation.ActivationContext;

namespace DriverHound.Tests
{
    public class ActivationTests
    {
        [Fact]
        public void ActivateInstanceSendsTheComputerAndRaisesSerialKeyInvalidOnTheRefusal()
        {
            string key = "refused-" + Guid.NewGuid().ToString("N");
            string folder = NewFolder();
            bool invalid = false;
            // The handler also compares the key, so an event raised for another test's key on the
            // shared context does not count.
            SerialKeyInvalid handler = args => invalid = args.SerialKey == key;
            ActivationContext.Current.SerialKeyInvalid += handler;
            try
            {
                Assert.False(ActivationContext.Current.ActivateInstance(Product.DriverHound, key, folder, true));
            }
            finally
            {
                // Current outlives the test, so a handler left on it would still run in later
                // tests.
                ActivationContext.Current.SerialKeyInvalid -= handler;
            }

            Assert.True(invalid);
            // Single throws unless exactly one stored Activate request holds this key, so a
            // missing or repeated send fails the test.
            string request = LicenceRequest("Activate", key);
            Assert.Contains(">" + FingerPrint.Value() + "<", request);
            Assert.Contains(">" + ComputerId.Model + "<", request);
            Assert.Contains(">" + OSVersion.BuildVersion + "<", request);
            // The refusal is kept for offline starts.
            Assert.True(File.Exists(Path.Combine(folder, Util.GetMd5Hash(key))));
        }

        [Fact]
        public void OfflineTheKeptRefusalIsAnExpiredKey()
        {
            string key = "refused-" + Guid.NewGuid().ToString("N");
            string folder = NewFolder();
            // This first, online call is what leaves the refusal file in folder; its result is not
            // checked here.
            ActivationContext.Current.ActivateInstance(Product.DriverHound, key, folder, true);

            bool expired = false;
            SerialKeyExpired handler = args => expired = args.SerialKey == key;
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            // With a proxy that cannot be reached, the second call has to decide from the refusal
            // kept in folder.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1");
            ActivationContext.Current.SerialKeyExpired += handler;
            try
            {
                Assert.False(ActivationContext.Current.ActivateInstance(Product.DriverHound, key, folder, true));
            }
            finally
            {
                ActivationContext.Current.SerialKeyExpired -= handler;
                // DefaultWebProxy is process-wide, so the old proxy goes back even when the assert
                // fails.
                WebRequest.DefaultWebProxy = proxy;
            }
            Assert.True(expired);
        }

        [Fact]
        public void DeactivateInstanceReachesTheServiceAndGetsItsRefusal()
        {
            string key = "refused-" + Guid.NewGuid().ToString("N");
            bool invalid = false, notResponding = false;
            SerialKeyInvalid onInvalid = args => invalid = args.SerialKey == key;
            CanNotDeactivateServerNotResponding onNotResponding = () => notResponding = true;
            ActivationContext.Current.SerialKeyInvalid += onInvalid;
            ActivationContext.Current.CanNotDeactivateServerNotResponding += onNotResponding;
            try
            {
                ActivationContext.Current.DeactivateInstance(Product.DriverHound, key, NewFolder());
            }
            finally
            {
                ActivationContext.Current.SerialKeyInvalid -= onInvalid;
                ActivationContext.Current.CanNotDeactivateServerNotResponding -= onNotResponding;
            }

            Assert.True(invalid);
            // notResponding must stay false, because the refusal shows the service was reached.
            Assert.False(notResponding);
            Assert.Contains(">" + FingerPrint.Value() + "<", LicenceRequest("Deactivate", key));
        }

        /// <summary>The request for key that the server stand-in kept.</summary>
        internal static string LicenceRequest(string operation, string key)
        {
            string folder = Path.Combine(Environment.GetEnvironmentVariable("DH_SERVER_DATA"), "licence");
            // Keys are matched between > and <, so a key cannot match inside a longer value.
            return Directory.GetFiles(folder, "*-" + operation + ".xml").Select(File.ReadAllText)
                .Single(request => request.Contains(">" + key + "<"));
        }

        private static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "dh-activation-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
