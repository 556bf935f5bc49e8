/*
 * Wraps a scanned device as a checkable row whose columns read through to its current driver. A
 * null DeviceInstance makes every column throw.
 */
namespace Cytebex.DriverHound.CommonEntities
{
    using System;
    using System.ComponentModel;
    using Cytebex.DriverHound.DriverStore;

    [Serializable]
    public class ScanDriverItem
    {
        public bool Checked { get; set; }

        [Browsable(false)]
        public Device DeviceInstance { get; set; }

        [DisplayName("Device")]
        public string DeviceName { get { return DeviceInstance.Name; } }

        [Browsable(false)]
        public Driver DriverInstance { get { return DeviceInstance.CurrentDriver; } }

        public string Version { get { return DriverInstance.CurrentDriverVersion; } }

        public string Date { get { return DriverInstance.CurrentDriverDate.ToShortDateString(); } }

        /// <summary>
        /// Copies the device name onto the device's own driver object and returns that same object,
        /// so the Device is changed too.
        /// </summary>
        public static Driver GetDriver(ScanDriverItem input)
        {
            input.DriverInstance.DeviceName = input.DeviceName;
            return input.DriverInstance;
        }
    }
}
