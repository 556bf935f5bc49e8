/*
 * Tests the shared zip, HTTP and registry helpers. Each test uses its own GUID-named temporary
 * folder or registry key, so runs do not collide. One zip test round-trips a folder with a nested
 * file and an empty subfolder. The other builds an archive by hand with SharpZipLib, with one
 * entry named to point above the target folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using CommonUtils.Http;
using CommonUtils.Registry;
using CommonUtils.ZIP;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace DriverHound.Tests
{
    public class CommonUtilsTests
    {
        [Fact]
        public void ZipUtilZipsAFolderAndUnzipsIt()
        {
            string root = NewFolder();
            string source = Path.Combine(root, "drivers");
            Directory.CreateDirectory(Path.Combine(source, "oem3"));
            Directory.CreateDirectory(Path.Combine(source, "empty"));
            File.WriteAllText(Path.Combine(source, "Backup.xml"), "<backup />");
            File.WriteAllText(Path.Combine(source, "oem3", "oem3.inf"), "[Version]");
            string zip = Path.Combine(root, "backup.dhb");

            ZipUtil.ZipFilesToFolder(source, zip, null);
            string output = Path.Combine(root, "out");
            // The output holds the source folder under its own name, drivers. The File.Exists
            // check below shows that passing true here removes the archive after extracting.
            ZipUtil.UnZipFiles(zip, output, null, true);

            Assert.Equal("<backup />", File.ReadAllText(Path.Combine(output, "drivers", "Backup.xml")));
            Assert.Equal("[Version]", File.ReadAllText(Path.Combine(output, "drivers", "oem3", "oem3.inf")));
            Assert.False(File.Exists(zip));
        }

        [Fact]
        public void UnZipFilesSkipsEntriesOutsideTheFolder()
        {
            string root = NewFolder();
            string zip = Path.Combine(root, "evil.zip");
            // Disposing the stream finishes the archive before UnZipFiles reads it; each entry
            // holds one byte.
            using (var stream = new ZipOutputStream(File.Create(zip)))
            {
                foreach (string name in new[] { "../outside.txt", "inside.txt" })
                {
                    stream.PutNextEntry(new ZipEntry(name));
                    stream.Write(new byte[] { 65 }, 0, 1);
                }
            }

            ZipUtil.UnZipFiles(zip, Path.Combine(root, "out"), null, false);

            Assert.True(File.Exists(Path.Combine(root, "out", "inside.txt")));
            // If the "../" entry were followed, outside.txt would land in root, one level above
            // out.
            Assert.False(File.Exists(Path.Combine(root, "outside.txt")));
        }

        [Fact]
        public void HttpUtilLoadsAPageAfterARequestTheServerAnswersWithNotFound()
        {
            const string source = "http://update.product-vendor.example/driverhound/";
            var loaded = new List<string>();
            var done = new ManualResetEventSlim();
            var http = new HttpUtil();
            // loaded is locked because the handler can run on other threads as the two loads
            // finish.
            http.OnContentLoad += (url, content) => { lock (loaded) loaded.Add(url); done.Set(); };

            // Both loads run at once. The test expects only the second URL to reach OnContentLoad,
            // since the first is answered with not found. done bounds the wait to 30 seconds.
            http.LoadContentOfURLAsync(source + "missing.info");
            http.LoadContentOfURLAsync(source + "update.info");

            Assert.True(done.Wait(30000));
            Assert.Equal(new[] { source + "update.info" }, loaded);
        }

        [Fact]
        public void RegistryUtilCreatesAKeyTheCallerWritesTo()
        {
            string path = @"HKCU\Software\DriverHound\Created" + Guid.NewGuid().ToString("N");

            // Each key is disposed right after use, closing its handle before the key is opened
            // again.
            using (var key = RegistryUtil.CreateKey(path))
                key.SetValue("Value", "written");

            using (var key = RegistryUtil.GetKey(path))
                Assert.Equal("written", key.GetValue("Value"));
        }

        private static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "dh-zip-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
