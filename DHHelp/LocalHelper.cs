using CommonUtils;
using CommonUtils.Registry;

namespace DHHelp
{
    class LocalHelper
    {
        public static void OpenSupportPage()
        {
            //Getting Support Url
            string SupportUrl = (string)RegistryUtil.GetKey("HKLM\\Software\\DriverHound").GetValue("SupportURL");
            Helper.OpenBrowser(SupportUrl);
        }
    }
}
