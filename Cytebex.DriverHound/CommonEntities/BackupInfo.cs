/*
 * Data holders for backups: each BackupInfo keeps a path, a date, a driver list, an instance id
 * and a restore point sequence, and BackupCollection lists them. Their XML types are named Backup
 * and Backups.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using Cytebex.Utils.Log;
using Cytebex.DriverHound.Configuration;
using Cytebex.DriverHound.DriverStore;

namespace Cytebex.DriverHound.CommonEntities
{
	[XmlType("Backup")]
	public class BackupInfo
	{
		public string Path { get; set; }
		public DateTime Date { get; set; }
		public List<Driver> Drivers { get; set; }
		public string InstanceID { get; set; }
		public int RestorePointSequence { get; set; }

		public BackupInfo()
		{
			// Starts the list empty, so drivers can be added to a new backup without a null check.
			Drivers = new List<Driver>();
		}
	}

	[XmlType("Backups")]
	public class BackupCollection : List<BackupInfo>
	{
		public BackupCollection() : base() { }
		public BackupCollection(IEnumerable<BackupInfo> backups) : base(backups) { }
	}
}
