/*
 * Checks that AppPathes.GetPath resolves every ItemType to a path under either the application
 * folder or the user's local data folder. Each path must have no unexpanded % placeholder and must
 * have a parent folder that already exists. Both roots point into a fresh temp folder, so the test
 * never touches real user data.
 */
using System;
using System.IO;
using Cytebex.DriverHound.Configuration;
using Xunit;

namespace DriverHound.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void GetPathResolvesTheApplicationAndUserFoldersForEveryItem()
        {
            // The GUID in "N" form (32 hex digits, no dashes) keeps each run's root apart from any
            // earlier run's.
            string root = Path.Combine(Path.GetTempPath(), "dh-config-" + Guid.NewGuid().ToString("N"));
            // Saved so the finally block can put it back; otherwise later tests in the same
            // process would keep resolving user data into this temp folder.
            string userData = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            // The user's local application data folder, as Mono finds it.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(root, "user"));
            AppPathes.ApplicationPath = Path.Combine(root, "app");
            try
            {
                foreach (ItemType item in Enum.GetValues(typeof(ItemType)))
                {
                    string path = AppPathes.GetPath(item);
                    Assert.DoesNotContain("%", path);
                    Assert.True(path.StartsWith(AppPathes.ApplicationPath) || path.StartsWith(AppPathes.UserLocalDataPath), item + ": " + path);
                    // The test itself never creates these folders, so GetPath (or AppPathes) must
                    // have made them by the time it returns.
                    Assert.True(Directory.Exists(Path.GetDirectoryName(path)), item + ": " + path);
                }
                Assert.StartsWith(Path.Combine(root, "user"), AppPathes.GetPath(ItemType.SettingsPath));
                Assert.StartsWith(Path.Combine(root, "app"), AppPathes.GetPath(ItemType.CategoriesFilePath));
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", userData);
            }
        }
    }
}
