using System;
using System.Diagnostics;
using System.IO;
using CommonUtils;
using Cytebex.DriverHound.DriverStore;
using Cytebex.Utils.Log;

namespace Cytebex.DriverHound.DriverManagement
{
    /// <summary>
    /// Rolls a device back to the driver it had before its current one.
    /// </summary>
    public static class DriverRestore
    {
        /// <summary>
        /// Uninstalls the package of the device's current driver with dpinst (DriverInstaller.DPInstPath),
        /// after which Windows gives the device the best driver it still has. Returns whether the
        /// package was uninstalled; a device without a driver has nothing to roll back.
        /// </summary>
        public static bool Restore(Device dev, out bool rebootRequired)
        {
            rebootRequired = false;
            if (dev.CurrentDriver == null || string.IsNullOrEmpty(dev.CurrentDriver.InfFilePath))
            {
                return false;
            }

            // The current driver's INF name is relative to the Windows inf folder, e.g. oem12.inf.
            var infFile = Path.Combine(Path.Combine(SystemFolders.GetSpecialFolder(Environment.SpecialFolder.Windows), "inf"), dev.CurrentDriver.InfFilePath);
            Logger.LogEvent("DriverRestore.Restore", "device: " + dev.Id + ", inf: " + infFile);

            var proc = new Process();
            proc.StartInfo = new ProcessStartInfo(DriverInstaller.DPInstPath, string.Format(@"/u ""{0}"" /sw", infFile));
            proc.Start();
            proc.WaitForExit();

            return DriverInstaller.ReadExitCode(proc.ExitCode, out rebootRequired);
        }
    }
}
