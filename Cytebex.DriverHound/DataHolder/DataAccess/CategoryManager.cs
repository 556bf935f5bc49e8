/*
 * Supplies device categories from two sources. One is an XML file of device groups, deserialized
 * and linked so that each category refers to its group; the other is the Windows setup classes,
 * enumerated through SetupAPI calls. CategoriesFilePath is static shared state that must be set
 * before the parameterless GetCategories or GetImageKey runs, and each call re-reads the file. The
 * icon helpers list GIF files in the application's device-icon directory.
 */
using System;
using System.IO;
using System.Xml.Serialization;

using Cytebex.DriverHound.Configuration;
using Cytebex.DriverHound.DriverManagement;
using Cytebex.DriverHound.DriverManagement.InfNativeWrapper;
using Cytebex.DriverHound.DriverStore;
using Cytebex.Utils.Log;

using System.Collections.Generic;

using System.Runtime.InteropServices;
using System.Text;

namespace Cytebex.DriverHound.DataHolder.DataAccess
{
    public class CategoryManager
    {
        #region Properties

        /// <summary>
        /// Shared by all callers; null or empty makes GetCategories throw ArgumentException.
        /// </summary>
        public static string CategoriesFilePath { get; set; }
        #endregion

        #region Methods

        public static IList<DeviceGroup> GetCategories()
        {
            if (string.IsNullOrEmpty(CategoriesFilePath))
            {
                throw new ArgumentException("CategoriesFilePath cannot be null or empty.");
            }
            return GetCategories(CategoriesFilePath);
        }

        public static IList<DeviceGroup> GetCategories(string path)
        {
            DeviceGroupsCollection categories;
            // FileMode.Open throws if the file is missing, and nothing here catches it.
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(DeviceGroupsCollection));
                categories = (DeviceGroupsCollection)serializer.Deserialize(stream);
            }

            // After loading, each category gets a reference to the group that contains it.
            foreach (var group in categories)
            {
                foreach (var category in group.DeviceCategories)
                {
                    category.ParentGroup = group;
                }
            }
            return categories;
        }
        public static string[] GetIconsList()
        {
            string iconsDirectory = AppPathes.GetPath(ItemType.DeviceIconsPath);
            return Directory.GetFiles(iconsDirectory, "*.gif");
        }

        public static string IconForCategory(string cat)
        {
            string iconsDirectory = AppPathes.GetPath(ItemType.DeviceIconsPath);
            // Returns the first file named after the category; if there is none, indexing the
            // empty array throws IndexOutOfRangeException.
            return Directory.GetFiles(iconsDirectory, cat + ".gif")[0];
        }

        /// <summary>
        /// Loads the whole categories file on every call and returns the Icon of the first group
        /// whose Icon equals the argument, or Other Devices when no group matches.
        /// </summary>
        public static string GetImageKey(string category)
        {
            IList<DeviceGroup> categories = CategoryManager.GetCategories();
            for (int i = 0; i < categories.Count; i++)
            {
                if (categories[i].Icon == category)
                {
                    return categories[i].Icon;
                }
            }
            return "Other Devices";
        }

        public static List<DeviceCategory> GetSystemCategories(ScanType scanType)
        {
            // Scan, Upgrade and Index enumerate with flag 2; Backup, Export and any other type use
            // 0.
            switch (scanType)
            {
                case ScanType.Scan:
                case ScanType.Upgrade:
                case ScanType.Index:
                    return GetSystemCategories(2u);

                case ScanType.Backup:
                case ScanType.Export:
                    return GetSystemCategories(0u);
                default:
                    return GetSystemCategories(0u);
            }
        }

        public static List<DeviceCategory> GetSystemCategories(uint flag)
        {
            List<DeviceCategory> result = new List<DeviceCategory>();
            uint classCount;
            // The first call only learns how many class GUIDs exist; the array is then sized to
            // that count and filled by the second call, which also updates classCount.
            Native.SetupDiBuildClassInfoList(flag, null, 0, out classCount);
            Guid[] classGuids = new Guid[classCount];
            Native.SetupDiBuildClassInfoList(flag, classGuids, classCount, out classCount);
            for (int i = 0; i < classCount; i++)
            {
                Guid classGuid = classGuids[i];
                DeviceCategory category = new DeviceCategory();
                var className = new StringBuilder();
                uint requiredSize;
                // Same two-step pattern: ask for the required name length, then allocate a buffer
                // of exactly that capacity and fetch the name.
                Native.SetupDiClassNameFromGuid(ref classGuid, className, 0, out requiredSize);
                className = new StringBuilder((int)requiredSize);
                if (!Native.SetupDiClassNameFromGuid(ref classGuid, className, requiredSize, out requiredSize))
                {
                    Marshal.GetLastWin32Error();
                }

                // Guid.ToString gives lower-case hex in 8-4-4-4-12 groups with hyphens and no
                // braces.
                category.Id = classGuid.ToString();
                category.Name = className.ToString();
                result.Add(category);
            }
            return result;
        }
        #endregion
        /// <summary>
        /// XmlSerializer needs the parameterless constructor; the XmlType name makes the list read
        /// and write as a categories element.
        /// </summary>
        [XmlType("categories")]
        public class DeviceGroupsCollection : List<DeviceGroup>
        {
            public DeviceGroupsCollection() { }
            public DeviceGroupsCollection(IEnumerable<DeviceGroup> devCats) : base(devCats) { }
        }

        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern bool SetupDiClassGuidsFromName(string ClassName, ref Guid ClassGuidArray1stItem,
                                                             uint ClassGuidArraySize, out uint RequiredSize);
    }
}
