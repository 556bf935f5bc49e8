/*
 * Event data that carries one DeviceCategory, which can also be set after the parameterless
 * constructor.
 */
using System;
using Cytebex.DriverHound.DriverStore;

namespace Cytebex.DriverHound.CommonEntities.Devices
{
  public class DeviceCategoryEventArgs : EventArgs
  {
    public DeviceCategory Category { get; set; }
    public DeviceCategoryEventArgs()
    {}
    public DeviceCategoryEventArgs(DeviceCategory category)
    {
      Category = category;
    }
  }
}
