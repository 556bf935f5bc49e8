/*
 * Keeps ignore lists for devices and drivers in an XML file with an ignores root holding devices
 * and drivers, and creates that file when it is missing. Each entry is a device or driver element
 * with name and code children and an isAutoIgnore attribute of True or False, so one file holds
 * both manual and automatic ignores. Every read of the devices or drivers node reloads the file
 * from disk, so each query and change works on the current file, and each change is saved straight
 * back.
 */
using System;
using System.Xml;
using System.Linq;
using System.Collections.Generic;

using Cytebex.DriverHound.CommonEntities;


namespace Cytebex.DriverHound.Managers
{
   public class IgnoreManager : IIgnoreManager
   {
      #region Properties

      public string ConfigFilePath { get; private set; }

      /// <summary>
      /// Each get reloads the file and builds a new list, so changes made to the returned list are
      /// not saved.
      /// </summary>
      public List<IgnoredDevice> IgnoredDevices
      {
         get
         {
            return this.GetItems<IgnoredDevice>(false);
         }
      }

      public List<IgnoredDevice> AutoIgnoredDevices
      {
         get
         {
            return this.GetItems<IgnoredDevice>(true);
         }
      }

      public List<IgnoredDriver> IgnoredDriver
      {
         get
         {
            return this.GetItems<IgnoredDriver>(false);
         }
      }

      public List<IgnoredDriver> AutoIgnoredDriver
      {
         get
         {
            return this.GetItems<IgnoredDriver>(true);
         }
      }

      /// <summary>
      /// Replaced with a freshly loaded document by every Reload.
      /// </summary>
      private XmlDocument ConfigDoc { get; set; }

      private XmlNode DevicesNode
      {
         get
         {
            this.Reload();

            // The descendant step finds a devices element at any depth under the ignores root.
            return this.ConfigDoc.SelectSingleNode("/ignores//devices");
         }
      }

      private XmlNode DriversNode
      {
         get
         {
            this.Reload();

            return this.ConfigDoc.SelectSingleNode("/ignores//drivers");
         }
      }

      #endregion

      #region Constructor

      public IgnoreManager(string configFilePath)
      {
         this.Init(configFilePath);
      }

      #endregion

      #region Private members

      private void Init(string configFilePath)
      {
         this.ConfigFilePath = configFilePath;
         System.IO.FileInfo fi = new System.IO.FileInfo(configFilePath);

         if (fi.Exists)
         {
            this.ConfigDoc = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities the file refers
            // to.
            this.ConfigDoc.XmlResolver = null;
            this.ConfigDoc.Load(configFilePath);
         }
         else
         {
            // A missing file is created at once with empty devices and drivers lists, so later
            // queries find both nodes.
            this.ConfigDoc = new XmlDocument();
            XmlElement root = this.ConfigDoc.CreateElement("ignores");
            XmlElement devices = this.ConfigDoc.CreateElement("devices");
            XmlElement drivers = this.ConfigDoc.CreateElement("drivers");
            ConfigDoc.AppendChild(root);
            root.AppendChild(devices);
            root.AppendChild(drivers);
            this.ConfigDoc.Save(configFilePath);
         }
      }

      private void Reload()
      {
         this.Init(this.ConfigFilePath);
      }

      /// <summary>
      /// XPath 1.0 literals have no escape character, so the quote style is chosen to fit the
      /// value: O'Brien becomes "O'Brien", and a value with both quote kinds such as a'b"c becomes
      /// concat('a',"'",'b"c').
      /// </summary>
      private static string ToXPathLiteral(string value)
      {
         if (value == null)
         {
            // Null is matched as the empty string.
            return "''";
         }
         if (!value.Contains("'"))
         {
            return "'" + value + "'";
         }
         if (!value.Contains("\""))
         {
            return "\"" + value + "\"";
         }
         return "concat('" + value.Replace("'", "',\"'\",'") + "')";
      }

      /// <summary>
      /// Appends a new entry without looking for an existing one, so repeating a call stores
      /// duplicates.
      /// </summary>
      private void AddToIgnore(IgnoredItem item, bool isAutoIgnore)
      {
         // The node must be fetched before any element is created, because its getter reloads
         // ConfigDoc and the new elements must come from that same document or AppendChild rejects
         // them.
         XmlNode typeNode;
         string elementName;

         // Anything that is not an IgnoredDevice, including an IgnoredDriver, goes to the drivers
         // list.
         if (item is IgnoredDevice)
         {
            typeNode = this.DevicesNode;
            elementName = "device";
         }
         else
         {
            typeNode = this.DriversNode;
            elementName = "driver";
         }

         //Create new child element
         XmlElement child = this.ConfigDoc.CreateElement(elementName);

         //Create new "isAutoIgnore" attribute
         XmlAttribute attribute = this.ConfigDoc.CreateAttribute("isAutoIgnore");
         // Boolean ToString writes True or False, the exact spelling the XPath queries compare
         // against.
         attribute.Value = isAutoIgnore.ToString();

         //attach it
         child.Attributes.Append(attribute);

         //Create new "name" element
         XmlElement name = this.ConfigDoc.CreateElement("name");
         name.InnerText = item.Name;

         //Attach it
         child.AppendChild(name);

         //Create new "code" element
         XmlElement code = this.ConfigDoc.CreateElement("code");
         code.InnerText = item.Code;

         //Attach it
         child.AppendChild(code);

         //Add to (device/driver) settings
         typeNode.AppendChild(child);

         //Save changes into file
         this.ConfigDoc.Save(this.ConfigFilePath);
      }

