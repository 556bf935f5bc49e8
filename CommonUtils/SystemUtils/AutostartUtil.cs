/*
 * Adds, checks and removes a named startup entry under the current user's Run or RunOnce key,
 * chosen by runOnce. Each method opens its own key, so calls share no state.
 */
using Microsoft.Win32;

namespace CommonUtils.SystemUtils
{
    using Registry = Microsoft.Win32.Registry;

    public class AutostartUtil
    {
        const string RunLocation = @"Software\Microsoft\Windows\CurrentVersion\Run";
        const string RunonceLocation = @"Software\Microsoft\Windows\CurrentVersion\RunOnce";

        public static void SetAutoStart(string keyName, string assemblyLocation, bool runOnce)
        {
            string runLocationWork = runOnce ? RunonceLocation : RunLocation;

            RegistryKey startupKey = Registry.CurrentUser.CreateSubKey(runLocationWork);

            if (startupKey != null)
            {
                // SetValue replaces any value with the same name, so repeated calls leave one
                // entry.
                startupKey.SetValue(keyName, assemblyLocation);
                startupKey.Close();
            }
        }

        public static bool IsAutoStartEnabled(string keyName, string assemblyLocation, bool runOnce)
        {
            string runLocationWork = runOnce ? RunonceLocation : RunLocation;

            RegistryKey startupKey = Registry.CurrentUser.OpenSubKey(runLocationWork);

            if (startupKey == null)
                return false;

            string value = (string)startupKey.GetValue(keyName);
            startupKey.Close();

            if (value == null)
                return false;

            // The comparison is ordinal and case-sensitive, so a stored path that differs only in
            // letter case or quoting reports false.
            return (value == assemblyLocation);

        }

        public static void UnSetAutoStart(string keyName, bool runOnce)
        {
            string runLocationWork = runOnce ? RunonceLocation : RunLocation;

            // CreateSubKey opens the key writable, which DeleteValue needs, and creates it if it
            // is absent.
            RegistryKey startupKey = Registry.CurrentUser.CreateSubKey(runLocationWork);

            if (startupKey != null && startupKey.GetValue(keyName) != null)
            {
                startupKey.DeleteValue(keyName);
            }
        }

    }
}
