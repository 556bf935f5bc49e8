/*
 * Event data that hands one Device to handlers through the settable DeviceInfo property.
 */
using System;
using Cytebex.DriverHound.DriverStore;

namespace Cytebex.DriverHound.CommonEntities.Devices
{
  public class DeviceEventArgs : EventArgs
  {
    public Device DeviceInfo { get; set; }
    public DeviceEventArgs(Device device)
    {
      DeviceInfo = device;
    }
  }
}
