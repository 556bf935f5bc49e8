namespace Cytebex.DriverHound.DriverManagement
{
	using System;
    using System.Collections.Generic;
    using System.Management;

    using CommonUtils.Registry;
    using Cytebex.DriverHound.CommonEntities;
    using Cytebex.DriverHound.CommonEntities.Devices;
    using Cytebex.DriverHound.DriverManagement.InfNativeWrapper;
    using Cytebex.DriverHound.DriverStore;

    using Microsoft.Win32;

    /// <summary>
    /// Process-wide singleton. Init must run before GetDevices, because pnpEntities and drivers
    /// stay null until it does; ScanDevices calls Init on every scan, so each scan rebuilds both
    /// snapshots.
    /// </summary>
    public class DeviceScanner
    {
        // ReSharper disable InconsistentNaming

        private static DeviceScanner instance = new DeviceScanner();

        internal class PnPEntity
        {
            public string PnpDeviceID { get; set; }

            public string Name { get; set; }

            public string[] HardwareIDs { get; set; }

            public string[] CompatibleIDs { get; set; }

            public uint ConfigManagerErrorCode { get; set; }
        }

        /// <summary>
        /// Keyed by PNPDeviceID. GetDevices uses this only to decide whether to read IDs from the
        /// registry.
        /// </summary>
        Dictionary<string, PnPEntity> pnpEntities;

        /// <summary>
        /// Keyed by the Win32_PnPSignedDriver DeviceID, which GetDevices matches against each
        /// device's PNPDeviceID.
        /// </summary>
        Dictionary<string, Driver> drivers;

        /// <summary>
        /// Raised before the devices of a category are read.
        /// </summary>
        public event EventHandler<DeviceCategoryEventArgs> CategoryScanning;

        /// <summary>
        /// Raised for each device a scan adds to its result.
        /// </summary>
        public event EventHandler<DeviceEventArgs> DeviceScanned;

        private DeviceScanner()
        {
        }

        public static DeviceScanner Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Gets information about all Plug and Play registered entities on the system.
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, PnPEntity> PlugAndPlayEntities()
        {
            // Built so that HardwareIDs and CompatibleIDs are never null: a failed or missing WMI
            // property becomes an empty array.
            Dictionary<string, PnPEntity> retVal = new Dictionary<string, PnPEntity>();

            ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * from Win32_PnPEntity");

            foreach (ManagementObject mo in searcher.Get())
            {
                PnPEntity pnpEntity = new PnPEntity();

                try
                {
                    pnpEntity.HardwareIDs = (string[])mo.GetPropertyValue("HardwareID");
                    pnpEntity.CompatibleIDs = (string[])mo.GetPropertyValue("CompatibleID");
                }
                catch (Exception)
                {
                    pnpEntity.HardwareIDs = null;
                    pnpEntity.CompatibleIDs = null;
                }

                if (pnpEntity.CompatibleIDs == null)
                {
                    pnpEntity.CompatibleIDs = new string[0];
                }

                if (pnpEntity.HardwareIDs == null)
                {
                    pnpEntity.HardwareIDs = new string[0];
                }

                pnpEntity.Name = Convert.ToString(mo.GetPropertyValue("Name"));
                pnpEntity.PnpDeviceID = Convert.ToString(mo.GetPropertyValue("PNPDeviceID"));
                // Non-zero when the device has a problem, e.g. 28 when no driver is installed.
                pnpEntity.ConfigManagerErrorCode = Convert.ToUInt32(mo.GetPropertyValue("ConfigManagerErrorCode"));

                // When a PNPDeviceID appears more than once, the first entity is kept and later
                // ones are dropped, so Add never sees a duplicate key.
                bool cont = false;

                foreach (var d in retVal)
                {
                    if (d.Key == pnpEntity.PnpDeviceID)
                    {
                        cont = true;
                        break;
                    }
                }

                if (!cont)
                {
                    retVal.Add(pnpEntity.PnpDeviceID, pnpEntity);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Gets a set of devices for the given pnp class
        /// </summary>
        /// <param name="className"></param>
        /// <returns></returns>
        protected List<Device> GetDevicesForClass(string className)
        {
            List<Device> devicesRetVal = new List<Device>();

            // The class name goes straight into the WQL text, so it must be a valid WMI class name
            // such as Win32_PnPEntity.
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * from " + className);

            try
            {
                foreach (ManagementObject mo in searcher.Get())
                {
                    try
                    {
                        var device = new Device();
                        // A null Name makes ToString throw; the catch below then skips only that
                        // object.
                        device.Name = mo.GetPropertyValue("Name").ToString();

                        // ID stays null when the object has no PNPDeviceID.
                        if (mo.GetPropertyValue("PNPDeviceID") != null)
                        {
                            device.Id = mo.GetPropertyValue("PNPDeviceID").ToString();
                        }

                        devicesRetVal.Add(device);
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }
            }
            catch (Exception e)
            {
                // A class that cannot be queried is written out and gives no devices.
                Console.WriteLine(e);
            }

            return devicesRetVal;
        }

        /// <summary>
        /// Get all the drivers in the system
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, Driver> GetDrivers()
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * from Win32_PnPSignedDriver");

            var appliedDrivers = new Dictionary<string, Driver>();

            foreach (ManagementBaseObject signedDriver in searcher.Get())
            {
                var driver = new Driver();

                // Get the path relative to the windows inf folder
                driver.InfFilePath = (string)signedDriver.GetPropertyValue("InfName");

                // Get the real path by looking up the path in the inf folder
                var pathToInfFile = Environment.GetEnvironmentVariable("SystemRoot") + "\\inf\\" + driver.InfFilePath;

                var infFile = new InfFile(pathToInfFile);
                bool getDriverDateUsingWMIMethod = false;

                // Open returns 0 on success. When the file does not open, the date stays unset;
                // the WMI fallback below runs only after the file opened.
                if (infFile.Open() == 0)
                {
                    var driverVerLine = infFile.FindFirstKey("Version", "DriverVer");
                    if (driverVerLine != null)
                    {
                        // if index is 1, returns driver date as it is in the inf...
                        string currentDriverDate;
                        try
                        {
                            currentDriverDate = driverVerLine.GetString(1);
                            string[] date = currentDriverDate.Split('/');
                            // driver dates get entered in format mm/dd/yyyy in the inf => DriverDate
                            // However also possible even though they don't adhere to the msdn documentation are
                            // yyyy/mm/dd and dd/mm/yyyy
                            driver.CurrentDriverDate = new DateTime((Convert.ToInt32(date[2])), Convert.ToInt32(date[0]), Convert.ToInt32(date[1]));
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.Message);
                            getDriverDateUsingWMIMethod = true;
                        }
                    }
                    else
                    {
                        getDriverDateUsingWMIMethod = true;
                        Console.WriteLine("Error: cannot get DriverVer line in inf: " + infFile);
                    }
                }

                if (getDriverDateUsingWMIMethod)
                {
                    // In some cases we didn't get a driver date. This happens typically when 
                    // the DriverDate is not in a supported format. Get it using the alternate 
                    // (but unreliable) means
                    var driverDateTime = (string)signedDriver.GetPropertyValue("DriverDate");

                    // DriverDate is a CIM datetime such as "20060621000000.000000-000", which
                    // gives 2006-06-21. The check ensures Substring(6, 2) has eight characters to
                    // read.
                    if (driverDateTime != null && driverDateTime.Length > 8)
                    {
                        driver.CurrentDriverDate = new DateTime(int.Parse(driverDateTime.Substring(0, 4)),
                                                                int.Parse(driverDateTime.Substring(4, 2)),
                                                                int.Parse(driverDateTime.Substring(6, 2)));
                    }
                }

                driver.CurrentDriverVersion = (string) signedDriver.GetPropertyValue("DriverVersion");
                driver.DeviceId = (string) signedDriver.GetPropertyValue("DeviceID");
                // A record without a DeviceID matches no device and is skipped; when a DeviceID
                // appears more than once, the first record is kept.
                if (driver.DeviceId != null && !appliedDrivers.ContainsKey(driver.DeviceId))
                {
                    appliedDrivers.Add(driver.DeviceId, driver);
                }
            }

            return appliedDrivers;
        }

        public void Init()
        {
            pnpEntities = this.PlugAndPlayEntities();
            drivers = this.GetDrivers();
        }

        /// <summary>
        /// Returns a list of devices for the given class
        /// </summary>
        /// <param name="deviceClass"></param>
        /// <param name="allDevices">Devices that have no signed driver are kept too, without a driver.</param>
        /// <returns></returns>
        protected List<Device> GetDevices(string deviceClass, bool allDevices)
        {
            List<Device> devices = this.GetDevicesForClass(deviceClass);

            List<Device> retVal = new List<Device>();

            foreach (var dev in devices)
            {
                var retDev = new Device();
                retDev.Name = dev.Name;
                retDev.Id = dev.Id;

                // Get a list of hardware ids and compatible ids for each device
                if (dev.Id != null && pnpEntities.ContainsKey(dev.Id))
                {
                    retDev.HasProblem = pnpEntities[dev.Id].ConfigManagerErrorCode != 0;

                    // This reads the device's Enum key under ControlSet001. The value names
                    // differ: HardwareID is singular, CompatibleIDs is plural.
                    var key = RegistryUtil.GetKey(@"HKLM\SYSTEM\ControlSet001\Enum\" + dev.Id);
                    if (key != null)
                    {
                        var hardwareIDs = (string[]) key.GetValue("HardwareID");

                        var compatibleIDs = (string[])key.GetValue("CompatibleIDs");

                        var hardwareIdList = new List<HardwareId>();
                        if (hardwareIDs != null)
                        {
                            foreach (var hardwareID in hardwareIDs)
                            {
                                hardwareIdList.Add(new HardwareId {Value = hardwareID});
                            }
                        }
                        retDev.HardwareIDs = hardwareIdList.ToArray();

                        var compatibleIdList = new List<CompatibleId>();
                        if (compatibleIDs != null)
                        {
                            foreach (var compatibleID in compatibleIDs)
                            {
                                compatibleIdList.Add(new CompatibleId { Value = compatibleID });
                            }
                        }
                        retDev.CompatibleIDs = compatibleIdList.ToArray();
                    }
                }

                // Update current driver information
                if (dev.Id != null)
                {
                    // A device with an ID but no signed-driver record is left out of the result,
                    // unless all devices are asked for. A device without an ID is kept, with no
                    // driver.
                    if (!drivers.ContainsKey(dev.Id))
                    {
                        if (allDevices)
                        {
                            retVal.Add(retDev);
                        }
                        continue;
                    }

                    retDev.CurrentDriver = drivers[dev.Id];
                }

                retVal.Add(retDev);
            }

            return retVal;
        }

        /// <summary>
        /// Scans the system for devices
        /// </summary>
        /// <param name="devGroups"></param>
        /// <returns></returns>
        public DeviceSearchList ScanDevices(IEnumerable<DeviceGroup> devGroups)
        {
            return ScanDevices(devGroups, false, ScanType.Scan, false);
        }

        /// <summary>
        /// Scans the system for devices of the groups' categories, raising CategoryScanning and
        /// DeviceScanned as it goes. With allDevices, devices without a signed driver are included.
        /// The scan reads the same devices whatever the scan type and the last flag.
        /// </summary>
        public DeviceSearchList ScanDevices(IEnumerable<DeviceGroup> devGroups, bool allDevices, ScanType scanType, bool refresh)
        {
            var devices = new DeviceSearchList();
            this.Init();

            // Categories are de-duplicated by DeviceCategory equality, so a class shared by
            // several groups is queried once.
            List<DeviceCategory> classNames = new List<DeviceCategory>();
            foreach (var group in devGroups)
            {
                // The device category codes here are actually WMI pnp device classes
                // e.g. Win32_PnPEntity etc
                foreach (var devCategory in group.DeviceCategories)
                {
                    if (!classNames.Contains(devCategory))
                    {
                        classNames.Add(devCategory);
                    }
                }
            }

            try
            {
                foreach (var category in classNames)
                {
                    OnCategoryScanning(category);
                    List<Device> rawDevices = this.GetDevices(category.Code, allDevices);
                    var deviceFinalList = new List<Device>();

                    foreach (Device device in rawDevices)
                    {
                        device.Category = category;

                        // Make sure there are no obvious dupes
                        var cont = false;
                        // Only devices already stored for earlier categories are checked, not
                        // those earlier in the same category's list. A match on name, ID or full
                        // name is enough, and two null IDs count as equal.
                        foreach (var devDestList in devices.SearchResults.Values)
                        {
                            foreach (Device dDest in devDestList)
                            {
                                if (device.Name == dDest.Name || device.Id == dDest.Id || device.GetFullName() == dDest.GetFullName())
                                {
                                    cont = true;
                                    break;
                                }
                            }
                            if (cont)
                            {
                                break;
                            }
                        }
                        if (cont)
                        {
                            continue;
                        }

                        deviceFinalList.Add(device);
                        OnDeviceScanned(device);
                    }

                    // A category whose devices were all filtered out gets no entry in
                    // SearchResults.
                    if (deviceFinalList.Count > 0)
                    {
                        devices.SearchResults.Add(category.Code, deviceFinalList);
                    }
                }

            }
            catch (Exception e)
            {
                // An exception stops the remaining categories, but the results gathered so far are
                // still returned.
                Console.WriteLine(e);
            }

            return devices;
        }

        private void OnCategoryScanning(DeviceCategory category)
        {
            var handler = CategoryScanning;
            if (handler != null)
            {
                handler(this, new DeviceCategoryEventArgs(category));
            }
        }

        private void OnDeviceScanned(Device device)
        {
            var handler = DeviceScanned;
            if (handler != null)
            {
                handler(this, new DeviceEventArgs(device));
            }
        }
    }
}
