/*
 * Enumerates three backup kinds: Internal, File and CD.
 */
namespace Cytebex.DriverHound.CommonEntities
{
    public enum BackupType
    {
        Internal,
        File,
        CD
    }
}
