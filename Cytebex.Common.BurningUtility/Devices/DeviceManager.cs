using System.Collections.Generic;
using IMAPI2.Interop;

namespace Cytebex.Common.BurningUtility.Devices
{
    /// <summary>
    /// Lists the machine's disc recorders. BurningDevices is empty until InitializeDevices.
    /// </summary>
    public class DeviceManager
    {
        public DeviceManager()
        {
            BurningDevices = new List<IBurningDevice>();
        }

        public List<IBurningDevice> BurningDevices { get; private set; }

        /// <summary>
        /// Reads the recorders from the disc master, in its order.
        /// </summary>
        public void InitializeDevices()
        {
            BurningDevices.Clear();
            MsftDiscMaster2 discMaster = new MsftDiscMaster2Class();
            for (int i = 0; i < discMaster.Count; i++)
            {
                BurningDevices.Add(new BurningDevice(i));
            }
        }
    }
}
