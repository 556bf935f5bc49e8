/*
 * Static logging front end: Initialize builds a report manager from the values in
 * LoggerConfiguration and configures log4net from an embedded XML resource, so it must run before
 * any other member is used. Debug, Info and Error find the calling method's declaring type from
 * the stack and write through the log4net logger that the report manager returns for that type.
 * LogException and LogEvent also turn messages into event records for the report manager, and
 * LogException sends an error record to a remote reporting service. The Attach methods pass
 * existing files to the report manager under computed subfolder paths.
 */
using System;
using System.Text;
using UnifiedReportManager;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using Cytebex.Activation.Collector;
using UnifiedReportManager.ReportingServiceReference;
using UniReportManager.Entities;
using CommonUtils.SystemUtils;
using System.Security.Principal;
using System.Security.AccessControl;

namespace Cytebex.Utils.Log
{
    /// <summary>
    /// Low and Debug are aliases of Minor, so all three are the same value and compare equal.
    /// </summary>
    public enum Priority
    {
        Minor,
        Normal,
        Critical,
        Low = Minor,
        Debug = Minor
    }

    public static class Logger
    {
        /// <summary>
        /// Assigned only in Initialize; the other members call through it.
        /// </summary>
        private static IReportManager _reportManager;

        public static void Initialize()
        {
            // The configuration values are read once, here, so they must be set first;
            // ApplicationVersion must be non-null because ToString is called on it.
            _reportManager = ReportManager.CreateReportManager(LoggerConfiguration.ApplicationCode, LoggerConfiguration.InstanceID,
                LoggerConfiguration.Serial, LoggerConfiguration.RootFolder, LoggerConfiguration.UploadURL,
                LoggerConfiguration.UploadFullLogURL, LoggerConfiguration.UploadFormFileName, LoggerConfiguration.ApplicationVersion.ToString());

            // Loads the log4net setup from an XML resource embedded in this assembly under this
            // manifest name.
            log4net.Config.XmlConfigurator.Configure(Assembly.GetExecutingAssembly().GetManifestResourceStream("Cytebex.Utils.Log.LogConfiguration.xml"));
        }

        public static log4net.ILog GetClassLogger(Type type)
        {
            return _reportManager.GetClassLogger(type);
        }

        public static void LogException(Exception ex)
        {
            LogException("exception log:", ex);
        }

        /// <summary>
        /// Writes to the local log first, then records an event and system info in the report
        /// manager, then submits the error remotely.
        /// </summary>
        public static void LogException(string message, Exception ex)
        {
            Error(message + " " + ex.Message, ex);

            // Passing true captures file and line data where symbols exist; frame 0 is the method
            // where the exception was thrown.
            var st = new StackTrace(ex, true);

            eventType evt = new eventType
            {
                type = 1,
                text = ex.Message,
                method = ex.TargetSite != null ? ex.TargetSite.DeclaringType + "::" + st.GetFrame(0).GetMethod() : "",
                sourceFileName = ex.TargetSite != null ? ex.TargetSite.Module.FullyQualifiedName + "::" + st.GetFrame(0).GetFileName() : "",
                lineNumber = st.FrameCount > 0 ? st.GetFrame(0).GetFileLineNumber() : 0,
                columnNumber = st.FrameCount > 0 ? st.GetFrame(0).GetFileColumnNumber() : 0,
                trace = ex.StackTrace,
                instanceID = LoggerConfiguration.InstanceID
            };

            _reportManager.SetLastReportType(1);
            _reportManager.ProcessEvent(evt);

            sysinfoType sysInfo = _reportManager.CreateSysInfo();
            _reportManager.ProcessSysInfo(sysInfo);

            // A failure of the remote submission is ignored, since the local log and the report
            // manager already hold the record.
            try
            {
                new UnifiedReportManager.ReportingServiceReference.ReportingService().SubmitErrorAsync(new ApplicationError()
                {
                    ComputerId = FingerPrint.Value(),
                    Description = ex.Message,
                    ApplicationVersion = sysInfo.applicationVersion,
                    LoggedUser = sysInfo.loggedUser,
                    OperationSystem = sysInfo.osVersion + (sysInfo.isX64 ? " x64" : " x32"),
                    InstalledSoftware = sysInfo.installedSoft.Split(';'),
                    Processes = sysInfo.processes.Split(';'),
                    StackTrace = ex.StackTrace
                });
            }
            catch { }
        }

