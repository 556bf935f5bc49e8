/*
 * Saves device detection results to an XML file and loads them back. Export builds a DriverRequest
 * with a fresh GUID, this instance's ID, operating-system and computer details, every given
 * device, and ignore lists drawn from the ignores file. Import deserializes such a file and
 * restamps the instance ID. Both log failures with the file name and rethrow.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using CommonUtils;
using Cytebex.DriverHound.CommonEntities;
using Cytebex.DriverHound.Configuration;
using Cytebex.DriverHound.DriverStore;
using Cytebex.DriverHound.Managers;
using Cytebex.Utils.Log;

namespace Cytebex.DriverHound.Index
{
	public class IndexManager : IIndexManager
	{
    /// <summary>
    /// Save detection results to disk
    /// </summary>
    /// <param name="fileName"></param>
    public void Export(List<Device> devices, string fileName)
    {
      DriverRequest request = new DriverRequest();
      request.System = new SystemInfo();
      request.Id = Guid.NewGuid().ToString();

      request.Devices = new Device[0];
      request.System = new SystemInfo
      {
        Instance = AppPathes.InstanceID
      };

      // An unset variable counts as X86. The value is uppercased before matching, and any value
      // not listed, such as ARM64, is kept as uppercased text.
      string arch = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE") ?? "X86";
      arch = arch.ToUpper();
      switch (arch)
      {
        case "AMD64": // 64 bit
          arch = "ntamd64";
          break;
        case "IA64": // Intel 64 bit
          arch = "ntia64";
          break;
        case "X86":
          arch = "ntx86";
          break;
      }
      request.System.Os = new OsInfo();
      request.System.Os.Major = Environment.OSVersion.Version.Major;
      request.System.Os.Minor = Environment.OSVersion.Version.Minor;
      request.System.Os.Arch = arch;
      // Both fields are written as uppercase hex with no prefix, so 0x110 becomes "110".
      request.System.Os.SuiteMask = CommonUtils.SystemUtils.OSVersion.SuiteMask.ToString("X");
      request.System.Os.ProductType = CommonUtils.SystemUtils.OSVersion.ProductType.ToString("X");
      request.System.Os.Model = CommonUtils.SystemUtils.ComputerInfo.GetModel();
      request.System.Os.Manufacturer = CommonUtils.SystemUtils.ComputerInfo.GetManufacturer();

      IgnoreManager ignoreManager = new IgnoreManager(AppPathes.GetPath(ItemType.IgnoresFilePath));
      request.Ignores = new Ignore();
      request.Ignores.Drivers = new Driver[0];
      request.Ignores.Hardware = new HardwareId[0];

      List<Device> resDevices = new List<Device>();
      List<Driver> resDrivers = new List<Driver>();
      List<HardwareId> resIds = new List<HardwareId>();

      // Every device is exported; ignore matching only decides what goes into the ignore lists.
      foreach (Device device in devices)
      {
        resDevices.Add(device);
        // An ignored driver matches on the exact, case-sensitive device name. Each match adds the
        // device's current driver and all its hardware IDs, so two matching entries add them
        // twice.
        foreach (IgnoredDriver driver in ignoreManager.IgnoredDriver)
        {
          if (device.Name == driver.Name)
          {
            resDrivers.Add(device.CurrentDriver);
            resIds.AddRange(device.HardwareIDs);
          }
        }
      }
      request.Devices = resDevices.ToArray();
      request.Ignores.Drivers = resDrivers.ToArray();
      request.Ignores.Hardware = resIds.ToArray();

      XmlSerializer ser = new XmlSerializer(typeof(DriverRequest));
      try
      {
        // FileMode.Create overwrites an existing file.
        using (FileStream stream = new FileStream(fileName, FileMode.Create))
        {
          ser.Serialize(stream, request);
        }
      }
      catch (Exception exc)
      {
        Logger.Error("Export failed for file " + fileName, exc);
        Logger.LogFileError(fileName, exc);
        throw;
      }
    }

    /// <summary>
    /// Load detection results from disk
    /// </summary>
    /// <param name="fileName"></param>
    public DriverRequest Import(string fileName)
    {
      XmlSerializer ser = new XmlSerializer(typeof(DriverRequest));

      try
      {
        using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
        {
          var req = (DriverRequest)ser.Deserialize(stream);
          // The instance ID stored in the file is replaced with the running instance's, so an
          // imported request is attributed to this instance.
          req.System.Instance = AppPathes.InstanceID;
          return req;
        }
      }
      catch (Exception exc)
      {
        Logger.Error("Import failed for file " + fileName, exc);
        Logger.LogFileError(fileName, exc);
        throw;
      }
    }
	}
}
