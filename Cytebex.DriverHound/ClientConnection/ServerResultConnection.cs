/*
 * Reports driver installation results to the driver store service. UploadInstallationResult marks
 * every optional field of each driver entry as present. It then serializes the whole result to XML
 * for the InstallResultRequestSent listeners, and only after that sends the driver entries with
 * the session and instance ids. Both events are static, so a subscriber hears uploads from every
 * instance.
 */
namespace Cytebex.DriverHound.ClientConnection
{
    using System.IO;
    using System.Xml.Serialization;
    using CommonEntities;
    using DriverStore;

    public delegate void InstallResultRequestEventHandler(string xml);

    public delegate void InstallResultResponseEventHandler(string xml);

    public class ServerResultConnection : IServerResultConnection
    {
        /// <summary>
        /// Fires after driver installation result request is sent.
        /// </summary>
        public static event InstallResultRequestEventHandler InstallResultRequestSent;

        /// <summary>
        /// Fires after driver installation result response is retrieved.
        /// </summary>
        public static event InstallResultResponseEventHandler InstallResultResponseRetrieved;

        public void UploadInstallationResult(string sessionId, string instanceId, InstallationResult result)
        {
            // Setting each XxxSpecified flag tells XmlSerializer to write the matching field even
            // when it holds its default value. The flags are set before serializing, so both the
            // listener XML and the service call carry them. A null result or a null Drivers list
            // throws NullReferenceException here.
            foreach (DriverInstallationInfo dii in result.Drivers)
            {
                dii.DpInstRollbackDriverDateSpecified = true;
                dii.DpInstRollbackResultSpecified = true;
                dii.NeedRestartSpecified = true;
                dii.NewDateSpecified = true;
                dii.OldDateSpecified = true;
                dii.PostInstallDriverDateSpecified = true;
                dii.PostWindowsRollbackDriverDateSpecified = true;
                dii.ResultSpecified = true;
                dii.WindowsRollbackResultSpecified = true;
            }

            // Listeners get the XML before the network call, as Connection does for a scan.
            using (StringWriter sw = new StringWriter())
            {
                new XmlSerializer(typeof(InstallationResult)).Serialize(sw, result);
                OnRequestSent(sw.ToString());
            }

            DriverStoreService proxy = new DriverStoreService();
            proxy.ReportResults(sessionId, instanceId, result.Drivers.ToArray());
        }

        protected void OnRequestSent(string xml)
        {
            // When no listener is attached, nothing is raised and the XML is simply dropped.
            if (InstallResultRequestSent != null)
            {
                InstallResultRequestSent(xml);
            }
        }

        protected void OnResponseRetrieved(string xml)
        {
            if (InstallResultResponseRetrieved != null)
            {
                InstallResultResponseRetrieved(xml);
            }
        }
    }
}
