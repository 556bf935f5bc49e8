/*
 * Enumerates four installation kinds: Scan, Backup, Index and Package.
 */
namespace Cytebex.DriverHound.CommonEntities
{
    using System.Xml.Serialization;
    using DriverStore;


    public enum InstallationType
    {
        Scan,
        Backup,
        Index,
        Package
    }
}
