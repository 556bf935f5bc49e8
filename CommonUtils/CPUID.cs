/*
 * Returns the ProcessorId of the first Win32_Processor object a WMI query yields, or an empty
 * string when there is none.
 */
using System;
using System.Management;

namespace CommonUtils
{
    public class CPUID
    {
        /// <summary>
        /// Passing true makes any use of ID a compile error.
        /// </summary>
        [Obsolete("Use FingerPrint.Value from Cytebex.Activation library", true)]
        public static string ID
        {
            get
            {
                var mbsList = new ManagementObjectSearcher("select * from Win32_Processor");
                foreach (var mo in mbsList.Get())
                {
                    return (string)mo.GetPropertyValue("ProcessorId");
                }
                return "";
            }
        }
    }

}
