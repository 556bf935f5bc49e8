namespace Cytebex.DriverHound.DriverManagement
{
	using System;
	using System.Diagnostics;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Security.Principal;

	using Cytebex.Utils.Log;

	public class DriverInstaller
	{
        private static string _dpInstPath;

        public static SystemArchitecture Architecture { get; set; }

        /// <summary>
        /// Resolves to base path\Architecture name\dpinst.exe. The base path must be set first,
        /// since Path.Combine throws on null.
        /// </summary>
        public static string DPInstPath
        {
            get
            {
                return System.IO.Path.Combine(_dpInstPath, Architecture + @"\dpinst.exe");
            }
            set
            {
                _dpInstPath = value;
            }
        }

		public static bool InstallDriver(string driverID, string pathToInfFile, out bool needsRestart)
		{
			int dpInstStatus;
			return InstallDriver(driverID, pathToInfFile, out needsRestart, string.Empty, out dpInstStatus, string.Empty);
		}

		/// <summary>
		/// Installs the driver package of the INF with dpinst; dpInstStatus is dpinst's exit code. The
		/// device name tags the collected install logs, and the hardware id is logged with the event.
		/// </summary>
		public static bool InstallDriver(string driverID, string pathToInfFile, out bool needsRestart, string deviceName, out int dpInstStatus, string hwid)
		{
		    DriverInstallLogger driverInstallLogger = new DriverInstallLogger(pathToInfFile, driverID, deviceName);
            driverInstallLogger.Initialize();
		    

			Logger.LogEvent("DriverInstaller.InstallDriver", "inf: " + pathToInfFile + ", hwid: " + hwid);

			// Ok try and install the driver now...

			Process installProcess = new Process();

			// /f - force installation even if inf is considered corrupt. Also force attempt install even if device is not present

			string args = String.Format(@"/F /PATH ""{0}""", Path.GetDirectoryName(pathToInfFile));

			installProcess.StartInfo = new ProcessStartInfo(DPInstPath, args);

			installProcess.Start();

			installProcess.WaitForExit();

            // Runs only after the installer has exited, so the attached logs are complete.
            driverInstallLogger.CopyLog();
		    
			dpInstStatus = installProcess.ExitCode;
			installProcess.Dispose();

			return ReadExitCode(dpInstStatus, out needsRestart);
		}

		/// <summary>
		/// Reads dpinst's exit code: whether a package was done, and whether a restart is needed.
		/// </summary>
		internal static bool ReadExitCode(int exitCode, out bool needsRestart)
		{
			byte[] bytes = BitConverter.GetBytes(exitCode);

			// Get the bit flags for needing restart or not
			bool success = (bytes[0] > 0);
			// BitConverter uses the machine's byte order, which is little-endian on Windows. An
			// exit code of 0x40000001 gives bytes[0] = 1 (success) and bytes[3] = 0x40 (restart).
			needsRestart = (bytes[3] & 0x40) != 0;

			return success;
		}

		public static void InstallDriverExec(string pathToExec)
		{
			Logger.LogEvent("DriverInstaller.InstallDriverExec", "exec: " + pathToExec);

			Process installProcess = new Process();

			installProcess.StartInfo = new ProcessStartInfo(pathToExec);

			installProcess.Start();

			installProcess.WaitForExit();
			installProcess.Dispose();
		}
	}
}
