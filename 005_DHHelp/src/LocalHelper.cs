using System;
using Microsoft.Win32;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;

namespace DHHelp
{
    class LocalHelper
    {
        public static void OpenSupportPage()
        {
            //Getting Support Url
            string SupportUrl = (string)RegistryUtil.GetKey("HKLM\\Software\\DriverHound").GetValue("SupportURL");
            OpenBrowser(SupportUrl);
        }

        public static void OpenRegistrationPage()
        {
            //Getting Registration Url
            String RegistrationUrl = (string)RegistryUtil.GetKey("HKLM\\Software\\DriverHound").GetValue("RegistrationURL");
            String RegistrationUrlSuffix = (string)RegistryUtil.GetKey("HKLM\\Software\\DriverHound").GetValue("RegistrationURLSuffix");
            //Decrypt Registration Url suffix
            if (RegistrationUrlSuffix == null)
                RegistrationUrlSuffix = "";

            string key = "SWEETDREAMS";

            ASCIIEncoding asciiEncoding = new ASCIIEncoding();            
            byte[] ptext = asciiEncoding.GetBytes(RegistrationUrlSuffix);
            byte[] keyBytes = asciiEncoding.GetBytes(key);

            string ctext = asciiEncoding.GetString(ptext);
            // A missing suffix decodes to an empty string, so no query is appended. An odd
            // trailing character is ignored.
            ptext = new byte[ptext.Length / 2];
            for (int i = 0; i < ptext.Length; i++)
            {
                // Each character pair, 'A' to 'P', gives the high and low nibble of one byte, e.g.
                // "BC" gives 1*16+2=18. A repeating key byte is then subtracted, with byte
                // arithmetic wrapping modulo 256.
                ptext[i] = (byte)((ctext[2 * i] - 65) * 16 + (ctext[2 * i + 1] - 65));
                ptext[i] -= keyBytes[i % keyBytes.Length];
            }
            RegistrationUrlSuffix = asciiEncoding.GetString(ptext);

            // The "?" is added only when there is a non-empty query.
            if (RegistrationUrlSuffix != "")
                RegistrationUrlSuffix = "?" + RegistrationUrlSuffix;

            OpenBrowser(RegistrationUrl + RegistrationUrlSuffix);            
        }

        public static void OpenBrowser(String URL)
        {
            Process process = new Process();
            process.StartInfo.FileName = "rundll32.exe";
            // The URL is passed to the shell's URL handler, which opens it in the default browser.
            process.StartInfo.Arguments = "url.dll,FileProtocolHandler " + URL;
            process.StartInfo.UseShellExecute = true;
            process.Start();
        }
    }
}
