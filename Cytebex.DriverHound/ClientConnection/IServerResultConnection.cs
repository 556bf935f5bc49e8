/*
 * Contract that uploads an installation result for a given session id and instance id.
 */
namespace Cytebex.DriverHound.ClientConnection
{
    using Cytebex.DriverHound.CommonEntities;

    internal interface IServerResultConnection
    {
        void UploadInstallationResult(string sessionId, string instanceId, InstallationResult result);
    }
}
