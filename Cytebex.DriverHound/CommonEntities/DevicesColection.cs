/*
 * A list of Device objects that XmlSerializer writes and reads under the root element Devices.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Cytebex.DriverHound.DriverStore;

namespace Cytebex.DriverHound.CommonEntities
{
	[XmlRoot("Devices")]
	public class DevicesColection: List<Device>
	{
		public DevicesColection() : base() { }
		public DevicesColection(IEnumerable<Device> devices) : base(devices) { }
	}
}
