using System;
using Microsoft.Win32;
using System.Windows.Forms;
namespace CommonUtils.Registry
{
    using Registry = Microsoft.Win32.Registry;

    /**
     * Registry tools class.
     */
    public class RegistryUtil
    {
        /**
         * Get registry key by hive name.
         * 
         * @param path registry path, example: HKLM\Software\Path1\Path2.
         * 
         * @return return the specified hive key.
         */
        public static RegistryKey GetKey(string path)
        {
            string subPath;
            // The caller owns the returned key. A missing subkey gives null, not an exception.
            RegistryKey hiveKey = GetHive(path, out subPath);

            try
            {
                return (subPath == string.Empty) ? hiveKey : hiveKey.OpenSubKey(subPath);
            }
            catch (Exception e)
            {
                throw new Exception("Error occurs while accessing the registry.", e);
            }
            finally
            {
                // A bare hive name returns the hive itself, so it must stay open. The hive is
                // closed only after a subkey was opened from it.
                if (subPath != string.Empty)
                    hiveKey.Close();
            }
        }

        /**
         * Get writable registry key by hive name.
         * 
         * @param path registry path, example: HKLM\Software\Path1\Path2.
         * 
         * @return return the specified hive key.
         */
        public static RegistryKey GetWritableKey(string path)
        {
            string subPath;
            // Same splitting and ownership rules as GetKey, but the subkey is opened for writing.
            RegistryKey hiveKey = GetHive(path, out subPath);

            try
            {
                return (subPath == string.Empty) ? hiveKey : hiveKey.OpenSubKey(subPath, true);
            }
            catch (Exception e)
            {
                throw new Exception("Error occurs while accessing the registry.", e);
            }
            finally
            {
                if (subPath != string.Empty)
                    hiveKey.Close();
            }
        }

        /**
         * Get hive object by hive name.
         * 
         * @param path registry path, example: HKCU\Software\Path1\Path2.
         * @param subPath outputs the subPath of the specified hive.
         * 
         * @return the root hive of the specified hive name.
         */
        public static RegistryKey GetHive(string path, out string subPath)
        {
            if (path == null || path == "")
                throw new ArgumentException("The path can not end with '\\'", path);

            if (path.EndsWith("\\"))
                throw new ArgumentException("The path can not end with '\\'", path);

            string hiveName = null;

            // Split the hive name from the registry path.
            int index = path.IndexOf('\\');
            // With no separator the whole path is the hive name, e.g. "HKLM" gives the hive and an
            // empty subPath.
            if (index < 0)
            {
                hiveName = path;
                subPath = string.Empty;
            }
            else
            {
                // Only the first separator splits, e.g. "HKLM\Software\A\B" gives "HKLM" and
                // "Software\A\B".
                hiveName = path.Substring(0, index);
                subPath = path.Substring(index + 1); // skip the spilit-character
            }

            return GetHiveRegistryKey(hiveName);
        }

        /**
         * Get parent registry key.
         * 
         * @param value registry key.
         * 
         * @return return parent key.
         */
        public static RegistryKey GetParent(RegistryKey value)
        {
            value.Name.IndexOf("\\");
            int lastIndex = value.Name.LastIndexOf("\\");
            // Key names carry the long hive form, e.g. "HKEY_LOCAL_MACHINE\Software\A" gives
            // "HKEY_LOCAL_MACHINE\Software". This is why GetHiveRegistryKey accepts long names
            // too.
            string parentKeyPath = value.Name.Substring(0, lastIndex);
            RegistryKey parentKey = GetWritableKey(parentKeyPath);
            
            if (parentKey != null)
                return parentKey;
            else
                return null;
        }

        /**
         * Get registry key object from string.
         * 
         * @param name hive name, can be 'HKEY_CLASSES_ROOT' or 'HKCR'.
         * 
         * @return registry key.
         */
        public static RegistryKey GetHiveRegistryKey(string name)
        {
            // Matching is case-sensitive, so "hklm" falls to the default branch and throws.
            switch (name)
            {
                case "HKCR":
                case "HKEY_CLASSES_ROOT":
                    return Registry.ClassesRoot;
                case "HKCU":
                case "HKEY_CURRENT_USER":
                    return Registry.CurrentUser;
                case "HKLM":
                case "HKEY_LOCAL_MACHINE":
                    return Registry.LocalMachine;
                case "HKU":
                case "HKEY_USERS":
                    return Registry.Users;
                case "HKCC":
                    return Registry.CurrentConfig;
                case "HKPD":
                    return Registry.PerformanceData;
                case "HKDD":
                    return Registry.DynData;
                default:
                    throw new ArgumentException(name, String.Format("The {0} is a unknown hive name.", name));
            }
        }

        /**
         * Create registry key.
         * 
         * @param key registry key.
         * 
         * @return created registry key.
         */
        public static RegistryKey CreateKey(string key)
        {
            string keyPath = null;

            // Get the hive registry key.
            RegistryKey hive = GetHive(key, out keyPath);
            RegistryKey newKey = null;
            try
            {
                // An existing key is reopened rather than created again.
                newKey = hive.OpenSubKey(keyPath);
                if (newKey != null)
                    return newKey;
                
                // Create the subkey.
                newKey = hive.CreateSubKey(keyPath);
                return newKey;

            }
            catch (Exception)
            {
                // Any failure while opening or creating returns null instead of throwing.
                return null;
            }
            finally
            {
                // The returned key is the caller's, as with GetKey. Unlike GetKey, the hive is
                // always closed here, even when keyPath is empty.
                hive.Close();
            }
        }

        /**
         * Delete registry key.
         * 
         * @param key specified registry key.
         */
        public static void DeleteKey(string key)
        {
            // The whole subtree is removed, not just the key. The relative name is the full name
            // minus the parent name and its separator. For example, "HKEY_CURRENT_USER\Software\A"
            // under "HKEY_CURRENT_USER\Software" gives "A".
            RegistryKey currKey = GetWritableKey(key);
            string keyName = currKey.Name;
            
            currKey = GetParent(currKey);
            string parentKeyName = currKey.Name;

            currKey.DeleteSubKeyTree(keyName.Substring(parentKeyName.Length + 1));   
        }
    }
}
