using System;
using UniReportManager.Entities;

namespace UnifiedReportManager
{
    /// <summary>
    /// Keeps an application's reports, events and attached files in one folder and sends them.
    /// </summary>
    public interface IReportManager
    {
        log4net.ILog GetClassLogger(Type type);
        void SetLastReportType(int type);
        void ProcessEvent(eventType evt);
        sysinfoType CreateSysInfo();
        void ProcessSysInfo(sysinfoType sysInfo);
        void CleanupOldReports();
        void SendAllReports();
        void AttachFile(string filePath, string fileTitle, string where);
    }
}
