using System.Collections.Generic;
using Cytebex.DriverHound.DriverStore;

namespace Cytebex.DriverHound.CommonEntities.Devices
{
  /// <summary>
  /// Devices found by a scan, keyed by the Code of the category they were found in.
  /// </summary>
  public class DeviceSearchList
  {
    public Dictionary<string, List<Device>> SearchResults { get; set; }

    public DeviceSearchList()
    {
      SearchResults = new Dictionary<string, List<Device>>();
    }
  }
}
