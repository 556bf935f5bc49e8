/*
 * Starts the agent's tray notifications, either at once or after licence activation, depending on
 * whether a licence key is stored. With no key the agent runs immediately. With a key,
 * ActivateInstance is started instead, and the only path in this file that runs the agent is the
 * SerialKeyInvalid handler. Both the message-shown event and application exit set FirstRun to
 * false and save it, so later starts pass false to the notifier.
 */
using System;
using System.Windows.Forms;
using CommonUtils;
using DHAgent.Dialogs;
using Cytebex.DriverHound.Configuration;
using DHAgent.Properties;
using Cytebex.DriverHound.ClientConnection;
using DHAgent.Helpers;
using Cytebex.Activation;
using Cytebex.Utils.Log;
using Cytebex.DriverHound.DriverStore;
using ActivationContext = Cytebex.Activation.ActivationContext;
using ActivationService = Cytebex.Activation.ActivationService;

namespace DHAgent
{
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            AppPathes.ApplicationPath = Application.StartupPath;
            // Read before the logger is set up, because the logger takes the key text;
            // Convert.ToString turns a missing value into an empty string.
            object registrationValue = AppPathes.ReadAppDashboardRegistryValue("LicenseKey");

            LoggerSettings.InitializeLogger(Convert.ToString(registrationValue));

            // Attached before ActivateInstance so that an invalid-key result it raises reaches the
            // handler.
            ActivationContext.Current.SerialKeyInvalid += OnSerialKeyInvalid;
            if (registrationValue == null)
            {
                RunAgent();
            }
            else
            {
                ActivationContext.Current.ActivateInstance(ActivationService.Product.DriverHoundAgent,
                    (string)registrationValue, AppPathes.UserLocalDataPath, true);
            }
        }

        private static void RunAgent()
        {
            Application.ApplicationExit += Application_ApplicationExit;
            NotifyManagaer notifyManagaer = new NotifyManagaer();
            notifyManagaer.MessageShown += notifyManagaer_MessageShown;
            notifyManagaer.FirstRun = Settings.Default.FirstRun;
            notifyManagaer.FirstRunTimeOut = Settings.Default.FirtsRunTimeOut;
            notifyManagaer.Start();
            // Runs the message loop without a main form; it returns only after Application.Exit or
            // ExitThread.
            Application.Run();
        }

        private static void OnSerialKeyInvalid(ActivationResponseEventArgs args)
        {
            // An invalid key does not stop the agent; it starts the same way as when no key is
            // stored.
            RunAgent();
        }

        static void notifyManagaer_MessageShown(object sender, EventArgs e)
        {
            // Saved at once, so FirstRun stays false on the next start even if the process ends
            // without a normal exit.
            Settings.Default.FirstRun = false;
            Settings.Default.Save();
        }

        static void Application_ApplicationExit(object sender, EventArgs e)
        {
            Settings.Default.FirstRun = false;
            Settings.Default.Save();
        }
    }
}
