using System.Diagnostics;

namespace CommonUtils.SystemUtils
{
    public static class CmdUtil
    {
        /// <summary>
        /// Opens the folder in an Explorer window.
        /// </summary>
        public static void ExplorePath(string path)
        {
            var startInfo = new ProcessStartInfo("explorer.exe", "\"" + path + "\"");
            startInfo.UseShellExecute = false;
            Process.Start(startInfo);
        }
    }
}
