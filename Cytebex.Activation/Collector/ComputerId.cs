using System;

namespace Cytebex.Activation.Collector
{
  /// <summary>
  /// The computer as Win32_ComputerSystem describes it.
  /// </summary>
  public static class ComputerId
  {
    public static string Model
    {
      get { return Convert.ToString(Wmi.Read("Win32_ComputerSystem", "Model")); }
    }

    public static string Manufacturer
    {
      get { return Convert.ToString(Wmi.Read("Win32_ComputerSystem", "Manufacturer")); }
    }
  }
}