      private void RemoveFromIgnore(IgnoredItem item, bool isAutoIgnore)
      {
         var typeNode = item is IgnoredDevice ? this.DevicesNode : this.DriversNode;

         // An entry must match name, code and the auto flag; only the first match is removed, and
         // the file is saved only when something was removed.
         string xpath = string.Format("*[name={0} and code={1} and @isAutoIgnore='{2}']",
                                                  ToXPathLiteral(item.Name), ToXPathLiteral(item.Code), isAutoIgnore);
         XmlNode node = typeNode.SelectSingleNode(xpath);
         if (node != null)
         {
            typeNode.RemoveChild(node);
            this.ConfigDoc.Save(this.ConfigFilePath);
         }
      }

      private List<T> GetItems<T>(bool isAutoIgnore) where T : IgnoredItem, new()
      {
         // A throwaway instance is created only to test which list T belongs to.
         XmlNode typeNode = new T() is IgnoredDevice ? this.DevicesNode : this.DriversNode;
         // The star matches any child element, whatever its name, that carries the given flag.
         string xpath = string.Format("*[@isAutoIgnore='{0}']", isAutoIgnore);

         XmlNodeList list = typeNode.SelectNodes(xpath);
         if (list == null)
         {
            return new List<T>();
         }
         else
         {
            List<T> result = new List<T>();

            foreach (XmlNode node in list)
            {
               T item = new T();
               // Each entry needs both code and name children.
               item.Code = node.SelectSingleNode("code").InnerText;
               item.Name = node.SelectSingleNode("name").InnerText;
               result.Add(item);
            }

            return result;
         }
      }

      private bool IsIgnore(IgnoredItem item, out bool isAutoIgnore)
      {
         var typeNode = item is IgnoredDevice ? this.DevicesNode : this.DriversNode;
         // Matches by code only and ignores name and flag; the first entry with that code decides
         // the reported flag, so a code present both manually and automatically reports whichever
         // entry comes first in the file.
         string xpath = string.Format("*[code={0}]", ToXPathLiteral(item.Code));

         XmlNode node = typeNode.SelectSingleNode(xpath);

         if (node == null)
         {
            //Это значит что элемент вообше не существует.
            isAutoIgnore = false;
            return false;
         }
         else
         {
            //эелемент существует.
            //Узнаем е игнорированный ли он
            isAutoIgnore = node.Attributes["isAutoIgnore"].Value == true.ToString();

            return true;
         }
      }

      #endregion

      #region IIgnoreManager Members

      /// <summary>
      /// Manual ignores are stored with isAutoIgnore False; the Stop methods remove only entries
      /// with the same flag, so stopping a manual ignore leaves an automatic entry in place.
      /// </summary>
      public void IgnoreDevice(IgnoredDevice device)
      {
         this.AddToIgnore(device, false);
      }

      public void StopIgnoringDevice(IgnoredDevice device)
      {
         this.RemoveFromIgnore(device, false);
      }

      public void IgnoreDriver(IgnoredDriver driver)
      {
         this.AddToIgnore(driver, false);
      }

      public void StopIgnoringDriver(IgnoredDriver driver)
      {
         this.RemoveFromIgnore(driver, false);
      }

      /// <summary>
      /// Automatic ignores use the True flag and are read back through the AutoIgnored properties.
      /// </summary>
      public void AutoIgnoreDevice(IgnoredDevice device)
      {
         this.AddToIgnore(device, true);
      }

      public void StopAutoIgnoringDevice(IgnoredDevice device)
      {
         this.RemoveFromIgnore(device, true);
      }

      public void AutoIgnoreDriver(IgnoredDriver driver)
      {
         this.AddToIgnore(driver, true);
      }

      public void StopAutoIgnoringDriver(IgnoredDriver driver)
      {
         this.RemoveFromIgnore(driver, true);
      }

      /// <summary>
      /// True for both manual and automatic entries with the device's code.
      /// </summary>
      public bool IsDeviceIgnored(IgnoredDevice device)
      {
         bool isSoft;
         return this.IsIgnore(device, out isSoft);
      }

      /// <summary>
      /// False both when the code is absent and when its first entry is manual.
      /// </summary>
      public bool IsDeviceAutoIgnored(IgnoredDevice device)
      {
         bool isAutoIgnore;
         this.IsIgnore(device, out isAutoIgnore);

         return isAutoIgnore;
      }

      public bool IsDriverIgnored(IgnoredDriver driver)
      {
         bool isSoft;
         return this.IsIgnore(driver, out isSoft);
      }

      public bool IsDriverAutoIgnored(IgnoredDriver driver)
      {
         bool isAutoIgnore;
         this.IsIgnore(driver, out isAutoIgnore);

         return isAutoIgnore;
      }

      #endregion
   }
}
