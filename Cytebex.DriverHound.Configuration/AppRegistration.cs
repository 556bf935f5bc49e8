/*
 * Stores a licence key in the machine-wide registry and checks it. When online, it posts the key
 * and this machine's instance ID to a server and maps the reply's error code to a state. When
 * offline, it checks only the key's format. Register and Unregister only write the stored value
 * and never trigger validation themselves.
 */
using System;
using System.Text.RegularExpressions;
using CommonUtils;
using Microsoft.Win32;
using System.Xml;
using Cytebex.Utils.Log;

namespace Cytebex.DriverHound.Configuration
{
    [Obsolete]
    public enum RegistartionState
    {
        Registered,
        Unregistered,
        Expired,
        Exhausted,
        Error
    }

    [Obsolete]
    public static class AppRegistration
    {
        public static string LicenseKey
        {
            get
            {
                // A missing registry value comes back from Convert.ToString as an empty string, so
                // readers never receive null.
                var key = Convert.ToString(AppPathes.CommonAppDataRegistry.GetValue("LicenseKey"));
                return key ?? String.Empty;
            }

            private set
            {
                AppPathes.CommonAppDataRegistry.SetValue("LicenseKey", value);
            }
        }

        public static void Register(string key)
        {
            LicenseKey = key;
        }

        public static void Unregister()
        {
            // Unregistering keeps the LicenseKey value in the registry but stores empty text in
            // it.
            Register(String.Empty);
        }

        public static RegistartionState Validate()
        {
            return Validate(LicenseKey);
        }

        public static RegistartionState ValidateLocally(string str)
        {
            // The key must be three groups of five characters from the listed sets, with optional
            // dashes between groups, so "22222-22222-33333" and "2222222222" followed by "33333"
            // both match. Any other length or character fails. A null string makes Regex.IsMatch
            // throw.
            bool isValidSerial = Regex.IsMatch(str, @"\A[2468bdgjmprtwyBDGJMPRTWY]{5}-?[2468bdgjmprtwyBDGJMPRTWY]{5}-?[3579cfhknqsvxzCFHKNQSVXZ]{5}\Z");
            if (isValidSerial)
                return RegistartionState.Registered;

            return RegistartionState.Unregistered;
        }

        public static RegistartionState Validate(string str)
        { 
            Logger.LogEvent("AppRegistration.Validate", "validating serial", Cytebex.Utils.Log.Priority.Low);
            // Without a connection, a key that only has the right format counts as Registered.
            if (!WebUtil.CheckInternetConnection()) return ValidateLocally(str);
        
            // The request body takes the form
            // <driverhound><serial>key</serial><instanceID>id</instanceID></driverhound>.
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement root = xmlDoc.CreateElement("driverhound");
            XmlElement serialElement = xmlDoc.CreateElement("serial");
            serialElement.InnerText = str;
            XmlElement instanceIDElement = xmlDoc.CreateElement("instanceID");
            instanceIDElement.InnerText = AppPathes.InstanceID.ToString();
            xmlDoc.AppendChild(root);
            root.AppendChild(serialElement);
            root.AppendChild(instanceIDElement);

            string response;
            try
            {
                response = CommonUtils.Upload.FileUploader.UploadXml(xmlDoc.InnerXml, AppSettings.SerialValidationUrl, AppSettings.UploadFormFileName);
            }
            catch (Exception)
            {
                // Only a failed upload maps to Error. A server that answers always yields one of
                // the other states.
                return RegistartionState.Error;
            }
            XmlDocument resultdDoc = new XmlDocument();
            // Only the upload sits inside the try, so a reply that is not well-formed XML throws
            // from here to the caller.
            resultdDoc.LoadXml(response);
            XmlNode responseNode = resultdDoc.SelectSingleNode("/driverhound//serialError");
            int result;
            if (responseNode != null)
            {
                if (Int32.TryParse(responseNode.InnerText, out result))
                {
                    // Code 0 gives Registered and 2 gives Exhausted. Code 1, any other number,
                    // non-numeric text or a missing serialError node all give Unregistered.
                    // Expired is never returned.
                    switch (result)
                    {
                        case 0: return RegistartionState.Registered;
                        case 1: return RegistartionState.Unregistered;
                        case 2: return RegistartionState.Exhausted;
                        default: return RegistartionState.Unregistered;
                    }
                }
                return RegistartionState.Unregistered;

            }
            return RegistartionState.Unregistered;
        }
    }
}
