using System;
using Cytebex.Activation.Collector;

namespace CommonUtils.SystemUtils
{
    public static class ComputerInfo
    {
        public static string GetModel()
        {
            return ComputerId.Model;
        }

        public static string GetManufacturer()
        {
            return ComputerId.Manufacturer;
        }

        /// <summary>
        /// PROCESSOR_ARCHITECTURE in upper case ("X86", "AMD64", "IA64"); "X86" when unset.
        /// </summary>
        public static string GetArchitecture()
        {
            return (Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE") ?? "X86").ToUpper();
        }
    }
}
