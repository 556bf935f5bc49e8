/*
 * Defines the operations callers use to read and change the ignore list of devices and drivers,
 * with a separate set of members for automatic ignoring.
 */
using System.Collections.Generic;

using Cytebex.DriverHound.CommonEntities;

namespace Cytebex.DriverHound.Managers
{
   /// <summary>
   /// The ignore list of devices and drivers, as IgnoreManager keeps it.
   /// </summary>
   public interface IIgnoreManager
   {
      /// <summary>
      /// Both list properties return List&lt;T&gt;, so callers receive the list object itself
      /// rather than an enumeration.
      /// </summary>
      List<IgnoredDevice> IgnoredDevices { get; }

      List<IgnoredDriver> IgnoredDriver { get; }

      void IgnoreDevice(IgnoredDevice device);

      void StopIgnoringDevice(IgnoredDevice device);

      void IgnoreDriver(IgnoredDriver driver);

      void StopIgnoringDriver(IgnoredDriver driver);

      /// <summary>
      /// The four Auto members mirror the manual ones, with their own add, remove and query calls
      /// for devices and drivers.
      /// </summary>
      void AutoIgnoreDevice(IgnoredDevice device);

      void StopAutoIgnoringDevice(IgnoredDevice device);

      void AutoIgnoreDriver(IgnoredDriver driver);

      void StopAutoIgnoringDriver(IgnoredDriver driver);

      /// <summary>
      /// Manual and automatic ignoring are queried by separate methods.
      /// </summary>
      bool IsDeviceIgnored(IgnoredDevice device);

      bool IsDeviceAutoIgnored(IgnoredDevice device);

      bool IsDriverIgnored(IgnoredDriver driver);

      bool IsDriverAutoIgnored(IgnoredDriver driver);
   }
}
