/*
 * Collects one session's events and system information in memory, rewrites them as one XML report
 * file after each change, and uploads the whole root folder as a zip on request. The static
 * factory creates the root folder and the instance. ProcessEvent and ProcessSysInfo change state
 * under one lock and then call SaveReport, which rewrites the file from the full event list.
 * SetLastReportType changes only the type that the next save writes. SendAllReports zips under the
 * same lock, so a report cannot be rewritten while it is archived, then posts the zip over HTTP.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using CommonUtils.ZIP;
using Microsoft.Win32;
using UniReportManager.Entities;

namespace UnifiedReportManager
{
    /// <summary>
    /// Report manager of one application instance. Events and system information of the running
    /// session go into one report file under "reports" in the root folder, attached files into
    /// the folder their caller names; SendAllReports uploads the whole root folder as one zip.
    /// </summary>
    public class ReportManager : IReportManager
    {
        /// <summary>
        /// Subfolder of the root folder that holds report files; SaveReport writes here and
        /// CleanupOldReports prunes it.
        /// </summary>
        private const string ReportsFolderName = "reports";
        /// <summary>
        /// Age limit used by CleanupOldReports, compared with each file's last write time.
        /// </summary>
        private const int ReportsKeptDays = 30;

        private readonly string appCode;
        private readonly string instanceId;
        private readonly string serial;
        private readonly string rootFolder;
        private readonly string uploadFullLogUrl;
        private readonly string uploadFormFileName;
        private readonly string appVersion;

        /// <summary>
        /// Guards events, sysInfo, lastReportType and reportPath, and keeps SaveReport from running
        /// while SendAllReports zips the folder.
        /// </summary>
        private readonly object sync = new object();
        /// <summary>
        /// Events of the session in arrival order; the list only grows, and each save writes all of
        /// it.
        /// </summary>
        private readonly List<eventType> events = new List<eventType>();
        /// <summary>
        /// Stays null until ProcessSysInfo runs; while it is null, SaveReport leaves out the
        /// sysinfo element.
        /// </summary>
        private sysinfoType sysInfo;
        /// <summary>
        /// Written as the report's type attribute; it is 0 until SetLastReportType is called.
        /// </summary>
        private int lastReportType;
        /// <summary>
        /// Null until the first save, which fixes the name; every later save overwrites that same
        /// file.
        /// </summary>
        private string reportPath;

        /// <summary>
        /// Private, so instances come only from CreateReportManager, which creates the root folder
        /// first.
        /// </summary>
        private ReportManager(string appCode, string instanceId, string serial, string rootFolder,
            string uploadFullLogUrl, string uploadFormFileName, string appVersion)
        {
            this.appCode = appCode;
            this.instanceId = instanceId;
            this.serial = serial;
            this.rootFolder = rootFolder;
            this.uploadFullLogUrl = uploadFullLogUrl;
            this.uploadFormFileName = uploadFormFileName;
            this.appVersion = appVersion;
        }

        /// <summary>
        /// Creates the root folder and names it to log4net as ReportFolder, where the text log of
        /// LogConfiguration.xml goes. uploadUrl, for single reports, is not used: every send
        /// uploads the full log.
        /// </summary>
        public static IReportManager CreateReportManager(string appCode, string instanceId, string serial, string rootFolder,
            string uploadUrl, string uploadFullLogUrl, string uploadFormFileName, string appVersion)
        {
            Directory.CreateDirectory(rootFolder);
            log4net.GlobalContext.Properties["ReportFolder"] = rootFolder;
            return new ReportManager(appCode, instanceId, serial, rootFolder, uploadFullLogUrl, uploadFormFileName, appVersion);
        }

        public log4net.ILog GetClassLogger(Type type)
        {
            return log4net.LogManager.GetLogger(type);
        }

        public void SetLastReportType(int type)
        {
            lock (sync)
            {
                // This writes nothing itself; the file keeps the old type until ProcessEvent or
                // ProcessSysInfo saves again.
                lastReportType = type;
            }
        }

        public void ProcessEvent(eventType evt)
        {
            lock (sync)
            {
                // Each event causes a full rewrite, so the cost of a save grows with the number of
                // events already held.
                events.Add(evt);
                SaveReport();
            }
        }

        public sysinfoType CreateSysInfo()
        {
            // Builds the snapshot without storing it; the caller hands it to ProcessSysInfo to
            // have it written.
            return new sysinfoType
            {
                applicationVersion = appVersion,
                loggedUser = Environment.UserDomainName + "\\" + Environment.UserName,
                osVersion = Environment.OSVersion.VersionString,
                isX64 = Environment.Is64BitOperatingSystem,
                installedSoft = string.Join(";", GetInstalledSoftware()),
                processes = string.Join(";", Process.GetProcesses().Select(p => ProcessName(p)).Where(n => n != null))
            };
        }

        private static string ProcessName(Process process)
        {
            // A process that ends while the list is read has no name any more.
            try { return process.ProcessName; }
            catch (InvalidOperationException) { return null; }
        }

        public void ProcessSysInfo(sysinfoType sysInfo)
        {
            lock (sync)
            {
                this.sysInfo = sysInfo;
                SaveReport();
            }
        }

        /// <summary>
        /// Deletes the reports of earlier sessions last written more than ReportsKeptDays ago.
        /// </summary>
        public void CleanupOldReports()
        {
            // Only files directly in the reports folder are checked; subfolders and attached files
            // elsewhere in the root are kept.
            string folder = Path.Combine(rootFolder, ReportsFolderName);
            if (!Directory.Exists(folder))
                return;

            foreach (string file in Directory.GetFiles(folder))
            {
                // The current session's report is kept because it matches reportPath. With the
                // 30-day limit, a file last written 31 days ago is deleted and one written 29 days
                // ago stays.
                if (file != reportPath && File.GetLastWriteTime(file) < DateTime.Now.AddDays(-ReportsKeptDays))
                    File.Delete(file);
            }
        }

        /// <summary>
        /// Zips the root folder and posts it as a multipart form file to the full log URL. A
        /// failed upload throws, so the caller can offer the logs another way.
        /// </summary>
        public void SendAllReports()
        {
            // A new GUID name in the temp folder keeps the zip outside the root folder it archives
            // and apart from other sends.
            string zipPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".zip");
            try
            {
                lock (sync)
                {
                    ZipUtil.CreateZip(rootFolder, zipPath);
                }
                // The upload name carries the app code, the instance id and the local time to the
                // second, while the zip on disk keeps its GUID name.
                string fileName = string.Format("{0}_{1}_{2:yyyyMMdd_HHmmss}.zip", appCode, instanceId, DateTime.Now);
                Upload(zipPath, fileName);
            }
            finally
            {
                // Also runs when zipping or the upload throws, so the temp zip is removed while
                // the exception still reaches the caller.
                File.Delete(zipPath);
            }
        }

        /// <summary>
        /// Copies the file into the root folder's subfolder "where" (backslash separated), named
        /// after its title with the file's own extension (unless the title ends with it).
        /// </summary>
        public void AttachFile(string filePath, string fileTitle, string where)
        {
            // Example: where "\logs\crash\" becomes "logs\crash" on Windows. Trimming keeps
            // Path.Combine from treating the subfolder as rooted, and null or empty puts the file
            // straight into the root folder.
            string subFolder = (where ?? "").Replace('\\', Path.DirectorySeparatorChar).Trim(Path.DirectorySeparatorChar);
            string folder = Path.Combine(rootFolder, subFolder);
            Directory.CreateDirectory(folder);

            string extension = Path.GetExtension(filePath);
            // Example: "C:\a\dump.dmp" with title "Crash" is saved as "Crash.dmp". With title
            // "Crash.DMP" the name is kept, because the check ignores case. With no title the
            // file's own name is used.
            string name = string.IsNullOrEmpty(fileTitle) ? Path.GetFileName(filePath) : fileTitle;
            if (!name.EndsWith(extension, StringComparison.OrdinalIgnoreCase))
                name += extension;
            // A file of the same name already in that folder is overwritten.
            File.Copy(filePath, Path.Combine(folder, name), true);
        }

        private void SaveReport()
        {
            string folder = Path.Combine(rootFolder, ReportsFolderName);
            // Made again each time: clearing the cache deletes it while the program runs.
            Directory.CreateDirectory(folder);
            // The name is the app code plus the time of the first save, so one session writes one
            // file.
            if (reportPath == null)
                reportPath = Path.Combine(folder, string.Format("{0}_{1:yyyy-MM-dd_HH-mm-ss}.xml", appCode, DateTime.Now));

            // An empty prefix mapped to an empty namespace stops XmlSerializer from adding its
            // default xsi and xsd declarations to each element.
            XmlSerializerNamespaces noNamespaces = new XmlSerializerNamespaces();
            noNamespaces.Add("", "");
            // XmlWriter.Create on a path replaces the file, so every save writes the report from
            // scratch instead of appending.
            using (XmlWriter writer = XmlWriter.Create(reportPath, new XmlWriterSettings { Indent = true }))
            {
                writer.WriteStartElement("report");
                writer.WriteAttributeString("type", lastReportType.ToString());
                writer.WriteAttributeString("application", appCode);
                writer.WriteAttributeString("version", appVersion);
                writer.WriteAttributeString("instanceID", instanceId);
                // A null serial is written as an empty attribute.
                writer.WriteAttributeString("serial", serial ?? "");

                // Each object is serialized into the open writer as a child of report, named by
                // its XmlRoot attribute.
                XmlSerializer eventSerializer = new XmlSerializer(typeof(eventType));
                foreach (eventType evt in events)
                    eventSerializer.Serialize(writer, evt, noNamespaces);
                if (sysInfo != null)
                    new XmlSerializer(typeof(sysinfoType)).Serialize(writer, sysInfo, noNamespaces);

                writer.WriteEndElement();
            }
        }

        private void Upload(string filePath, string fileName)
        {
            // The boundary must not occur in the body; the tick count in hex gives a value that
            // changes from one send to the next.
            string boundary = "----------" + DateTime.Now.Ticks.ToString("x");
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uploadFullLogUrl);
            request.Method = "POST";
            request.ContentType = "multipart/form-data; boundary=" + boundary;

            // Header of the single file part: the form field is uploadFormFileName and the file
            // name is the one built in SendAllReports.
            byte[] header = Encoding.UTF8.GetBytes(string.Format(
                "--{0}\r\nContent-Disposition: form-data; name=\"{1}\"; filename=\"{2}\"\r\nContent-Type: application/zip\r\n\r\n",
                boundary, uploadFormFileName, fileName));
            // The closing boundary, with its trailing "--", ends the multipart body.
            byte[] trailer = Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");

            using (Stream requestStream = request.GetRequestStream())
            {
                requestStream.Write(header, 0, header.Length);
                using (FileStream file = File.OpenRead(filePath))
                    file.CopyTo(requestStream);
                requestStream.Write(trailer, 0, trailer.Length);
            }

            // GetResponse sends the request and throws WebException on a failed connection or an
            // error status, which is how SendAllReports fails. The body is ignored and the
            // response is disposed.
            using (request.GetResponse())
            {
            }
        }

        private static IEnumerable<string> GetInstalledSoftware()
        {
            List<string> names = new List<string>();
            using (RegistryKey uninstall = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall"))
            {
                // A missing Uninstall key gives an empty list, so installedSoft becomes an empty
                // string.
                if (uninstall == null)
                    return names;

                foreach (string subKeyName in uninstall.GetSubKeyNames())
                {
                    using (RegistryKey subKey = uninstall.OpenSubKey(subKeyName))
                    {
                        // Subkeys that cannot be opened, and entries without a DisplayName string,
                        // are skipped.
                        string displayName = subKey == null ? null : subKey.GetValue("DisplayName") as string;
                        if (!string.IsNullOrEmpty(displayName))
                            names.Add(displayName);
                    }
                }
            }
            return names;
        }
    }
}
