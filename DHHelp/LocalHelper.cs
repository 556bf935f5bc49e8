/*
 * Reads a support address from a machine-wide registry value and opens it in the browser.
 */
using CommonUtils;
using CommonUtils.Registry;

namespace DHHelp
{
    class LocalHelper
    {
        public static void OpenSupportPage()
        {
            //Getting Support Url
            Helper.OpenBrowser((string)RegistryUtil.GetKey("HKLM\\Software\\DriverHound").GetValue("SupportURL"));
        }
    }
}
