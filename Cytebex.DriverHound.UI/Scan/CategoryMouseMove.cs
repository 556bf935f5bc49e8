using Cytebex.DriverHound.DriverStore;

namespace Cytebex.DriverHound.UI.Scan
{
    /// <summary>
    /// The device group under the pointer, or null when the pointer has left the groups.
    /// </summary>
    public delegate void CategoryMouseMove(DeviceGroup group);
}
