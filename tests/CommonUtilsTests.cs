using System;
using System.IO;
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
            Assert.False(File.Exists(Path.Combine(root, "outside.txt")));
        }

        private static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "dh-zip-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
