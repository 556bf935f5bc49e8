/*
 * Asks the Windows Restart Manager which processes have one file open and returns them as Process
 * objects. GetProcessesLockingFile opens a session under a fresh GUID key and registers the single
 * path. It then reads the affected-process list into an RM_PROCESS_INFO array and maps each
 * process id to a Process, ending the session on every path. The private structs and imports
 * mirror the native declarations, so their field order and sizes must stay as they are for
 * marshaling to work.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace UnifiedReportManager
{
    /// <summary>
    /// Finds the processes that hold a file open, through the Windows Restart Manager.
    /// </summary>
    public static class Win32Processes
    {
        /// <summary>
        /// RmGetList returns this code when the supplied buffer is too small, and sets the needed
        /// count.
        /// </summary>
        private const int ERROR_MORE_DATA = 234;
        /// <summary>
        /// Native name buffers hold this many characters plus a terminating null, which is why the
        /// SizeConst values below add 1.
        /// </summary>
        private const int CCH_RM_MAX_APP_NAME = 255;
        private const int CCH_RM_MAX_SVC_NAME = 63;

        [StructLayout(LayoutKind.Sequential)]
        private struct RM_UNIQUE_PROCESS
        {
            public int dwProcessId;
            public System.Runtime.InteropServices.ComTypes.FILETIME ProcessStartTime;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct RM_PROCESS_INFO
        {
            public RM_UNIQUE_PROCESS Process;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCH_RM_MAX_APP_NAME + 1)]
            public string strAppName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCH_RM_MAX_SVC_NAME + 1)]
            public string strServiceShortName;
            public int ApplicationType;
            public uint AppStatus;
            public uint TSSessionId;
            /// <summary>
            /// Marshaled as a four-byte Win32 BOOL rather than a one-byte bool, so the struct keeps
            /// the native layout.
            /// </summary>
            [MarshalAs(UnmanagedType.Bool)]
            public bool bRestartable;
        }

        [DllImport("rstrtmgr.dll", CharSet = CharSet.Unicode)]
        private static extern int RmStartSession(out uint pSessionHandle, int dwSessionFlags, string strSessionKey);

        [DllImport("rstrtmgr.dll")]
        private static extern int RmEndSession(uint pSessionHandle);

        [DllImport("rstrtmgr.dll", CharSet = CharSet.Unicode)]
        private static extern int RmRegisterResources(uint pSessionHandle, uint nFiles, string[] rgsFilenames,
            uint nApplications, RM_UNIQUE_PROCESS[] rgApplications, uint nServices, string[] rgsServiceNames);

        [DllImport("rstrtmgr.dll")]
        private static extern int RmGetList(uint dwSessionHandle, out uint pnProcInfoNeeded, ref uint pnProcInfo,
            [In, Out] RM_PROCESS_INFO[] rgAffectedApps, ref uint lpdwRebootReasons);

        /// <summary>
        /// Throws Win32Exception when a Restart Manager call fails. Processes that have exited
        /// since the list was taken are left out.
        /// </summary>
        public static Process[] GetProcessesLockingFile(string path)
        {
            uint handle;
            // A new GUID per call keeps concurrent sessions apart. The handle obtained here must
            // be ended in the finally block below.
            int result = RmStartSession(out handle, 0, Guid.NewGuid().ToString());
            if (result != 0)
                throw new System.ComponentModel.Win32Exception(result);

            try
            {
                result = RmRegisterResources(handle, 1, new string[] { path }, 0, null, 0, null);
                if (result != 0)
                    throw new System.ComponentModel.Win32Exception(result);

                uint needed;
                uint count = 0;
                uint rebootReasons = 0;
                RM_PROCESS_INFO[] infos = null;
                // The first call passes a zero count and no buffer. It returns success when no
                // process holds the file, or ERROR_MORE_DATA with the needed size.
                result = RmGetList(handle, out needed, ref count, null, ref rebootReasons);
                // Loops because the list can grow between calls. For example, needed 2 allocates
                // two entries, but if a third process opens the file meanwhile, the call again
                // reports more data with needed 3.
                while (result == ERROR_MORE_DATA)
                {
                    infos = new RM_PROCESS_INFO[needed];
                    count = needed;
                    result = RmGetList(handle, out needed, ref count, infos, ref rebootReasons);
                }
                if (result != 0)
                    throw new System.ComponentModel.Win32Exception(result);

                List<Process> processes = new List<Process>();
                // After success, count holds the number of entries actually filled. If the first
                // call already succeeded, infos stays null and the result is an empty array.
                for (int i = 0; infos != null && i < count; i++)
                {
                    try
                    {
                        // GetProcessById throws ArgumentException for an id that is no longer
                        // running, and such entries are skipped.
                        processes.Add(Process.GetProcessById(infos[i].Process.dwProcessId));
                    }
                    catch (ArgumentException)
                    {
                    }
                }
                return processes.ToArray();
            }
            finally
            {
                // Runs on every path, including the throws above, so no session is left open.
                RmEndSession(handle);
            }
        }
    }
}
