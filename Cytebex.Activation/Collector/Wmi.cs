using System.Collections.Generic;
using System.Management;

namespace Cytebex.Activation.Collector
{
  /// <summary>
  /// Reads one property of the first instance of a WMI class. The instance is queried once and
  /// kept, since the classes read (the system, the computer, the processor) do not change while
  /// the program runs.
  /// </summary>
  internal static class Wmi
  {
    private static readonly Dictionary<string, ManagementObject> First = new Dictionary<string, ManagementObject>();

    public static object Read(string className, string property)
    {
      ManagementObject first;
      lock (First)
      {
        if (!First.TryGetValue(className, out first))
        {
          var searcher = new ManagementObjectSearcher("select * from " + className);
          foreach (ManagementObject mo in searcher.Get())
          {
            first = mo;
            break;
          }
          First[className] = first;
        }
      }
      return first == null ? null : first.GetPropertyValue(property);
    }
  }
}
