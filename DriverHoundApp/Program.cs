using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using CommonUtils.SystemUtils;
using Cytebex.Common.Scheduler.UI;
using Cytebex.DriverHound.Configuration;
using Cytebex.DriverHound.DataHolder;
using Cytebex.DriverHound.DataHolder.DataAccess;
using Cytebex.DriverHound.DriverManagement;

namespace DriverHoundApp
{
	public static class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Initialize(args);
			// A second start hands its arguments to the running instance and ends.
			new InstanceController().Run(args);
		}

		/// <summary>
		/// Sets up what the pages of the main window read while it is built: the program's
		/// folder, the log, the tool paths and the scheduled scan mode.
		/// </summary>
		public static void Initialize(IList<string> args)
		{
			AppPathes.ApplicationPath = Path.GetDirectoryName(typeof(Program).Assembly.Location);
			// Device icons are read relative to the program's folder; a scheduled task may start
			// the program elsewhere.
			Environment.CurrentDirectory = AppPathes.ApplicationPath;

			LoggerSettings.InitializeLogger(AppRegistration.LicenseKey);
			ApplicationEvents.Initialize();

			CategoryManager.CategoriesFilePath = AppPathes.GetPath(ItemType.CategoriesFilePath);
			DriverInstaller.DPInstPath = AppPathes.GetPath(ItemType.DriverInstallerPath);
			DriverInstaller.Architecture = (SystemArchitecture)Enum.Parse(typeof(SystemArchitecture), ComputerInfo.GetArchitecture(), true);
			DriverRemover.ToolPath = AppPathes.GetPath(ItemType.DriverRemoverPath);

			// The scheduled scan task, written by the scheduling page, starts the program so.
			foreach (string arg in args)
			{
				if (string.Equals(arg, WndScheduler.ScheduledStartArgument, StringComparison.OrdinalIgnoreCase))
					DataHolder.ScheduledScanMode = true;
			}
		}
	}
}
