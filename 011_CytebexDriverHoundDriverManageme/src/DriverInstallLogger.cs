using System;
using System.IO;
using Cytebex.Utils.Log;

namespace Cytebex.DriverHound.DriverManagement
{
    /// <summary>
    /// Collects the setup logs and INF files of one install attempt under
    /// RootFolder\&lt;driverID&gt;\&lt;timestamp&gt;\install; call Initialize before the install
    /// and CopyLog after it.
    /// </summary>
    public class DriverInstallLogger
    {
        private readonly string DPInstLogPath = CommonUtils.SystemFolders.GetSpecialFolder(CommonUtils.SpecialFolder.Windows) + "\\dpinst.log";
        private readonly string SetupAPIAppLogPath = CommonUtils.SystemFolders.GetSpecialFolder(CommonUtils.SpecialFolder.Windows) + "\\inf\\setupapi.app.log";
        private readonly string SetupAPIDevLogPath = CommonUtils.SystemFolders.GetSpecialFolder(CommonUtils.SpecialFolder.Windows) + "\\inf\\setupapi.dev.log";

        private readonly string LogsTargetFolder;
        private readonly string InfTargetFolder;

        private string DriverInfFilesPath;
        private string DriverID;

        private string[] LogFiles;

        public DriverInstallLogger(string pathToInfFile, string driverID)
        {
            DriverInfFilesPath = pathToInfFile;
            DriverID = driverID;

            // The timestamp is taken once here, so every copy from this instance lands in the same
            // folder, e.g. "pci1\2024-01-31_14-05-09\install".
            LogsTargetFolder = string.Format(@"{0}\{1:yyyy-MM-dd_HH-mm-ss}\install", DriverID, DateTime.Now);
            LogsTargetFolder = Path.Combine(LoggerConfiguration.RootFolder, LogsTargetFolder);

            InfTargetFolder = Path.Combine(LogsTargetFolder, "inf");
            LogFiles = new string[] { DPInstLogPath, SetupAPIAppLogPath, SetupAPIDevLogPath };
        }

        public void Initialize()
        {
            // if directory doesn't exists it will be created
            Directory.CreateDirectory(LogsTargetFolder);

            // if exists file logs deleted
            Directory.CreateDirectory(InfTargetFolder);
            // Deleting the system logs before the install means CopyLog captures only what this
            // attempt wrote.
            foreach (var logFile in LogFiles)
                if (File.Exists(logFile))
                    File.Delete(logFile);
        }

        /// <summary>
        /// File.Copy is called without overwrite, so a second CopyLog on the same instance throws
        /// once a file already exists in the target.
        /// </summary>
        public void CopyLog()
        {
            // copy log files
            foreach (var logFile in LogFiles)
            {
                var pathToCopyFile = Path.Combine(LogsTargetFolder, Path.GetFileName(logFile));
                if (File.Exists(logFile))
                    File.Copy(logFile, pathToCopyFile);
            }

            // copy driver package files
            var driverInfFiles = Directory.GetFiles(DriverInfFilesPath, "*.inf");
            foreach (var driverInfFile in driverInfFiles)
            {
                var pathToCopyFile = Path.Combine(InfTargetFolder, Path.GetFileName(driverInfFile));
                if (File.Exists(driverInfFile))
                    File.Copy(driverInfFile, pathToCopyFile);
            }
        }
    }
}
