/*
 * Shows a blocking panel over the first open DHForm while work runs, then hides it. IsBlocked
 * records whether the panel is shown, so repeated MakeInactive or MakeActive calls do nothing.
 * Status updates take effect only between those two calls.
 */
using System.Windows.Forms;

using DriverHoundApp.Properties;
using Cytebex.DriverHound;

namespace DriverHoundApp.Helpers
{
	public static class ScreenBlocker
	{
		public static bool IsBlocked { get; private set; }

		/// <summary>
		/// Rescans Application.OpenForms on every access and returns null when no DHForm is open.
		/// </summary>
		private static DHForm ParentForm
		{
			get
			{
				foreach (var operForm in Application.OpenForms)
				{
					if (operForm is DHForm)
					{
						return operForm as DHForm;
					}
				}

				return null;
			}
		}

		public static void MakeInactive(string message)
		{
			if (!IsBlocked)
			{
				ParentForm.blockerPanel.Status = message;
				ParentForm.blockerPanel.Show();
				ParentForm.blockerPanel.BringToFront();
				IsBlocked = true;
			}
		}

		public static void UpdateStatus(string message)
		{
			if (IsBlocked)
			{
				ParentForm.blockerPanel.Status = message;
			}
		}

		public static void UpdateStatusDetails(string message)
		{
			if (IsBlocked)
			{
				ParentForm.blockerPanel.SetStatusText(message);
			}
		}

		public static void MakeActive()
		{
			if (IsBlocked)
			{
				ParentForm.blockerPanel.Hide();
				ParentForm.blockerPanel.SendToBack();
				// Both status texts are cleared so the next MakeInactive starts without leftover
				// details.
				ParentForm.blockerPanel.Status = string.Empty;
				ParentForm.blockerPanel.SetStatusText(string.Empty);
				ParentForm.Update();
				IsBlocked = false;
			}
		}
	}
}
