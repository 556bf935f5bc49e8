/*
 * Contract that takes a form file name, a driver request and an index flag and returns a driver
 * response.
 */
namespace Cytebex.DriverHound.ClientConnection
{
    using Cytebex.DriverHound.DriverStore;

    internal interface IServerConnection
    {
        DriverResponse CheckNewDrivers(string formFileName, DriverRequest request, bool isIndex);
    }
}
