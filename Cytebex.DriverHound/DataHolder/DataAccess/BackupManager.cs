/*
 * Builds driver backups and exports on disk and reads them back. CreateBackup collects the files
 * named by each driver's INF and its nested INFs, copies them into one GUID folder per driver
 * under a random temp folder, writes Backup.xml and zips the result. CreateInternalBackup adds an
 * optional system restore point and appends an entry to a backup list file, kept through
 * GetBackups and UpdateBackups. CreateIndexBackup only writes Backup.xml into a folder the caller
 * already filled and zips it. Export copies files into readable per-device folders without an
 * archive. OpenBackup unzips an archive and reads its Backup.xml.
 */
namespace Cytebex.DriverHound.DataHolder.DataAccess
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;
    using CommonEntities;
    using CommonUtils;
    using CommonUtils.ZIP;
    using Configuration;
    using DriverManagement;
    using DriverStore;
    using Utils.Log;

    public class BackupManager
    {
        /// <summary>
        /// The events are static, so one subscription covers every manager. The two driver events
        /// pass the raising manager as sender, while the file event passes null.
        /// </summary>
        public static event EventHandler<DriverEventArgs> ExportingDriver;
        public static event EventHandler<DriverEventArgs> BackingUpDriver;
        public static event EventHandler<FileEventArgs> ProcessingDriverFile;

        /// <summary>
        /// The static DriverInf.FileProcessing event is handled once for all managers, so each
        /// file notice is raised once.
        /// </summary>
        static BackupManager()
        {
            // A static constructor runs before the first instance or static member of
            // BackupManager is used, so DriverInf file notices raised before then are not relayed.
            DriverInf.FileProcessing += DriverInf_FileProcessing;
        }

        private static void DriverInf_FileProcessing(object sender, FileProcessingEventArgs e)
        {
            if (e.File == null)
            {
                return;
            }

            // An empty destination name is dropped because OnProcessingDriverFile builds a
            // FileInfo from it, and FileInfo rejects an empty path.
            if (string.IsNullOrEmpty(e.File.DestinationFileName))
            {
                return;
            }

            OnProcessingDriverFile(e.File.DestinationFileName);
        }


        /// <summary>
        /// Returns an empty list when the list file does not exist. A malformed file makes
        /// XmlSerializer throw InvalidOperationException, which CreateInternalBackup catches.
        /// </summary>
        public List<BackupInfo> GetBackups(string path)
        {
            if (!File.Exists(path))
            {
                return new List<BackupInfo>();
            }
            BackupCollection bc;
            using (FileStream fs = new FileStream(path, FileMode.Open))
            {
                XmlSerializer xs = new XmlSerializer(typeof(BackupCollection));
                bc = (BackupCollection)xs.Deserialize(fs);
            }

            // Entries whose archive is gone are left out. A null Path counts as gone, since
            // File.Exists returns false for it. The next UpdateBackups with this list therefore
            // prunes such entries from the file.
            BackupCollection result = new BackupCollection();
            foreach (BackupInfo item in bc)
            {
                if (File.Exists(item.Path))
                {
                    result.Add(item);
                }
            }
            return result;
        }

        /// <summary>
        /// Replaces the whole file with the given entries, since FileMode.Create truncates. Callers
        /// that append must read the list first, as CreateInternalBackup does. The parent folder is
        /// created first, so the path needs a directory part.
        /// </summary>
        public void UpdateBackups(string path, IEnumerable<BackupInfo> backups)
        {
            BackupCollection bc = new BackupCollection();
            bc.AddRange(backups);

            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (FileStream fs = new FileStream(path, FileMode.Create))
            {
                XmlSerializer xs = new XmlSerializer(typeof(BackupCollection));
                xs.Serialize(fs, bc);
            }
        }

        /// <summary>
        /// Writes a zip archive of the drivers' files and returns its full path. Each driver's
        /// InfFilePath is rewritten in place to a GUID-relative path. The caller's Driver objects
        /// therefore change, and later records of them, such as CreateInternalBackup's list entry,
        /// carry the new paths.
        /// </summary>
        public string CreateBackup(List<Driver> drivers, string backupFileName)
        {
            List<string> infFiles = new List<string>();
            List<string> driversFolders = new List<string>();
            BackupInfo bi = new BackupInfo();
            bi.Date = DateTime.Now;
            bi.InstanceID = AppPathes.InstanceID;
            // A random folder under the system temp path. It is created by the first per-driver
            // CreateDirectory or, for an empty driver list, by UpdateBackups, so an empty list
            // still yields an archive holding only Backup.xml.
            string tmp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string infFolder = Path.Combine(SystemFolders.GetSpecialFolder(Environment.SpecialFolder.Windows), "inf");

            foreach (Driver driver in drivers)
            {
                // Drivers without an INF path are left out of both the archive and Backup.xml.
                if (string.IsNullOrEmpty(driver.InfFilePath))
                {
                    continue;
                }

                // Listeners hear of the driver before any of its files are copied.
                OnBackingUpDriver(driver);

                string infName = driver.InfFilePath;
                string subDir = (Guid.NewGuid()).ToString();
                // The stored path becomes the new GUID folder plus the INF file name, taken from
                // OriginalInfName when present. With OriginalInfName C:\x\foo.inf it is g\foo.inf,
                // where g is the GUID; without it, InfFilePath oem12.inf gives g\oem12.inf.
                if (string.IsNullOrEmpty(driver.OriginalInfName))
                {
                    driver.InfFilePath = subDir + "\\" + Path.GetFileName(driver.InfFilePath);
                }
                else
                {
                    driver.InfFilePath = subDir + "\\" + Path.GetFileName(driver.OriginalInfName);
                }

                string driverTmp = Path.Combine(tmp, subDir);
                Directory.CreateDirectory(driverTmp);
                driversFolders.Add(driverTmp);
                infFiles.Add(Path.Combine(driverTmp, driver.InfFilePath));

                // The INF is parsed from the path saved before the rewrite above; parsing after it
                // would read a relative path. A bare INF name is one of the Windows inf folder.
                DriverInf inf = DriverInf.Parse(Path.Combine(infFolder, infName));
                // Keys of this map are destination paths relative to the driver folder and values
                // are source paths, as the copy loop below uses them.
                Dictionary<string, string> driverFiles = inf.GetDriverFiles(driver);

                // Files of nested INFs are merged in, but a key already taken keeps its first
                // source. The main INF thus wins over nested ones, and earlier nested INFs win
                // over later ones.
                foreach (string nestedInf in inf.NestedInfFiles)
                {
                    DriverInf nestedDriverInf = DriverInf.Parse(nestedInf);
                    Dictionary<string, string> nestedDriverFiles = nestedDriverInf.GetDriverFiles(new Driver { OriginalInfName = nestedInf });
                    foreach (KeyValuePair<string, string> nestedItem in nestedDriverFiles)
                    {
                        if (!driverFiles.ContainsKey(nestedItem.Key))
                        {
                            driverFiles.Add(nestedItem.Key, nestedItem.Value);
                        }
                    }
                }

                foreach (KeyValuePair<string, string> item in driverFiles)
                {
                    string dest = driverTmp;
                    // Exactly one backslash joins folder and key. With driverTmp C:\T\a\g, both
                    // x86\foo.sys and \x86\foo.sys give C:\T\a\g\x86\foo.sys.
                    dest += item.Key.StartsWith("\\") ? item.Key : "\\" + item.Key;
                    DirectoryInfo di = new DirectoryInfo(Path.GetDirectoryName(dest));
                    if (!di.Exists)
                    {
                        di.Create();
                    }
                    // A failed copy is logged with the source INF attached, and the loop goes on.
                    // The driver is still added to Backup.xml even if some of its files are
                    // missing.
                    try
                    {
                        File.Copy(item.Value, dest, true);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException(ex);
                        Logger.LogFileError(item.Value, ex);
                        Logger.Debug("Error occured while backing up driver: (" + dest + ", " + item.Key + ", " + item.Value + ")");
                        Logger.AttachFile(infName, "BackupError.inf", @"dev\");
                    }
                }

                bi.Drivers.Add(driver);
            }

            // Backup.xml sits at the root of the temp folder, beside the per-driver folders. It
            // holds one entry, on which this method sets no Path.
            string backupInfFile = Path.Combine(tmp, "Backup.xml");
            UpdateBackups(backupInfFile, new[] { bi });

            ZipUtil.ZipFilesToFolder(tmp, backupFileName, string.Empty);

            // The returned path is the archive just written.
            return Path.GetFullPath(backupFileName);
        }

        public string CreateInternalBackup(List<Driver> drivers, string backupFileName, string backupsInfoFileName)
        {
            return CreateInternalBackup(drivers, backupFileName, backupsInfoFileName, true);
        }

        /// <summary>
        /// Makes the archive through CreateBackup, then optionally a system restore point, then
        /// appends an entry to the list file at backupsInfoFileName.
        /// </summary>
        public string CreateInternalBackup(
            List<Driver> drivers,
            string backupFileName,
            string backupsInfoFileName,
            bool createRestorePoint)
        {
            string result = CreateBackup(drivers, backupFileName);


            // Zero stands for no restore point: it is kept both when none was asked for and when
            // creating one throws.
            int restorePointSequence = 0;
            if (createRestorePoint)
            {
                try
                {
                    restorePointSequence = SystemRestore.CreateRestorePoint("DriverHound Internal Backup [" + backupFileName + "]");
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                    restorePointSequence = 0;
                }
            }

            List<BackupInfo> existingBackups;
            try
            {
                existingBackups = GetBackups(backupsInfoFileName);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                // A list file that cannot be read does not fail the backup. It is rewritten
                // holding only the new entry, and its older entries are dropped.
                existingBackups = new List<BackupInfo>();
            }
            BackupInfo bi = new BackupInfo();
            bi.InstanceID = AppPathes.InstanceID;
            bi.Date = DateTime.Now;
            // Path here is the archive's full path, unlike OpenBackup, which sets Path to the
            // extracted folder.
            bi.Path = result;

            existingBackups.Add(bi);

            // This is the caller's list, whose InfFilePath values CreateBackup has already
            // rewritten to GUID-relative paths.
            bi.Drivers = drivers;
            bi.RestorePointSequence = restorePointSequence;
            UpdateBackups(backupsInfoFileName, existingBackups);

            return result;
        }

        /// <summary>
        /// Copies nothing, so driversPath must already hold the driver files. Backup.xml is written
        /// into that folder, replacing any earlier one, and the folder is zipped. InfFilePath
        /// values are kept as they are, and no events are raised.
        /// </summary>
        public void CreateIndexBackup(List<Driver> drivers, string backupFileName, string driversPath)
        {
            BackupInfo bi = new BackupInfo();
            bi.Date = DateTime.Now;
            bi.InstanceID = AppPathes.InstanceID;

            foreach (Driver driver in drivers)
            {
                if (string.IsNullOrEmpty(driver.InfFilePath))
                {
                    continue;
                }
                bi.Drivers.Add(driver);
            }

            string backupInfFile = Path.Combine(driversPath, "Backup.xml");
            UpdateBackups(backupInfFile, new[] { bi });

            ZipUtil.ZipFilesToFolder(driversPath, backupFileName, string.Empty);
        }


        /// <summary>
        /// Copies each driver's files into a folder named after its device under folderName. It
        /// writes no Backup.xml and no archive, and does not rewrite InfFilePath.
        /// </summary>
        public void Export(IEnumerable<Driver> drivers, string folderName)
        {
            List<string> infFiles = new List<string>();
            List<string> driversFolders = new List<string>();

            string infFolder = Path.Combine(SystemFolders.GetSpecialFolder(Environment.SpecialFolder.Windows), "inf");

            foreach (Driver driver in drivers)
            {
                if (string.IsNullOrEmpty(driver.InfFilePath))
                {
                    continue;
                }

                OnExportingDriver(driver);

                string drvFolder = Helper.RemoveSpecialSymbols(driver.DeviceName, "_");
                Logger.Debug("drvFolder: " + drvFolder);

                string backupFolder = Path.Combine(folderName, drvFolder);
                // Name clashes get a number appended, counting from 1: if Audio and Audio1 exist,
                // the driver goes to Audio2.
                if (Directory.Exists(backupFolder))
                {
                    int i = 1;
                    while (Directory.Exists(backupFolder))
                    {
                        backupFolder = Path.Combine(folderName, drvFolder + i);
                        ++i;
                    }
                }
                Directory.CreateDirectory(backupFolder);

                Logger.Debug("backupFolder: " + backupFolder);

                driversFolders.Add(backupFolder);
                infFiles.Add(Path.Combine(infFolder, driver.InfFilePath));

                Logger.Debug("inf: " + Path.Combine(infFolder, driver.InfFilePath));

                // A bare INF name is looked up in the Windows inf folder, while Path.Combine
                // returns an absolute InfFilePath unchanged.
                DriverInf di = DriverInf.Parse(Path.Combine(infFolder, driver.InfFilePath));
                Dictionary<string, string> driverFiles = di.GetDriverFiles(driver);

                foreach (string nestedInf in di.NestedInfFiles)
                {
                    DriverInf nestedDriverInf = DriverInf.Parse(nestedInf);
                    // A driver of its own, as in CreateBackup, so the caller's driver keeps its
                    // paths.
                    Driver nestedInfDriver = new Driver { OriginalInfName = nestedInf };
                    Dictionary<string, string> nestedDriverFiles = nestedDriverInf.GetDriverFiles(nestedInfDriver);
                    foreach (KeyValuePair<string, string> nestedItem in nestedDriverFiles)
                    {
                        if (!driverFiles.ContainsKey(nestedItem.Key))
                        {
                            driverFiles.Add(nestedItem.Key, nestedItem.Value);
                        }
                    }
                }

                foreach (KeyValuePair<string, string> item in driverFiles)
                {
                    string dest = backupFolder;
                    dest += item.Key.StartsWith("\\") ? item.Key : "\\" + item.Key;
                    DirectoryInfo destDI = new DirectoryInfo(Path.GetDirectoryName(dest));
                    if (!destDI.Exists)
                    {
                        destDI.Create();
                    }
                    // As in CreateBackup, a failed copy is logged and skipped, and the driver's
                    // other files are still copied.
                    try
                    {
                        File.Copy(item.Value, dest, true);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException(ex);
                        Logger.Debug("Error occured while backing up driver: (" + dest + ", " + item.Key + ", " + item.Value + ")");
                        Logger.AttachFile(driver.InfFilePath, "BackupError.inf", @"dev\");
                    }
                }
            }
        }

        /// <summary>
        /// Extracts the archive into a new GUID folder under temp. It returns the first entry of
        /// the Backup.xml found in the first top-level folder, with Path set to that folder.
        /// </summary>
        public BackupInfo OpenBackup(string path)
        {
            string tmp = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

            try
            {
                ZipUtil.UnZipFiles(path, tmp, String.Empty, false);
            }
            catch (Exception ex)
            {
                Logger.Error(path, ex);
                // Extraction errors are logged with the archive path and rethrown to the caller.
                throw;
            }

            DirectoryInfo di = new DirectoryInfo(tmp);
            var dirs = di.GetDirectories();
            // An archive with no top-level folder makes this index throw IndexOutOfRangeException.
            var dir = dirs[0];

            BackupCollection backups;

            using (FileStream fs = new FileStream(System.IO.Path.Combine(dir.FullName, "Backup.xml"), FileMode.Open))
            using (XmlReader reader = XmlReader.Create(fs, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                XmlSerializer xs = new XmlSerializer(typeof(BackupCollection));
                backups = (BackupCollection)xs.Deserialize(reader);
            }

            // An empty collection makes this index throw, and entries after the first are ignored.
            BackupInfo bi = backups[0];
            bi.Path = dir.FullName;
            return bi;
        }

        private void OnExportingDriver(Driver driver)
        {
            if (ExportingDriver != null)
            {
                ExportingDriver(this, new DriverEventArgs(driver));
            }
        }

        private void OnBackingUpDriver(Driver driver)
        {
            if (BackingUpDriver != null)
            {
                BackingUpDriver(this, new DriverEventArgs(driver));
            }
        }

        /// <summary>
        /// The method is static, so the sender is null. FileInfo does not require the file to exist
        /// yet.
        /// </summary>
        private static void OnProcessingDriverFile(string fileName)
        {
            if (ProcessingDriverFile != null)
            {
                ProcessingDriverFile(null, new FileEventArgs(new FileInfo(fileName)));
            }
        }
    }
}
