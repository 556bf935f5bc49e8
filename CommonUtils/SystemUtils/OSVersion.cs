/*
 * Exposes three operating system values by forwarding to the activation collector's OSVersion,
 * which queries Win32_OperatingSystem on every access. Nothing is cached here.
 */
namespace CommonUtils.SystemUtils
{
    /// <summary>
    /// The operating system facts the activation collector reads.
    /// </summary>
    public static class OSVersion
    {
        public static int MajorVersion
        {
            get { return Cytebex.Activation.Collector.OSVersion.MajorVersion; }
        }

        public static int SuiteMask
        {
            get { return Cytebex.Activation.Collector.OSVersion.SuiteMask; }
        }

        public static int ProductType
        {
            get { return Cytebex.Activation.Collector.OSVersion.ProductType; }
        }
    }
}
