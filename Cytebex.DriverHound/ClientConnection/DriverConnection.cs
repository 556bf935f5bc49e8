/*
 * Declares handler types that receive a driver request or response as XML.
 */
namespace Cytebex.DriverHound.ClientConnection
{
    using DriverStore;

    public delegate void DriverRequestEventHandler(string xml);

    public delegate void DriverResponseEventHandler(string xml);
}
