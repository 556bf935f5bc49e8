/*
 * Holds the user's application options as public properties and stores them with XmlSerializer in
 * a settings file whose path comes from AppPathes. Default builds a fresh instance and calls Load.
 * Load copies either the stored values or the built-in defaults onto the instance through Update;
 * it uses the defaults when the file is missing or can't be read. Reset copies the defaults onto
 * the current object and then calls Save, which overwrites the file with every public property.
 */
using System;
using System.Xml.Serialization;
using Cytebex.DriverHound.Configuration;
using System.IO;
using Cytebex.Utils.Log;

namespace Cytebex.DriverHound.DataHolder.DataAccess
{
	public class UserSettings
	{
		#region Properties

		/// <summary>
		/// Each read makes a new instance and reads the file again. Two reads therefore give
		/// separate objects, and a change to one is not seen by the other until it is saved and
		/// loaded again.
		/// </summary>
		public static UserSettings Default
		{
			get
			{
				UserSettings settings = new UserSettings();
				settings.Load();
				return settings;
			}
		}

		public bool CheckForUpdatesAutomatically { get; set; }

		public bool AutomaticallyDownloadNewDriversAfterScan { get; set; }

		public bool AutomaticallyUpdateDriversAfterDownloading { get; set; }

		public bool CloseAfterUpdating { get; set; }

		public bool CreateRollbackPointBeforeUpdatingDrivers { get; set; }

		public bool PromptIfRebootRequired { get; set; }

		public bool PromptMePriorToDownloadingUpdates { get; set; }

		public bool ShutdownAfterUpdatingDrivers { get; set; }

		/// <summary>
		/// The codes of the user's shortcuts (ShortcutsManager.UserCodes); null until the user
		/// chooses any.
		/// </summary>
		public string[] Shortcuts { get; set; }

		#endregion

		#region Fields

		/// <summary>
		/// Private, so XmlSerializer neither writes nor reads it; only the public properties are
		/// stored.
		/// </summary>
		private string SettingsFile = AppPathes.GetPath(ItemType.SettingsPath);

		/// <summary>
		/// Private, so it is never serialized. Each read builds a new object whose Shortcuts refers
		/// to this instance's own array.
		/// </summary>
		private UserSettings Defaults
		{
			get
			{
				return new UserSettings()
				{
					CheckForUpdatesAutomatically = true,
					AutomaticallyDownloadNewDriversAfterScan = false,
					AutomaticallyUpdateDriversAfterDownloading = true,
					CloseAfterUpdating = false,
					CreateRollbackPointBeforeUpdatingDrivers = true,
					PromptIfRebootRequired = true,
					PromptMePriorToDownloadingUpdates = false,
					ShutdownAfterUpdatingDrivers = false,
					// Restoring the defaults leaves the shortcuts as they are.
					Shortcuts = this.Shortcuts
				};
			}
		}

		#endregion

		#region Methods

		public void Save()
		{
			// FileMode.Create truncates an existing file, so the file holds only what the latest
			// Save wrote.
			using (FileStream stream = File.Open(SettingsFile, FileMode.Create))
			{
				XmlSerializer serializer = new XmlSerializer(GetType());
				serializer.Serialize(stream, this);
			}
		}

		public void Reset()
		{
			Update(Defaults);
			Save();
		}

		public void Load()
		{
			try
			{
				if (File.Exists(SettingsFile))
				{
					UserSettings settings;
					try
					{
						using (FileStream stream = File.Open(SettingsFile, FileMode.OpenOrCreate))
						{
							XmlSerializer serializer = new XmlSerializer(GetType());
							settings = (UserSettings)serializer.Deserialize(stream);
						}
						Update(settings);
					}
					catch (Exception)
					{
						// When the file can't be read, the defaults are still applied. The rethrow
						// then passes the error to the outer handler, which logs it.
						Update(Defaults);
						throw;
					}
				}
				else
				{
					Update(Defaults);
				}
			}
			catch (Exception ex) {
				// Read errors are logged here and are not passed to the caller.
				Logger.LogException(ex);
				Logger.LogFileError(SettingsFile, ex);
			}
		}

		/// <summary>
		/// Copies each stored property from settings onto this instance, with Shortcuts copied by
		/// reference. SettingsFile is left unchanged.
		/// </summary>
		private void Update(UserSettings settings)
		{
			this.CheckForUpdatesAutomatically = settings.CheckForUpdatesAutomatically;
			this.AutomaticallyDownloadNewDriversAfterScan = settings.AutomaticallyDownloadNewDriversAfterScan;
			this.AutomaticallyUpdateDriversAfterDownloading = settings.AutomaticallyUpdateDriversAfterDownloading;
			this.CloseAfterUpdating = settings.CloseAfterUpdating;
			this.CreateRollbackPointBeforeUpdatingDrivers = settings.CreateRollbackPointBeforeUpdatingDrivers;
			this.PromptIfRebootRequired = settings.PromptIfRebootRequired;
			this.PromptMePriorToDownloadingUpdates = settings.PromptMePriorToDownloadingUpdates;
			this.ShutdownAfterUpdatingDrivers = settings.ShutdownAfterUpdatingDrivers;
			this.Shortcuts = settings.Shortcuts;
		}

		#endregion
	}

}
