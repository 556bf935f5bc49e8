/*
 * Builds a driver-update request, sends it to the DriverStoreService web service and returns the
 * answer with repeated updates removed. CheckNewDrivers fills in operating-system and machine
 * details unless the request is for an index, and blanks every device's hardware IDs. It then
 * raises the static RequestSent and ResponseRetrieved events with XML copies of what went out and
 * what came back. When the connection was built with a last-response path, the filtered response
 * is also written to that file, and GetLastResponse deserializes it from there without another
 * server call.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Text;
using CommonUtils.SystemUtils;
using System.Management;

using Cytebex.DriverHound;
using Cytebex.DriverHound.Configuration;
using Cytebex.DriverHound.DataAccess;
using Cytebex.DriverHound.ClientConnection;
using Cytebex.DriverHound.DriverManagement;
using Cytebex.DriverHound.DriverStore;
using Cytebex.DriverHound.Managers;

using Cytebex.Utils.Log;
using CommonUtils;

namespace Cytebex.DriverHound.ClientConnection
{
    public class Connection : IServerConnection
    {
        /// <summary>
        /// Null or empty turns off saving the response in CheckNewDrivers.
        /// </summary>
        public string LastResponseFilePath { get; private set; }
        public Connection()
        {
        }
        public Connection(string lastResponseFile)
        {
            this.LastResponseFilePath = lastResponseFile;
        }
        /// <summary>
        /// Static, so every Connection instance raises it to the same subscribers; handlers receive
        /// the serialized request XML before the server is contacted.
        /// </summary>
        public static event DriverRequestEventHandler RequestSent;
        /// <summary>
        /// Handlers receive the response XML as it arrived, before duplicate updates are removed,
        /// so it can list more entries than the returned object.
        /// </summary>
        public static event DriverResponseEventHandler ResponseRetrieved;
        #region IServerConnection Members

        public DriverResponse CheckNewDrivers(string formFileName, DriverRequest request, bool isIndex)
        {
            // An index request keeps whatever System data the caller set; only other requests get
            // the local OS and machine details.
            if (!isIndex)
            {
                // OS INFO
                string processorArchitecture = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE") ?? "X86";
                // When the variable is missing, X86 is assumed; upper-casing lets lower-case
                // values such as amd64 match the cases below.
                processorArchitecture = processorArchitecture.ToUpper();
                // Maps Windows architecture names to nt-prefixed platform names, e.g. AMD64
                // becomes ntamd64; any other value, such as ARM64, is sent upper-cased and
                // otherwise unchanged.
                switch (processorArchitecture)
                {
                    case "AMD64":
                        processorArchitecture = "ntamd64";
                        break;
                    case "IA64":
                        processorArchitecture = "ntia64";
                        break;
                    case "X86":
                        processorArchitecture = "ntx86";
                        break;
                    default:
                        break;
                }
                request.System.Os = new OsInfo();
                request.System.Os.Major = Environment.OSVersion.Version.Major;
                request.System.Os.MajorSpecified = true;
                request.System.Os.Minor = Environment.OSVersion.Version.Minor;
                request.System.Os.MinorSpecified = true;
                request.System.Os.Arch = processorArchitecture;
                // Suite mask and product type are sent as upper-case hexadecimal text, e.g. a
                // value of 256 becomes 100.
                request.System.Os.SuiteMask = CommonUtils.SystemUtils.OSVersion.SuiteMask.ToString("X");
                request.System.Os.ProductType = CommonUtils.SystemUtils.OSVersion.ProductType.ToString("X");
                request.System.Os.Model = CommonUtils.SystemUtils.ComputerInfo.GetModel();
                request.System.Os.Manufacturer = CommonUtils.SystemUtils.ComputerInfo.GetManufacturer();
                request.System.Version = Environment.Version.ToString();
            }
            foreach (Device device in request.Devices)
            {
                // Each device's hardware-ID list is replaced with an empty array before
                // serialization, so none are sent or shown in the RequestSent XML.
                device.CurrentDriver.HardwareIds = new HardwareId[] { };
            }

            // serialize request to xml
            StringBuilder sb = new StringBuilder();
            using (StringWriter sw = new StringWriter(sb))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(DriverRequest));
                serializer.Serialize(sw, request);
                sw.Close();
            }
            // Listeners see the request exactly as it is about to be sent.
            OnRequestSent(sb.ToString());

            // Send request to server
            DriverResponse response;
            Cytebex.DriverHound.DriverStore.DriverStoreService service;
            try
            {
                service = new Cytebex.DriverHound.DriverStore.DriverStoreService();
                // Any exception from creating the service or calling it is logged and rethrown
                // wrapped with a FindUpdates prefix; in that case no response event is raised and
                // no file is written.
                response = service.FindUpdates(request);
            }
            catch (Exception ex)
            {
              
              Cytebex.Utils.Log.Logger.LogException(ex);
              
              throw new Exception("FindUpdates error: " + ex.Message, ex);
            }

            // serialize response to xml
            sb = new StringBuilder();
            using (StringWriter sw = new StringWriter(sb))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(DriverResponse));
                serializer.Serialize(sw, response);
                sw.Close();
            }
            OnResponseRetrieved(sb.ToString());

           //
           // omit duplicates
           //
            
            List<DriverUpdate> updatesList = new List<DriverUpdate>();
            // Keeps the first of any updates sharing DriverId, DeviceId and Name, in server order;
            // e.g. (7, A, x), (7, A, x), (7, B, x) leaves two entries.
            foreach (DriverUpdate du in response.DeviceDrivers)
            {
                bool isAlreadyInList = false;
                foreach (DriverUpdate dulist in updatesList)
                {
                    if (du.DriverId == dulist.DriverId &&
                        du.DeviceId == dulist.DeviceId &&
                        du.Name == dulist.Name)
                    {
                        isAlreadyInList = true;
                        break;
                    }
                }
                if (!isAlreadyInList) updatesList.Add(du);
            }
            response.DeviceDrivers = updatesList.ToArray();

            // A connection made with a last response file keeps the response there, where
            // GetLastResponse reads it.
            if (!string.IsNullOrEmpty(LastResponseFilePath))
            {
                // FileMode.Create overwrites any earlier saved response.
                using (FileStream fs = new FileStream(LastResponseFilePath, FileMode.Create))
                {
                    new XmlSerializer(typeof(DriverResponse)).Serialize(fs, response);
                }
            }
            
            return response;
        }

        protected void OnRequestSent(string xml)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // null check and the call cannot cause a NullReferenceException.
            Cytebex.DriverHound.ClientConnection.DriverRequestEventHandler requestSent = Connection.RequestSent;
            if (requestSent != null) requestSent(xml);
        }

        protected void OnResponseRetrieved(string xml)
        {
            Cytebex.DriverHound.ClientConnection.DriverResponseEventHandler responseRetrieved = Connection.ResponseRetrieved;
            if (responseRetrieved != null) responseRetrieved(xml);
        }
        #endregion

        /// <summary>
        /// Reads from LastResponseFilePath; returns null when that file does not exist, or when
        /// opening or deserializing it fails, in which case the error is logged.
        /// </summary>
        public DriverResponse GetLastResponse(string responsePath)
        {
            FileInfo fi = new FileInfo(LastResponseFilePath);
            if (!fi.Exists) return null;

            try
            {
                using (FileStream fs = fi.OpenRead())
                {
                    XmlSerializer s = new XmlSerializer(typeof(DriverResponse));
                    return (DriverResponse)s.Deserialize(fs);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                return null;
            }
        }
    }
}
