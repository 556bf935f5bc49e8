using System.Management;

namespace Cytebex.Activation.Collector
{
  /// <summary>
  /// Reads one property of the first instance of a WMI class.
  /// </summary>
  internal static class Wmi
  {
    public static object Read(string className, string property)
    {
      var searcher = new ManagementObjectSearcher("select * from " + className);
      foreach (ManagementObject mo in searcher.Get())
        return mo.GetPropertyValue(property);
      return null;
    }
  }
}
