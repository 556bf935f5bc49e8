using System;
using System.Net;
using System.Windows.Forms;
using AutoUpdater.Properties;

namespace AutoUpdater
{
    static class Program
    {
        /// <summary>
        /// "AutoUpdater [startUpdate [step]]": without arguments the form waits for Update;
        /// startUpdate true starts at once, from the given step (0 for a fresh run).
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(args.Length == 0
                                ? new frmUpdater()
                                : new frmUpdater(bool.Parse(args[0]), args.Length > 1 ? int.Parse(args[1]) : 0));
        }

        /// <summary>
        /// Downloads update.info from the update source into the Updates folder.
        /// </summary>
        public static void GetUpdateInfo()
        {
            using (WebClient client = new WebClient())
            {
                client.DownloadFile(new Uri(new Uri(Settings.Default.UpdateSourceUrl), "update.info"), Application.StartupPath + @"\Updates\update.info");
            }
        }
    }
}
