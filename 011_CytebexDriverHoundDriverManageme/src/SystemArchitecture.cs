namespace Cytebex.DriverHound.DriverManagement
{
    /// <summary>
    /// Processor architectures a system may report.
    /// </summary>
    public enum SystemArchitecture
    {
        Amd64,
        IA64,
        x86,
    }
}
