/*
 * Hooks application-wide handlers: settings are saved on exit, and unhandled exceptions from UI
 * threads and the app domain are logged. Every request and response passed through Connection and
 * ServerResultConnection is attached to the log as a file. Initialize is meant to run once, since
 * each extra call adds the handlers again and every event would then be handled twice. The four
 * protocol handlers share one pattern: write the XML to a randomly named temp file, attach it
 * under a timestamped description, then delete the temp file.
 */
using Microsoft.VisualBasic;
using System;
using System.IO;
using System.Windows.Forms;
using Cytebex.DriverHound;
using Cytebex.DriverHound.DataHolder.DataAccess;
using Cytebex.Utils.Log;

namespace DriverHoundApp
{
    public static class ApplicationEvents
    {

        public static void Initialize()
        {
            Application.ApplicationExit += Application_ApplicationExit;
            Application.ThreadException += Application_ThreadException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            Cytebex.DriverHound.ClientConnection.Connection.RequestSent += DriversConnection_RequestSent;
            Cytebex.DriverHound.ClientConnection.Connection.ResponseRetrieved += DriversConnection_ResponseRetrieved;
            Cytebex.DriverHound.ClientConnection.ServerResultConnection.InstallResultRequestSent += ServerResultConnection_InstallResultRequestSent;
            Cytebex.DriverHound.ClientConnection.ServerResultConnection.InstallResultResponseRetrieved += ServerResultConnection_InstallResultResponseRetrieved;
        }

        private static void Application_ApplicationExit(object sender, EventArgs e)
        {
            // Persists UserSettings as the application exits.
            UserSettings.Default.Save();
        }

        private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            Logger.LogException(e.Exception);
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is typed as object and need not be an Exception; such other values
            // are not logged.
            if (e.ExceptionObject is Exception)
            {
                Logger.LogException((Exception)e.ExceptionObject);
            }
        }

        private static void ServerResultConnection_InstallResultRequestSent(string xml)
        {
            try
            {
                // GetRandomFileName gives a name unlikely to clash with other temp files, and the
                // extension is appended to it.
                string fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
                // The using block closes the writer before the file is handed to the logger and
                // deleted.
                using (StreamWriter sw = File.CreateText(fileName))
                {
                    sw.WriteLine(xml);
                }
                // The prefix names the kind of message, and the current local time is appended in
                // the given pattern.
                string description = "InstallationResultRequest_" + DateAndTime.Now.ToString("yyyyddMM_HHmmss");
                Logger.AttachProtocolFile(fileName, description);
                File.Delete(fileName);
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed, so attaching the protocol never throws back
                // into the connection that raised the event.
                Logger.LogException(ex);
            }
        }

        private static void ServerResultConnection_InstallResultResponseRetrieved(string xml)
        {
            try
            {
                // Same steps as the request handler above, except that the temp file ends in .log.
                string fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".log");
                using (StreamWriter sw = File.CreateText(fileName))
                {
                    sw.WriteLine(xml);
                }
                string description = "InstallationResultResponse_" + DateAndTime.Now.ToString("yyyyddMM_HHmmss");
                Logger.AttachProtocolFile(fileName, description);
                File.Delete(fileName);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        private static void DriversConnection_ResponseRetrieved(string xml)
        {
            try
            {
                string fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
                using (StreamWriter sw = File.CreateText(fileName))
                {
                    sw.WriteLine(xml);
                }
                string description = "Response_" + DateAndTime.Now.ToString("yyyyddMM_HHmmss");
                Logger.AttachProtocolFile(fileName, description);
                File.Delete(fileName);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        private static void DriversConnection_RequestSent(string xml)
        {
            try
            {
                string fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
                using (StreamWriter sw = File.CreateText(fileName))
                {
                    sw.WriteLine(xml);
                }
                string description = "Request_" + DateAndTime.Now.ToString("yyyyddMM_HHmmss");
                Logger.AttachProtocolFile(fileName, description);
                File.Delete(fileName);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }
    }
}
