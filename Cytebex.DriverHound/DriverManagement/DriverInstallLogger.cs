/*
 * Gathers the logs of one driver install. Initialize deletes old copies of the devcon log in the
 * temp folder and of the two SetupAPI logs in the Windows inf folder, so the logs then hold only
 * this install. LogDevcon appends devcon output. CopyLog then passes each existing log, and every
 * .inf file in the driver's inf folder, to the Logger, tagged with the driver id, the device name
 * and the time of construction.
 */
using System;
using System.Runtime.InteropServices;
using CommonUtils;
using Cytebex.DriverHound.Configuration;
using Cytebex.Utils.Log;
using System.IO;

namespace Cytebex.DriverHound.DriverManagement
{
	public class DriverInstallLogger
	{
		private const int CSIDL_WINDOWS = 36;

		private string DriverInfFilesPath;
		private string DriverID;
		private string DeviceName;
		private DateTime InstallDateTime;

		private string[] LogFiles;
		private readonly string SetupAPIAppLogPath = SystemFolders.GetSpecialFolder(CSIDL_WINDOWS) + "\\inf\\setupapi.app.log";
		private readonly string SetupAPIDevLogPath = SystemFolders.GetSpecialFolder(CSIDL_WINDOWS) + "\\inf\\setupapi.dev.log";
		private string DevconLogPath;

		public DriverInstallLogger(string pathToInfFile, string driverID,string deviceName)
		{
			DriverInfFilesPath = pathToInfFile;
			int id = 0;
			// A driverID that is null or not a number leaves id at 0, so DriverID becomes "0";
			// "42" stays "42".
			Int32.TryParse(driverID,out id);
			DriverID = id.ToString();
			InstallDateTime = DateTime.Now;
			DeviceName = deviceName.RemoveSpecialSymbols("_");
			DevconLogPath = Path.GetTempPath() + "\\devcon.log";
			LogFiles = new string[] { DevconLogPath, SetupAPIAppLogPath, SetupAPIDevLogPath };
		}

		public void Initialize()
		{
			foreach (var logPath in LogFiles)
			{
				if (File.Exists(logPath))
				{
					// A log that can't be deleted is logged and skipped, and the other logs are
					// still deleted.
					try { File.Delete(logPath); }
					catch (Exception ex) {
						Logger.Error("Can not delete " + logPath +". Error: " + ex.Message, ex);
						Logger.LogFileError(logPath, ex);
					}
				}
			}
		}

		public void LogDevcon(string output)
		{
			// Three newlines separate successive outputs in the file.
			File.AppendAllText(DevconLogPath, output + "\n\n\n");
		}

		public void CopyLog()
		{
			foreach (var logPath in LogFiles)
				if(File.Exists(logPath))
				{
					Logger.AttachInstallLog(logPath, Path.GetFileNameWithoutExtension(logPath), DriverID, InstallDateTime,DeviceName);
				}
			string[] infFiles = Directory.GetFiles(Path.GetDirectoryName(DriverInfFilesPath), "*.inf");
			foreach (var inf in infFiles)
				if (File.Exists(inf))
				{
					Logger.AttachInstallInf(inf, Path.GetFileNameWithoutExtension(inf), DriverID, InstallDateTime, DeviceName);
				}
		}

	}
}
