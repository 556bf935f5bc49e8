/*
 * Configures the logger for a run-unique instance, logs an exception, attaches a protocol file and
 * sends everything, then opens the zip that reached the server data folder and checks both parts.
 * The unique instance id names the log folder and picks this run's zip out of the upload folder.
 */
using System;
using System.IO;
using System.Linq;
using Cytebex.DriverHound.Configuration;
using Cytebex.Utils.Log;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace DriverHound.Tests
{
    public class LogTests
    {
        [Fact]
        public void SendAllUploadsTheLoggedExceptionAndTheAttachedProtocolFile()
        {
            string instanceId = Guid.NewGuid().ToString("N");
            string protocol = Path.GetTempFileName() + ".xml";
            File.WriteAllText(protocol, "<FindUpdates />");
            // All configuration values are assigned before Logger.Initialize is called.
            LoggerConfiguration.ApplicationCode = LoggerSettings.ApplicationCode;
            LoggerConfiguration.InstanceID = instanceId;
            LoggerConfiguration.Serial = "";
            LoggerConfiguration.RootFolder = Path.Combine(Path.GetTempPath(), "dh-logs-" + instanceId);
            LoggerConfiguration.UploadFullLogURL = LoggerSettings.UploadFullLogURL;
            LoggerConfiguration.UploadFormFileName = LoggerSettings.UploadFormFileName;
            LoggerConfiguration.ApplicationVersion = new Version(2, 1);
            Logger.Initialize();

            try { throw new InvalidOperationException("The backup disk is gone"); }
            catch (Exception ex) { Logger.LogException(ex); }
            Logger.AttachProtocolFile(protocol, "DriversRequest_1");
            Logger.SendAll();

            var url = new Uri(LoggerSettings.UploadFullLogURL);
            // Trimming the slashes keeps the URL path relative, because Path.Combine drops
            // everything before a rooted part; the folder mirrors the upload URL's host and path.
            string folder = Path.Combine(Environment.GetEnvironmentVariable("DH_SERVER_DATA"), "uploads", url.Host, url.AbsolutePath.Trim('/'));
            // Single fails unless exactly one zip carries this run's instance id.
            using (var zip = new ZipFile(Directory.GetFiles(folder, "*" + instanceId + "*.zip").Single()))
            {
                // The attached file is stored under proto with the name given to
                // AttachProtocolFile plus .xml.
                Assert.Equal("<FindUpdates />", Read(zip, zip.GetEntry("proto/DriversRequest_1.xml")));
                ZipEntry report = zip.Cast<ZipEntry>().Single(e => e.Name.StartsWith("reports/"));
                Assert.Contains("The backup disk is gone", Read(zip, report));
            }
        }

        /// <summary>
        /// Reads the whole entry as text and trims it, so surrounding whitespace cannot break the
        /// equality checks.
        /// </summary>
        private static string Read(ZipFile zip, ZipEntry entry)
        {
            using (var reader = new StreamReader(zip.GetInputStream(entry)))
                return reader.ReadToEnd().Trim();
        }
    }
}
