/*
 * Reads the license key stored in the machine-wide registry and deactivates this product instance
 * with it, using the user's local data path.
 */
using Microsoft.Win32;
using System;
using Cytebex.Activation;
using Cytebex.DriverHound.Configuration;
using ActivationContext = Cytebex.Activation.ActivationContext;
using ActivationService = Cytebex.Activation.ActivationService;

namespace Deactivation
{
    class Program
    {
        static void Main(string[] args)
        {
            var regKey = Registry.LocalMachine.OpenSubKey(@"Software\DriverHound\Dashboard\");
            // If the registry key is absent, the program ends without attempting deactivation.
            if(regKey != null)
                ActivationContext.Current.DeactivateInstance(ActivationService.Product.DriverHound, (string)regKey.GetValue("LicenseKey"), AppPathes.UserLocalDataPath);
        }
    }
}
