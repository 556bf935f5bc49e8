/*
 * Runs the app as a single instance through the Visual Basic application framework. A splash
 * dialog shows while the main form is built. A later launch hands its command line to a
 * FilesManager instead of opening another window. Before the main form is created, registration
 * state is set from a stored license key.
 */
using System;
using Microsoft.VisualBasic.ApplicationServices;

using Cytebex.Utils.Log;
using Cytebex.Activation;
using Cytebex.DriverHound.Configuration;
using ActivationContext = Cytebex.Activation.ActivationContext;
using ActivationService = Cytebex.Activation.ActivationService;

namespace DriverHoundApp
{
	public class InstanceController : WindowsFormsApplicationBase
	{
		public InstanceController()
		{
			// With IsSingleInstance set, a later launch raises StartupNextInstance in this running
			// process rather than starting a second copy.
			this.IsSingleInstance = true;
			this.StartupNextInstance += new StartupNextInstanceEventHandler(this_StartupNextInstance);
		}

		void this_StartupNextInstance(object sender, StartupNextInstanceEventArgs e)
		{
			DHForm form = this.MainForm as DHForm;

			// Files from a later launch are opened only when the main form is a DHForm; otherwise
			// the command line is dropped.
			if (form != null)
			{
				FilesManager manager = new FilesManager();
				manager.Open(e.CommandLine);
			}
		}

		/// <summary>
		/// The splash shows on its own thread while the main form is built.
		/// </summary>
		protected override void OnCreateSplashScreen()
		{
			this.SplashScreen = new Dialogs.SplashScreenDialog();
		}

		protected override void OnCreateMainForm()
		{
			// A stored LicenseKey value starts an activation check; without one the app is marked
			// unregistered at once.
			if (Cytebex.DriverHound.Configuration.AppPathes.ReadAppDashboardRegistryValue("LicenseKey") != null)
			{
				// The answer's event sets the state, now or when the activation retries later.
				ActivationContext.Current.SerialKeyValid += args => AppRegistration.SetState(RegistartionState.Registered);
				ActivationContext.Current.SerialKeyNearExpiration += args => AppRegistration.SetState(RegistartionState.Registered);
				ActivationContext.Current.SerialKeyValidAndActivationJustOccured += args => AppRegistration.SetState(RegistartionState.Registered);
				ActivationContext.Current.SerialKeyInvalid += args => AppRegistration.SetState(RegistartionState.Unregistered);
				ActivationContext.Current.SerialKeyBlocked += args => AppRegistration.SetState(RegistartionState.Unregistered);
				ActivationContext.Current.SerialKeyExistAndDeactivationJustOccured += args => AppRegistration.SetState(RegistartionState.Unregistered);
				ActivationContext.Current.SerialKeyExpired += args => AppRegistration.SetState(RegistartionState.Expired);
				ActivationContext.Current.NumberOfActivationsExceeded += args => AppRegistration.SetState(RegistartionState.Exhausted);
				// Handlers are attached before ActivateInstance is called, so an answer raised
				// during the call still reaches them.
				ActivationContext.Current.ActivateInstance(ActivationService.Product.DriverHound,
					(string)Cytebex.DriverHound.Configuration.AppPathes.ReadAppDashboardRegistryValue("LicenseKey"), Cytebex.DriverHound.Configuration.AppPathes.UserLocalDataPath, true);
			}
			else
				AppRegistration.CurrentState = RegistartionState.Unregistered;

			// Environment.GetCommandLineArgs puts the program name first, so the form receives it
			// ahead of any file arguments.
			this.MainForm = new DHForm(Environment.GetCommandLineArgs());
		}
	}
}
