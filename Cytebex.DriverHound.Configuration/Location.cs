/*
 * Resolves file and folder paths for each ItemType from the application settings. It swaps in the
 * per-user local data folder or the application root for placeholder tokens and creates the parent
 * directory before returning the path. AppPathes also reads and writes values under the product's
 * HKEY_LOCAL_MACHINE keys and supplies the instance ID. Set writes a setting and saves them all.
 */
using System;
using Cytebex.Activation.Collector;
using System.IO;
using Microsoft.Win32;
using CommonUtils;
using Cytebex.Utils.Log;

namespace Cytebex.DriverHound.Configuration
{
    /// <summary>
    /// GetPath and Set look settings up by each member's name, so every name here must match a
    /// settings property.
    /// </summary>
    public enum ItemType
    {
        CategoriesFilePath,
        DeviceIconsPath,
        IgnoresFilePath,
        IndexFilePath,
        InstallerAppPath,
        ScanHistoryFilePath,
        OpenIndexHistoryPath,
        InstallHistoryPath,
        BackupsInfoPath,
        BackupsFolderPath,
        LoggerFolderPath,
        PackageHistoryPath,
        InstallDriversResultPath,
        RestoreHistoryPath,
        DownloadsDirectoryPath,
        LastResponsePath,
        SettingsPath,
        AgentResponseFilePath,
        AgentIconFilePath,
        DriverHoundAppPath,
        AdvertisementsIgnoresFilePath,
        ProductsOfflinePath,
        DirectXOfflinePath,
        DriverInstallerPath,
        DevconPath,
        DriverRemoverPath
    } 
    
    public static class AppPathes
    {
         const string UserDataPathString = "%userdata%";
         const string AppRootString = "%approot%";
        const string RegistryDashboardSubKey = @"Software\DriverHound\Dashboard\";
        const string RegistrySubKey = @"Software\DriverHound\";

        /// <summary>
        /// Must be set before resolving any %approot% path. Left null, the token is simply removed
        /// from the path.
        /// </summary>
        public static string ApplicationPath
        {
            get;
            set;
        }

        public static string UserLocalDataPath
        {
            get
            {

                // Every read creates the DriverHound folder under local application data if it is
                // missing.
                var directory = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DriverHound"));
                if (!directory.Exists)
                {
                    directory.Create();
                }
                return directory.FullName;
            }
        }

        public static string InstanceID
        {
            // Nothing is cached, so every read calls FingerPrint.Value() again.
            get { return FingerPrint.Value(); }
        }


        public static RegistryKey CommonAppDataRegistry
        {
            // CreateSubKey opens the key, or creates it if absent, and returns a writable handle.
            // Each read returns a new handle.
            get { return Registry.LocalMachine.CreateSubKey(RegistryDashboardSubKey); }

        }


        public static object ReadAppDashboardRegistryValue(string key)
        {
            // OpenSubKey opens read-only and returns null when the key is missing, so a missing
            // key reads as null and is not created.
            RegistryKey commonAppDataRegistry = Registry.LocalMachine.OpenSubKey(RegistryDashboardSubKey);
            if (commonAppDataRegistry == null) return null;
            return commonAppDataRegistry.GetValue(key);
        }

                public static object ReadAppRegistryValue(string key)
        {
            RegistryKey commonAppDataRegistry = Registry.LocalMachine.OpenSubKey(RegistrySubKey);
            if (commonAppDataRegistry == null) return null;
            return commonAppDataRegistry.GetValue(key);
        }

        public static string GetPath(ItemType itemType)
        {
            var configValue = Cytebex.DriverHound.Configuration.Properties.Settings.Default[itemType.ToString()];
            if (configValue == null)
                throw new ArgumentException("Cannot find settings for specified item type (" + itemType + ")");

            string result = Cytebex.DriverHound.Configuration.Properties.Settings.Default[itemType.ToString()].ToString();

            // Only one token is replaced. For example, "%userdata%\Logs\a.txt" becomes "<local
            // data>\DriverHound\Logs\a.txt", and any %approot% in the same value is left in place.
            if (result.Contains(UserDataPathString))
            {
                result = result.Replace(UserDataPathString, AppPathes.UserLocalDataPath);
            }

            else if (result.Contains(AppRootString))
                result = result.Replace(AppRootString, AppPathes.ApplicationPath);
            // The settings hold Windows paths; GDI+ (Image.FromFile) takes only the platform's separator.
            result = result.Replace('\\', Path.DirectorySeparatorChar);
            // Only the parent is created. "X\Logs\" yields the folder X\Logs, but "X\Logs" creates
            // only X. A value with no directory part makes CreateDirectory throw.
            Directory.CreateDirectory(Path.GetDirectoryName(result));
            return result;
        }


        public static void Set(ItemType itemType, object value)
        {
            Cytebex.DriverHound.Configuration.Properties.Settings.Default[itemType.ToString()] = value;
            // Each value is set to itself, so that Mono's settings provider saves the ones still at
            // their default as that default and not as empty text.
            foreach (System.Configuration.SettingsPropertyValue setting in Cytebex.DriverHound.Configuration.Properties.Settings.Default.PropertyValues)
                setting.PropertyValue = setting.PropertyValue;
            // Save writes every setting, not just the one changed above.
            Cytebex.DriverHound.Configuration.Properties.Settings.Default.Save();
        }

    }

}
