/*
 * Event data that hands one Driver to handlers through the settable DriverInfo property.
 */
using System;
using Cytebex.DriverHound.DriverStore;

namespace Cytebex.DriverHound.DataHolder.DataAccess
{
  public class DriverEventArgs : EventArgs
  {
    public Driver DriverInfo { get; set; }
    public DriverEventArgs(Driver driver)
    {
      DriverInfo = driver;
    }
  }
}
