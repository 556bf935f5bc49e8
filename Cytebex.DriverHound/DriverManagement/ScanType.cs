/*
 * Enumerates five scan kinds: Backup, Index, Export, Scan and Upgrade.
 */
namespace Cytebex.DriverHound.DriverManagement
{
    public enum ScanType
    {
        Backup,
        Index,
        Export,
        Scan,
        Upgrade
    }
}
