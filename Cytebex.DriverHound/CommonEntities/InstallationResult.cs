/*
 * Holds the result of one installation run for XML serialization: its identifiers, timestamp and
 * type become attributes of an "installation" element, and each driver becomes a repeated "driver"
 * child element.
 */
namespace Cytebex.DriverHound.CommonEntities
{
	using System;
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using Cytebex.DriverHound.DriverStore;

	/// <summary>
	/// Download service installation result.
	/// </summary>
	[XmlType("installation")]
    public class InstallationResult
    {
		public InstallationResult()
		{
			// Starts as an empty list so drivers can be appended without a null check.
			Drivers = new List<DriverInstallationInfo>();
		}

		[XmlAttribute("instance_id")]
		public String InstanceID { get; set; }
		[XmlAttribute("session_id")]
		public String SessionID { get; set; }
		[XmlAttribute("date")]
		public DateTime Date { get; set; }
		[XmlAttribute("installation_type")]
		public InstallationType Type { get; set; }
		[XmlElement("driver")]
		public List<DriverInstallationInfo> Drivers { get; set; }
    }
}