        public static void LogFileError(string filePath, Exception ex)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("File: {0}{1}", filePath, Environment.NewLine);
            // Each diagnostic step is wrapped on its own, so a failure in one still lets the next
            // step and the final Error call run.
            try
            {
                foreach (var p in Win32Processes.GetProcessesLockingFile(filePath))
                {
                    sb.AppendFormat("Locked by process: {0}{1}", p.ProcessName, Environment.NewLine);
                }
            }
            catch { }

            try
            {
                FileInfo info = new FileInfo(filePath);

                // Explicit and inherited rules are both included, with identities given as
                // security identifiers.
                AuthorizationRuleCollection rules =
                    info.GetAccessControl().GetAccessRules(true, true, typeof(System.Security.Principal.SecurityIdentifier));

                foreach (var rule in rules)
                {
                    // Only file-system rules are written, one line per rule.
                    if (rule is FileSystemAccessRule)
                    {
                        FileSystemAccessRule fileSystemRule = rule as FileSystemAccessRule;
                        sb.AppendFormat("File system rights: {0}{1}", fileSystemRule.FileSystemRights, Environment.NewLine);
                    }
                }
            }
            catch { }

            Error(sb.ToString(), ex);
        }

        public static void Debug(string text)
        {
            var st = new StackTrace();
            // Frame 1 is the method that called Debug; when its declaring type is null the text is
            // not logged.
            var sf = st.GetFrame(1);
            Type type = sf.GetMethod().DeclaringType;

            if (type != null)
            {
                log4net.ILog logger = GetClassLogger(type);
                logger.Debug(text);
            }
        }

        public static void Info(string text, bool showPrevFrame = false)
        {
            var st = new StackTrace();
            var sf = st.GetFrame(1);
            Type type = sf.GetMethod().DeclaringType;

            if (type != null)
            {
                log4net.ILog logger = GetClassLogger(type);

                if (showPrevFrame)
                {
                    // Frame 2 is the caller's caller; GetFrame returns null when the stack is not
                    // that deep.
                    var prevSf = st.GetFrame(2);
                    if (prevSf != null)
                    {
                        logger.Info(text + "[prev frame: " + prevSf.GetMethod().DeclaringType + "]");
                    }
                    else
                    {
                        logger.Info(text + "[prev frame: no frame]");
                    }
                }
                else
                    logger.Info(text);
            }
        }

        public static void Error(string text, Exception ex)
        {
            var st = new StackTrace();
            // When called from LogException or LogFileError, frame 1 is in Logger, so those
            // messages go to Logger's own class logger.
            var sf = st.GetFrame(1);
            Type type = sf.GetMethod().DeclaringType;

            if (type != null)
            {
                log4net.ILog logger = GetClassLogger(type);
                logger.Error(text, ex);
            }
        }

        public static void LogEvent(string title, string text, Priority priority = Priority.Normal)
        {
            // Goes through Info, so this line is logged under Logger's type, not the caller's.
            Info("evt log: " + title + " - " + text);

            var evt = new eventType
            {
                type = 1,
                code = title,
                text = string.Format("{0}: {1}", title, CommonUtils.Http.HttpUtil.EncodeXml(text))
            };

            _reportManager.ProcessEvent(evt);
        }

        public static void Cleanup()
        {
            _reportManager.CleanupOldReports();
        }

        public static void SendAll()
        {
            _reportManager.SendAllReports();
        }

        public static void AttachInstallLog(string filePath, string fileTitle, string driverId, DateTime dateTime, string deviceName)
        {
            // Yields a path like dev\Camera [drv1]\ followed by the time as yyyy-MM-dd_HH-mm-ss
            // and a trailing backslash.
            AttachFile(filePath, fileTitle, string.Format(@"dev\{2} [{0}]\{1:yyyy-MM-dd_HH-mm-ss}\", driverId, dateTime, deviceName));
        }

        public static void AttachInstallInf(string filePath, string fileTitle, string driverId, DateTime dateTime, string deviceName)
        {
            // Same folder as AttachInstallLog with "inf" appended, and no trailing backslash.
            AttachFile(filePath, fileTitle, string.Format(@"dev\{2} [{0}]\{1:yyyy-MM-dd_HH-mm-ss}\inf", driverId, dateTime, deviceName));
        }

        public static void AttachProtocolFile(string filePath, string fileTitle)
        {
            AttachFile(filePath, fileTitle, @"\proto\");
        }

        public static void AttachFile(string filePath, string fileTitle, string where = "")
        {
            // Missing files are skipped without any log entry.
            if (!File.Exists(filePath))
                return;

            try
            {
                _reportManager.AttachFile(filePath, fileTitle, where);
            }
            catch (Exception ex)
            {
                // Attach failures are reported through LogException, so they reach the report
                // manager and the remote service as well.
                Logger.LogException(ex);
            }
        }
    }
}
