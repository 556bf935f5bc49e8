using System.Diagnostics;

namespace CommonUtils.SystemUtils
{
    /// <summary>
    /// Restarts or turns off the computer at once through Windows' shutdown tool.
    /// </summary>
    public static class OSUtil
    {
        public static void Reboot()
        {
            RunShutdown("/r /t 0");
        }

        public static void Shutdown()
        {
            RunShutdown("/s /t 0");
        }

        private static void RunShutdown(string arguments)
        {
            var startInfo = new ProcessStartInfo("shutdown.exe", arguments);
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            Process.Start(startInfo);
        }
    }
}
