/*
 * Reads operating system facts from the Win32_OperatingSystem class through Wmi.Read and converts
 * each value to a number or string. Every property access runs its own query, and nothing is
 * cached.
 */
using System;

namespace Cytebex.Activation.Collector
{
  /// <summary>
  /// The operating system as Win32_OperatingSystem describes it.
  /// </summary>
  public static class OSVersion
  {
    private const string Class = "Win32_OperatingSystem";

    public static int MajorVersion
    {
      get { return Version.Major; }
    }

    public static int MinorVersion
    {
      get { return Version.Minor; }
    }

    public static int BuildVersion
    {
      get { return Convert.ToInt32(Wmi.Read(Class, "BuildNumber")); }
    }

    public static string CsdVersion
    {
      get { return Convert.ToString(Wmi.Read(Class, "CSDVersion")); }
    }

    public static int ServicePackMajor
    {
      get { return Convert.ToInt32(Wmi.Read(Class, "ServicePackMajorVersion")); }
    }

    public static int ServicePackMinor
    {
      get { return Convert.ToInt32(Wmi.Read(Class, "ServicePackMinorVersion")); }
    }

    public static int SuiteMask
    {
      get { return Convert.ToInt32(Wmi.Read(Class, "SuiteMask")); }
    }

    public static int ProductType
    {
      get { return Convert.ToInt32(Wmi.Read(Class, "ProductType")); }
    }

    /// <summary>
    /// 64 or 32, from OSArchitecture ("64-bit"); systems that lack it are 32-bit.
    /// </summary>
    public static int Bits
    {
      get
      {
        var architecture = Convert.ToString(Wmi.Read(Class, "OSArchitecture"));
        // A value such as "64-bit" gives 64. Anything else gives 32, including the empty string
        // that Convert.ToString makes from null.
        return architecture.StartsWith("64") ? 64 : 32;
      }
    }

    private static Version Version
    {
      // Parses a dotted string, so "6.1.7601" gives Major 6 and Minor 1. Each of those two
      // properties runs its own query.
      get { return new Version(Convert.ToString(Wmi.Read(Class, "Version"))); }
    }
  }
}
