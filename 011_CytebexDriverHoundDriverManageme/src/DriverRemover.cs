using System.Diagnostics;
using System.IO;
using CommonUtils;
using Cytebex.DriverHound.CommonEntities;
using Cytebex.Utils.Log;

namespace Cytebex.DriverHound.DriverManagement
{
    /// <summary>
    /// Uninstalls a driver by running the external tool at ToolPath with "/u &lt;inf&gt; /sw".
    /// </summary>
    public class DriverRemover
    {
        public readonly string InfFolderPath = Path.Combine(SystemFolders.GetSpecialFolder(SpecialFolder.Windows), "inf");

        /// <summary>
        /// Shared by all instances and must be set before Remove is called.
        /// </summary>
        public static string ToolPath { get; set; }

        public void Remove(Driver driver)
        {
            Remove(driver.InfFilePath);
        }

        public void Remove(string infFile)
        {
            Logger.LogEvent("DriverRemover.Remove", "inf: " + infFile, Priority.Low);

            var proc = new Process();
            // The INF name is resolved under Windows\inf and quoted so paths with spaces pass as
            // one argument.
            var parameters = string.Format(@"/u ""{0}"" /sw", Path.Combine(InfFolderPath, infFile));
            proc.StartInfo = new ProcessStartInfo(ToolPath, parameters);
            proc.Start();
            // Blocks until the tool exits; its exit code is not read.
            proc.WaitForExit();
        }
    }
}
