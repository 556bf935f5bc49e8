/*
 * Stores a license key in the registry and checks it either against a fixed pattern or by posting
 * it, with the instance ID, as XML to a remote service. Register writes the key and Unregister
 * writes an empty string. The parameterless Validate reads the stored key back and runs the remote
 * check. ValidateLocally makes no network call.
 */
using System;
using Cytebex.DriverHound.Configuration;
using System.Xml;
using System.Text.RegularExpressions;
using CommonUtils;
using CommonUtils.Upload;
using Cytebex.Utils.Log;


namespace DHAgent.Helpers
{
    public enum RegistartionState
    {
        Registered,
        Unregistered,
        Expired,
        Exhausted,
        Error
    }

    public delegate void Registration();
    public delegate void Unregistration();

    public static class AppRegistration
    {
        public static string LicenseKey
        {
            get
            {
                return Convert.ToString(AppPathes.ReadAppDashboardRegistryValue("LicenseKey"));
            }
            // The setter is private, so the stored key changes only through Register or
            // Unregister.
            private set
            {
                AppPathes.CommonAppDataRegistry.SetValue("LicenseKey", value);
            }
        }

        public static void Register(string key)
        {
            AppRegistration.LicenseKey = key;
        }

        public static void Unregister()
        {
            AppRegistration.Register(string.Empty);
        }

        public static RegistartionState Validate()
        {
            return AppRegistration.Validate(LicenseKey);
        }


        public static RegistartionState ValidateLocally(string str)
        {
            // Matches three blocks of five characters, each optionally joined by a hyphen. The
            // first two blocks use one character set and the last block uses a separate one. \A
            // and \Z anchor the pattern to the whole string.
            bool b = Regex.IsMatch(str, "\\A[2468bdgjmprtwyBDGJMPRTWY]{5}-?[2468bdgjmprtwyBDGJMPRTWY]{5}-?[3579cfhknqsvxzCFHKNQSVXZ]{5}\\Z");
            if (b)
            {
                return RegistartionState.Registered;
            }
            return RegistartionState.Unregistered;
        }

        public static RegistartionState Validate(string str)
        {            
            // Being offline gives Error rather than Unregistered, so callers can tell a failed
            // check from a rejected key.
            if (!WebUtil.CheckInternetConnection())
            {
                return RegistartionState.Error;
            }
            // Builds a request of the form driverhound > serial and instanceID.
            XmlDocument document = new XmlDocument();
            XmlElement element = document.CreateElement("driverhound");
            XmlElement element2 = document.CreateElement("serial");
            element2.InnerText = str;
            XmlElement element3 = document.CreateElement("instanceID");
            element3.InnerText = AppPathes.InstanceID;
            document.AppendChild(element);
            element.AppendChild(element2);
            element.AppendChild(element3);
            string responseText = string.Empty;
            try
            {
                responseText = FileUploader.UploadXml(document.InnerXml, "http://alnorix.com:7000/application/serial", "logfile");
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                return RegistartionState.Error;
            }
            XmlDocument document2 = new XmlDocument();
            // A null resolver keeps the response parser from fetching external DTDs or entities.
            document2.XmlResolver = null;
            document2.LoadXml(responseText);
            // Only a serialError value of 0 gives Registered. A missing node, non-numeric text or
            // any other code, such as 2, gives Unregistered, so this method never returns Expired
            // or Exhausted.
            XmlNode node = document2.SelectSingleNode("/driverhound//serialError");
            int num;
            if (node != null)
            {
                if (int.TryParse(node.InnerText, out num))
                {
                    switch (num)
                    {
                        case 0:
                            return RegistartionState.Registered;
                    }
                    return RegistartionState.Unregistered;
                }
                return RegistartionState.Unregistered;
            }
            return RegistartionState.Unregistered;
        }
    }
}
