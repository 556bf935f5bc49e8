/*
 * Keeps shared state as static properties, so there is one copy per application domain and any
 * assignment is seen by every reader. The values cover a scan (found devices, server response,
 * selected and to-install updates, session id, restart flag), backups, index files, Windows export
 * and OS upgrade targets. Only ScanSelectedDrivers and ScanDriversToInstall create an empty value
 * on read. The rest stay null, false or zero until assigned.
 */
namespace Cytebex.DriverHound.DataHolder
{
    using System.Collections.Generic;
    using CommonEntities;
    using CommonEntities.Devices;
    using DriverStore;

    public class DataHolder
    {
        private static DriverUpdate[] _scanSelectedDrivers;
        private static Dictionary<DriverUpdate, string> _scanDriversToInstall;

        public static bool ScanNeedRestart { get; set; }

        public static List<DriverUpdate> ScanDriversToInstallTotal { get; set; }

        /// <summary>
        /// Creates an empty map on first read, and again after null is assigned, so this getter
        /// never returns null. Entries are keyed by the DriverUpdate instances themselves.
        /// </summary>
        public static Dictionary<DriverUpdate, string> ScanDriversToInstall
        {
            get
            {
                if (_scanDriversToInstall == null)
                {
                    _scanDriversToInstall = new Dictionary<DriverUpdate, string>();
                }
                return _scanDriversToInstall;
            }
            set
            {
                _scanDriversToInstall = value;
            }
        }

        public static string ScanSessionID { get; set; }

        public static List<Cytebex.DriverHound.DriverStore.DeviceGroup> SelectedCategories { get; set; }

        /// <summary>
        /// Same rule as ScanDriversToInstall: a null value reads back as a fresh empty array.
        /// </summary>
        public static DriverUpdate[] ScanSelectedDrivers
        {
            get
            {
                if (_scanSelectedDrivers == null)
                {
                    _scanSelectedDrivers = new DriverUpdate[0];
                }
                return _scanSelectedDrivers;
            }
            set
            {
                _scanSelectedDrivers = value;
            }
        }
        public static List<Cytebex.DriverHound.DriverStore.DriverUpdate> DriverUpdates { get; set; }

        public static DeviceSearchList ScanFoundDevices { get; set; }

        public static DriverResponse ScanUpdatesResponse { get; set; }

        /// <summary>
        /// Holds one of Internal, File or CD.
        /// </summary>
        public static BackupType BackupType { get; set; }
        public static string BackupSelectedFile { get; set; }

        public static List<Cytebex.DriverHound.CommonEntities.ScanDriverItem> DriversForExport { get; set; }

        public static List<Cytebex.DriverHound.CommonEntities.ScanDriverItem> DriversForIndex { get; set; }
        public static string OpenIndexSelectedFile { get; set; }
        public static DriverUpdate[] DownloadDriversForIndex { get; set; }
        public static string OpenIndexBackupFile { get; set; }

        public static string ImportSelectedFile { get; set; }

        public static string WindowsExportFileName { get; set; }
        public static List<Cytebex.DriverHound.CommonEntities.ScanDriverItem> DriversForWindowsExport { get; set; }
        public static DriverUpdate[] DownloadDriversForWindowsExport { get; set; }

        public static int UpgradeOSVersionMajor { get; set; }
        public static int UpgradeOSVersionMinor { get; set; }
        public static string UpgradeOSArch { get; set; }

        public static bool RegistrationRequested { get; set; }

        public static BackupInfo SelectedInternalBackup { get; set; }

        public static bool Installing { get; set; }

        public static bool ScheduledScanMode { get; set; }
        public static InstallationResult ScanInstallHistory { get; set; }
    }
}
