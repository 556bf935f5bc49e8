/*
 * Enumerates three processor architectures: Amd64, IA64 and x86.
 */
namespace Cytebex.DriverHound.DriverManagement
{
    public enum SystemArchitecture
    {
        Amd64,
        IA64,
        x86
    }
}
