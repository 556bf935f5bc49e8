using System;
using Microsoft.VisualBasic.ApplicationServices;

using Cytebex.Utils.Log;
using Cytebex.Activation;
using Cytebex.Common.UI;
using Cytebex.DriverHound.Server;
using Cytebex.Utils.UI;

namespace DriverHoundApp
{
	/// <summary>
	/// Runs the app through the Visual Basic application model so only one process stays open and
	/// later launches hand their arguments to it.
	/// </summary>
	public class InstanceController : WindowsFormsApplicationBase
	{
		public InstanceController()
		{
			this.IsSingleInstance = true;
			this.StartupNextInstance += new StartupNextInstanceEventHandler(this_StartupNextInstance);
		}

		/// <summary>
		/// Runs in the first instance; files from a later launch are opened only once the main form
		/// exists, otherwise they are dropped.
		/// </summary>
		void this_StartupNextInstance(object sender, StartupNextInstanceEventArgs e)
		{
			DHForm form = this.MainForm as DHForm;

			if (form != null)
			{
				FilesManager manager = new FilesManager();
				manager.Open(e.CommandLine);
			}
		}

		protected override void OnCreateMainForm()
		{
			// A stored license key triggers activation; without one the copy is marked
			// unregistered before the main form is built.
			if (Cytebex.DriverHound.Configuration.AppPathes.ReadAppDashboardRegistryValue("LicenseKey") != null)
			{
				ActivationContext.Current.ActivateInstance(ActivationService.Product.DriverHound,
					(string)Cytebex.DriverHound.Configuration.AppPathes.ReadAppDashboardRegistryValue("LicenseKey"), Cytebex.DriverHound.Configuration.AppPathes.UserLocalDataPath, true);
			}
			else
				AppRegistration.CurrentState = RegistartionState.Unregistered;

			this.MainForm = new DHForm(Environment.GetCommandLineArgs());
		}
	}
}
